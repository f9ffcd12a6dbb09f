/*
 * Loads per-area reward data (experience, gold, gems and an optional item bundle) from XML text
 * into a table keyed by area index. Load walks each DUNGEON_REWARD_TREE node and each AREA inside
 * it. ReadData builds a CDungeonReward from the AREA's PROPERTY children, and Load stores it under
 * the AREA's INDEX attribute. LookupData then serves the stored objects by index, so Load must run
 * before any lookup can succeed.
 */
using System;
using System.Collections;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
	public class CDungeonReward
	{
		private int m_uXp;
		private int m_uGem;
		private int m_uGold;
		/// <summary>
		/// Stays null unless a PROP_ITEM property is read, and a later PROP_ITEM replaces the
		/// bundle built by an earlier one.
		/// </summary>
		private CItemBundle m_rItemBundle;
		// Constructor
		public CDungeonReward()
		{
		}
		// Property
		public int Xp
		{
			get { return m_uXp; }
			set { m_uXp = value; }
		}
		public int Gem
		{
			get { return m_uGem; }
			set { m_uGem = value; }
		}
		public int Gold
		{
			get { return m_uGold; }
			set { m_uGold = value; }
		}
		public CItemBundle ItemBundle
		{
			get { return m_rItemBundle; }
			set { m_rItemBundle = value; }
		}
	}

	public class CDungeonRewardTable : ITable
	{
		/// <summary>
		/// Keys are boxed uint area indexes, so a key must be a uint to match; a boxed int with the
		/// same number is a different key.
		/// </summary>
		private Hashtable m_mapData = new Hashtable();
		// Constructor
		public CDungeonRewardTable()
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
			// rDataNode is reused at both levels; the AREA list is fetched before the inner loop
			// starts, so reassigning the variable inside does not disturb that iteration.
			foreach(XMLNode rChangeNode in rNode["DUNGEON_REWARD_TREE"] as XMLNodeList)
			{
				rDataNode = rChangeNode as XMLNode;
				CDebugRule.Assert(rDataNode != null);
				foreach(XMLNode rTypeNode in rDataNode["AREA"] as XMLNodeList)
				{
					rDataNode = rTypeNode as XMLNode;
					CDebugRule.Assert(rDataNode != null);
					uint idxArea = Convert.ToUInt32(rDataNode["@INDEX"]);
					CDungeonReward rDungeonReward = new CDungeonReward();
					CDebugRule.Assert(rDungeonReward != null);
					if(ReadData(rDataNode["PROPERTY"] as XMLNodeList, rDungeonReward) == false)
						return CDebugRule.ErrorReturn(false);
					// Hashtable.Add would throw on a repeated index, so this check turns a
					// duplicate AREA into an error return; entries added before it stay in the
					// table.
					if(m_mapData.ContainsKey(idxArea) == true)
						return CDebugRule.ErrorReturn(false);
					m_mapData.Add(idxArea, rDungeonReward);
				}
			}
			return true;
		}
		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn(strFileName, false);
		}
		/// <summary>
		/// On a miss this returns false and leaves rDungeonReward as passed. On a hit it hands out
		/// the stored instance itself, so changes made by the caller show up in the table.
		/// </summary>
		public bool LookupData(uint idxArea, ref CDungeonReward rDungeonReward)
		{
			if(m_mapData.ContainsKey(idxArea) == false)
				return false;
			rDungeonReward = m_mapData[idxArea] as CDungeonReward;
			return true;
		}
		// Implementation
		protected bool ReadData(XMLNodeList rNodeList, CDungeonReward rDungeonReward)
		{
			XMLNode rNode = null;
			string strName = string.Empty;
			PROPERTY_TYPE ePropertyType = PROPERTY_TYPE.PROP_UNKNOWN;
			foreach(XMLNode rPropertyNode in rNodeList)
			{
				rNode = rPropertyNode as XMLNode;
				CDebugRule.Assert(rNode != null);
				strName = rNode["@NAME"] as string;
				// Enum.Parse throws for a name that is not a PROPERTY_TYPE member, so the default
				// branch only sees valid members that this reader does not handle.
				ePropertyType = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);
				switch(ePropertyType)
				{
				case PROPERTY_TYPE.PROP_XP:
					rDungeonReward.Xp = Convert.ToInt32(rNode["@VALUE"] as string);
					break;
				case PROPERTY_TYPE.PROP_MONEY:
					rDungeonReward.Gold = Convert.ToInt32(rNode["@GOLD"] as string);
					rDungeonReward.Gem = Convert.ToInt32(rNode["@GEM"] as string);
					break;
				case PROPERTY_TYPE.PROP_ITEM:
					uint idxItem = Convert.ToUInt32(rNode["@INDEX"] as string);
					int nLevel = Convert.ToInt32(rNode["@LEVEL"] as string);
					int nNumber = Convert.ToInt32(rNode["@NUMBER"] as string);
					rDungeonReward.ItemBundle = new CItemBundle(idxItem, nLevel, nNumber);
					break;
				default:	return CDebugRule.ErrorReturn(strName, false);
				}
			}
			return true;
		}
	}
}
