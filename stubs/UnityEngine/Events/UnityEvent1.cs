// Stand-in for the engine's one-argument UnityEvent<T0>: a list of listeners that Invoke calls in order.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            m_Listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            m_Listeners.Remove(call);
        }

        /// <summary>A control's value setter: stores value and calls the listeners if that changed it.</summary>
        internal void Change(ref T0 field, T0 value)
        {
            if (!EqualityComparer<T0>.Default.Equals(field, value))
            {
                field = value;
                Invoke(value);
            }
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_Listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}
