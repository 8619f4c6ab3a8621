// Stand-in for the Unity engine: Texture and Texture2D, images kept as RGBA pixels (nothing is drawn).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;
    }

    public class Texture2D : Texture
    {
        TextureFormat m_Format;
        byte[] m_Pixels;   // RGBA rows from the bottom, made when first needed
        byte[] m_Encoded;  // the PNG last loaded, as long as the pixels were not changed since

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The mipmap flag is ignored here; in Unity it decides whether the texture gets a mip
        /// chain.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_Width = width;
            m_Height = height;
            m_Format = format;
        }

        // Takes the size from a PNG or JPEG header; anything else is refused, as in Unity.
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (data == null || !ReadImageSize(data, out w, out h)) return false;
            m_Width = w;
            m_Height = h;
            // Unlike Unity, the image is not decoded: the pixels stay zero until ReadPixels writes
            // them, and a loaded PNG reaches EncodeToPNG only through the copy kept below, which
            // is returned byte for byte.
            m_Pixels = null;
            m_Encoded = IsPng(data) ? (byte[])data.Clone() : null;
            return true;
        }

        // The screen of the stand-in is black: the rectangle read becomes opaque black.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            byte[] px = Pixels();
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int tx = destX + x, ty = destY + y;
                    if (tx < 0 || ty < 0 || tx >= m_Width || ty >= m_Height) continue;
                    int i = (ty * m_Width + tx) * 4;
                    px[i] = px[i + 1] = px[i + 2] = 0;
                    px[i + 3] = 255;
                }
            m_Encoded = null;
        }

        /// <summary>
        /// Does nothing here; in Unity it uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        /// <summary>
        /// Does nothing here; in Unity it converts the texture to a compressed GPU format.
        /// </summary>
        public void Compress(bool highQuality) { }

        public byte[] EncodeToPNG()
        {
            if (m_Encoded != null) return (byte[])m_Encoded.Clone();
            byte[] px = Pixels();
            bool alpha = m_Format != TextureFormat.RGB24;
            int channels = alpha ? 4 : 3;
            var raw = new MemoryStream();
            for (int y = m_Height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < m_Width; x++)
                    raw.Write(px, (y * m_Width + x) * 4, channels);
            }
            var idat = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionLevel.Fastest, true)) raw.WriteTo(z);

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new byte[13];
            WriteBE(ihdr, 0, m_Width);
            WriteBE(ihdr, 4, m_Height);
            ihdr[8] = 8;
            ihdr[9] = (byte)(alpha ? 6 : 2);
            WriteChunk(png, "IHDR", ihdr);
            WriteChunk(png, "IDAT", idat.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        byte[] Pixels()
        {
            if (m_Pixels == null || m_Pixels.Length != m_Width * m_Height * 4) m_Pixels = new byte[Math.Max(0, m_Width * m_Height * 4)];
            return m_Pixels;
        }

        static bool IsPng(byte[] d)
        {
            return d.Length >= 24 && d[0] == 137 && d[1] == 80 && d[2] == 78 && d[3] == 71;
        }

        static bool ReadImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (IsPng(d))
            {
                w = ReadBE(d, 16);
                h = ReadBE(d, 20);
                return w > 0 && h > 0;
            }
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
            int i = 2;
            while (i + 9 < d.Length)
            {
                if (d[i] != 0xFF) { i++; continue; }
                byte marker = d[i + 1];
                if (marker == 0xFF) { i++; continue; }
                int len = (d[i + 2] << 8) | d[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = (d[i + 5] << 8) | d[i + 6];
                    w = (d[i + 7] << 8) | d[i + 8];
                    return w > 0 && h > 0;
                }
                i += 2 + len;
            }
            return false;
        }

        static int ReadBE(byte[] d, int i) { return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3]; }

        static void WriteBE(byte[] d, int i, int v)
        {
            d[i] = (byte)(v >> 24); d[i + 1] = (byte)(v >> 16); d[i + 2] = (byte)(v >> 8); d[i + 3] = (byte)v;
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            WriteBE(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = Crc(head, 4, 4, 0xFFFFFFFFu);
            crc = Crc(data, 0, data.Length, crc) ^ 0xFFFFFFFFu;
            var c = new byte[4];
            WriteBE(c, 0, (int)crc);
            s.Write(c, 0, 4);
        }

        static uint Crc(byte[] d, int offset, int count, uint crc)
        {
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= d[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            return crc;
        }
    }
}
