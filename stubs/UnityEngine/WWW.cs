// Stand-in for the engine's WWW download: file:// addresses are read from disk at once; there is no
// network here, so any other address ends with an error.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private Texture2D m_Texture;

        public WWW(string url)
        {
            if (!url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                error = "No network access: " + url;
                Debug.Log("WWW: " + error);
                return;
            }
            try
            {
                bytes = File.ReadAllBytes(Uri.UnescapeDataString(url.Substring("file://".Length)));
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public byte[] bytes { get; private set; }
        public string error { get; private set; }

        public override bool keepWaiting { get { return false; } }

        public Texture2D texture
        {
            get
            {
                // Built once and reused; Unity's WWW allocates a new texture on each read.
                if (m_Texture == null)
                {
                    m_Texture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
                    if (bytes != null)
                    {
                        m_Texture.LoadImage(bytes);
                    }
                }
                return m_Texture;
            }
        }

        public Texture2D textureNonReadable { get { return texture; } }

        public void Dispose()
        {
        }
    }
}
