using UnityEngine;

namespace Renvefen.Framework
{
    /// <summary>
    /// The CheatOnlyGameObject Component turns off the game object where it is attached to in non-cheatenabled builds.
    ///
    /// You can add this to menu buttons that must be available in cheatenabled builds only for example.
    /// </summary>
    [ClassComment("The CheatOnlyGameObject Component turns off the game object where it is attached to in non-cheatenabled builds.\n\nYou can add this to menu buttons that must be available in cheatenabled builds only for example.")]
    public sealed class CheatOnlyGameObject : MonoBehaviour
    {
        /// <summary>
        /// This runs in Awake so the object is already inactive before Start or the first frame of
        /// any of its components.
        /// </summary>
        private void Awake()
        {
	        this.gameObject.SetActive(false);
        }
    }
}
