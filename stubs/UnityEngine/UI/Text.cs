// Stand-in for the engine's UI Text: holds its string and font settings; no layout engine, so the
// preferred height is the line count times the line height.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private string m_Text = "";
        private Font m_Font;
        private int m_FontSize = 14;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public Font font { get { return m_Font; } set { m_Font = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public float lineSpacing { get { return 1f; } }

        public float preferredHeight
        {
            get { return m_Text.Split('\n').Length * fontSize * lineSpacing; }
        }
    }
}
