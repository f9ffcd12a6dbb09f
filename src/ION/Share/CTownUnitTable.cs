/*
 * Loads town units from XML into a map keyed by block number and serves lookups and iterators over
 * that map. Each BLOCK's NUMBER becomes the key, and its PROPERTY list fills a CTownUnit through
 * ReadData; a repeated number ends the load. The number is held in m_uLimitBlock while reading, so
 * after Load, LimitBlock holds the number of the last block read.
 */
using System;
using System.Collections;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	public class CTownUnitTable : ITable
	{
		///
		///	Constructor and Destructor
		///
		public CTownUnitTable() { }

		///
		///	Public Function of Interface
		///
		public int LimitBlock
		{
			get { return m_uLimitBlock; }
			set { m_uLimitBlock = value; }
		}

		public bool Load(string strFileName)
		{
			string strXml = CPathRule.ReadText(strFileName);

			XMLParser rParser = new XMLParser();
			CDebugRule.Assert(rParser != null);

			XMLNode rRoot = rParser.Parse(strXml);
			XMLNode rNode = null;
			foreach (object rObj in rRoot["TOWN_UNIT_TREE"] as XMLNodeList)
            {
				rNode = rObj as XMLNode;
				CDebugRule.Assert(rNode != null);

				foreach (object rObject in rNode["BLOCK"] as XMLNodeList)
                {
					rNode = rObject as XMLNode;
					CDebugRule.Assert(rNode != null);

					// The key goes into the field, not a local, so each block overwrites the
					// previous value.
					m_uLimitBlock = Convert.ToInt32(rNode["@NUMBER"]);

					CTownUnit rTownUnit = new CTownUnit();
					CDebugRule.Assert(rTownUnit != null);

					if(!this.ReadData(rNode["PROPERTY"] as XMLNodeList, rTownUnit))
						return CDebugRule.ErrorReturn(false);

					// Keys are boxed int here, unlike the other tables' UInt32 keys, so LookupData
					// takes an int to match under Hashtable's Equals.
					if(m_mapData.ContainsKey(m_uLimitBlock))
						return CDebugRule.ErrorReturn(false);

					m_mapData.Add(m_uLimitBlock, rTownUnit);
				}
			}
            
			return true;
		}

		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn(strFileName, false);
		}

		public bool LookupData(int uBlock, ref CTownUnit rTownUnit)
		{
			if(!m_mapData.ContainsKey(uBlock))
				return false;
        
			rTownUnit = m_mapData[uBlock] as CTownUnit;
			return true;
		}

		public CTownUnitIterator Iterator(int uBlock)
		{
			// The iterator is given the table's own map and the starting block number.
			return new CTownUnitIterator(m_mapData, uBlock);
		}

		#region Read Function

		protected bool ReadData(XMLNodeList rNodeList, CTownUnit rTownUnit)
		{
			XMLNode rNode = null;
			string strName = string.Empty;
			PROPERTY_TYPE ePropType = PROPERTY_TYPE.PROP_UNKNOWN;
			foreach(object rObject in rNodeList)
            {
				rNode = rObject as XMLNode;
				CDebugRule.Assert(rNode != null);

				strName = rNode["@NAME"] as string;
				// Names outside PROPERTY_TYPE throw here; any parsed name other than PROP_ITEM
				// fails in the default branch.
				ePropType = (PROPERTY_TYPE) Enum.Parse(typeof(PROPERTY_TYPE), strName);
		
				switch(ePropType)
				{
					case PROPERTY_TYPE.PROP_ITEM:
						rTownUnit.ItemIndex = Convert.ToUInt32(rNode["@INDEX"] as string);
						break;

					default:
						return CDebugRule.ErrorReturn(strName, false);
				}
			}

			return true;
		}

		#endregion

		///
		///	Data Members
		///
		private int m_uLimitBlock;
		private Hashtable m_mapData = new Hashtable();
	}
}
