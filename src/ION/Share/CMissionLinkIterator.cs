using System;
using System.Collections.Generic;
using System.Collections;
using ION.Rule;

namespace ION.Share
{
    /// <summary>
    /// Follows MissionIndex links from a start mission and collects the indices it visits.
    /// </summary>
    public class CMissionLinkIterator
    {
        // member data
        private List<UInt32> m_ltLink = new List<UInt32>();

        public CMissionLinkIterator(Hashtable rData, UInt32 idxMission)
        {
            // An unknown start index gives an empty list.
            if (false == rData.ContainsKey(idxMission))
            {
                return;
            }

            CMissionReward rMissionReward = null;
            // The start index is not added; e.g. 10→20→0 yields [20, 0]. Links that form a loop
            // never reach 0, and a link to an absent index ends the list with that index.
            while (0 != idxMission)
            {
                rMissionReward = rData[idxMission] as CMissionReward;
                if (null == rMissionReward)
                {
                    break;
                }
                CDebugRule.Assert(null != rMissionReward);
                idxMission = rMissionReward.MissionIndex;

                m_ltLink.Add(idxMission);
            }
        }

        // property
        public List<UInt32> LinkList { get { return m_ltLink; } }
        public int Size { get { return m_ltLink.Count; } }
    }
} // namespace ION
