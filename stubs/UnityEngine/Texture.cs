// The Unity stand-in: UnityEngine.Texture, its size and settings held (no pixels are drawn).
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;
        public TextureWrapMode wrapMode = TextureWrapMode.Repeat;

        public virtual int width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public virtual int height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }
    }
}
