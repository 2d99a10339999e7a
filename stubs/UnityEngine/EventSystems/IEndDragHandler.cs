// Stand-in for the engine's IEndDragHandler (called with the pointer event by whoever routes input).
namespace UnityEngine.EventSystems
{
    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
