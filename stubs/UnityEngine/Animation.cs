// The Unity stand-in: UnityEngine.Animation, holds its clips and which are playing; moves nothing.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animation : Behaviour, IEnumerable
    {
        [SerializeField]
        private AnimationClip m_Clip;
        private List<AnimationState> m_States = new List<AnimationState>();
        public WrapMode wrapMode;

        public AnimationClip clip
        {
            get { return m_Clip; }
            set
            {
                m_Clip = value;
                if ((object)value != null && GetState(value.name) == null)
                {
                    AddClip(value, value.name);
                }
            }
        }

        public AnimationState this[string name]
        {
            get { return GetState(name); }
        }

        private AnimationState GetState(string name)
        {
            foreach (AnimationState s in m_States)
            {
                if (s.m_Name == name)
                {
                    return s;
                }
            }
            return null;
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_States)
                {
                    if (s.enabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = GetState(name);
            return s != null && s.enabled;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState s = GetState(newName);
            if (s == null)
            {
                s = new AnimationState();
                s.m_Name = newName;
                m_States.Add(s);
            }
            s.m_Clip = clip;
            s.wrapMode = (object)clip != null ? clip.wrapMode : WrapMode.Default;
        }

        public bool Play()
        {
            return (object)m_Clip != null && Play(m_Clip.name);
        }

        public bool Play(PlayMode mode)
        {
            return Play();
        }

        public bool Play(string animation)
        {
            return Play(animation, PlayMode.StopSameLayer);
        }

        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = GetState(animation);
            if (s == null)
            {
                return false;
            }
            foreach (AnimationState other in m_States)
            {
                if (other != s && (mode == PlayMode.StopAll || other.layer == s.layer))
                {
                    other.enabled = false;
                }
            }
            s.enabled = true;
            s.time = 0f;
            s.weight = 1f;
            return true;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            Play(animation, mode);
        }

        public void Blend(string animation)
        {
            Blend(animation, 1f, 0.3f);
        }

        public void Blend(string animation, float targetWeight)
        {
            Blend(animation, targetWeight, 0.3f);
        }

        public void Blend(string animation, float targetWeight, float fadeLength)
        {
            AnimationState s = GetState(animation);
            if (s != null)
            {
                s.enabled = true;
                s.weight = targetWeight;
            }
        }

        public void Stop()
        {
            foreach (AnimationState s in m_States)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        public void Stop(string name)
        {
            AnimationState s = GetState(name);
            if (s != null)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        public void Sample()
        {
        }

        public IEnumerator GetEnumerator()
        {
            return m_States.ToArray().GetEnumerator();
        }
    }
}
