// Stand-in for UnityEngine.Touch: one finger on the screen (the stand-in has none).
namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; }
    }
}
