// Stand-in for the engine's IEventSystemHandler: base of the input handler interfaces.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
}
