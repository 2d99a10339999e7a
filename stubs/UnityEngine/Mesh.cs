// Stand-in for the engine's Mesh: an empty geometry handle.
namespace UnityEngine
{
    public class Mesh : Object
    {
    }
}
