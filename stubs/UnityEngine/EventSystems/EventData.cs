// Stand-in for UnityEngine.EventSystems' event data: what a pointer event carries to its handlers.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		public BaseEventData(EventSystem _eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public int pointerId;
		public Vector2 position;
		public Vector2 pressPosition;
		public Vector2 delta;

		public PointerEventData(EventSystem _eventSystem) : base(_eventSystem)
		{
		}
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}
}
