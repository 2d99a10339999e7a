// Stand-in for the engine's PointerEventData: where a touch or mouse pointer is and how it moved.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 delta { get; }
        public Vector2 scrollDelta { get; }
    }
}
