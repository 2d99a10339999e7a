// Stand-in for the engine's RenderTexture: holds its size and the colour a camera last cleared it to.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth)
        {
        }

        public static RenderTexture active { get; set; }

        public int antiAliasing { get; set; }

        /// <summary>What a camera's Render left in it (no scene is drawn: its background colour).</summary>
        internal Color Fill { get; set; }

        public bool Create()
        {
            return true;
        }

        public void Release()
        {
        }
    }
}
