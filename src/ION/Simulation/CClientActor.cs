/*
 * Holds the client-side state of a simulation actor (inventories, location, speed, shape, parent
 * cell, level and point values) and runs its lifecycle. The three inventories must be assigned
 * through their properties before Load, which loads the base object and then the skill, cooltime
 * and dynashot inventories from one stream. Save clears the proxy references and saves the
 * inventories in the reverse order. Spawn and Publish each succeed only once, and Publish also
 * registers the actor with the simulation component's area when one exists. Subclasses supply
 * figure, gender and offense type and may override the default skill values.
 */
using ION.Rule;
using ION.Math;
using ION.Share;

namespace ION.Simulation
{
    /// <summary>
    /// 클라이언트 엑터 클래스
    /// </summary>
    public abstract class CClientActor : CSimulationPerformer
    {
        // 인벤토리
        private CClientSkillInventory m_rSkillInventory = null;
        private CClientCooltimeInventory m_rCooltimeInventory = null;
        private CClientDynashotInventory m_rDynashotInventory = null;
        // 방향
        private CLocationProxy m_rLocation = new CLocationProxy(default(POINT_3D<float>), default(POINT_3D<float>), 0f);
        // 속도
        private CSpeedProxy m_rSpeed = null;
        // 충돌
        private CShapeProxy m_rShape = null;
        // 부모 셀
        private CSimulationIdentity m_rCellIdentity = null;
        // 형태
        private uint m_idxKind = 0;

        // 상태
        private CONDITION_TYPE m_eConditionType;
        // 명칭
        private string m_strName = string.Empty;
        // 레벨
        private int m_uLevel = 1;
        // 경험치
        private CPointProxy m_rXp = null;
        // 체력
        private CPointProxy m_rHp = null;
        // 마나
        private CPointProxy m_rMp = null;

        /// <summary>
        /// Team index starts at 0 until a caller assigns one.
        /// </summary>
        private int m_idxTeam = 0;

        /// <summary>
        /// Fixed at construction and never reassigned here; Publish uses it to reach the current
        /// area.
        /// </summary>
        private CClientSimulationComponent m_rSimulationComponent = null;

        //----------------------
        //---> 캐싱 프로퍼티
        //----------------------
        // 외형 인덱스
        public abstract uint FigureIndex { get; }
        // 성별
        public abstract GENDER_TYPE GenderType { get; }
        // 공격 타입
        public abstract OFFENSE_TYPE OffenseType { get; }
        // 스킬 인벤토리
        public CClientSkillInventory SkillInventory
        {
            get { return m_rSkillInventory;}
            set
            {
                m_rSkillInventory = value;
                // Ownership is set right after assignment so the inventory points back to this
                // actor; assigning null throws here, because Owner is set on the new value.
                m_rSkillInventory.Owner = Self;
            }
        }
        // 쿨타임 인벤토리
        public CClientCooltimeInventory CooltimeInventory
        {
            get { return m_rCooltimeInventory; }
            set
            {
                m_rCooltimeInventory = value;
                // Same ownership rule as SkillInventory: the new inventory's Owner becomes this
                // actor.
                m_rCooltimeInventory.Owner = Self;
            }
        }
        // 다이나샷 인벤토리
        public CClientDynashotInventory DynashotInventory
        {
            get { return m_rDynashotInventory; }
            set
            {
                m_rDynashotInventory = value;
                // Same ownership rule: a null value throws when Owner is set.
                m_rDynashotInventory.Owner = Self;
            }
        }
        // 속도
        public CSpeedProxy Speed { get { return m_rSpeed; } set { m_rSpeed = value; } }
        // 충돌
        public CShapeProxy Shape { get { return m_rShape; } set { m_rShape = value; } }
        // 방향
        public CLocationProxy Location { get { return m_rLocation; } set { m_rLocation = value; } }
        // 명칭
        public string Name { get { return m_strName; } set { m_strName = value; } }
        // 종류
        public uint KindIndex { get { return m_idxKind; } protected set { m_idxKind = value; } }
        // 부모 셀
        public CSimulationIdentity CellIdentity { get { return m_rCellIdentity; } set { m_rCellIdentity = value; } }
        // 상태
        public CONDITION_TYPE ConditionType { get { return m_eConditionType; } set { m_eConditionType = value; } }
        // 레벨
        public int Level { get { return m_uLevel; } set { m_uLevel = value; } }
        // 경험치
        public CPointProxy Xp { get { return m_rXp; } set { m_rXp = value; } }
        // 체력
        public CPointProxy Hp { get { return m_rHp; } set { m_rHp = value; } }
        // 마나
        public CPointProxy Mp { get { return m_rMp; } set { m_rMp = value; } }

        public int TeamIndex { get { return m_idxTeam; } set { m_idxTeam = value; } }

        /// <summary>
        /// Returns the shared singleton instance, so every actor sees the same share component.
        /// </summary>
        protected ION.Share.CClientShareComponent ShareComponent { get { return ION.Share.CClientShareComponent.Instance; } }

        protected CClientSimulationComponent SimulationComponent { get { return m_rSimulationComponent; } }

        //----------------------
        //---> 생성자
        //----------------------
        public CClientActor(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent)
            : base(rObjectIdentity)
        {
            // The component is a required argument; Publish dereferences it without a further
            // check.
            m_rSimulationComponent = rSimulationComponent;
            CDebugRule.Assert(m_rSimulationComponent != null);
        }

        //----------------------
        //---> 행동 매소드
        //----------------------
        // 로드
        public override bool Load(ISimulationStream rStream)
        {
        	// 부모 데이터 로드
            if(!base.Load(rStream))
                return CDebugRule.ErrorReturn(false);
			
            // 멤버 데이터 로드
            if(!SkillInventory.Load(rStream))
                return CDebugRule.ErrorReturn(false);

            // Each step runs only if the previous one succeeded, so a failure leaves the later
            // inventories unloaded and returns through CDebugRule.ErrorReturn.
            if(!CooltimeInventory.Load(rStream))
                return CDebugRule.ErrorReturn(false);

            if(!DynashotInventory.Load(rStream))
                return CDebugRule.ErrorReturn(false);

            // Reached only when the base and all three inventories loaded.
            return true;
        }
        // 소멸
        public override void Save()
        {
			// After Save, Speed, Shape and Location return null until new proxies are assigned.
			m_rSpeed = null;
            m_rShape = null;
            m_rLocation = null;

            // Inventories are saved in the reverse of their Load order.
            DynashotInventory.Save();
            CooltimeInventory.Save();
            SkillInventory.Save();

            // The base object is saved last, after this actor's own members.
            base.Save();
        }
        // 소환
        public override bool Spawn()
        {
            // A second Spawn is rejected and leaves IsSpawn unchanged.
            if(IsSpawn)
                return CDebugRule.ErrorReturn(false);

            IsSpawn = true;

            return true;
        }
        // 발행
        public override bool Publish()
        {
            if(IsPublish)
                return CDebugRule.ErrorReturn(false);

            // The && short-circuits: with no area, registration is skipped and Publish still
            // succeeds.
            if(SimulationComponent.IsExistArea() &&
                !SimulationComponent.Area.AddSubscriber(Self))
                return CDebugRule.ErrorReturn(false);

            // Set only after registration succeeded, so a failed Publish leaves IsPublish false
            // and can be tried again.
            IsPublish = true;

            return true;
        }
        //----------------------
        //---> 가상 매소드
        //----------------------
        // 디폴트 스킬 레벨 가져오기
        public virtual int GetDefaultSkillILevel()
        {
            // Base actors report skill level 0; subclasses override this to supply a real value.
            return 0;
        }
        // 디폴트 스킬 인덱스 가져오기
        public virtual uint GetDefaultSkill()
        {
            return 0;
        }
    }
}
