// The Unity stand-in: UnityEngine.AnimationState, the state of one clip in an Animation (time advances while it plays).
namespace UnityEngine
{
    public sealed class AnimationState
    {
        internal AnimationClip m_Clip;
        internal string m_Name;
        public bool enabled;
        public float weight;
        public float speed = 1f;
        public float time;
        public WrapMode wrapMode;
        public int layer;
        public AnimationBlendMode blendMode;

        public AnimationClip clip
        {
            get { return m_Clip; }
        }

        public string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public float length
        {
            get { return (object)m_Clip != null ? m_Clip.length : 0f; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        public float normalizedSpeed
        {
            get { return length > 0f ? speed / length : 0f; }
            set { speed = value * length; }
        }

        public void AddMixingTransform(Transform mix)
        {
        }

        public void AddMixingTransform(Transform mix, bool recursive)
        {
        }
    }
}
