/*
 * Drives socket connections through CSocketHandler objects that are registered per daemon type.
 * Each ConnectEvent overload seeds the handler's magic index from GenerateSecurity and opens it at
 * an endpoint taken from a host name, a packed IPv4 integer or the endpoint already stored.
 * Reconnect and disconnect requests only set flags on the handler, and the DispatchEvent coroutine
 * acts on those flags once per frame: it shuts the handler down, reconnects it or drains its
 * received events into ExecuteEvent. EnqueueEvent encrypts and sends only while the handler is
 * connected and no disconnect is pending. Sent and received sizes both add to ZonePacket.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ION.Rule;
using ION.Engine;

namespace ION.Network
{
	/// <summary>
	/// Class CClientSocketManager
	/// </summary>
	public class CClientSocketManager : CClientNetworkManager
	{
		#region Member Variables
		/// <summary>
		/// Running byte total: EnqueueEvent adds each sent instruction's Size and ExecuteEvent adds
		/// each received one's Size.
		/// </summary>
		private int m_nZonePacket = 0;
		#endregion

		#region Member Functions
		/// <summary>
		/// Function CClientSocketManager::CClientSocketManager
		/// </summary>
		public CClientSocketManager() { }

		/// <summary>
		/// Function CClientSocketManager::ZonePacket
		/// </summary>
		public int ZonePacket
		{
			get { return m_nZonePacket; }
			set { m_nZonePacket = value; }
		}

		/// <summary>
		/// Function CClientSocketManager::Connect
		/// </summary>
		override public bool Connect(CClientNetworkComponent rNetworkComponent)
		{
			if (base.Connect(rNetworkComponent) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			return true;
		}

		/// <summary>
		/// Function CClientSocketManager::Disconnect
		/// </summary>
		override public void Disconnect()
		{
			CSocketHandler rSocketHandler = null;
			foreach (INetworkHandler rHandler in m_mapHandler.Values) {
				rSocketHandler = rHandler as CSocketHandler; CDebugRule.Assert(rSocketHandler != null);
				// The flag is set before Shutdown, so anything that checks it during the shutdown
				// sees a disconnect in progress.
				rSocketHandler.IsReserveDisconnect = true;
				rSocketHandler.Shutdown();
			}

			m_mapHandler.Clear(); base.Disconnect();
		}

		/// <summary>
		/// Function CClientSocketManager::IsEnableHandler
		/// </summary>
		public bool IsEnableHandler(DAEMON_TYPE eDaemonType)
		{
			CSocketHandler rHandler = null;
			if (LookupHandler(eDaemonType, ref rHandler) == false) {
				return false;
			}

			// An unregistered type reports false here without raising an error.
			return rHandler.IsEnableHandler;
		}

		/// <summary>
		/// Function CClientSocketManager::ConnectEvent
		/// </summary>
		public bool ConnectEvent(DAEMON_TYPE eDaemonType, string strHost, int nPort)
		{
			CSocketHandler rHandler = null;
			if (LookupHandler(eDaemonType, ref rHandler) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			UInt16 idxMagic = 0;
			if (NetworkComponent.GenerateSecurity(ref idxMagic) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			// Set before Open, so the first event sent on the new connection is stamped from the
			// fresh index.
			rHandler.MagicIndex = idxMagic;
			// The resolved addresses are opened in turn until one connects; an Open that
			// returns false stops without trying the rest.
			IPHostEntry rHostEntry = Dns.Resolve(strHost); CDebugRule.Assert(rHostEntry != null);
			foreach (IPAddress rHostAddress in rHostEntry.AddressList) {
				IPEndPoint rEndPoint = new IPEndPoint(rHostAddress, nPort);
				if (rHandler.Open(NetworkComponent, rEndPoint) == false) {
					return false;
				}

				if (rHandler.IsEnableHandler) {
					return true;
				}
			}

			// Also returns true when the address list is empty or when every address opened but
			// none left the handler enabled.
			return true;
		}

		/// <summary>
		/// Function CClientSocketManager::ConnectEvent
		/// </summary>
		public bool ConnectEvent(DAEMON_TYPE eDaemonType, int nHost, int nPort)
		{
			CSocketHandler rHandler = null;
			if (LookupHandler(eDaemonType, ref rHandler) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			UInt16 idxMagic = 0;
			if (NetworkComponent.GenerateSecurity(ref idxMagic) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			rHandler.MagicIndex = idxMagic;
			// The integer is byte-swapped by HostToNetworkOrder before it is used as the address;
			// on a little-endian machine 0x7F000001 becomes 0x0100007F.
			int nEndAddress = IPAddress.HostToNetworkOrder(nHost);
			IPEndPoint rEndPoint = new IPEndPoint(nEndAddress, nPort); CDebugRule.Assert(rEndPoint != null);
			if (rHandler.Open(NetworkComponent, rEndPoint) == false) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Function CClientSocketManager::ConnectEvent
		/// </summary>
		public bool ConnectEvent(DAEMON_TYPE eDaemonType)
		{
			CSocketHandler rHandler = null;
			if (LookupHandler(eDaemonType, ref rHandler) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			UInt16 idxMagic = 0;
			if (NetworkComponent.GenerateSecurity(ref idxMagic) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			rHandler.MagicIndex = idxMagic;
			// Reuses the endpoint stored on the handler, which the host and port ReconnectEvent
			// overload replaces first; DispatchEvent calls this overload for reserved reconnects.
			if (rHandler.Open(NetworkComponent, rHandler.EndPoint) == false) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Function CClientSocketManager::ReconnectEvent
		/// </summary>
		public bool ReconnectEvent(DAEMON_TYPE eDaemonType)
		{
			CSocketHandler rHandler = null;
			if (LookupHandler(eDaemonType, ref rHandler) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			// Nothing happens unless a connection exists. DispatchEvent checks the disconnect flag
			// first, so the reconnect branch is reached only on a later frame where
			// IsReserveDisconnect is false and the handler no longer exists.
			if (rHandler.IsExistHandler) {
				rHandler.IsReserveReconnect = true;
				rHandler.IsReserveDisconnect = true;
				rHandler.IsForcedClose = true;
			}

			return true;
		}

		/// <summary>
		/// Function CClientSocketManager::ReconnectEvent
		/// </summary>
		public bool ReconnectEvent(DAEMON_TYPE eDaemonType, int nHost, int nPort)
		{
			CSocketHandler rHandler = null;
			if (LookupHandler(eDaemonType, ref rHandler) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			// The new endpoint is stored rather than opened, and ConnectEvent(eDaemonType) uses it
			// when DispatchEvent performs the reconnect.
			if (rHandler.IsExistHandler) {
				int nEndAddress = IPAddress.HostToNetworkOrder(nHost);
				rHandler.EndPoint = new IPEndPoint(nEndAddress, nPort);
				rHandler.IsReserveReconnect = true;
				rHandler.IsReserveDisconnect = true;
				rHandler.IsForcedClose = true;
			}

			return true;
		}

		/// <summary>
		/// Function CClientSocketManager::DisconnectEvent
		/// </summary>
		public bool DisconnectEvent(DAEMON_TYPE eDaemonType)
		{
			CSocketHandler rHandler = null;
			if (LookupHandler(eDaemonType, ref rHandler) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			if (rHandler.IsExistHandler) {
				// Without IsForcedClose, DispatchEvent only calls Shutdown for this request and
				// does not call Close.
				rHandler.IsReserveDisconnect = true;
			}

			return true;
		}

		/// <summary>
		/// Function CClientSocketManager::EnqueueEvent
		/// </summary>
		public bool EnqueueEvent(DAEMON_TYPE eDaemonType, CEventWriter rInstruction)
		{
			CSocketHandler rHandler = null;
			if (LookupHandler(eDaemonType, ref rHandler) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			// Events sent while the handler is not connected, or while a disconnect is pending,
			// are dropped but still return true, and the magic index does not advance.
			if (rHandler.IsReserveConnect == true && rHandler.IsReserveDisconnect == false) {
				UInt16 idxMagic = rHandler.MagicIndex;
				rInstruction.SetHeader(idxMagic);

				string strLicense = null;
				if (NetworkComponent.EncodeLicense(idxMagic, ref strLicense) == false) {
					return CDebugRule.ErrorReturn<bool>(false); 
				}

				rInstruction.EncryptPayload(strLicense);
				// SendComplete is passed as the completion callback, and it forwards the result
				// back to the same handler's OnSend.
				rHandler.EnqueueWriter(rInstruction, NetworkComponent.SocketManager.SendComplete);

				rHandler.MagicIndex++; ZonePacket += rInstruction.Size;
			}

			return true;
		}

		/// <summary>
		/// Function CClientSocketManager::DispatchEvent
		/// </summary>
		public IEnumerator DispatchEvent()
		{
			while (true) {
				CSocketHandler rSocketHandler = null; DAEMON_TYPE eDaemonType = DAEMON_TYPE.UNKNOWN;
				foreach (KeyValuePair<DAEMON_TYPE, INetworkHandler> rPair in m_mapHandler) {
					// The cast lets a handler of another type through as null, so the assert is
					// the only check before the dereferences below.
					eDaemonType = rPair.Key; rSocketHandler = rPair.Value as CSocketHandler; CDebugRule.Assert(rSocketHandler != null);
					if (rSocketHandler.IsReserveDisconnect == true) {
						CDebugRule.Log(LOG_TYPE.INFORMATION, string.Format("CClientSocketManager::DispatchEvent(ReserveDisconnect : {0}) call", eDaemonType));
						rSocketHandler.Shutdown();
						// Shutdown runs on every frame while IsReserveDisconnect stays true; Close
						// is added only when a forced close was requested.
						if (rSocketHandler.IsForcedClose == true) {
							rSocketHandler.Close();
						}
					}
					else if (rSocketHandler.IsReserveReconnect == true) {
						if (rSocketHandler.IsExistHandler == false) {
							CDebugRule.Log(LOG_TYPE.INFORMATION, string.Format("CClientSocketManager::DispatchEvent(ReserveReconnect : {0}) call", eDaemonType));
							if (ConnectEvent(eDaemonType) == false) {
								CDebugRule.Error("CClientSocketManager::DispatchEvent - 1"); yield break;
							}

							// Cleared only after ConnectEvent succeeds; a failed reconnect ends
							// the whole coroutine, so no other handler is served after that.
							rSocketHandler.IsReserveReconnect = false;
						}
					}
					else {
						CEventReader rInstruction = null;
						// Received events are drained only for handlers with no pending disconnect
						// or reconnect.
						while (rSocketHandler.IsEmptyReader() == false) {
							rInstruction = rSocketHandler.DequeueReader();
							if (ExecuteEvent(eDaemonType, rInstruction) == false) {
								CDebugRule.Error(); yield break;
							}
						}
					}
				}

				yield return null;
			}
		}

		/// <summary>
		/// Function CClientSocketManager::ExecuteEvent
		/// </summary>
		protected bool ExecuteEvent(DAEMON_TYPE eDaemonType, CEventReader rInstruction)
		{
			// A null reader is reported with a RECONNECT process type and returns false, which
			// makes DispatchEvent stop.
			if (rInstruction == null) {
				NetworkComponent.OnClientError(eDaemonType, SYSTEM_PROCESS_TYPE.RECONNECT, SYSTEM_MESSAGE_TYPE.SERVER_EXCEPT, 
					"CClientNetworkComponent::DispatchEvent(rInstruction != null)");
				return false;
			}

			UInt16 idxMagic = rInstruction.Magic;
			string strLicense = string.Empty;

			if (NetworkComponent.DecodeLicense(13, ref strLicense) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			rInstruction.DecryptPayload(strLicense);

			// Counted after decryption, so the size added is the Size the reader reports at that
			// point.
			ZonePacket += rInstruction.Size;
			string strZone = string.Empty;
			if (NetworkComponent.OnClientExecute(rInstruction) == false) {
				NetworkComponent.OnClientError(eDaemonType, SYSTEM_PROCESS_TYPE.RECONNECT, SYSTEM_MESSAGE_TYPE.SERVER_ERROR, "Zone : " + strZone); return false;
			}

			return true;
		}

		/// <summary>
		/// Function CClientSocketManager::ReceiveComplete
		/// </summary>
		public void ReceiveComplete(IAsyncResult rResult)
		{
			// The handler must be the async state of the operation; the result and this method are
			// handed back to that handler's OnReceive.
			CSocketHandler rSocketHandler = rResult.AsyncState as CSocketHandler;
			CDebugRule.Assert(rSocketHandler != null);

			rSocketHandler.OnReceive(rResult, ReceiveComplete);
		}

		/// <summary>
		/// Function CClientSocketManager::SendComplete
		/// </summary>
		public void SendComplete(IAsyncResult rResult)
		{
			CSocketHandler rSocketHandler = rResult.AsyncState as CSocketHandler;
			CDebugRule.Assert(rSocketHandler != null);

			rSocketHandler.OnSend(rResult, SendComplete);
		}
		#endregion
	}
}
