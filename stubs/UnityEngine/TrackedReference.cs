// The Unity stand-in: UnityEngine.TrackedReference, the base of AnimationState; tests true while it exists.
namespace UnityEngine
{
    public class TrackedReference
    {
        public static implicit operator bool(TrackedReference exists)
        {
            return exists != null;
        }
    }
}
