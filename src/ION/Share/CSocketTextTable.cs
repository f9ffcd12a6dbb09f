/*
 * Loads socket texts from XML into a map keyed by socket index and answers lookups by that index.
 * For each SOCKET, Load calls ReadName, ReadDescription and ReadStepIndex in turn on its NAME,
 * DESCRIPTION and STEP children. It then rejects a repeated index before storing the entry. Each
 * reader takes the child's inner text; a missing child list leaves that field at its default, and
 * with several children the last one's value stays.
 */
using System;
using System.Collections;
using ION.Engine;
using ION.Rule;

namespace ION.Share
{
	public class CSocketTextTable : ITable
	{
		public CSocketTextTable() { }
		public bool Load(string strFileName)
		{
			string strXml = CPathRule.ReadText(strFileName);

			XMLParser rParser = new XMLParser();
			CDebugRule.Assert(rParser != null);

			XMLNode rRoot = rParser.Parse(strXml);
			XMLNode rNode = null;
			foreach (object rObj in rRoot["SOCKET_TEXT_TREE"] as XMLNodeList)
			{
				rNode = rObj as XMLNode;
				CDebugRule.Assert(rNode != null);

				foreach (object rObject in rNode["SOCKET"] as XMLNodeList)
				{
					rNode = rObject as XMLNode;
					CDebugRule.Assert(rNode != null);

					UInt32 idxSocket = Convert.ToUInt32(rNode["@INDEX"]);

					CSocketText rSocketText = new CSocketText();
					CDebugRule.Assert(rSocketText != null);

					if (!this.ReadName(rNode["NAME"] as XMLNodeList, rSocketText))
						return CDebugRule.ErrorReturn(false);

					if (!this.ReadDescription(rNode["DESCRIPTION"] as XMLNodeList, rSocketText))
						return CDebugRule.ErrorReturn(false);

					if (!this.ReadStepIndex(rNode["STEP"] as XMLNodeList, rSocketText))
						return CDebugRule.ErrorReturn(false);

					if (m_mapData.ContainsKey(idxSocket))
						return CDebugRule.ErrorReturn(false);

					m_mapData.Add(idxSocket, rSocketText);
				}
			}

			return true;
		}

		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn(strFileName, false);
		}

		public bool LookupData(UInt32 idxSocket, ref CSocketText rSocketText)
		{
			if (!m_mapData.ContainsKey((object)idxSocket))
				return false;

			rSocketText = m_mapData[(object)idxSocket] as CSocketText;
			return true;
		}
        
		#region Read Function
		protected bool ReadName(XMLNodeList rNodeList, CSocketText rSocketText)
		{
			// A socket without a NAME child is accepted and its Name stays null; the two readers
			// below follow the same rule.
			if (rNodeList == null)
				return true;
			XMLNode rNode = null;
			foreach(object rObject in rNodeList)
			{
				rNode = rObject as XMLNode;
				CDebugRule.Assert(rNode != null);

				rSocketText.Name = rNode["_text"] as string;
			}

			return true;
		}

		protected bool ReadDescription(XMLNodeList rNodeList, CSocketText rSocketText)
		{
			if (rNodeList == null)
				return true;
			XMLNode rNode = null;
			foreach(object rObject in rNodeList)
			{
				rNode = rObject as XMLNode;
				CDebugRule.Assert(rNode != null);

				rSocketText.Description = rNode["_text"] as string;
			}

			return true;
		}

		protected bool ReadStepIndex(XMLNodeList rNodeList, CSocketText rSocketText)
		{
			if (rNodeList == null)
				return true;
			XMLNode rNode = null;
			foreach(object rObject in rNodeList)
			{
				rNode = rObject as XMLNode;
				CDebugRule.Assert(rNode != null);

				string strIndex = rNode["_text"] as string;
				// uint.Parse throws on null, empty, negative or non-numeric text, so a bad STEP
				// aborts the load with an exception rather than a false return.
				rSocketText.StepIndex = uint.Parse(strIndex);
			}
			return true;
		}

		#endregion

		private Hashtable m_mapData = new Hashtable();
	}
}
