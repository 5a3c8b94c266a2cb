// Stand-in for Unity's UnityEngine.EventSystems event triggers, written for this project (plays Unity's part on .NET).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerDown,
        PointerUp
    }

    public class BaseEventData { }

    public class EventTrigger : MonoBehaviour
    {
        public class Entry
        {
            public EventTriggerType eventID;
            public UnityEvent<BaseEventData> callback = new UnityEvent<BaseEventData>();
        }

        public List<Entry> triggers = new List<Entry>();
    }
}
