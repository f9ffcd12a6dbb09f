/*
 * Stores the works of a land and keeps three parties in step with them: the unit and the avatar a
 * work targets, which take the work as an observer, and the land's mission inventory, which is
 * told when works start, end or are accelerated. RequestWork registers the observers, reports the
 * mission start for the land and, when the work has an avatar, for that avatar, then stores the
 * work. ReceiveWork and CancelWork remove the observers, call Finish and drop the work, and
 * ReceiveWork also reports the mission end for finished works. RequestWork failures throw
 * CSimulationException, while the other public methods return false.
 */
using System;
using ION.Engine;
using ION.Rule;

namespace ION.Simulation
{
    /// <summary>
    /// 작업 저장소
    /// </summary>
    public class CClientWorkInventory : CClientSimulationInventory
    {
        /// <summary>
        /// 생성자
        /// </summary>
        public CClientWorkInventory(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent)
            : base(rObjectIdentity, rSimulationComponent)
        {
            // The identity's object type must be SOT_WORK_INVENTORY.
            CDebugRule.Assert(rObjectIdentity.Object == (uint)SIMULATION_OBJECT_TYPE.SOT_WORK_INVENTORY);
        }

        // 작업을 요청한다.
        public bool RequestWork(CClientWork rWork)
        {
            // 유닛 감시 처리
            if (this.AddUnit(rWork.UnitIdentity, rWork) == false)
            {
                // The steps run in order and each failure throws its own code, 1 to 5. A throw at
                // a later step leaves the observers and mission notifications from earlier steps
                // in place.
                throw new CSimulationException("CClientWorkInventory::RequestWork", 1);
            }

            // 아바타 감시 처리
            if (this.AddAvatar(rWork.AvatarIdentity, rWork) == false)
            {
                throw new CSimulationException("CClientWorkInventory::RequestWork", 2);
            }

            // 소유지 불러오기
            CClientLand pLand = null;
            if (SimulationComponent.LandManager.LookupLand<CClientLand>(this.Owner, ref pLand) == false)
            {
                throw new CSimulationException("CClientWorkInventory::RequestWork", 3);
            }

            // 미션 시작 처리
            uint idxWork = rWork.WorkIndex;
            // The land-wide mission start is reported for every work, before the avatar-specific
            // one.
            if (pLand.MissionInventory.PerformWorkStart(idxWork) == false)
            {
                throw new CSimulationException("CClientWorkInventory::RequestWork", 4);
            }

            // 아바타 작업
            if ((rWork.AvatarIdentity.Object != (uint)SIMULATION_OBJECT_TYPE.SOT_UNDEFINED) &&
                 pLand.MissionInventory.PerformWorkStart(rWork.AvatarIdentity, idxWork) == false)
            {
                // The avatar-side mission start runs only when the work's avatar identity has a
                // defined object type, so works without an avatar skip it.
                throw new CSimulationException("CClientWorkInventory::RequestWork", 5);
            }

            // The work is stored only after every registration and notification has succeeded, and
            // AddContent's result is returned.
            return this.AddContent(rWork);
        }

        // 작업을 응답한다.
        public bool ReceiveWork(CSimulationIdentity rWorkIdentity)
        {
            CClientWork pWork = null;
            if (this.LookupContent<CClientWork>(rWorkIdentity, out pWork) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            // 유닛 감시 해제
            if (this.DeleteUnit(pWork.UnitIdentity, pWork) == false)
            {
                // Observers are removed before any mission end is reported or Finish runs.
                return CDebugRule.ErrorReturn(false);
            }

            // 아바타 감시 해제
            if (this.DeleteAvatar(pWork.AvatarIdentity, pWork) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            // 조건 검사
            if (pWork.StateType == WORK_STATE_TYPE.WS_FINISH)
            {
                // 소유지 불러오기
                CClientLand pLand = null;
                // The mission end is reported only for works in WS_FINISH. Works in any other
                // state are removed without it.
                if (SimulationComponent.LandManager.LookupLand<CClientLand>(this.Owner, ref pLand) == false)
                {
                    return CDebugRule.ErrorReturn(false);
                }
                
                // 미션 종료 처리
                uint idxWork = pWork.WorkIndex;
                if (pLand.MissionInventory.PerformWorkEnd(idxWork) == false)
                {
                    return CDebugRule.ErrorReturn(false);
                }

                // 조건 검사
                if ((pWork.AvatarIdentity.Object != (uint)SIMULATION_OBJECT_TYPE.SOT_UNDEFINED) &&
                     pLand.MissionInventory.PerformWorkEnd(pWork.AvatarIdentity, idxWork) == false)
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }

            // 종료
            if (pWork.Finish() == false)
            {
                // Finish runs after the observers are gone and any mission end is reported, and
                // before the work leaves the inventory.
                return CDebugRule.ErrorReturn(false);
            }

            return this.DeleteContent(rWorkIdentity);
        }

        // 작업을 취소한다.

        public bool CancelWork(CSimulationIdentity rWorkIdentity)
        {
            CClientWork pWork = null;
            // Cancelling follows ReceiveWork but never reports a mission end, whatever state the
            // work is in.
            if (this.LookupContent<CClientWork>(rWorkIdentity, out pWork) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            // 유닛 감시 해제
            if (this.DeleteUnit(pWork.UnitIdentity, pWork) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            // 아바타 감시 해제
            if (this.DeleteAvatar(pWork.AvatarIdentity, pWork) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            // 종료
            if (pWork.Finish() == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            return this.DeleteContent(rWorkIdentity);
        }

        // 작업을 촉진한다.
        public bool AccelerateWork(CSimulationIdentity rWorkIdentity, int uCountdown)
        {
            CClientWork pWork = null;
            if (this.LookupContent<CClientWork>(rWorkIdentity, out pWork) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            // The work is accelerated before the land lookup, so if the lookup or a mission
            // notification then fails, the acceleration has already happened.
            pWork.Accelerate(uCountdown);

            // 소유지 불러오기
            CClientLand pLand = null;
            if (SimulationComponent.LandManager.LookupLand<CClientLand>(this.Owner, ref pLand) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            // The land-wide acceleration is reported first, then the avatar-specific one when the
            // work has an avatar.
            if (pLand.MissionInventory.PerformWorkAccelerate(pWork.WorkIndex) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            // 조건 검사
            if ((pWork.AvatarIdentity.Object != (uint)SIMULATION_OBJECT_TYPE.SOT_UNDEFINED) &&
                 pLand.MissionInventory.PerformWorkAccelerate(pWork.AvatarIdentity, pWork.WorkIndex) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        // 작업을 진행시킨다.
        public bool ProgressWork(CShareTimer rTimer)
        {
            CDebugRule.Assert(rTimer != null);

            // An empty inventory returns true without iterating.
            if (this.IsEmptyContent() == false)
            {
                foreach (CClientWork kWork in this.IterateContent())
                {
                    // Stops at the first failing work, and the works already updated in this pass
                    // keep their changes.
                    if (kWork.Update(rTimer, true) == false)
                    {
                        return CDebugRule.ErrorReturn(false);
                    }
                }
            }

            return true;
        }

        // 작업을 검사한다.
        public bool LookupWork(CSimulationIdentity rAvatarIdentity, out CClientWork rWork)
        {
            foreach (CClientWork kWork in this.IterateContent())
            {
                // Works with no avatar identity are skipped before IsSame could be called on them.
                if (kWork.AvatarIdentity == null)
                {
                    continue;
                }

                if (rAvatarIdentity.IsSame(kWork.AvatarIdentity) == false)
                {
                    continue;
                }

                // Returns the first match in content order; when nothing matches, rWork is set to
                // null and false is returned.
                rWork = kWork;

                return true;
            }

            rWork = null;

            return false;
        }

        // 유닛 감시 처리를 한다.
        protected bool AddUnit(CSimulationIdentity rUnitIdentity, CClientWork rWork)
        {
            CDebugRule.Assert(rWork != null);

            // 소유지 불러오기
            CClientLand pLand = null;
            // Looks up the unit in the owning land's unit inventory. A missing land or unit
            // returns false, which RequestWork turns into code 1.
            if (SimulationComponent.LandManager.LookupLand<CClientLand>(this.Owner, ref pLand) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            // 유닛 검사
            CClientUnit pUnit = null;
            if (pLand.UnitInventory.LookupContent<CClientUnit>(rUnitIdentity, out pUnit) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            // 유닛 감시 처리
            if (pUnit.AddObserver(rWork) == false)
            {
                // The unit's observer list now holds this work, which Save in the unit inventory
                // relies on to detach works.
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        // 유닛 감시 해지를 한다.
        protected bool DeleteUnit(CSimulationIdentity rUnitIdentity, CClientWork rWork)
        {
            CDebugRule.Assert(rWork != null);

            // 소유지 불러오기
            CClientLand pLand = null;
            if (SimulationComponent.LandManager.LookupLand<CClientLand>(this.Owner, ref pLand) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            // 유닛 검사
            CClientUnit pUnit = null;
            if (pLand.UnitInventory.LookupContent<CClientUnit>(rWork.UnitIdentity, out pUnit) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            // 유닛 감시 처리
            if (pUnit.DeleteObserver(rWork) == false)
            {
                // The work is removed from the unit's observers; a refusal returns false and stops
                // ReceiveWork or CancelWork.
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        // 아바타 감시 처리를 한다.
        protected bool AddAvatar(CSimulationIdentity rAvatarIdentity, CClientWork rWork)
        {
            CDebugRule.Assert(rWork != null);

            // 소유지 불러오기
            CClientLand pLand = null;
            if (SimulationComponent.LandManager.LookupLand<CClientLand>(this.Owner, ref pLand) == false)
            {
                // Unlike the other helpers, a missing land throws here instead of returning false.
                throw new CSimulationException("CClientWorkInventory::AddAvatar", 1);
            }

            // 아바타 검사
            CClientAvatar pAvatar = null;
            if (pLand.AvatarInventory.LookupContent<CClientAvatar>(rAvatarIdentity, out pAvatar) == false)
            {
                // A missing avatar is not an error: the work has no avatar to watch, and true is
                // returned.
                return true;
            }

            // 작업 종류에 따른
            switch (rWork.SortType)
            {
                // Only skill, training and recovery works may be attached to an avatar. Any other
                // sort throws code 3.
                case WORK_SORT_TYPE.WST_SKILL:
                case WORK_SORT_TYPE.WST_TRAINING:
                case WORK_SORT_TYPE.WST_RECOVERY:
                    {
                        // 아바타 상태 변경
                        if (pAvatar.State(rWork.SortType, false) == false)
                        {
                            // The avatar's state is set from the work's sort type before the
                            // observer is added. A refused state change throws code 2.
                            throw new CSimulationException("CClientWorkInventory::AddAvatar", 2);
                        }
                    }
                    break;
                default:
                    {
                        throw new CSimulationException("CClientWorkInventory::AddAvatar", 3);
                    }
            }

            // 아바타 감시 처리
            if (pAvatar.AddObserver(rWork) == false)
            {
                throw new CSimulationException("CClientWorkInventory::AddAvatar", 4);
            }

            return true;
        }

        // 아바타 감시 해지를 한다.
        protected bool DeleteAvatar(CSimulationIdentity rAvatarIdentity, CClientWork rWork)
        {
            CDebugRule.Assert(rWork != null);

            // 소유지 불러오기
            CClientLand pLand = null;
            if (SimulationComponent.LandManager.LookupLand<CClientLand>(this.Owner, ref pLand) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            // 아바타 검사
            CClientAvatar pAvatar = null;
            if (pLand.AvatarInventory.LookupContent<CClientAvatar>(rAvatarIdentity, out pAvatar) == false)
            {
                // As in AddAvatar, an absent avatar counts as success, so works without an avatar
                // can still be received or cancelled.
                return true;
            }

            // 아바타 감시 처리
            if (pAvatar.DeleteObserver(rWork) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }
    }
}
