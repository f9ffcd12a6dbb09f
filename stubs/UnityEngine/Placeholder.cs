// The Unity stand-in (see README.md): a plain stand-in that lets the project's code run, not an engine.
namespace UnityEngine
{
}
