// The Unity stand-in: UnityEngine.Rigidbody; holds its settings, no physics.
namespace UnityEngine
{
    public sealed class Rigidbody : Component
    {
        public float drag;
    }
}
