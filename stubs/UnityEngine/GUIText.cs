// The Unity stand-in: UnityEngine.GUIText, a text on the screen; holds its text and material, draws nothing.
namespace UnityEngine
{
    public sealed class GUIText : GUIElement
    {
        [SerializeField]
        private string m_Text = string.Empty;
        [SerializeField]
        private Material m_Material;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public Material material
        {
            get
            {
                if ((object)m_Material == null)
                {
                    m_Material = new Material(Shader.Find("GUI/Text Shader"));
                }
                return m_Material;
            }
            set { m_Material = value; }
        }
    }
}
