// Part of the engine stand-in: the PNG writing and reading behind Texture2D.EncodeToPNG/LoadImage
// (8-bit grey, RGB, grey+alpha and RGBA images, not interlaced; zlib from System.IO.Compression).
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    internal static class PngCodec
    {
        private static readonly byte[] s_Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        private static uint[] s_CrcTable;

        /// <summary>Pixels are bottom row first, as in a texture; the PNG stores the top row first.</summary>
        public static byte[] Encode(int width, int height, Color32[] pixels)
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        Color32 c = pixels[y * width + x];
                        z.WriteByte(c.r);
                        z.WriteByte(c.g);
                        z.WriteByte(c.b);
                        z.WriteByte(c.a);
                    }
                }
            }
            var png = new MemoryStream();
            png.Write(s_Signature, 0, s_Signature.Length);
            var header = new byte[13];
            PutInt(header, 0, width);
            PutInt(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        public static Color32[] Decode(byte[] data, out int width, out int height)
        {
            width = 0;
            height = 0;
            if (data == null || data.Length < 8)
            {
                return null;
            }
            for (int i = 0; i < 8; i++)
            {
                if (data[i] != s_Signature[i])
                {
                    return null;
                }
            }
            int channels = 0;
            var idat = new MemoryStream();
            int pos = 8;
            while (pos + 8 <= data.Length)
            {
                int length = GetInt(data, pos);
                string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                int start = pos + 8;
                if (type == "IHDR")
                {
                    width = GetInt(data, start);
                    height = GetInt(data, start + 4);
                    int colorType = data[start + 9];
                    channels = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 4 ? 2 : colorType == 6 ? 4 : 0;
                    if (data[start + 8] != 8 || data[start + 12] != 0)
                    {
                        channels = 0;
                    }
                }
                else if (type == "IDAT")
                {
                    idat.Write(data, start, length);
                }
                pos = start + length + 4;
            }
            if (channels == 0 || width <= 0 || height <= 0)
            {
                return null;
            }
            int stride = width * channels;
            var rows = new byte[height * (stride + 1)];
            idat.Position = 0;
            using (var z = new ZLibStream(idat, CompressionMode.Decompress))
            {
                int read = 0;
                int n;
                while (read < rows.Length && (n = z.Read(rows, read, rows.Length - read)) > 0)
                {
                    read += n;
                }
            }
            var pixels = new Color32[width * height];
            var prev = new byte[stride];
            var cur = new byte[stride];
            for (int y = 0; y < height; y++)
            {
                int filter = rows[y * (stride + 1)];
                System.Array.Copy(rows, y * (stride + 1) + 1, cur, 0, stride);
                Unfilter(filter, cur, prev, channels);
                for (int x = 0; x < width; x++)
                {
                    int o = x * channels;
                    byte r = cur[o];
                    byte g = channels >= 3 ? cur[o + 1] : r;
                    byte b = channels >= 3 ? cur[o + 2] : r;
                    byte a = channels == 4 ? cur[o + 3] : channels == 2 ? cur[o + 1] : (byte)255;
                    pixels[(height - 1 - y) * width + x] = new Color32(r, g, b, a);
                }
                byte[] t = prev;
                prev = cur;
                cur = t;
            }
            return pixels;
        }

        private static void Unfilter(int filter, byte[] cur, byte[] prev, int bpp)
        {
            for (int i = 0; i < cur.Length; i++)
            {
                int left = i >= bpp ? cur[i - bpp] : 0;
                int up = prev[i];
                int upLeft = i >= bpp ? prev[i - bpp] : 0;
                int add = 0;
                switch (filter)
                {
                    case 1: add = left; break;
                    case 2: add = up; break;
                    case 3: add = (left + up) / 2; break;
                    case 4:
                        int p = left + up - upLeft;
                        int pa = System.Math.Abs(p - left);
                        int pb = System.Math.Abs(p - up);
                        int pc = System.Math.Abs(p - upLeft);
                        add = pa <= pb && pa <= pc ? left : (pb <= pc ? up : upLeft);
                        break;
                }
                cur[i] = (byte)(cur[i] + add);
            }
        }

        private static void WriteChunk(Stream s, string type, byte[] body)
        {
            var head = new byte[8];
            PutInt(head, 0, body.Length);
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head, 0, 8);
            s.Write(body, 0, body.Length);
            uint crc = Crc(Crc(0xFFFFFFFFu, head, 4, 4), body, 0, body.Length) ^ 0xFFFFFFFFu;
            var tail = new byte[4];
            PutInt(tail, 0, (int)crc);
            s.Write(tail, 0, 4);
        }

        private static uint Crc(uint crc, byte[] buf, int offset, int count)
        {
            if (s_CrcTable == null)
            {
                var table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    table[n] = c;
                }
                s_CrcTable = table;
            }
            for (int i = offset; i < offset + count; i++)
            {
                crc = s_CrcTable[(crc ^ buf[i]) & 0xFF] ^ (crc >> 8);
            }
            return crc;
        }

        private static void PutInt(byte[] b, int o, int v)
        {
            b[o] = (byte)(v >> 24);
            b[o + 1] = (byte)(v >> 16);
            b[o + 2] = (byte)(v >> 8);
            b[o + 3] = (byte)v;
        }

        private static int GetInt(byte[] b, int o)
        {
            return (b[o] << 24) | (b[o + 1] << 16) | (b[o + 2] << 8) | b[o + 3];
        }
    }
}
