// The Unity stand-in: UnityEngine.GUI, the immediate-mode GUI. Nothing is drawn and OnGUI is not
// called, so a button is never pressed.
namespace UnityEngine
{
    public class GUI
    {
        public static bool Button(Rect position, string text)
        {
            return false;
        }
    }
}
