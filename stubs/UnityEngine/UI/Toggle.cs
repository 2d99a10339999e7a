// Stand-in for the engine's UI Toggle: changing isOn calls the onValueChanged listeners.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool m_IsOn;

        public ToggleEvent onValueChanged { get; } = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set { onValueChanged.Change(ref m_IsOn, value); }
        }
    }
}
