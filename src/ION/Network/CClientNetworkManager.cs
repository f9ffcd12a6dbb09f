/*
 * Keeps the client network component and one handler per daemon type as the shared base of the
 * route, socket and web managers. Connect stores the component and Disconnect clears it, so the
 * component is only reachable between those two calls. Handlers are registered with AddHandler,
 * removed with DeleteHandler and fetched with LookupHandler, which also casts each handler to the
 * concrete type the caller asks for.
 */
using System.Collections.Generic;
using UnityEngine;
using ION.Rule;

namespace ION.Network
{
	/// <summary>
	/// Class CClientNetworkManager
	/// </summary>
	public class CClientNetworkManager
	{
		#region Member Variables
		/// <summary>
		/// Set by Connect and cleared by Disconnect; derived classes read it through
		/// NetworkComponent, which is null outside that window.
		/// </summary>
		private CClientNetworkComponent m_rNetworkComponent = null;
		#endregion

		#region Protected Member Variables
		/// <summary>
		/// At most one handler per daemon type, since AddHandler refuses a key that is already
		/// present.
		/// </summary>
		protected Dictionary<DAEMON_TYPE, INetworkHandler> m_mapHandler = new Dictionary<DAEMON_TYPE, INetworkHandler>();
		#endregion

		#region Property
		protected CClientNetworkComponent NetworkComponent
		{
			get { return m_rNetworkComponent; }
		}
		#endregion

		#region Member Functions
		/// <summary>
		/// Function CClientNetworkManager::CClientNetworkManager
		/// </summary>
		public CClientNetworkManager() { }

		/// <summary>
		/// Function CClientNetworkManager::Connect
		/// </summary>
		public virtual bool Connect(CClientNetworkComponent rNetworkComponent)
		{
			// Always returns true; a null component is caught only by the assert, after it has
			// been stored.
			m_rNetworkComponent = rNetworkComponent; CDebugRule.Assert(m_rNetworkComponent != null); return true;
		}

		/// <summary>
		/// Function CClientNetworkManager::Disconnect
		/// </summary>
		public virtual void Disconnect()
		{
			m_rNetworkComponent = null;
		}

		/// <summary>
		/// Function CClientNetworkManager::AddHandler
		/// </summary>
		public bool AddHandler(DAEMON_TYPE eDaemonType, INetworkHandler rHandler)
		{
			// A second handler for a registered type is reported and refused, and the first
			// handler stays in place.
			if (IsExistHandler(eDaemonType)) {
				return CDebugRule.ErrorReturn<bool>(eDaemonType.ToString(), false); 
			}

			m_mapHandler.Add(eDaemonType, rHandler); 
			return true;
		}

		/// <summary>
		/// Function CClientNetworkManager::DeleteHandler
		/// </summary>
		public bool DeleteHandler(DAEMON_TYPE eDaemonType)
		{
			if (IsExistHandler(eDaemonType) == false) {
				return CDebugRule.ErrorReturn<bool>(eDaemonType.ToString(), false); 
			}

			m_mapHandler.Remove(eDaemonType);
			return true;
		}

		/// <summary>
		/// Function CClientNetworkManager::LookupHandler
		/// </summary>
		public bool LookupHandler<T>(DAEMON_TYPE eDaemonType, ref T rHandler)
		{
			if (IsExistHandler(eDaemonType) == false) {
				return false;
			}

			// A missing key returns false and leaves rHandler untouched, while a stored handler
			// that is not a T makes this cast throw InvalidCastException.
			rHandler = (T)m_mapHandler[eDaemonType]; 
			return true;
		}

		/// <summary>
		/// Function CClientNetworkManager::IsExistHandler
		/// </summary>
		protected bool IsExistHandler(DAEMON_TYPE eDaemonType)
		{
			return m_mapHandler.ContainsKey(eDaemonType);
		}
		#endregion
	}
}
