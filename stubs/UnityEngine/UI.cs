// Stand-in for the Unity engine: the UI components and events the project uses. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";

        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;

        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public readonly UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { Listeners.Add(call); }
        public void RemoveAllListeners() { Listeners.Clear(); }

        public void Invoke()
        {
            foreach (var listener in Listeners.ToArray())
                listener();
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> Listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { Listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (var listener in Listeners.ToArray())
                listener(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerEnter,
        PointerExit
    }

    public class BaseEventData
    {
    }

    /// <summary>
    /// Unity's EventTrigger invokes the callbacks of matching entries when pointer enter and exit
    /// events arrive; this stub only holds the list, and nothing here ever calls those callbacks.
    /// </summary>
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
    }
}
