// The Unity stand-in: UnityEngine.AsyncOperation, an operation that the stand-in completes at once.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone = true;
        internal float m_Progress = 1f;

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public float progress
        {
            get { return m_Progress; }
        }

        public int priority { get; set; }
    }
}
