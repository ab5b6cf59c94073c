// Stand-in for the Unity engine API: UnityEngine.Events (UnityEvent, UnityAction), UnityEngine.UI (Graphic,
// Text, Image, RawImage, Button, InputField, Slider, Toggle, Dropdown, ScrollRect) and UnityEngine.EventSystems
// (pointer handler interfaces, PointerEventData). Nothing is drawn; setting a new value of Slider.value,
// Toggle.isOn or Dropdown.value fires onValueChanged, as a player's input would.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => m_calls.Add(call);
        public void Invoke(T0 arg0) { foreach (var c in m_calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string m_text = "";
        public virtual string text { get => m_text; set => m_text = value ?? ""; }
    }

    public class Image : MaskableGraphic
    {
        float m_fill = 1f;
        public float fillAmount { get => m_fill; set => m_fill = Mathf.Clamp01(value); }
    }

    // A created RawImage shows a blank placeholder texture, as the prefab shows its art.
    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; } = Texture2D.Blank();
    }

    public abstract class Selectable : Behaviour { }
    public class Button : Selectable { }

    public class InputField : Selectable
    {
        string m_text = "";
        public string text { get => m_text; set => m_text = value ?? ""; }
    }

    // No range: the range is prefab data that is not written.
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        float m_value;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float value
        {
            get => m_value;
            // The value is stored as given, unclamped and unrounded; Unity's Slider clamps to its
            // range and rounds when wholeNumbers is set.
            set { if (value == m_value) return; m_value = value; onValueChanged.Invoke(value); }
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        bool m_isOn;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public bool isOn
        {
            get => m_isOn;
            set { if (value == m_isOn) return; m_isOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class Dropdown : Selectable
    {
        public class DropdownEvent : UnityEvent<int> { }
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }
        int m_value;
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public List<OptionData> options { get; } = new List<OptionData>();
        public void AddOptions(List<string> options) { foreach (var o in options) this.options.Add(new OptionData(o)); }
        public int value
        {
            get => m_value;
            set
            {
                // With no options any value is stored and fires onValueChanged; Unity's Dropdown
                // ignores a set while its options list is empty.
                if (options.Count > 0) value = Mathf.Clamp(value, 0, options.Count - 1); // as Unity
                if (value == m_value) return;
                m_value = value; onValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : Behaviour { }
}
