/*
 * Loads per-area field work data (an Ep value, a navigate price and an item bundle) from
 * FIELD_WORK_TREE / AREA / PROPERTY XML into a table keyed by area index. It follows the dungeon
 * work reader but has no exploration index. Each CFieldWork owns a fresh money bundle and item
 * bundle that ReadData fills in place, and LookupData returns the stored instance.
 */
using System;
using System.Collections;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
	public class CFieldWork
	{
		private int m_uEp;
		/// <summary>
		/// ReadData writes gold and gems onto this instance; an area without PROP_PRICE_NAVIGATE
		/// keeps the bundle as constructed.
		/// </summary>
		private CMoneyBundle m_rNavigatePrice = new CMoneyBundle();
		private CItemBundle m_rItemBundle = new CItemBundle();
		// Constructor
		public CFieldWork()
		{
		}
		// Property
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

	public class CFieldWorkTable : ITable
	{
		private Hashtable m_mapData = new Hashtable();
		// Constructor
		public CFieldWorkTable()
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
			foreach(XMLNode rChangeNode in rNode["FIELD_WORK_TREE"] as XMLNodeList)
			{
				rDataNode = rChangeNode as XMLNode;
				CDebugRule.Assert(rDataNode != null);
				foreach(XMLNode rTypeNode in rDataNode["AREA"] as XMLNodeList)
				{
					rDataNode = rTypeNode as XMLNode;
					CDebugRule.Assert(rDataNode != null);
					uint idxArea = Convert.ToUInt32(rDataNode["@INDEX"]);
					CFieldWork rFieldWork = new CFieldWork();
					CDebugRule.Assert(rFieldWork != null);
					// ReadData fails at the first property it does not handle, so nothing from
					// that AREA is stored and Load stops there.
					if(ReadData(rDataNode["PROPERTY"] as XMLNodeList, rFieldWork) == false)
						return CDebugRule.ErrorReturn(false);
					if(m_mapData.ContainsKey(idxArea) == true)
						return CDebugRule.ErrorReturn(false);
					m_mapData.Add(idxArea, rFieldWork);
				}
			}
			return true;
		}
		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn(strFileName, false);
		}
		public bool LookupData(uint idxArea, ref CFieldWork rFieldWork)
		{
			if(m_mapData.ContainsKey(idxArea) == false)
				return false;
			// The ref argument is overwritten only on a hit, and it then refers to the same object
			// the table holds.
			rFieldWork = m_mapData[idxArea] as CFieldWork;
			return true;
		}
		// Implementation
		protected bool ReadData(XMLNodeList rNodeList, CFieldWork rFieldWork)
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
				// PROP_EXPLORATION, accepted by the dungeon work reader, falls to the default
				// branch here and fails the load.
				case PROPERTY_TYPE.PROP_EP:
					rFieldWork.Ep = Convert.ToInt32(rNode["@VALUE"] as string);
					break;
				case PROPERTY_TYPE.PROP_PRICE_NAVIGATE:
					rFieldWork.NavigatePrice.Gold = Convert.ToInt32(rNode["@GOLD"] as string);
					rFieldWork.NavigatePrice.Gem = Convert.ToInt32(rNode["@GEM"] as string);
					break;
				case PROPERTY_TYPE.PROP_ITEM:
					rFieldWork.ItemBundle.ItemIndex = Convert.ToUInt32(rNode["@INDEX"] as string);
					rFieldWork.ItemBundle.Number = Convert.ToInt32(rNode["@NUMBER"] as string);
					break;
				default:	return CDebugRule.ErrorReturn(strName, false);
				}
			}
			return true;
		}
	}
}
