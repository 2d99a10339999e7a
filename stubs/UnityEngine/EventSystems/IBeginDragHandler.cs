// Stand-in for the engine's IBeginDragHandler (called with the pointer event by whoever routes input).
namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }
}
