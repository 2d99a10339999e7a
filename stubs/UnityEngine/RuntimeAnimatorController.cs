// Stand-in for the engine's RuntimeAnimatorController: a state-machine asset (no states are described here).
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }
}
