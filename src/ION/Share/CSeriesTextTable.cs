/*
 * Loads series text (a name, a description and an optional face icon index) from XML and stores it
 * by the SERIES INDEX attribute. Load walks SERIES_TEXT_TREE and SERIES nodes and fills each entry
 * from its children: ReadName reads NAME, ReadDescription reads DESCRIPTION and GetValue reads
 * FACE_ICON. It then adds the entry, and LookupData fetches it by index.
 */
using System.Collections;
using System;

namespace ION.Share
{
	#region CSeriesText
		
	public class CSeriesText
	{
		// Member
		private string			m_strName;
		private string			m_strDescription;
		/// <summary>
		/// Stays 0 when the SERIES node has no FACE_ICON text.
		/// </summary>
		public uint				idxFaceIcon;
		
		#region property
		
		public string Name
		{
			get { return m_strName; }
			set { m_strName = value; }
		}
		
		public string Description
		{
			get { return m_strDescription; }
			set { m_strDescription = value; }
		}
		
		#endregion
		#region Create & Destroy
		
		public CSeriesText()
		{}
		
		#endregion
	}
	
	#endregion
	
	#region CSeriesTextTable
	
	public class CSeriesTextTable : ITable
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
			// Find SERIES_TEXT_TREE Node
			foreach(object objSeriesTree in rNodeTree["SERIES_TEXT_TREE"] as ION.Engine.XMLNodeList)
			{
				rNodeIter = objSeriesTree as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert(rNodeIter != null);
				// Find SERIES Node
				foreach(object objSeries in rNodeIter["SERIES"] as ION.Engine.XMLNodeList)
				{
					rNodeIter = objSeries as ION.Engine.XMLNode;
					ION.Rule.CDebugRule.Assert(rNodeIter != null);
					
					// Get Node Index
					uint idxSeries = System.Convert.ToUInt32(rNodeIter["@INDEX"]);
					
					// Create Series
					CSeriesText rSeriesText = new CSeriesText();
					ION.Rule.CDebugRule.Assert(rSeriesText != null);
					// Read Series Name
					if(!ReadName(rNodeIter["NAME"] as ION.Engine.XMLNodeList, rSeriesText))
						return ION.Rule.CDebugRule.ErrorReturn(false);
					// Read Series Description
					if(!ReadDescription(rNodeIter["DESCRIPTION"] as ION.Engine.XMLNodeList, rSeriesText))
						return ION.Rule.CDebugRule.ErrorReturn(false);
				
					// Read FACE_ICON Node
					string strFaceIcon = GetValue( rNodeIter["FACE_ICON"] );
					// An absent or empty FACE_ICON keeps idxFaceIcon at 0; otherwise uint.Parse
					// requires a plain unsigned number and throws for text such as -1 or abc.
					if(!string.IsNullOrEmpty(strFaceIcon))
					{
						rSeriesText.idxFaceIcon = uint.Parse(strFaceIcon);
					}
					
					// Add Series to Map
					if(m_mapData.ContainsKey(idxSeries))
						return ION.Rule.CDebugRule.ErrorReturn(false);
					// A duplicate index fails the load before this point, and series added earlier
					// stay in the table.
					m_mapData.Add(idxSeries, rSeriesText);
				}
			}
			
			return true;
		}
		
		public bool Save( string strFileName )
		{
			return ION.Rule.CDebugRule.ErrorReturn( strFileName, false );
		}
		
		/// <summary>
		/// Keys are boxed uint values, so idxSeries must be a uint; on a miss the ref argument is
		/// untouched.
		/// </summary>
		public bool LookupData( uint idxSeries, ref CSeriesText rSeriesText )
		{
			// Check Series Index
			if(!m_mapData.ContainsKey(idxSeries))
				return false;
			// Lookup Series
			rSeriesText = m_mapData[idxSeries] as CSeriesText;
			return true;
		}
		
		protected bool ReadName( ION.Engine.XMLNodeList rNodeList, CSeriesText rSeriesText )
		{
			ION.Engine.XMLNode rNodeIter = null;
			
			// Each NAME node overwrites Name, so with several NAME nodes the last one wins, and
			// with none Name stays null.
			foreach(object objName in rNodeList)
			{
				rNodeIter = objName as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert(rNodeIter != null);
				
				// Get Name
				rSeriesText.Name = rNodeIter["_text"] as string;
			}
			return true;
		}
		
		protected bool ReadDescription( ION.Engine.XMLNodeList rNodeList, CSeriesText rSeriesText )
		{
			ION.Engine.XMLNode rNodeIter = null;
			
			// Same rule as ReadName: the text of the last DESCRIPTION node is kept.
			foreach(object objDescription in rNodeList)
			{
				rNodeIter = objDescription as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert(rNodeIter != null);
				
				// Get Description
				rSeriesText.Description = rNodeIter["_text"] as string;
			}
			return true;
		}
		
		/// <summary>
		/// Unlike ReadName, this returns the first node's text rather than the last, and returns an
		/// empty string when the node is null or the list has no nodes.
		/// </summary>
		protected string GetValue( object node )
		{
			if (node == null)
				return string.Empty;

			ION.Engine.XMLNodeList rNodeList = node as ION.Engine.XMLNodeList;
			ION.Engine.XMLNode		rNodeIter = null;
			
			foreach(object obj in rNodeList)
			{
				rNodeIter = obj as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert(rNodeIter != null);
				
				return rNodeIter["_text"] as string;
			}
			
			return string.Empty;
		}
		
		#endregion
	}
	
	#endregion
}
