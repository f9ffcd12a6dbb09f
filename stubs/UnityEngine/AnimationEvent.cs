// The Unity stand-in: UnityEngine.AnimationEvent, held by a clip.
namespace UnityEngine
{
    /// <summary>
    /// Plain event data, which Animation.Fire reads and stamps with its state.
    /// </summary>
    public sealed class AnimationEvent
    {
        public string functionName = string.Empty;
        public string stringParameter = string.Empty;
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
        public float time;
        internal AnimationState m_State;

        public AnimationState animationState
        {
            get { return m_State; }
        }
    }
}
