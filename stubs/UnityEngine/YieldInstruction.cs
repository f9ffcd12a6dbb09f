// The Unity stand-in: UnityEngine.YieldInstruction, the base of what a coroutine waits for.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
