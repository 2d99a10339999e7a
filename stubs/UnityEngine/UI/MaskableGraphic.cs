// Stand-in for the engine's MaskableGraphic.
namespace UnityEngine.UI
{
    public class MaskableGraphic : Graphic
    {
    }
}
