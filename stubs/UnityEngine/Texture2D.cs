// The Unity stand-in: UnityEngine.Texture2D, keeps its pixels in memory; LoadImage reads a PNG's or
// JPEG's size and keeps the bytes (no image is decoded or drawn).
namespace UnityEngine
{
    public sealed class Texture2D : Texture
    {
        private Color[] m_Pixels;
        private byte[] m_Encoded;
        public TextureFormat format = TextureFormat.RGBA32;
        public int mipmapCount = 1;

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_Width = width;
            m_Height = height;
            this.format = format;
            m_Pixels = new Color[width * height];
        }

        public static Texture2D whiteTexture
        {
            get
            {
                Texture2D t = new Texture2D(4, 4);
                for (int i = 0; i < t.m_Pixels.Length; i++)
                {
                    t.m_Pixels[i] = Color.white;
                }
                return t;
            }
        }

        public static Texture2D blackTexture
        {
            get
            {
                Texture2D t = new Texture2D(4, 4);
                for (int i = 0; i < t.m_Pixels.Length; i++)
                {
                    t.m_Pixels[i] = Color.black;
                }
                return t;
            }
        }

        public Color GetPixel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0)
            {
                return Color.clear;
            }
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return m_Pixels[y * m_Width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
            {
                m_Pixels[y * m_Width + x] = color;
            }
        }

        public Color[] GetPixels()
        {
            return (Color[])m_Pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length == m_Pixels.Length)
            {
                m_Pixels = (Color[])colors.Clone();
            }
        }

        public Color GetPixelBilinear(float u, float v)
        {
            return GetPixel((int)(u * m_Width), (int)(v * m_Height));
        }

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
            m_Pixels = new Color[w * h];
            return true;
        }

        public byte[] EncodeToPNG()
        {
            return m_Encoded;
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
