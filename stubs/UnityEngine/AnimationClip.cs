// The Unity stand-in: UnityEngine.AnimationClip, a name, length and events held (no curves are played).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        private List<AnimationEvent> m_Events = new List<AnimationEvent>();
        public float length;
        public WrapMode wrapMode;

        public AnimationEvent[] events
        {
            get { return m_Events.ToArray(); }
            set { m_Events = new List<AnimationEvent>(value ?? new AnimationEvent[0]); }
        }
    }
}
