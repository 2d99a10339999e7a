// Stand-in for the engine's IPointerUpHandler (called with the pointer event by whoever routes input).
namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
