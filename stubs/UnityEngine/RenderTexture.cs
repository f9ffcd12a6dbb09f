// The Unity stand-in: UnityEngine.RenderTexture, its size held (nothing is drawn into it).
namespace UnityEngine
{
    public sealed class RenderTexture : Texture
    {
        public int depth;

        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
        }

        public bool Create()
        {
            return true;
        }

        public void Release()
        {
        }
    }
}
