/*
 * Provides shared protected helpers for domain reply handlers. They reconcile an avatar's Hp with
 * the maximum that CalcTH computes, keep an avatar's union inventory in step with its items, find
 * an item in the land or in any avatar's slots, load missions with their goals, and request a
 * friend reward. The Hp helpers differ in which value wins when the server's figures and CalcTH
 * disagree, and some push the result with SendAvatarUpdate. Errors come back as
 * CDebugRule.ErrorReturn(false) or as CSimulationException, depending on the step. SkipError logs
 * a warning and returns true so a handler can carry on past a failure.
 */
using ION.Rule;

namespace ION.Simulation
{
    ///////////////////////////////////////////////////////////////////////////////
    // ∼ CDomainHandler class:
    //

    public class CDomainHandler : CBaseHandler
    {
        // ∼ CDomainHandler::CDomainHandler function:
        //
        public CDomainHandler()
        {
        }

        // ∼ CDomainHandler::ReviseAvatar function:
        //

        protected bool ReviseAvatar(CClientAvatar rAvatar, LIMIT_POINT sHp, LIMIT_POINT sMp)
        {
            int nMaximum = rAvatar.CalcTH();
            // The server's maximum is expected never to exceed the computed one; only the debug
            // assert checks this.
            CDebugRule.Assert(sHp.uMaximum <= nMaximum);

            // A larger computed maximum raises the maximum but keeps the server's current value,
            // for example computed 120 with server 80/100 gives 80/120; no update is sent.
            if (nMaximum > sHp.uMaximum)
            {
                rAvatar.Hp.Maximum = nMaximum;
                rAvatar.Hp.Current = sHp.uCurrent;
            }
            else
            {
                rAvatar.Hp.SetPoint(sHp);
            }

            // Mp is always taken from the server as a whole point.
            rAvatar.Mp.SetPoint(sMp);
            return true;
        }

        // ∼ CDomainHandler::BoundAvatar function:
        //
        protected bool BoundAvatar(CClientAvatar rAvatar, int uHp, int uMp)
        {
            int nMaximum = rAvatar.CalcTH();
            // Server current Hp above the computed maximum is clamped and sent back, for example
            // max 100 with uHp 130 gives 100/100; otherwise only current changes and the maximum
            // stays.
            if (nMaximum < uHp)
            {
                rAvatar.Hp.SetPoint(nMaximum, nMaximum);
                if (!SimulationComponent.SendAvatarUpdate(rAvatar.Self, rAvatar.Hp)) return CDebugRule.ErrorReturn(false);
            }
            else
            {
                rAvatar.Hp.Current = uHp;
            }

            // Only Mp's current value is set; its maximum is left as it was.
            rAvatar.Mp.Current = uMp;
            return true;
        }

        // ∼ CDomainHandler::FillAvatar function:
        //
        protected bool FillAvatar(CClientAvatar rAvatar, LIMIT_POINT sHp, LIMIT_POINT sMp)
        {
            int nMaximum = rAvatar.CalcTH();

            // A larger computed maximum fills Hp to full and sends it, for example server 60/100
            // with computed 120 gives 120/120; otherwise the server point is used.
            if (nMaximum > sHp.uMaximum)
            {
                rAvatar.Hp.SetPoint(nMaximum, nMaximum);
                if (!SimulationComponent.SendAvatarUpdate(rAvatar.Self, rAvatar.Hp)) return CDebugRule.ErrorReturn(false);
            }
            else
            {
                rAvatar.Hp.SetPoint(sHp);
            }

            rAvatar.Mp.SetPoint(sMp);
            return true;
        }

        // ∼ CDomainHandler::UpgradeAvatar function:
        //
        protected bool UpgradeAvatar(CClientAvatar rAvatar)
        {
            int nMaximum = rAvatar.CalcTH();

            // Hp always ends full: a larger computed maximum is adopted, for example 40/100 with
            // computed 110 gives 110/110, while computed 90 keeps max 100 and sets current to 100.
            if (nMaximum > rAvatar.Hp.Maximum)
            {
                rAvatar.Hp.SetPoint(nMaximum, nMaximum);
            }
            else
            {
                rAvatar.Hp.Current = rAvatar.Hp.Maximum;
            }

            // Unlike the other Hp helpers, this one sends the update in both branches.
            if (!SimulationComponent.SendAvatarUpdate(rAvatar.Self, rAvatar.Hp)) return CDebugRule.ErrorReturn(false);
            return true;
        }

        // ∼ CDomainHandler::WearAvatar function:
        //
        protected bool WearAvatar(CClientAvatar rAvatar)
        {
            int nMaximum = rAvatar.CalcTH();

            // Only current Hp above the new maximum triggers a clamp and send, for example current
            // 80 with computed 70 gives 70/70; with computed 90 only the maximum changes, to 90,
            // and nothing is sent.
            if (nMaximum < rAvatar.Hp.Current)
            {
                rAvatar.Hp.SetPoint(nMaximum, nMaximum);
                if (!SimulationComponent.SendAvatarUpdate(rAvatar.Self, rAvatar.Hp)) return CDebugRule.ErrorReturn(false);
            }
            else
            {
                rAvatar.Hp.Maximum = nMaximum;
            }

            return true;
        }

        // ∼ CDomainHandler::UniteUnion function:
        //
        protected bool UniteUnion(CClientAvatar rAvatar, CClientItem rItem)
        {
            // Unions are keyed by the item's union index, so all items sharing that index join one
            // union object.
            CSimulationIdentity kUnionIdentity = new CSimulationIdentity(SOB_TYPE.T_UNION, rItem.UnionIndex); CDebugRule.Assert(kUnionIdentity != null);
            CClientUnion kUnion = null; if (!rAvatar.UnionInventory.LookupContent<CClientUnion>(kUnionIdentity, out kUnion))
            {
                // A missing union is created on demand with only its index loaded, then added to
                // the avatar's union inventory before the item is united.
                CUnionStream kUnionStream = new CUnionStream(); CDebugRule.Assert(kUnionStream != null);
                kUnionStream.idxUnion = rItem.UnionIndex;

                kUnion = SimulationComponent.ObjectFactory.CreateObject(kUnionIdentity) as CClientUnion; CDebugRule.Assert(kUnion != null);
                if (!kUnion.Load(kUnionStream)) return CDebugRule.ErrorReturn(false);

                if (!rAvatar.UnionInventory.AddContent(kUnion)) return CDebugRule.ErrorReturn(false);
            }

            if (!kUnion.UniteItem(rItem.ItemIndex)) return CDebugRule.ErrorReturn(false);
            return true;
        }

        // ∼ CDomainHandler::SeparateUnion function:
        //
        protected bool SeparateUnion(CClientAvatar rAvatar, CClientItem rItem)
        {
            CSimulationIdentity kUnionIdentity = new CSimulationIdentity(SOB_TYPE.T_UNION, rItem.UnionIndex); CDebugRule.Assert(kUnionIdentity != null);
            // A missing union is not an error here; the item is simply not separated, and the
            // method returns true.
            CClientUnion kUnion = null; if (!rAvatar.UnionInventory.LookupContent<CClientUnion>(kUnionIdentity, out kUnion))
            {
            }
            else if (!kUnion.SeparateItem(rItem.ItemIndex)) return CDebugRule.ErrorReturn(false);

            return true;
        }

        // ∼ CDomainHandler::FindItem function:
        //
        protected bool FindItem(CSimulationIdentity rItemIdentity, ref CClientItem rItem)
        {
            CClientLand kLand = SimulationComponent.Land; CDebugRule.Assert(kLand != null);
            // The land's item inventory is searched first, then each avatar's slot inventory, and
            // the first match wins.
            if (!kLand.ItemInventory.LookupContent<CClientItem>(rItemIdentity, out rItem))
            {
                foreach (CClientAvatar kAvatar in kLand.AvatarInventory.IterateContent())
                {
                    if (kAvatar.SlotInventory.LookupContent<CClientItem>(rItemIdentity, out rItem)) return true;
                }

                return false;
            }

            return true;
        }

        // ∼ CDomainHandler::FindItem function:
        //
        protected bool FindItem(CSimulationIdentity rItemIdentity, ref CClientItem rItem, ref CClientAvatar rTarget)
        {
            CClientLand kLand = SimulationComponent.Land; CDebugRule.Assert(kLand != null);
            // rTarget is set only when the item is found in an avatar's slots; a match in the
            // land's inventory leaves rTarget as the caller passed it.
            if (!kLand.ItemInventory.LookupContent<CClientItem>(rItemIdentity, out rItem))
            {
                foreach (CClientAvatar kAvatar in kLand.AvatarInventory.IterateContent())
                {
                    if (kAvatar.SlotInventory.LookupContent<CClientItem>(rItemIdentity, out rItem))
                    {
                        rTarget = kAvatar;
                        return true;
                    }
                }

                return false;
            }

            return true;
        }

        // ∼ CDomainHandler::AcquireMission function:
        //
        protected bool AcquireMission(CClientLand rLand, LIST_MISSION_DATA[] aMission, ushort pkShard)
        {
            for (int i = 0; i < aMission.Length; i++)
            {
                // Missions are keyed by pkMission, while the owning avatar's identity is built
                // from pkAvatar and the given shard.
                CSimulationIdentity kMissionIdentity = new CSimulationIdentity(SOB_TYPE.T_MISSION, aMission[i].pkMission); CDebugRule.Assert(kMissionIdentity != null);
                CMissionStream kMissionStream = new CMissionStream(); CDebugRule.Assert(kMissionStream != null);
                kMissionStream.idxMission = aMission[i].idxMission;
                kMissionStream.kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.T_AVATAR, aMission[i].pkAvatar, pkShard);

                CClientMission kMission = SimulationComponent.ObjectFactory.CreateObject(kMissionIdentity) as CClientMission; CDebugRule.Assert(kMission != null);
                // A failed load returns false, whereas a failed add or callback throws with code 1
                // or 2.
                if (!kMission.Load(kMissionStream)) return CDebugRule.ErrorReturn(false);
                if (!rLand.MissionInventory.AddContent(kMission)) throw new CSimulationException("CDomainHandler::AcquireMission", 1);

                // OnMissionAdd runs before the goals below are loaded, so the callback sees the
                // mission with its goals not yet added.
                if (!SimulationComponent.OnMissionAdd(kMission)) throw new CSimulationException("CDomainHandler::AcquireMission", 2);

                LIST_GOAL_DATA[] aGoal = aMission[i].aGoal;
                for (int j = 0; j < aGoal.Length; j++)
                {
                    CSimulationIdentity kGoalIdentity = new CSimulationIdentity(SOB_TYPE.T_GOAL, aGoal[j].idxGoal); CDebugRule.Assert(kGoalIdentity != null);
                    CGoalStream kGoalStream = new CGoalStream(); CDebugRule.Assert(kGoalStream != null);
                    kGoalStream.nStep = aGoal[j].nStep;
                    kGoalStream.bComplete = aGoal[j].bComplete;

                    CClientGoal kGoal = SimulationComponent.ObjectFactory.CreateObject(kGoalIdentity) as CClientGoal; CDebugRule.Assert(kGoal != null);
                    if (!kGoal.Load(kGoalStream)) return CDebugRule.ErrorReturn(false);
                    if (!kMission.GoalInventory.AddContent(kGoal)) throw new CSimulationException("CDomainHandler::AcquireMission", 3);
                }
            }

            // Once all missions are loaded, if an area exists, the hero's kind and level and each
            // skill's level are replayed into the mission inventory; otherwise rLand.Mission()
            // runs.
            if (SimulationComponent.IsExistArea())
            {
                CClientAvatar kAvatar = SimulationComponent.Hero; CDebugRule.Assert(kAvatar != null);
                uint uKindIndex = kAvatar.KindIndex;
                int uLevel = kAvatar.Level;

                if (!rLand.MissionInventory.PerformAvatarGrow(kAvatar.Self, uKindIndex, uLevel)) return CDebugRule.ErrorReturn(false);

                foreach (CClientSkill kSkill in kAvatar.SkillInventory.IterateContent())
                {
                    if (!rLand.MissionInventory.PerformSkillGrow(kAvatar.Self, kSkill.SkillIndex, kSkill.Level)) return CDebugRule.ErrorReturn(false);
                }
            }
            else
            {
                if (!rLand.Mission()) return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        // ∼ CDomainHandler::RewardFriend function:
        //
        protected bool RewardFriend(CClientLand rLand, string strUser, string strNickname)
        {
            CClientFriend kFriend = null;
            // A non-empty user name is looked up by user, otherwise by nickname; either lookup
            // failing throws with code 1 or 2.
            if (!string.IsNullOrEmpty(strUser))
            {
                if (!rLand.FriendInventory.LookupUser(strUser, ref kFriend)) throw new CSimulationException("CDomainHandler::RewardFriend", 1);
            }
            else
            {
                if (!rLand.FriendInventory.LookupNickname(strNickname, ref kFriend)) throw new CSimulationException("CDomainHandler::RewardFriend", 2);
            }

            // SendFriendReward takes no arguments, so the found friend is not passed on here.
            if (!SimulationComponent.SendFriendReward()) return CDebugRule.ErrorReturn(false);
            return true;
        }

        // ∼ CDomainHandler::SkipError function:
        //
        protected bool SkipError()
        {
            // Logs a warning and returns true, so a caller can return this to treat an error as
            // handled.
            CDebugRule.Log(LOG_TYPE.WARNING, "CDomainHandler::SkipError() warning!");
            return true;
        }

        // ∼ CDomainHandler::SkipError function:
        //
        protected bool SkipError(string strMessage)
        {
            // Same as the overload above, with the given message appended to the warning text.
            CDebugRule.Log(LOG_TYPE.WARNING, "CDomainHandler::SkipError() warning!..." + strMessage);
            return true;
        }
    };
}
