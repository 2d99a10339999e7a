// Stand-in for the engine's UI Dropdown: holds the chosen option index.
namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        private int m_Value;

        public int value { get { return m_Value; } set { m_Value = value; } }
    }
}
