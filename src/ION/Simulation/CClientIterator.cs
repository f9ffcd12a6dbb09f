/*
 * Builds filtered snapshots of simulation objects. Each class takes a sequence of
 * CSimulationObject, casts every element to its own client type in the foreach, keeps the elements
 * that pass its filter, and exposes the resulting list and its count. Filtering happens once, in
 * the constructor, into a new list, so later changes to the source are not seen. The cooltime
 * filter and the unit-item filter first fetch a data table from the shared CClientShareComponent
 * instance, and they stop early through CDebugRule if that lookup fails. An element of any other
 * type makes the foreach cast throw InvalidCastException.
 */
using System.Collections.Generic;
using ION.Rule;
using ION.Share;

namespace ION.Simulation
{
    /// <summary>
    /// 아바타 탐색자
    /// </summary>
    public class CAvatarIterator
    {
        /// <summary>
        /// 생성자
        /// </summary>
        public CAvatarIterator(IEnumerable<CSimulationObject> ltContent)
        {
            // The foreach casts each element to CClientAvatar, so the source must hold only
            // avatars. Nothing is filtered, so the list keeps the source order one to one.
            foreach (CClientAvatar pAvatar in ltContent)
            {
                m_ltAvatar.Add(pAvatar);
            }
        }

        // 아바타 목록
        private List<CClientAvatar> m_ltAvatar = new List<CClientAvatar>();

        /// <summary>
        /// 아바타 목록을 검사한다.
        /// </summary>
        public List<CClientAvatar> AvatarList 
        { 
            get 
            { 
                // Returns the internal list itself, not a copy, so a caller that adds or removes
                // entries also changes Size.
                return m_ltAvatar; 
            } 
        }

        /// <summary>
        /// 아바타 수량
        /// </summary>
        public int Size 
        { 
            get 
            { 
                return m_ltAvatar.Count; 
            } 
        }
    }

    /// <summary>
    /// 재사용 대기 시간 탐색자
    /// </summary>
    public class CCooltimeIterator
    {
        /// <summary>
        /// 생성자
        /// </summary>
        public CCooltimeIterator(IEnumerable<CSimulationObject> ltContent, uint idxSkill)
        {
            // If the skill table or the skill cannot be found, CDebugRule.Error runs and the
            // constructor returns with an empty list.
            CSkillDataTable pSkillTable = null;
            if (ShareComponent.LookupTable<CSkillDataTable>(TABLE_TYPE.SKILL_DATA, ref pSkillTable) == false)
            {
                CDebugRule.Error();
                return;
            }

            CSkillData pSkillData = null;
            if (pSkillTable.LookupData(idxSkill, ref pSkillData) == false)
            {
                CDebugRule.Error();
                return;
            }

            // Cooltimes are matched by the skill's cooltime index, not by the skill index. For
            // example, skill 12 with CooltimeIndex 3 keeps every cooltime whose CooltimeIndex is
            // 3, so skills that share that index select the same entries.
            uint idxCooltime = pSkillData.CooltimeIndex;

            foreach (CClientCooltime pCooltime in ltContent)
            {
                if (idxCooltime != pCooltime.CooltimeIndex)
                {
                    continue;
                }

                m_ltCooltime.Add(pCooltime);
            }
        }

        // 재사용 대기 시간 목록
        private List<CSimulationObject> m_ltCooltime = new List<CSimulationObject>();

        /// <summary>
        /// 재사용 대기 시간 목록을 검사한다.
        /// </summary>
        public List<CSimulationObject> CooltimeList
        {
            get
            {
                // Entries come back typed as CSimulationObject, unlike the other iterators here,
                // and need a cast to CClientCooltime.
                return m_ltCooltime;
            }
        }

        /// <summary>
        /// 재사용 대기 시간 수량
        /// </summary>
        public int Size
        {
            get
            {
                return m_ltCooltime.Count;
            }
        }

        /// <summary>
        /// 공유 요소
        /// </summary>
        protected CClientShareComponent ShareComponent
        {
            get
            {
                // The shared component is resolved on each access. The constructor uses it only
                // for the skill table lookup.
                return CClientShareComponent.Instance;
            }
        }
    }

    /// <summary>
    /// 절친 탐색자
    /// </summary>
    public class CFriendIterator
    {
        /// <summary>
        /// 생성자
        /// </summary>
        public CFriendIterator(IEnumerable<CSimulationObject> ltContent, FRIEND_SORT_TYPE eSortType)
        {
            // Keeps only friends whose SortType equals eSortType, in source order. The cast to
            // CClientFriend throws if the source holds anything else.
            foreach (CClientFriend pFriend in ltContent)
            {
                if (eSortType != pFriend.SortType)
                {
                    continue;
                }

                m_ltFriend.Add(pFriend);
            }
        }

        // 친구 목록
        private List<CClientFriend> m_ltFriend = new List<CClientFriend>();

        /// <summary>
        /// 목록을 검사한다.
        /// </summary>
        public List<CClientFriend> FriendList
        {
            get
            {
                return m_ltFriend;
            }
        }

        /// <summary>
        /// 수량
        /// </summary>
        public int Size
        {
            get
            {
                return m_ltFriend.Count;
            }
        }
    }

    /// <summary>
    /// 목표 탐색자
    /// </summary>
    public class CGoalIterator
    {
        /// <summary>
        /// 생성자
        /// </summary>
        public CGoalIterator(IEnumerable<CSimulationObject> ltContent, GOAL_TYPE eGoalType)
        {
            // Keeps only goals of exactly eGoalType. With no match the list is empty and Size is
            // 0.
            foreach (CClientGoal kGoal in ltContent)
            {
                if (eGoalType != kGoal.GoalType)
                {
                    continue;
                }

                m_ltGoal.Add(kGoal);
            }
        }

        // 목표 목록
        private List<CClientGoal> m_ltGoal = new List<CClientGoal>();

        /// <summary>
        /// 목표 목록을 검사한다.
        /// </summary>
        public List<CClientGoal> GoalList
        {
            get
            {
                return m_ltGoal;
            }
        }

        /// <summary>
        /// 목표 수량
        /// </summary>
        public int Size
        {
            get
            {
                return m_ltGoal.Count;
            }
        }
    }

    /// <summary>
    /// 아이템 탐색자
    /// </summary>
    public class CItemIterator
    {
        /// <summary>
        /// 생성자
        /// </summary>
        public CItemIterator(IEnumerable<CSimulationObject> ltContent)
        {
            // This overload has no filter and copies every item in order.
            foreach (CClientItem pItem in ltContent)
            {
                m_ltItem.Add(pItem);
            }
        }

        /// <summary>
        /// 생성자
        /// </summary>
        public CItemIterator(IEnumerable<CSimulationObject> ltContent, uint idxItem)
        {
            // Every item whose ItemIndex equals idxItem is kept, so repeated copies of one index
            // all appear and Size counts those copies.
            foreach (CClientItem pItem in ltContent)
            {
                if (pItem.ItemIndex != idxItem)
                {
                    continue;
                }

                m_ltItem.Add(pItem);
            }
        }

        /// <summary>
        /// 생성자
        /// </summary>
        public CItemIterator(IEnumerable<CSimulationObject> ltContent, UNIT_ROLE_TYPE eRoleType, bool bLimit)
        {
            CUnitItemTable pUnitItemTable = null;
            if (ShareComponent.LookupTable<CUnitItemTable>(TABLE_TYPE.UNIT_ITEM, ref pUnitItemTable) == false)
            {
                CDebugRule.Error();
                return;
            }

            CUnitItem pUnitItem = null;
            // pUnitItem is reused across iterations. Each successful LookupData overwrites it
            // before RoleType is read.
            foreach (CClientItem pItem in ltContent)
            {
                // Non-unit items are skipped before the table lookup, so only unit items need an
                // entry in the unit item table.
                if (pItem.SortType != ITEM_SORT_TYPE.IST_UNIT)
                {
                    continue;
                }

                // A unit item missing from the table stops construction at this point. The items
                // added before it stay in the list.
                if (pUnitItemTable.LookupData(pItem.ItemIndex, ref pUnitItem) == false)
                {
                    CDebugRule.Error();
                    return;
                }

                // Both conditions must match. For example, with eRoleType URT_MASTERY and bLimit
                // false, a mastery item whose IsLimit is true is skipped.
                if (pUnitItem.RoleType != eRoleType || pItem.IsLimit != bLimit)
                {
                    continue;
                }

                m_ltItem.Add(pItem);
            }
        }

        // 아이템 목록
        private List<CClientItem> m_ltItem = new List<CClientItem>();

        /// <summary>
        /// 아이템 목록을 검사한다.
        /// </summary>
        public List<CClientItem> ItemList
        {
            get
            {
                return m_ltItem;
            }
        }

        /// <summary>
        /// 아이템 수량
        /// </summary>
        public int Size
        {
            get
            {
                return m_ltItem.Count;
            }
        }

        /// <summary>
        /// 공유 요소
        /// </summary>
        protected CClientShareComponent ShareComponent
        {
            get
            {
                return CClientShareComponent.Instance;
            }
        }
    }

    /// <summary>
    /// 프로딜 탐색자
    /// </summary>
    public class CMissionIterator
    {
        /// <summary>
        /// 생성자
        /// </summary>
        public CMissionIterator(IEnumerable<CSimulationObject> ltContent)
        {
            // Copies every mission in source order without filtering.
            foreach (CClientMission kMission in ltContent)
            {
                m_ltMission.Add(kMission);
            }
        }

        // 프로딜 목록
        private List<CClientMission> m_ltMission = new List<CClientMission>();

        /// <summary>
        /// 프로딜 목록을 검사한다.
        /// </summary>
        public List<CClientMission> MissionList
        {
            get
            {
                return m_ltMission;
            }
        }

        /// <summary>
        /// 프로딜 수량
        /// </summary>
        public int Size
        {
            get
            {
                return m_ltMission.Count;
            }
        }
    }

    /// <summary>
    /// 스킬 탐색자
    /// </summary>
    public class CSkillIterator
    {
        /// <summary>
        /// 생성자
        /// </summary>
        public CSkillIterator(IEnumerable<CSimulationObject> ltContent, uint idxSkill, int uLevel)
        {
            foreach (CClientSkill pSkill in ltContent)
            {
                // A skill is kept only when both its index and its level match.
                if (pSkill.SkillIndex != idxSkill || pSkill.Level != uLevel)
                {
                    continue;
                }

                m_ltSkill.Add(pSkill);
                // The break stops at the first match, so the list holds at most one skill and Size
                // is 0 or 1.
                break;
            }
        }

        // 스킬 목록
        private List<CClientSkill> m_ltSkill = new List<CClientSkill>();

        /// <summary>
        /// 스킬 목록을 검사한다.
        /// </summary>
        public List<CClientSkill> SkillList
        {
            get
            {
                return m_ltSkill;
            }
        }

        /// <summary>
        /// 스킬 수량
        /// </summary>
        public int Size
        {
            get
            {
                return m_ltSkill.Count;
            }
        }
    }
}
