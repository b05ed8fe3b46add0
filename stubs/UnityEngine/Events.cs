// Stand-in for the Unity engine's UnityEngine.Events, UnityEngine.EventSystems (EventTrigger) and UnityEngine.UI namespaces (plain, no event system).
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> a) => calls.Add(a);
		public void RemoveListener(UnityAction<T0> a) => calls.Remove(a);
		public void Invoke(T0 arg) { foreach (var a in calls.ToArray()) a(arg); }
	}
}

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

	public class BaseEventData { }

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}
		public List<Entry> delegates = new List<Entry>();
		void Execute(EventTriggerType id, BaseEventData data) { foreach (var e in delegates.ToArray()) if (e.eventID == id) e.callback?.Invoke(data); }
		public void OnPointerDown(BaseEventData data) => Execute(EventTriggerType.PointerDown, data);
		public void OnPointerUp(BaseEventData data) => Execute(EventTriggerType.PointerUp, data);
	}
}

namespace UnityEngine.UI
{
	// The game names this namespace but uses none of its widgets (it uses NGUI).
	internal static class Nothing { }
}
