// Stand-in for the engine's IPointerClickHandler (called with the pointer event by whoever routes input).
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
