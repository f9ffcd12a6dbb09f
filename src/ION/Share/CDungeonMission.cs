/*
 * Holds an area's missions in file order, where a mission's step is its 1-based position in that
 * list.
 */
namespace ION.Share {
    using System;
    using System.Collections.Generic;

    // Class Definition
    public class CDungeonMission {

        // Variables in class declaration
        public uint AreaIndex;
        private List<uint> m_MissionList = new List<uint>();

        // Class Constructor
        public CDungeonMission() {
        }

        // Class methods //
        public void AddMission(uint idxMission) {
            m_MissionList.Add(idxMission);
        }

        /// <summary>
        /// The List enumerator is a struct, and calling AddMission during a walk invalidates it.
        /// </summary>
        public List<uint>.Enumerator MissionEnumer {
            get {
                return m_MissionList.GetEnumerator();
            }
        }

        public bool IsExistMission(uint idxMission) {

            return m_MissionList.Contains(idxMission);
        }

        public int GetMissionStep(uint idxMission) {

            // IndexOf finds the first match, so steps start at 1 and an absent mission gives 0.
            // Missions [101, 102, 103] give 103 step 3.
            int retStep = m_MissionList.IndexOf(idxMission) + 1;
            return retStep;
        }

    } // endclass CDungeonMission

} // endnamespace ION.Share
