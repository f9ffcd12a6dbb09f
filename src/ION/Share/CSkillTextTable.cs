/*
 * Loads skill text from XML: a name, a description and per-level ability descriptions for each
 * SKILL INDEX. Load reads NAME and DESCRIPTION through ReadString, and ReadAbility adds one
 * CSkillAbilityDescription per LEVEL node into the CSkillText's own level map. The finished
 * CSkillText is stored by index for LookupData.
 */
using System.Collections;
using System;

namespace ION.Share
{
	#region CSkillAbilityDescription
	
	public class CSkillAbilityDescription
	{
		// Member
		public string		Desciption;
	}
	
	#endregion
	#region CSkillText
	
	public class CSkillText
	{
		// Member
		public string		Name;
		public string		Description;
		/// <summary>
		/// Keyed by boxed int levels, so LookupData must be called with an int level.
		/// </summary>
		private Hashtable m_mapData = new Hashtable();
		
		#region method
		
		/// <summary>
		/// A level already present is rejected by returning false, and the first description is
		/// kept.
		/// </summary>
		public bool AddData( int idxLevel, CSkillAbilityDescription rAbilityDescription )
		{
			// Check Ability Level
			if(m_mapData.ContainsKey(idxLevel))
				return false;
			m_mapData.Add(idxLevel, rAbilityDescription);
			return true;
		}
		
		public bool LookupData( int idxLevel, ref CSkillAbilityDescription rAbilityDescription )
		{
			// Check Abilty Level
			if(!m_mapData.ContainsKey(idxLevel))
				return false;
			rAbilityDescription = m_mapData[idxLevel] as CSkillAbilityDescription;
			return true;
		}
		
		#endregion
	}
	
	#endregion
	#region CSkillTextTable
	
	public class CSkillTextTable : ITable
	{
		// Member
		private Hashtable m_mapData = new Hashtable();
		
		#region method
		
		public bool Load( string strFileName )
		{
			string strBuf = ION.Rule.CPathRule.ReadText( strFileName );
			// Create Parser
			ION.Engine.XMLParser xmlParser = new ION.Engine.XMLParser();
			ION.Rule.CDebugRule.Assert(xmlParser != null);
			// Paring
			ION.Engine.XMLNode	rNodeTree = xmlParser.Parse(strBuf);
			ION.Engine.XMLNode	rNodeIter = null;
			// Find SKILL_TEXT_TREE Node
			foreach(object objSkillTree in rNodeTree["SKILL_TEXT_TREE"] as ION.Engine.XMLNodeList)
			{
				rNodeIter = objSkillTree as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert(rNodeIter != null);
				// Find SKILL Node
				foreach(object objSkill in rNodeIter["SKILL"] as ION.Engine.XMLNodeList)
				{
					rNodeIter = objSkill as ION.Engine.XMLNode;
					ION.Rule.CDebugRule.Assert(rNodeIter != null);
					// Get Index
					uint idxSkillText = System.Convert.ToUInt32(rNodeIter["@INDEX"]);
					
					// Create SkillText
					CSkillText rSkillText = new CSkillText();
					ION.Rule.CDebugRule.Assert(rSkillText != null);
					
					string temp = string.Empty;
					// NAME is optional; when the node list is missing, Name stays null.
					if( ReadString(rNodeIter["NAME"] as ION.Engine.XMLNodeList, ref temp) )
					{
						rSkillText.Name = temp;
					}
					
					if( ReadString(rNodeIter["DESCRIPTION"] as ION.Engine.XMLNodeList, ref temp) )
					{
						// Backslash-n sequences in the file text become real line breaks, as they
						// do for ability text.
						rSkillText.Description = temp.Replace("\\n", "\n");	
					}
					
					// Read Ability 
					if(!ReadAbility(rNodeIter["LEVEL"] as ION.Engine.XMLNodeList, rSkillText))
						return ION.Rule.CDebugRule.ErrorReturn(false);
					
					// Add SkillText To Map
					if(m_mapData.ContainsKey(idxSkillText))
						return ION.Rule.CDebugRule.ErrorReturn(false);
					// A repeated SKILL INDEX fails the load, and skills stored earlier remain in
					// the table.
					m_mapData.Add(idxSkillText, rSkillText);
				}
			}
			
			return true;
		}
		
		protected bool ReadAbility( ION.Engine.XMLNodeList rNodeList, CSkillText rSkillText )
		{
			// A skill without LEVEL nodes gets an empty level map and still loads.
			if(null == rNodeList)
				return true;
			
			ION.Engine.XMLNode rNodeIter = null;
			
			foreach(object objLevel in rNodeList)
			{
				rNodeIter = objLevel as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert(rNodeIter != null);
				
				// Get Index
				int idxAbilityLevel = (int)System.Convert.ToUInt32(rNodeIter["@INDEX"]);
				
				// Create AbilityDescription
				CSkillAbilityDescription rDescription = new CSkillAbilityDescription();
				ION.Rule.CDebugRule.Assert(rDescription != null);
				
				string temp = string.Empty;
				// ABILITY text is optional; without it Desciption stays null. The level INDEX is
				// read as uint and cast to int, so "2" becomes level 2, and a repeated level fails
				// the load through AddData.
				if( ReadString(rNodeIter["ABILITY"] as ION.Engine.XMLNodeList, ref temp) )
				{
					rDescription.Desciption = temp.Replace("\\n", "\n");
				}
				
				// Add CSkillAbilityDescription
				if(!rSkillText.AddData(idxAbilityLevel, rDescription))
					return ION.Rule.CDebugRule.ErrorReturn(false);
			}
			
			return true;
		}
		
		public bool Save( string strFileName )
		{
			return ION.Rule.CDebugRule.ErrorReturn( strFileName, false );
		}
		
		/// <summary>
		/// Keys are boxed uint values, so idxSkill must be a uint; on a miss the ref argument is
		/// untouched.
		/// </summary>
		public bool LookupData( uint idxSkill, ref CSkillText rSkillText )
		{
			// Check Skill Index
			if(!m_mapData.ContainsKey(idxSkill))
				return false;
			// Lookup Skill
			rSkillText = m_mapData[idxSkill] as CSkillText;
			return true;
		}
		
		/// <summary>
		/// Returns false only for a null list. For an empty list it returns true and leaves
		/// retString as it was, and for several nodes the last node's text wins.
		/// </summary>
		protected bool ReadString( ION.Engine.XMLNodeList rNodeList, ref string retString )
		{
			if (rNodeList == null)
				return false;
			ION.Engine.XMLNode rNodeIter = null;
			
			foreach(object objName in rNodeList)
			{
				rNodeIter = objName as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert(rNodeIter != null);
				
				retString = rNodeIter["_text"] as string;
			}
			return true;
		}
		
		#endregion
	}
	
	#endregion
}
