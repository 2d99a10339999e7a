// Stand-in for the engine's UI Outline effect.
namespace UnityEngine.UI
{
    public class Outline : Shadow
    {
    }
}
