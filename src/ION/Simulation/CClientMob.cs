/*
 * Client-side model of a monster. Load takes its kind index from a CMobStream and uses that index
 * to look up its display name, mob data, AI data and skill list in shared tables. Load first runs
 * the base actor load and the enemy inventory load. It then fills the table references that most
 * stat properties read, so those properties work only between Load and Save. Each bundle in the
 * kind's skill bag is built through the object factory, loaded from a new CSkillStream and added
 * to SkillInventory. SelectSkill later draws from the same bag and picks one of those loaded
 * skills.
 */
using System;

using ION.Engine;
using ION.Rule;
using ION.Share;

using ION.Math;


namespace ION.Simulation
{
    public class CClientMob : CClientActor
    {
        /// <summary>
        /// Null until assigned through EnemyInventory. Load and Save both call into it, so it must
        /// be set before either is called.
        /// </summary>
        protected CClientEnemyInventory m_kEnemyInventory = null;

        public CClientMob(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent)
            : base(rObjectIdentity, rSimulationComponent)
        {
            CDebugRule.Assert(rObjectIdentity.Type == SOB_TYPE.MOB);
        }

        public CClientEnemyInventory EnemyInventory
        {
            get { return m_kEnemyInventory; }
            set
            {
                // The value must be non-null, because its Owner is set to this mob right after it
                // is stored.
                m_kEnemyInventory = value;
                m_kEnemyInventory.Owner = Self;
            }
        }

        #region Data or Table Information Field
        /// <summary>
        /// Load fills both references from the MOB_DATA and AI_DATA tables, and Save clears them.
        /// Getters below that read m_rMobData throw NullReferenceException before Load and after
        /// Save.
        /// </summary>
        protected CMobData m_rMobData = null;
        protected CAIData m_rAIData = null;

        #endregion

        public override uint FigureIndex { get { return m_rMobData.FigureIndex; } }
        /// <summary>
        /// Mobs always report the common gender, whatever their table data says.
        /// </summary>
        public override GENDER_TYPE GenderType { get { return GENDER_TYPE.GENDER_COMMON; } }
        public override OFFENSE_TYPE OffenseType { get { return m_rMobData.OffenseType; } }
        public RANK_TYPE RankType { get { return m_rMobData.RankType; } }
        public RACE_TYPE RaceType { get { return m_rMobData.RaceType; } }

        /// <summary>
        /// Falls back to PATTERN_VIOLENCE when no AI data is held, for example before Load or after
        /// Save.
        /// </summary>
        public PATTERN_TYPE PatternType { get { return m_rAIData != null ? m_rAIData.PatternType : PATTERN_TYPE.PATTERN_VIOLENCE; } }
        public CAIData AIData { get { return m_rAIData; } }

        /// <summary>
        /// Kept apart from the table AI data. It starts as AI_NONE and changes only through the
        /// AIType setter.
        /// </summary>
        private AI_TYPE m_eAIType = AI_TYPE.AI_NONE;

        public AI_TYPE AIType { get { return m_eAIType; } set { m_eAIType = value; } }

        public float SearchRange { get { return m_rMobData.SearchRange; } }

        private CPoint3d m_pt3dRespawn = null;
        public CPoint3d RespawnPoint
        {
            // Both the getter and the setter assert non-null, so a respawn point must be assigned
            // before it is read.
            get { CDebugRule.Assert(m_pt3dRespawn != null); return m_pt3dRespawn; }
            set { CDebugRule.Assert(value != null); m_pt3dRespawn = value; }
        }        

        public override string ToString()
        {
            return string.Format("{0} : {1}, {2}, {3}, {4}", KindIndex, Name, RaceType, RankType, PatternType);
        }

        public override bool Load(ISimulationStream rStream)
        {
            #region Base Process
            // The base actor data and the enemy inventory are read from the same stream before the
            // mob-specific fields. Any failure returns false at once and leaves the later steps
            // undone.
            if (!base.Load(rStream))
                return CDebugRule.ErrorReturn<bool>(false);

            if (!EnemyInventory.Load(rStream))
                return CDebugRule.ErrorReturn<bool>(false);
            #endregion


            CMobStream rMobStream = rStream as CMobStream;
            CDebugRule.Assert(rMobStream != null);

            #region Kind and Name
            // KindIndex must be set first, because every table lookup below is keyed by it.
            KindIndex = rMobStream.idxKind;

            CActorTextTable actorTextTable = null;
            if (!ShareComponent.LookupTable<CActorTextTable>(TABLE_TYPE.ACTOR_TEXT, ref actorTextTable))
                return CDebugRule.ErrorReturn<bool>(false);

            CActorText actorText = null;
            if (!actorTextTable.LookupData(KindIndex, ref actorText))
                return CDebugRule.ErrorReturn<bool>(false);

            Name = actorText.Name;
            #endregion

            #region Mob Lookup
            CMobDataTable mobDataTable = null;
            if (!ShareComponent.LookupTable<CMobDataTable>(TABLE_TYPE.MOB_DATA, ref mobDataTable))
                return CDebugRule.ErrorReturn<bool>(false);

            if (!mobDataTable.LookupData(KindIndex, ref m_rMobData))
                return CDebugRule.ErrorReturn<bool>(false);
            #endregion

            #region Shape
            // Built only after m_rMobData is resolved, since radius, height, weapon range and the
            // two scale infos all come from it.
            Shape = new CShapeProxy(m_rMobData.ShapeRadius, m_rMobData.ShapeHeight, m_rMobData.WeaponRange, m_rMobData.SnapshotScaleInfo, m_rMobData.AniSpeedScaleInfo);
            #endregion

            #region AI Lookup
            CAIDataTable aiDataTable = null;
            if (!ShareComponent.LookupTable<CAIDataTable>(TABLE_TYPE.AI_DATA, ref aiDataTable))
                return CDebugRule.ErrorReturn<bool>(false);

            if (!aiDataTable.LookupData(KindIndex, ref m_rAIData))
                return CDebugRule.ErrorReturn<bool>(false);
            #endregion

            #region Skill Lookup
            CSkillBagTable skillBagTable = null;
            if (!ShareComponent.LookupTable<CSkillBagTable>(TABLE_TYPE.SKILL_BAG, ref skillBagTable))
                return CDebugRule.ErrorReturn<bool>(false);

            // Each bundle in this kind's skill bag becomes one CClientSkill. A failure partway
            // returns false, and the skills already added stay in SkillInventory.
            CSkillBundleIterator iter = skillBagTable.Iterator(KindIndex);
            foreach (CSkillBundle ski in iter.SkillList)
            {
                #region Identity
                // The level is cast to ushort for the identity, while the stream below keeps the
                // bundle's level unchanged.
                CSimulationIdentity skillIdentity = 
                    SimulationComponent.ObjectFactory.GenerateIdentity(SOB_TYPE.SKILL, ski.SkillIndex, (ushort) ski.Level);
                CDebugRule.Assert(skillIdentity != null);
                #endregion

                #region Stream
                CSkillStream skillStream = new CSkillStream();
                CDebugRule.Assert(skillStream != null);

                skillStream.idxSkill = ski.SkillIndex;
                skillStream.uLevel = ski.Level;
                #endregion

                #region Skill
                CClientSkill skill = SimulationComponent.ObjectFactory.CreateObject(skillIdentity) as CClientSkill;
                CDebugRule.Assert(skill != null);

                if (!skill.Load(skillStream))
                    return CDebugRule.ErrorReturn<bool>(false);

                #endregion

                // Adding to SkillInventory is what later lets SelectSkill find the skill by index
                // and level.
                if (!SkillInventory.AddContent(skill))
                    return CDebugRule.ErrorReturn<bool>(false);
            }
            #endregion

            return true;
        }

        public override void Save()
        {
            // The table references are dropped first, then the inventory and the base are saved,
            // the reverse of Load's order. After this, properties that read m_rMobData are
            // unusable until the next Load.
            m_rMobData = null;
            m_rAIData = null;

            EnemyInventory.Save();
            base.Save();
        }

        public override bool Spawn()
        {
            return base.Spawn();
        }

        public override bool Publish()
        {
            return base.Publish();
        }

        /// <summary>
        /// The skill bag draws a CSkillUse from current and maximum HP. The first skill in
        /// SkillInventory with that index and level is returned through rRandom. A missing bag or a
        /// failed draw returns plain false rather than an error return. rRandom is left unchanged
        /// whenever the method returns false.
        /// </summary>
        public bool SelectSkill(ref CClientSkill rRandom)
        {
            CSkillBagTable rSkillBagTable = null;
            if (!ShareComponent.LookupTable<CSkillBagTable>(TABLE_TYPE.SKILL_BAG, ref rSkillBagTable))
                return CDebugRule.ErrorReturn<bool>(false);

            CSkillBag rSkillBag = null;
            if (!rSkillBagTable.LookupData(KindIndex, ref rSkillBag))
                return false;

            CSkillUse rSkillUse = null;
            if (!rSkillBag.GenerateRandom(Hp.Current, Hp.Maximum, ref rSkillUse))
                return false;

            CSkillIterator skillIter = SkillInventory.Iterator(rSkillUse.SkillIndex, rSkillUse.Level);
            // Returns on the first match. If Load added no skill with the drawn index and level,
            // control falls through to false.
            foreach (CClientSkill skill in skillIter.SkillList)
            {
                rRandom = skill;
                return true;
            }

            return false;
        }        

        /// <summary>
        /// Both default-skill values come straight from mob data, so they need a completed Load.
        /// </summary>
        public override int GetDefaultSkillILevel()
        {
            return m_rMobData.DefaultSkillLevel;
        }

        public override uint GetDefaultSkill()
        {
            return m_rMobData.DefaultSkill;
        }
    }
}
