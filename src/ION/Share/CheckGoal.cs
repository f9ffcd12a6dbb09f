/*
 * Plain holders for goal parameters: each class keeps one or two private values behind read-write
 * properties and does no checking. Any index or count, including zero or a negative number, is
 * stored as given.
 */
using ION.Rule;

namespace ION.Share
{
    public class CBlockCheckGoal
    {
        private int m_nBlockNumber;
        public CBlockCheckGoal() { }

        public int BlockNumber { set { m_nBlockNumber = value; } get { return m_nBlockNumber; } }
    }
    public class CStatusCheckGoal
    {
        private uint m_idxKind;

        public CStatusCheckGoal() { }
        public uint KindIndex { set { m_idxKind = value; } get { return m_idxKind; } }
    }
    public class CSkillCheckGoal
    {
        private uint m_idxKind;

        public CSkillCheckGoal() { }
        public uint KindIndex { set { m_idxKind = value; } get { return m_idxKind; } }
    }

    /// <summary>
    /// Pairs a skill index with a count; it is the only class in this group holding two values.
    /// </summary>
    public class CSkillUseGoal
    {
        private uint m_idxSkill;
        private int m_nNumber;

        public CSkillUseGoal() { }

        public uint SkillIndex { set { m_idxSkill = value; } get { return m_idxSkill; } }
        public int Number { set { m_nNumber = value; } get { return m_nNumber; } }
    }

    public class CAvatarTalkGoal
    {
        private uint m_idxSeries;

        public CAvatarTalkGoal() { }
        public uint SeriesIndex { set { m_idxSeries = value; } get { return m_idxSeries; } }
    }
    public class CAvatarHuntingGoal
    {
        private uint m_idxSeries;

        public CAvatarHuntingGoal() { }
        public uint SeriesIndex { set { m_idxSeries = value; } get { return m_idxSeries; } }
    }

    /// <summary>
    /// Like CStatusCheckGoal and CSkillCheckGoal, it holds a single kind index.
    /// </summary>
    public class CMobTargetingGoal
    {
        private uint m_idxKind;

        public CMobTargetingGoal() { }

        public uint        KindIndex { set { m_idxKind = value; } get { return m_idxKind; } }
    }
}
