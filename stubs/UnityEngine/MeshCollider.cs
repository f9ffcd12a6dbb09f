// The Unity stand-in: UnityEngine.MeshCollider; holds its mesh, no physics.
namespace UnityEngine
{
    public sealed class MeshCollider : Collider
    {
        public Mesh sharedMesh;
    }
}
