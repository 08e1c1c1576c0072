/*
 * Deactivates its own GameObject during Awake whenever ApplicationUtility.isDebug is false, so the
 * object and its children stay hidden outside debug builds.
 */
using UnityEngine;

namespace Renvefen.Framework
{
    [ClassComment("The DebugOnlyGameObject Component turns off the game object where it is attached to in non-debug builds.\n\nYou can add this to menu buttons that must be available in debug builds only for example.")]
    public sealed class DebugOnlyGameObject : MonoBehaviour
    {
		private void Awake()
		{
			if (!ApplicationUtility.isDebug)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
