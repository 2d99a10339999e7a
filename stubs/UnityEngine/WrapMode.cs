// Stand-in for the engine's WrapMode.
namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        Loop = 2
    }
}
