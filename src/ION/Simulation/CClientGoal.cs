/*
 * Tracks one goal's progress on the client: a step counter, complete and perform flags, and the
 * goal's data row taken from the shared goal data table. Load must succeed first, because it
 * copies the step and complete flag from a goal stream and resolves the data row that GoalType and
 * ToString read; Save drops that row again. Each Perform method handles one kind of game event. It
 * refuses when the goal is performing or complete, finds this goal's entry in the matching goal
 * table by GoalIndex, checks the event's arguments against that entry, and then updates Step. Step
 * is raised by one, raised by a given count, overwritten with a given count, or set to 1; no
 * method here sets IsComplete or compares Step with a target.
 */
using UnityEngine;
using System;
using ION.Rule;
using ION.Share;

namespace ION.Simulation
{
    /// <summary>
    /// A simulation entity whose identity must be of goal type. Its Object value, exposed as
    /// GoalIndex, is the key for every table lookup in the class, both the goal data row in Load
    /// and the per-kind goal entries in the Perform methods.
    /// </summary>
    public class CClientGoal : CSimulationEntity
    {
        /// <summary>
        /// How Step is read depends on the goal kind. Incrementing methods make it an event count,
        /// count-assigning methods make it the latest reported total, and one-shot goals make it 1
        /// once the matching event has been seen.
        /// </summary>
        int m_nStep;                            // 진행단계.
        bool m_bComplete;                       // 완료상태.

        /// <summary>
        /// Starts null and stays null until Load finds the row for GoalIndex, and Save sets it back
        /// to null. GoalType dereferences it, so GoalType and ToString need a successful Load that
        /// has not yet been followed by Save.
        /// </summary>
        protected ION.Share.CGoalData m_rGoalData; // 목표데이터.
        /// <summary>
        /// While this is true, every Perform method returns false at its first check and leaves
        /// Step alone, exactly as when the goal is complete.
        /// </summary>
        bool m_bPerform;                        // 시행상태.

        public CClientGoal(CSimulationIdentity rObjectIdentity)
            : base(rObjectIdentity)
        {
            // Checked here so that Load and the Perform methods can treat the identity's Object
            // value as a goal index.
            CDebugRule.Assert(rObjectIdentity.Type == SOB_TYPE.GOAL);
        }

        public int Step { get { return m_nStep; } set { m_nStep = value; } }
        public bool IsComplete { get { return m_bComplete; } set { m_bComplete = value; } }

        /// <summary>
        /// Read on each access from Self.Object, so it follows the identity passed to the
        /// constructor.
        /// </summary>
        public uint GoalIndex { get { return Self.Object; } }
        /// <summary>
        /// Throws a NullReferenceException while m_rGoalData is null, that is, before a successful
        /// Load or after Save.
        /// </summary>
        public GOAL_TYPE GoalType { get { return m_rGoalData.GoalType; } }

        public bool IsPerform { get { return m_bPerform; } set { m_bPerform = value; } }

        /// <summary>
        /// Every table lookup in the class goes through this shared instance, which is fetched
        /// again on each access.
        /// </summary>
        protected CClientShareComponent ShareComponent { get { return CClientShareComponent.Instance; } }

        /// <summary>
        /// Returns false as soon as any step fails. The order is: base load, copy the goal stream's
        /// fields, find the goal data table, then find this goal's row in it.
        /// </summary>
        public override bool Load(ISimulationStream rStream)
        {
            // The base load runs first so that the identity behind GoalIndex is in place before
            // GoalIndex is used as a lookup key below.
            if (!base.Load(rStream))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CGoalStream rkGoalStream = rStream as CGoalStream;
            // The as-cast gives null for any stream that is not a CGoalStream, so a wrong stream
            // type shows up here rather than as a null dereference on the next line.
            CDebugRule.Assert(null != rkGoalStream);

            // Step and IsComplete are copied before the table lookups. If a lookup then fails,
            // they keep the stream's values even though Load returns false.
            Step = rkGoalStream.nStep;
            IsComplete = rkGoalStream.bComplete;

            CGoalDataTable rDataTable = null;
            // A missing goal data table is reported through CDebugRule.ErrorReturn. Unlike the row
            // lookup below, this failure does not pass the goal index.
            if (!ShareComponent.LookupTable<CGoalDataTable>(TABLE_TYPE.GOAL_DATA, ref rDataTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // On failure the goal index is passed as text to ErrorReturn, and m_rGoalData keeps
            // whatever LookupData left in it.
            if (!rDataTable.LookupData(GoalIndex, ref m_rGoalData))
            {
                return CDebugRule.ErrorReturn<bool>(GoalIndex.ToString(), false);
            }

            // return true.
            return true;
        }

        /// <summary>
        /// The data row is released before the base save runs. After this, GoalType and ToString
        /// cannot be used until Load runs again.
        /// </summary>
        public override void Save()
        {
            m_rGoalData = null;

            base.Save();
        }

        public override string ToString()
        {
            // Formats as index, colon, goal type. For example, an index of 7 prints as "7 : "
            // followed by the GoalType enum name, which needs the loaded data row.
            return string.Format("{0} : {1}", GoalIndex, GoalType);
        }

        /// <summary>
        /// Every Perform method returns false for two kinds of case. Table or entry lookup failures
        /// go through CDebugRule.ErrorReturn, while a refused or non-matching event returns false
        /// directly. On success, this method adds one to Step.
        /// </summary>
        public bool PerformFriendInvite()
        {
            // A goal that is already performing or complete ignores further events and produces no
            // error report.
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CCommunityGoalTable rGoalTable = null;
            // Each call fetches the community goal table again, so no table reference is kept
            // between events.
            if (!ShareComponent.LookupTable<CCommunityGoalTable>(TABLE_TYPE.COMMUNITY_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CFriendInviteGoal rkFriendInviteGoal = null;
            // The lookup checks that GoalIndex names a friend-invite goal; only its success
            // matters, and no field of the found entry is compared.
            if (!rGoalTable.LookupFriendInvite(GoalIndex, ref rkFriendInviteGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // The event is counted. A Step of 2 becomes 3, and each later accepted invite adds one
            // more.
            int nNewStep = Step + 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// Follows the friend-invite pattern: once the lookup confirms GoalIndex is a friend-add
        /// goal, any event adds one to Step with no argument check.
        /// </summary>
        public bool PerformFriendAdd()
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CCommunityGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CCommunityGoalTable>(TABLE_TYPE.COMMUNITY_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CFriendAddGoal rkFriendInviteGoal = null;
            // Only the lookup's success is used. The found entry is not compared with anything, so
            // every friend-add event counts.
            if (!rGoalTable.LookupFriendAdd(GoalIndex, ref rkFriendInviteGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            int nNewStep = Step + 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// Same pattern with the friend-visit entry of the community goal table: the lookup must
        /// succeed, and each accepted call adds one to Step.
        /// </summary>
        public bool PerformFriendVisit()
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CCommunityGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CCommunityGoalTable>(TABLE_TYPE.COMMUNITY_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CFriendVisitGoal rkFriendVisitGoal = null;
            if (!rGoalTable.LookupFriendVisit(GoalIndex, ref rkFriendVisitGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            int nNewStep = Step + 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// Same pattern with the guest-book entry: with no arguments to match, each accepted call
        /// adds one to Step.
        /// </summary>
        public bool PerformGuestBook()
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CCommunityGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CCommunityGoalTable>(TABLE_TYPE.COMMUNITY_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CGuestBookGoal rkGuestBookGoal = null;
            if (!rGoalTable.LookupGuestBook(GoalIndex, ref rkGuestBookGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            int nNewStep = Step + 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// Same pattern with the guest-visit entry: the lookup must succeed, and each accepted call
        /// adds one to Step.
        /// </summary>
        public bool PerformGuestVisit()
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CCommunityGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CCommunityGoalTable>(TABLE_TYPE.COMMUNITY_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CGuestVisitGoal rkGuestVisitGoal = null;
            if (!rGoalTable.LookupGuestVisit(GoalIndex, ref rkGuestVisitGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            int nNewStep = Step + 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// Accepts only placements of the item the unit-setup entry names, and records nNumber as
        /// the current total instead of adding to Step.
        /// </summary>
        public bool PerformUnitSetup(uint idxItem, int nNumber)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CUnitGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CUnitGoalTable>(TABLE_TYPE.UNIT_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CUnitSetupGoal rkUnitSetupGoal = null;
            if (!rGoalTable.LookupUnitSetup(GoalIndex, ref rkUnitSetupGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // A different item is not an error. The call returns false, and Step keeps its value.
            if (idxItem != rkUnitSetupGoal.ItemIndex)
            {
                return false;
            }

            // Assigned, not added. With Step at 2 and nNumber 5, Step becomes 5; a later call with
            // nNumber 1 brings it down to 1.
            Step = nNumber;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// One-shot goal: the role must match the entry's role, and the reported level must be at
        /// least the entry's level; Step is then fixed at 1.
        /// </summary>
        public bool PerformUnitUpgrade(UNIT_ROLE_TYPE eRoleType, int uLevel)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CUnitGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CUnitGoalTable>(TABLE_TYPE.UNIT_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CUnitUpgradeGoal rkUnitUpgradeGoal = null;
            if (!rGoalTable.LookupUnitUpgrade(GoalIndex, ref rkUnitUpgradeGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            if (eRoleType != rkUnitUpgradeGoal.RoleType)
            {
                return false;
            }

            // A minimum, not an exact match. With an entry level of 3, uLevel 3 or 4 passes, while
            // 2 returns false with Step unchanged.
            if (uLevel < rkUnitUpgradeGoal.Level)
            {
                return false;
            }

            int nNewStep = 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// Only the sort type named in the unit-gain entry counts. For that type, nNumber is added
        /// to Step, so one call can count several units.
        /// </summary>
        public bool PerformUnitGain(UNIT_SORT_TYPE eSortType, int nNumber)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CUnitGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CUnitGoalTable>(TABLE_TYPE.UNIT_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CUnitGainGoal rkUnitGainGoal = null;
            if (!rGoalTable.LookupUnitGain(GoalIndex, ref rkUnitGainGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            if (eSortType != rkUnitGainGoal.SortType)
            {
                return false;
            }

            // With Step at 4 and nNumber 3, Step becomes 7. A negative nNumber lowers Step, and
            // the int addition wraps on overflow in the default unchecked context.
            int nNewStep = Step + nNumber;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// Counts starts of the one work the work-start entry names. Each matching call adds one to
        /// Step.
        /// </summary>
        public bool PerformWorkStart(uint idxWork)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CWorkGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CWorkGoalTable>(TABLE_TYPE.WORK_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CWorkStartGoal rkWorkStartGoal = null;
            if (!rGoalTable.LookupWorkStart(GoalIndex, ref rkWorkStartGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // Only the exact work index counts. A start of any other work returns false and leaves
            // Step unchanged.
            if (idxWork != rkWorkStartGoal.WorkIndex)
            {
                return false;
            }

            int nNewStep = Step + 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// Counts ends of the work the work-end entry names. Each matching call adds one to Step.
        /// </summary>
        public bool PerformWorkEnd(uint idxWork)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CWorkGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CWorkGoalTable>(TABLE_TYPE.WORK_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CWorkEndGoal rkWorkEndGoal = null;
            if (!rGoalTable.LookupWorkEnd(GoalIndex, ref rkWorkEndGoal))
            {
                // From here on, the work goal lookups pass the goal index as text to ErrorReturn,
                // like Load's data row lookup does.
                return CDebugRule.ErrorReturn<bool>(GoalIndex.ToString(), false);
            }

            if (idxWork != rkWorkEndGoal.WorkIndex)
            {
                return false;
            }

            int nNewStep = Step + 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// Counts harvests whose sort type equals the entry's sort type. Each match adds one to
        /// Step.
        /// </summary>
        public bool PerformWorkHarvest(WORK_SORT_TYPE eSortType)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CWorkGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CWorkGoalTable>(TABLE_TYPE.WORK_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CWorkHarvestGoal rWorkHarvestGoal = null;
            if (!rGoalTable.LookupWorkHarvest(GoalIndex, ref rWorkHarvestGoal))
            {
                return CDebugRule.ErrorReturn<bool>(GoalIndex.ToString(), false);
            }

            if (eSortType != rWorkHarvestGoal.SortType)
            {
                return false;
            }

            int nNewStep = Step + 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// Counts extractions from the equipment slot type the entry names. Each match adds one to
        /// Step.
        /// </summary>
        public bool PerformWorkExtract(EQUIP_TYPE eSlotType)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CWorkGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CWorkGoalTable>(TABLE_TYPE.WORK_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CWorkExtractGoal rWorkExtractGoal = null;
            if (!rGoalTable.LookupWorkExtract(GoalIndex, ref rWorkExtractGoal))
            {
                return CDebugRule.ErrorReturn<bool>(GoalIndex.ToString(), false);
            }

            if (eSlotType != rWorkExtractGoal.SlotType)
            {
                return false;
            }

            int nNewStep = Step + 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// One-shot goal: the first upgrade on the entry's slot type sets Step to 1, and repeated
        /// calls leave it at 1.
        /// </summary>
        public bool PerformWorkUpgrade(EQUIP_TYPE eSlotType)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CWorkGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CWorkGoalTable>(TABLE_TYPE.WORK_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CWorkUpgradeGoal rWorkUpgradeGoal = null;
            if (!rGoalTable.LookupWorkUpgrade(GoalIndex, ref rWorkUpgradeGoal))
            {
                return CDebugRule.ErrorReturn<bool>(GoalIndex.ToString(), false);
            }

            if (eSlotType != rWorkUpgradeGoal.SlotType)
            {
                return false;
            }

            int nNewStep = 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// One-shot goal on a single work index: the first accelerate of that work sets Step to 1.
        /// </summary>
        public bool PerformWorkAccelerate(uint idxWork)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CWorkGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CWorkGoalTable>(TABLE_TYPE.WORK_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CWorkAccelerateGoal rkWorkAccelerateGoal = null;
            if (!rGoalTable.LookupWorkAccelerate(GoalIndex, ref rkWorkAccelerateGoal))
            {
                return CDebugRule.ErrorReturn<bool>(GoalIndex.ToString(), false);
            }

            if (idxWork != rkWorkAccelerateGoal.WorkIndex)
            {
                return false;
            }

            int nNewStep = 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// Both the item index and the exact level must equal the entry's. The reported count then
        /// replaces Step rather than being added to it.
        /// </summary>
        public bool PerformItemGain(uint idxItem, int uLevel, int nNumber)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CItemGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CItemGoalTable>(TABLE_TYPE.ITEM_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CItemGainGoal rkItemGainGoal = null;
            if (!rGoalTable.LookupItemGain(GoalIndex, ref rkItemGainGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // Level is compared for equality here, unlike the unit and skill upgrade checks, which
            // accept any level at or above the entry's.
            if (idxItem != rkItemGainGoal.ItemIndex ||
                uLevel != rkItemGainGoal.Level)
            {
                return false;
            }

            // With Step at 3, a matching call with nNumber 10 makes Step 10, and a later call with
            // nNumber 4 makes it 4.
            int nNewStep = nNumber;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// Uses the buy entry of the item goal table. For the named item, nNumber replaces Step as
        /// the current total.
        /// </summary>
        public bool PerformItemBuy(uint idxItem, int nNumber)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CItemGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CItemGoalTable>(TABLE_TYPE.ITEM_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CItemTradeGoal rkItemBuyGoal = null;
            if (!rGoalTable.LookupItemBuy(GoalIndex, ref rkItemBuyGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            if (idxItem != rkItemBuyGoal.ItemIndex)
            {
                return false;
            }

            int nNewStep = nNumber;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// Mirrors PerformItemBuy but looks up the sell entry. Both entries share the
        /// CItemTradeGoal type and are matched only on ItemIndex.
        /// </summary>
        public bool PerformItemSell(uint idxItem, int nNumber)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CItemGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CItemGoalTable>(TABLE_TYPE.ITEM_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CItemTradeGoal rkItemSellGoal = null;
            if (!rGoalTable.LookupItemSell(GoalIndex, ref rkItemSellGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            if (idxItem != rkItemSellGoal.ItemIndex)
            {
                return false;
            }

            int nNewStep = nNumber;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// One-shot goal that needs both the exact item and the exact level, so reaching a higher
        /// level skips the goal. For example, an entry level of 5 rejects uLevel 6.
        /// </summary>
        public bool PerformItemLevel(uint idxItem, int uLevel)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CItemGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CItemGoalTable>(TABLE_TYPE.ITEM_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CItemLevelGoal rkItemLevelGoal = null;
            if (!rGoalTable.LookupItemLevel(GoalIndex, ref rkItemLevelGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            if (idxItem != rkItemLevelGoal.ItemIndex)
            {
                return false;
            }

            if (uLevel != rkItemLevelGoal.Level)
            {
                return false;
            }

            int nNewStep = 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// How eSlotType is checked depends on the entry's slot type. Each accepted enchant adds
        /// one to Step.
        /// </summary>
        public bool PerformItemEnchant(EQUIP_TYPE eSlotType)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CItemGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CItemGoalTable>(TABLE_TYPE.ITEM_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CItemEnchantGoal rkItemEnchantGoal = null;
            if (!rGoalTable.LookupItemEnchant(GoalIndex, ref rkItemEnchantGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // The switch reads the table entry's slot type, not the caller's. The caller's slot
            // type matters only in the weapon and armor cases.
            switch (rkItemEnchantGoal.SlotType)
            {
                case EQUIP_TYPE.EQUIP_WEAPON:
                // For weapon or armor goals, an enchant on the other slot returns false with Step
                // unchanged.
                case EQUIP_TYPE.EQUIP_ARMOR:
                    {
                        if (eSlotType != rkItemEnchantGoal.SlotType)
                        {
                            return false;
                        }
                    }
                    break;
                // An all-slots goal accepts any eSlotType, so every enchant counts.
                case EQUIP_TYPE.EQUIP_ALL:
                    {
                        // 전체(물약 + 강화도료).
                    }
                    break;
                // Any other slot type in the entry is treated as a table error, not as a mismatch.
                default:
                    {
                        return CDebugRule.ErrorReturn<bool>(false);
                    }
            }

            int nNewStep = Step + 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// One-shot goal: equipping the item the entry names sets Step to 1.
        /// </summary>
        public bool PerformItemEquip(uint idxItem)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CItemGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CItemGoalTable>(TABLE_TYPE.ITEM_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CItemEquipGoal rkItemEquipGoal = null;
            if (!rGoalTable.LookupItemEquip(GoalIndex, ref rkItemEquipGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            if (idxItem != rkItemEquipGoal.ItemIndex)
            {
                return false;
            }

            int nNewStep = 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// Counts unseals of the item the entry names. Each match adds one to Step.
        /// </summary>
        public bool PerformItemUnseal(uint idxItem)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CItemGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CItemGoalTable>(TABLE_TYPE.ITEM_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CItemUnsealGoal rkItemUnsealGoal = null;
            if (!rGoalTable.LookupItemUnseal(GoalIndex, ref rkItemUnsealGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            if (idxItem != rkItemUnsealGoal.ItemIndex)
            {
                return false;
            }

            int nNewStep = Step + 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// The entry gives a series index, not a kind. The avatar kind is accepted if that series'
        /// kind list contains it, and Step is then set to 1.
        /// </summary>
        public bool PerformAvatarGain(uint idxKind)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CGrowGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CGrowGoalTable>(TABLE_TYPE.GROW_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CAvatarGainGoal rGainGoal = null;
            if (!rGoalTable.LookupAvatarGain(GoalIndex, ref rGainGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // A second table, the series data table, is needed to turn the entry's SeriesIndex
            // into the list of kinds that belong to it.
            CSeriesDataTable rDataTable = null;
            if (!ShareComponent.LookupTable<CSeriesDataTable>(TABLE_TYPE.SERIES_DATA, ref rDataTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CSeriesData rSeriesData = null;
            if (!rDataTable.LookupData(rGainGoal.SeriesIndex, ref rSeriesData))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // Any kind in the series counts. If the series lists kinds 10, 11 and 12, an idxKind
            // of 11 completes the match.
            if (!rSeriesData.KindList.Contains(idxKind))
            {
                return false;
            }

            int nNewStep = 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// Like PerformAvatarGain, with an added minimum level check against the grow entry's Level
        /// after the kind is found in the series.
        /// </summary>
        public bool PerformAvatarGrow(uint idxKind, int uLevel)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CGrowGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CGrowGoalTable>(TABLE_TYPE.GROW_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CAvatarGrowGoal rGrowGoal = null;
            if (!rGoalTable.LookupAvatarGrow(GoalIndex, ref rGrowGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CSeriesDataTable rDataTable = null;
            if (!ShareComponent.LookupTable<CSeriesDataTable>(TABLE_TYPE.SERIES_DATA, ref rDataTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CSeriesData rSeriesData = null;
            if (!rDataTable.LookupData(rGrowGoal.SeriesIndex, ref rSeriesData))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            if (!rSeriesData.KindList.Contains(idxKind))
            {
                return false;
            }

            // Checked only after the series membership test. With an entry level of 5, a member
            // kind at level 5 or higher sets Step to 1.
            if (uLevel < rGrowGoal.Level)
            {
                return false;
            }

            int nNewStep = 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// One-shot goal: the skill index must equal the entry's, and the level must be at least
        /// the entry's level.
        /// </summary>
        public bool PerformSkillGrow(uint idxSkill, int uLevel)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CGrowGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CGrowGoalTable>(TABLE_TYPE.GROW_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CSkillGrowGoal rSkillGoal = null;
            if (!rGoalTable.LookupSkillGrow(GoalIndex, ref rSkillGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            if (idxSkill != rSkillGoal.SkillIndex)
            {
                return false;
            }

            if (uLevel < rSkillGoal.Level)
            {
                return false;
            }

            int nNewStep = 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// One-shot goal: travelling to the area the entry names sets Step to 1, and any other area
        /// returns false.
        /// </summary>
        public bool PerformAvatarTravel(uint idxArea)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CDutyGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CDutyGoalTable>(TABLE_TYPE.DUTY_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CAvatarTravelGoal rkAvatarTravelGoal = null;
            if (!rGoalTable.LookupAvatarTravel(GoalIndex, ref rkAvatarTravelGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            if (idxArea != rkAvatarTravelGoal.AreaIndex)
            {
                return false;
            }

            int nNewStep = 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// One-shot goal on a specific room: clearing another room of the same dungeon does not
        /// count.
        /// </summary>
        public bool PerformDungeonClear(uint idxDungen, uint idxRoom)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CDutyGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CDutyGoalTable>(TABLE_TYPE.DUTY_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CDungeonClearGoal rkDungeonClearGoal = null;
            if (!rGoalTable.LookupDungeonClear(GoalIndex, ref rkDungeonClearGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // The dungeon and the room must both match. For example, the right dungeon with a
            // different room index returns false.
            if (idxDungen != rkDungeonClearGoal.DungeonIndex ||
                idxRoom != rkDungeonClearGoal.RoomIndex)
            {
                return false;
            }

            int nNewStep = 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// Counts hunts of the mob kind the entry names. Each matching call adds one to Step.
        /// </summary>
        public bool PerformMobHunting(uint idxKind)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CDutyGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CDutyGoalTable>(TABLE_TYPE.DUTY_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CMobHuntingGoal rkMobHuntingGoal = null;
            if (!rGoalTable.LookupMobHunting(GoalIndex, ref rkMobHuntingGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            if (idxKind != rkMobHuntingGoal.KindIndex)
            {
                return false;
            }

            int nNewStep = Step + 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// Same as PerformMobHunting but against the mob-hitting entry. Each matching call adds one
        /// to Step.
        /// </summary>
        public bool PerformMobHitting(uint idxKind)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CDutyGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CDutyGoalTable>(TABLE_TYPE.DUTY_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CMobHittingGoal rkMobHittingGoal = null;
            if (!rGoalTable.LookupMobHitting(GoalIndex, ref rkMobHittingGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            if (idxKind != rkMobHittingGoal.KindIndex)
            {
                return false;
            }

            int nNewStep = Step + 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// Counts hunts in the area the entry names. Each call with that area index adds one to
        /// Step.
        /// </summary>
        public bool PerformAreaHunting(uint idxArea)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CDutyGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CDutyGoalTable>(TABLE_TYPE.DUTY_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CAreaHuntingGoal rAreaHuntingGoal = null;
            if (!rGoalTable.LookupAreaHunting(GoalIndex, ref rAreaHuntingGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            if (idxArea != rAreaHuntingGoal.AreaIndex)
            {
                return false;
            }

            int nNewStep = Step + 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// The entry only has to exist. nNumber is stored as Step without comparing any argument
        /// with the entry.
        /// </summary>
        public bool PerformBlockCheck(int nNumber)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CEtcGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CEtcGoalTable>(TABLE_TYPE.ETC_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CBlockCheckGoal rkBlockCheckGoal = null;
            if (!rGoalTable.LookupBlockCheck(GoalIndex, ref rkBlockCheckGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // With Step at 8, a call with nNumber 3 sets Step to 3, not 11.
            int nNewStep = nNumber;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// One-shot goal: a status check on the kind the entry names sets Step to 1.
        /// </summary>
        public bool PerformStatusCheck(uint idxKind)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CEtcGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CEtcGoalTable>(TABLE_TYPE.ETC_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CStatusCheckGoal rkStatusCheckGoal = null;
            if (!rGoalTable.LookupStatusCheck(GoalIndex, ref rkStatusCheckGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            if (idxKind != rkStatusCheckGoal.KindIndex)
            {
                return false;
            }

            int nNewStep = 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// One-shot goal keyed on the entry's KindIndex: a match sets Step to 1.
        /// </summary>
        public bool PerformSkillCheck(uint idxKind)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CEtcGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CEtcGoalTable>(TABLE_TYPE.ETC_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CSkillCheckGoal rkSkillCheckGoal = null;
            if (!rGoalTable.LookupSkillCheck(GoalIndex, ref rkSkillCheckGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            if (idxKind != rkSkillCheckGoal.KindIndex)
            {
                return false;
            }

            int nNewStep = 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// Counts uses of the skill the entry names. Each matching call adds one to Step.
        /// </summary>
        public bool PerformSkillUse(uint idxSkill)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CEtcGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CEtcGoalTable>(TABLE_TYPE.ETC_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CSkillUseGoal rkSkillUseGoal = null;
            if (!rGoalTable.LookupSkillUse(GoalIndex, ref rkSkillUseGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            if (idxSkill != rkSkillUseGoal.SkillIndex)
            {
                return false;
            }

            int nNewStep = Step + 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// Uses the same series membership test as PerformAvatarGain, with the entry taken from the
        /// etc goal table's avatar-talk lookup.
        /// </summary>
        public bool PerformAvatarTalk(uint idxKind)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CEtcGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CEtcGoalTable>(TABLE_TYPE.ETC_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CAvatarTalkGoal rGainGoal = null;
            if (!rGoalTable.LookupAvatarTalk(GoalIndex, ref rGainGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CSeriesDataTable rDataTable = null;
            if (!ShareComponent.LookupTable<CSeriesDataTable>(TABLE_TYPE.SERIES_DATA, ref rDataTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CSeriesData rSeriesData = null;
            // The entry's SeriesIndex selects the series. Failing to find it is reported as an
            // error, while a kind missing from the series list returns false directly.
            if (!rDataTable.LookupData(rGainGoal.SeriesIndex, ref rSeriesData))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            if (!rSeriesData.KindList.Contains(idxKind))
            {
                return false;
            }

            int nNewStep = 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// Same series membership test, with the entry taken from the avatar-hunting lookup. A
        /// match sets Step to 1.
        /// </summary>
        public bool PerformAvatarHunting(uint idxKind)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CEtcGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CEtcGoalTable>(TABLE_TYPE.ETC_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CAvatarHuntingGoal rGainGoal = null;
            if (!rGoalTable.LookupAvatarHunting(GoalIndex, ref rGainGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CSeriesDataTable rDataTable = null;
            if (!ShareComponent.LookupTable<CSeriesDataTable>(TABLE_TYPE.SERIES_DATA, ref rDataTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CSeriesData rSeriesData = null;
            if (!rDataTable.LookupData(rGainGoal.SeriesIndex, ref rSeriesData))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            if (!rSeriesData.KindList.Contains(idxKind))
            {
                return false;
            }

            int nNewStep = 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }

        /// <summary>
        /// One-shot goal: targeting the mob kind the entry names sets Step to 1.
        /// </summary>
        public bool PerformMobTargeting(uint idxKind)
        {
            if (IsPerform || IsComplete)
            {
                return false;
            }

            CEtcGoalTable rGoalTable = null;
            if (!ShareComponent.LookupTable<CEtcGoalTable>(TABLE_TYPE.ETC_GOAL, ref rGoalTable))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            CMobTargetingGoal rkMobTargetingGoal = null;
            if (!rGoalTable.LookupMobTargeting(GoalIndex, ref rkMobTargetingGoal))
            {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            if (idxKind != rkMobTargetingGoal.KindIndex)
            {
                return false;
            }

            // Set to 1 rather than incremented, so targeting the same kind again leaves Step at 1.
            int nNewStep = 1;

            Step = nNewStep;
            IsPerform = false;

            return true;
        }
    }
}
