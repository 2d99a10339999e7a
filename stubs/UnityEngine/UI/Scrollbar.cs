// Stand-in for the engine's UI Scrollbar: changing value (0..1) calls the onValueChanged listeners.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float>
        {
        }

        private float m_Value;

        public ScrollEvent onValueChanged { get; } = new ScrollEvent();

        public float value
        {
            get { return m_Value; }
            set { onValueChanged.Change(ref m_Value, Mathf.Clamp01(value)); }
        }
    }
}
