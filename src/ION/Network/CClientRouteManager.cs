/*
 * Routes events through CRouteHandler objects that are registered per daemon type. ConnectEvent
 * seeds a handler's magic index from GenerateSecurity and opens it on the component. EnqueueEvent
 * stamps each outgoing writer with that index, encrypts it with the license for the index, passes
 * it to the handler and then advances the index. Incoming data goes the other way: DequeueEvent
 * copies a writer's buffer into a reader on the handler's queue. The DispatchEvent coroutine then
 * drains those queues each frame, and ExecuteEvent decrypts each reader with the license for its
 * own magic and passes it to the component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ION.Rule;
using ION.Engine;

namespace ION.Network
{
	/// <summary>
	/// Class CClientRouteManager
	/// </summary>
	public class CClientRouteManager : CClientNetworkManager
	{
		#region Member Functions
		/// <summary>
		/// Function CClientRouteManager::CClientRouteManager
		/// </summary>
		public CClientRouteManager() { }

		/// <summary>
		/// Function CClientRouteManager::Connect
		/// </summary>
		override public bool Connect(CClientNetworkComponent rNetworkComponent)
		{
			if (base.Connect(rNetworkComponent) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			return true;
		}

		/// <summary>
		/// Function CClientRouteManager::Disconnect
		/// </summary>
		override public void Disconnect()
		{
			// Closing a handler empties its queues and drops its component, and the map is then
			// cleared, so handlers must be added again after Disconnect.
			foreach (INetworkHandler rHandler in m_mapHandler.Values) {
				rHandler.Close();
			}

			m_mapHandler.Clear(); base.Disconnect();
		}

		/// <summary>
		/// Function CClientRouteManager::ConnectEvent
		/// </summary>
		public bool ConnectEvent(DAEMON_TYPE eDaemonType)
		{
			CRouteHandler rHandler = null;
			// LookupHandler casts the stored handler to CRouteHandler, so a handler of another
			// type registered here throws instead of returning false.
			if (LookupHandler(eDaemonType, ref rHandler) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			UInt16 idxMagic = 0;
			if (NetworkComponent.GenerateSecurity(ref idxMagic) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			// The magic index must be set before Open, because EnqueueEvent stamps headers from
			// it.
			rHandler.MagicIndex = idxMagic;
			if (rHandler.Open(NetworkComponent) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			return true;
		}

		/// <summary>
		/// Function CClientRouteManager::DisconnectEvent
		/// </summary>
		public bool DisconnectEvent(DAEMON_TYPE eDaemonType)
		{
			CRouteHandler rHandler = null;
			if (LookupHandler(eDaemonType, ref rHandler) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			rHandler.Close(); return true;
		}

		/// <summary>
		/// Function CClientRouteManager::EnqueueEvent
		/// </summary>
		public bool EnqueueEvent(DAEMON_TYPE eDaemonType, CEventWriter rInstruction)
		{
			CRouteHandler rHandler = null;
			if (LookupHandler(eDaemonType, ref rHandler) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			// The header carries the current index and the license is encoded from the same index,
			// so the receiver can decode it from the header alone.
			UInt16 idxMagic = rHandler.MagicIndex;
			rInstruction.SetHeader(idxMagic);

			string strLicense = null;
			if (NetworkComponent.EncodeLicense(idxMagic, ref strLicense) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			rInstruction.EncryptPayload(strLicense);
			rHandler.EnqueueWriter(rInstruction);

			// Each event uses the next index: an event sent at 100 leaves 101 for the next one,
			// and 65535 wraps to 0 in the default unchecked context.
			rHandler.MagicIndex++; 
			return true;
		}

		/// <summary>
		/// Function CClientRouteManager::DequeueEvent
		/// </summary>
		public bool DequeueEvent(DAEMON_TYPE eDaemonType, CEventWriter rInstruction)
		{
			CRouteHandler rHandler = null;
			if (LookupHandler(eDaemonType, ref rHandler) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			// The reader is sized from the writer and gets its bytes from the writer's buffer.
			CEventReader rHeader = new CEventReader(rInstruction.Size);
			CDebugRule.Assert(rHeader != null);

			// SetPayload is given a length 2 less than the size, and the value 2; for a 10-byte
			// writer these are 8 and 2.
			int nPayLoad = rHeader.Size - 2;
			rHeader.SetPayload(rInstruction.Buffer, nPayLoad, 2); rHandler.EnqueueReader(rHeader);
			return true;
		}

		/// <summary>
		/// Function CClientRouteManager::DispatchEvent
		/// </summary>
		public IEnumerator DispatchEvent()
		{
			while (true) {
				CRouteHandler rHandler = null; DAEMON_TYPE eDaemonType = DAEMON_TYPE.UNKNOWN;
				CEventReader rInstruction = null;

				// Adding or removing handlers while this loop runs invalidates the dictionary
				// enumerator, which then throws InvalidOperationException.
				foreach (KeyValuePair<DAEMON_TYPE, INetworkHandler> rPair in m_mapHandler) {
					eDaemonType = rPair.Key; rHandler = rPair.Value as CRouteHandler; CDebugRule.Assert(rHandler != null);
					while (rHandler.IsEmptyReader() == false) {
						rInstruction = rHandler.DequeueReader();
						// A failed event ends the coroutine for good, and readers still queued
						// stay there until something starts it again.
						if (ExecuteEvent(eDaemonType, rInstruction) == false) {
							CDebugRule.Error(); yield break;
						}
					}
				}

				// Yields one frame between passes, so each pass drains every reader queued up to
				// that point.
				yield return null;
			}
		}

		/// <summary>
		/// Function CClientRouteManager::ExecuteEvent
		/// </summary>
		protected bool ExecuteEvent(DAEMON_TYPE eDaemonType, CEventReader rInstruction)
		{
			CDebugRule.Assert(rInstruction != null);

			// The license is decoded from the magic the reader carries, which pairs with the index
			// EnqueueEvent stamped.
			UInt16 idxMagic = rInstruction.Magic;
			string strLicense = string.Empty;

			if (NetworkComponent.DecodeLicense(idxMagic, ref strLicense) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			rInstruction.DecryptPayload(strLicense);

			string strZone = string.Empty;
			if (NetworkComponent.OnClientExecute(rInstruction) == false) {
				NetworkComponent.OnClientError(eDaemonType, SYSTEM_PROCESS_TYPE.RECONFIRM, SYSTEM_MESSAGE_TYPE.SERVER_ERROR, "Zone : " + strZone); return false;
			}

			return true;
		}
		#endregion
	}
}
