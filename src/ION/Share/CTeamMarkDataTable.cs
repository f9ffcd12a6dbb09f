/*
 * Loads, for each area, a flag for hiding wings and a set of team marks, where each mark pairs an
 * attach node name with a mark path. Load walks TEAM_MARK_DATA_TREE, each AREA and its TEAM nodes,
 * and stores one TeamMarkData per area index. TeamMarkData keeps its marks by team index. Once
 * every area is read, the static This points at the loaded table for lookups by area and team.
 */
using System.Collections.Generic;
using System;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	public class TeamMarkData
	{
		public bool m_bHideWing = false;

		private Dictionary<int, NodeFxUnit> m_mapData = new Dictionary<int, NodeFxUnit>();

		public bool AddTeamMark(int idxTeam, NodeFxUnit data)
		{
			// A repeated team index keeps the first mark; Load ignores the false return.
			if (!m_mapData.ContainsKey(idxTeam)){
				m_mapData.Add(idxTeam, data);
				return true;
			}

			return false;
		}

		public bool ExistTeamMark(int idxTeam)
		{
			return m_mapData.ContainsKey(idxTeam);
		}

		public NodeFxUnit FindTeamMark(int idxTeam)
		{
			if(m_mapData.ContainsKey(idxTeam))
				return m_mapData[idxTeam];

			return null;
		}
	}

	public class TeamMarkDataTable : ITable
	{
		static public TeamMarkDataTable This = null;

		public bool Load(string strFileName)
		{
			string strXml = CPathRule.ReadText(strFileName);
			XMLParser rParser = new XMLParser();
			CDebugRule.Assert(rParser != null);

			XMLNode rRoot = rParser.Parse(strXml);
			XMLNode rNode = null;
			foreach (object rObj in rRoot["TEAM_MARK_DATA_TREE"] as XMLNodeList)
			{
				rNode = rObj as XMLNode;
				CDebugRule.Assert(rNode != null);

				foreach (object rObject in rNode["AREA"] as XMLNodeList)
				{
					XMLNode rNodeArea = rObject as XMLNode;
					CDebugRule.Assert(rNodeArea != null);

					UInt32 idxArea = Convert.ToUInt32(rNodeArea["@INDEX"]);

					// Repeats are checked before the area is built, so a repeated area fails
					// without reading its teams.
					if (m_mapData.ContainsKey(idxArea))
						return CDebugRule.ErrorReturn(false);

					TeamMarkData data      = new TeamMarkData();	
					// Any nonzero WING_HIDE value, such as 2, turns hiding on; 0 leaves it off.
					data.m_bHideWing       = Convert.ToUInt32(rNodeArea["@WING_HIDE"]) == 0 ? false : true;

					foreach (object rT in rNodeArea["TEAM"] as XMLNodeList)
					{
						XMLNode rNodeTeam = rT  as XMLNode;
						CDebugRule.Assert(rNodeTeam != null);

						int     idxTeam    = (int)Convert.ToUInt32(rNodeTeam["@INDEX"]);
						string  attachNode = rNodeTeam["@ATTACH_NODE"] as string;
						string  path       = rNodeTeam["@MARK_PATH"] as string;

						NodeFxUnit nfxu = new NodeFxUnit(attachNode, path);						
						data.AddTeamMark(idxTeam, nfxu);
					}

					m_mapData.Add(idxArea, data);
				}
			}

			// This is set only when the whole file loaded; an early failure leaves it at its
			// previous value.
			TeamMarkDataTable.This = this;
			return true;
		}

		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn(strFileName, false);
		}

		public bool FindAreaHideWing(uint idxArea)
		{
			if (m_mapData.ContainsKey(idxArea))
				return m_mapData[idxArea].m_bHideWing;

			// An unknown area returns false, the same answer as an area that does not hide wings.
			return false;
		}

		public NodeFxUnit FindTeamMarkDataPath(uint idxArea, int idxTeam)
		{
			if (m_mapData.ContainsKey(idxArea))
				return m_mapData[idxArea].FindTeamMark(idxTeam);

			return null;
		}

		private Dictionary<uint, TeamMarkData> m_mapData = new Dictionary<uint, TeamMarkData>();
	}
}
