/*
 * Loads projectile kind entries from XML into a Dictionary keyed by each KIND element's uint
 * INDEX. Each entry is a NodeFxUnit built from the START_NODE_NAME and DATA_PATH attributes. The
 * table publishes itself through This after a successful load. FindData returns the stored unit,
 * or null when the key is absent.
 */
namespace ION.Share
{
	using System;
	using System.Collections.Generic;
	using ION.Engine;
	using ION.Rule;

	public class ProjectTileDataTable : ITable
	{
		private Dictionary<uint,NodeFxUnit> m_mapData = new Dictionary<uint, NodeFxUnit>();

		/// <summary>
		/// This is set only when Load finishes. A load that fails on a repeated index leaves it
		/// unchanged.
		/// </summary>
		public static ProjectTileDataTable This = null;

		public ProjectTileDataTable ()
		{			
        }

        public bool Load(string strFileName)
		{
			string strBuffer = CPathRule.ReadText( strFileName );
			
			XMLParser xmlParser = new XMLParser ();
			CDebugRule.Assert(xmlParser != null);
			
			XMLNode					xmlRoot = xmlParser.Parse (strBuffer);
			
			XMLNode	Node = null;
			foreach (XMLNode node2 in xmlRoot["PROJECTTILE_DATA_TREE"] as XMLNodeList)
			{
				Node = node2 as XMLNode;
				CDebugRule.Assert(Node != null);
				
				foreach (XMLNode node1 in Node["KIND"] as XMLNodeList)
				{
					Node = node1 as XMLNode;
					CDebugRule.Assert(Node != null);

					UInt32 KindIndex = Convert.ToUInt32 (Node["@INDEX"]);
					// The duplicate check runs before the add, and the method returns false on the
					// first repeated index. Entries added earlier stay in the dictionary.
					if (m_mapData.ContainsKey (KindIndex))
					{
						return CDebugRule.ErrorReturn<bool> (false);
					}
					
					m_mapData.Add (KindIndex, new NodeFxUnit(Node["@START_NODE_NAME"] as string, Node["@DATA_PATH"] as string) );
				}
			}			

			This = this;
			return true;
		}

		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn<bool> (strFileName, false);
		}

		/// <summary>
		/// A null return means the index is not in the table.
		/// </summary>
		public NodeFxUnit FindData(UInt32 idxKind)
		{
			if (m_mapData.ContainsKey (idxKind))
			{
				return m_mapData[idxKind];
			}
			return null;
		}
	}

}
