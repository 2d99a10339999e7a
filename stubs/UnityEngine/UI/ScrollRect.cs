// Stand-in for the engine's UI ScrollRect: keeps the normalised scroll position; changing it calls
// the onValueChanged listeners.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        private Vector2 m_NormalizedPosition;
        private Vector2 m_Velocity;

        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public Vector2 normalizedPosition
        {
            get { return m_NormalizedPosition; }
            set
            {
                if (m_NormalizedPosition != value)
                {
                    m_NormalizedPosition = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        /// <summary>Kept as set: nothing moves the content here.</summary>
        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

        public float horizontalNormalizedPosition
        {
            get { return m_NormalizedPosition.x; }
            set { normalizedPosition = new Vector2(value, m_NormalizedPosition.y); }
        }
    }
}
