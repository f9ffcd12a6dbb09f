/*
 * Reads invite and reject message texts from an XML tree into two in-memory lists and answers
 * lookups by message index. Load walks each INVITE_MESSAGE_TREE node and turns every INVITE and
 * REJECT child into a CInviteMessage that holds its INDEX attribute and its element text. The two
 * Lookup methods then scan those lists in order.
 */
using System;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;
using ION.Share;

namespace ION.Share
{
	public class CInviteMessageTable : ITable
	{
		/// <summary>
		/// Filled only by Load, in document order. Entries are appended, so a second Load keeps the
		/// earlier ones, and duplicate indexes are not rejected.
		/// </summary>
		private List<CInviteMessage> m_listInviteMessage = new List<CInviteMessage>();
		private List<CInviteMessage> m_listRejectMessage = new List<CInviteMessage>();

		public CInviteMessageTable() { }

		public static uint DefaultInviteIndex = 10001;
		public static uint DefaultRejectIndex = 20002;


		public List<CInviteMessage> InviteList {
			get { return m_listInviteMessage; }
		}

		public List<CInviteMessage> RejectList {
			get { return m_listRejectMessage; }
		}

		public bool Load(string strFileName)
		{
			string strData = CPathRule.ReadText(strFileName);
			XMLParser Parser = new XMLParser();
			CDebugRule.Assert(Parser != null);
			XMLNode RootNode = Parser.Parse(strData);

			XMLNode ChildNode = null;
			XMLNode node = null;
			// The root must contain INVITE_MESSAGE_TREE: if it is absent, the cast yields null and
			// the foreach throws. The INVITE and REJECT groups inside it are optional.
			foreach(XMLNode row in (RootNode["INVITE_MESSAGE_TREE"] as XMLNodeList)) {
				ChildNode = row as XMLNode;
				CDebugRule.Assert(ChildNode != null);

				XMLNodeList list01 = ChildNode["INVITE"] as XMLNodeList;
				if(list01 != null) {
					foreach(XMLNode row2 in list01) {
						node = row2 as XMLNode;
						CDebugRule.Assert(node != null);

						// Convert.ToUInt32 on a missing attribute (null) gives 0, while
						// non-numeric text throws FormatException.
						uint idxMessage = Convert.ToUInt32(node["@INDEX"]);

						CInviteMessage rInviteMessage = new CInviteMessage();
						CDebugRule.Assert(rInviteMessage != null);
						rInviteMessage.idxMessage = idxMessage;
						
						rInviteMessage.strMessage = node["_text"] as string;

						m_listInviteMessage.Add(rInviteMessage);
					}
				}

				XMLNodeList list02 = ChildNode["REJECT"] as XMLNodeList;
				if(list02 != null) {
					foreach(XMLNode row3 in list02) {
						node = row3 as XMLNode;
						CDebugRule.Assert(node != null);

						uint idxMessage = Convert.ToUInt32(node["@INDEX"]);

						CInviteMessage rRejectMessage = new CInviteMessage();
						CDebugRule.Assert(rRejectMessage != null);
						rRejectMessage.idxMessage = idxMessage;
						
						rRejectMessage.strMessage = node["_text"] as string;

						m_listRejectMessage.Add(rRejectMessage);
					}
				}
			}

			return true;
		}

		public	bool	Save(string strFileName)
		{
			return CDebugRule.ErrorReturn<bool>( strFileName, false );
		}

		public bool LookupInviteMessage( uint idxMessage, ref CInviteMessage rInviteMessage )
		{
			// List.Find returns the first match or null. With duplicate indexes the earliest
			// loaded entry wins, and on a miss the caller's reference is overwritten with null
			// rather than left as it was.
			rInviteMessage = InviteList.Find(delegate(CInviteMessage list) {
				return list.idxMessage == idxMessage;
			});
			return (rInviteMessage != null);
		}
		
		public bool LookupRejectMessage( uint idxMessage, ref CInviteMessage rRejectMessage )
		{
			rRejectMessage = RejectList.Find(delegate(CInviteMessage list) {
				return list.idxMessage == idxMessage;
			});
			return (rRejectMessage != null);
		}
	}
}
