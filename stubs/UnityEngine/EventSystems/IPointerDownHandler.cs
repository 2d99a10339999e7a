// Stand-in for the engine's IPointerDownHandler (called with the pointer event by whoever routes input).
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
