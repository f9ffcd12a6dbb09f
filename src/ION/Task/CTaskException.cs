/*
 * Task-layer exception; the two-argument form reads "message - order", e.g. "fail - 2".
 */
using System;

namespace ION.Task
{
    public class CTaskException : Exception
    {
        public CTaskException(string strMessage)
            : base(strMessage)
        {
        }

        public CTaskException(string strMessage, int nOrder)
            : base(string.Format("{0} - {1}", strMessage, nOrder))
        {
        }
    }
}
