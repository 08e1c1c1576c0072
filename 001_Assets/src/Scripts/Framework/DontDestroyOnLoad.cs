/*
 * Marks its GameObject as persistent from Awake, so the object survives scene loads;
 * DisallowMultipleComponent stops a second copy of this component from being added to the same
 * object.
 */
using UnityEngine;

namespace Renvefen.Framework
{
    [HelpURL("https://docs.unity3d.com/ScriptReference/Object.DontDestroyOnLoad.html")]
    [DisallowMultipleComponent]
    [ClassComment("DontDestroyOnLoad makes the GameObject not be destroyed automatically when loading a new scene. When loading a new level all objects in the scene are destroyed, then the objects in the new level are loaded. In order to preserve an object during level loading call DontDestroyOnLoad on it.")]
	public sealed class DontDestroyOnLoad : MonoBehaviour
    {
        private void Awake()
        {
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
        }
    }
}
