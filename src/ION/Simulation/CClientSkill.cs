/*
 * Client-side skill entity identified by a skill index and a level. Both are copied from a
 * CSkillStream during Load once the base load succeeds. CClientMob builds such a stream for each
 * skill it loads.
 */
using System;

using ION.Rule;

namespace ION.Simulation
{
    public class CClientSkill : CSimulationEntity
    {
        public CClientSkill(CSimulationIdentity rObjectIdentity)
            : base(rObjectIdentity)
        {
            CDebugRule.Assert(rObjectIdentity.Type == SOB_TYPE.SKILL);
        }

        private uint m_idxSkill;
        public uint SkillIndex
        {
            get { return m_idxSkill; }
            protected set { m_idxSkill = value; }
        }

        /// <summary>
        /// Stays at 1 until Load copies the stream's level. Unlike SkillIndex, it can also be set
        /// publicly.
        /// </summary>
        private int m_uLevel = 1;
        public int Level
        {
            get { return m_uLevel; }
            set { m_uLevel = value; }
        }

        public override bool Load(ISimulationStream rStream)
        {
            #region Base Process
            if (!base.Load(rStream))
                return CDebugRule.ErrorReturn<bool>(false);
            #endregion

            CSkillStream rSkillStream = rStream as CSkillStream;
            CDebugRule.Assert(rSkillStream != null);

            SkillIndex = rSkillStream.idxSkill;
            Level = rSkillStream.uLevel;

            return true;
        }

        public override void Save()
        {
            base.Save();
        }

        public override string ToString()
        {
            // Prints only the skill index. The level is left out, so the same skill at two levels
            // prints the same.
            return string.Format("{0}", m_idxSkill);
        }        
    }
}
