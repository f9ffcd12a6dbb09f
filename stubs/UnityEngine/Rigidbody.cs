// The Unity stand-in: UnityEngine.Rigidbody; holds its settings, no physics.
namespace UnityEngine
{
    public sealed class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public float drag;
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }
}
