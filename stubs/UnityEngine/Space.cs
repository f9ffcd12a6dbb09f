// The Unity stand-in: UnityEngine.Space, the frame a move or turn is given in.
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
