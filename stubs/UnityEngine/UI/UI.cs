// Stand-in for UnityEngine.UI (engine UI, not rebuilt): Graphic, Image, Toggle, Dropdown, Slider; and CanvasGroup.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
        public virtual bool raycastTarget { get; set; } = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : UIBehaviour { }

    // Setting a different isOn raises onValueChanged.
    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public bool isOn
        {
            get { return m_IsOn; }
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
    }

    // value is an index into the options: clamped to them, unchanged while there are none; a different value raises onValueChanged.
    public class Dropdown : Selectable
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        int m_Value, m_Options;
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public int value
        {
            get { return m_Value; }
            set
            {
                if (m_Options == 0) return;
                value = Mathf.Clamp(value, 0, m_Options - 1);
                if (value == m_Value) return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
        public void AddOptions(List<string> options) { m_Options += options.Count; }
    }

    // value is kept within [0, 1].
    public class Slider : Selectable
    {
        float m_Value;
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }
}
