/*
 * Connects the client's network and simulation layers to the Unity scene. The constructor stores
 * one handler method in each reactor slot of the network and simulation singletons, and those
 * components then call back here as instructions are executed. Incoming instructions enter through
 * OnClientExecute, which hands them to SimulationComponent.Execute; that call fires the registered
 * reactors, which create, move, equip, damage or destroy game objects, play sounds and effects,
 * open UI and report achievements. Most handlers find the Unity object for a simulation actor
 * through CSnapshotRule lookups and skip the work when nothing is found. They share state through
 * the singleton components and through PresentationComponent.AreaHero and LandHero.
 */
using System;

using UnityEngine;

using ION.Network;
using ION.Share;
using ION.Rule;
using ION.Engine;
using ION.Simulation;
using ION.Task;
using ION.Presentation;
using ION;

/// <summary>
/// Presentation-side receiver for simulation and network events; every handler below is private to
/// this routing and is reached only through the delegates set up in the constructor.
/// </summary>
public class CClientPageManager : CPresentationManager
{

    /// <summary>
    /// Each reactor slot is filled with a plain assignment, so any handler set earlier on the same
    /// singleton is replaced. A second manager built later would take over every slot shown here.
    /// </summary>
    public CClientPageManager()
        : base()
    {
        // The constructor reads NetworkComponent and SimulationComponent, so both singleton
        // instances must exist before this manager is created.
        this.NetworkComponent.OnClientDisconnect = new CClientNetworkComponent.ReactorClientDisconnect(this.OnClientDisconnect);
        this.NetworkComponent.OnClientExecute = new CClientNetworkComponent.ReactorClientExecute(this.OnClientExecute);
        this.NetworkComponent.OnClientError = new CClientNetworkComponent.ReactorClientError(this.OnClientError);
        this.NetworkComponent.OnClientExcept = new CClientNetworkComponent.ReactorClientExcept(this.OnClientExcept);

        // Method-group assignment here and at OnShopAuth, OnAccountChange and OnAccountBind builds
        // the same kind of delegate as the explicit new Reactor... form used elsewhere.
        this.SimulationComponent.OnTutorialItemGain = OnTutorialItemGain;

        this.SimulationComponent.OnAccountLogin = new CClientSimulationComponent.ReactorAccountLogin(this.OnAccountLogin);
        this.SimulationComponent.OnAccountUpdate = new CClientSimulationComponent.ReactorAccountUpdate(this.OnAccountUpdate);

        this.SimulationComponent.OnLandEnter = new CClientSimulationComponent.ReactorLandEnter(this.OnLandEnter);
        this.SimulationComponent.OnLoadEndTownInfo = new CClientSimulationComponent.ReactorLoadEndTownInfo(this.OnLoadEndTownInfo);

        this.SimulationComponent.OnLandGrow = new CClientSimulationComponent.ReactorLandGrow(this.OnLandGrow);
        this.SimulationComponent.OnLandReturn = new CClientSimulationComponent.ReactorLoadReturn(this.OnLandReturn);
        this.SimulationComponent.OnLandEffect = new CClientSimulationComponent.ReactorLandEffect(this.OnLandEffect);

        this.SimulationComponent.OnFriendLoad = new CClientSimulationComponent.ReactorFriendLoad(this.OnFriendLoad);
        // OnFriendLoadEntry reuses the ReactorFriendLoad delegate type, so it takes the same
        // CClientFriendInventory argument as OnFriendLoad.
        this.SimulationComponent.OnFriendLoadEntry = new CClientSimulationComponent.ReactorFriendLoad(this.OnFriendLoadEntry);
        this.SimulationComponent.OnFriendVisit = new CClientSimulationComponent.ReactorFriendVisit(this.OnFriendVisit);
        this.SimulationComponent.OnNpcVisit = new CClientSimulationComponent.ReactorNpcVisit(this.OnNpcVisit);

        this.SimulationComponent.OnUnitLoad = new CClientSimulationComponent.ReactorUnitLoad(this.OnUnitLoad);
        this.SimulationComponent.OnUnitRefresh = new CClientSimulationComponent.ReactorUnitRefresh(this.OnUnitRefresh);

        this.SimulationComponent.OnWorkLoad = new CClientSimulationComponent.ReactorWorkLoad(this.OnWorkLoad);

        this.SimulationComponent.OnAvatarLoad = new CClientSimulationComponent.ReactorAvatarLoad(this.OnAvatarLoad);
        this.SimulationComponent.OnAvatarGrow = new CClientSimulationComponent.ReactorAvatarGrow(this.OnAvatarGrow);
        this.SimulationComponent.OnAvatarReturn = new CClientSimulationComponent.ReactorAvatarReturn(this.OnAvatarReturn);

        this.SimulationComponent.OnMissionLoad = new CClientSimulationComponent.ReactorMissionLoad(this.OnMissionLoad);
        this.SimulationComponent.OnMissionAcquire = new CClientSimulationComponent.ReactorMissionAcquire(this.OnMissionAcquire);
        this.SimulationComponent.OnMissionDiscard = new CClientSimulationComponent.ReactorMissionDiscard(this.OnMissionDiscard);
        this.SimulationComponent.OnMissionReward = new CClientSimulationComponent.ReactorMissionReward(this.OnMissionReward);
        this.SimulationComponent.OnMissionLink = new CClientSimulationComponent.ReactorMissionLink(this.OnMissionLink);

        this.SimulationComponent.OnAreaEnter = new CClientSimulationComponent.ReactorAreaEnter(this.OnAreaEnter);
        this.SimulationComponent.OnAreaNotify = new CClientSimulationComponent.ReactorAreaNotify(this.OnAreaNotify);
        this.SimulationComponent.OnAreaLeave = new CClientSimulationComponent.ReactorAreaLeave(this.OnAreaLeave);
        this.SimulationComponent.OnAreaClear = new CClientSimulationComponent.ReactorAreaClear(this.OnAreaClear);
        this.SimulationComponent.OnAreaResult = new CClientSimulationComponent.ReactorAreaResult(this.OnAreaResult);
        this.SimulationComponent.OnAreaNext = new CClientSimulationComponent.ReactoAreaNext(this.OnAreaNext);

        this.SimulationComponent.OnAbilityWeapon = new CClientSimulationComponent.ReactorAbilityWeapon(this.OnAbilityWeapon);
        this.SimulationComponent.OnAbilityArmor = new CClientSimulationComponent.ReactorAbilityArmor(this.OnAbilityArmor);
        this.SimulationComponent.OnAbilityMastery = new CClientSimulationComponent.ReactorAbilityMastery(this.OnAbilityMastery);
        this.SimulationComponent.OnAbilityDuration = new CClientSimulationComponent.ReactorAbilityDuration(this.OnAbilityDuration);
        this.SimulationComponent.OnAbilityHp = new CClientSimulationComponent.ReactorAbilityHp(this.OnAbilityHp);
        this.SimulationComponent.OnAbilityMp = new CClientSimulationComponent.ReactorAbilityMp(this.OnAbilityMp);
        this.SimulationComponent.OnAbilityLp = new CClientSimulationComponent.ReactorAbilityLp(this.OnAbilityLp);

        this.SimulationComponent.OnItemLoad = new CClientSimulationComponent.ReactorItemInventory(this.OnItemLoad);
        this.SimulationComponent.OnItemLook = new CClientSimulationComponent.ReactorItemEquipment(this.OnItemLook);
        this.SimulationComponent.OnItemAttach = new CClientSimulationComponent.ReactorItemAttach(this.OnItemAttach);
        this.SimulationComponent.OnItemDetach = new CClientSimulationComponent.ReactorItemDetach(this.OnItemDetach);
        this.SimulationComponent.OnItemEquip = new CClientSimulationComponent.ReactorItemEquip(this.OnItemEquip);
        // Re-equip shares the ReactorItemEquip signature with OnItemEquip; the two handlers differ
        // only in what they ask the ActorController to do.
        this.SimulationComponent.OnItemReEquip = new CClientSimulationComponent.ReactorItemEquip(this.OnItemReEquip);
        this.SimulationComponent.OnItemStrip = new CClientSimulationComponent.ReactorItemStrip(this.OnItemStrip);
        this.SimulationComponent.OnItemDrop = new CClientSimulationComponent.ReactorItemDrop(this.OnItemDrop);
        this.SimulationComponent.OnItemPickup = new CClientSimulationComponent.ReactorItemPickup(this.OnItemPickup);
        this.SimulationComponent.OnItemCall = new CClientSimulationComponent.ReactorItemCall(this.OnItemCall);
        this.SimulationComponent.OnItemKeep = new CClientSimulationComponent.ReactorItemKeep(this.OnItemKeep);

        this.SimulationComponent.OnSkillLoad = new CClientSimulationComponent.ReactorSkillLoad(this.OnSkillLoad);

        this.SimulationComponent.OnAvatarSpawn = new CClientSimulationComponent.ReactorAvatarSpawn(this.OnAvatarSpawn);
        this.SimulationComponent.OnActorPublish = new CClientSimulationComponent.ReactorActorPublish(this.OnActorPublish);
        this.SimulationComponent.OnAvatarAttach = new CClientSimulationComponent.ReactorAvatarAttach(this.OnAvatarAttach);
        this.SimulationComponent.OnAvatarDetach = new CClientSimulationComponent.ReactorAvatarDetach(this.OnAvatarDetach);
        this.SimulationComponent.OnAvatarLook = new CClientSimulationComponent.ReactorAvatarLook(this.OnAvatarLook);
        this.SimulationComponent.OnAvatarGain = new CClientSimulationComponent.ReactorAvatarGain(this.OnAvatarGain);
        this.SimulationComponent.OnAvatarPromote = new CClientSimulationComponent.ReactorAvatarPromote(this.OnAvatarPromote);
        this.SimulationComponent.OnAvatarRevival = new CClientSimulationComponent.ReactorAvatarRevival(this.OnAvatarRevival);
        this.SimulationComponent.OnAvatarTeleport = new CClientSimulationComponent.ReactorAvatarTeleport(this.OnAvatarTeleport);
        this.SimulationComponent.OnAvatarChat = new CClientSimulationComponent.ReactorAvatarChat(this.OnAvatarChat);
        this.SimulationComponent.OnAvatarEmotion = new CClientSimulationComponent.ReactorAvatarEmotion(this.OnAvatarEmotion);

        this.SimulationComponent.OnMobAttach = new CClientSimulationComponent.ReactorMobAttach(this.OnMobAttach);
        this.SimulationComponent.OnMobDetach = new CClientSimulationComponent.ReactorMobDetach(this.OnMobDetach);

        this.SimulationComponent.OnFriendJoin = new CClientSimulationComponent.ReactorFriendJoin(this.OnFriendJoin);
        this.SimulationComponent.OnFriendAgree = new CClientSimulationComponent.ReactorFriendAgree(this.OnFriendAgree);

        this.SimulationComponent.OnMovePoint = new CClientSimulationComponent.ReactorMovePoint(this.OnMovePoint);
        this.SimulationComponent.OnMoveStop = new CClientSimulationComponent.ReactorMoveStop(this.OnMoveStop);
        this.SimulationComponent.OnMoveTarget = new CClientSimulationComponent.ReactorMoveTarget(this.OnMoveTarget);
        this.SimulationComponent.OnMoveUpdate = new CClientSimulationComponent.ReactorMoveUpdate(this.OnMoveUpdate);

        this.SimulationComponent.OnCombatAttack = new CClientSimulationComponent.ReactorCombatAttack(this.OnCombatAttack);
        this.SimulationComponent.OnCombatDefence = new CClientSimulationComponent.ReactorCombatDefence(this.OnCombatDefence);
        this.SimulationComponent.OnCombatDamage = new CClientSimulationComponent.ReactorCombatDamage(this.OnCombatDamage);
        this.SimulationComponent.OnCombatDeath = new CClientSimulationComponent.ReactorCombatDeath(this.OnCombatDeath);
        this.SimulationComponent.OnCombatTarget = new CClientSimulationComponent.ReactorCombatTarget(this.OnCombatTarget);

        this.SimulationComponent.OnSkillState = new CClientSimulationComponent.ReactorSkillState(this.OnSkillState);

        this.SimulationComponent.OnMobManager = new CClientSimulationComponent.ReactorMobManager(this.OnMobManager);
        this.SimulationComponent.OnMobWander = new CClientSimulationComponent.ReactorMobWander(this.OnMobWander);
        this.SimulationComponent.OnMobTalk = new CClientSimulationComponent.ReactorMobTalk(this.OnMobTalk);

        this.SimulationComponent.OnDynashotActive = new CClientSimulationComponent.ReactorDynashotActive(this.OnDynashotActive);
        this.SimulationComponent.OnDynashotInactive = new CClientSimulationComponent.ReactorDynashotInactive(this.OnDynashotInactive);

        this.SimulationComponent.OnAvatarUpgrade = new CClientSimulationComponent.ReactorAvatarUpgrade(this.OnAvatarUpgrade);
        this.SimulationComponent.OnAgroCheck = new CClientSimulationComponent.ReactorAgroCheck(this.OnAgroCheck);

        this.SimulationComponent.OnShopAuth = OnShopAuth;

        this.SimulationComponent.OnEquipItemEnchant = new CClientSimulationComponent.ReactorEquipItemEnchant(this.OnEquipItemEnchant);

        this.SimulationComponent.OnCombatError = new CClientSimulationComponent.ReactorCombatError(this.OnCombatError);

        this.SimulationComponent.OnShopEnd = new CClientSimulationComponent.ReactorShopEnd(this.OnShopEnd);

        this.SimulationComponent.OnZoneNotice = new CClientSimulationComponent.ReactoOnZoneNotice(this.OnZoneNotice);
        this.SimulationComponent.OnPvpInfo = new CClientSimulationComponent.ReactorPvpInfo(this.OnPvpInfo);

        this.SimulationComponent.OnUnitCharge = new CClientSimulationComponent.ReactorUnitCharge(this.OnUnitCharge);
        this.SimulationComponent.OnUnitStatePercentChange = new CClientSimulationComponent.ReactorUnitStatePercentChange(this.OnUnitStatePercentChange);
        this.SimulationComponent.OnUnitStatePercent100 = new CClientSimulationComponent.ReactorUnitStatePercent100(this.OnUnitStatePercent100);
        this.SimulationComponent.OnUpdateUnit_ChangeState = new CClientSimulationComponent.ReactorUpdateUnit_ChangeState(this.OnUpdateUnit_ChangeState);

        this.SimulationComponent.OnAccountChange = OnAccountChange;
        this.SimulationComponent.OnAccountBind = OnAccountBind;
    }


    /// <summary>
    /// Each accessor reads the singleton's Instance on every access instead of caching it, so the
    /// handlers always see whatever instance is current when they run.
    /// </summary>
    protected CClientOption ClientOption { get { return CClientOption.Instance; } }

    protected CClientShareComponent ShareComponent { get { return CClientShareComponent.Instance; } }

    protected CClientNetworkComponent NetworkComponent { get { return CClientNetworkComponent.Instance; } }

    protected CClientSimulationComponent SimulationComponent { get { return CClientSimulationComponent.Instance; } }

    protected CClientTaskComponent TaskComponent { get { return CClientTaskComponent.Instance; } }


    /// <summary>
    /// Adds nothing to the base connection; the reactor wiring is done in the constructor rather
    /// than here.
    /// </summary>
    public override bool Connect(CClientPresentationComponent rPresentationComponent)
    {
        return base.Connect(rPresentationComponent);
    }

    /// <summary>
    /// Only forwards to the base class; the reactor slots set in the constructor stay assigned
    /// after disconnecting.
    /// </summary>
    public override void Disconnect()
    {
        base.Disconnect();
    }

    /// <summary>
    /// Returns true only when SimulationComponent.Execute accepts the instruction. A false result
    /// from Execute goes through CDebugRule.ErrorReturn. A CSimulationException is turned into an
    /// account message and a logged stack trace, and the method returns false. Exceptions of any
    /// other type are not caught and reach the network component's caller.
    /// </summary>
    protected bool OnClientExecute(CInstruction rInstruction)
    {
        try
        {
            if (!this.SimulationComponent.Execute(rInstruction))
            {
                return CDebugRule.ErrorReturn(false);
            }
        }
        catch (CSimulationException rExcept)
        {
            // Formatting with "{0}" yields just the exception's message text as the notice.
            String strNotice = String.Format("{0}", rExcept.Message);

            // If the notice cannot be sent, the method returns here through ErrorReturn and the
            // stack trace is not logged.
            if (!this.SimulationComponent.SendAccountMessage(strNotice))
            {
                return CDebugRule.ErrorReturn(false);
            }

            CDebugRule.Log(LOG_TYPE.INFORMATION, String.Format("{0}", rExcept.StackTrace));
            
            // The result is false even when the notice was delivered, because the instruction
            // itself failed.
            return false;
        }

        return true;
    }

    /// <summary>
    /// A disconnect is only logged; the daemon, process and message types are ignored.
    /// </summary>
    protected void OnClientDisconnect(DAEMON_TYPE eDaemonType, SYSTEM_PROCESS_TYPE eProcessType, SYSTEM_MESSAGE_TYPE eMessageType, String strMessage)
    {
        CDebugRule.Log(LOG_TYPE.INFORMATION, strMessage);
    }

    /// <summary>
    /// Errors and exceptions reported by the network layer are both forwarded as account messages;
    /// only a failed send is reported locally, through CDebugRule.Error with no text.
    /// </summary>
    protected void OnClientError(DAEMON_TYPE eDaemonType, SYSTEM_PROCESS_TYPE eProcessType, SYSTEM_MESSAGE_TYPE eMessageType, String strMessage)
    {
        if (!this.SimulationComponent.SendAccountMessage(strMessage))
        {
            CDebugRule.Error();
        }
    }

    protected void OnClientExcept(DAEMON_TYPE eDaemonType, SYSTEM_PROCESS_TYPE eProcessType, SYSTEM_MESSAGE_TYPE eMessageType, String strMessage)
    {
        if (!this.SimulationComponent.SendAccountMessage(strMessage))
        {
            CDebugRule.Error();
        }
    }

    /// <summary>
    /// Asserts a non-null item, then hands it to the tutorial dialog's static OnItemGain.
    /// </summary>
    protected void OnTutorialItemGain(CClientItem rItem)
    {
        CDebugRule.Assert(rItem != null);
        Dlg_Tutorial.OnItemGain(rItem);
    }
    /// <summary>
    /// Part of the facility time-limit effect cycle: the effect is created when a unit changes into
    /// UST_RUN or is charged, and removed here once its state progress reaches 100 percent. Units
    /// in any other state are ignored.
    /// </summary>
    protected void OnUnitStatePercent100(CClientUnit rUnit)
    {
        if (rUnit.StateType != UNIT_STATE_TYPE.UST_RUN)
            return;
        GameObject goUnit = null;
        if (CSnapshotRule.LookUpGameObject(rUnit, ref goUnit))
        {
            GameFacility f = goUnit.GetComponent<GameFacility>();
            if (f)
            {
                f.DestroyTimeLimitEffect();
            }
        }
    }
    /// <summary>
    /// Same removal as OnUnitStatePercent100, but decided from the new percentage; fOldPercent is
    /// not read.
    /// </summary>
    protected void OnUnitStatePercentChange(CClientUnit rUnit, double fOldPercent, double fNewPercent)
    {
        if (rUnit.StateType != UNIT_STATE_TYPE.UST_RUN)
            return;
        // The test is >= 100, so a jump from 95 to 100 or to 104 removes the effect, while 95 to
        // 99.9 leaves it in place.
        if (fNewPercent >= 100)
        {
            GameObject goUnit = null;
            if (CSnapshotRule.LookUpGameObject(rUnit, ref goUnit))
            {
                GameFacility f = goUnit.GetComponent<GameFacility>();
                if (f)
                {
                    f.DestroyTimeLimitEffect();
                }
            }
        }
    }
    /// <summary>
    /// Only the new state matters: any change into UST_RUN creates the effect, whatever eOld was.
    /// The handler returns true whether or not a GameFacility was found.
    /// </summary>
    protected bool OnUpdateUnit_ChangeState(CClientUnit rUnit, UNIT_STATE_TYPE eOld, UNIT_STATE_TYPE eNew)
    {
        if (eNew == UNIT_STATE_TYPE.UST_RUN)
        {
            GameObject goUnit = null;
            if (CSnapshotRule.LookUpGameObject(rUnit, ref goUnit))
            {
                GameFacility f = goUnit.GetComponent<GameFacility>();
                if (f)
                {
                    f.CreateTimeLimitEffect();
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Unlike the state-change handler there is no state check, so every charge recreates the
    /// time-limit effect on a unit that has a GameFacility.
    /// </summary>
    protected bool OnUnitCharge(CClientUnit rUnit)
    {
        GameObject goUnit = null;
        if (CSnapshotRule.LookUpGameObject(rUnit, ref goUnit))
        {
            GameFacility f = goUnit.GetComponent<GameFacility>();
            if (f)
            {
                f.CreateTimeLimitEffect();
            }
        }
        return true;
    }
    /// <summary>
    /// The purchase result of GameMain.This.InAppItemBuy for the product id becomes the reactor's
    /// result.
    /// </summary>
    protected bool OnShopAuth(string strPID)
    {
        return GameMain.This.InAppItemBuy(strPID);
    }
    /// <summary>
    /// A successful login immediately asks the server to enter the land; if that request cannot be
    /// sent the login reactor reports failure through ErrorReturn.
    /// </summary>
    protected bool OnAccountLogin()
    {
        if (!this.SimulationComponent.SendLandEnter())
        {
            return CDebugRule.ErrorReturn(false);
        }
        return true;
    }
    /// <summary>
    /// Account updates need no presentation work and are accepted as is.
    /// </summary>
    protected bool OnAccountUpdate()
    {
        return true;
    }
    /// <summary>
    /// Change results are accepted without looking at eResultType or the user.
    /// </summary>
    protected bool OnAccountChange(BIND_RESULT_TYPE eResultType, string strUser)
    {
        return true;
    }
    /// <summary>
    /// The bound user name is forwarded to DRATADEXHub2Script, and its result becomes the reactor
    /// result.
    /// </summary>
    protected bool OnAccountBind(string strUser)
    {
        return DRATADEXHub2Script.This.SetBindUser(strUser);
    }

    /// <summary>
    /// The block array is not read; entering the land only calls GameMain.This.LeaveTown.
    /// </summary>
    protected bool OnLandEnter(UInt32[] aBlock)
    {
        GameMain.This.LeaveTown();

        return true;
    }

    /// <summary>
    /// Accepted with no presentation work.
    /// </summary>
    protected bool OnLoadEndTownInfo()
    {

        return true;
    }

    /// <summary>
    /// Only a successful growth plays the town level-up sound and reports
    /// SimulationComponent.Land.Level, as read at this moment, to UIGameCenterHelper; a failed
    /// growth returns true with no effect.
    /// </summary>
    protected bool OnLandGrow(bool bResult)
    {
        if (bResult)
        {
            PresentationComponent.SoundManager.PlaySoundOneshot("Sound/FX/Town Event/Levelup_Town");

            UIGameCenterHelper.Perform_LandGrow(SimulationComponent.Land.Level);
        }
        return true;
    }

    /// <summary>
    /// Accepted with no presentation work.
    /// </summary>
    protected bool OnLandReturn()
    {

        return true;
    }

    /// <summary>
    /// Effects play only for an account session (ClientOption.IsAccount) and only for positive
    /// amounts. Each currency gets at most one effect per call: uGem 3 with uGold 0 plays the gem
    /// effect once, and zero or negative amounts play nothing.
    /// </summary>
    protected bool OnLandEffect(Int32 uGem, Int32 uGold)
    {
        if (ClientOption.IsAccount)
        {
            if (uGem > 0)
                IncreaseGemEffect();

            if (uGold > 0)
                IncreaseGoldEffect();
        }
        return true;
    }


    /// <summary>
    /// Accepted with no presentation work.
    /// </summary>
    protected bool OnFriendLoad(CClientFriendInventory rFriendInventory)
    {
        return true;
    }
    /// <summary>
    /// Only asserts that the inventory is present.
    /// </summary>
    protected bool OnFriendLoadEntry(CClientFriendInventory rFriendInventory)
    {
        CDebugRule.Assert(rFriendInventory != null);
        return true;
    }

    /// <summary>
    /// Friend and NPC visits both store the visited entry in the same static
    /// ElpisBaseLoad.CheckFriend, so the later visit replaces the earlier one.
    /// </summary>
    protected bool OnFriendVisit(CClientFriend rFriend)
    {
        ElpisBaseLoad.CheckFriend = rFriend;

        return true;
    }

    protected bool OnNpcVisit(CClientFriend rFriend)
    {
        ElpisBaseLoad.CheckFriend = rFriend;

        return true;
    }

    /// <summary>
    /// These load handlers only assert that the loaded inventory is non-null; the data itself is
    /// read elsewhere.
    /// </summary>
    protected bool OnUnitLoad(CClientUnitInventory rUnitInventory)
    {
        CDebugRule.Assert(String.Empty, rUnitInventory != null);

        return true;
    }

    /// <summary>
    /// Reloads the town with false. OnAvatarReturn passes true and OnMissionLoad passes IsAccount,
    /// so the same loader is reached from three reactors with different flags.
    /// </summary>
    protected bool OnUnitRefresh(CClientUnitInventory rUnitInventory)
    {
        GameMain.This.Load_Town(false);

        return true;
    }

    protected bool OnWorkLoad(CClientWorkInventory rWorkInventory)
    {
        CDebugRule.Assert(String.Empty, rWorkInventory != null);

        return true;
    }

    protected bool OnAvatarLoad(CClientAvatarInventory rAvatarInventory)
    {
        CDebugRule.Assert(String.Empty, rAvatarInventory != null);

        return true;
    }

    /// <summary>
    /// On success the avatar's kind and level are reported to UIGameCenterHelper; a failed growth
    /// is accepted silently.
    /// </summary>
    protected bool OnAvatarGrow(CClientAvatar rHero, bool bResult)
    {
        if (bResult)
        {
            UIGameCenterHelper.Perform_AvatarGrow(rHero.KindIndex, rHero.Level);
        }
        return true;
    }

    /// <summary>
    /// Tears down the area hero before returning to town. The existence check uses Unity's object
    /// test, so an already destroyed hero counts as absent. Both hero references are cleared
    /// whether or not an object existed, and only then is the town loaded with true.
    /// </summary>
    protected bool OnAvatarReturn(CSimulationIdentity rAvatarIdentity)
    {
        CDebugRule.Assert(String.Empty, rAvatarIdentity != null);

        if (PresentationComponent.AreaHero)
        {
            GameObject.Destroy(PresentationComponent.AreaHero);
        }
        // Unity's Destroy completes only after the current frame, so clearing the references at
        // once keeps the rest of this frame from using the dying object.
        PresentationComponent.AreaHero = null;
        PresentationComponent.LandHero = null;

        GameMain.This.Load_Town(true);

        return true;
    }

    /// <summary>
    /// Loading missions also triggers the town load, passing ClientOption.IsAccount as the flag.
    /// </summary>
    protected bool OnMissionLoad(CClientMissionInventory rMissionInventory)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnMissionLoad()");
        CDebugRule.Assert(String.Empty, rMissionInventory != null);

        bool bIsAccount = ClientOption.IsAccount;

        GameMain.This.Load_Town(bIsAccount);

        return true;
    }

    /// <summary>
    /// The mission acquire, discard, reward and link reactors are accepted with no presentation
    /// work; their arguments are not read.
    /// </summary>
    protected bool OnMissionAcquire(CClientMission rMission)
    {

        return true;
    }

    protected bool OnMissionDiscard(CSimulationIdentity rMissionIdentity)
    {

        return true;
    }

    protected bool OnMissionReward(CSimulationIdentity rMissionIdentity, Int32 uGold, Int32 uGem)
    {

        return true;
    }

    protected bool OnMissionLink(CClientMission rMission)
    {

        return true;
    }

    /// <summary>
    /// Refreshes the avatar's weapon enchant visuals through its GameActor; the item argument is
    /// not read. When no GameActor is returned the call is skipped and the handler still returns
    /// true.
    /// </summary>
    protected bool OnEquipItemEnchant(CClientAvatar rAvatar, CClientItem rItem)
    {
        GameActor aa = CSnapshotRule.ActorGetComponent<GameActor>(rAvatar);

        if (aa != null)
        {
            aa.CheckWeaponEnchant();
        }
        return true;
    }

    /// <summary>
    /// Signals GameMain that the shop purchase flow has finished.
    /// </summary>
    protected void OnShopEnd()
    {
        GameMain.This.ShopItemBuyFinish();
    }

    /// <summary>
    /// Shows the loading image, blinks the area hero to the simulation hero's source point, then
    /// loads the scene of the current area. There is no null check, so AreaHero, its
    /// ActorController and SimulationComponent.Area must all exist when this runs.
    /// </summary>
    protected bool OnFriendAgree()
    {
        NGUI_Main.Instance.ShowLoadingImage(true);

        var ac = PresentationComponent.AreaHero.GetComponent<ActorController>();
        Vector3 v = CUnityRule.ConvertVector3d(SimulationComponent.Hero.Location.SourcePoint);
        ac.DoBlink(v);

        CDebugRule.Log(LOG_TYPE.DEBUG, "SimulationComponent.Area.SceneIndex : " + SimulationComponent.Area.SceneIndex);

        GameMain.This.LoadLevel(SimulationComponent.Area.SceneIndex);

        return true;

    }

    /// <summary>
    /// Snaps the area hero onto the simulation hero's source point and then calls SetGroudPos on
    /// its ActorController; AreaHero must exist.
    /// </summary>
    protected bool OnFriendJoin()
    {
        PresentationComponent.AreaHero.transform.position = CUnityRule.ConvertVector3d(SimulationComponent.Hero.Location.SourcePoint);
        PresentationComponent.AreaHero.GetComponent<ActorController>().SetGroudPos();

        return true;
    }

    /// <summary>
    /// Aggro is passed to the mob's NpcAI only while an area exists; outside an area, or when the
    /// mob has no NpcAI, nothing happens.
    /// </summary>
    protected bool OnAgroCheck(CClientMob mob, CClientEnemy enemy)
    {
        if (SimulationComponent.IsExistArea())
        {
            NpcAI ai = CSnapshotRule.ActorGetComponent<NpcAI>(mob);
            if (ai != null)
                ai.AgroCheck(enemy.Self);
        }
        return true;
    }

    /// <summary>
    /// oldKindIndex is not read; only the avatar's new kind index is reported.
    /// </summary>
    protected bool OnAvatarUpgrade(CClientAvatar rAvatar, UInt32 oldKindIndex)
    {
        UIGameCenterHelper.Perform_AvatarUpgrade(rAvatar.KindIndex);
        return true;
    }

    /// <summary>
    /// Same hero teardown as OnAvatarReturn, then leaves the town and starts the game in the given
    /// scene. idxArea is not read; only sceneindex picks what is loaded.
    /// </summary>
    protected bool OnAreaEnter(UInt32 idxArea, UInt32 sceneindex)
    {
        if (PresentationComponent.AreaHero)
        {
            GameObject.Destroy(PresentationComponent.AreaHero);
        }

        PresentationComponent.AreaHero = null;
        PresentationComponent.LandHero = null;

        GameMain.This.LeaveTown();

        GameMain.This.StartGame(sceneindex);

        return true;
    }

    /// <summary>
    /// Only shows the loading image; the scene change itself is driven by other reactors.
    /// </summary>
    protected bool OnAreaNotify()
    {
        NGUI_Main.Instance.ShowLoadingImage(true);

        return true;
    }

    /// <summary>
    /// Leaving the area drops the zone connection through the task component; a failed disconnect
    /// is reported with ErrorReturn.
    /// </summary>
    protected bool OnAreaLeave()
    {
        if (!this.TaskComponent.DisconnectZone())
        {
            return CDebugRule.ErrorReturn(false);
        }


        return true;
    }

    /// <summary>
    /// Opens the stage-clear UI for the avatar and area identities as given.
    /// </summary>
    protected bool OnAreaClear(CSimulationIdentity rAvatarIdentity, CSimulationIdentity rAreaIdentity)
    {
        UIOpenHelper.Open_DungeonStageClear(rAvatarIdentity, rAreaIdentity);
        return true;
    }

    /// <summary>
    /// Blinks the avatar to the next location. The ActorController lookup result is not checked, so
    /// the avatar must have one.
    /// </summary>
    protected bool OnAreaNext(CSimulationIdentity rAvatarIdentity, POINT_3D<float> rLocation)
    {
        ActorController acController = CSnapshotRule.ActorGetComponent<ActorController>(rAvatarIdentity.Identity);
        Vector3 v = CUnityRule.ConvertVector3d(rLocation);
        acController.DoBlink(v);
        return true;
    }

    /// <summary>
    /// Marks the dungeon as cleared and requests the return popup. When the land's Ep is not an
    /// empty point the reward popup opens now; otherwise only the area index is stored in
    /// UISavedValue.DungeonClearAreaIndex. rAreaIdentity is not read.
    /// </summary>
    protected bool OnAreaResult(CSimulationIdentity rAreaIdentity, UInt32 idxArea)
    {
        UISavedValue.IsDungeonClear = true;
        UISavedValue.IsNeedDungeonClearReturnPopup = true;

        CClientLand pLand = SimulationComponent.Land;
        if (!pLand.Ep.IsEmptyPoint())
        {
            UIOpenHelper.OpenPopup_DungeonReward(idxArea);
        }
        else
        {
            UISavedValue.DungeonClearAreaIndex = idxArea;
        }

        return true;
    }

    /// <summary>
    /// The weapon, armor, mastery and duration ability reactors are accepted with no presentation
    /// work.
    /// </summary>
    protected bool OnAbilityWeapon(Int32 nTAP, Int32 nTMP, float fTAS)
    {

        return true;
    }

    protected bool OnAbilityArmor(Int32 nTDP)
    {

        return true;
    }

    protected bool OnAbilityMastery()
    {

        return true;
    }

    protected bool OnAbilityDuration()
    {

        return true;
    }

    /// <summary>
    /// Attaches the HP recovery effect to the actor's snapshot at the node TempEffect names. A
    /// missing snapshot makes the reactor fail through ErrorReturn.
    /// </summary>
    protected bool OnAbilityHp(CClientActor rActor)
    {
        GameObject goSnapshot = null;

        if (!PresentationComponent.SnapshotManager.LookupSnapshot(rActor.Snapshot, ref goSnapshot))
        {
            return CDebugRule.ErrorReturn(false);
        }

        GameMain.ObjectFactory.CreateEffectAttach(TempEffect.HPRecovery.FxName, goSnapshot, TempEffect.HPRecovery.NodeName);

        return true;
    }

    /// <summary>
    /// Only gains (bAdd true) show the MP recovery effect; a loss returns true without even looking
    /// up the snapshot.
    /// </summary>
    protected bool OnAbilityMp(CClientAvatar rAvatar, Boolean bAdd)
    {
        if (bAdd)
        {
            GameObject goSnapshot = null;
            if (!PresentationComponent.SnapshotManager.LookupSnapshot(rAvatar.Snapshot, ref goSnapshot))
            {
                return CDebugRule.ErrorReturn(false);
            }

            GameMain.ObjectFactory.CreateEffectAttach(TempEffect.MPRecovery.FxName, goSnapshot, TempEffect.MPRecovery.NodeName);
        }

        return true;
    }

    /// <summary>
    /// LP changes are accepted with no presentation work.
    /// </summary>
    protected bool OnAbilityLp(CClientAvatar rAvatar, Boolean bAdd)
    {

        return true;
    }

    /// <summary>
    /// Item load and look reactors are accepted with no presentation work.
    /// </summary>
    protected bool OnItemLoad()
    {

        return true;
    }

    protected bool OnItemLook()
    {

        return true;
    }

    /// <summary>
    /// Same two table lookups as OnItemEquip, but forwards to ActorController.OnItemReEquip and
    /// makes no Game Center report. A missing table or row fails before the actor is touched, while
    /// a missing controller still returns true.
    /// </summary>
    protected bool OnItemReEquip(CClientAvatar rAvatar, CClientItem rItem)
    {
        UIHelper.Log("Item : " + rItem.ItemIndex);

        CEquipmentItemTable rEquipmentItemTable = null;
        if (!this.ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ITEM, ref rEquipmentItemTable))
        {
            return CDebugRule.ErrorReturn(false);
        }

        CEquipmentItem rEquipment = null;
        if (!rEquipmentItemTable.LookupData(rItem.ItemIndex, ref rEquipment))
        {
            return CDebugRule.ErrorReturn(false);
        }

        ActorController acController = null;
        if (CSnapshotRule.LookUpActorController(rAvatar, ref acController))
        {
            acController.OnItemReEquip(rItem, rItem.ItemIndex, rEquipment);
        }

        return true;
    }

    /// <summary>
    /// Resolves the item's equipment row from the EQUIPMENT_ITEM table before showing it on the
    /// avatar. Both lookups must succeed or the reactor fails; the actor update itself is optional.
    /// </summary>
    protected bool OnItemEquip(CClientAvatar rAvatar, CClientItem rItem)
    {
        UIHelper.Log("Item : " + rItem.ItemIndex);

        CEquipmentItemTable rEquipmentItemTable = null;
        if (!this.ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ITEM, ref rEquipmentItemTable))
        {
            return CDebugRule.ErrorReturn(false);
        }

        CEquipmentItem rEquipment = null;
        if (!rEquipmentItemTable.LookupData(rItem.ItemIndex, ref rEquipment))
        {
            return CDebugRule.ErrorReturn(false);
        }

        ActorController acController = null;
        if (CSnapshotRule.LookUpActorController(rAvatar, ref acController))
        {
            acController.OnItemEquip(rItem, rItem.ItemIndex, rEquipment, false);
        }

        // Only accessory-slot items trigger the Perform_Wing report, with the item index.
        if (rItem.SlotType == EQUIP_TYPE.EQUIP_ACCESSARY)
        {
            UIGameCenterHelper.Perform_Wing(rItem.ItemIndex);
        }
        return true;
    }

    /// <summary>
    /// The slot to clear comes from the equipment table row's SlotType, not from rItem.SlotType as
    /// in OnItemEquip; an item missing from the table makes the reactor fail.
    /// </summary>
    protected bool OnItemStrip(CClientAvatar rAvatar, CClientItem rItem)
    {
        CEquipmentItemTable rEquipmentItemTable = null;
        if (!this.ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ITEM, ref rEquipmentItemTable))
        {
            return CDebugRule.ErrorReturn(false);
        }

        CEquipmentItem rEquipment = null;
        if (!rEquipmentItemTable.LookupData(rItem.ItemIndex, ref rEquipment))
        {
            return CDebugRule.ErrorReturn(false);
        }

        ActorController acController = null;
        if (CSnapshotRule.LookUpActorController(rAvatar, ref acController))
        {
            acController.OnItemStrip(rEquipment.SlotType, false);
        }

        return true;
    }

    /// <summary>
    /// Creates the drop object and places it at the converted location. It is parented under the
    /// page controller's DropItemParent when a page controller exists, otherwise it gets a null
    /// parent.
    /// </summary>
    protected bool OnItemAttach(CClientItem rItem, POINT_3D<float> pt3dLocation)
    {
        GameObject goItem = GameMain.ObjectFactory.CreateDropItem(rItem);
        
        NGUI_PageControllerBase pBase = NGUI_Main.Instance.PageController;

        if (pBase != null)
            goItem.GetComponent<GameDropItem>().Init(pBase.DropItemParent, CUnityRule.ConvertVector3d(pt3dLocation));
        else
            goItem.GetComponent<GameDropItem>().Init(null, CUnityRule.ConvertVector3d(pt3dLocation));

        return true;
    }

    /// <summary>
    /// Destroys the item's snapshot object; a snapshot that cannot be found makes the reactor fail.
    /// </summary>
    protected bool OnItemDetach(CClientItem rItem)
    {
        GameObject goSnapshot = null;

        if (!PresentationComponent.SnapshotManager.LookupSnapshot(rItem.Snapshot, ref goSnapshot))
        {
            return CDebugRule.ErrorReturn(false);
        }

        GameObject.Destroy(goSnapshot);

        return true;
    }

    /// <summary>
    /// Same as OnItemAttach, but the parent choice depends on NGUI_Main.IsLive, so PageController
    /// must exist whenever the UI is live.
    /// </summary>
    protected bool OnItemDrop(CClientItem rItem, POINT_3D<float> pt3dLocation)
    {
        GameObject goItem = GameMain.ObjectFactory.CreateDropItem(rItem);
        if(NGUI_Main.IsLive)
            goItem.GetComponent<GameDropItem>().Init(NGUI_Main.Instance.PageController.DropItemParent, CUnityRule.ConvertVector3d(pt3dLocation));
        else
            goItem.GetComponent<GameDropItem>().Init(null, CUnityRule.ConvertVector3d(pt3dLocation));

        return true;
    }

    /// <summary>
    /// The picked-up item's snapshot is removed for every picker. Only when the picker is the local
    /// area hero and the UI is live is an ItemGetDirection added to fly an effect from the item
    /// toward the item box.
    /// </summary>
    protected bool OnItemPickup(CClientItem rItem, CSimulationIdentity rAvatarIdentity)
    {
        GameObject goSnapshot = null;

        if (!PresentationComponent.SnapshotManager.LookupSnapshot(rItem.Snapshot, ref goSnapshot))
        {
            return CDebugRule.ErrorReturn(false);
        }

        // The null test on AreaHero comes first, so GetComponent is never called on a missing
        // hero; the identity match compares its simulation actor with the picker.
        if (PresentationComponent.AreaHero != null && PresentationComponent.AreaHero.GetComponent<GameActor>().SimulActor.Self.IsSame(rAvatarIdentity) && NGUI_Main.IsLive)
        {
            
            NGUI_PageControllerBase pBase = NGUI_Main.Instance.PageController;
            CameraControl cameraControl = PresentationComponent.AreaHero.GetComponentInChildren<CameraControl>();

            // The effect settings are looked up from the item's GetEffectIndex.
            NodeFxUnit rNodeFxUnit = DropItemGetEffect.FindData(rItem.GetEffectIndex);

            CSnapshotRule.CheckAddControl<ItemGetDirection>(goSnapshot)
                .ToUI(pBase.DropEffectParent, goSnapshot.transform.position, pBase.EffectTargetPosition_ItemBox, cameraControl.CameraBackwardOffsetCurrent, pBase.EffectTarget_ItemBox, rNodeFxUnit);

        }

        // The snapshot is destroyed whether or not the fly effect was started.
        GameObject.Destroy(goSnapshot);

        return true;

    }

    /// <summary>
    /// Picks a spot near the mob through its MoveAgent.FindRandomPos with arguments 1 and 2, and
    /// sends an item-call request naming the local hero, the item, the mob and that spot. If no
    /// spot is found the mob's position is logged as an error; if the mob has no game object
    /// nothing is sent. The result is true in all cases.
    /// </summary>
    protected bool OnItemCall(CClientMob rMob, CSimulationIdentity rItemIdentity)
    {
        GameObject goOwner = null;

        if (CSnapshotRule.LookUpGameObject(rMob, ref goOwner))
        {
            Vector3 rTarget = new Vector3();

            if (goOwner.GetComponent<MoveAgent>().FindRandomPos(1, 2, out rTarget))
            {
                this.SimulationComponent.SendItemCall(PresentationComponent.AreaHero.GetComponent<GameActor>().SimulActor as CClientAvatar, rItemIdentity, rMob.Self, CUnityRule.ConvertVector(rTarget));
            }
            else
            {
                CDebugRule.Error(String.Concat("Error!!!!!  FindRandomPos() Failed!! Pos = ", goOwner.transform.position));
            }


        }

        return true;
    }

    /// <summary>
    /// Maps the kept item to its gacha box type and reports it through Perform_Gacha.
    /// </summary>
    protected bool OnItemKeep(CClientItem rItem)
    {
        GACHA_TYPE type = UITableHelper.instance.GetGachaBoxType(rItem.ItemIndex);

        UIGameCenterHelper.Perform_Gacha(type);

        return true;
    }

    /// <summary>
    /// Only logs each skill of the hero; SimulationComponent.Hero must be set.
    /// </summary>
    protected bool OnSkillLoad()
    {
        CClientAvatar rHero = this.SimulationComponent.Hero;

        foreach (CClientSkill rClientSkill in rHero.SkillInventory.IterateContent())
        {
            CDebugRule.Log(LOG_TYPE.DEBUG, rClientSkill.ToString());
        }

        return true;
    }

    /// <summary>
    /// Builds the local hero's game object and stores it as AreaHero. It then applies PvP wing
    /// hiding and the keeper laser control, plays a silent death for a dead avatar, shows visible
    /// equipment and restores active duration abilities. An avatar that cannot be found returns
    /// true with nothing created.
    /// </summary>
    protected bool OnAvatarSpawn(CSimulationIdentity rAvatarIdentity)
    {
        CClientAvatar rAvatar = null;
        if (CSnapshotRule.LookUpSimulActor(rAvatarIdentity.Identity, ref rAvatar))
        {
            PresentationComponent.AreaHero = GameMain.ObjectFactory.CreatePlayer(ref rAvatar, true);

            // The position uses ConvertVector here, while the other-player path in OnAvatarAttach
            // uses ConvertVector3d.
            PresentationComponent.AreaHero.transform.position = CUnityRule.ConvertVector(rAvatar.Location.SourcePoint);
            PresentationComponent.AreaHero.transform.eulerAngles = new Vector3(0.0f, rAvatar.Location.Direction, 0.0f);

            ActorController ac = null;
            // The lookup result is ignored; ac stays null when no controller exists, and the steps
            // below check it before use.
            CSnapshotRule.LookUpActorController(rAvatar, ref ac);

            CClientArea area = SimulationComponent.Area;

            if (area != null && area.IsPlayerKill)
            {
                if (ac)
                {
                    ac.gameActor.HideWing = TeamMarkDataTable.This.FindAreaHideWing(area.AreaIndex);
                }

                // A PvP area with a non-zero PvpTargetUnitIndex gets the keeper laser control on
                // the hero.
                if (area.PvpTargetUnitIndex != 0)
                {
                    CSnapshotRule.CheckAddControl<PVPKeeperLaserControl>(PresentationComponent.AreaHero);
                }
            }

            if (rAvatar.ConditionType == CONDITION_TYPE.CONDITION_DEATH)
            {
                if (ac != null)
                    ac.DoDie(false);
            }

            CEquipmentItemTable rEquipmentItemTable = null;
            if (!this.ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ITEM, ref rEquipmentItemTable))
            {
                CDebugRule.Error();
                return false;
            }

            CEquipmentItem rEquipment = null;

            foreach (CClientItem rItem in rAvatar.SlotInventory.IterateContent())
            {
                // The table lookup comes before the visibility check, so even hidden items must
                // have a row. A missing row stops the spawn with false after earlier items were
                // already shown.
                if (!rEquipmentItemTable.LookupData(rItem.ItemIndex, ref rEquipment))
                {
                    CDebugRule.Error();
                    return false;
                }

                if (!rAvatar.IsVisibleEquipItem(rItem))
                    continue;

                if (ac != null)
                {
                    ac.OnItemEquip(rItem, rItem.ItemIndex, rEquipment, false);
                }
            }

            foreach (CClientDynashot rDynashot in rAvatar.DynashotInventory.IterateContent())
            {
                // Abilities whose time has passed are skipped, so only live dynashots are
                // restored.
                if (rDynashot.IsPassTime) continue;

                // Passing a null caster means no caster object is looked up, and false marks the
                // ability as a restore rather than a new cast.
                if (!this.OnDynashotActive(null, rAvatar, rDynashot.Self, rDynashot.AbilityIndex, rDynashot.SortType, rDynashot.AbilityType, false))
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }

            return true;
        }


        return true;
    }

    /// <summary>
    /// Marks the actor's GameActor as published when its game object is found; otherwise nothing
    /// changes.
    /// </summary>
    protected bool OnActorPublish(CClientActor rActor)
    {
        GameObject goSnapshot = null;
        if (CSnapshotRule.LookUpGameObject(rActor, ref goSnapshot))
        {
            goSnapshot.GetComponent<GameActor>().IsPublish = true;
        }

        return true;
    }


    /// <summary>
    /// Creates another player's game object with false for the second CreatePlayer argument and
    /// does not touch AreaHero. Compared with OnAvatarSpawn it shows no equipment and restores
    /// every dynashot without the IsPassTime skip. An unknown avatar is ignored with true.
    /// </summary>
    protected bool OnAvatarAttach(CSimulationIdentity rAvatarIdentity)
    {
        CClientAvatar rAvatar = null;
        GameObject goSnapshot = null;
        
        if (CSnapshotRule.LookUpSimulActor(rAvatarIdentity, ref rAvatar))
        {
            goSnapshot = GameMain.ObjectFactory.CreatePlayer(ref rAvatar, false);

            goSnapshot.transform.position = CUnityRule.ConvertVector3d(rAvatar.Location.SourcePoint);
            goSnapshot.transform.eulerAngles = new Vector3(0.0f, rAvatar.Location.Direction, 0.0f);
        }
        else
        {
            return true;
        }


        // The controller lookup result is ignored; ac stays null when none exists.
        ActorController ac = null;
        CSnapshotRule.LookUpActorController(rAvatar, ref ac);

        CClientArea area = SimulationComponent.Area;

        if (area != null && area.IsPlayerKill)
        {
            if (ac)
            {
                ac.gameActor.HideWing = TeamMarkDataTable.This.FindAreaHideWing(area.AreaIndex);
            }

            if (area.PvpTargetUnitIndex != 0)
            {
                CSnapshotRule.CheckAddControl<PVPKeeperLaserControl>(goSnapshot);
            }
        }

        if (rAvatar.ConditionType == CONDITION_TYPE.CONDITION_DEATH)
        {
            if (ac)
                ac.DoDie(false);
        }

        foreach (CClientDynashot rDynashot in rAvatar.DynashotInventory.IterateContent())
        {
            if (!this.OnDynashotActive(null, rAvatar, rDynashot.Self, rDynashot.AbilityIndex, rDynashot.SortType, rDynashot.AbilityType, false))
            {
                return CDebugRule.ErrorReturn(false);
            }
        }

        return true;
    }

    /// <summary>
    /// Reapplies every visible slot item to the avatar. As in OnAvatarSpawn, every item must have
    /// an equipment row; the first missing one is logged with its index and ends the loop with
    /// false.
    /// </summary>
    protected bool OnAvatarLook(CSimulationIdentity rAvatarIdentity)
    {
        CClientAvatar rAvatar = null;

        if (CSnapshotRule.LookUpSimulActor(rAvatarIdentity, ref rAvatar))
        {
            CEquipmentItemTable rEquipmentItemTable = null;
            if (!this.ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ITEM, ref rEquipmentItemTable))
            {
                CDebugRule.Error();
                return false;
            }

            CEquipmentItem rEquipment = null;

            foreach (CClientItem rItem in rAvatar.SlotInventory.IterateContent())
            {
                if (!rEquipmentItemTable.LookupData(rItem.ItemIndex, ref rEquipment))
                {
                    CDebugRule.Error("Error Equip Item : " + rItem.ItemIndex);
                    return false;
                }

                if (!rAvatar.IsVisibleEquipItem(rItem))
                    continue;

                // The controller is looked up again for each item; without one the items are
                // skipped silently.
                ActorController acController = null;
                if (CSnapshotRule.LookUpActorController(rAvatar, ref acController))
                {
                    acController.OnItemEquip(rItem, rItem.ItemIndex, rEquipment, false);
                }
            }
        }

        return true;
    }

    /// <summary>
    /// XP gains need no presentation work here.
    /// </summary>
    protected bool OnAvatarGain(Int32 uDeltaXP)
    {
        return true;
    }

    /// <summary>
    /// Every promoted avatar with a game object gets the head and body level-up effects. Only the
    /// local area hero also plays the level-up sound at its position and reports its new kind and
    /// level to UIGameCenterHelper.
    /// </summary>
    protected bool OnAvatarPromote(CSimulationIdentity rAvatarIdentity)
    {
        GameObject goAvatar = null;

        if (CSnapshotRule.LookUpGameActorObject(rAvatarIdentity, ref goAvatar))
        {
            if (goAvatar == PresentationComponent.AreaHero)
            {
                
                PresentationComponent.SoundManager.PlaySoundOneshot("Sound/FX/Character Event/Levelup_At_Field", goAvatar.transform.position);
                CClientAvatar avatar = null;
                if(CClientSimulationComponent.Instance.ActorManager.LookupActor<CClientAvatar>(rAvatarIdentity, ref avatar))
                {
                    UIGameCenterHelper.Perform_AvatarGrow(avatar.KindIndex, avatar.Level);
                }
            }

            GameMain.ObjectFactory.CreateEffectAttach(TempEffect.LevelupHeadEffect, goAvatar);
            GameMain.ObjectFactory.CreateEffectAttach(TempEffect.LevelupEffect, goAvatar);

        }

        return true;
    }

    /// <summary>
    /// Revives the avatar and plays the rebirth sound at its position; the helper identity is not
    /// read and an avatar with no controller is ignored.
    /// </summary>
    protected bool OnAvatarRevival(CSimulationIdentity rHelper, CSimulationIdentity rAvatarIdentity)
    {
        ActorController acController = null;

        if (CSnapshotRule.LookUpActorController(rAvatarIdentity, ref acController))
        {
            acController.DoRevival();

            PresentationComponent.SoundManager.PlaySoundOneshot("Sound/FX/Character Event/Rebirth", acController.gameObject.transform.position);
        }


        return true;
    }

    /// <summary>
    /// Combat mode and any running skill are cleared before the move stop, so the avatar lands at
    /// the new point and direction with no action still running.
    /// </summary>
    protected bool OnAvatarTeleport(CClientAvatar rAvatar)
    {
        GameObject goAvatar = null;

        if (CSnapshotRule.LookUpGameObject(rAvatar, ref goAvatar))
        {
            ActorController ac = goAvatar.GetComponent<ActorController>();
            ac.DoReleaseCombatMode();
            ac.DoSkillCancel();

            ac.DoMoveStop(CUnityRule.ConvertVector3d(rAvatar.Location.SourcePoint), rAvatar.Location.Direction);
        }

        return true;
    }

    /// <summary>
    /// Detach is accepted with no presentation work here.
    /// </summary>
    protected bool OnAvatarDetach(CSimulationIdentity rAvatarIdentity)
    {

        return true;
    }

    /// <summary>
    /// Chat is only logged as "name : message"; eChatType is not read.
    /// </summary>
    protected bool OnAvatarChat(CSimulationIdentity rAvatarIdentity, CHAT_TYPE eChatType, String strCharecterName, String strMessage)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, String.Format("{0} : {1}", strCharecterName, strMessage));

        return true;
    }

    /// <summary>
    /// The source must be an avatar known to the ActorManager; if it is not, the emotion is dropped
    /// and the reactor still returns true.
    /// </summary>
    protected bool OnAvatarEmotion(UInt32 idxMotion, CSimulationIdentity rSourceIdentity, CSimulationIdentity rTargetIdentity)
    {
        CClientAvatar source = null;

        if (!CClientSimulationComponent.Instance.ActorManager.LookupActor(rSourceIdentity, ref source))
            return true;

        // The EmotionAgent is obtained through ActorCheckComponent and used without a null check.
        EmotionAgent agent = CSnapshotRule.ActorCheckComponent<EmotionAgent>(source);

        CClientAvatar target = null;

        //  대상이 없는 경우는 이모션 전체 출력.
        if (!CClientSimulationComponent.Instance.ActorManager.LookupActor(rTargetIdentity, ref target))
        {
            agent.AddEmotion(idxMotion, source.Name, null);
        }
        else
        {
            agent.AddEmotion(idxMotion, source.Name, target.Name);
        }

        return true;
    }

    /// <summary>
    /// Builds the mob's game object at its source point and direction, hands it to its manager and
    /// places it with SetGroudPos. The appear effect is set only for new appearances, a dead mob
    /// dies silently, and all of its dynashots are restored without the IsPassTime skip.
    /// </summary>
    protected bool OnMobAttach(CClientMob rMob, CSimulationIdentity rManagerIdentity, Boolean bAppear)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnMobAttach call ID : " + rMob.Self.Identity);

        GameObject mob = GameMain.ObjectFactory.CreateNonPlayer(ref rMob, true);

        mob.transform.position = CUnityRule.ConvertVector3d(rMob.Location.SourcePoint);
        mob.transform.eulerAngles = new Vector3(0.0f, rMob.Location.Direction, 0.0f);

        ActorController ac = mob.GetComponent<ActorController>();
        ac.DoOwnerChange(rManagerIdentity);
        ac.SetGroudPos();

        // bAppear only sets the MobRegen appear effect; a mob attached without it gets none.
        if (bAppear)
        {
            mob.GetComponent<GameActor>().AppearEffect = TempEffect.MobRegen;
        }

        if (rMob.ConditionType == CONDITION_TYPE.CONDITION_DEATH)
        {
            ActorController acController = null;
            if (CSnapshotRule.LookUpActorController(rMob, ref acController))
            {
                acController.DoDie(false);
            }
        }

        foreach (CClientDynashot rDynashot in rMob.DynashotInventory.IterateContent())
        {
            if (!this.OnDynashotActive(null, rMob, rDynashot.Self, rDynashot.AbilityIndex, rDynashot.SortType, rDynashot.AbilityType, false))
            {
                return CDebugRule.ErrorReturn(false);
            }
        }

        CClientArea area = SimulationComponent.Area;
        if (area != null)
        {
            // The mob becomes the arena target when the area is PvP and its kind index matches:
            // PvpTargetUnitIndex 12 with a mob of KindIndex 12 sets ArenaManager.TargetObject to
            // this mob.
            if (area.IsPlayerKill && area.PvpTargetUnitIndex == rMob.KindIndex)
            {
                PresentationComponent.ArenaManager.TargetObject = mob;
            }
        }
        return true;
    }

    /// <summary>
    /// Mob removal needs no work in this handler.
    /// </summary>
    protected bool OnMobDetach(CSimulationIdentity rMobIdentity)
    {
        return true;
    }

    /// <summary>
    /// Blink moves are always applied. Any other move type is applied only when the controller's
    /// IsSendPacketEnable returns false, so actors for which it returns true ignore the server's
    /// point moves.
    /// </summary>
    protected bool OnMovePoint(ZTOC_MOVE_POINT sOperand)
    {
        GameObject goSource = null;
        if (CSnapshotRule.LookUpGameActorObject(sOperand.idSource, ref goSource))
        {
            ActorController acController = goSource.GetComponent<ActorController>();

            if (sOperand.eMoveType == MOVE_TYPE.MT_POINT_BLINK)
            {
                acController.DoMovePoint(CUnityRule.ConvertVector3d(sOperand.pt3dSource), CUnityRule.ConvertVector3d(sOperand.pt3dTarget), sOperand.eMoveType);
            }
            else if (!acController.IsSendPacketEnable())
            {
                acController.DoMovePoint(CUnityRule.ConvertVector3d(sOperand.pt3dSource), CUnityRule.ConvertVector3d(sOperand.pt3dTarget), sOperand.eMoveType);
            }
        }

        return true;
    }

    /// <summary>
    /// Stops are applied without the IsSendPacketEnable gate, so the server's stop point and
    /// direction are always taken.
    /// </summary>
    protected bool OnMoveStop(ZTOC_MOVE_STOP sOperand)
    {
        GameObject goSource = null;
        if (CSnapshotRule.LookUpGameActorObject(sOperand.idSource, ref goSource))
        {
            ActorController acController = goSource.GetComponent<ActorController>();
            acController.DoMoveStop(CUnityRule.ConvertVector3d(sOperand.pt3dSource), sOperand.fDirection);
        }

        return true;
    }

    /// <summary>
    /// Target moves use the same IsSendPacketEnable gate as point moves. The target lookup's result
    /// is ignored, so goTarget may be null when passed on.
    /// </summary>
    protected bool OnMoveTarget(CClientActor SimulActor, ZTOC_MOVE_TARGET sOperand)
    {
        GameObject goSource = null;
        if (CSnapshotRule.LookUpGameObject(SimulActor, ref goSource))
        {
            ActorController acController = goSource.GetComponent<ActorController>();
            if (!acController.IsSendPacketEnable())
            {
                GameObject goTarget = null;
                CSnapshotRule.LookUpGameActorObject(sOperand.idTarget, ref goTarget);

                acController.DoMoveTarget(CUnityRule.ConvertVector3d(sOperand.pt3dSource), goTarget, CUnityRule.ConvertVector3d(sOperand.pt3dTarget), sOperand.eMoveType, -1.0f);
            }
        }


        return true;
    }

    /// <summary>
    /// Move updates need no presentation work here.
    /// </summary>
    protected bool OnMoveUpdate(CClientActor SimulActor, ZTOC_MOVE_UPDATE sOperand)
    {
        return true;
    }

    /// <summary>
    /// Attacks by keeper-race mobs are skipped entirely. For any other actor with a game object,
    /// the attack starts at the packet's point with its attack type, the target object if found
    /// (else null) and a HitInfo built from the packet.
    /// </summary>
    protected bool OnCombatAttack(CClientActor SimulActor, ZTOC_COMBAT_ATTACK sOperand)
    {
        GameObject goSource = null;

        if (SimulActor.Self.Type == SOB_TYPE.MOB)
        {
            CClientMob rMob = SimulActor as CClientMob;
            if (rMob.RaceType == RACE_TYPE.RACE_KEEPER)
            {
                return true;
            }
        }

        if (CSnapshotRule.LookUpGameObject(SimulActor, ref goSource))
        {
            ActorController acController = goSource.GetComponent<ActorController>();
            {
                GameObject goTarget = null;
                CSnapshotRule.LookUpGameActorObject(sOperand.idTarget, ref goTarget);
                HitInfo pHitInfo = new HitInfo(sOperand);

                acController.DoAttackStart(CUnityRule.ConvertVector3d(sOperand.pt3dPoint), (Int32)sOperand.uAttackType, goTarget, pHitInfo);
            }
        }

        return true;
    }

    /// <summary>
    /// The defending actor is the one named by idTarget, and the attacker's object comes from
    /// idSource; that object stays null if it is not found and is passed on anyway.
    /// </summary>
    protected bool OnCombatDefence(ZTOC_COMBAT_DEFENCE sOperand)
    {
        ActorController acController = null;
        GameObject go = null;

        CSnapshotRule.LookUpGameActorObject(sOperand.idSource, ref go);

        if (CSnapshotRule.LookUpActorController(sOperand.idTarget, ref acController))
        {
            acController.DoDefence(go, ref sOperand);
        }

        return true;
    }

    /// <summary>
    /// Here the controller comes from idSource and the object passed in comes from idTarget, the
    /// reverse of OnCombatDefence; the operand is passed by reference.
    /// </summary>
    protected bool OnCombatDamage(ZTOC_COMBAT_DAMAGE sOperand)
    {
        ActorController acController = null;
        GameObject go = null;

        CSnapshotRule.LookUpGameActorObject(sOperand.idTarget, ref go);

        if (CSnapshotRule.LookUpActorController(sOperand.idSource, ref acController))
        {
            acController.DoUnderDamage(go, ref sOperand);
        }

        return true;
    }

    /// <summary>
    /// The dying actor plays DoDie(true), unlike the false used when already-dead actors are
    /// spawned. All duration abilities are then removed, even if no controller was found.
    /// </summary>
    protected bool OnCombatDeath(ZTOC_COMBAT_DEATH sOperand)
    {
        ActorController acController = null;
        if (CSnapshotRule.LookUpActorController(sOperand.idSource, ref acController))
        {
            acController.DoDie(true);
        }

        DurationAbilityController acDurationAbilityControll = CSnapshotRule.ActorGetComponent<DurationAbilityController>(sOperand.idSource);

        if (acDurationAbilityControll != null)
        {
            acDurationAbilityControll.RemoveAllAbility();
        }

        return true;
    }

    /// <summary>
    /// Any result other than success cancels the running skill and stops there; success hands the
    /// packet to the actor's SkillAgent.
    /// </summary>
    protected bool OnSkillState(CClientActor SimulActor, ZTOC_SKILL_STATE sOperand)
    {
        GameObject goSource = null;
        if (CSnapshotRule.LookUpGameObject(SimulActor, ref goSource))
        {
            if (sOperand.eSkillResult != SKILL_RESULT.SRESULT_SUCESS)
            {
                goSource.GetComponent<ActorController>().DoSkillCancel();
                return true;
            }

            if (sOperand.eSkillResult == SKILL_RESULT.SRESULT_SUCESS)
            {
                goSource.GetComponent<SkillAgent>().PacketExcute(ref sOperand);
            }

        }

        return true;
    }

    /// <summary>
    /// Changes which manager owns the actor when its controller is found.
    /// </summary>
    protected bool OnMobManager(CClientActor SimulActor, CSimulationIdentity rManagerIdentity)
    {
        ActorController acController = null;
        if (CSnapshotRule.LookUpActorController(SimulActor, ref acController))
        {
            acController.DoOwnerChange(rManagerIdentity);
        }

        return true;
    }

    /// <summary>
    /// Starts AI wandering between the packet's source and target points, with the owner identity
    /// rebuilt from idOwner.
    /// </summary>
    protected bool OnMobWander(CClientActor SimulActor, ZTOC_MOB_WANDER sOperand)
    {
        ActorController acController = null;
        if (CSnapshotRule.LookUpActorController(SimulActor, ref acController))
        {
            acController.DoAIWander(new CSimulationIdentity(sOperand.idOwner),
                CUnityRule.ConvertVector3d(sOperand.pt3dSource), CUnityRule.ConvertVector3d(sOperand.pt3dTarget));
        }

        return true;
    }

    /// <summary>
    /// An idTarget of 0 clears combat mode. A non-zero id enters combat mode against that object
    /// when it is found, and enters combat mode with no target when it is not.
    /// </summary>
    protected bool OnCombatTarget(CClientActor SimulActor, ZTOC_COMBAT_TARGET sOperand)
    {
        ActorController acController = null;
        if (CSnapshotRule.LookUpActorController(SimulActor, ref acController))
        {
            if (sOperand.idTarget != 0)
            {
                GameObject target = null;
                if (CSnapshotRule.LookUpGameActorObject(sOperand.idTarget, ref target))
                {
                    acController.DoCombatMode(target);
                }
                else
                {
                    acController.DoCombatMode();
                }
            }
            else
            {
                acController.DoReleaseCombatMode();
            }
        }

        return true;
    }

    /// <summary>
    /// Forwards the talk rate, group, list index and remaining time to the mob's NpcAI when it has
    /// one.
    /// </summary>
    protected bool OnMobTalk(CClientMob SimulMob, ZTOC_MOB_TALK sOperand)
    {
        NpcAI mob = CSnapshotRule.ActorGetComponent<NpcAI>(SimulMob);
        if (mob != null)
        {
            mob.OnMobTalk(sOperand.fRate, sOperand.idxGroup, sOperand.nListIndex, sOperand.fRemainTime);
        }

        return true;
    }

    /// <summary>
    /// Adds a duration ability to the target's DurationAbilityController, keyed by the dynashot's
    /// identity value, which OnDynashotInactive later uses to remove it. The caster object is
    /// looked up only for a non-null caster and stays null otherwise. bStart is not read, and the
    /// target must have the controller because there is no null check.
    /// </summary>
    protected bool OnDynashotActive(CClientActor rCaster, CClientActor rTarget, CSimulationIdentity rDynashotIdentity, UInt32 idxAbility, DURATION_SORT_TYPE eSortType, DURANTION_ABILITY_TYPE eAbilityType, bool bStart)
    {
        GameObject goCaster = null;

        if (rCaster != null)
        {
            CSnapshotRule.LookUpGameObject(rCaster, ref goCaster);
        }

        DurationAbilityController acCaster = CSnapshotRule.ActorGetComponent<DurationAbilityController>(rTarget);

        acCaster.AddAbility(goCaster, rDynashotIdentity.Identity, idxAbility, eSortType, eAbilityType);
        return true;
    }

    /// <summary>
    /// Removes the ability by the same identity key that OnDynashotActive used.
    /// </summary>
    protected bool OnDynashotInactive(CClientActor rTarget, CSimulationIdentity rDynashotIdentity)
    {
        DurationAbilityController acCaster = CSnapshotRule.ActorGetComponent<DurationAbilityController>(rTarget);
        acCaster.RemoveAbility(rDynashotIdentity.Identity);

        return true;
    }

    /// <summary>
    /// Cancels the actor's combat action; the actor must have an ActorController.
    /// </summary>
    protected void OnCombatError(CClientActor rActor)
    {
        ActorController acController = CSnapshotRule.ActorGetComponent<ActorController>(rActor);

        acController.DoCombatCancel();
    }

    protected void OnAddFriendAddAllow()
    {
    }

    /// <summary>
    /// The five fixed team fields are copied into slots 0 to 4, so nTeam3 lands in aTeamPoint[2].
    /// The array always has five entries, and nTeamCount is passed separately to say how many are
    /// used.
    /// </summary>
    protected void OnPvpInfo(ZTOC_PVP_INFO info)
    {
        int[] aTeamPoint = new int[5];

        aTeamPoint[0] = info.aTeamPoint.nTeam1;
        aTeamPoint[1] = info.aTeamPoint.nTeam2;
        aTeamPoint[2] = info.aTeamPoint.nTeam3;
        aTeamPoint[3] = info.aTeamPoint.nTeam4;
        aTeamPoint[4] = info.aTeamPoint.nTeam5;

        PresentationComponent.ArenaManager.OnUpdatePvpInfo(info.eState, info.nTeamCount, aTeamPoint, info.nWinTeam);


    }

    /// <summary>
    /// The notice is dropped when no Mgr_NoticeMessage instance exists.
    /// </summary>
    protected void OnZoneNotice(string szMsg)
    {
        if (Mgr_NoticeMessage.instance != null)
        {
            Mgr_NoticeMessage.instance.SetMessage(szMsg);
        }
    }

    /// <summary>
    /// Attaches the gold effect to the money target of the page controller only while the UI is
    /// live, then scales it uniformly to 85.
    /// </summary>
    private void IncreaseGoldEffect()
    {
        if (NGUI_Main.IsLive)
        {
            GameObject goEffect = GameMain.ObjectFactory.CreateEffectAttach(TempEffect.GetGold.FxName, NGUI_Main.Instance.PageController.EffectTarget_Money);
            goEffect.GetComponent<GameEffect>().Scale = new Vector3(85f, 85f, 85f);
        }
    }

    /// <summary>
    /// Same as the gold effect but attached to the gem target; called from OnLandEffect only for
    /// positive gem gains.
    /// </summary>
    private void IncreaseGemEffect()
    {
        if (NGUI_Main.IsLive)
        {
            GameObject goEffect = GameMain.ObjectFactory.CreateEffectAttach(TempEffect.GetGem.FxName, NGUI_Main.Instance.PageController.EffectTarget_Gem);
            goEffect.GetComponent<GameEffect>().Scale = new Vector3(85f, 85f, 85f);
        }
    }
}
