// The Unity stand-in: UnityEngine.GUIElement, the base of the old screen-space GUI components; draws nothing.
namespace UnityEngine
{
    public class GUIElement : Behaviour
    {
    }
}
