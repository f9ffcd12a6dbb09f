/*
 * Loads per-skill effect lists from XML and looks them up by skill index and SKILL_STATE_TYPE.
 * Load creates a SkillFxData for each SKILL_FX_DATA node, and ReadData groups that node's
 * SKILL_STATE children by TYPE into NodeFxUnitList entries. A successful load publishes the table
 * through the static This for FindData.
 */
using System;
using System.Collections.Generic;

namespace ION.Share
{
	public class SkillFxData
	{
		public Dictionary<CSkillFxDataTable.SKILL_STATE_TYPE, NodeFxUnitList> m_Data = new Dictionary<CSkillFxDataTable.SKILL_STATE_TYPE, NodeFxUnitList>();
	}
	
	public class CSkillFxDataTable  : ITable
	{
		/// <summary>
		/// Enum.Parse in ReadData also accepts the numeric form, so TYPE="2" maps to INVOKE just as
		/// TYPE="INVOKE" does.
		/// </summary>
		public enum SKILL_STATE_TYPE
		{
			UNKNOWN = 0,
			CAST,
			INVOKE,
			TARGET_EFFECT,
			APPLY_EFFECT,
		}
		
		// Static
		public static CSkillFxDataTable This = null;
		// Member
		private Dictionary<uint, SkillFxData> m_mapData = new Dictionary<uint, SkillFxData>();
		
		public bool Load( string strFileName )
		{
			string strBuf = ION.Rule.CPathRule.ReadText( strFileName );
			// Create Parser
			ION.Engine.XMLParser xmlParser = new ION.Engine.XMLParser();
			ION.Rule.CDebugRule.Assert(xmlParser != null);
			// Paring
			ION.Engine.XMLNode	rNodeTree = xmlParser.Parse(strBuf);
			ION.Engine.XMLNode	rNodeIter = null;
			// Find SKILL_FX_DATA_TREE Node
			foreach(object objSkillFxTree in rNodeTree["SKILL_FX_DATA_TREE"] as ION.Engine.XMLNodeList)
			{
				rNodeIter = objSkillFxTree as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert(rNodeIter != null);
				// Find SKILL_FX_DATA Node
				foreach(object objSkillAni in rNodeIter["SKILL_FX_DATA"] as ION.Engine.XMLNodeList)
				{
					rNodeIter = objSkillAni as ION.Engine.XMLNode;
					ION.Rule.CDebugRule.Assert(rNodeIter != null);
					
					// Get Index
					uint idxSkill = System.Convert.ToUInt32(rNodeIter["@INDEX"]);
					
					// Create SkillFxData
					SkillFxData rSkillFxData = new SkillFxData();
					ION.Rule.CDebugRule.Assert(rSkillFxData != null);
					// Read SkillFxData
					if(!ReadData( rNodeIter["SKILL_STATE"] as ION.Engine.XMLNodeList, ref rSkillFxData ))
						return ION.Rule.CDebugRule.ErrorReturn(false);
					// Add SkillFxData To Map
					if(m_mapData.ContainsKey(idxSkill))
						return ION.Rule.CDebugRule.ErrorReturn(false);
					m_mapData.Add(idxSkill, rSkillFxData);
				}
			}
			
			// Assigned only after every node has loaded; a failed Load returns before this line.
			This = this;
			return true;
		}
		
		protected bool ReadData( ION.Engine.XMLNodeList rNodeList, ref SkillFxData rSkillFxData )
		{
			ION.Engine.XMLNode rNodeIter = null;
			string strTypeName = string.Empty;
			SKILL_STATE_TYPE eType = SKILL_STATE_TYPE.UNKNOWN;
			
			foreach(object objProperty in rNodeList)
			{
				rNodeIter = objProperty as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert(rNodeIter != null);
				// Get Property
				strTypeName = rNodeIter["@TYPE"] as string;
				// Several SKILL_STATE nodes with the same TYPE add to one list in file order, so a
				// single state can hold many effects.
				eType = (SKILL_STATE_TYPE)System.Enum.Parse( typeof(SKILL_STATE_TYPE), strTypeName );
				
				// Add New Type
				if(!rSkillFxData.m_Data.ContainsKey(eType))
					rSkillFxData.m_Data.Add(eType, new NodeFxUnitList());
				
				string strNodeName = rNodeIter["@NODE_NAME"] as string;
				string strFxName = rNodeIter["@FX_NAME"] as string;
				string strRef = rNodeIter["@REF"] as string;
				
				bool bRef = false;
				
				// REF is optional: a missing or empty value gives false, and any nonzero integer
				// such as 1 or -1 gives true, while non-numeric text throws.
				if(!string.IsNullOrEmpty(strRef))
				{
					bRef = (int.Parse(strRef) != 0);
				}
				
				rSkillFxData.m_Data[eType].Add(new NodeFxUnit(strNodeName, strFxName, bRef));
			}
			
			return true;
		}
		
		public bool Save( string strFileName )
		{
			return ION.Rule.CDebugRule.ErrorReturn( strFileName, false );
		}	
		
		/// <summary>
		/// Returns null when the skill or the state is absent; otherwise returns what
		/// NodeFxUnitList.Data yields for the stored list.
		/// </summary>
		public NodeFxUnit[] FindData(uint key, SKILL_STATE_TYPE eStateType)
		{
			if (m_mapData.ContainsKey(key) &&
				m_mapData[key].m_Data.ContainsKey(eStateType) )
			{
				return m_mapData[key].m_Data[eStateType].Data;
			}
			return null;
		}
	}
}
