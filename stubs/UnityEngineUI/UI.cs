// Stand-in for the Unity engine's UI components (UnityEngine.UI): Graphic, Image, Text, Selectable,
// Button, Toggle, ToggleGroup, Slider and GridLayoutGroup. Nothing is laid out or drawn; they hold the
// state the scripts read and write, and Button/Toggle answer pointer clicks.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;

        /// <summary>Sizes the image to its sprite in Unity; sprites have no size here.</summary>
        public void SetNativeSize() { }
    }

    public class Text : MaskableGraphic
    {
        public string text = string.Empty;
    }

    /// <summary>Takes pointer down and up itself (Unity's Selectable changes its look there; nothing is drawn here).</summary>
    public class Selectable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable = true;

        public void OnPointerDown(PointerEventData e) { }
        public void OnPointerUp(PointerEventData e) { }

        protected bool canAct => interactable && isActiveAndEnabled;
    }

    /// <summary>A pointer click invokes onClick.</summary>
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (canAct) onClick.Invoke();
        }
    }

    /// <summary>A pointer click flips isOn; a change of isOn invokes onValueChanged.</summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        private bool m_IsOn;
        private ToggleGroup m_Group;

        /// <summary>The last toggle on in its group stays on; a change invokes onValueChanged.</summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                if (!value && m_Group != null && !m_Group.AnyOtherOn(this)) return;
                m_IsOn = value;
                if (value && m_Group != null) m_Group.TurnOthersOff(this);
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>Toggles in one group: turning one on turns the others off.</summary>
        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                m_Group?.toggles.Remove(this);
                m_Group = value;
                m_Group?.toggles.Add(this);
                if (m_IsOn && m_Group != null) m_Group.TurnOthersOff(this);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (canAct) isOn = !isOn;
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal List<Toggle> toggles = new List<Toggle>();

        internal bool AnyOtherOn(Toggle t) => toggles.Exists(x => x != t && x.isOn);

        internal void TurnOthersOff(Toggle t)
        {
            foreach (Toggle x in toggles.ToArray()) if (x != t) x.isOn = false;
        }
    }

    /// <summary>value stays within [0, maxValue]; a change invokes onValueChanged.</summary>
    public class Slider : Selectable, IDragHandler
    {
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        private float m_MaxValue = 1f;
        private float m_Value;

        public float value { get => m_Value; set => Set(value); }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }

        /// <summary>Dragging the handle moves the value to the pointer's place along the track (sizeDelta.x wide).</summary>
        public void OnDrag(PointerEventData e)
        {
            float width = ((RectTransform)transform).sizeDelta.x;
            if (width > 0) value = m_MaxValue * Mathf.Clamp01((e.position.x - transform.position.x) / width);
        }

        private void Set(float v)
        {
            v = Mathf.Clamp(v, 0f, m_MaxValue);
            if (m_Value == v) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public int constraintCount = 2;
    }
}
