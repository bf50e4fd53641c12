// Stand-in for Unity's UI, events and event system: Text, Image, Button, Toggle, Slider, Canvas, UnityEvent, EventSystem, EventTrigger.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Runtime listeners, plus the persistent calls a scene file wires (target, method, argument).</summary>
    public abstract class UnityEventBase
    {
        List<(Object target, string method, object arg)> persistent = new List<(Object, string, object)>();

        public void AddPersistentListener(Component target, string method, object arg = null) => persistent.Add((target, method, arg));

        internal UnityEventBase CopyPersistent(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            copy.persistent = persistent.Select(p => (map.TryGetValue(p.target, out var t) ? t : p.target, p.method, p.arg)).ToList();
            return copy;
        }

        protected void InvokePersistent(object value)
        {
            foreach (var p in persistent.ToList())
                if (p.target) Engine.Call((Component)p.target, p.method, p.arg ?? value);
        }
    }

    public class UnityEvent : UnityEventBase
    {
        event UnityAction listeners;
        public void AddListener(UnityAction call) => listeners += call;
        public void Invoke()
        {
            InvokePersistent(null);
            listeners?.Invoke();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        event UnityAction<T0> listeners;
        public void AddListener(UnityAction<T0> call) => listeners += call;
        public void Invoke(T0 arg)
        {
            InvokePersistent(arg);
            listeners?.Invoke(arg);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite overrideSprite;
    }

    public class Canvas : Behaviour { }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : Events.UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool is_on = true;

        /// <summary>onValueChanged runs only when the value changes.</summary>
        public bool isOn
        {
            get => is_on;
            set
            {
                if (value == is_on) return;
                is_on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// A plain field in this stub: nothing clamps it and no change event runs, unlike Unity's
        /// Slider, whose value property clamps to minValue through maxValue and invokes
        /// onValueChanged.
        /// </summary>
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped in this stub, so the data carries nothing about it;
        /// Unity's BaseEventData keeps it to supply the current input module and the selected
        /// object.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour
    {
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (currentSelectedGameObject == selected) return;
            var data = new BaseEventData(this);
            if (currentSelectedGameObject) foreach (var h in currentSelectedGameObject.components.OfType<IDeselectHandler>()) h.OnDeselect(data);
            currentSelectedGameObject = selected;
            if (selected) foreach (var h in selected.components.OfType<ISelectHandler>()) h.OnSelect(data);
        }
    }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();
    }
}
