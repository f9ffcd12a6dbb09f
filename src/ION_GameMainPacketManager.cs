/*
 * Turns events from the network and simulation layers into game-side reactions: scene loads,
 * spawned and removed actors, equipment visuals, movement, combat, effects, sounds, UI popups and
 * achievement reports. The constructor binds one handler to each hook on the network and
 * simulation singletons, so the layers call back into this object whenever an instruction is
 * executed. Network instructions enter through OnClientExecute, which hands them to the
 * simulation, and the simulation then raises the hooks bound here. Handlers share state only
 * through static members such as GameMain.ms_Hero, GameMain.ms_ElpisHero and
 * ElpisBaseLoad.CheckFriend, and most of them return true even when the matching scene object is
 * not found.
 */
using UnityEngine;
using ION;
using ION.Rule;
using ION.Share;
using ION.Network;
using ION.Task;
using ION.Simulation;
using ION.Engine;


public class ION_GameMainPacketManager
{
    /// <summary>
    /// Static flag, false until OnAddFriendAddAllow sets it to true; nothing in this class resets
    /// it.
    /// </summary>
    public static bool ms_bAllowAddFriends = false;

	/// <summary>
	/// Each of these accessors reads the singleton's Instance on every use rather than caching it,
	/// so handlers always reach whatever instance is current at call time.
	/// </summary>
	protected CClientOption ClientOption { get { return CClientOption.Instance; } }
    protected CClientShareComponent ShareComponent { get { return CClientShareComponent.Instance; } }
    protected CClientNetworkComponent NetworkComponent { get { return CClientNetworkComponent.Instance; } }
    protected CClientSimulationComponent SimulationComponent { get { return CClientSimulationComponent.Instance; } }
    protected CClientTaskComponent TaskComponent { get { return CClientTaskComponent.Instance; } }


    public ION_GameMainPacketManager()
    {
        // NetworkComponent Packet
        NetworkComponent.OnClientDisconnect = new CClientNetworkComponent.ReactorClientDisconnect(OnClientDisconnect);
        // Every hook here and below is bound with plain assignment, which replaces any handler
        // bound before, so the most recently constructed manager is the one that receives these
        // events.
        NetworkComponent.OnClientExecute = new CClientNetworkComponent.ReactorClientExecute(OnClientExecute);
        NetworkComponent.OnClientError = new CClientNetworkComponent.ReactorClientError(OnClientError);
        NetworkComponent.OnClientExcept = new CClientNetworkComponent.ReactorClientExcept(OnClientExcept);


        /////////////////////////////////////////////////////////////////
        // SimulationComponent Packet
        /////////////////////////////////////////////////////////////////
        {
            // Inside the simulation hooks, each reactor delegate is built from the method of the
            // same name further down; the delegate type fixes the signature, so a handler's
            // parameter list must match its reactor exactly.
            SimulationComponent.OnTutorialItemGain = new CClientSimulationComponent.ReactorTutorialItemGain(OnTutorialItemGain);


        // DBMessageManager
        {
            // Login, land, friend, unit, work, avatar, mission, area, ability, item and skill
            // hooks are grouped here; several reactors such as OnItemReEquip and OnFriendLoadEntry
            // reuse the delegate type of a sibling hook.
            SimulationComponent.OnAccountLogin = new CClientSimulationComponent.ReactorAccountLogin(OnAccountLogin);
            SimulationComponent.OnAccountUpdate = new CClientSimulationComponent.ReactorAccountUpdate(OnAccountUpdate);
            SimulationComponent.OnLandEnter = new CClientSimulationComponent.ReactorLandEnter(OnLandEnter);
            SimulationComponent.OnLoadEndTownInfo = new CClientSimulationComponent.ReactorLoadEndTownInfo(OnLoadEndTownInfo);

            SimulationComponent.OnLandGrow = new CClientSimulationComponent.ReactorLandGrow(OnLandGrow);
            SimulationComponent.OnLandReturn = new CClientSimulationComponent.ReactorLoadReturn(OnLandReturn);
            SimulationComponent.OnLandEffect = new CClientSimulationComponent.ReactorLandEffect(OnLandEffect);

            SimulationComponent.OnFriendLoad = new CClientSimulationComponent.ReactorFriendLoad(OnFriendLoad);
            SimulationComponent.OnFriendLoadEntry = new CClientSimulationComponent.ReactorFriendLoad(OnFriendLoadEntry);
            SimulationComponent.OnFriendVisit = new CClientSimulationComponent.ReactorFriendVisit(OnFriendVisit);
            SimulationComponent.OnNpcVisit = new CClientSimulationComponent.ReactorNpcVisit(OnNpcVisit);

            SimulationComponent.OnUnitLoad = new CClientSimulationComponent.ReactorUnitLoad(OnUnitLoad);
            SimulationComponent.OnUnitRefresh = new CClientSimulationComponent.ReactorUnitRefresh(OnUnitRefresh);

            SimulationComponent.OnWorkLoad = new CClientSimulationComponent.ReactorWorkLoad(OnWorkLoad);

            SimulationComponent.OnAvatarLoad = new CClientSimulationComponent.ReactorAvatarLoad(OnAvatarLoad);
            SimulationComponent.OnAvatarGrow = new CClientSimulationComponent.ReactorAvatarGrow(OnAvatarGrow);
            SimulationComponent.OnAvatarReturn = new CClientSimulationComponent.ReactorAvatarReturn(OnAvatarReturn);

            SimulationComponent.OnMissionLoad = new CClientSimulationComponent.ReactorMissionLoad(OnMissionLoad);
            SimulationComponent.OnMissionAcquire = new CClientSimulationComponent.ReactorMissionAcquire(OnMissionAcquire);
            SimulationComponent.OnMissionDiscard = new CClientSimulationComponent.ReactorMissionDiscard(OnMissionDiscard);
            SimulationComponent.OnMissionReward = new CClientSimulationComponent.ReactorMissionReward(OnMissionReward);
            SimulationComponent.OnMissionLink = new CClientSimulationComponent.ReactorMissionLink(OnMissionLink);

            SimulationComponent.OnAreaEnter = new CClientSimulationComponent.ReactorAreaEnter(OnAreaEnter);  
            SimulationComponent.OnAreaNotify = new CClientSimulationComponent.ReactorAreaNotify(OnAreaNotify);
            SimulationComponent.OnAreaLeave = new CClientSimulationComponent.ReactorAreaLeave(OnAreaLeave);
            SimulationComponent.OnAreaClear = new CClientSimulationComponent.ReactorAreaClear(OnAreaClear);
            SimulationComponent.OnAreaResult = new CClientSimulationComponent.ReactorAreaResult(OnAreaResult);
            SimulationComponent.OnAreaNext = new CClientSimulationComponent.ReactoAreaNext(OnAreaNext);

            SimulationComponent.OnAbilityWeapon = new CClientSimulationComponent.ReactorAbilityWeapon(OnAbilityWeapon);
            SimulationComponent.OnAbilityArmor = new CClientSimulationComponent.ReactorAbilityArmor(OnAbilityArmor);
            SimulationComponent.OnAbilityMastery = new CClientSimulationComponent.ReactorAbilityMastery(OnAbilityMastery);
            SimulationComponent.OnAbilityDuration = new CClientSimulationComponent.ReactorAbilityDuration(OnAbilityDuration);

            SimulationComponent.OnAbilityHp = new CClientSimulationComponent.ReactorAbilityHp(OnAbilityHp);
            SimulationComponent.OnAbilityMp = new CClientSimulationComponent.ReactorAbilityMp(OnAbilityMp);
            SimulationComponent.OnAbilityLp = new CClientSimulationComponent.ReactorAbilityLp(OnAbilityLp);

            SimulationComponent.OnItemLoad = new CClientSimulationComponent.ReactorItemInventory(OnItemLoad);
            SimulationComponent.OnItemLook = new CClientSimulationComponent.ReactorItemEquipment(OnItemLook);
            SimulationComponent.OnItemAttach = new CClientSimulationComponent.ReactorItemAttach(OnItemAttach);
            SimulationComponent.OnItemDetach = new CClientSimulationComponent.ReactorItemDetach(OnItemDetach);
            SimulationComponent.OnItemEquip = new CClientSimulationComponent.ReactorItemEquip(OnItemEquip);
            SimulationComponent.OnItemReEquip = new CClientSimulationComponent.ReactorItemEquip(OnItemReEquip);
            SimulationComponent.OnItemStrip = new CClientSimulationComponent.ReactorItemStrip(OnItemStrip);
            SimulationComponent.OnItemDrop = new CClientSimulationComponent.ReactorItemDrop(OnItemDrop);
            SimulationComponent.OnItemPickup = new CClientSimulationComponent.ReactorItemPickup( OnItemPickup);
            SimulationComponent.OnItemCall = new CClientSimulationComponent.ReactorItemCall(OnItemCall);
            SimulationComponent.OnItemKeep = new CClientSimulationComponent.ReactorItemKeep(OnItemKeep);

            SimulationComponent.OnSkillLoad = new CClientSimulationComponent.ReactorSkillLoad(OnSkillLoad);
		}
		
		
        // MessageManager  
        SimulationComponent.OnAvatarSpawn = new CClientSimulationComponent.ReactorAvatarSpawn(OnAvatarSpawn);
        SimulationComponent.OnActorPublish = new CClientSimulationComponent.ReactorActorPublish(OnActorPublish);
        SimulationComponent.OnAvatarAttach = new CClientSimulationComponent.ReactorAvatarAttach(OnAvatarAttach);
        SimulationComponent.OnAvatarDetach = new CClientSimulationComponent.ReactorAvatarDetach(OnAvatarDetach);
        SimulationComponent.OnAvatarLook = new CClientSimulationComponent.ReactorAvatarLook(OnAvatarLook);
        SimulationComponent.OnAvatarGain = new CClientSimulationComponent.ReactorAvatarGain(OnAvatarGain);
        SimulationComponent.OnAvatarPromote = new CClientSimulationComponent.ReactorAvatarPromote(OnAvatarPromote);
        SimulationComponent.OnAvatarRevival = new CClientSimulationComponent.ReactorAvatarRevival(OnAvatarRevival);
        SimulationComponent.OnAvatarTeleport = new CClientSimulationComponent.ReactorAvatarTeleport(OnAvatarTeleport);
        SimulationComponent.OnAvatarChat = new CClientSimulationComponent.ReactorAvatarChat(OnAvatarChat);
        SimulationComponent.OnAvatarEmotion = new CClientSimulationComponent.ReactorAvatarEmotion(OnAvatarEmotion);

        SimulationComponent.OnMobAttach = new CClientSimulationComponent.ReactorMobAttach(OnMobAttach);
        SimulationComponent.OnMobDetach = new CClientSimulationComponent.ReactorMobDetach(OnMobDetach);
        
        SimulationComponent.OnFriendJoin = new CClientSimulationComponent.ReactorFriendJoin(OnFriendJoin);
        SimulationComponent.OnFriendAgree = new CClientSimulationComponent.ReactorFriendAgree(OnFriendAgree);

        SimulationComponent.OnMovePoint = new CClientSimulationComponent.ReactorMovePoint(OnMovePoint);
        SimulationComponent.OnMoveStop = new CClientSimulationComponent.ReactorMoveStop(OnMoveStop);
        // Unlike the other hooks, this one and OnCombatAttack are combined with +=, so a handler
        // already on the hook stays in place and this one runs after it; creating a second manager
        // adds a second copy instead of replacing the first.
        SimulationComponent.OnMoveTarget += new CClientSimulationComponent.ReactorMoveTarget(OnMoveTarget);
        // Clears any handler on the move-update hook, so those events produce no reaction from
        // this manager.
        SimulationComponent.OnMoveUpdate = null;

        SimulationComponent.OnCombatAttack += new CClientSimulationComponent.ReactorCombatAttack(OnCombatAttack);
        SimulationComponent.OnCombatDefence = new CClientSimulationComponent.ReactorCombatDefence(OnCombatDefence);
        SimulationComponent.OnCombatDamage = new CClientSimulationComponent.ReactorCombatDamage(OnCombatDamage);
        SimulationComponent.OnCombatDeath = new CClientSimulationComponent.ReactorCombatDeath(OnCombatDeath);
        SimulationComponent.OnSkillState = new CClientSimulationComponent.ReactorSkillState(OnSkillState);

        SimulationComponent.OnMobManager = new CClientSimulationComponent.ReactorMobManager(OnMobManager);
        SimulationComponent.OnMobWander = new CClientSimulationComponent.ReactorMobWander(OnMobWander);
        SimulationComponent.OnCombatTarget = new CClientSimulationComponent.ReactorCombatTarget(OnCombatTarget);
        SimulationComponent.OnMobTalk = new CClientSimulationComponent.ReactorMobTalk(OnMobTalk);

        SimulationComponent.OnDynashotActive = new CClientSimulationComponent.ReactorDynashotActive(OnDynashotActive);
        SimulationComponent.OnDynashotInactive = new CClientSimulationComponent.ReactorDynashotInactive(OnDynashotInactive);

        SimulationComponent.OnAvatarUpgrade = new CClientSimulationComponent.ReactorAvatarUpgrade(OnAvatarUpgrade);
        SimulationComponent.OnAgroCheck = new CClientSimulationComponent.ReactorAgroCheck(OnAgroCheck);

        SimulationComponent.OnShopAuth = new CClientSimulationComponent.ReactorShopAuth(OnShopAuth);
        SimulationComponent.OnEquipItemEnchant = new CClientSimulationComponent.ReactorEquipItemEnchant(OnEquipItemEnchant);

        SimulationComponent.OnCombatError = new CClientSimulationComponent.ReactorCombatError(OnCombatError);
        
        SimulationComponent.OnShopEnd = new CClientSimulationComponent.ReactorShopEnd(OnShopEnd);

        SimulationComponent.OnZoneNotice = new CClientSimulationComponent.ReactoOnZoneNotice(OnZoneNotice);

        ///////////////////////////////////////////////////////////////////
        //  PVP Packet
        {
            // PvP score updates go straight to PVPManager through OnPvpInfo.
            SimulationComponent.OnPvpInfo = new CClientSimulationComponent.ReactorPvpInfo(OnPvpInfo);

        }

        ///////////////////////////////////////////////////////////////////
        //  TIME CHECK Packet
        {
            // These four hooks drive the time-limit effect on facilities: it is created on charge
            // or on entering UST_RUN and destroyed when a running unit reaches 100 percent.
            SimulationComponent.OnUnitCharge = new CClientSimulationComponent.ReactorUnitCharge(OnUnitCharge);
            SimulationComponent.OnUnitStatePercentChange = new CClientSimulationComponent.ReactorUnitStatePercentChange(OnUnitStatePercentChange);
            SimulationComponent.OnUnitStatePercent100 = new CClientSimulationComponent.ReactorUnitStatePercent100(OnUnitStatePercent100);
            SimulationComponent.OnUpdateUnit_ChangeState = new CClientSimulationComponent.ReactorUpdateUnit_ChangeState(OnUpdateUnit_ChangeState);
        }
        // Account change always reports success; account bind forwards the user name to the hub
        // script and returns its result.
        SimulationComponent.OnAccountChange = new CClientSimulationComponent.ReactorOnAccountChange(OnAccountChange);
        SimulationComponent.OnAccountBind = new CClientSimulationComponent.ReactorAccountBind(OnAccountBind);
		}		
	}
	/// <summary>
	/// Accepts any bind result and user without acting on them and reports success.
	/// </summary>
	protected bool OnAccountChange(BIND_RESULT_TYPE eResultType, string strUser)
	{
		return true;
	}
	protected bool OnAccountBind(string strUser)
	{
		// The return value of SetBindUser becomes the handler's result, so a failed bind is
		// reported back to the simulation as false.
		return DRATADEXHub2Script.This.SetBindUser(strUser);
	}

    /// <summary>
    /// Entry point for every instruction received from the network. It returns true only when the
    /// simulation executes the instruction without error; other exception types than
    /// CSimulationException propagate to the caller.
    /// </summary>
    protected bool OnClientExecute(CInstruction rInstruction)
    {
        try
        {
            // A false result from Execute is passed through CDebugRule.ErrorReturn, whose result
            // is handed back to the network layer.
            if (SimulationComponent.Execute(rInstruction) == false)
                return CDebugRule.ErrorReturn<bool>(false);
        }
        catch (CSimulationException rException)
        {
            // Formatting with "{0}" yields the message text itself, with a null message becoming
            // an empty string, so SendAccountMessage never receives null from here.
            string strMessage = string.Format("{0}", rException.Message);
            if (SimulationComponent.SendAccountMessage(strMessage) == false)
                return CDebugRule.ErrorReturn<bool>(false);

            // The stack trace is only logged after the message was sent; if sending failed, the
            // method returns early and the trace is not logged.
            CDebugRule.Log(LOG_TYPE.INFORMATION, string.Format("{0}", rException.StackTrace));
            // A handled simulation exception still makes the instruction count as failed.
            return false;
        }

        return true;
    }

    protected void OnClientDisconnect(DAEMON_TYPE eDaemonType, SYSTEM_PROCESS_TYPE eProcessType, SYSTEM_MESSAGE_TYPE eMessageType, string strMessage)
    {
        // Disconnects are only logged; the daemon, process and message type arguments are not
        // inspected.
        CDebugRule.Log(LOG_TYPE.INFORMATION, strMessage);
    }

    protected void OnClientError(DAEMON_TYPE eDaemonType, SYSTEM_PROCESS_TYPE eProcessType, SYSTEM_MESSAGE_TYPE eMessageType, string strMessage)
    {
        // Network errors are relayed to the account as a message; only a failure to relay them is
        // reported through CDebugRule.Error.
        if (SimulationComponent.SendAccountMessage(strMessage) == false)
            CDebugRule.Error();
    }

    protected void OnClientExcept(DAEMON_TYPE eDaemonType, SYSTEM_PROCESS_TYPE eProcessType, SYSTEM_MESSAGE_TYPE eMessageType, string strMessage)
    {
        // Same handling as OnClientError: the text is relayed and only a failed relay is reported.
        if (SimulationComponent.SendAccountMessage(strMessage) == false)
            CDebugRule.Error();
    }
	

    /////////////////////////////////////////////////////////////////
    // Client Simulation
    /////////////////////////////////////////////////////////////////
	protected void OnTutorialItemGain(CClientItem rItem)
	{
		// The item must be non-null before the tutorial dialog receives it.
		CDebugRule.Assert(rItem != null);
		// Forwarded to a static method on the tutorial dialog, so no dialog instance is needed
		// here.
		Dlg_Tutorial.OnItemGain(rItem);
	}
	
    /// <summary>
    /// Called when a unit's state reaches 100 percent; only running units have a time-limit effect
    /// to remove.
    /// </summary>
    protected void OnUnitStatePercent100(CClientUnit rUnit)
    {
        // A unit in any state other than UST_RUN is ignored, so completing an idle state leaves
        // its facility untouched.
        if (rUnit.StateType == UNIT_STATE_TYPE.UST_RUN)
        {
            GameObject rObject = null;
            // LookUpGameObject fails when the unit has no scene object yet, in which case there is
            // nothing to update.
            if (CSnapshotRule.LookUpGameObject(rUnit, ref rObject) == true)
            {
                GameFacility rFacility = rObject.GetComponent<GameFacility>();
                // The implicit bool of a Unity object is false both for null and for a destroyed
                // component, so a facility without a GameFacility is skipped.
                if (rFacility)
                    rFacility.DestroyTimeLimitEffect();
            }
        }
    }

    /// <summary>
    /// Covers the same completion as OnUnitStatePercent100 when it arrives as a percent change: for
    /// a running unit moving from 95 to 100 the effect is destroyed, while a move to 99.9 leaves it
    /// in place.
    /// </summary>
    protected void OnUnitStatePercentChange(CClientUnit rUnit, double fOldPercent, double fNewPercent)
    {
        // The old percent is not consulted, so any change that lands at or above 100 removes the
        // effect, even if it was already at 100.
        if (rUnit.StateType == UNIT_STATE_TYPE.UST_RUN && fNewPercent >= 100.0f)
        {
            GameObject rObject = null;
            if (CSnapshotRule.LookUpGameObject(rUnit, ref rObject) == true)
            {
                GameFacility rFacility = rObject.GetComponent<GameFacility>();
                if (rFacility)
                    rFacility.DestroyTimeLimitEffect();
            }
        }
    }

    /// <summary>
    /// Creates the time-limit effect when a unit enters UST_RUN; the matching destruction happens
    /// in the two percent handlers above.
    /// </summary>
    protected bool OnUpdateUnit_ChangeState(CClientUnit rUnit, UNIT_STATE_TYPE eOld, UNIT_STATE_TYPE eNew)
    {
        // Only the new state matters; a change from any state into UST_RUN creates the effect, and
        // changes into other states do nothing here.
        if (eNew == UNIT_STATE_TYPE.UST_RUN)
        {
            GameObject rObject = null;
            if (CSnapshotRule.LookUpGameObject(rUnit, ref rObject) == true)
            {
                GameFacility rFacility = rObject.GetComponent<GameFacility>();
                if (rFacility)
                    rFacility.CreateTimeLimitEffect();
            }
        }

        return true;
    }

    /// <summary>
    /// A charge recreates the time-limit effect regardless of the unit's state, unlike
    /// OnUpdateUnit_ChangeState, which checks for UST_RUN.
    /// </summary>
    protected bool OnUnitCharge(CClientUnit rUnit)
    {
        GameObject rObject = null;
        if (CSnapshotRule.LookUpGameObject(rUnit, ref rObject) == true)
        {
            GameFacility rFacility = rObject.GetComponent<GameFacility>();
            if (rFacility)
                rFacility.CreateTimeLimitEffect();
        }
        return true;
    }

    protected bool OnShopAuth(string strPID)
    {
        // The purchase result for the product id becomes the handler's result.
        return GameMain.This.InAppItemBuy(strPID);
    }


    /////////////////////////////////////////////////////////////////
    // Client DBMessageManager
    /////////////////////////////////////////////////////////////////
    protected bool OnAccountLogin()
    {
        // A successful login immediately requests entry to the land; if that request cannot be
        // sent, the login handler reports failure.
        if (SimulationComponent.SendLandEnter() == false)
            return CDebugRule.ErrorReturn<bool>(false);

        return true;
    }

    protected bool OnAccountUpdate()
    {
        // Account updates need no client-side reaction and always succeed.
        return true;
    }

    /// <summary>
    /// The block array is not read; entering the land only triggers leaving the town scene.
    /// </summary>
    protected bool OnLandEnter(uint[] aBlock)
    {

        GameMain.This.LeaveTown();

        return true;
    }

    /// <summary>
    /// Reports success without acting on the end of town loading.
    /// </summary>
    protected bool OnLoadEndTownInfo()
    {

        return true;
    }
    

    protected bool OnLandGrow(bool bResult)
    {
        // A failed growth is acknowledged with true but plays no sound and reports nothing.
        if (bResult == true)
        {
            ION_GameSoundManager.PlaySoundOneshot("Sound/FX/Town Event/Levelup_Town");

            // The level is read from the simulation singleton after growth, so the report carries
            // the new level.
            UIGameCenterHelper.Perform_LandGrow(CClientSimulationComponent.Instance.Land.Level);
        }
        return true;
    }

    /// <summary>
    /// No client-side reaction to land return is needed here.
    /// </summary>
    protected bool OnLandReturn()
    {

        return true;
    }

    /// <summary>
    /// Despite the u prefix the amounts are ints; zero or negative values skip the matching effect.
    /// </summary>
    protected bool OnLandEffect(int uGem, int uGold)
    {
        // Gem and gold effects play only for an account session, while the refresh below runs
        // either way.
        if (ClientOption.IsAccount == true)
        {
            if (uGem > 0)
                GameMain.This.IncreaseGemEffect();
            if (uGold > 0)
                GameMain.This.IncreaseGoldEffect();
        }
        // The main dialog shows the land's new money on its next frame, once the land has it.
        NGUI_Main.RefreshMain();

        return true;
    }

    /// <summary>
    /// Loading the friend inventory needs no reaction; it always succeeds.
    /// </summary>
    protected bool OnFriendLoad(CClientFriendInventory rFriendInventory)
    {
        return true;
    }

    /// <summary>
    /// The entry variant only asserts that an inventory was supplied.
    /// </summary>
    protected bool OnFriendLoadEntry(CClientFriendInventory rFriendInventory)
    {
        CDebugRule.Assert(rFriendInventory != null);
        return true;
    }

    protected bool OnFriendVisit(CClientFriend rFriend)
    {
		// Friend and NPC visits write the same static slot, so whichever visit arrived last is the
		// one ElpisBaseLoad sees.
		ElpisBaseLoad.CheckFriend = rFriend;
        return true;
    }

    protected bool OnNpcVisit(CClientFriend rFriend)
    {
		// Same slot as OnFriendVisit; an NPC is represented by a CClientFriend here.
		ElpisBaseLoad.CheckFriend = rFriend;
        return true;
    }

    /// <summary>
    /// Unit loading only checks that an inventory was supplied; the town is rebuilt elsewhere.
    /// </summary>
    protected bool OnUnitLoad(CClientUnitInventory rUnitInventory)
    {
        CDebugRule.Assert(string.Empty, rUnitInventory != null);

        return true;
    }

    protected bool OnUnitRefresh(CClientUnitInventory rUnitInventory)
    {
        // A unit refresh reloads the town with false, whereas avatar return passes true and
        // mission load passes the account flag.
        GameMain.This.Load_Town(false);
        return true;
    }

    protected bool OnWorkLoad(CClientWorkInventory rWorkInventory)
    {
        // Work loading only asserts a non-null inventory.
        CDebugRule.Assert(string.Empty, rWorkInventory != null);

        return true;
    }

    protected bool OnAvatarLoad(CClientAvatarInventory rAvatarInventory)
    {
        // Avatar loading only asserts a non-null inventory.
        CDebugRule.Assert(string.Empty, rAvatarInventory != null);

        return true;
    }

    protected bool OnAvatarGrow(CClientAvatar rHero, bool bResult)
    {
        // A failed growth is acknowledged but not reported.
        if (bResult == true)
        {
			// Reports the hero's kind and its level after growth.
			UIGameCenterHelper.Perform_AvatarGrow(rHero.KindIndex, rHero.Level);
        }
        return true;
    }

    /// <summary>
    /// Tears down the hero before reloading the town so the town starts without the old hero
    /// object.
    /// </summary>
    protected bool OnAvatarReturn(CSimulationIdentity rAvatarIdentity)
    {
        CDebugRule.Assert(string.Empty, rAvatarIdentity != null);

		
        // Unity's destroy takes effect at the end of the frame, so both static references are
        // cleared right away to keep other code from reaching the dying object.
        if (GameMain.ms_Hero)
            Object.Destroy(GameMain.ms_Hero);

        GameMain.ms_Hero = null;
        GameMain.ms_ElpisHero = null;

        // Reloads the town with true, unlike OnUnitRefresh.
        GameMain.This.Load_Town(true);
        return true;
    }

    protected bool OnMissionLoad(CClientMissionInventory rMissionInventory)
    {
        // Logs the call before asserting on the inventory.
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnMissionLoad()");
        CDebugRule.Assert(string.Empty, rMissionInventory != null);

		// The town reload follows the account flag, so an account session loads with true and any
		// other session with false.
		bool bAccount = ClientOption.IsAccount;
		GameMain.This.Load_Town(bAccount);

        return true;
    }

    /// <summary>
    /// Mission acquire, discard, reward and link need no client-side reaction and always succeed.
    /// </summary>
    protected bool OnMissionAcquire(CClientMission rMission)
    {
        return true;
    }

    protected bool OnMissionDiscard(CSimulationIdentity rMissionIdentity)
    {
        return true;
    }

    protected bool OnMissionReward(CSimulationIdentity rMissionIdentity, int uGold, int uGem)
    {
        return true;
    }

    protected bool OnMissionLink(CClientMission rMission)
    {
        return true;
    }
    
    protected bool OnEquipItemEnchant(CClientAvatar rAvatar, CClientItem rItem)
    {
        
        // Only avatars that already have a GameActor get their weapon enchant refreshed; others
        // are skipped without error.
        GameActor rActor = rAvatar.ActorGetComponent<GameActor>();
        if (rActor != null)
        {
            rActor.CheckWeaponEnchant();
        }
        return true;
    }
    	
	protected void OnShopEnd()
	{	
		// Signals the end of a shop purchase to GameMain; the hook has no result to return.
		GameMain.This.ShopItemBuyFinish();
	}
	
    /// <summary>
    /// Moves the hero to the position the simulation already holds and then loads the area's scene.
    /// It assumes GameMain.ms_Hero is set and has an ActorController.
    /// </summary>
    protected bool OnFriendAgree()
    {
        // The loading image is shown before the blink and scene load so the jump is hidden.
        NGUI_Main.Instance.ShowLoadingImage(true);

        ActorController rController = GameMain.ms_Hero.GetComponent<ActorController>();
        Vector3 v3Position = CUnityRule.ConvertVector3d(SimulationComponent.Hero.Location.SourcePoint);
        rController.DoBlink(v3Position);
        CDebugRule.Log(LOG_TYPE.DEBUG, "SimulationComponent.Area.SceneIndex : " + SimulationComponent.Area.SceneIndex);

        // The scene index is read from the simulation's current area after the agreement, so it
        // names the friend's area.
        GameMain.This.LoadLevel(SimulationComponent.Area.SceneIndex);

        return true;
    }

    /// <summary>
    /// Places the hero directly at the simulation's source point, then lets the controller settle
    /// it on the ground.
    /// </summary>
    protected bool OnFriendJoin()
    {
        GameMain.ms_Hero.transform.position = CUnityRule.ConvertVector3d(SimulationComponent.Hero.Location.SourcePoint);
        GameMain.ms_Hero.GetComponent<ActorController>().SetGroudPos();
        return true;
    }

    /// <summary>
    /// Forwards an aggro check to the mob's NpcAI with the enemy's identity.
    /// </summary>
    protected bool OnAgroCheck(CClientMob mob, CClientEnemy enemy)
    {
        // Outside an area there are no active mobs to react, so the check is skipped and still
        // counts as handled.
        if (SimulationComponent.IsExistArea() == false)
            return true;

        NpcAI npcAi = null;

        // A mob without an NpcAI component ignores the check.
        npcAi = mob.ActorGetComponent<NpcAI>();
        if (npcAi != null)
        {
            npcAi.AgroCheck(enemy.Self);
        }

        return true;
    }

    /// <summary>
    /// Only the new kind index is reported; the old kind index is not read.
    /// </summary>
    protected bool OnAvatarUpgrade(CClientAvatar rAvatar, uint oldKindIndex)
    {
		UIGameCenterHelper.Perform_AvatarUpgrade(rAvatar.KindIndex);
        return true;
    }
    ///////////////////////////////////////////////////////////////////////////////////////////

    protected bool OnAreaEnter(uint idxArea, uint sceneindex)
    {
        // Entering an area starts from a clean slate: the old hero is destroyed and both static
        // references cleared before the town is left and the area scene starts.
        if (GameMain.ms_Hero)
            Object.Destroy(GameMain.ms_Hero);

        GameMain.ms_Hero = null;
        GameMain.ms_ElpisHero = null;

        GameMain.This.LeaveTown();

        // Only the scene index is passed on; the hero is respawned later through OnAvatarSpawn.
        GameMain.This.StartGame(sceneindex);
        
        return true;
    }

    protected bool OnAreaNotify()
    {
		// Shows the loading image as soon as the area is announced.
		NGUI_Main.Instance.ShowLoadingImage(true);

        return true;
    }

    protected bool OnAreaLeave()
    {
        // Leaving the area drops the zone connection; a failed disconnect is reported as a failed
        // handler.
        if (TaskComponent.DisconnectZone() == false)
            return CDebugRule.ErrorReturn<bool>(false);

        return true;
    }

    protected bool OnAreaClear(CSimulationIdentity rAvatarIdentity, CSimulationIdentity rAreaIdentity)
    {
        // Opens the stage-clear popup for the avatar and area identities as received.
        UIOpenHelper.Open_DungeonStageClear(rAvatarIdentity, rAreaIdentity);
      
        return true;
    }
    protected bool OnAreaNext(CSimulationIdentity rAvatarIdentity, POINT_3D<float> rLocation)
    {
        // Looks up the controller of the avatar named in the packet, then blinks it to the next
        // stage's location.
        ActorController rController = CSnapshotRule.ActorGetComponent<ActorController>(rAvatarIdentity.Identity);
        Vector3 v3Position = CUnityRule.ConvertVector3d(rLocation);
        rController.DoBlink(v3Position); 

        return true;
    }

    /// <summary>
    /// Marks the dungeon as cleared and decides whether the reward popup opens now.
    /// </summary>
    protected bool OnAreaResult(CSimulationIdentity rAreaIdentity, uint idxArea)
    {
        // These flags stay set in UISavedValue for other UI code to read after this handler
        // returns.
        UISavedValue.IsDungeonClear = true;
        UISavedValue.IsNeedDungeonClearReturnPopup = true;
        CClientLand rLand = SimulationComponent.Land;
        // If the land's Ep is not empty the reward popup opens at once; otherwise only the area
        // index is stored for later use.
        if (rLand.Ep.IsEmptyPoint() == false)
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
    /// Weapon, armor, mastery and duration ability changes have no visual reaction here.
    /// </summary>
    protected bool OnAbilityWeapon(int nTAP, int nTMP, float fTAS)
    {

        return true;
    }

    protected bool OnAbilityArmor(int nTDP)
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
    /// Every HP recovery plays the recovery effect on the actor's object, found through its
    /// snapshot.
    /// </summary>
    protected bool OnAbilityHp(CClientActor rActor)
    {
        GameObject rObject = ION_ObjectManager.FindObject(rActor.Snapshot);
        GameMain.ObjectFactory.CreateEffectAttach(TempEffect.HPRecovery.FxName, rObject, TempEffect.HPRecovery.NodeName);
        
        return true;
    }

    protected bool OnAbilityMp(CClientAvatar rAvatar, bool bAdd)
    {
        // MP effects play only when MP is added, so a decrease shows nothing.
        if(bAdd == true)
        {
            GameObject rObject = ION_ObjectManager.FindObject(rAvatar.Snapshot);
            GameMain.ObjectFactory.CreateEffectAttach(TempEffect.MPRecovery.FxName, rObject, TempEffect.MPRecovery.NodeName);
        }
        return true;
    }

    /// <summary>
    /// LP changes need no visual reaction.
    /// </summary>
    protected bool OnAbilityLp(CClientAvatar rAvatar, bool bAdd)
    {
        return true;
    }

    /// <summary>
    /// Inventory and equipment loading need no client-side reaction.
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
    /// Re-equipping looks up the item's table entry first; a missing table or entry fails the
    /// handler before any visual changes.
    /// </summary>
    protected bool OnItemReEquip(CClientAvatar rAvatar, CClientItem rItem)
    {
        UIHelper.Log("Item : " + rItem.ItemIndex);
        CEquipmentItemTable rItemTable = null;
        if (ShareComponent.LookupTable<CEquipmentItemTable>(TABLE_TYPE.EQUIPMENT_ITEM, ref rItemTable) == false)
            return CDebugRule.ErrorReturn<bool>(false);

        CEquipmentItem rItemData = null;
        if (rItemTable.LookupData(rItem.ItemIndex, ref rItemData) == false)
            return CDebugRule.ErrorReturn<bool>(false);

        ActorController rController = null;
        // An avatar without a controller is not an error; the item stays equipped in the
        // simulation and the handler still succeeds.
        if (CSnapshotRule.LookUpActorController(rAvatar, ref rController) == true)
        {
            rController.OnItemReEquip(rItem, rItem.ItemIndex, rItemData);
        }

        return true;
    }

    /// <summary>
    /// Same lookups as OnItemReEquip, but the controller's OnItemEquip is called with false.
    /// </summary>
    protected bool OnItemEquip(CClientAvatar rAvatar, CClientItem rItem)
    {
        UIHelper.Log("Item : " + rItem.ItemIndex);
        CEquipmentItemTable rItemTable = null;
        if (ShareComponent.LookupTable<CEquipmentItemTable>(TABLE_TYPE.EQUIPMENT_ITEM, ref rItemTable) == false)
            return CDebugRule.ErrorReturn<bool>(false);

        CEquipmentItem rItemData = null;
        if (rItemTable.LookupData(rItem.ItemIndex, ref rItemData) == false)
            return CDebugRule.ErrorReturn<bool>(false);

        ActorController rController = null;
        if (CSnapshotRule.LookUpActorController(rAvatar, ref rController) == true)
        {
            rController.OnItemEquip(rItem, rItem.ItemIndex, rItemData, false);
        }

        // Equipping an accessory-slot item also reports the wing achievement for that item index,
        // even when the avatar has no controller.
        if(rItem.SlotType == EQUIP_TYPE.EQUIP_ACCESSARY)
        {
            UIGameCenterHelper.Perform_Wing(rItem.ItemIndex);
        }

        return true;
    }

    /// <summary>
    /// Stripping needs the table entry only for its slot type, which is taken from the table rather
    /// than from the item itself.
    /// </summary>
    protected bool OnItemStrip(CClientAvatar rAvatar, CClientItem rItem)
    {
        CEquipmentItemTable rItemTable = null;
        if (ShareComponent.LookupTable<CEquipmentItemTable>(TABLE_TYPE.EQUIPMENT_ITEM, ref rItemTable) == false)
            return CDebugRule.ErrorReturn<bool>(false);

        CEquipmentItem rItemData = null;
        if (rItemTable.LookupData(rItem.ItemIndex, ref rItemData) == false)
            return CDebugRule.ErrorReturn<bool>(false);

        ActorController rController = null;
        if (CSnapshotRule.LookUpActorController(rAvatar, ref rController) == true)
        {
            rController.OnItemStrip(rItemData.SlotType, false);
        }

        return true;
    }

    /// <summary>
    /// Creates the drop item's scene object and places it under the current page's drop parent, or
    /// at the root when no page controller exists.
    /// </summary>
    protected bool OnItemAttach(CClientItem rItem, POINT_3D<float> pt3dLocation)
    {
        GameObject rObject = GameMain.ObjectFactory.CreateDropItem(rItem);
        NGUI_PageControllerBase pageController = NGUI_Main.Instance.PageController;
        if (pageController != null)
        {
            // Init receives the parent and the world position converted from the simulation's
            // point type.
            rObject.GetComponent<GameDropItem>().Init(pageController.DropItemParent, CUnityRule.ConvertVector3d(pt3dLocation));
        }
        else
        {
            rObject.GetComponent<GameDropItem>().Init(null, CUnityRule.ConvertVector3d(pt3dLocation));
        }
        return true;
    }
    
    /// <summary>
    /// Removes the scene object of an item that left the field; an item without an object is
    /// ignored.
    /// </summary>
    protected bool OnItemDetach(CClientItem rItem)
    {
        GameObject rObject = ION_ObjectManager.FindObject(rItem.Snapshot);

        if (rObject != null)
            Object.Destroy(rObject);

        return true;
    }
    
    /// <summary>
    /// Like OnItemAttach, but the choice of parent depends on NGUI_Main.IsLive instead of a null
    /// page controller.
    /// </summary>
    protected bool OnItemDrop(CClientItem rItem, POINT_3D<float> pt3dLocation)
    {
        GameObject rObject = GameMain.ObjectFactory.CreateDropItem(rItem);
        if( NGUI_Main.IsLive )
        {
            rObject.GetComponent<GameDropItem>().Init(NGUI_Main.Instance.PageController.DropItemParent, CUnityRule.ConvertVector3d(pt3dLocation));
        }
        else
        {
            rObject.GetComponent<GameDropItem>().Init(null, CUnityRule.ConvertVector3d(pt3dLocation));
        }
        return true;
    }
    /// <summary>
    /// Removes a picked-up item from the field. When the local hero picked it up and the UI is
    /// live, the object is handed to an ItemGetDirection that flies it toward the item box instead
    /// of being destroyed here.
    /// </summary>
    protected bool OnItemPickup(CClientItem rItem, CSimulationIdentity rAvatarIdentity)
    {
        GameObject rObject = ION_ObjectManager.FindObject(rItem.Snapshot);
        if (rObject != null)
        {
            // The pickup counts as the hero's only when the picking avatar's identity matches the
            // hero's simulation actor; a pickup by another player falls through to destruction.
            if (GameMain.ms_Hero != null && GameMain.ms_Hero.GetComponent<GameActor>().SimulActor.Self.IsSame(rAvatarIdentity) == true)
            {
                if( NGUI_Main.IsLive )
                {
                    NGUI_PageControllerBase pageController = NGUI_Main.Instance.PageController;
                    NodeFxUnit nodefx = DropItemGetEffect.FindData(rItem.GetEffectIndex);
                    Vector3 world_from = rObject.transform.position;
                    CameraControl mCameraControl = GameMain.ms_Hero.GetComponentInChildren<CameraControl>();
                    // CheckAddControl is given the item object, so the fly-to-UI component sits on
                    // the item itself.
                    ItemGetDirection direction=CSnapshotRule.CheckAddControl<ItemGetDirection>(rObject);
                    direction.ToUI(pageController.DropEffectParent, world_from, pageController.EffectTargetPosition_ItemBox, mCameraControl.CameraBackwardOffsetCurrent, pageController.EffectTarget_ItemBox, nodefx);
                    // Returns before the destroy below, so the object survives for the effect.
                    return true;
                }
            }
            // Reached when another avatar picked the item up or the UI is not live; the object is
            // removed without any effect.
            Object.Destroy(rObject);
        }

        return true;
    }

    /// <summary>
    /// Picks a free spot near the mob and tells the simulation to move the called item there on
    /// behalf of the hero.
    /// </summary>
    protected bool OnItemCall(CClientMob rMob, CSimulationIdentity rItemIdentity)
    {
        GameObject rObject = null;
        bool result = CSnapshotRule.LookUpGameObject(rMob, ref rObject);
        if (result == true)
        {
            Vector3 desiredPosition;
            // FindRandomPos fills desiredPosition only when it succeeds; the two numbers are
            // passed through as given.
            if (rObject.GetComponent<MoveAgent>().FindRandomPos(1f, 2f, out desiredPosition) == true)
            {
                // The hero's simulation actor is cast to CClientAvatar and sent along with the
                // item and mob identities and the chosen position.
                SimulationComponent.SendItemCall(GameMain.ms_Hero.GetComponent<GameActor>().SimulActor as CClientAvatar, rItemIdentity, rMob.Self, CUnityRule.ConvertVector(desiredPosition));
            }
            else
            {
                // A failed search is logged with the mob's position, but the handler still returns
                // true.
                CDebugRule.Error("Error!!!!!  FindRandomPos() Failed!! Pos = " + rObject.transform.position);
            }
        }

        return true;
    }
	
	protected bool OnItemKeep(CClientItem rItem)
	{
		// Looks up the gacha box type for the kept item and reports it as a gacha achievement.
		GACHA_TYPE eType = UITableHelper.instance.GetGachaBoxType(rItem.ItemIndex);
		UIGameCenterHelper.Perform_Gacha(eType);
		
		return true;
	}


    /// <summary>
    /// Writes each of the hero's skills to the debug log.
    /// </summary>
    protected bool OnSkillLoad()
    {
        CClientAvatar rAvatar = SimulationComponent.Hero;
        foreach (CClientSkill rSkill in rAvatar.SkillInventory.IterateContent())
        {
            CDebugRule.Log(LOG_TYPE.DEBUG, rSkill.ToString());
        }

        return true;
    }

    /// <summary>
    /// Builds the local hero when the simulation spawns it. Steps run in order: create and place
    /// the object, apply PvP settings, apply death, reapply visible equipment, then reapply active
    /// duration effects. An unknown identity returns true without doing anything.
    /// </summary>
    protected bool OnAvatarSpawn(CSimulationIdentity rAvatarIdentity)
    {
        CClientAvatar rAvatar = null;
        if (CSnapshotRule.LookUpSimulActor<CClientAvatar>(rAvatarIdentity.Identity, ref rAvatar) == true)
        {
            // The true argument marks this player as the hero; OnAvatarAttach passes false for
            // other avatars.
            GameMain.ms_Hero = GameMain.ObjectFactory.CreatePlayer(ref rAvatar, true);
            GameMain.ms_Hero.transform.position = CUnityRule.ConvertVector(rAvatar.Location.SourcePoint);
            // Only yaw is taken from the location; pitch and roll are zero.
            GameMain.ms_Hero.transform.eulerAngles = new Vector3(0, rAvatar.Location.Direction, 0);

            ActorController rController = null;
            CSnapshotRule.LookUpActorController(rAvatar, ref rController);

            CClientArea rArea = SimulationComponent.Area;
            // Wing hiding and the keeper laser apply only in player-kill areas; the laser is added
            // only when the area has a PvP target unit.
            if (rArea != null && rArea.IsPlayerKill)
            {
                if (rController)
                {
                    rController.gameActor.HideWing = TeamMarkDataTable.This.FindAreaHideWing(rArea.AreaIndex);
                }
                if (rArea.PvpTargetUnitIndex != 0)
                {
                    CSnapshotRule.CheckAddControl<PVPKeeperLaserControl>(GameMain.ms_Hero);
                }
            }

            // A hero that spawns already dead is put into its dead state with false, as the same
            // call is made elsewhere for attach.
            if (rAvatar.ConditionType == CONDITION_TYPE.CONDITION_DEATH)
            {
                if (rController != null)
                    rController.DoDie(false);
            }

            CEquipmentItemTable rItemTable = null;
            // Without the equipment table the spawn stops here, leaving the hero without equipment
            // or duration effects and reporting false.
            if (ShareComponent.LookupTable<CEquipmentItemTable>(TABLE_TYPE.EQUIPMENT_ITEM, ref rItemTable) == false)
            {
                CDebugRule.Error();
                return false;
            }

            CEquipmentItem rItemData = null;

            foreach (CClientItem rItem in rAvatar.SlotInventory.IterateContent())
            {
                // The first item missing from the table aborts the spawn, so items after it and
                // all duration effects are not applied.
                if (rItemTable.LookupData(rItem.ItemIndex, ref rItemData) == false)
                {
                    CDebugRule.Error();
                    return false;
                }

                // Items the avatar reports as not visible stay equipped in the simulation but get
                // no visual.
                if (rAvatar.IsVisibleEquipItem(rItem) == false)
                    continue;

                if (rController != null)
                {
                    rController.OnItemEquip(rItem, rItem.ItemIndex, rItemData, false);
                }
            }
            foreach (CClientDynashot rDynashot in rAvatar.DynashotInventory.IterateContent())
            {
                // Duration effects whose time has already passed are skipped; OnDynashotActive is
                // called with no caster because only the target is known.
                if (rDynashot.IsPassTime == false)
                {
                    if (OnDynashotActive(null, rAvatar, rDynashot.Self, rDynashot.AbilityIndex, rDynashot.SortType, rDynashot.AbilityType, false) == false)
                        return CDebugRule.ErrorReturn<bool>(false);
                }
            }

            return true;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Marks the actor's GameActor as published once the simulation publishes it; actors without a
    /// scene object are ignored.
    /// </summary>
    protected bool OnActorPublish(CClientActor rActor)
    {
        GameObject rObject = null;

        if (CSnapshotRule.LookUpGameObject(rActor, ref rObject) == true)
        {
            GameActor rGameActor = rObject.GetComponent<GameActor>();
            rGameActor.IsPublish = true;
        }

        return true;
    }

    /// <summary>
    /// Builds a scene object for another avatar entering view. It follows OnAvatarSpawn's PvP and
    /// death steps but sets no equipment and applies every duration effect without checking whether
    /// its time has passed.
    /// </summary>
    protected bool OnAvatarAttach(CSimulationIdentity rAvatarIdentity)
    {
        CClientAvatar rAvatar = null;
        GameObject rObject = null;
        if (CSnapshotRule.LookUpSimulActor<CClientAvatar>(rAvatarIdentity, ref rAvatar) == true)
        {
            // 캐릭터 생성
            rObject = GameMain.ObjectFactory.CreatePlayer(ref rAvatar, false);
            rObject.transform.position = CUnityRule.ConvertVector3d(rAvatar.Location.SourcePoint);
            rObject.transform.eulerAngles = new Vector3(0, rAvatar.Location.Direction, 0);
        }
        else
        {
            // Unknown identities are ignored with success.
            return true;
        }

        ActorController rController = null;
        // The controller lookup may fail; each later use checks it before calling.
        CSnapshotRule.LookUpActorController(rAvatar, ref rController);

        CClientArea rArea = SimulationComponent.Area;
        if (rArea != null && rArea.IsPlayerKill)
        {
            if (rController)
            {
                rController.gameActor.HideWing = TeamMarkDataTable.This.FindAreaHideWing(rArea.AreaIndex);
            }
            if (rArea.PvpTargetUnitIndex != 0)
            {
                CSnapshotRule.CheckAddControl<PVPKeeperLaserControl>(rObject);
            }
        }

        if (rAvatar.ConditionType == CONDITION_TYPE.CONDITION_DEATH)
        {
            if (rController)
                rController.DoDie(false);
        }

        // Every duration effect in the inventory is applied; the first failure stops the loop and
        // fails the handler.
        foreach (CClientDynashot rDynashot in rAvatar.DynashotInventory.IterateContent())
        {
            if (OnDynashotActive(null, rAvatar, rDynashot.Self, rDynashot.AbilityIndex, rDynashot.SortType, rDynashot.AbilityType, false) == false)
                return CDebugRule.ErrorReturn<bool>(false);
        }

        return true;
    }

    /// <summary>
    /// Reapplies the visible equipment of an avatar whose look changed. An unknown avatar is
    /// ignored, while a missing table or item entry fails the handler.
    /// </summary>
    protected bool OnAvatarLook(CSimulationIdentity rAvatarIdentity)
    {
        CClientAvatar rAvatar = null;
        if (CSnapshotRule.LookUpSimulActor<CClientAvatar>(rAvatarIdentity, ref rAvatar) == true)
        {
            CEquipmentItemTable rItemTable = null;
            if (ShareComponent.LookupTable<CEquipmentItemTable>(TABLE_TYPE.EQUIPMENT_ITEM, ref rItemTable) == false)
            {
                CDebugRule.Error();
                return false;
            }

            CEquipmentItem rItemData = null;

            foreach (CClientItem rItem in rAvatar.SlotInventory.IterateContent())
            {
                if (rItemTable.LookupData(rItem.ItemIndex, ref rItemData) == false)
                {
                    CDebugRule.Error("Error Equip Item : " + rItem.ItemIndex);
                    return false;
                }

                if (rAvatar.IsVisibleEquipItem(rItem) == false)
                    continue;

                ActorController rController = null;
                // The controller is looked up once per item; an avatar without one keeps its items
                // unshown without error.
                if (CSnapshotRule.LookUpActorController(rAvatar, ref rController) == true)
                {
                    rController.OnItemEquip(rItem, rItem.ItemIndex, rItemData, false);
                }
            }


        }

        return true;
    }

    /// <summary>
    /// Experience gains need no reaction here.
    /// </summary>
    protected bool OnAvatarGain(int uDeltaXP)
    {

        return true;
    }

    /// <summary>
    /// Plays level-up effects on any promoted avatar; the sound and achievement report happen only
    /// for the local hero.
    /// </summary>
    protected bool OnAvatarPromote(CSimulationIdentity rAvatarIdentity)
    {
        GameObject rObject = null;
        if (CSnapshotRule.LookUpGameActorObject(rAvatarIdentity, ref rObject) == true)
        {
            // Comparing with the static hero reference limits the sound and report to the player's
            // own character.
            if (rObject == GameMain.ms_Hero)
            {
                ION_GameSoundManager.PlaySoundOneshot("Sound/FX/Character Event/Levelup_At_Field", rObject.transform.position);

                CClientAvatar rAvatar = null;
                // The avatar is fetched again from the actor manager to read its kind and new
                // level for the report.
                if (CClientSimulationComponent.Instance.ActorManager.LookupActor<CClientAvatar>(rAvatarIdentity, ref rAvatar) == true)
                {
                    UIGameCenterHelper.Perform_AvatarGrow(rAvatar.KindIndex,rAvatar.Level);
                }
            }
            GameMain.ObjectFactory.CreateEffectAttach(TempEffect.LevelupHeadEffect, rObject);
            GameMain.ObjectFactory.CreateEffectAttach(TempEffect.LevelupEffect, rObject);
        }

        return true;
    }

    /// <summary>
    /// Only the revived avatar's identity is used; the helper's identity is not read.
    /// </summary>
    protected bool OnAvatarRevival(CSimulationIdentity rHelper, CSimulationIdentity rAvatarIdentity)
    {
        ActorController rController = null;
        if (CSnapshotRule.LookUpActorController(rAvatarIdentity, ref rController) == true)
        {
            rController.DoRevival();
            // The rebirth sound plays at the controller's position after the revival call.
            ION_GameSoundManager.PlaySoundOneshot("Sound/FX/Character Event/Rebirth", rController.transform.position);
        }

        return true;
    }

    /// <summary>
    /// Teleporting drops combat, cancels any skill and then stops the avatar at its new simulation
    /// location, in that order.
    /// </summary>
    protected bool OnAvatarTeleport(CClientAvatar rAvatar)
    {
        GameObject rObject = null;
        if (CSnapshotRule.LookUpGameObject(rAvatar, ref rObject) == true)
        {
            ActorController rController = rObject.GetComponent<ActorController>();

            rController.DoReleaseCombatMode();
            rController.DoSkillCancel();
            rController.DoMoveStop(CUnityRule.ConvertVector3d(rAvatar.Location.SourcePoint), rAvatar.Location.Direction);
        }

        return true;
    }

    /// <summary>
    /// Detaching an avatar needs no reaction here.
    /// </summary>
    protected bool OnAvatarDetach(CSimulationIdentity rAvatarIdentity)
    {

        return true;
    }

    /// <summary>
    /// Chat is only logged as name and message; the identity and chat type are not read.
    /// </summary>
    protected bool OnAvatarChat(CSimulationIdentity rAvatarIdentity, CHAT_TYPE eChatType, string strCharecterName, string strMessage)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, string.Format("{0} : {1}", strCharecterName, strMessage));

        return true;
    }

    /// <summary>
    /// Shows an emotion over the source avatar, naming the target when there is one.
    /// </summary>
    protected bool OnAvatarEmotion(uint idxEmotion, CSimulationIdentity rSourceIdentity, CSimulationIdentity rTargetIdentity)
    {
        CClientAvatar rSourceAvatar = null;
        // If the source avatar is unknown the emotion is dropped, still reporting success.
        if (CClientSimulationComponent.Instance.ActorManager.LookupActor<CClientAvatar>(rSourceIdentity, ref rSourceAvatar) == false)
            return true;

        EmotionAgent rSourceEmotion = rSourceAvatar.ActorCheckComponent<EmotionAgent>();

        CClientAvatar rTargetAvatar = null;
        // A null target or one not found in the actor manager falls back to the single-name form
        // of the emotion.
        if (rTargetIdentity == null || CClientSimulationComponent.Instance.ActorManager.LookupActor<CClientAvatar>(rTargetIdentity, ref rTargetAvatar) == false)
        {
            rSourceEmotion.AddEmotion(idxEmotion, rSourceAvatar.Name);
            return true;
        }

        rSourceEmotion.AddEmotion(idxEmotion, rSourceAvatar.Name, rTargetAvatar.Name);

        return true;
    }

    /// <summary>
    /// Builds the scene object for a mob entering view. Steps run in order: create and place, set
    /// owner, settle on ground, mark appearance effect, apply death, apply duration effects, then
    /// register it as the PvP target if it matches.
    /// </summary>
    protected bool OnMobAttach(CClientMob rMob, CSimulationIdentity rManagerIdentity, bool bAppear)
    {
        {
            CDebugRule.Log(LOG_TYPE.DEBUG, "OnMobAttach call ID : " + rMob.Self.Identity);
        }
        GameObject rObject = GameMain.ObjectFactory.CreateNonPlayer(ref rMob, true);
        rObject.transform.position = CUnityRule.ConvertVector3d(rMob.Location.SourcePoint);
        rObject.transform.eulerAngles = new Vector3(0, rMob.Location.Direction, 0);
        // The manager identity becomes the mob's owner; OnMobManager changes it later.
        rObject.GetComponent<ActorController>().DoOwnerChange(rManagerIdentity);
        rObject.GetComponent<ActorController>().SetGroudPos();

        // Only newly appearing mobs get the regen effect; mobs already present when the player
        // arrives do not.
        if (bAppear == true)
            rObject.GetComponent<GameActor>().AppearEffect = TempEffect.MobRegen;

        if (rMob.ConditionType == CONDITION_TYPE.CONDITION_DEATH)
        {
            ActorController rController = null;
            if (CSnapshotRule.LookUpActorController(rMob, ref rController) == true)
            {
                rController.DoDie(false);
            }
        }

        // A failing duration effect stops the handler before the PvP target check below.
        foreach (CClientDynashot rDynashot in rMob.DynashotInventory.IterateContent())
        {
            if (OnDynashotActive(null, rMob, rDynashot.Self, rDynashot.AbilityIndex, rDynashot.SortType, rDynashot.AbilityType, false) == false)
                return CDebugRule.ErrorReturn<bool>(false);
        }

        CClientArea rArea = SimulationComponent.Area;
        // The mob becomes PVPManager's target object only in a player-kill area whose PvP target
        // unit index equals the mob's kind index.
        if (rArea != null && rArea.IsPlayerKill && rArea.PvpTargetUnitIndex == rMob.KindIndex)
        {
            PVPManager.This.TargetObject = rObject;
        }
        return true;
    }

    protected bool OnMobDetach(CSimulationIdentity rMobIdentity)
    {

        return true;
    }

    /// <summary>
    /// Applies a move from the network to the actor named in the packet.
    /// </summary>
    protected bool OnMovePoint(ZTOC_MOVE_POINT sOperand)
    {
        GameObject rObject = null;
        if (CSnapshotRule.LookUpGameActorObject(sOperand.idSource, ref rObject) == true)
        {
            ActorController rController = rObject.GetComponent<ActorController>();

            // Blink moves are always applied; other moves apply only when IsSendPacketEnable() is
            // false for that controller, so actors for which it is true are not moved by these
            // packets except for blinks.
            if (sOperand.eMoveType == MOVE_TYPE.MT_POINT_BLINK)
                rController.DoMovePoint(CUnityRule.ConvertVector3d(sOperand.pt3dSource), CUnityRule.ConvertVector3d(sOperand.pt3dTarget), sOperand.eMoveType);
            else if (rController.IsSendPacketEnable() == false)
                rController.DoMovePoint(CUnityRule.ConvertVector3d(sOperand.pt3dSource), CUnityRule.ConvertVector3d(sOperand.pt3dTarget), sOperand.eMoveType);
        }

        return true;
    }

    /// <summary>
    /// Stops the actor at the packet's position and direction without any gating.
    /// </summary>
    protected bool OnMoveStop(ZTOC_MOVE_STOP sOperand)
    {
        GameObject rObject = null;
        if (CSnapshotRule.LookUpGameActorObject(sOperand.idSource, ref rObject) == true)
        {
            ActorController rController = rObject.GetComponent<ActorController>();
            rController.DoMoveStop(CUnityRule.ConvertVector3d(sOperand.pt3dSource), sOperand.fDirection);
        }

        return true;
    }

    /// <summary>
    /// Moves an actor toward a target; like non-blink point moves, this only applies when
    /// IsSendPacketEnable() is false.
    /// </summary>
    protected bool OnMoveTarget(CClientActor SimulActor, ZTOC_MOVE_TARGET sOperand)
    {
        GameObject rObject = null;
        if (CSnapshotRule.LookUpGameObject(SimulActor, ref rObject) == true)
        {
            ActorController rController = rObject.GetComponent<ActorController>();
            if (rController.IsSendPacketEnable() == false)
            {
                GameObject rTarget = null;
                // The target lookup may fail, leaving rTarget null; DoMoveTarget still receives
                // the target point.
                CSnapshotRule.LookUpGameActorObject(sOperand.idTarget, ref rTarget);

                rController.DoMoveTarget(CUnityRule.ConvertVector3d(sOperand.pt3dSource), rTarget, CUnityRule.ConvertVector3d(sOperand.pt3dTarget), sOperand.eMoveType);
            }
        }

        return true;
    }

    /// <summary>
    /// Accepts move-update packets without acting on them.
    /// </summary>
    protected bool OnMoveUpdate(CClientActor SimulActor, ZTOC_MOVE_UPDATE sOperand)
    {
        return true;
    }

    /// <summary>
    /// Starts an attack animation for the attacker toward its target.
    /// </summary>
    protected bool OnCombatAttack(CClientActor SimulActor, ZTOC_COMBAT_ATTACK sOperand)
    {
        GameObject rObject = null;
        if (SimulActor.Self.Type == SOB_TYPE.MOB)
        {
            CClientMob rMob = SimulActor as CClientMob;
            // Attacks by keeper-race mobs are skipped and still count as handled.
            if (rMob.RaceType == RACE_TYPE.RACE_KEEPER)
            {
                return true;
            }
        }

        if (CSnapshotRule.LookUpGameObject(SimulActor, ref rObject) == true)
        {
            ActorController rController = rObject.GetComponent<ActorController>();

            GameObject rTarget = null;
            // The target object may stay null if it is not found; the attack still starts toward
            // the packet's point.
            CSnapshotRule.LookUpGameActorObject(sOperand.idTarget, ref rTarget);

            HitInfo hitInfo = new HitInfo(sOperand);
            rController.DoAttackStart(CUnityRule.ConvertVector3d(sOperand.pt3dPoint), (int)sOperand.uAttackType, rTarget, hitInfo);
        }

        return true;
    }

    /// <summary>
    /// The defence is played on the target's controller, with the source object, possibly null, as
    /// the attacker.
    /// </summary>
    protected bool OnCombatDefence(ZTOC_COMBAT_DEFENCE sOperand)
    {
        ActorController rController = null;
        GameObject rSource = null;
        CSnapshotRule.LookUpGameActorObject(sOperand.idSource, ref rSource);

        if (CSnapshotRule.LookUpActorController(sOperand.idTarget, ref rController) == true)
        {
            rController.DoDefence(rSource, ref sOperand);
        }

        return true;
    }

    /// <summary>
    /// Here the source's controller receives DoUnderDamage with the target object, the reverse of
    /// the roles in OnCombatDefence.
    /// </summary>
    protected bool OnCombatDamage(ZTOC_COMBAT_DAMAGE sOperand)
    {
        ActorController rController = null;
        GameObject rTarget = null;
        CSnapshotRule.LookUpGameActorObject(sOperand.idTarget, ref rTarget);

        if (CSnapshotRule.LookUpActorController(sOperand.idSource, ref rController) == true)
        {
            rController.DoUnderDamage(rTarget, ref sOperand);
        }

        return true;
    }

    /// <summary>
    /// A death plays the die action first and then removes all duration effects, so no effect
    /// outlives the actor's death.
    /// </summary>
    protected bool OnCombatDeath (ZTOC_COMBAT_DEATH sOperand)
    {
        ActorController rController = null;
        if (CSnapshotRule.LookUpActorController(sOperand.idSource, ref rController) == true)
        {
            rController.DoDie();
        }

        DurationAbilityController rDurationAbilityController = CSnapshotRule.ActorGetComponent<DurationAbilityController>(sOperand.idSource);
        if (rDurationAbilityController != null)
        {
            rDurationAbilityController.RemoveAllAbility();
        }

        return true;
    }
    /// <summary>
    /// Runs a skill state on the actor's SkillAgent when it succeeded and cancels the skill
    /// otherwise; actors without a scene object are ignored.
    /// </summary>
    protected bool OnSkillState(CClientActor SimulActor, ZTOC_SKILL_STATE sOperand)
    {
        GameObject rObject = null;
        if (CSnapshotRule.LookUpGameObject(SimulActor, ref rObject) == false)
            return true;

        if (sOperand.eSkillResult == SKILL_RESULT.SRESULT_SUCESS)
        {
			SkillAgent skillAgent = rObject.GetComponent<SkillAgent>();
            skillAgent.PacketExcute(ref sOperand);
        }
        else
        {
            rObject.GetComponent<ActorController>().DoSkillCancel();
        }

        return true;
    }


    /// <summary>
    /// Changes a mob's owner to the new manager identity, matching the owner set in OnMobAttach.
    /// </summary>
    protected bool OnMobManager(CClientActor SimulActor, CSimulationIdentity rManagerIdentity)
    {
        ActorController rController = null;
        if (CSnapshotRule.LookUpActorController(SimulActor, ref rController) == true)
        {
            rController.DoOwnerChange(rManagerIdentity);
        }

        return true;
    }

    protected bool OnMobWander(CClientActor SimulActor, ZTOC_MOB_WANDER sOperand)
    {
        ActorController rController = null;
        if (CSnapshotRule.LookUpActorController(SimulActor, ref rController) == true)
        {
            // The owner id from the packet is wrapped in a new CSimulationIdentity before the
            // wander is started.
            rController.DoAIWander(
                new CSimulationIdentity(sOperand.idOwner), 
                CUnityRule.ConvertVector3d(sOperand.pt3dSource), 
                CUnityRule.ConvertVector3d(sOperand.pt3dTarget)
                );
        }

        return true;
    }

    protected bool OnCombatTarget(CClientActor SimulActor, ZTOC_COMBAT_TARGET sOperand)
    {
        ActorController rController = null;
        if (CSnapshotRule.LookUpActorController(SimulActor, ref rController) == true)
        {
            // A target id of zero releases combat mode; a non-zero id enters combat mode, with the
            // target object only if it is found.
            if (sOperand.idTarget != 0)
            {
                GameObject rTarget = null;
                if (CSnapshotRule.LookUpGameActorObject(sOperand.idTarget, ref rTarget) == true)
                    rController.DoCombatMode(rTarget);
                else
                    rController.DoCombatMode();
            }
            else
                rController.DoReleaseCombatMode();
        }

        return true;
    }

    protected bool OnMobTalk(CClientMob SimulMob, ZTOC_MOB_TALK sOperand)
    {
        // Talk data goes to the mob's NpcAI; mobs without one stay silent.
        NpcAI rNpcAi = SimulMob.ActorGetComponent<NpcAI>();
        if (rNpcAi != null)
        {
            rNpcAi.OnMobTalk(sOperand.fRate, sOperand.idxGroup, sOperand.nListIndex, sOperand.fRemainTime);
        }

        return true;
    }

    /// <summary>
    /// Adds a duration effect to the target's DurationAbilityController. The caster is optional:
    /// its object stays null when no caster is given, as in the spawn and attach loops, or when it
    /// has no scene object.
    /// </summary>
    protected bool OnDynashotActive(CClientActor rCaster, CClientActor rTarget, CSimulationIdentity rDynashotIdentity,
        uint idxAbility, DURATION_SORT_TYPE eSortType, DURANTION_ABILITY_TYPE eAbilityType, bool bStart)
    {
        GameObject rCasterObject = null;
        if (rCaster != null)
            CSnapshotRule.LookUpGameObject(rCaster, ref rCasterObject);

        DurationAbilityController rDurationAbilityController = CSnapshotRule.ActorGetComponent<DurationAbilityController>(rTarget);

        // The dynashot is keyed by its identity so OnDynashotInactive can remove it with the same
        // identity.
        rDurationAbilityController.AddAbility(rCasterObject, rDynashotIdentity.Identity, idxAbility, eSortType, eAbilityType);

        return true;
    }

    /// <summary>
    /// Removes the duration effect added under this dynashot identity.
    /// </summary>
    protected bool OnDynashotInactive(CClientActor rTarget, CSimulationIdentity rDynashotIdentity)
    {
        DurationAbilityController rDurationAbilityController = CSnapshotRule.ActorGetComponent<DurationAbilityController>(rTarget);

        rDurationAbilityController.RemoveAbility(rDynashotIdentity.Identity);

        return true;
    }

    /// <summary>
    /// Cancels the current combat action on the actor's controller after a combat error.
    /// </summary>
    protected void OnCombatError(CClientActor rActor)
    {
        ActorController rController = CSnapshotRule.ActorGetComponent<ActorController>(rActor);
        rController.DoCombatCancel();
    }

    /// <summary>
    /// Sets the static friend-permission flag for the whole session.
    /// </summary>
    protected void OnAddFriendAddAllow()
    {
        ms_bAllowAddFriends = true;
    }

    protected void OnPvpInfo(ZTOC_PVP_INFO info)
    {
        // Copies the five team points into an array in team order, index 0 for team 1 through
        // index 4 for team 5; the team count is passed alongside so fewer active teams can be told
        // apart.
        int[] arrTeamCount = new int[5];
        arrTeamCount[0] = info.aTeamPoint.nTeam1;
        arrTeamCount[1] = info.aTeamPoint.nTeam2;
        arrTeamCount[2] = info.aTeamPoint.nTeam3;
        arrTeamCount[3] = info.aTeamPoint.nTeam4;
        arrTeamCount[4] = info.aTeamPoint.nTeam5;
        PVPManager.This.OnUpdatePvpInfo(info.eState, info.nTeamCount, arrTeamCount, info.nWinTeam);
    }

    /// <summary>
    /// A notice arriving while no notice manager exists is dropped.
    /// </summary>
    protected void OnZoneNotice(string szMsg)
    {
        if (Mgr_NoticeMessage.instance != null)
        {
            Mgr_NoticeMessage.instance.SetMessage(szMsg);
        }
    }

}
