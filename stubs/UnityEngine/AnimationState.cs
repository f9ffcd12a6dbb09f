// The Unity stand-in: UnityEngine.AnimationState, the state of one clip in an Animation (time advances while it plays).
namespace UnityEngine
{
    public sealed class AnimationState : TrackedReference
    {
        internal AnimationClip m_Clip;
        internal string m_Name;
        public bool enabled;
        public float weight;
        public float speed = 1f;
        public float time;
        public WrapMode wrapMode;
        public int layer;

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
    }
}
