// Stand-in for the engine's UI Dropdown: the chosen option index; nobody picks here, so it stays the first.
namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        public int value { get; }
    }
}
