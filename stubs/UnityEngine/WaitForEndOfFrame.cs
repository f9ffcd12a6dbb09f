// The Unity stand-in: UnityEngine.WaitForEndOfFrame, a coroutine waits to the end of the frame.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
