// The Unity stand-in: UnityEngine.Collider; holds its settings; a ray hits its bounds.
namespace UnityEngine
{
    /// <summary>
    /// A rotated or non-box collider answers a ray with its enclosing box, unlike Unity, which
    /// tests the collider's own shape. The base class has an empty box at its position.
    /// </summary>
    public class Collider : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        public PhysicMaterial material;
        public PhysicMaterial sharedMaterial;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        /// <summary>The ray against the collider's bounds (a slab test): the nearest entry point within distance.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            Bounds b = bounds;
            float fNear = 0f, fFar = distance;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
                if (Mathf.Abs(d) < 1e-6f)
                {
                    if (o < lo || o > hi) return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                fNear = Mathf.Max(fNear, Mathf.Min(t1, t2));
                fFar = Mathf.Min(fFar, Mathf.Max(t1, t2));
                if (fNear > fFar) return false;
            }
            hitInfo.point = ray.GetPoint(fNear);
            hitInfo.distance = fNear;
            hitInfo.Collider = this;
            return true;
        }
    }
}
