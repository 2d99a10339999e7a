// Stand-in for the engine's UnityAction callback delegate.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
