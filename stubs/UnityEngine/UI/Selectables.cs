// Stand-in for UnityEngine.UI's interactive controls: Selectable, Button, Toggle, Slider,
// InputField and Dropdown. They hold their values and raise their events as Unity's do when a
// value is set; the host's clicks reach Button and Toggle through Host.Click.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [NonSerialized] private ButtonClickedEvent m_OnClick;

        public ButtonClickedEvent onClick
        {
            get { return UnityEventBase.Own(ref m_OnClick, this); }
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_IsOn;
        [NonSerialized] private ToggleEvent m_OnValueChanged;

        public ToggleEvent onValueChanged
        {
            get { return UnityEventBase.Own(ref m_OnValueChanged, this); }
        }

        /// <summary>Setting a different value raises onValueChanged with it; the same value raises nothing.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] private float m_MinValue = 0;
        [SerializeField] private float m_MaxValue = 1;
        [SerializeField] private float m_Value;

        /// <summary>Clamped to the slider's range (0..1 unless the prefab sets another).</summary>
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = value;
                if (v < m_MinValue) v = m_MinValue;
                if (v > m_MaxValue) v = m_MaxValue;
                m_Value = v;
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] private string m_Text = "";
        [NonSerialized] private OnChangeEvent m_OnValueChanged;

        public OnChangeEvent onValueChanged
        {
            get { return UnityEventBase.Own(ref m_OnValueChanged, this); }
        }

        /// <summary>Setting a different text raises onValueChanged with it, as typing would.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (m_Text == v) return;
                m_Text = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;

            public OptionData() { }
            public OptionData(string text) { m_Text = text; }

            public string text { get { return m_Text; } set { m_Text = value; } }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;
        [NonSerialized] private DropdownEvent m_OnValueChanged;

        public List<OptionData> options
        {
            get { return m_Options ?? (m_Options = new List<OptionData>()); }
            set { m_Options = value; }
        }

        public DropdownEvent onValueChanged
        {
            get { return UnityEventBase.Own(ref m_OnValueChanged, this); }
        }

        /// <summary>
        /// The selected option's index. Setting it, with options present, clamps it to the options and
        /// raises onValueChanged if that changes the selection; with no options nothing happens.
        /// </summary>
        public int value
        {
            get { return m_Value; }
            set
            {
                if (options.Count == 0) return;
                int v = value < 0 ? 0 : value >= options.Count ? options.Count - 1 : value;
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }

        /// <summary>Removes every option and selects index 0 without raising onValueChanged.</summary>
        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
        }

        public void AddOptions(List<string> texts)
        {
            foreach (string t in texts) options.Add(new OptionData(t));
        }
    }
}
