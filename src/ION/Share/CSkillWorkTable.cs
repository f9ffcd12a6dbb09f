/*
 * Loads skill work entries from XML into a map keyed by work index and serves lookups by that
 * index. Load walks SKILL_WORK_TREE and each WORK node, and ReadData fills a fresh CSkillWork from
 * the node's PROPERTY list. Only after that is the index checked for repeats and the entry added.
 * Any unhandled property name or repeated index ends the load, and entries read so far are kept.
 */
using System;
using System.Collections;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	public class CSkillWorkTable : ITable
	{
		///
		///	Constructor and Destructor
		///
		public CSkillWorkTable() { }

		///
		///	Public Function of Interface
		///
		public bool Load(string strFileName)
		{
			string strXml = CPathRule.ReadText(strFileName);

			XMLParser	rParser = new XMLParser();
			CDebugRule.Assert(rParser != null);

			XMLNode rRoot = rParser.Parse(strXml);
			XMLNode rNode = null;

			foreach (object rObj in rRoot["SKILL_WORK_TREE"] as XMLNodeList)
            {
				rNode = rObj as XMLNode;
				CDebugRule.Assert(rNode != null);

				foreach (object rObject in rNode["WORK"] as XMLNodeList)
                {
					rNode = rObject as XMLNode;
					CDebugRule.Assert(rNode != null);

					//Get the "INDEX" Attribute
					UInt32 idxWork = Convert.ToUInt32(rNode["@INDEX"]);

					CSkillWork rSkillWork = new CSkillWork();
					CDebugRule.Assert(rSkillWork != null);

					if (!ReadData(rNode["PROPERTY"] as XMLNodeList, rSkillWork))
						return CDebugRule.ErrorReturn(false);

					//
					//	Error Checking bellow!!
					//

					//Check whether index of work was overlaping.
					if(m_mapData.ContainsKey(idxWork))
						return CDebugRule.ErrorReturn(false);
                    
					m_mapData.Add(idxWork, rSkillWork);
				}
			}
            
			return true;
		}

		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn(strFileName, false);
		}

		public bool LookupData(UInt32 idxWork, ref CSkillWork rSkillWork)
		{
			if(!m_mapData.ContainsKey(idxWork))
				return false;
        
			// On a miss the method returns early, so rSkillWork keeps the caller's value.
			rSkillWork = m_mapData[idxWork] as CSkillWork;
			return true;
		}

		#region Read Function

		protected bool ReadData(XMLNodeList rNodeList, CSkillWork rSkillWork)
		{
			XMLNode rNode = null;
			string strName = string.Empty;
			PROPERTY_TYPE ePropType = PROPERTY_TYPE.PROP_UNKNOWN;
			foreach(object rObject in rNodeList)
            {
				rNode = rObject as XMLNode;
				CDebugRule.Assert(rNode != null);

				strName = rNode["@NAME"] as string;
				// Names outside PROPERTY_TYPE throw here; names that parse but are not LEVEL, EP
				// or PRICE_BUY fail in the default branch.
				ePropType = (PROPERTY_TYPE) Enum.Parse(typeof(PROPERTY_TYPE), strName);
		
				switch(ePropType)
				{
					case PROPERTY_TYPE.PROP_LEVEL:
                    {
						// The cast to byte keeps only the low eight bits in an unchecked context;
						// for example VALUE 300 is stored as 44.
						byte uLevel = (byte) Convert.ToInt32(rNode["@VALUE"] as string);
                        rSkillWork.Level = uLevel;
                    }
					break;

					case PROPERTY_TYPE.PROP_EP:
                    {
						int uEp = Convert.ToInt32(rNode["@VALUE"] as string);
						rSkillWork.Ep = uEp;
					}
                    break;

					// GEM and GOLD are read from the same node; a second PROP_PRICE_BUY replaces
					// the earlier price rather than adding to it.
					case PROPERTY_TYPE.PROP_PRICE_BUY:
                    {
						int uGem  = Convert.ToInt32(rNode["@GEM"] as string);
						int uGold = Convert.ToInt32(rNode["@GOLD"] as string);

						rSkillWork.BuyPrice = new CMoneyBundle(uGem, uGold);
					}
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
		private Hashtable m_mapData = new Hashtable();
	}
}
