// The Unity stand-in: UnityEngine.AudioListener, the ears of the scene; holds the master volume, hears nothing.
namespace UnityEngine
{
    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;

        public static bool pause { get; set; }
    }
}
