// The Unity stand-in: UnityEngine.Texture2D, keeps its pixels in memory; LoadImage reads a PNG's or
// JPEG's size and keeps the bytes (no image is decoded or drawn).
namespace UnityEngine
{
    public sealed class Texture2D : Texture
    {
        private Color[] m_Pixels;
        private byte[] m_Encoded;
        public TextureFormat format = TextureFormat.RGBA32;

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// The mipmap argument is ignored and no mip levels are kept.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_Width = width;
            m_Height = height;
            this.format = format;
            m_Pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
            {
                m_Pixels[y * m_Width + x] = color;
            }
        }

        /// <summary>
        /// Unity uploads the pixels to the graphics card here; in this stub all three Apply
        /// overloads do nothing, and the pixels stay only in m_Pixels.
        /// </summary>
        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
        }

        public bool Resize(int width, int height)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color[width * height];
            return true;
        }

        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24)
            {
                return false;
            }
            int w;
            int h;
            if (!ReadSize(data, out w, out h))
            {
                return false;
            }
            m_Encoded = data;
            m_Width = w;
            m_Height = h;
            // Only the size is read from the file, and the pixels are reset to colors with all
            // channels zero, where Unity decodes the image into them.
            m_Pixels = new Color[w * h];
            return true;
        }

        // the screen is blank (nothing is drawn): what is read is the black of an empty frame
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    SetPixel(destX + x, destY + y, Color.black);
                }
            }
        }

        public Color32[] GetPixels32()
        {
            Color32[] result = new Color32[m_Pixels.Length];
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                result[i] = m_Pixels[i];
            }
            return result;
        }

        // an image loaded by LoadImage gives its own bytes back; else the pixels are written as an RGBA PNG
        public byte[] EncodeToPNG()
        {
            if (m_Encoded != null && m_Encoded.Length > 0 && m_Encoded[0] == 0x89)
            {
                return m_Encoded;
            }
            return PngWriter.Write(m_Width, m_Height, GetPixels32());
        }

        private static bool ReadSize(byte[] d, out int w, out int h)
        {
            w = 0;
            h = 0;
            if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return w > 0 && h > 0;
            }
            if (d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF)
                    {
                        return false;
                    }
                    int marker = d[i + 1];
                    int length = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC3)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return w > 0 && h > 0;
                    }
                    i += 2 + length;
                }
            }
            return false;
        }
    }
}
