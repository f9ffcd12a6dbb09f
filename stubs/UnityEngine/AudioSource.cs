// The Unity stand-in: UnityEngine.AudioSource, holds its clip and settings and whether it plays; no sound.
namespace UnityEngine
{
    /// <summary>
    /// Pause acts as Stop here, so a later Play restarts from the beginning, and the delay given to
    /// Play(ulong) is ignored.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        [SerializeField]
        private AudioClip m_Clip;
        private bool m_Playing;
        private float m_StartTime;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public float time;
        public float pan;
        public int priority = 128;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool isPlaying
        {
            get { return m_Playing && (object)m_Clip != null && (loop || Time.time - m_StartTime < m_Clip.length); }
        }

        public void Play()
        {
            m_Playing = true;
            m_StartTime = Time.time;
            time = 0f;
        }

        public void Play(ulong delay)
        {
            Play();
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public void Pause()
        {
            m_Playing = false;
        }
    }
}
