/*
 * Declares, inside the simulation component, delegate signatures for reactions to connection,
 * system message, account, unit, work, shop, mission, note, skill, movement, mob, NPC, PvP,
 * tutorial and UI events. The file holds only types and no state. Most signatures return bool; the
 * percent-change, 100-percent, shop-end, PvP info and tutorial item ones return void.
 */
using ION.Engine;
using ION.Rule;
using ION.Share;

namespace ION.Simulation {
    public partial class CClientSimulationComponent : CBaseSimulationComponent {
        /// <summary>
        /// The connect signatures take no arguments, and the zone and lobby variants of both
        /// connect and message have identical parameter lists but remain separate types.
        /// </summary>
        public delegate bool ReactorZoneConnect();
        public delegate bool ReactorLobbyConnect();

        public delegate bool ReactorZoneMessage(SYSTEM_MESSAGE_TYPE eMessageType, SYSTEM_PROCESS_TYPE eProcessType);
        public delegate bool ReactorLobbyMessage(SYSTEM_MESSAGE_TYPE eMessageType, SYSTEM_PROCESS_TYPE eProcessType);

        public delegate bool ReactorOnAccountChange(BIND_RESULT_TYPE eResultType, string strUser);

        /// <summary>
        /// Unit signatures pass either the CClientUnit itself or only its CSimulationIdentity; the
        /// shop-build variant adds a key and gem and gold amounts, and the reward variant adds
        /// experience, gem and gold.
        /// </summary>
        public delegate bool ReactorUnitState(CClientUnit rUnit);
        public delegate bool ReactorUnitAccelerate(CSimulationIdentity rUnitIdentity);
        public delegate bool ReactorUnitBuildByShop(CClientUnit rUnit, int nKey, int uGem, int uGold);
        public delegate bool ReactorUnitBuildByEdit(CClientUnit rUnit, int nKey);
        /// <summary>
        /// The percent-change signature receives the old and new values as doubles, while the
        /// 100-percent one receives only the unit.
        /// </summary>
        public delegate void ReactorUnitStatePercent100(CClientUnit rUnit);
        public delegate void ReactorUnitStatePercentChange(CClientUnit rUnit, double fOldPercent, double fNewPercent);
        public delegate bool ReactorUnitCharge(CClientUnit rUnit);
        public delegate bool ReactorUnitDemolish(CSimulationIdentity rUnitIdentity, int uGold);
        public delegate bool ReactorUnitUpgrade(CClientUnit rUnit);
        public delegate bool ReactorUnitReward(CClientUnit rUnit, int uXp, int uGem, int uGold);
        public delegate bool ReactorUnitRecall(CSimulationIdentity rUnitIdentity);
        public delegate bool ReactorUnitRelocate();
        public delegate bool ReactorUnitLoad(CClientUnitInventory rUnitInventory);
        public delegate bool ReactorUnitRefresh(CClientUnitInventory rUnitInventory);
        /// <summary>
        /// A state change receives the old and new UNIT_STATE_TYPE alongside the unit.
        /// </summary>
        public delegate bool ReactorUpdateUnit_ChangeState(CClientUnit rUnit, UNIT_STATE_TYPE eOld, UNIT_STATE_TYPE eNew);
        public delegate bool ReactorWorkState(CClientUnit rUnit, CClientWork rWork);
        public delegate bool ReactorWorkCost(CSimulationIdentity rUnitIdentity);

        /// <summary>
        /// Work signatures mostly carry the work identity; navigate carries the avatar identity, an
        /// area index, a secret flag and a host and port, and enchant carries the previous item
        /// bundle along with the resulting item.
        /// </summary>
        public delegate bool ReactorWorkProduce(CSimulationIdentity rWorkIdentity);
        public delegate bool ReactorWorkHarvest(CSimulationIdentity rWorkIdentity, int uXp, int uGold, int uGem);
        public delegate bool ReactorWorkNavigate(CSimulationIdentity rAvatarIdentity, uint idxArea, bool bSecret, string strHost, int nPort);
        public delegate bool ReactorWorkEnchant(CItemBundle oldItem, CClientItem rItem);
        public delegate bool ReactorWorkForge(CClientItem rItem);
        public delegate bool ReactorWorkUpgrade(CClientItem rItem);
        public delegate bool ReactorWorkExtract(CClientItem rItem, bool bPremium);
        public delegate bool ReactorWorkGift(CClientItem rItem);
        public delegate bool ReactorWorkTrain(CSimulationIdentity rWorkIdentity);
        public delegate bool ReactorWorkWithdraw(CSimulationIdentity rWorkIdentity);
        public delegate bool ReactorWorkErase(CSimulationIdentity rWorkIdentity);
        public delegate bool ReactorWorkAccelerate(CSimulationIdentity rWorkIdentity);
        public delegate bool ReactorWorkLoad(CClientWorkInventory rWorkInventory);
        public delegate bool ReactorWorkJoin();

        /// <summary>
        /// Shop sell passes the item index and a count rather than an item object, and shop money
        /// passes gem and gold amounts with an item index.
        /// </summary>
        public delegate bool ReactorShopBuy(CClientItem rItem);
        public delegate bool ReactorShopSell(uint idxItem, int nNumber);
        public delegate bool ReactorShopCharge(int nEp);
        public delegate bool ReactorShopAuth(string strPID);
        public delegate bool ReactorShopSlot();
        public delegate bool ReactorShopMoney(int uGem, int uGold, uint idxItem);
        public delegate void ReactorShopEnd();

        /// <summary>
        /// Mission signatures take the mission object, only its identity for reward and discard, or
        /// the whole mission inventory for load; the goal variant adds the specific goal.
        /// </summary>
        public delegate bool ReactorMissionAcquire(CClientMission rMission);
        public delegate bool ReactorMissionComplete(CClientMission rMission);
        public delegate bool ReactorMissionDelete();
        public delegate bool ReactorMissionReward(CSimulationIdentity rMissionIdentity, int uGold, int uGem);
        public delegate bool ReactorMissionDiscard(CSimulationIdentity rMissionIdentity);
        public delegate bool ReactorMissionLink(CClientMission rMission);
        public delegate bool ReactorMissionGoal(CClientMission rMission, CClientGoal rGoal);
        public delegate bool ReactorMissionLoad(CClientMissionInventory rMissionInventory);
        public delegate bool ReactorMissionAdd(CClientMission rMission);

        public delegate bool ReactorNoteMail(CClientNote rNote);
        public delegate bool ReactorNoteList(CClientNoteInventory rNoteInventory);
        public delegate bool ReactorNoteTear(CSimulationIdentity idNote);
        public delegate bool ReactorNoteItem(CClientNote rNote, CSimulationIdentity rItemIdentity);
        /// <summary>
        /// Note money receives gold then gem, the reverse of the shop money signature, which lists
        /// gem first.
        /// </summary>
        public delegate bool ReactorNoteMoney(int uGold, int uGem);
        public delegate bool ReactorNotePost();

        /// <summary>
        /// Skill and movement signatures pass the decoded ZTOC operand structure, with the acting
        /// actor where there is one; point and stop receive only the operand.
        /// </summary>
        public delegate bool ReactorSkillState(CClientActor SimulActor, ZTOC_SKILL_STATE sOperand);
        public delegate bool ReactorSkillLoad();

        public delegate bool ReactorMovePoint(ZTOC_MOVE_POINT sOperand);
        public delegate bool ReactorMoveTarget(CClientActor SimulActor, ZTOC_MOVE_TARGET sOperand);
        public delegate bool ReactorMoveUpdate(CClientActor SimulActor, ZTOC_MOVE_UPDATE sOperand);
        public delegate bool ReactorMoveStop(ZTOC_MOVE_STOP sOperand);

        /// <summary>
        /// Mob signatures tie a mob or actor to a manager identity; attach adds an appear flag, and
        /// detach needs only the mob identity.
        /// </summary>
        public delegate bool ReactorMobManager(CClientActor SimulActor, CSimulationIdentity rManagerIdentity);
        public delegate bool ReactorMobAttach(CClientMob rMob, CSimulationIdentity rManagerIdentity, bool bAppear);
        public delegate bool ReactorMobDetach(CSimulationIdentity rMobIdentity);
        public delegate bool ReactorMobTalk(CClientMob SimulMob, ZTOC_MOB_TALK sOperand);
        public delegate bool ReactorMobWander(CClientActor SimulActor, ZTOC_MOB_WANDER sOperand);

        public delegate bool ReactorNpcVisit(CClientFriend rFriend);
        public delegate void ReactorPvpInfo(ZTOC_PVP_INFO info);

        public delegate void ReactorTutorialItemGain(CClientItem rItem);
        public delegate bool ReactorUIRefresh();
    }
}
