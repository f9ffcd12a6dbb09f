// The Unity stand-in: UnityEngine.BoxCollider; holds its box (its bounds are computed from the transform).
namespace UnityEngine
{
    /// <summary>
    /// The world bounds enclose the box's eight corners after the transform, so a rotated box gets
    /// larger bounds.
    /// </summary>
    public sealed class BoxCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Center = Vector3.zero;
        [SerializeField]
        private Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
        public Vector3 extents { get { return m_Size * 0.5f; } set { m_Size = value * 2f; } }

        public override Bounds bounds
        {
            get
            {
                Vector3 h = m_Size * 0.5f;
                Bounds b = new Bounds(transform.TransformPoint(m_Center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = m_Center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                    b.Encapsulate(transform.TransformPoint(corner));
                }
                return b;
            }
        }
    }
}
