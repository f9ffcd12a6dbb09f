using System;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
    /// <summary>
    /// Monster stats from one KIND node of the mob table; unset fields keep the defaults below.
    /// </summary>
    public class CMobData
    {
        // member data
        private UInt32 m_idxAbility;				// index of ability
        private RACE_TYPE m_eRaceType;				// kind of race
        private RANK_TYPE m_eRankType;				// kind of rank
        private USE_TYPE m_eUseType;				// 1 -> 200 : npc, 0 : reference
        private OFFENSE_TYPE m_eOffenseType;		// kind of attack
        private int m_uLevel;						// level of mob
        private int m_uXp;							// xp point
        private int m_uGold;						// get gold
        /// <summary>
        /// Decay time is set from whole seconds.
        /// </summary>
        private TimeSpan m_tsDecay;					// lying in the field span
        private UInt32 m_idxFigure;				// index of figure
        private UInt32 m_idxDefaultSkill;			// index of default skill
        private int m_nDefaultSkillLevel;			// default skill level
        private float m_fShapeRadius;				// mob radius
        private float m_fShapeHeight;				// mob height
        /// <summary>
        /// Scale, animation speed and weapon range default to non-zero values so mobs without those
        /// properties stay usable.
        /// </summary>
        private float m_fSnapshotScaleInfo = 1.0f;	// snapshot scale value
        private float m_fAniSpeedScaleInfo = 1.0f;	// animation playing speed factor
        private float m_fSearchRange;				// sight distance
        private float m_fWeaponRange = 0.5f;		// weapon range

        // constructor
        public CMobData()
        {
        }

        // property
        public UInt32 AbilityIndex { get { return m_idxAbility; } set { m_idxAbility = value; } }
        public RACE_TYPE RaceType { get { return m_eRaceType; } set { m_eRaceType = value; } }
        public RANK_TYPE RankType { get { return m_eRankType; } set { m_eRankType = value; } }
        public USE_TYPE UseType { get { return m_eUseType; } set { m_eUseType = value; } }
        public OFFENSE_TYPE OffenseType { get { return m_eOffenseType; } set { m_eOffenseType = value; } }
        public int Level { get { return m_uLevel; } set { m_uLevel = value; } }
        public int Xp { get { return m_uXp; } set { m_uXp = value; } }
        public int Gold { get { return m_uGold; } set { m_uGold = value; } }
        public TimeSpan DecaySpan { get { return m_tsDecay; } set { m_tsDecay = value; } }
        public UInt32 FigureIndex { get { return m_idxFigure; } set { m_idxFigure = value; } }
        public float ShapeRadius { get { return m_fShapeRadius; } set { m_fShapeRadius = value; } }
        public float ShapeHeight { get { return m_fShapeHeight; } set { m_fShapeHeight = value; } }
        public float SnapshotScaleInfo { get { return m_fSnapshotScaleInfo; } set { m_fSnapshotScaleInfo = value; } }
        public float AniSpeedScaleInfo { get { return m_fAniSpeedScaleInfo; } set { m_fAniSpeedScaleInfo = value; } }
        public float SearchRange { get { return m_fSearchRange; } set { m_fSearchRange = value; } }
        public float WeaponRange { get { return m_fWeaponRange; } set { m_fWeaponRange = value; } }
        public UInt32 DefaultSkill { get { return m_idxDefaultSkill; } set { m_idxDefaultSkill = value; } }
        public int DefaultSkillLevel { get { return m_nDefaultSkillLevel; } set { m_nDefaultSkillLevel = value; } }
    }
} // namespace ION
