/*
 * A per-prefab cap on pooled instances, set in the inspector within 0 to 100; the pool reads it
 * when it first creates that prefab's pool.
 */
namespace Renvefen.Framework
{
    using UnityEngine;

    [AddComponentMenu("Renvefen/Pooling/GameObject Pool Limit")]
    public sealed class GameObjectPoolLimit : MonoBehaviour
    {
        [Tooltip("The maximum number of allowed pooled instances of this prefab.")]
        [Clamp(0, 100)]
        [SerializeField]
        int m_MaxCount;

        public int maxCount
        {
            get
            {
                return m_MaxCount;
            }
        }
    }
}
