// Stand-in for the engine's IDragHandler (called with the pointer event by whoever routes input).
namespace UnityEngine.EventSystems
{
    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
