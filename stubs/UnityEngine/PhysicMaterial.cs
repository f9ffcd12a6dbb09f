// The Unity stand-in: UnityEngine.PhysicMaterial, held only.
namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
    }
}
