/*
 * Singleton link component that hands each instruction to its own dispatcher manager. StartUp
 * starts the wrapped component first, which CClientLinkFactory.Connect assigns. It then connects
 * the dispatcher manager and finally the base, stopping with false at the first failure. ShutDown
 * disconnects the dispatcher manager, then the base, and stops the wrapped component last.
 */
using ION.Rule;
using ION.Engine;

namespace ION.Link
{
	public class CClientLinkComponent : CBaseLinkComponent
	{
		#region ////////// < Private > //////////
		private CClientDispatcherManager	m_rDispatcherManager			= new CClientDispatcherManager();
		#endregion
		
        #region ////////// < Public > //////////

        #region ////////// < Accessor > //////////
        public static CClientLinkComponent Instance
		{
		get
		{
			if (s_kInstance == null)
				s_kInstance = new CClientLinkComponent();

			return s_kInstance;
		}
		}
        #endregion

        #region ////////// < OPERATION > //////////
        public override bool StartUp()
		{
			if(!Component.StartUp())
				return CDebugRule.ErrorReturn<bool>(false);

			if(!m_rDispatcherManager.Connect(this))
				return CDebugRule.ErrorReturn<bool>(false);

			return base.StartUp();
		}

		public override void ShutDown()
		{
			m_rDispatcherManager.Disconnect();

			base.ShutDown();

			Component.ShutDown();
		}

		/// <summary>
		/// Returns false when the dispatcher manager has no handler for the opcode or the handler
		/// fails, and true otherwise.
		/// </summary>
		public override bool Execute(CInstruction rInstruction)
		{
			if(!m_rDispatcherManager.Execute(rInstruction))
				return false;

			return true;
		}
		#endregion
        #endregion
        
        #region ////////// < Private > //////////

        #region ////////// < Constructor&Destructor > //////////
        private CClientLinkComponent()
		{
		}
        #endregion

        #region ////////// < Field > //////////
        private static CClientLinkComponent			s_kInstance				= null;
		#endregion
        #endregion
    }
}
