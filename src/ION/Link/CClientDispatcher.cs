/*
 * Base class for dispatchers that hold the client link component between Connect and Disconnect
 * and expose it to subclasses through LinkComponent. Connect stores the reference and asserts that
 * it is non-null, and Disconnect sets it back to null.
 */
using ION.Rule;
using ION.Engine;

namespace ION.Link
{
	public class CClientDispatcher : CBaseObject
	{
        #region ////////// < Private > //////////
		private CClientLinkComponent	m_rLinkDecorator	= null;
		#endregion

        #region ////////// < Protected > //////////

        #region ////////// < Accessor > //////////
        protected CClientLinkComponent LinkComponent
		{
		get { return m_rLinkDecorator; }
		}
        #endregion

        #endregion
        
        #region ////////// < Public > //////////

        #region ////////// < OPERATION > //////////

        /// <summary>
        /// Virtual, so a subclass can add its own setup. Overrides should still store the reference
        /// so that LinkComponent is set.
        /// </summary>
        public virtual bool Connect(CClientLinkComponent rLinkDecorator)
		{
			m_rLinkDecorator				= rLinkDecorator;
			CDebugRule.Assert(m_rLinkDecorator != null);

			return true;
		}

        public virtual void Disconnect()
		{
			m_rLinkDecorator				= null;
		}
        #endregion

        #region ////////// < Constructor&Destructor > //////////
        public CClientDispatcher()
		{
		}
        #endregion
        #endregion
    }
}
