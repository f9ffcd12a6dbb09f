/*
 * Loads scenario text from XML into a table that maps each SCENARIO INDEX to an ordered list of
 * text lines. Load walks SCENARIO_TEXT_TREE and SCENARIO nodes, ReadData appends each TEXT node's
 * text to a new CScenarioText, and LookupData returns the stored entry by index.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace ION.Share
{
	#region CScenarioText
		
	public class CScenarioText
	{
		#region member
		
		/// <summary>
		/// Lines keep the order of the TEXT nodes in the file.
		/// </summary>
		public List<string>			TextList = new List<string>();
		
		#endregion
	}
	
	#endregion
	
	#region CScenarioTextTable
	
	public class CScenarioTextTable : ITable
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
			// Find SCENARIO_TEXT_TREE Node
			foreach(object objSeriesTree in rNodeTree["SCENARIO_TEXT_TREE"] as ION.Engine.XMLNodeList)
			{
				rNodeIter = objSeriesTree as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert(rNodeIter != null);
				// Find SCENARIO Node
				foreach(object objSeries in rNodeIter["SCENARIO"] as ION.Engine.XMLNodeList)
				{
					rNodeIter = objSeries as ION.Engine.XMLNode;
					ION.Rule.CDebugRule.Assert(rNodeIter != null);
					
					// Get Node Index
					uint idxScenario = System.Convert.ToUInt32(rNodeIter["@INDEX"]);
					
					// Create Scenario
					CScenarioText rScenarioText = new CScenarioText();
					ION.Rule.CDebugRule.Assert(rScenarioText != null);
					// Read Scenario Text
					if(!ReadData(rNodeIter["TEXT"] as ION.Engine.XMLNodeList, rScenarioText))
						return ION.Rule.CDebugRule.ErrorReturn(false);
					// Add Scenario to Map
					if(m_mapData.ContainsKey(idxScenario))
						return ION.Rule.CDebugRule.ErrorReturn(false);
					// Reached only for a new index; a repeated INDEX fails the load, and scenarios
					// added before it remain in the table.
					m_mapData.Add(idxScenario, rScenarioText);
				}
			}
			
			return true;
		}
		
		public bool Save( string strFileName )
		{
			return ION.Rule.CDebugRule.ErrorReturn( strFileName, false );
		}
		
		protected bool ReadData( ION.Engine.XMLNodeList rNodeList, CScenarioText rScenarioText )
		{
			ION.Engine.XMLNode rNodeIter = null;
			
			foreach(object objText in rNodeList)
			{
				rNodeIter = objText as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert(rNodeIter != null);
				
				// Get Text
				string strTxt = rNodeIter["_text"] as string;
				
				// The two-character sequence backslash-n in the file text becomes a real line
				// break, so Hi\nthere is stored as one entry spanning two lines.
				rScenarioText.TextList.Add( strTxt.Replace("\\n", "\n") );
			}
			return true;
		}
		
		/// <summary>
		/// Keys are boxed uint values, so idxScenario must be a uint; on a miss rScenarioText is
		/// left unchanged and false is returned.
		/// </summary>
		public bool LookupData( uint idxScenario, ref CScenarioText rScenarioText )
		{
			// Check Scenario Index
			if(!m_mapData.ContainsKey(idxScenario))
				return false;
			// Lookup Scenario
			rScenarioText = m_mapData[idxScenario] as CScenarioText;
			return true;
		}
		
		#endregion
	}
	
	#endregion
}
