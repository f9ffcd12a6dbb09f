/*
 * Sends queued document writers as HTTP form posts through Unity's WWW and processes the replies.
 * EnqueueDocument feeds a single queue shared by all handlers. On each pass of the
 * NavigateDocument coroutine, every registered CWebHandler dequeues at most one document. The
 * document is encrypted into Label, Header and Body fields from the handler's magic index, the
 * session id and the user, then posted to Url. A reply has its Set-Cookie header checked and its
 * size counted. ExecuteDocument then decrypts it and writes the server's magic index, session id,
 * ping time and expiry back into the handler and the manager.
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
	/// Class CClientWebManager
	/// </summary>
	public class CClientWebManager : CClientNetworkManager
	{
		#region Member Variables
		private string m_strUrl = null;
		/// <summary>
		/// Grows by each request's Size plus the response header key and value lengths and the
		/// response text length; it is never reset here.
		/// </summary>
		private int m_nDomainPacket = 0;
        private bool m_bValidTime = false;
		#endregion

		#region Member Variables
		private Queue<CDocumentWriter> m_queWriter = new Queue<CDocumentWriter>();
		/// <summary>
		/// Holds cookie values under string keys; SessionIdentity reads and writes the PHPSESSID
		/// entry, which ExecuteDocument fills from the response header.
		/// </summary>
		private Hashtable m_mapSession = new Hashtable();
		#endregion

		#region Property
		public int DomainPacket
		{
			get { return m_nDomainPacket; }
			set { m_nDomainPacket = value; }
		}

        public bool IsValidTime
        {
            get { return m_bValidTime; }
        }

		protected CClientOption ClientOption
		{
			get { return CClientOption.Instance; }
		}

		protected string Url
		{
			get { return m_strUrl; }
			set { m_strUrl = value; }
		}

		protected Hashtable SessionCookie
		{
			get { return m_mapSession; }
		}
		
		protected string SessionIdentity
		{
			get { return m_mapSession["PHPSESSID"] as string; }
			set { m_mapSession["PHPSESSID"] = value; }
		}

		protected bool IsEmptySession
		{
			// A key that was never set reads as null from the Hashtable, so a fresh manager counts
			// as having an empty session.
			get { if (string.IsNullOrEmpty(m_mapSession["PHPSESSID"] as string)) { return true; } return false; }
		}
		#endregion

		#region Member Functions
		/// <summary>
		/// Function CClientWebManager::CClientWebManager
		/// </summary>
		public CClientWebManager() { }

		/// <summary>
		/// Function CClientWebManager::Connect
		/// </summary>
		override public bool Connect(CClientNetworkComponent rNetworkComponent)
		{
			if (base.Connect(rNetworkComponent) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			return true;
		}

		/// <summary>
		/// Function CClientWebManager::Disconnect
		/// </summary>
		override public void Disconnect()
		{
			m_mapHandler.Clear(); base.Disconnect();
		}
		
		/// <summary>
		/// Function CClientWebManager::ConnectDocument
		/// </summary>
		public bool ConnectDocument(DAEMON_TYPE eDaemonType, string strUrl)
		{
			// The Url is replaced on every call. The magic index is seeded only while there is no
			// session; once a session exists, the handler keeps the index from the last response.
			Url = strUrl;

			if (IsEmptySession == true) {
				CWebHandler rHandler = null;
				if (LookupHandler(eDaemonType, ref rHandler) == false) {
					return CDebugRule.ErrorReturn<bool>(false); 
				}

				UInt16 idxMagic = 0;
				if (NetworkComponent.GenerateSecurity(ref idxMagic) == false) {
					return CDebugRule.ErrorReturn<bool>(false); 
				}

				rHandler.MagicIndex = idxMagic;
			}

			return true;
		}
		
		/// <summary>
		/// Function CClientWebManager::DisconnectDocument
		/// </summary>
		public bool DisconnectDocument(DAEMON_TYPE eDaemonType)
		{
			// Only checks that a handler is registered; nothing is closed or cleared.
			if (IsExistHandler(eDaemonType) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			return true;
		}

		/// <summary>
		/// Function CClientWebManager::EnqueueDocument
		/// </summary>
		public bool EnqueueDocument(CDocumentWriter rInstruction)
		{
			m_queWriter.Enqueue(rInstruction); return true;
		}

		/// <summary>
		/// Function CClientWebManager::DequeueDocument
		/// </summary>
		public bool DequeueDocument(ref CDocumentWriter rInstruction)
		{
			if (IsEmptyDocument() == true) {
				return false;
			}

			rInstruction = m_queWriter.Dequeue();
			return true;
		}

		/// <summary>
		/// Function CClientWebManager::NavigateDocument
		/// </summary>
		public IEnumerator NavigateDocument()
		{
			while (true) {
				CWebHandler rWebHandler = null; DAEMON_TYPE eDaemonType = DAEMON_TYPE.UNKNOWN; 
				// Adding or removing handlers while a request is in flight changes the dictionary
				// under this enumerator, which then throws on its next step.
				foreach (KeyValuePair<DAEMON_TYPE, INetworkHandler> rPair in m_mapHandler) {
					eDaemonType = rPair.Key; rWebHandler = rPair.Value as CWebHandler; CDebugRule.Assert(rWebHandler != null);

					CDocumentWriter rInstruction = null;
					// With two handlers and three queued documents, one pass sends two of them and
					// the third waits for the next frame.
					if (DequeueDocument(ref rInstruction) == true) {
						DomainPacket += rInstruction.Size;

						WWWForm rWebForm = new WWWForm(); CDebugRule.Assert(rWebForm != null);
						string strLicense = string.Empty;
						// The license is encoded from the handler's current index, the same index
						// that goes into the label.
						if (NetworkComponent.EncodeLicense(rWebHandler.MagicIndex, ref strLicense) == false) {
							string strError = string.Format("CClientWebManager::NavigateDocument(idxMagic : {0}) - 0", rWebHandler.MagicIndex);
							CDebugRule.Error(strError); yield break;
						}

						string strLabel = rInstruction.EncryptLabel(rWebHandler.MagicIndex, SessionIdentity);
						rWebForm.AddField("Label", strLabel);
						

						string strUser = ClientOption.User;
						string strHeader = rInstruction.EncryptHeader(43470211, strUser, strLicense);
						rWebForm.AddField("Header", strHeader);

						string strBody = rInstruction.EncryptBody(strLicense);
						rWebForm.AddField("Body", strBody);
						

						// The index is advanced before the request, and a successful reply then
						// overwrites it with the server's idxMagic in ExecuteDocument.
						rWebHandler.MagicIndex++;
						// Yielding the WWW object suspends the coroutine until the request
						// finishes.
						WWW rWebClient = new WWW(Url, rWebForm); yield return rWebClient;

						// The document has already been dequeued and is not retried; the break
						// skips the remaining handlers until the next frame.
						if (string.IsNullOrEmpty(rWebClient.error) == false) {
							NetworkComponent.OnClientDisconnect(DAEMON_TYPE.DOMAIN, SYSTEM_PROCESS_TYPE.RECONFIRM, SYSTEM_MESSAGE_TYPE.SERVER_DISCONNECT, rWebClient.error);
							break;
						}

						if (rWebClient.responseHeaders.ContainsKey("SET-COOKIE") == true) {
							string strSetCookie = rWebClient.responseHeaders["SET-COOKIE"];
							// A Set-Cookie header that holds PHPSESSID but no expires= part makes
							// ParseCookie fail, and the coroutine ends.
							if (ParseCookie(strSetCookie) == false) {
								string strError = "CClientWebManager::NavigateDocument() - 1";
								CDebugRule.Error(strError); yield break;
							}
						}

						string strResponse = rWebClient.text;
						if (string.IsNullOrEmpty(strResponse) == false) {
							foreach (KeyValuePair<string, string> rHeaderPair in rWebClient.responseHeaders) {
								DomainPacket += rHeaderPair.Key.Length;
								DomainPacket += rHeaderPair.Value.Length;
							}

							DomainPacket += strResponse.Length;

							// A failed reply ends this frame's handler loop, but the coroutine
							// itself carries on.
							if (ExecuteDocument(eDaemonType, strResponse) == false) {
								break;
							}
						}
						rWebClient.Dispose();
					}
				}

				yield return null;
			}
		}
		
		/// <summary>
		/// Function CClientWebManager::IsEmptyDocument
		/// </summary>
		public bool IsEmptyDocument()
		{
			return m_queWriter.Count > 0 ? false : true;
		}

		/// <summary>
		/// Function CClientWebManager::ExecuteDocument
		/// </summary>
		protected bool ExecuteDocument(DAEMON_TYPE eDaemonType, string strPayload)
		{
			CWebHandler rWebHandler = null;
			if (LookupHandler(eDaemonType, ref rWebHandler) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			string strLicense = string.Empty;
			if (NetworkComponent.DecodeLicense(13, ref strLicense) == false) {
				return CDebugRule.ErrorReturn<bool>(false); 
			}

			CDocumentReader rReader = new CDocumentReader(); CDebugRule.Assert(rReader != null);
			string strError = string.Empty;
			// After a successful decrypt, strError is passed on to SetPayload, so the ref argument
			// carries the decrypted text as well as any error message.
			if (rReader.DecryptPayload(strPayload, strLicense, ref strError) == false) {
				NetworkComponent.OnClientError(DAEMON_TYPE.DOMAIN, SYSTEM_PROCESS_TYPE.RECONFIRM, SYSTEM_MESSAGE_TYPE.SERVER_EXCEPT, "Domain : " + strError);
				return false;
			}

			if (rReader.SetPayload(strError) == false) {
				NetworkComponent.OnClientError(DAEMON_TYPE.DOMAIN, SYSTEM_PROCESS_TYPE.RECONFIRM, SYSTEM_MESSAGE_TYPE.SERVER_EXCEPT, "CClientNetworkComponent::ExecuteDocument");
				return false;
			}

			JsonDocument rHeader = rReader.Header; CDebugRule.Assert(rHeader != null);
			// The JSON number arrives as a double and is truncated to UInt16, so this server value
			// replaces the index that was advanced before the request.
			rWebHandler.MagicIndex = (UInt16)rHeader.GetField("idxMagic").n;

			SessionIdentity = rHeader.GetField("idSession").str;

			// tsPing is read as DateTime ticks (100 ns units), which UpdateDelayTime turns into
			// the handler's delay.
			long lTick = (long)rHeader.GetField("tsPing").n;
			rWebHandler.UpdateDelayTime(lTick);

			int nSecond = (int)rHeader.GetField("tsExpire").n;
			UpdateExpireTime(nSecond);

			string strDomain = string.Empty;
			if (NetworkComponent.OnClientExecute(rReader) == false) {
				NetworkComponent.OnClientError(DAEMON_TYPE.DOMAIN, SYSTEM_PROCESS_TYPE.RECONFIRM, SYSTEM_MESSAGE_TYPE.SERVER_ERROR, "Domain : " + strDomain); return false;
			}

			return true;
		}

		/// <summary>
		/// Function CClientWebManager::ParseCookie
		/// </summary>
		protected bool ParseCookie(string strSetCookie)
		{
			if (string.IsNullOrEmpty(strSetCookie) == true) {
				return true;
			}

			// Only the last PHPSESSID= occurrence and the attributes after it are examined. The
			// session value itself is taken from the response header in ExecuteDocument, not from
			// here.
			int nFirst = strSetCookie.LastIndexOf("PHPSESSID=");
			if (nFirst < 0) {
				return true;
			}
			strSetCookie = strSetCookie.Substring(nFirst);
			
			string[] arrStrings = strSetCookie.Split(';');
			foreach (string strToken in arrStrings) {
				if (string.IsNullOrEmpty(strToken) == true) { continue; }
				string strChild = strToken.TrimStart(' ');

				if (strChild.IndexOf("PHPSESSID=") != -1) { continue; }
				// For "PHPSESSID=ab; path=/; expires=X" the tokens are "PHPSESSID=ab", " path=/"
				// and " expires=X". The first is skipped and the third, trimmed, matches, so the
				// result is true; the attribute value is not stored.
				if (strChild.IndexOf("expires=") != -1) {
					return true;
				}
			}

			// With no expires= attribute, for example "PHPSESSID=ab; path=/", the result is false.
			return false;
		}

		/// <summary>
		/// Function CClientWebManager::ClearSessionCookie
		/// </summary>
		protected void ClearSessionCookie()
		{
			m_mapSession["PHPSESSID"] = null;
			m_mapSession["expires"]	= null;
		}

		/// <summary>
		/// Function CClientWebManager::UpdateExpireTime
		/// </summary>
		protected void UpdateExpireTime(int nExpireSecond)
		{
            // Only the sign of the value matters: 600 makes IsValidTime true and 0 or less makes
            // it false, and the number of seconds is not kept.
            if (nExpireSecond > 0) {
                m_bValidTime = true;
            }
            else {
                m_bValidTime = false;
            }
	  	}
		#endregion
	}
}
