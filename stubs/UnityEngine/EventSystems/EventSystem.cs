// Stand-in for UnityEngine.EventSystems.EventSystem: RaycastAll answers with the UI objects under the pointer,
// which the player sets in PlayerInput.pointerTarget: that object and its ancestors below the canvas.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current
		{
			get { return FindObjectOfType<EventSystem>(); }
		}

		public void RaycastAll(PointerEventData _eventData, List<RaycastResult> _raycastResults)
		{
			_raycastResults.Clear();
			GameObject target = PlayerInput.pointerTarget;
			if (target == null || !target.activeInHierarchy || !(target.transform is RectTransform))
			{
				return;
			}
			for (Transform t = target.transform; t != null && t.GetComponent<Canvas>() == null; t = t.parent)
			{
				_raycastResults.Add(new RaycastResult { gameObject = t.gameObject });
			}
		}
	}
}
