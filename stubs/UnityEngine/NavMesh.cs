// The Unity stand-in: UnityEngine.NavMesh. Scenes are not written, so their baked navigation mesh
// isn't either: the ground stands in as one open plane at y = 0, where every point lies and every
// path is the straight line between its ends.
namespace UnityEngine
{
    public sealed class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int allowedMask)
        {
            hit = new NavMeshHit();
            hit.position = new Vector3(sourcePosition.x, 0f, sourcePosition.z);
            hit.distance = System.Math.Abs(sourcePosition.y);
            hit.hit = hit.distance <= maxDistance;
            return hit.hit;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int passableMask, NavMeshPath path)
        {
            path.m_Corners = new Vector3[] { sourcePosition, targetPosition };
            return true;
        }
    }
}
