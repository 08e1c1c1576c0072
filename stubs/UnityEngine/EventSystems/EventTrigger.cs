// Stand-in for UnityEngine.EventSystems.EventTrigger: the scene's pointer wiring, a list of entries that each
// call the game's handlers for one event type. The player fires them with Fire.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType
	{
		PointerDown,
		PointerUp,
		PointerClick,
		BeginDrag,
		Drag,
		EndDrag
	}

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData>
		{
		}

		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		// stand-in hook: the event system delivers _id to this trigger (only while active and enabled, as Unity)
		public void Fire(EventTriggerType _id, BaseEventData _data)
		{
			if (!isActiveAndEnabled)
			{
				return;
			}
			foreach (Entry entry in triggers.ToArray())
			{
				if (entry.eventID == _id)
				{
					entry.callback.Invoke(_data);
				}
			}
		}
	}
}
