/*
 * Singleton network component that owns a web manager for the DOMAIN daemon and socket and route
 * managers for LOBBY and ZONE. It also exposes client callbacks as public delegate fields. StartUp
 * starts the wrapped component, then connects each manager and registers its handlers in a fixed
 * order, returning false at the first failure. LookupHandler and IsEnableHandler choose the
 * manager by daemon type. The security and license methods look up the CRYPTO_DATA table through
 * the shared component and return its result.
 */
using System;

using ION.Rule;
using ION.Share;
using ION.Engine;

namespace ION.Network
{
	public class CClientNetworkComponent : CBaseNetworkComponent
	{
		#region ////////// < Delegate > //////////
		public delegate bool ReactorClientExecute(CInstruction rInstruction);
		public delegate void ReactorClientRoute(DAEMON_TYPE eDaemonType, CEventWriter rInstruction);
		public delegate void ReactorClientDisconnect(DAEMON_TYPE eDaemonType, SYSTEM_PROCESS_TYPE eProcessType, SYSTEM_MESSAGE_TYPE eMessageType, string strMessage);
		public delegate void ReactorClientError(DAEMON_TYPE eDaemonType, SYSTEM_PROCESS_TYPE eProcessType, SYSTEM_MESSAGE_TYPE eMessageType, string strMessage);
		public delegate void ReactorClientExcept(DAEMON_TYPE eDaemonType, SYSTEM_PROCESS_TYPE eProcessType, SYSTEM_MESSAGE_TYPE eMessageType, string strMessage);
		#endregion

		#region ////////// < Public > //////////
		/// <summary>
		/// These callbacks start as null and are meant to be assigned by the code that uses this
		/// component.
		/// </summary>
		public ReactorClientExecute							OnClientExecute								= null;
		public ReactorClientRoute							OnClientRoute								= null;
		public ReactorClientDisconnect						OnClientDisconnect							= null;
		public ReactorClientError							OnClientError								= null;
		public ReactorClientExcept							OnClientExcept								= null;
		#endregion

		#region ////////// < Private > //////////
		/// <summary>
		/// Created along with the instance. The setters can replace a manager, but StartUp connects
		/// whichever manager is assigned at that moment, so any replacement must happen before
		/// StartUp.
		/// </summary>
		private CClientWebManager							m_rWebManager								= new CClientWebManager();
		private CClientSocketManager						m_rSocketManager							= new CClientSocketManager();
		private CClientRouteManager							m_rRouteManager								= new CClientRouteManager();
		#endregion

        #region ////////// < Public > //////////

        #region ////////// < Accessor > //////////
        public static CClientNetworkComponent Instance
		{
		get
		{
			if (s_kInstance == null)
				s_kInstance = new CClientNetworkComponent();

			return s_kInstance;
		}
		}
		public CClientWebManager WebManager
		{
		get
		{ return m_rWebManager; }
		set
		{ m_rWebManager = value; }
		}
		public CClientSocketManager SocketManager
		{
		get
		{ return m_rSocketManager; }
		set
		{ m_rSocketManager = value; }
		}
		public CClientRouteManager RouteManager
		{
		get
		{ return m_rRouteManager; }
		set
		{ m_rRouteManager = value; }
		}
		#endregion

		#region ////////// < Operation > //////////
		/// <summary>
		/// DOMAIN is registered only with the web manager, while LOBBY and ZONE get both a socket
		/// handler and a route handler. If a later step fails, the managers already connected stay
		/// connected.
		/// </summary>
		public override bool StartUp()
		{
			if(!Component.StartUp())
				return CDebugRule.ErrorReturn<bool>(false);

			if(!WebManager.Connect(this))
				return CDebugRule.ErrorReturn<bool>(false);
			if(!WebManager.AddHandler(DAEMON_TYPE.DOMAIN, new CWebHandler()))
				return CDebugRule.ErrorReturn<bool>(false);

			if(!SocketManager.Connect(this))
				return CDebugRule.ErrorReturn<bool>(false);
			if(!SocketManager.AddHandler(DAEMON_TYPE.LOBBY, new CSocketHandler(DAEMON_TYPE.LOBBY)))
				return CDebugRule.ErrorReturn<bool>(false);
			if(!SocketManager.AddHandler(DAEMON_TYPE.ZONE, new CSocketHandler(DAEMON_TYPE.ZONE)))
				return CDebugRule.ErrorReturn<bool>(false);

			if(!RouteManager.Connect(this))
				return CDebugRule.ErrorReturn<bool>(false);
			if(!RouteManager.AddHandler(DAEMON_TYPE.LOBBY, new CRouteHandler(DAEMON_TYPE.LOBBY)))
				return CDebugRule.ErrorReturn<bool>(false);
			if(!RouteManager.AddHandler(DAEMON_TYPE.ZONE, new CRouteHandler(DAEMON_TYPE.ZONE)))
				return CDebugRule.ErrorReturn<bool>(false);

			return base.StartUp();
		}

		/// <summary>
		/// Disconnects the web, socket and route managers first, then the base, and stops the
		/// wrapped component last.
		/// </summary>
		public override void ShutDown()
		{
			WebManager.Disconnect();
			SocketManager.Disconnect();
			RouteManager.Disconnect();

			base.ShutDown();

			Component.ShutDown();
		}

		/// <summary>
		/// DOMAIN is looked up in the web manager, and LOBBY and ZONE in the socket manager, so
		/// route handlers are never returned from here. An unknown type or a failed lookup returns
		/// false through ErrorReturn.
		/// </summary>
		public bool LookupHandler(DAEMON_TYPE eDaemonType, ref CNetworkHandler rHandler)
		{
			switch(eDaemonType)
			{
			case DAEMON_TYPE.DOMAIN:
				if(WebManager.LookupHandler(eDaemonType, ref rHandler))
					return true;
				break;
			case DAEMON_TYPE.LOBBY:
			case DAEMON_TYPE.ZONE:
				if(SocketManager.LookupHandler(eDaemonType, ref rHandler))
					return true;
				break;
			default:
				return CDebugRule.ErrorReturn<bool>(false);
			}

			return CDebugRule.ErrorReturn<bool>(false);
		}

		/// <summary>
		/// DOMAIN is always reported as enabled without asking the web manager. LOBBY and ZONE
		/// defer to the socket manager, and any other type returns false.
		/// </summary>
		public bool IsEnableHandler(DAEMON_TYPE eDaemonType)
		{
			switch(eDaemonType)
			{
			case DAEMON_TYPE.DOMAIN:
				return true;
			case DAEMON_TYPE.LOBBY:
			case DAEMON_TYPE.ZONE:
				return SocketManager.IsEnableHandler(eDaemonType);
			default:
				return CDebugRule.ErrorReturn<bool>(false);
			}
		}

		/// <summary>
		/// rMagicIndex is written only on success. On failure the caller's variable keeps the value
		/// it had.
		/// </summary>
		public bool GenerateSecurity(ref ushort rMagicIndex)
		{
			CCryptoDataTable rCryptoDataTable = null;
			if(!ShareComponent.LookupTable(TABLE_TYPE.CRYPTO_DATA, ref rCryptoDataTable))
				return CDebugRule.ErrorReturn<bool>(false);

			ushort idxMagic = 0;
			if(!rCryptoDataTable.GenerateMagicIndex(ref idxMagic))
				return CDebugRule.ErrorReturn<bool>(false);

			rMagicIndex = idxMagic;
			return true;
		}

		/// <summary>
		/// Looks up the license code for the given magic index in the crypto table. rLicenseCode is
		/// left unchanged on failure.
		/// </summary>
		public bool EncodeLicense(ushort idxMagic, ref string rLicenseCode)
		{
			CCryptoDataTable rCryptoDataTable = null;
			if(!ShareComponent.LookupTable(TABLE_TYPE.CRYPTO_DATA, ref rCryptoDataTable))
				return CDebugRule.ErrorReturn<bool>(false);

			string strLicenseCode = string.Empty;
			if(!rCryptoDataTable.LookupLicenseCode(idxMagic, ref strLicenseCode))
				return CDebugRule.ErrorReturn<bool>(false);

			rLicenseCode = strLicenseCode;
			return true;
		}

		/// <summary>
		/// Performs the same table lookup as EncodeLicense and returns the stored code for the
		/// index.
		/// </summary>
		public bool DecodeLicense(ushort idxMagic, ref string rLicenseCode)
		{
			CCryptoDataTable rCryptoDataTable = null;
			if(!ShareComponent.LookupTable(TABLE_TYPE.CRYPTO_DATA, ref rCryptoDataTable))
				return CDebugRule.ErrorReturn<bool>(false);

			string strLicenseCode = string.Empty;
			if(!rCryptoDataTable.LookupLicenseCode(idxMagic, ref strLicenseCode))
				return CDebugRule.ErrorReturn<bool>(false);

			rLicenseCode = strLicenseCode;
			return true;
		}
		#endregion
        #endregion
        
        #region ////////// < Private > //////////

        #region ////////// < Constructor&Destructor > //////////
        private CClientNetworkComponent()
		{
		}
        #endregion

        #region ////////// < Accessor > //////////
        /// <summary>
        /// Always returns the CClientShareComponent singleton, not the Component that
        /// CClientNetworkFactory assigns.
        /// </summary>
        protected CClientShareComponent ShareComponent
		{
			get { return CClientShareComponent.Instance; }
		}
		#endregion

		#region ////////// < Field > //////////
		private static CClientNetworkComponent				s_kInstance									= null;
		#endregion
        #endregion
    }
}
