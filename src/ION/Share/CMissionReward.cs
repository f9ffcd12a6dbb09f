using System;
using System.Collections.Generic;
using ION.Rule;

namespace ION.Share
{
    /// <summary>
    /// Rewards for one mission; MissionIndex points to the next mission in a chain, and 0 ends the
    /// chain as CMissionLinkIterator reads it.
    /// </summary>
    public class CMissionReward
    {
        // member data
        private UInt32 m_idxMission;				// index of mission
        private int m_uXp;					// xp point
        private int m_uEp;					// ep point
        private int m_uGem;
        private int m_uGold;				// get gold
        /// <summary>
        /// Each reward item entry is appended, so repeated item properties give several bundles.
        /// </summary>
        private List<CItemBundle> m_ltItem = new List<CItemBundle>();	// item list (and each level of it)

        // constructor
        public CMissionReward()
        {

        }

        // property
        public UInt32 MissionIndex { get { return m_idxMission; } set { m_idxMission = value; } }
        public int Xp { get { return m_uXp; } set { m_uXp = value; } }
        public int Ep { get { return m_uEp; } set { m_uEp = value; } }
        public int Gem { get { return m_uGem; } set { m_uGem = value; } }
        public int Gold { get { return m_uGold; } set { m_uGold = value; } }
        public List<CItemBundle> ItemList { get { return m_ltItem; } }
    }
} // namespace ION
