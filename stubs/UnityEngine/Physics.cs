// The Unity stand-in: UnityEngine.Physics; no physics world: a ray (the one overload the code casts with a mask) hits the colliders of the scene by their bounds, the others hit nothing.
namespace UnityEngine
{
    public sealed class Physics
    {
        /// <summary>
        /// Returns false without testing any collider, as does every overload but the one taking
        /// hitInfo, distance and layerMask, unlike Unity, whose overloads all cast against the
        /// scene's colliders.
        /// </summary>
        public static bool Raycast(Ray ray)
        {
            return false;
        }

        public static bool Raycast(Ray ray, float distance)
        {
            return false;
        }

        public static bool Raycast(Ray ray, float distance, int layerMask)
        {
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        /// <summary>The nearest enabled collider of an active object on the mask's layers.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool bHit = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                RaycastHit hit;
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out hit, distance) && (!bHit || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    bHit = true;
                }
            }
            return bHit;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction)
        {
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
        {
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }
}
