// Stand-in for the Unity engine's UnityEngine.Events, UnityEngine.EventSystems (EventTrigger) and UnityEngine.UI namespaces (plain, no event system).
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);
}

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType { PointerDown }

	public class BaseEventData { }

	public class EventTrigger : MonoBehaviour
	{
		// Nothing raises the game's event triggers (no pointer events are sent), so listeners are not kept.
		public class TriggerEvent
		{
			public void AddListener(Events.UnityAction<BaseEventData> a) { }
		}
		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback;
		}
		public List<Entry> delegates = new List<Entry>();
	}
}

namespace UnityEngine.UI
{
	// The game names this namespace but uses none of its widgets (it uses NGUI).
	internal static class Nothing { }
}
