// The Unity stand-in: UnityEngine.SkinnedMeshRenderer; holds its mesh and bones, draws nothing.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField]
        private Mesh m_Mesh;
        [SerializeField]
        private Transform[] m_Bones = new Transform[0];

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }

        public Transform[] bones
        {
            get { return m_Bones; }
            set { m_Bones = value ?? new Transform[0]; }
        }
    }
}
