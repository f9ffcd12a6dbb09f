/*
 * Stores the units owned by a land and keeps, in m_mapGroup, a count per item index of the units
 * that have been counted in. AddUnit counts units added in the complete, run or upgrade state,
 * UpdateUnit counts a unit when its pending reward is consumed, and DeleteUnit uncounts a unit
 * before removing it. The Calc methods total a stat for one kind across mastery-role units only.
 * Save detaches every work that observes a unit from the owning land's work inventory and clears
 * the group counts before the base save. ChargeUnit, ProcessUnit and AccelerateUnit advance unit
 * timers.
 */
using System;
using System.Collections.Generic;
using ION.Engine;
using ION.Rule;
using ION.Share;

namespace ION.Simulation
{
    /// <summary>
    /// 유닛 저장소
    /// </summary>
    public class CClientUnitInventory : CClientSimulationInventory
    {
        /// <summary>
        /// 생성자
        /// </summary>
        public CClientUnitInventory(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent)
            : base(rObjectIdentity, rSimulationComponent)
        {
            // The identity's object type must be SOT_UNIT_INVENTORY.
            CDebugRule.Assert(rObjectIdentity.Object == (uint)SIMULATION_OBJECT_TYPE.SOT_UNIT_INVENTORY);
        }

        /// <summary>
        /// 공격력을 계산한다.
        /// </summary>
        public float CalcAPM(uint idxKind)
        {
            float fResult = 0.0f;

            foreach (CClientUnit kUnit in this.IterateContent())
            {
                // Only URT_MASTERY units contribute. For example, two mastery units returning 1.5
                // and 2.0 give 3.5, and units of any other role add nothing.
                if (kUnit.RoleType != UNIT_ROLE_TYPE.URT_MASTERY)
                {
                    continue;
                }

                // idxKind is passed straight through to the unit, which decides what it selects.
                fResult += kUnit.CalcAPM(idxKind);
            }

            return fResult;
        }

        /// <summary>
        /// 지력을 계산한다.
        /// </summary>
        public float CalcMPM(uint idxKind)
        {
            float fResult = 0.0f;

            foreach (CClientUnit kUnit in this.IterateContent())
            {
                // The same mastery-only filter applies to every Calc method in this class.
                if (kUnit.RoleType != UNIT_ROLE_TYPE.URT_MASTERY)
                {
                    continue;
                }

                fResult += kUnit.CalcMPM(idxKind);
            }

            return fResult;
        }

        /// <summary>
        /// 방어력을 계산한다.
        /// </summary>
        public float CalcDPM(uint idxKind)
        {
            float fResult = 0.0f;

            foreach (CClientUnit kUnit in this.IterateContent())
            {
                // Units of other roles are skipped, so an inventory with no mastery unit returns
                // 0.
                if (kUnit.RoleType != UNIT_ROLE_TYPE.URT_MASTERY)
                {
                    continue;
                }

                fResult += kUnit.CalcDPM(idxKind);
            }

            return fResult;
        }

        /// <summary>
        /// 체력을 계산한다.
        /// </summary>
        public float CalcHM(uint idxKind)
        {
            float fResult = 0.0f;

            foreach (CClientUnit kUnit in this.IterateContent())
            {
                // The result is the sum of CalcHM(idxKind) over mastery units.
                if (kUnit.RoleType != UNIT_ROLE_TYPE.URT_MASTERY)
                {
                    continue;
                }

                fResult += kUnit.CalcHM(idxKind);
            }

            return fResult;
        }

        /// <summary>
        /// 물리 저항을 계산한다.
        /// </summary>
        public float CalcARM(uint idxKind)
        {
            float fResult = 0.0f;

            foreach (CClientUnit kUnit in this.IterateContent())
            {
                // The result is the sum of CalcARM(idxKind) over mastery units.
                if (kUnit.RoleType != UNIT_ROLE_TYPE.URT_MASTERY)
                {
                    continue;
                }

                fResult += kUnit.CalcARM(idxKind);
            }

            return fResult;
        }

        /// <summary>
        /// 마법 저항을 계산한다.
        /// </summary>
        public float CalcERM(uint idxKind)
        {
            float fResult = 0.0f;

            foreach (CClientUnit kUnit in this.IterateContent())
            {
                // The result is the sum of CalcERM(idxKind) over mastery units.
                if (kUnit.RoleType != UNIT_ROLE_TYPE.URT_MASTERY)
                {
                    continue;
                }

                fResult += kUnit.CalcERM(idxKind);
            }

            return fResult;
        }

        /// <summary>
        /// 치명 저항을 계산한다.
        /// </summary>
        public float CalcCRM(uint idxKind)
        {
            float fResult = 0.0f;

            foreach (CClientUnit kUnit in this.IterateContent())
            {
                // The result is the sum of CalcCRM(idxKind) over mastery units.
                if (kUnit.RoleType != UNIT_ROLE_TYPE.URT_MASTERY)
                {
                    continue;
                }

                fResult += kUnit.CalcCRM(idxKind);
            }

            return fResult;
        }

        /// <summary>
        /// 수치를 계산한다.
        /// </summary>
        public float CalcIRM(uint idxKind)
        {
            float fResult = 0.0f;

            foreach (CClientUnit kUnit in this.IterateContent())
            {
                // The result is the sum of CalcIRM(idxKind) over mastery units.
                if (kUnit.RoleType != UNIT_ROLE_TYPE.URT_MASTERY)
                {
                    continue;
                }

                fResult += kUnit.CalcIRM(idxKind);
            }

            return fResult;
        }

        /// <summary>
        /// 수치를 계산한다.
        /// </summary>
        public float CalcFRM(uint idxKind)
        {
            float fResult = 0.0f;

            foreach (CClientUnit kUnit in this.IterateContent())
            {
                // The result is the sum of CalcFRM(idxKind) over mastery units.
                if (kUnit.RoleType != UNIT_ROLE_TYPE.URT_MASTERY)
                {
                    continue;
                }

                fResult += kUnit.CalcFRM(idxKind);
            }

            return fResult;
        }

        /// <summary>
        /// 수치를 계산한다.
        /// </summary>
        public float CalcMRM(uint idxKind)
        {
            float fResult = 0.0f;

            foreach (CClientUnit kUnit in this.IterateContent())
            {
                // The result is the sum of CalcMRM(idxKind) over mastery units.
                if (kUnit.RoleType != UNIT_ROLE_TYPE.URT_MASTERY)
                {
                    continue;
                }

                fResult += kUnit.CalcMRM(idxKind);
            }

            return fResult;
        }

        /// <summary>
        /// 수치를 계산한다.
        /// </summary>
        public float CalcBM(uint idxKind)
        {
            float fResult = 0.0f;

            foreach (CClientUnit kUnit in this.IterateContent())
            {
                // The result is the sum of CalcBM(idxKind) over mastery units.
                if (kUnit.RoleType != UNIT_ROLE_TYPE.URT_MASTERY)
                {
                    continue;
                }

                fResult += kUnit.CalcBM(idxKind);
            }

            return fResult;
        }

        /// <summary>
        /// 수치를 계산한다.
        /// </summary>
        public float CalcSDM(uint idxKind)
        {
            float fResult = 0.0f;

            foreach (CClientUnit kUnit in this.IterateContent())
            {
                // The result is the sum of CalcSDM(idxKind) over mastery units.
                if (kUnit.RoleType != UNIT_ROLE_TYPE.URT_MASTERY)
                {
                    continue;
                }

                fResult += kUnit.CalcSDM(idxKind);
            }

            return fResult;
        }

        /// <summary>
        /// 수치를 계산한다.
        /// </summary>
        public float CalcOSM(uint idxKind)
        {
            float fResult = 0.0f;

            foreach (CClientUnit kUnit in this.IterateContent())
            {
                // The result is the sum of CalcOSM(idxKind) over mastery units.
                if (kUnit.RoleType != UNIT_ROLE_TYPE.URT_MASTERY)
                {
                    continue;
                }

                fResult += kUnit.CalcOSM(idxKind);
            }

            return fResult;
        }

        /// <summary>
        /// 수치를 계산한다.
        /// </summary>
        public float CalcASM(uint idxKind)
        {
            float fResult = 0.0f;

            foreach (CClientUnit kUnit in this.IterateContent())
            {
                // The result is the sum of CalcASM(idxKind) over mastery units.
                if (kUnit.RoleType != UNIT_ROLE_TYPE.URT_MASTERY)
                {
                    continue;
                }

                fResult += kUnit.CalcASM(idxKind);
            }

            return fResult;
        }
        
        // Group 저장소
        protected Dictionary<uint, int>        m_mapGroup  = new Dictionary<uint, int>();    
        /// <summary>
        /// Returns the live dictionary, not a copy. A key is an item index and its value is the
        /// number of counted units of that item; a missing key means none.
        /// </summary>
        public    Dictionary<uint, int>        Group
        { 
            get 
            { 
                return m_mapGroup; 
            } 
        }

        // 그룹을 증가시킨다.
        protected bool IncreaseGroup(uint idxItem)
        {
            // An existing key is incremented and a new key starts at 1, so this method always
            // returns true.
            if (this.IsExistGroup(idxItem))
            {
                // 검사
                int iCount = m_mapGroup[idxItem];
                
                // 갱신
                m_mapGroup[idxItem] = iCount + 1;

                return true;
            }

            m_mapGroup.Add(idxItem, 1);
            
            return true;
        }

        // 그룹을 감소시킨다.
        protected bool DecreaseGroup(uint idxItem)
        {
            if (this.IsExistGroup(idxItem) == false)
            {
                // Decreasing an item that has no entry is an error that returns false and leaves
                // the map unchanged.
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CDebugRule.Log(LOG_TYPE.DEBUG, "DecreaseGroup ITEM : " + idxItem + " Count : " + m_mapGroup[idxItem]);

            // 검사
            int iCount = m_mapGroup[idxItem];
            // A stored count of zero or less is rejected without being changed.
            if (iCount <= 0)
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // 1 개보다 많다면
            if ((iCount -= 1) > 0)
            {
                // 검사
                m_mapGroup[idxItem] = iCount;

                return true;
            }

            // A count of 1 drops to 0, so the key is removed instead of holding zero. A count of 3
            // becomes 2 and stays.
            m_mapGroup.Remove(idxItem);

            return true;
        }

        // 그룹을 제거한다.
        protected void RemoveGroup()
        {
            // Empties every count at once; Save calls this before the base save.
            m_mapGroup.Clear();
        }

        // 그룹을 검사한다.
        public bool LookupGroup(uint idxItem, ref int rNumber)
        {
            if (this.IsExistGroup(idxItem) == false)
            {
                return false;
            }

            // rNumber is written only on success. For a missing key it keeps the caller's value
            // and false is returned.
            rNumber = m_mapGroup[idxItem];

            return true;
        }

        // 그룹 여부를 검사한다.
        protected bool IsExistGroup(uint idxItem)
        {
            return m_mapGroup.ContainsKey(idxItem);
        }

        /// <summary>
        /// 유닛을 탐색한다.
        /// </summary>
        public CUnitIterator Iterator(UNIT_SORT_TYPE eSortType)
        {
            // Each iterator is built from the current content and filters it once.
            return new CUnitIterator(base.IterateContent(), eSortType);
        }

        // 유닛을 탐색한다.
        public CUnitIterator Iterator(UNIT_ROLE_TYPE eRoleType)
        {
            return new CUnitIterator(base.IterateContent(), eRoleType);
        }

        /// <summary>
        /// 유닛을 탐색한다.
        /// </summary>
        public CUnitIterator Iterator(UNIT_ROLE_TYPE eRoleType, bool bLimit)
        {
            return new CUnitIterator(base.IterateContent(), eRoleType, bLimit);
        }

        /// <summary>
        /// 정보를 불러온다.
        /// </summary>
        public override bool Load(ISimulationStream rStream)
        {
            // Adds nothing beyond the base load.
            return base.Load(rStream);
        }

        /// <summary>
        /// 정보를 내보낸다.
        /// </summary>
        public override void Save()
        {
            CClientLand pOwner = null;
            // The owner land must exist. Otherwise Save returns without detaching works, clearing
            // groups or calling base.Save.
            if (SimulationComponent.LandManager.LookupLand<CClientLand>(Owner, ref pOwner) == false)
            {
                CDebugRule.Error();
                return;
            }

            // 작업 감시 해제
            foreach (CClientUnit kUnit in base.IterateContent())
            {
                // Each work that observes a unit is deleted from the land's work inventory by its
                // Self identity. The first failed delete aborts the whole save.
                foreach (CClientWork kWork in kUnit.IterateObserver())
                {
                    if (pOwner.WorkInventory.DeleteContent(kWork.Self) == false)
                    {
                        CDebugRule.Error();
                        return;
                    }
                }
            }

            // 그룹을 제거한다.
            this.RemoveGroup();

            // The base save runs last, after works are detached and the group map is emptied.
            base.Save();
        }

        // 유닛을 추가한다.
        public bool AddUnit(CClientUnit rUnit, UNIT_STATE_TYPE eStateType)
        {
            // The unit is stored first. If storing fails, nothing is counted.
            if (this.AddContent(rUnit) == false)
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // Units added in the complete, run or upgrade state are counted in Group. Units added
            // while building are stored but counted only when their build reward comes
            // (UpdateUnit).
            switch (eStateType)
            {
                case UNIT_STATE_TYPE.UST_COMPLETE:
                case UNIT_STATE_TYPE.UST_RUN:
                case UNIT_STATE_TYPE.UST_UPGRADE:
                    uint idxItem = rUnit.ItemIndex;
                    // Returns IncreaseGroup's result, which is always true.
                    return this.IncreaseGroup(idxItem);
            }

            // Other states are stored without counting.
            return true;
        }

        // 유닛을 탈퇴시킨다.
        public bool DeleteUnit(CSimulationIdentity rUnitIdentity)
        {
            CClientUnit pUnit = null;
            // An unknown unit identity throws CSimulationException with code 1 instead of
            // returning false.
            if (this.LookupContent<CClientUnit>(rUnitIdentity, out pUnit) == false)
            {
                throw new CSimulationException("CClientUnitInventory::DeleteUnit", 1);
            }

            uint idxItem = pUnit.ItemIndex;
            // The group is decreased before the unit is removed, so a failed decrease throws code
            // 2 and leaves the unit stored.
            if (this.DecreaseGroup(idxItem) == false)
            {
                throw new CSimulationException("CClientUnitInventory::DeleteUnit", 2);
            }

            return this.DeleteContent(rUnitIdentity);
        }

        // 유닛을 갱신한다.
        public bool UpdateUnit(CShareTimer rTimer, CClientUnit rUnit, UNIT_STATE_TYPE eStateType, int uCountdown)
        {
            CDebugRule.Assert(rTimer != null);

            // 조건 검사
            if (rUnit.StateType != UNIT_STATE_TYPE.UST_COMPLETE)
            {
                // Only a unit currently in UST_COMPLETE can be updated; any other state returns
                // false before anything changes.
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // 상태가 변경되었다면
            if (rUnit.StateType != eStateType && SimulationComponent.OnUpdateUnit_ChangeState != null)
            {
                // The callback runs before Charge, with the unit's current state as the old value
                // and eStateType as the new one.
                SimulationComponent.OnUpdateUnit_ChangeState(rUnit, rUnit.StateType, eStateType);
            }

            // 유닛 충전
            rUnit.Charge(rTimer, eStateType, uCountdown);

            // Only a unit with a pending build reward was stored uncounted; an upgraded unit is
            // counted already.
            bool bCount = rUnit.IsReward;

            // 선물 상태 초기화
            rUnit.IsReward = false;

            if (bCount == false)
            {
                return true;
            }

            uint idxItem = rUnit.ItemIndex;
            // For example, a reward-pending unit of item 7 raises Group[7] from 2 to 3, or creates
            // it at 1.
            return this.IncreaseGroup(idxItem);
        }

        // 유닛을 충전한다.
        public bool ChargeUnit(CShareTimer rTimer, CClientUnit rUnit, UNIT_STATE_TYPE eStateType, int uCountdown)
        {
            CDebugRule.Assert(rTimer != null);
            
            // 조건 검사
            if (rUnit.StateType != UNIT_STATE_TYPE.UST_RUN)
            {
                // Charging requires the unit to be in UST_RUN. Any other state returns false
                // without charging.
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // 유닛 충전
            rUnit.Charge(rTimer, eStateType, uCountdown);

            return true;
        }

        // 유닛을 진행시킨다.
        public bool ProcessUnit(CShareTimer rTimer)
        {
            CDebugRule.Assert(rTimer != null);

            // An empty inventory returns true without iterating.
            if (this.IsEmptyContent() == false)
            {
                foreach (CClientUnit kUnit in this.IterateContent())
                {
                    // The first unit whose Update fails stops the pass, and the units already
                    // updated keep their changes.
                    if (kUnit.Update(rTimer, true) == false)
                    {
                        return CDebugRule.ErrorReturn<bool>(false);
                    }
                }
            }

            return true;
        }

        // 유닛을 가속시킨다.
        public bool AccelerateUnit(CSimulationIdentity rUnitIdentity, int uCountdown)
        {
            CClientUnit pUnit = null;
            if (this.LookupContent<CClientUnit>(rUnitIdentity, out pUnit) == false)
            {
                // An unknown identity returns false here, unlike DeleteUnit, which throws.
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // uCountdown goes straight to the unit; this method does not check its range.
            pUnit.Accelerate(uCountdown);

            return true;
        }

        // 유닛 갯수를 계산한다.
        public int UnitNumber(uint idxItem)
        {
            // Counts stored units of an item regardless of state, so the result can exceed the
            // Group count when some units were stored uncounted. For example, two counted units
            // and one stored while building give 3 here and 2 in Group.
            int iCount = 0;

            foreach (CClientUnit kUnit in this.IterateContent())
            {
                if (idxItem != kUnit.ItemIndex)
                {
                    continue;
                }

                iCount += 1;
            }

            return iCount;
        }
    }
}
