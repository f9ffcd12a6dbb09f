// The Unity stand-in: UnityEngine.TouchScreenKeyboard; a desktop player shows no on-screen keyboard.
namespace UnityEngine
{
    public sealed class TouchScreenKeyboard
    {
        public static bool visible
        {
            get { return false; }
        }
    }
}
