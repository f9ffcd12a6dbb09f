/*
 * Maps item indexes to a gacha type and group index read from GACHA_ITEM_TREE / ITEM / PROPERTY
 * XML. Besides LookupData by index, the table exposes Values so that callers can walk all loaded
 * entries without knowing their indexes. As in the other tables, a duplicate ITEM index or an
 * unhandled property ends Load with the error result.
 */
using System;
using System.Collections;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
	public class CGachaItem
	{
		private GACHA_TYPE m_eGachaType;
		private uint m_idxGroup;
		// Constructor
		public CGachaItem()
		{
		}
		// Property
		public GACHA_TYPE GachaType
		{
			get { return m_eGachaType; }
			set { m_eGachaType = value; }
		}
		public uint GroupIndex
		{
			get { return m_idxGroup; }
			set { m_idxGroup = value; }
		}
	}

	public class CGachaItemTable : ITable
	{
		private Hashtable m_mapData = new Hashtable();
		// Constructor
		public CGachaItemTable()
		{
		}
		// Collection
		public ICollection Values { get { return m_mapData.Values; } }
		// Interface
		public bool Load(string strFileName)
		{
			string strText = CPathRule.ReadText(strFileName);
			XMLParser rParser = new XMLParser();
			CDebugRule.Assert(rParser != null);
			XMLNode rNode = rParser.Parse(strText);
			XMLNode rDataNode = null;
			foreach(XMLNode rChangeNode in rNode["GACHA_ITEM_TREE"] as XMLNodeList)
			{
				rDataNode = rChangeNode as XMLNode;
				CDebugRule.Assert(rDataNode != null);
				foreach(XMLNode rTypeNode in rDataNode["ITEM"] as XMLNodeList)
				{
					rDataNode = rTypeNode as XMLNode;
					CDebugRule.Assert(rDataNode != null);
					uint idxItem = Convert.ToUInt32(rDataNode["@INDEX"]);
					CGachaItem rGachaItem = new CGachaItem();
					CDebugRule.Assert(rGachaItem != null);
					if(ReadData(rDataNode["PROPERTY"] as XMLNodeList, rGachaItem) == false)
						return CDebugRule.ErrorReturn(false);
					if(m_mapData.ContainsKey(idxItem) == true)
						return CDebugRule.ErrorReturn(false);
					m_mapData.Add(idxItem, rGachaItem);
				}
			}
			return true;
		}
		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn(strFileName, false);
		}
		public bool LookupData(uint idxItem, ref CGachaItem rGachaItem)
		{
			if(m_mapData.ContainsKey(idxItem) == false)
				return false;
			rGachaItem = m_mapData[idxItem] as CGachaItem;
			return true;
		}
		// Implementation
		protected bool ReadData(XMLNodeList rNodeList, CGachaItem rGachaItem)
		{
			XMLNode rNode = null;
			string strName = string.Empty;
			PROPERTY_TYPE ePropertyType = PROPERTY_TYPE.PROP_UNKNOWN;
			foreach(XMLNode rPropertyNode in rNodeList)
			{
				rNode = rPropertyNode as XMLNode;
				CDebugRule.Assert(rNode != null);
				strName = rNode["@NAME"] as string;
				ePropertyType = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);
				switch(ePropertyType)
				{
				case PROPERTY_TYPE.PROP_GACHA:
					// TYPE must name a GACHA_TYPE member exactly; any other text throws from
					// Enum.Parse.
					rGachaItem.GachaType = (GACHA_TYPE)Enum.Parse(typeof(GACHA_TYPE), rNode["@TYPE"] as string);
					break;
				case PROPERTY_TYPE.PROP_GROUP:
					// Unlike the Convert calls used elsewhere, uint.Parse throws on null, so a
					// PROP_GROUP whose INDEX lookup yields no string aborts Load with an
					// exception.
					rGachaItem.GroupIndex = uint.Parse(rNode["@INDEX"] as string);
					break;
				default:	return CDebugRule.ErrorReturn(strName, false);
				}
			}
			return true;
		}
	}
}
