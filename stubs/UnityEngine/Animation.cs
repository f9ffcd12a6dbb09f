// The Unity stand-in: UnityEngine.Animation, holds its clips and which are playing; its default clip plays by itself when it starts (playAutomatically); a playing clip runs for its
// length (the player loop advances it each frame) and fires its events; moves nothing.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, fades and blending are not modelled: CrossFade and Blend take effect at once,
    /// and weights are stored but never mixed.
    /// </summary>
    public sealed class Animation : Behaviour, IEnumerable
    {
        [SerializeField]
        private AnimationClip m_Clip;
        [SerializeField]
        private AnimationClip[] m_Animations = new AnimationClip[0];
        private List<AnimationState> m_States = new List<AnimationState>();
        private static List<Animation> ms_Playing = new List<Animation>();
        public WrapMode wrapMode;
        public bool playAutomatically = true;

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

        // A state by name; a clip the animation holds (its clip or one of its clips) gets its state the first time.
        private AnimationState GetState(string name)
        {
            AnimationState state = m_States.Find(s => s.m_Name == name);
            if (state != null)
            {
                return state;
            }
            foreach (AnimationClip c in m_Animations)
            {
                if ((object)c != null && c.name == name)
                {
                    AddClip(c, name);
                    return GetState(name);
                }
            }
            if ((object)m_Clip != null && m_Clip.name == name)
            {
                AddClip(m_Clip, name);
                return GetState(name);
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
            AnimationState s = m_States.Find(o => o.m_Name == newName);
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
            // The mode is ignored, and the default clip plays with StopSameLayer.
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
            if (!ms_Playing.Contains(this))
            {
                ms_Playing.Add(this);
            }
            return true;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength)
        {
            // fadeLength is ignored in this stub, so the clip starts at full weight at once,
            // unlike Unity, which fades it in over that time.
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
                // The weight jumps to targetWeight at once, whereas Unity moves it there over
                // fadeLength.
                s.weight = targetWeight;
                if (!ms_Playing.Contains(this))
                {
                    ms_Playing.Add(this);
                }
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

        /// <summary>
        /// Empty in this stub, while Unity poses the object from the current states at once.
        /// </summary>
        public void Sample()
        {
        }

        /// <summary>One frame of the playing clips (the player loop calls it after Update): each state's time
        /// advances by its speed; the events passed fire; a clip that is not looped stops at its end (ClampForever
        /// holds its last frame).</summary>
        internal static void Advance(float deltaTime)
        {
            foreach (Animation a in ms_Playing.ToArray())
            {
                if (a.m_Destroyed || !a.isPlaying)
                {
                    ms_Playing.Remove(a);
                    continue;
                }
                if (!a.isActiveAndEnabled)
                {
                    continue;
                }
                foreach (AnimationState s in a.m_States.ToArray())
                {
                    if (s.enabled)
                    {
                        a.Advance(s, deltaTime * s.speed);
                    }
                }
            }
        }

        private void Advance(AnimationState s, float delta)
        {
            float from = s.time;
            float length = s.length;
            s.time += delta;
            bool end = s.time >= length;
            Fire(s, from, end ? length : s.time, end);
            if (!end || m_Destroyed)
            {
                return;
            }
            // PingPong wraps forward like Loop in this stub, whereas Unity plays such a clip back
            // and forth.
            if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong)
            {
                s.time = length > 0f ? s.time % length : 0f;
                Fire(s, 0f, s.time, false);
            }
            else if (s.wrapMode == WrapMode.ClampForever)
            {
                s.time = length;
            }
            else
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        // The clip's events from 'from' up to 'to' (and at 'to' itself when the clip ends there), each sent to the
        // object's scripts: the event itself, or its parameter of the type the function takes.
        private void Fire(AnimationState s, float from, float to, bool atEnd)
        {
            if ((object)s.m_Clip == null)
            {
                return;
            }
            foreach (AnimationEvent e in s.m_Clip.events)
            {
                if (e.time < from || e.time > to || (e.time == to && !atEnd))
                {
                    continue;
                }
                e.m_State = s;
                foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
                {
                    MethodInfo m = mb.GetType().GetMethod(e.functionName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (m == null || mb.m_Destroyed)
                    {
                        continue;
                    }
                    System.Type p = m.GetParameters().Length == 1 ? m.GetParameters()[0].ParameterType : null;
                    object arg = p == null || p == typeof(AnimationEvent) ? (object)e : p == typeof(string) ? e.stringParameter
                        : p == typeof(float) ? e.floatParameter : p == typeof(int) ? (object)e.intParameter : e.objectReferenceParameter;
                    object result;
                    Engine.Call(mb, e.functionName, arg, true, out result);
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_States.ToArray().GetEnumerator();
        }
    }
}
