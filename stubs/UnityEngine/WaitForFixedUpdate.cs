// The Unity stand-in: UnityEngine.WaitForFixedUpdate, a coroutine waits to the next frame.
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
