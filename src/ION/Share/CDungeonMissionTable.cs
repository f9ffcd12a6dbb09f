/*
 * Loads, per area, the ordered list of mission indexes from an XML file, and answers which area
 * holds a mission and whether one mission is past another. Load walks DUNGEON_MISSION_TREE, then
 * each AREA node keyed by its INDEX attribute. ReadData appends the INDEX of every MISSION child
 * in file order, which fixes each mission's step. IsCompletedMission looks the area up and
 * compares the two steps.
 */
namespace ION.Share {

    using System;
    using System.Collections;

    using ION.Rule;
    using ION.Engine;

    public class CDungeonMissionTable : ITable {

        // Variables in class declaration
        private Hashtable m_mapData = new Hashtable();
        private Hashtable m_missionListByType = new Hashtable();

        // Class Constructor
        public CDungeonMissionTable() {
        }

        public bool Load(string strFileName) {

            string strText = CPathRule.ReadText(strFileName);

            XMLParser rParser = new XMLParser();
            CDebugRule.Assert(rParser != null);
            XMLNode rRoot = rParser.Parse(strText);

            XMLNode rNode = null;

            XMLNodeList rMissionTree = rRoot["DUNGEON_MISSION_TREE"] as XMLNodeList;
            foreach (XMLNode rMission in rMissionTree) {
                rNode = rMission as XMLNode;
                CDebugRule.Assert(rNode != null);

                foreach (XMLNode rArea in rNode["AREA"] as XMLNodeList) {
                    rNode = rArea as XMLNode;
                    CDebugRule.Assert(rNode != null);

                    uint idxArea = Convert.ToUInt32(rNode["@INDEX"]);

                    CDungeonMission rAreaData = new CDungeonMission();
                    rAreaData.AreaIndex = idxArea;
                    CDebugRule.Assert(rAreaData != null);
                    // ReadData always returns true, so only a repeated area index makes Load fail,
                    // after the earlier areas are already stored.
                    if (false == ReadData(rNode["MISSION"] as XMLNodeList, rAreaData)) {
                        return CDebugRule.ErrorReturn(false);
                    }

                    if (true == m_mapData.ContainsKey(idxArea)) {
                        return CDebugRule.ErrorReturn(false);
                    }
                    m_mapData.Add(idxArea, rAreaData);
                }
            }
            return true;
        }

        public bool Save(string strFileName) {
            return CDebugRule.ErrorReturn(strFileName, false);
        }

        public bool LookupData(uint idxArea, ref CDungeonMission rAreaData) {

            if (m_mapData.ContainsKey(idxArea) == false) {
                return false;
            }
            rAreaData = m_mapData[idxArea] as CDungeonMission;

            return true;
        }

        public bool LookupDataByMission(uint idxMission, ref CDungeonMission rAreaData) {

            // Scans every area in Hashtable order, which is unspecified, so a mission listed under
            // two areas may resolve to either. A miss returns false and leaves the ref unchanged.
            foreach (CDungeonMission it in m_mapData.Values) {
                if (it.IsExistMission(idxMission)) {
                    rAreaData = it;
                    return true;
                }
            }

            return false;
        }

        // class methods //
        protected bool ReadData(XMLNodeList rNodeList, CDungeonMission rDungeonMission) {

            XMLNode rNode = null;
            foreach (object obj in rNodeList) {
                rNode = obj as XMLNode;
                CDebugRule.Assert(rNode != null);

                // Missions are appended in document order. A repeated mission index is kept twice,
                // and GetMissionStep then reports its first position.
                uint idxMission = Convert.ToUInt32(rNode["@INDEX"]);
                rDungeonMission.AddMission(idxMission);
            }

            return true;
        }

        public bool IsCompletedMission(uint idxArea, uint idxCurMission, uint idxTargetMission) {

            CDungeonMission rMissionData = null;
            if (LookupData(idxArea, ref rMissionData) == false) {
                return false;
            }

            int nCurStep = rMissionData.GetMissionStep(idxCurMission);
            CDebugRule.Assert("mission not found idxMission : " + idxCurMission
                                     , nCurStep != -1);

            int nTargetStep = rMissionData.GetMissionStep(idxTargetMission);
            CDebugRule.Assert("mission not found idxMission : " + idxTargetMission
                                     , nTargetStep != -1);

            // The comparison is strictly greater. With missions [101, 102, 103], current 103 (step
            // 3) against target 102 (step 2) is true, and current equal to target is false. An
            // unknown area has already returned false.
            return (nCurStep > nTargetStep);
        }

    } // endclass CDungeonMissionTable

} // endnamespace ION.Share
