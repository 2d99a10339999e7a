// Stand-in for the engine's UI InputField: holds the typed text; no keyboard here, so it never has focus.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public bool isFocused
        {
            get { return false; }
        }

        public void ActivateInputField()
        {
        }
    }
}
