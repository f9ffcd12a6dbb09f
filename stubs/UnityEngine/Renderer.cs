// The Unity stand-in: UnityEngine.Renderer; holds its materials and settings, draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        [SerializeField]
        private Material[] m_Materials = new Material[0];
        private bool m_Instanced;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public bool isVisible
        {
            // Unlike Unity, which asks whether any camera sees the renderer, this is true for
            // every enabled renderer in an active hierarchy.
            get { return m_Enabled && gameObject.activeInHierarchy; }
        }

        public Bounds bounds
        {
            // A box of zero size at the transform's position, where Unity gives the world bounds
            // of what is drawn.
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[1];
                }
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        // as Unity: the first use of material(s) gives this renderer its own copies
        public Material material
        {
            get
            {
                Instance();
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                m_Instanced = true;
            }
        }

        public Material[] materials
        {
            get
            {
                Instance();
                return (Material[])m_Materials.Clone();
            }
            set
            {
                sharedMaterials = value;
                m_Instanced = true;
            }
        }

        private void Instance()
        {
            if (m_Instanced)
            {
                return;
            }
            m_Instanced = true;
            for (int i = 0; i < m_Materials.Length; i++)
            {
                if ((object)m_Materials[i] != null)
                {
                    Material shared = m_Materials[i];
                    m_Materials[i] = new Material(shared);
                    m_Materials[i].name = shared.name + " (Instance)";
                }
            }
        }
    }
}
