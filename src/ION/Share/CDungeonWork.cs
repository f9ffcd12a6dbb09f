/*
 * Builds a table of per-area work data (an exploration index, an Ep value, a navigate price in
 * gold and gems, and an item bundle) from XML. It uses the same DUNGEON_WORK_TREE / AREA /
 * PROPERTY walk as the reward table. Unlike the reward table, each CDungeonWork starts with its
 * own empty CMoneyBundle and CItemBundle. ReadData writes into those bundles in place rather than
 * replacing them.
 */
using System;
using System.Collections;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
	public class CDungeonWork
	{
		private uint m_idxExploration;
		private int m_uEp;
		/// <summary>
		/// Created per instance so that ReadData can set Gold and Gem on it directly; replacing it
		/// through the setter discards those values.
		/// </summary>
		private CMoneyBundle m_rNavigatePrice = new CMoneyBundle();
		private CItemBundle m_rItemBundle = new CItemBundle();
		// Constructor
		public CDungeonWork()
		{
		}
		// Property
		public uint ExplorationIndex
		{
			get { return m_idxExploration; }
			set { m_idxExploration = value; }
		}
		public int Ep
		{
			get { return m_uEp; }
			set { m_uEp = value; }
		}
		public CMoneyBundle NavigatePrice
		{
			get { return m_rNavigatePrice; }
			set { m_rNavigatePrice = value; }
		}
		public CItemBundle ItemBundle
		{
			get { return m_rItemBundle; }
			set { m_rItemBundle = value; }
		}
	}

	public class CDungeonWorkTable : ITable
	{
		private Hashtable m_mapData = new Hashtable();
		// Constructor
		public CDungeonWorkTable()
		{
		}
		// Interface
		public bool Load(string strFileName)
		{
			string strText = CPathRule.ReadText(strFileName);
			XMLParser rParser = new XMLParser();
			CDebugRule.Assert(rParser != null);
			XMLNode rNode = rParser.Parse(strText);
			XMLNode rDataNode = null;
			foreach(XMLNode rChangeNode in rNode["DUNGEON_WORK_TREE"] as XMLNodeList)
			{
				rDataNode = rChangeNode as XMLNode;
				CDebugRule.Assert(rDataNode != null);
				foreach(XMLNode rTypeNode in rDataNode["AREA"] as XMLNodeList)
				{
					rDataNode = rTypeNode as XMLNode;
					CDebugRule.Assert(rDataNode != null);
					// Convert.ToUInt32 throws for a negative or non-numeric index string, and that
					// exception leaves Load instead of becoming a false return.
					uint idxArea = Convert.ToUInt32(rDataNode["@INDEX"]);
					CDungeonWork rDungeonWork = new CDungeonWork();
					CDebugRule.Assert(rDungeonWork != null);
					if(ReadData(rDataNode["PROPERTY"] as XMLNodeList, rDungeonWork) == false)
						return CDebugRule.ErrorReturn(false);
					if(m_mapData.ContainsKey(idxArea) == true)
						return CDebugRule.ErrorReturn(false);
					// An entry is added only after ReadData succeeds, so a failing AREA is never
					// stored, while areas loaded before it remain.
					m_mapData.Add(idxArea, rDungeonWork);
				}
			}
			return true;
		}
		/// <summary>
		/// Writes no file: it passes the name and false to CDebugRule.ErrorReturn and returns that
		/// result.
		/// </summary>
		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn(strFileName, false);
		}
		public bool LookupData(uint idxArea, ref CDungeonWork rDungeonWork)
		{
			if(m_mapData.ContainsKey(idxArea) == false)
				return false;
			rDungeonWork = m_mapData[idxArea] as CDungeonWork;
			return true;
		}
		// Implementation
		protected bool ReadData(XMLNodeList rNodeList, CDungeonWork rDungeonWork)
		{
			XMLNode rNode = null;
			string strName = string.Empty;
			PROPERTY_TYPE ePropertyType = PROPERTY_TYPE.PROP_UNKNOWN;
			// Properties are applied in document order, so a repeated name overwrites the value
			// set by the earlier one.
			foreach(XMLNode rPropertyNode in rNodeList)
			{
				rNode = rPropertyNode as XMLNode;
				CDebugRule.Assert(rNode != null);
				strName = rNode["@NAME"] as string;
				ePropertyType = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);
				switch(ePropertyType)
				{
				case PROPERTY_TYPE.PROP_EXPLORATION:
					rDungeonWork.ExplorationIndex = Convert.ToUInt32(rNode["@INDEX"] as string);
					break;
				case PROPERTY_TYPE.PROP_EP:
					rDungeonWork.Ep = Convert.ToInt32(rNode["@VALUE"] as string);
					break;
				case PROPERTY_TYPE.PROP_PRICE_NAVIGATE:
					rDungeonWork.NavigatePrice.Gold = Convert.ToInt32(rNode["@GOLD"] as string);
					rDungeonWork.NavigatePrice.Gem = Convert.ToInt32(rNode["@GEM"] as string);
					break;
				case PROPERTY_TYPE.PROP_ITEM:
					// Only INDEX and NUMBER are read here; no LEVEL attribute is used, unlike the
					// reward table's PROP_ITEM.
					rDungeonWork.ItemBundle.ItemIndex = Convert.ToUInt32(rNode["@INDEX"] as string);
					rDungeonWork.ItemBundle.Number = Convert.ToInt32(rNode["@NUMBER"] as string);
					break;
				default:	return CDebugRule.ErrorReturn(strName, false);
				}
			}
			return true;
		}
	}
}
