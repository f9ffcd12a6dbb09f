// The Unity stand-in: UnityEngine.NavMeshHit, the point NavMesh.SamplePosition found.
namespace UnityEngine
{
    public struct NavMeshHit
    {
        private Vector3 m_Position;
        private Vector3 m_Normal;
        private float m_Distance;
        private bool m_Hit;

        public Vector3 position { get { return m_Position; } set { m_Position = value; } }
        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public bool hit { get { return m_Hit; } set { m_Hit = value; } }
    }
}
