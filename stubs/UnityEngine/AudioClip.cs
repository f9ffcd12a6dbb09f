// The Unity stand-in: UnityEngine.AudioClip, a name and length held (no sound).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length;
        public int samples;
        public int channels = 1;
    }
}
