// Stand-in for the Unity engine's UI (UnityEngine.UI) and events (UnityEngine.Events): the widgets keep their values; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> m_listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_listeners.Add(call);
        }

        // A listener's exception is logged, as the event system does.
        public void Invoke()
        {
            foreach (UnityAction call in m_listeners.ToArray())
            {
                try { call(); }
                catch (Exception e) { Host.LogException(e); }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : Events.UnityEvent
        {
        }
    }

    // The value is kept inside [minValue, maxValue], also when the range changes.
    public class Slider : Behaviour
    {
        float m_value, m_minValue, m_maxValue = 1f;

        public float value
        {
            get { return m_value; }
            set { m_value = Mathf.Clamp(value, m_minValue, m_maxValue); }
        }

        public float minValue
        {
            get { return m_minValue; }
            set { m_minValue = value; this.value = m_value; }
        }

        public float maxValue
        {
            get { return m_maxValue; }
            set { m_maxValue = value; this.value = m_value; }
        }
    }
}
