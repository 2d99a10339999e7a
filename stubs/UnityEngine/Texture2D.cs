// Stand-in for the engine's Texture2D: a real pixel array (row 0 at the bottom), with PNG encode/decode.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private static Texture2D s_White;
        private Color[] m_Pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            // Format and mipmap are ignored: pixels are always float Colors at one level, where
            // Unity allocates by format and mip chain.
            Resize(width, height);
        }

        internal Texture2D() : this(2, 2, TextureFormat.RGBA32, false)
        {
        }

        public static Texture2D whiteTexture
        {
            get
            {
                if (s_White == null)
                {
                    s_White = new Texture2D(4, 4, TextureFormat.RGBA32, false);
                    s_White.name = "white";
                    for (int i = 0; i < s_White.m_Pixels.Length; i++)
                    {
                        s_White.m_Pixels[i] = Color.white;
                    }
                }
                return s_White;
            }
        }

        public Color GetPixel(int x, int y)
        {
            // Out-of-range coordinates always clamp here; Unity clamps or repeats by the texture's
            // wrap mode.
            x = x < 0 ? 0 : (x >= width ? width - 1 : x);
            y = y < 0 ? 0 : (y >= height ? height - 1 : y);
            return m_Pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                m_Pixels[y * width + x] = color;
            }
        }

        public Color32[] GetPixels32()
        {
            var result = new Color32[m_Pixels.Length];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = m_Pixels[i];
            }
            return result;
        }

        public void SetPixels32(Color32[] colors)
        {
            int n = System.Math.Min(colors.Length, m_Pixels.Length);
            for (int i = 0; i < n; i++)
            {
                m_Pixels[i] = colors[i];
            }
        }

        /// <summary>Copies the block from RenderTexture.active (what the last camera Render left there; black when none).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            // With no active RenderTexture, Unity reads the screen instead.
            Color fill = RenderTexture.active != null ? RenderTexture.active.Fill : Color.black;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    SetPixel(destX + x, destY + y, fill);
                }
            }
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            return PngCodec.Encode(width, height, GetPixels32());
        }

        /// <summary>Replaces size and pixels with the PNG in <paramref name="data"/>; false if it is not a PNG this stand-in reads.</summary>
        public bool LoadImage(byte[] data)
        {
            int w;
            int h;
            // Unity's LoadImage also takes JPG data; here only what PngCodec decodes loads.
            Color32[] pixels = PngCodec.Decode(data, out w, out h);
            if (pixels == null)
            {
                return false;
            }
            Resize(w, h);
            SetPixels32(pixels);
            return true;
        }

        private void Resize(int w, int h)
        {
            width = w;
            height = h;
            m_Pixels = new Color[w * h];
        }
    }
}
