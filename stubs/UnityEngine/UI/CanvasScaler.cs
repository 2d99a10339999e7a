// Stand-in for the engine's UI CanvasScaler.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
    }
}
