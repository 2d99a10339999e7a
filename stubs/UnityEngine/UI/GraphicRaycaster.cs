// Stand-in for the engine's UI GraphicRaycaster: only its on/off switch.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : UIBehaviour
    {
    }
}
