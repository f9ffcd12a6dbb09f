/*
 * Client-side socket entity. After the base load succeeds, it takes its socket index from a
 * CSocketStream, and that index is its only state of its own.
 */
using System;

using ION.Rule;
using ION.Engine;

namespace ION.Simulation
{
    public class CClientSocket : CSimulationEntity
    {
        public CClientSocket(CSimulationIdentity rObjectIdentity)
            : base(rObjectIdentity)
        {
            CDebugRule.Assert(rObjectIdentity.Type == SOB_TYPE.SOCKET);
        }

        private uint m_idxSocket;
        public uint SocketIndex
        {
            get { return m_idxSocket; }
            protected set { m_idxSocket = value; }
        }       

        /// <summary>
        /// Each access returns the shared CShareTimer.Instance rather than a timer owned by this
        /// socket.
        /// </summary>
        protected CShareTimer Timer { get { return CShareTimer.Instance; } }

        public override bool Load(ISimulationStream rStream)
        {
            #region Base Process
            if (!base.Load(rStream))
                return CDebugRule.ErrorReturn<bool>(false);
            #endregion

            #region Stream Process
            CSocketStream rSocketStream = rStream as CSocketStream;
            CDebugRule.Assert(rSocketStream != null);

            SocketIndex = rSocketStream.idxSocket;
            #endregion

            return true;
        }

        public override void Save()
        {
            base.Save();
        }
    }
}
