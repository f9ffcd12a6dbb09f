// The Unity stand-in: UnityEngine.NavMesh. Scenes are not written, so there is no navigation mesh:
// as in Unity with none baked, no point is found and no path is calculated.
namespace UnityEngine
{
    public sealed class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int allowedMask)
        {
            hit = new NavMeshHit();
            return false;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int passableMask, NavMeshPath path)
        {
            path.ClearCorners();
            return false;
        }
    }
}
