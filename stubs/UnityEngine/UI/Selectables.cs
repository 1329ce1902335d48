// Stand-in for the engine's UnityEngine.UI controls (Selectable, Button, Toggle, ToggleGroup, Slider,
// InputField): each holds its values and fires its events; no input is read and nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_IsOn;
        private ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn { get => m_IsOn; set => Set(value, true); }

        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        // Joining a group registers with it; a toggle that is on switches the group's others off.
        public ToggleGroup group
        {
            get => m_Group;
            // This stub registers with the group and switches the others off even while the toggle
            // is inactive; Unity does both only while the toggle is active.
            set
            {
                if (m_Group != null) m_Group.UnregisterToggle(this);
                m_Group = value;
                if (m_Group == null) return;
                m_Group.RegisterToggle(this);
                if (m_IsOn) m_Group.NotifyToggleOn(this);
            }
        }

        private void Set(bool value, bool sendCallback)
        {
            // When this stub refuses to switch off the last toggle of a group, it returns without
            // a callback; Unity's Toggle keeps it on but still invokes onValueChanged with true.
            if (m_IsOn == value) return;
            // In a group that does not allow switching off, the last toggle on stays on.
            if (!value && m_Group != null && !m_Group.allowSwitchOff && !m_Group.ActiveToggles().Any(t => t != this)) return;
            m_IsOn = value;
            if (value && m_Group != null) m_Group.NotifyToggleOn(this, sendCallback);
            if (sendCallback) onValueChanged.Invoke(m_IsOn);
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] private bool m_AllowSwitchOff;
        [NonSerialized] private List<Toggle> m_Toggles;
        private List<Toggle> toggles => m_Toggles ?? (m_Toggles = new List<Toggle>());

        public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }

        public void RegisterToggle(Toggle toggle) { if (!toggles.Contains(toggle)) toggles.Add(toggle); }
        public void UnregisterToggle(Toggle toggle) { toggles.Remove(toggle); }

        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            // A toggle that was never registered is accepted here; Unity throws ArgumentException
            // for a toggle that is not in the group.
            foreach (Toggle t in toggles.ToArray())
            {
                if (t == toggle || t == null) continue;
                if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
            }
        }

        public IEnumerable<Toggle> ActiveToggles() => toggles.Where(t => t != null && t.isOn).ToArray();
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
        public bool wholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; Set(m_Value); } }
        // The value is kept within min..max (whole when wholeNumbers); a change fires onValueChanged.
        public float value { get => m_Value; set => Set(value); }

        private void Set(float input)
        {
            float v = input < m_MinValue ? m_MinValue : input > m_MaxValue ? m_MaxValue : input;
            if (m_WholeNumbers) v = (float)Math.Round(v);
            if (v == m_Value) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private ContentType m_ContentType;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        private Graphic m_Placeholder;

        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        // Called by typing only (none here); setting text does not run it.
        public OnValidateInput onValidateInput { get; set; }
        public ContentType contentType { get => m_ContentType; set => m_ContentType = value; }

        // Setting a different text fires onValueChanged.
        public string text
        {
            get => m_Text;
            set
            {
                // Stored as given; Unity's InputField filters a set text through its character
                // validation and character limit.
                string v = value ?? string.Empty;
                if (v == m_Text) return;
                m_Text = v;
                onValueChanged.Invoke(m_Text);
            }
        }

        // The field's hint label: a child "Placeholder" Text, made on first use when none was set.
        public Graphic placeholder
        {
            get
            {
                // Unity returns null when no placeholder was assigned; this stub builds a child
                // Text instead.
                if (m_Placeholder == null)
                {
                    GameObject go = new GameObject("Placeholder");
                    go.transform.SetParent(transform, false);
                    m_Placeholder = go.AddComponent<Text>();
                }
                return m_Placeholder;
            }
            set => m_Placeholder = value;
        }

        /// <summary>
        /// Empty here; Unity rebuilds the displayed label from the current text.
        /// </summary>
        public void ForceLabelUpdate() { }
    }
}
