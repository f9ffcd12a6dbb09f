using ION.Engine;

namespace ION.Network
{
    /// <summary>
    /// Base of the network handlers (web, socket, route). It keeps the magic index: the index of
    /// the license code that the next outgoing instruction is encrypted with.
    /// </summary>
    public class CBaseHandler : CBaseObject, INetworkHandler
    {
        private ushort m_idxMagic = 0;

        public CBaseHandler()
        {
        }

        public ushort MagicIndex
        {
            get { return m_idxMagic; }
            set { m_idxMagic = value; }
        }

        public virtual void Close()
        {
        }
    }
}
