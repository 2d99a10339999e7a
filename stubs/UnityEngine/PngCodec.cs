// Part of the engine stand-in: the PNG writing and reading behind Texture2D.EncodeToPNG/LoadImage
// (8-bit RGBA images with unfiltered rows, the kind it writes; zlib from System.IO.Compression).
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

        /// <summary>Reads the PNGs that Encode writes (8-bit RGBA, rows unfiltered); null for any other.</summary>
        public static Color32[] Decode(byte[] data, out int width, out int height)
        {
            width = 0;
            height = 0;
            if (data == null || data.Length < 33 || System.Text.Encoding.ASCII.GetString(data, 12, 4) != "IHDR")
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
            width = GetInt(data, 16);
            height = GetInt(data, 20);
            if (data[24] != 8 || data[25] != 6 || data[28] != 0 || width <= 0 || height <= 0)
            {
                return null;
            }
            var idat = new MemoryStream();
            for (int pos = 8; pos + 8 <= data.Length; pos += 12 + GetInt(data, pos))
            {
                if (System.Text.Encoding.ASCII.GetString(data, pos + 4, 4) == "IDAT")
                {
                    idat.Write(data, pos + 8, GetInt(data, pos));
                }
            }
            int stride = width * 4 + 1;
            var rows = new byte[height * stride];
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
            for (int y = 0; y < height; y++)
            {
                if (rows[y * stride] != 0)
                {
                    return null;
                }
                for (int x = 0; x < width; x++)
                {
                    int o = y * stride + 1 + x * 4;
                    pixels[(height - 1 - y) * width + x] = new Color32(rows[o], rows[o + 1], rows[o + 2], rows[o + 3]);
                }
            }
            return pixels;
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
