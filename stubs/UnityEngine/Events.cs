// Stand-in for the Unity engine's UnityEngine.Events, UnityEngine.EventSystems (EventTrigger) and UnityEngine.UI namespaces (plain, no event system).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction a) => calls.Add(a);
        public void RemoveListener(UnityAction a) => calls.Remove(a);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (var a in calls.ToArray()) a(); }
    }
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) => calls.Add(a);
        public void RemoveListener(UnityAction<T0> a) => calls.Remove(a);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke(T0 arg) { foreach (var a in calls.ToArray()) a(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }

    public class BaseEventData
    {
        public bool used { get; private set; }
        public void Use() => used = true;
    }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> delegates = new List<Entry>();
        public List<Entry> triggers => delegates;
        void Execute(EventTriggerType id, BaseEventData data) { foreach (var e in delegates.ToArray()) if (e.eventID == id) e.callback?.Invoke(data); }
        public virtual void OnPointerDown(BaseEventData data) => Execute(EventTriggerType.PointerDown, data);
        public virtual void OnPointerUp(BaseEventData data) => Execute(EventTriggerType.PointerUp, data);
        public virtual void OnPointerClick(BaseEventData data) => Execute(EventTriggerType.PointerClick, data);
    }
}

namespace UnityEngine.UI
{
    // The game names this namespace but uses none of its widgets (it uses NGUI).
    internal static class Nothing { }
}
