/*
 * Loads recruit costs and levels from XML into a Hashtable keyed by each KIND element's uint
 * INDEX. ReadData fills each CRecruitUnit with a level and a price in either gold or gem. Load
 * also records every accepted key in file order, while Iterator gives the same keys sorted. It
 * returns false on an unhandled property, an unhandled money type or a repeated index. LookupData
 * returns the stored instance.
 */
namespace ION.Share
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using ION.Engine;
	using ION.Rule;
	using ION.Share;

	public class CRecruitUnit
	{
		/// <summary>
		/// MoneyType tells which of Gold and Gem holds the price. ReadData sets the other one to 0.
		/// </summary>
		private MONEY_TYPE	m_eMoneyType;
		private int			m_uGold;
		private int			m_uGem;
		private int			m_uLevel;

        public CRecruitUnit ()
		{
		}

		#region Method
		public MONEY_TYPE MoneyType
		{
			get { return m_eMoneyType; }
			set { m_eMoneyType = value; }
		}
		public int Gold
		{
			get { return m_uGold; }
			set { m_uGold = value; }
		}
		public int Gem
		{
			get { return m_uGem; }
			set { m_uGem = value; }
		}
		public int Level
		{
			get { return m_uLevel; }
			set { m_uLevel = value; }
		}
		#endregion
	}

	public class CRecruitUnitTable : ITable
	{
		private Hashtable m_mapData = new Hashtable ();

		/// <summary>
		/// This holds the keys in the order the KIND elements appear in the file, unlike the sorted
		/// list from Iterator.
		/// </summary>
		private ArrayList m_ListKeys = new ArrayList();

		public CRecruitUnitTable ()
		{
		}

	
		/// <summary>
		/// This returns the table's own list, not a copy, so changes made by a caller are visible
		/// to the table.
		/// </summary>
		public ArrayList Keys
		{
			get { return m_ListKeys; }
		}

		public bool Load (string strFileName)
		{
			string strBuffer = CPathRule.ReadText (strFileName);

			XMLParser xmlParser = new XMLParser ();
			CDebugRule.Assert (xmlParser != null);

			XMLNode xmlRoot = xmlParser.Parse (strBuffer);

			XMLNode Node = null;
			foreach (XMLNode node2 in xmlRoot["RECRUIT_UNIT_TREE"] as XMLNodeList)
			{
				Node = node2 as XMLNode;
				CDebugRule.Assert (Node != null);

				foreach (XMLNode node1 in Node["KIND"] as XMLNodeList)
				{
					Node = node1 as XMLNode;
					CDebugRule.Assert (Node != null);

					uint uRecruitIndex = Convert.ToUInt32 (Node["@INDEX"]);

					CRecruitUnit rRecruitUnit = new CRecruitUnit ();
					CDebugRule.Assert (rRecruitUnit != null);

					if (!ReadData (Node["PROPERTY"] as XMLNodeList, rRecruitUnit))
					{
						return CDebugRule.ErrorReturn<bool> (false);
					}

					if (m_mapData.ContainsKey (uRecruitIndex))
					{
						return CDebugRule.ErrorReturn<bool> (false);
					}

					m_mapData.Add (uRecruitIndex, rRecruitUnit);
					// A key is added only after the parse and duplicate checks pass, so this list
					// matches the map's keys one for one.
					m_ListKeys.Add (uRecruitIndex);
				}
			}

			return true;
		}

		public bool Save (string strFileName)
		{
			return CDebugRule.ErrorReturn<bool> (strFileName, false);
		}
        
		/// <summary>
		/// This gives the same keys as Keys, but sorted in ascending order and as a new snapshot on
		/// each call.
		/// </summary>
		public CRecruitUnitIterator Iterator()
		{
			return new CRecruitUnitIterator (m_mapData);
		}
		
		public bool LookupData (uint idxKind, ref CRecruitUnit rRecruitUnit)
		{
			if (!m_mapData.ContainsKey (idxKind))
			{
				return false;
			}
			rRecruitUnit = m_mapData[idxKind] as CRecruitUnit;
			return true;
		}

		protected bool ReadData(XMLNodeList rNodeList, CRecruitUnit rRecruitUnit)
		{
			XMLNode cNode = null;
			string strAttr = string.Empty;
			
			PROPERTY_TYPE eProperty = PROPERTY_TYPE.PROP_UNKNOWN;
			foreach (XMLNode node in rNodeList)
			{				
				cNode = node as XMLNode;
				CDebugRule.Assert (cNode != null);
				
				strAttr = cNode["@NAME"] as string;
				eProperty = (PROPERTY_TYPE) Enum.Parse (typeof (PROPERTY_TYPE), strAttr);

				switch (eProperty)
				{
				case PROPERTY_TYPE.PROP_LEVEL:
				{
					rRecruitUnit.Level = Convert.ToInt32 (cNode["@VALUE"] as string);
					
				} break;
				case PROPERTY_TYPE.PROP_MONEY:
				{
                    // The TYPE attribute must name a MONEY_TYPE member, or Enum.Parse throws.
                    rRecruitUnit.MoneyType = (MONEY_TYPE)Enum.Parse(typeof(MONEY_TYPE), cNode["@TYPE"] as string);
                    switch(rRecruitUnit.MoneyType)
					{
					case MONEY_TYPE.MONEY_GOLD:
					{
                        rRecruitUnit.Gold = Convert.ToInt32 (cNode["@GOLD"] as string);
						// The unused currency is zeroed. For example, TYPE="MONEY_GOLD" GOLD="300"
						// gives Gold 300 and Gem 0.
						rRecruitUnit.Gem = 0;
					} break;
					case MONEY_TYPE.MONEY_GEM:
					{
                        rRecruitUnit.Gold = 0;
						rRecruitUnit.Gem = Convert.ToInt32 (cNode["@GEM"] as string);						
					} break;
					default: 
					{
                        // This error reports the property name held in strAttr, not the money type
                        // that was parsed.
                        return CDebugRule.ErrorReturn<bool>(strAttr, false);
					}
					}					
				} break;
				default:
				{
					return CDebugRule.ErrorReturn<bool> (strAttr, false);
				}
				}
			}
			return true;
		}
	}
	
	/// <summary>
	/// Holds a sorted snapshot of a table's keys. For example, keys 4, 1 and 9 give DataList [1, 4,
	/// 9] with Size 3.
	/// </summary>
	public class CRecruitUnitIterator
	{
		private List<uint> m_ltData = new List<uint>();
		
		public CRecruitUnitIterator (Hashtable rData)
		{
			foreach (DictionaryEntry entry in rData)
			{
				// The cast needs each key to be a boxed uint, which CRecruitUnitTable.Load
				// provides.
				m_ltData.Add ((uint) entry.Key);
			}
			m_ltData.Sort ();
		}
		
		public List<uint> DataList
		{
			get { return m_ltData; }
		}
		
		public int Size
		{
			get { return m_ltData.Count; }
		}
	}
}
