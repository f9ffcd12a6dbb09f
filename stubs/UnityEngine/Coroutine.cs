// The Unity stand-in: UnityEngine.Coroutine, a running coroutine; another coroutine can wait for it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal string m_MethodName;
        internal IEnumerator m_Routine;
        internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Waiting;
        internal float m_ResumeTime;
        internal int m_ResumeFrame;
        internal bool m_EndOfFrame;
        internal bool m_Done;

        internal Coroutine()
        {
        }
    }
}
