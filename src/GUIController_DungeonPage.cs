/*
 * Bridges the client simulation to the dungeon screen's UI. Start attaches twelve handlers to
 * SimulationComponent events unless IsTest is set, and OnDisconnect detaches the same twelve and
 * clears the static This set in Awake. Each handler turns one simulation event into UI work:
 * revival, promotion, experience or money gain, combat death, attack, defence or damage, mob
 * appearance or removal, chat, or skill load. That work is refreshes of dialogs, name cards, hit
 * marks, tutorials or system messages. Promotion does not show its popup at once; it arms
 * m_fLevelUpTime, which OnUpdate counts down each frame before calling OpenLevelUpPopup.
 */
using System.Collections.Generic;
using ION.Rule;
using ION.Simulation;

using UnityEngine;

public class GUIController_DungeonPage : GUIControllerBase
{
    /// <summary>
    /// Static handle to the live instance, assigned in Awake and reset to null in OnDisconnect, so
    /// code reading it between those points must allow for null.
    /// </summary>
    public static GUIController_DungeonPage This = null;

    /// <summary>
    /// Seconds left before the level-up popup opens, where zero means no popup is pending; set to
    /// 1.5 by OnAvatarPromote and consumed by OnUpdate.
    /// </summary>
    float m_fLevelUpTime = 0.0f;

    /////////////////////////////////////////////////////////////////////////////////////

    protected override void Awake()
    {
		base.Awake();

        This = this;

	}

    protected override void Start()
    {
		base.Start();

        // In test mode no handlers are attached, so none of the reactors below run from simulation
        // events.
        if (IsTest == false)
        {
            SimulationComponent.OnAvatarRevival += new CClientSimulationComponent.ReactorAvatarRevival(OnAvatarRevival);
            SimulationComponent.OnAvatarPromote += new CClientSimulationComponent.ReactorAvatarPromote(OnAvatarPromote);
            SimulationComponent.OnAvatarGain += new CClientSimulationComponent.ReactorAvatarGain(OnAvatarGain);
            SimulationComponent.OnCombatDeath += new CClientSimulationComponent.ReactorCombatDeath(OnCombatDeath);
            SimulationComponent.OnMobAttach += new CClientSimulationComponent.ReactorMobAttach(OnMobAttach);
            SimulationComponent.OnCombatDefence += new CClientSimulationComponent.ReactorCombatDefence(OnCombatDefence);
            SimulationComponent.OnCombatAttack += new CClientSimulationComponent.ReactorCombatAttack(OnCombatAttack);
            SimulationComponent.OnCombatDamage += new CClientSimulationComponent.ReactorCombatDamage(OnCombatDamage);
            SimulationComponent.OnAvatarChat += new CClientSimulationComponent.ReactorAvatarChat(OnAvatarChat);

            SimulationComponent.OnMobDetach += new CClientSimulationComponent.ReactorMobDetach(OnMobDetach);
            SimulationComponent.OnSkillLoad += new CClientSimulationComponent.ReactorSkillLoad(OnSkillLoad);
            SimulationComponent.OnAvatarMoney += new CClientSimulationComponent.ReactorAvatarPay(OnAvatarMoney);
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // Countdown: with 1.5 set and frames of 0.5 s the value goes 1.0, 0.5, 0.0, and on that
        // third frame the popup opens; a second promotion before then restarts the 1.5 s, giving a
        // single popup.
        if (m_fLevelUpTime > 0.0f)
        {
            m_fLevelUpTime -= Time.deltaTime;
            if (m_fLevelUpTime <= 0.0f)
            {
                OpenLevelUpPopup();
                // Set to exactly zero because the subtraction can overshoot below it, keeping zero
                // as the only "nothing pending" value.
                m_fLevelUpTime = 0.0f;
            }
        }
    }

    public override void OnDisconnect()
    {
        base.OnDisconnect();

        // Removing a newly built delegate works because C# delegate equality compares target and
        // method, so each line detaches the handler Start attached.
        if (IsTest == false)
        {
            SimulationComponent.OnAvatarRevival -= new CClientSimulationComponent.ReactorAvatarRevival(OnAvatarRevival);
            SimulationComponent.OnAvatarPromote -= new CClientSimulationComponent.ReactorAvatarPromote(OnAvatarPromote);
            SimulationComponent.OnAvatarGain -= new CClientSimulationComponent.ReactorAvatarGain(OnAvatarGain);
            SimulationComponent.OnCombatDeath -= new CClientSimulationComponent.ReactorCombatDeath(OnCombatDeath);
            SimulationComponent.OnMobAttach -= new CClientSimulationComponent.ReactorMobAttach(OnMobAttach);
            SimulationComponent.OnCombatDefence -= new CClientSimulationComponent.ReactorCombatDefence(OnCombatDefence);
            SimulationComponent.OnCombatAttack -= new CClientSimulationComponent.ReactorCombatAttack(OnCombatAttack);
            SimulationComponent.OnCombatDamage -= new CClientSimulationComponent.ReactorCombatDamage(OnCombatDamage);
            SimulationComponent.OnAvatarChat -= new CClientSimulationComponent.ReactorAvatarChat(OnAvatarChat);

            SimulationComponent.OnMobDetach -= new CClientSimulationComponent.ReactorMobDetach(OnMobDetach);
            SimulationComponent.OnSkillLoad -= new CClientSimulationComponent.ReactorSkillLoad(OnSkillLoad);
            SimulationComponent.OnAvatarMoney -= new CClientSimulationComponent.ReactorAvatarPay(OnAvatarMoney);
        }

        This = null;
    }

    // Reactors.

    bool OnAvatarRevival(CSimulationIdentity rHelperIdentity, CSimulationIdentity rAvatarIdentity)
    {
        CClientAvatar rSimulObject = SimulationComponent.Hero;
        if (rSimulObject == null) return true;

        // The helper message is shown only when someone else revived the avatar; an empty helper
        // identity or a self-revival skips it.
        if (rHelperIdentity.IsEmpty() == false && rAvatarIdentity.IsSame(rHelperIdentity) == false)
        {
            CClientAvatar rHelperAvatar = null;
            // If either avatar cannot be found the handler returns early, which also skips the
            // hero refresh below even when the hero was the one revived.
            if (SimulationComponent.ActorManager.LookupActor<CClientAvatar>(rHelperIdentity, ref rHelperAvatar) == false) return true;

            CClientAvatar rAvatar = null;
            if (SimulationComponent.ActorManager.LookupActor<CClientAvatar>(rAvatarIdentity, ref rAvatar) == false) return true;

            Mgr_SystemMessage.SM(410040017, UIHelper.NickName(rHelperAvatar), UIHelper.NickName(rAvatar));
        }

        // Only when the revived avatar is the local hero: close any event box, check dungeon
        // energy, and refresh the dialog, the inventory and the hero's name card.
        if (rSimulObject.Self.IsSame(rAvatarIdentity) == true)
        {
            Mgr_EventBox.CloseEventBox();

            UIHelper.CheckEnergyInDungeon();

            RefreshDlg();
            DlgMgr.instance.RefreshInventory();

            if (Mgr_NameCard.instance != null)
            {
                Mgr_NameCard.instance.Refresh(rAvatarIdentity);
            }
        }

        return true;
    }

    bool OnAvatarPromote(CSimulationIdentity rAvatarIdentity)
    {
        CClientAvatar rSimulObject = SimulationComponent.Hero;
        if (rSimulObject.Self.IsSame(rAvatarIdentity) == true)
        {
            RefreshDlg();

            // Arms the delayed level-up popup that OnUpdate opens once the countdown ends.
            m_fLevelUpTime = 1.5f;
        }

        return true;
    }

    bool OnAvatarGain(int uDeltaXp)
    {
		RefreshDlg();

		// Shows the gained experience as a floating mark on the hero after the dialog refresh.
		Mgr_HitMark.instance.OnExp(GameMain.ms_Hero, uDeltaXp, false);

        return true;
    }

    // Combat
    bool OnCombatDeath(ZTOC_COMBAT_DEATH sOperand)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnCombatDeath()");
        
        // idSource is compared with the hero's identity to tell the hero's own death from another
        // actor's.
        if (SimulationComponent.Hero.Self.Identity == sOperand.idSource)
        {
            RefreshDlg();
            DlgMgr.instance.RefreshInventory();

            // The hero's death opens the revival message box after the dialog and inventory have
            // been refreshed.
            MessageBoxMgr.MB_Revival_Type1();
        }
        else
        {
            if (Mgr_NameCard.instance != null)
            {
                Mgr_NameCard.instance.Refresh();
            }

            CSimulationIdentity simulIdentity = new CSimulationIdentity(sOperand.idSource);
            CDebugRule.Assert(simulIdentity != null);

            CClientActor clientActor = null;
            // For another actor the tutorial check needs its kind index; if the actor is not
            // registered the handler logs an error and returns false.
            if (SimulationComponent.ActorManager.LookupActor<CClientActor>(simulIdentity, ref clientActor) == false)
            {
                CDebugRule.Error();
                return false;
            }

            Dlg_Tutorial.CheckTutorial_MobDead(clientActor.KindIndex);
        }

        return true;
    }

    protected bool OnMobAttach(CClientMob rMob, CSimulationIdentity rManagerIdentity, bool bAppear)
    {
        if (bAppear)
        {
            // Appearing mobs start the tutorial of their kind's first appearance.
            Dlg_Tutorial.CheckTutorial_MobRegen(rMob.KindIndex);
        }

        return true;
    }

    // 방어
    bool OnCombatDefence(ZTOC_COMBAT_DEFENCE sOperand)
    {
        // Defence and attack events are passed straight to the hit-mark manager, whose result
        // becomes the handler's return value.
        return Mgr_HitMark.instance.OnCombatDefence(sOperand);
    }

    // 공격
    bool OnCombatAttack(CClientActor SimulActor, ZTOC_COMBAT_ATTACK sOperand)
    {
        return Mgr_HitMark.instance.OnCombatAttack(SimulActor, sOperand);
    }

    // 데미지
    bool OnCombatDamage(ZTOC_COMBAT_DAMAGE sOperand)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnCombatDamage()");
        
        CClientAvatar rSimulObject = SimulationComponent.Hero;
        // A hit whose source is the hero refreshes the hero's dialog, while name cards refresh on
        // every damage event before the hit mark is drawn.
        if (rSimulObject.Self.Identity == sOperand.idSource)
        {
            RefreshDlg();
        }

        if (Mgr_NameCard.instance != null)
        {
            Mgr_NameCard.instance.Refresh();
        }

        return Mgr_HitMark.instance.OnCombatDamage(sOperand);
    }

    bool OnAvatarChat(CSimulationIdentity rSourceIdentity, CHAT_TYPE eChatType, string strCharecterName, string strMessage)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnAvatarChat() : ChatType:" + eChatType + "Message : " + strMessage);

        // Each chat line goes to the chat dialog, and also to a chat card over the speaker when
        // the chat-card manager exists.
        Dlg_Chat.AddChat(strCharecterName, strMessage, false);

        if (Mgr_ChatCard.instance != null)
			Mgr_ChatCard.instance.CreateChatChard_User(rSourceIdentity, strMessage);

        return true;
    }

    bool OnMobDetach(CSimulationIdentity rMobIdentity)
    {
        if (Mgr_NameCard.instance != null)
        {
            // Drops the detached mob's name card so no card stays behind for an actor that has
            // left.
            Mgr_NameCard.instance.Remove(rMobIdentity);
        }

        return true;
    }

    bool OnSkillLoad()
	{
        // Skill loading is forwarded only when the dungeon main dialog exists; otherwise it is
        // ignored but still reported as handled.
        if (Dlg_DungeonMain.Instance != null)
        {
            Dlg_DungeonMain.Instance.OnSkillLoad();
        }
        return true;
    }

    protected bool OnAvatarMoney(int nGem, int nGold)
    {
		// Only positive gold shows a floating mark; gems and zero or negative gold only refresh
		// the dialog.
		if( nGold > 0 )
			Mgr_HitMark.instance.OnGold(GameMain.ms_Hero, nGold, false);

		RefreshDlg();

        return true;
    }

    //액션
    public void DoAttackStart()
    {
        if (IsTest == true)
        {
            return;
        }
        ActorController_Hero rHero = GameMain.ms_Hero.GetComponent<ActorController_Hero>();
        // Each call flips auto-hunting; turning it on searches for an enemy and reports hunting to
        // the land's mission inventory, while turning it off does nothing more.
        rHero.AutoHunting = !rHero.AutoHunting;
        if(rHero.AutoHunting)
        {
            rHero.EnemyFindAndAction();
            CClientLand clientLand = SimulationComponent.Land;
            CDebugRule.Assert(string.Empty, clientLand != null);
            CClientAvatar rSimulObject = SimulationComponent.Hero;
            CDebugRule.Assert(string.Empty, rSimulObject != null);

            // A failed mission-inventory update logs an error and returns, but auto-hunting stays
            // switched on.
            if (!clientLand.MissionInventory.PerformAvatarHunting(rSimulObject.Self, rSimulObject.KindIndex))
            {
                CDebugRule.Error();
                return;
            }
        }
    }

    public void DoBuyItem(uint idxItem)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "DoBuyItem() idxItem : " + idxItem);
        if (IsTest == false)
        {
        }

        // The main dialog opens whether or not test mode is set.
        DlgMgr.instance.OpenMainDlg();
    }

    public void RequestForcePower(bool bForce)
    {
        if (IsTest == false)
        {
        }
    }

    public void RequestForceDefence(bool bForce)
    {
        if (IsTest == false)
        {
        }
    }

    public void RequestForceWealth(bool bForce)
    {
        if (IsTest == false)
        {
        }
    }

    public void RequestForceExperience(bool bForce)
    {
        if (IsTest == false)
        {
        }
    }

    void OpenLevelUpPopup()
    {
        CClientAvatar rSimulObject = SimulationComponent.Hero;
        // With no hero present when the timer expires, no message is shown and the pending popup
        // is simply dropped.
        if (rSimulObject != null)
        {
            string strMessage = MessageBoxMgr.GetLevelupMessage(rSimulObject);
            Mgr_SystemMessage.SM(strMessage);
        }
    }
}
