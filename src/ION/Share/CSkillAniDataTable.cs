/*
 * Loads per-skill animation numbers from XML and answers lookups by skill index and SKILL_STATE.
 * Load reads the five attributes of each SKILL_ANI node into a SkillAniUnit and stores it by
 * INDEX. After a successful load it publishes the table through the static This, and
 * FindSkillAniNumber then reads from it.
 */
using System;
using System.Collections.Generic;

namespace ION.Share
{
	public class SkillAniUnit
	{
		public Dictionary<ION.Rule.SKILL_STATE, int> m_Data = new Dictionary<Rule.SKILL_STATE, int>();
	}
	
	public class CSkillAniDataTable  : ITable
	{
		// Static
		public static CSkillAniDataTable This = null;
		// Member
		private Dictionary<uint, SkillAniUnit> m_mapData = new Dictionary<uint, SkillAniUnit>();
		
		public bool Load( string strFileName )
		{
			string strBuf = ION.Rule.CPathRule.ReadText( strFileName );
			// Create Parser
			ION.Engine.XMLParser xmlParser = new ION.Engine.XMLParser();
			ION.Rule.CDebugRule.Assert(xmlParser != null);
			// Paring
			ION.Engine.XMLNode	rNodeTree = xmlParser.Parse(strBuf);
			ION.Engine.XMLNode	rNodeIter = null;
			// Find SKILL_ANI_DATA_TREE Node
			foreach(object objSkillAniTree in rNodeTree["SKILL_ANI_DATA_TREE"] as ION.Engine.XMLNodeList)
			{
				rNodeIter = objSkillAniTree as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert(rNodeIter != null);
				// Find SKILL_ANI Node
				foreach(object objSkillAni in rNodeIter["SKILL_ANI"] as ION.Engine.XMLNodeList)
				{
					rNodeIter = objSkillAni as ION.Engine.XMLNode;
					ION.Rule.CDebugRule.Assert(rNodeIter != null);
					
					// Get Index
					uint idxSkill = System.Convert.ToUInt32(rNodeIter["@INDEX"]);
					
					// Create SkillAniUnit
					SkillAniUnit rSkillAni = new SkillAniUnit();
					ION.Rule.CDebugRule.Assert(rSkillAni != null);
					
					// Get Start
					int nStart = System.Convert.ToInt32(rNodeIter["@START"]);
					// A missing attribute converts to 0: START="3" with no STARTLOOP stores 3 for
					// SS_START and 0 for SS_STARTLOOP.
					int nStartIdle = System.Convert.ToInt32(rNodeIter["@STARTLOOP"]);
					int nInvoke = System.Convert.ToInt32(rNodeIter["@INVOKE"]);
					int nInvokeIdle = System.Convert.ToInt32(rNodeIter["@INVOKE_LOOP"]);
					int nComplete = System.Convert.ToInt32(rNodeIter["@COMPLETE"]);
					
					// Every unit gets all five states, so a lookup for any of these states hits
					// whenever the skill index exists.
					rSkillAni.m_Data.Add( ION.Rule.SKILL_STATE.SS_START, nStart );
					rSkillAni.m_Data.Add( ION.Rule.SKILL_STATE.SS_STARTLOOP, nStartIdle );
					rSkillAni.m_Data.Add( ION.Rule.SKILL_STATE.SS_INVOKE, nInvoke );
					rSkillAni.m_Data.Add( ION.Rule.SKILL_STATE.SS_INVOKE_LOOP, nInvokeIdle );
					rSkillAni.m_Data.Add( ION.Rule.SKILL_STATE.SS_COMPLETE, nComplete );
					
					// Add SkillData To Map
					if(m_mapData.ContainsKey(idxSkill))
						return ION.Rule.CDebugRule.ErrorReturn(false);
					m_mapData.Add(idxSkill, rSkillAni);
				}
			}
			
			// Set only at the end of a successful Load; it stays null before that and keeps its
			// earlier value if a later Load fails.
			This = this;
			return true;
		}
		
		public bool Save( string strFileName )
		{
			return ION.Rule.CDebugRule.ErrorReturn( strFileName, false );
		}		
		
		/// <summary>
		/// Returns 0 both for an unknown skill index and for a state outside the five stored ones,
		/// so callers cannot tell a miss from a stored 0.
		/// </summary>
		public int FindSkillAniNumber(uint key, ION.Rule.SKILL_STATE eState)
		{
			if (m_mapData.ContainsKey(key) &&
				m_mapData[key].m_Data.ContainsKey(eState) )
			{
				return m_mapData[key].m_Data[eState];
			}
			return 0;
		}
	}
}
