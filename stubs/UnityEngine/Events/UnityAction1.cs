// Stand-in for the engine's one-argument UnityAction<T0> callback delegate.
namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
}
