// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events): UI values are kept, nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>
    /// Keeps only listeners added in code; Unity's UnityEvent also calls persistent listeners set
    /// in the inspector.
    /// </summary>
    [System.Serializable]
    public class UnityEvent
    {
        static readonly ConditionalWeakTable<UnityEvent, List<UnityAction>> runtimeCalls = new ConditionalWeakTable<UnityEvent, List<UnityAction>>();
        List<UnityAction> calls => runtimeCalls.GetOrCreateValue(this);
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition, verticalNormalizedPosition;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        static EventSystem active;
        public bool sendNavigationEvents = true;
        public GameObject currentSelectedGameObject { get; private set; }

        public static EventSystem current
        {
            get
            {
                if (active == null || !active.isActiveAndEnabled) active = Object.FindObjectsOfType<EventSystem>().FirstOrDefault(e => e.enabled);
                return active;
            }
            set => active = value;
        }

        /// <summary>
        /// Only stores the object; Unity also sends deselect and select events to the old and new
        /// selection.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}
