// The Unity stand-in: UnityEngine.Font, a name and material held (no glyphs).
namespace UnityEngine
{
    public sealed class Font : Object
    {
        public Material material;

        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }
    }
}
