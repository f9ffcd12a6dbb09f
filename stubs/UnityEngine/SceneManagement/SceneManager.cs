// The Unity stand-in: UnityEngine.SceneManagement.SceneManager. The namespace is named by the code
// (a using), nothing of it is called; levels load through Application.LoadLevel*.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
