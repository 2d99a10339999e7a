// Stand-in for the engine's on-screen keyboard handle (never opened here).
namespace UnityEngine
{
    public class TouchScreenKeyboard
    {
    }
}
