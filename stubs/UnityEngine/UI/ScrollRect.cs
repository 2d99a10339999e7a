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

        public ScrollRectEvent onValueChanged { get; } = new ScrollRectEvent();

        public Vector2 normalizedPosition
        {
            set { onValueChanged.Change(ref m_NormalizedPosition, value); }
        }

        /// <summary>Kept as set: nothing moves the content here.</summary>
        public Vector2 velocity { get; set; }

        public float horizontalNormalizedPosition
        {
            set { normalizedPosition = new Vector2(value, m_NormalizedPosition.y); }
        }
    }
}
