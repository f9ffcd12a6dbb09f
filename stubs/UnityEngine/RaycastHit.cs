// The Unity stand-in: UnityEngine.RaycastHit; what Physics.Raycast hit.
namespace UnityEngine
{
    public struct RaycastHit
    {
        private Vector3 m_Point;
        private Vector3 m_Normal;
        private float m_Distance;
        private Collider m_Collider;

        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public Collider collider { get { return m_Collider; } }
        internal Collider Collider { set { m_Collider = value; } }
        /// <summary>
        /// Always the collider's, unlike Unity, which prefers an attached Rigidbody's transform.
        /// </summary>
        public Transform transform { get { return (object)m_Collider != null ? m_Collider.transform : null; } }
    }
}
