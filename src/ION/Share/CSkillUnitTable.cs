/*
 * Loads skill units from an XML text into a map keyed by skill index, then answers lookups by that
 * index. Load walks SKILL_UNIT_TREE and then each SKILL node, and passes that skill's LEVEL list
 * to ReadLevel. ReadLevel passes each level's PROPERTY list to ReadData, and each PROP_WORK
 * property adds a work index to the unit under that level number. The first failing step or
 * repeated skill index stops the load, and entries already added stay in the map.
 */
using System;
using System.Collections;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	public class CSkillUnitTable : ITable
	{
		public CSkillUnitTable() {}

		public bool Load(string strFileName)
		{
			string strXml = CPathRule.ReadText(strFileName);

			XMLParser rParser = new XMLParser();
			CDebugRule.Assert(rParser != null);

			XMLNode rRoot = rParser.Parse(strXml);
			XMLNode rNode = null;
			foreach (object rObj in rRoot["SKILL_UNIT_TREE"] as XMLNodeList)
            {
				rNode = rObj as XMLNode;
				CDebugRule.Assert(rNode != null);

				// rNode is reassigned in this inner loop, but the outer foreach already holds its
				// own enumerator, so the outer walk is not disturbed.
				foreach (object rObject in rNode["SKILL"] as XMLNodeList)
                {
					rNode = rObject as XMLNode;
					CDebugRule.Assert(rNode != null);

					UInt32 idxSkill = Convert.ToUInt32(rNode["@INDEX"]);

					CSkillUnit rSkillUnit = new CSkillUnit();
					CDebugRule.Assert(rSkillUnit != null);

					if(!this.ReadLevel(rNode["LEVEL"] as XMLNodeList, rSkillUnit))
						return CDebugRule.ErrorReturn(false);

					// The repeat check runs after the unit is fully read, so a repeated INDEX
					// still parses all its levels before the load fails.
					if(m_mapData.ContainsKey(idxSkill))
						return CDebugRule.ErrorReturn(false);

					m_mapData.Add(idxSkill, rSkillUnit);
				}
			}
            
			return true;
		}

		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn(strFileName, false);
		}

		public bool LookupData(UInt32 idxSkill, ref CSkillUnit rSkillUnit)
		{
			// On a miss, rSkillUnit keeps whatever the caller passed in and false is returned.
			if(!m_mapData.ContainsKey((object)idxSkill))
				return false;
        
			rSkillUnit = m_mapData[(object)idxSkill] as CSkillUnit;
			return true;
		}

		#region Read Function

		protected bool ReadLevel(XMLNodeList rNodeList, CSkillUnit rSkillUnit)
		{
			XMLNode rNode = null;
			foreach(object rObject in rNodeList)
            {
				rNode = rObject as XMLNode;
				CDebugRule.Assert(rNode != null);

				int uLevel = Convert.ToInt32(rNode["@INDEX"]);

				if(!this.ReadData(rNode["PROPERTY"] as XMLNodeList, uLevel, rSkillUnit))
					return CDebugRule.ErrorReturn(false);;
			}

			return true;
		}

		protected bool ReadData(XMLNodeList rNodeList, int uLevel, CSkillUnit rSkillUnit)
		{
			XMLNode rNode = null;
			string strName = string.Empty;
			PROPERTY_TYPE ePropType = PROPERTY_TYPE.PROP_UNKNOWN;
			foreach(object rObject in rNodeList)
            {
				rNode = rObject as XMLNode;
				CDebugRule.Assert(rNode != null);

				strName = rNode["@NAME"] as string;
				// Enum.Parse throws on a name that is not a PROPERTY_TYPE member, so only names
				// that parse but are not handled reach the default branch.
				ePropType = (PROPERTY_TYPE) Enum.Parse(typeof(PROPERTY_TYPE), strName);
		
				switch(ePropType)
                {
                    case PROPERTY_TYPE.PROP_WORK:
                        {
						    UInt32 idxWork = Convert.ToUInt32(rNode["@INDEX"] as string);
						    rSkillUnit.AddData(uLevel, idxWork);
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
