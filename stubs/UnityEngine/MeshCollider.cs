// The Unity stand-in: UnityEngine.MeshCollider; holds its mesh, no physics: a ray hits its mesh's bounds.
namespace UnityEngine
{
    public sealed class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        public override Bounds bounds
        {
            get
            {
                if (sharedMesh == null)
                {
                    return base.bounds;
                }
                Bounds m = sharedMesh.bounds;
                Bounds b = new Bounds(transform.TransformPoint(m.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    b.Encapsulate(transform.TransformPoint(m.center + new Vector3((i & 1) == 0 ? -m.extents.x : m.extents.x, (i & 2) == 0 ? -m.extents.y : m.extents.y, (i & 4) == 0 ? -m.extents.z : m.extents.z)));
                }
                return b;
            }
        }
    }
}
