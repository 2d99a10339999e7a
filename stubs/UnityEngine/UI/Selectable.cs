// Stand-in for the engine's Selectable: base of the interactive UI controls.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
    }
}
