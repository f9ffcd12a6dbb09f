/*
 * Simulation exception; the second constructor appends the order, e.g. "bad slot" and 3 become
 * "bad slot - 3".
 */
using System;

namespace ION.Simulation
{
    public class CSimulationException : Exception
    {
        public enum EXCUSE
        {
            CANT_ATTACH_ITEM,
        }

        public CSimulationException(string strMessage)
            : base(strMessage)
        {
        }

        public CSimulationException(string strMessage, int nOrder)
            : base(string.Format("{0} - {1}", strMessage, nOrder))
        {
        }
    }
}
