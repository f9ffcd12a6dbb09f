// The Unity stand-in: UnityEngine.MeshRenderer, draws nothing.
namespace UnityEngine
{
    public sealed class MeshRenderer : Renderer
    {
    }
}
