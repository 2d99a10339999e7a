// Stand-in for UnityEngine.YieldInstruction: base of what a coroutine may yield to the engine's scheduler.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
