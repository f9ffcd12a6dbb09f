// The Unity stand-in: UnityEngine.AndroidJavaClass, a Java class on Android; nothing is called here.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }
}
