/*
 * Loads ticket icon indices from XML into a map keyed by item index and answers lookups by that
 * index. ReadData scans each ITEM's PROPERTY nodes, and a repeated item index ends the load.
 */
using System;
using System.Collections;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	public class CTicketIconTable : ITable
	{
		///
		///	Constructor and Destructor
		///
		public CTicketIconTable() {}

		///
		///	Public Function of Interface
		///
		public bool Load(string strFileName)
		{
			string strXml = CPathRule.ReadText(strFileName);

			XMLParser rParser = new XMLParser();
			CDebugRule.Assert(rParser != null);

			XMLNode rRoot = rParser.Parse(strXml);
			XMLNode rNode = null;
			foreach (object rObj in rRoot["TICKET_ICON_TREE"] as XMLNodeList)
            {
				rNode = rObj as XMLNode;
				CDebugRule.Assert(rNode != null);

				foreach (object rObject in rNode["ITEM"] as XMLNodeList)
                {
					rNode = rObject as XMLNode;
					CDebugRule.Assert(rNode != null);

					UInt32 idxItem = Convert.ToUInt32(rNode["@INDEX"]);

					CTicketIcon rTicketIcon = new CTicketIcon();
					CDebugRule.Assert(rTicketIcon != null);

					if(!this.ReadData(rNode["PROPERTY"] as XMLNodeList, rTicketIcon))
						return CDebugRule.ErrorReturn(false);

					if(m_mapData.ContainsKey(idxItem))
						return CDebugRule.ErrorReturn(false);

					m_mapData.Add(idxItem, rTicketIcon);
				}
			}
            
			return true;
		}

		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn(strFileName, false);
		}

		public bool LookupData(UInt32 idxItem, ref CTicketIcon rTicketIcon)
		{
			if(!m_mapData.ContainsKey(idxItem))
				return false;
        
			rTicketIcon = m_mapData[idxItem] as CTicketIcon;
			return true;
		}

		#region Read Function

		protected bool ReadData(XMLNodeList rNodeList, CTicketIcon rTicketIcon)
		{
			XMLNode rNode = null;
			string strName = string.Empty;
			foreach(object rObject in rNodeList)
            {
				rNode = rObject as XMLNode;
				CDebugRule.Assert(rNode != null);

				strName = rNode["@NAME"] as string;
		
				// Names are compared as plain strings, not parsed into PROPERTY_TYPE, so unknown
				// names are skipped and ReadData always returns true. An item with no
				// PROP_TICKET_ICON keeps TicketIcon at 0.
				switch (strName)
				{
					case "PROP_TICKET_ICON":
						// With several PROP_TICKET_ICON nodes, the last one wins.
						rTicketIcon.TicketIcon = Convert.ToUInt32(rNode["@INDEX"] as string);
						break;
				}
			}

			return true;
		}

		#endregion

		///
		///	Data Members
		///
		private Hashtable m_mapData = new Hashtable();
	}
}
