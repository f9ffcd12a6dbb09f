/*
 * Loads revival work entries from an XML text file into a table keyed by the INDEX attribute and
 * serves them by index. Load walks every REVIVAL_WORK_TREE node and its WORK children. For each
 * WORK it fills a new CRevivalWork through ReadData from the PROPERTY children and stores it, and
 * LookupData later reads the stored entries.
 */
using System.Collections;
using System;

namespace ION.Share
{
	#region CRevivalWorkTable
	
	public class CRevivalWorkTable : ITable
	{
		/// <summary>
		/// Keys are boxed uint values from Load, so lookups must pass a uint; an int with the same
		/// value does not match a boxed uint.
		/// </summary>
		private Hashtable m_mapData = new Hashtable();
		
		#region method
		
		public System.Collections.ICollection Keys
		{
			get { return m_mapData.Keys; }
		}
		
		public bool Load( string strFileName )
		{
			string strBuf = ION.Rule.CPathRule.ReadText( strFileName );
			// Create Parser
			ION.Engine.XMLParser xmlParser = new ION.Engine.XMLParser();
			ION.Rule.CDebugRule.Assert(xmlParser != null);
			// Paring
			ION.Engine.XMLNode	rNodeTree = xmlParser.Parse(strBuf);
			ION.Engine.XMLNode	rNodeIter = null;
			// Find REVIVAL_WORK_TREE
			foreach(object objRevivalTree in rNodeTree["REVIVAL_WORK_TREE"] as ION.Engine.XMLNodeList)
			{
				rNodeIter = objRevivalTree as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert(rNodeIter != null);
				// Find WORK Node
				foreach(object objWork in rNodeIter["WORK"] as ION.Engine.XMLNodeList)
				{
					rNodeIter = objWork as ION.Engine.XMLNode;
					ION.Rule.CDebugRule.Assert(rNodeIter != null);
					// Get Work Index
					uint idxWork = System.Convert.ToUInt32(rNodeIter["@INDEX"]);
					// Create WorkUnit
					CRevivalWork rRevivalWork = new CRevivalWork();
					ION.Rule.CDebugRule.Assert(rRevivalWork != null);
					// A failed property read aborts the whole load, and entries already added from
					// earlier WORK nodes stay in the table.
					if(!ReadData(rNodeIter["PROPERTY"] as ION.Engine.XMLNodeList, rRevivalWork))
						return ION.Rule.CDebugRule.ErrorReturn(false);
					// Add Work to Map
					if(m_mapData.ContainsKey(idxWork))
						return ION.Rule.CDebugRule.ErrorReturn(false);
					// Reached only when the index is new; a repeated INDEX, including one left
					// from an earlier Load call on this table, ends the load as a failure.
					m_mapData.Add(idxWork, rRevivalWork);
				}
			}
			return true;
		}
		
		public bool Save( string strFileName )
		{
			return ION.Rule.CDebugRule.ErrorReturn( strFileName, false );
		}
		
		public bool LookupData( uint idxWork, ref CRevivalWork rRevivalWork )
		{
			// Check Work Index
			if(!m_mapData.ContainsKey(idxWork))
				return false;
			// Lookup Work
			rRevivalWork = m_mapData[idxWork] as CRevivalWork;
			return true;
		}
		
		protected bool ReadData( ION.Engine.XMLNodeList rNodeList, CRevivalWork rRevivalWork )
		{
			ION.Engine.XMLNode rNodeIter = null;
			string strTypeName = string.Empty;
			ION.Rule.PROPERTY_TYPE eType = ION.Rule.PROPERTY_TYPE.PROP_UNKNOWN;
			
			foreach(object objProperty in rNodeList)
			{
				rNodeIter = objProperty as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert(rNodeIter != null);
				// Get Property
				strTypeName = rNodeIter["@NAME"] as string;
				// Enum.Parse needs NAME to match a PROPERTY_TYPE member name or number and throws
				// otherwise. Only PROP_EP is accepted: NAME="PROP_EP" VALUE="30" sets Ep to 30,
				// while any other valid type makes ReadData fail.
				eType = (ION.Rule.PROPERTY_TYPE)System.Enum.Parse( typeof(ION.Rule.PROPERTY_TYPE), strTypeName );
				switch(eType)
				{
				case ION.Rule.PROPERTY_TYPE.PROP_EP:
					rRevivalWork.Ep = System.Convert.ToInt32(rNodeIter["@VALUE"] as string);
					break;
				default:
					return ION.Rule.CDebugRule.ErrorReturn(strTypeName, false);
				}
			}
			
			return true;
		}
		
		#endregion
	}
	
	#endregion
}
