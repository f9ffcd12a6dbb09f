// The Unity stand-in: UnityEngine.PhysicMaterial, held only.
namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public float bounciness;
        public float dynamicFriction;
        public float staticFriction;
    }
}
