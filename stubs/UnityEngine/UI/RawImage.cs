// Stand-in for the engine's UI RawImage: holds its texture and UV rectangle.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        private Texture m_Texture;
        private Rect m_UvRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
        public Rect uvRect { get { return m_UvRect; } set { m_UvRect = value; } }
    }
}
