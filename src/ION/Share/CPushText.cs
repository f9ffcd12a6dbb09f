/*
 * Loads push text strings from XML into a map keyed by each TEXT element's uint INDEX, and
 * publishes the loaded table through the static This field. Load stores each element's text after
 * turning escaped line breaks into real ones, and rejects a repeated index. FindData and
 * LookupData read the map afterwards.
 */
namespace ION.Share
{
	using System;
	using System.Collections;
	using ION.Engine;
	using ION.Rule;

	public class CPushText
	{
		private string	    m_strText;
		
		public CPushText ()
		{
		}
		#region Method
		public string Text
		{
			get { return m_strText; }
			set { m_strText = value; }
		}
		#endregion
	}

	public class CPushTextTable : ITable
	{
		private Hashtable m_mapData = new Hashtable ();

		/// <summary>
		/// This is set only at the end of a successful Load. If loading fails partway, it stays
		/// null, or keeps pointing at a table loaded earlier.
		/// </summary>
		public static CPushTextTable This = null;

		public CPushTextTable ()
		{			
        }

        public bool Load(string strFileName)
		{
			string strBuffer = CPathRule.ReadText( strFileName );
			
			XMLParser xmlParser = new XMLParser ();
			CDebugRule.Assert(xmlParser != null);
			
			XMLNode					xmlRoot = xmlParser.Parse (strBuffer);
			
			XMLNode	Node = null;
			foreach (XMLNode node2 in xmlRoot["PUSH_TEXT_TREE"] as XMLNodeList)
			{
				Node = node2 as XMLNode;
				CDebugRule.Assert(Node != null);
				
				foreach (XMLNode node1 in Node["TEXT"] as XMLNodeList)
				{
					Node = node1 as XMLNode;
					CDebugRule.Assert(Node != null);

					UInt32 Index = Convert.ToUInt32 (Node["@INDEX"]);
					CPushText rData = new CPushText ();
					CDebugRule.Assert (rData != null);

                    string _Text = Node["_text"] as string;

					// Turns the two-character sequence backslash-n into a newline. For example,
					// "Line1\nLine2" read as 12 characters becomes 11 characters split over two
					// lines.
					rData.Text = _Text.Replace(@"\n","\n");

					if (m_mapData.ContainsKey (Index))
					{
						return CDebugRule.ErrorReturn<bool> (false);
					}
					
					m_mapData.Add (Index, rData);
				}
			}			

			This = this;
			return true;
		}

		/// <summary>
		/// A missing index and a stored empty text both come back as string.Empty.
		/// </summary>
		public string FindData(uint index)
		{
			if (m_mapData.ContainsKey (index))
			{
				return (m_mapData[index] as CPushText).Text;
			}
			else
			{
				return string.Empty;
			}
		}

		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn<bool> (strFileName, false);
		}

		public bool LookupData (uint idxText, ref CPushText rStaticText)
		{
			if (!m_mapData.ContainsKey (idxText))
			{
				return false;
			}
			rStaticText = m_mapData[idxText] as CPushText;
			return true;
		}
	}

}
