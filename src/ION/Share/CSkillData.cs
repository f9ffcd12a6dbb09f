using UnityEngine;
using System;

using ION.Rule;

namespace ION.Share
{
    /// <summary>
    /// 스킬의 데이터 부분만들 가지고 온다.
    /// </summary>
    public class CSkillData
    {
        // 멤버 변수
        private SKILL_SORT_TYPE m_eSortType;			// 스킬의 종류
        private SKILL_SHAPE_TYPE m_eShapeType;			// 스킬의 유효 타겟 검사 시 범위 형태

        /// <summary>
        /// Holds an index, separate from CoolTime, which stores a duration.
        /// </summary>
        private UInt32 m_idxCooltime;
        private float m_fDelayTime;			// 스킬 딜레이 타임. 실제 스킬 사용을 위해 예약된 시간 (이펙트 처리)
        private float m_fPeriodTime;			// 일정 시간마다 효과가 발동 하는 간격
        private float m_fCastingTime;		// 스킬 캐스팅 타임. (한 번 스킬 발동 시 유효)
        private float m_fCoolTime;			// 스킬 쿨 타임.
        private int m_uCostMp;			// 스킬 사용 시 소모 MP
        
        private int m_nAttackCount;				// 공격 스킬 일경우 공격 횟수
        private int m_nApplyCount;				// 효과 횟수
        private float m_fApplyRadius;			// 효과 적용 스킬일 경우 적용 대상 반경
        private UInt32 m_BulletIndex;			// 을 나가는 목표로 목표(유도탄), bullet의 index 발사체 유도 스킬일 경우 적용하는 bullet의 index

        private SKILL_PROPERTY m_SkillProperty;	// 스킬 효과 및 기타 발동
        private TENDENCY_TYPE m_TendencyType;	// AI의 성향에 의한 스킬을 구사한다.

        /// <summary>
        /// Stored as an int flag; per the field comment, 1 means auto-select self.
        /// </summary>
        private int m_nAutoSelfSelect;			// 스킬 사용시 자기 자신 자동 선택(1:자동선택) 

        private UInt32 m_uIconIndex;

        public CSkillData()
        {
        }

        //-----------------------------------------------------------------------
        // 인터페이스
        //-----------------------------------------------------------------------
        public TENDENCY_TYPE TendencyType
        {
            set { m_TendencyType = value; }
            get { return m_TendencyType; }
        }
        public SKILL_PROPERTY SkillProperty
        {
            set { m_SkillProperty = value; }
            get { return m_SkillProperty; }
        }
        public int AutoSelfSelect
        {
            set { m_nAutoSelfSelect = value; }
            get { return m_nAutoSelfSelect; }
        }
        public SKILL_SORT_TYPE SortType
        {
            set { m_eSortType = value; }
            get { return m_eSortType; }
        }
        public SKILL_SHAPE_TYPE ShapeType
        {
            set { m_eShapeType = value; }
            get { return m_eShapeType; }
        }
        //-----------------------------------------------------------------------
        public UInt32 CooltimeIndex
        {
            set { m_idxCooltime = value; }
            get { return m_idxCooltime; }
        }
        public float DelayTime
        {
            set { m_fDelayTime = value; }
            get { return m_fDelayTime; }
        }
        public float PeriodTime
        {
            set { m_fPeriodTime = value; }
            get { return m_fPeriodTime; }
        }
        public float CastingTime
        {
            set { m_fCastingTime = value; }
            get { return m_fCastingTime; }
        }
        public float CoolTime
        {
            set { m_fCoolTime = value; }
            get { return m_fCoolTime; }
        }
        public int CostMp
        {
            set { m_uCostMp = value; }
            get { return m_uCostMp; }
        }
        //-----------------------------------------------------------------------
        public int AttackCount
        {
            set { m_nAttackCount = value; }
            get { return m_nAttackCount; }
        }
        public int ApplyCount
        {
            set { m_nApplyCount = value; }
            get { return m_nApplyCount; }
        }
        public float ApplyRadius
        {
            set { m_fApplyRadius = value; }
            get { return m_fApplyRadius; }
        }
        public UInt32 BulletIndex
        {
            set { m_BulletIndex = value; }
            get { return m_BulletIndex; }
        }
        public UInt32 IconIndex
        {
            set { m_uIconIndex = value; }
            get { return m_uIconIndex; }
        }
    }
}
