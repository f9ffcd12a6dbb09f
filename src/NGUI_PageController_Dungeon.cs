/*
 * Relays simulation events to the dungeon page's name cards, dialogs and system messages. Start
 * hooks its handlers onto SimulationComponent unless NGUI_Main.IsTest is set, and OnDisconnect
 * removes that same set and clears the static This reference. Once connected, LateUpdate checks
 * each frame until the hero object, the published hero avatar, the area and the hero actor's
 * AllPartsLoadEnd flag are all in place. It then runs OnReadyDungeonUI once and sets IsReady. That
 * setup stores the area and hero identities that OnZoneAccept later sends to enter an area, and
 * points the hero's TargetAgent at the name-card target callbacks.
 */
using UnityEngine;

using ION;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class NGUI_PageController_Dungeon : NGUI_PageControllerBase
{
	/// <summary>
	/// Static handle to the live page; Start sets it, and OnDisconnect clears it after notifying
	/// the dungeon page GUI.
	/// </summary>
	public static NGUI_PageController_Dungeon This;
    /// <summary>
    /// Area and hero identities, captured at the end of OnReadyDungeonUI and read by OnZoneAccept.
    /// </summary>
    CSimulationIdentity m_rAreaIdentity;
    CSimulationIdentity m_rAvatarIdentity;
    /// <summary>
    /// Latches true once OnReadyDungeonUI has run, so LateUpdate stops polling; nothing in this
    /// class sets it back to false.
    /// </summary>
    bool m_bAllReady;

    public CSimulationIdentity AreaIdentity { get { return m_rAreaIdentity; } set { m_rAreaIdentity = value; } }
    public CSimulationIdentity AvatarIdentity { get { return m_rAvatarIdentity; } set { m_rAvatarIdentity = value; } }
    public bool IsReady
    {
        get { return m_bAllReady; }
        set { m_bAllReady = value; }
    }
    
	/// <summary>
	/// The debug banner is logged before base.Awake so the log shows when this page starts.
	/// </summary>
	protected override void Awake()
	{
        CDebugRule.Log(LOG_TYPE.DEBUG, "=========== NGUI_PageController_Dungeon::Awake() ==========");
		
		base.Awake();
		
		// Don't destroy this object anymore.
		DontDestroyOnLoad(gameObject);
	}
	
	protected override void Start()
	{
		base.Start();

        // In test mode no simulation handlers are attached, so OnDisconnect must skip the same
        // block to stay symmetric.
        if (NGUI_Main.IsTest == false)
        {
            // OnZoneAccept is set with plain assignment rather than added with +=, so this page
            // holds it as a single callback; OnDisconnect sets it back to null instead of removing
            // it.
            SimulationComponent.OnZoneAccept = OnZoneAccept;
            SimulationComponent.OnAvatarAttach += OnAvatarAttach;
            SimulationComponent.OnAvatarDetach += OnAvatarDetach;
            SimulationComponent.OnAreaStart += OnAreaStart;
            SimulationComponent.OnAbilityHp += OnAbilityHp;
            SimulationComponent.OnAbilityEp += OnAbilityEp;
            SimulationComponent.OnItemPickup += OnItemPickup;
            SimulationComponent.OnAreaNext += OnAreaNext;
            SimulationComponent.OnAvatarAbility += OnAvatarAbility;
            SimulationComponent.OnDynashotActive += OnDynashotActive;
            SimulationComponent.OnDynashotInactive += OnDynashotInactive;
            SimulationComponent.OnAbilityMastery += OnAbilityMastery;
            SimulationComponent.OnAbilityDuration += OnAbilityDuration;
            SimulationComponent.OnFriendProfile += OnFriendProfile;
        }

        NGUI_PageController_Dungeon.This = this;
	}

    public override void OnDisconnect()
    {
        base.OnDisconnect();

        // This list must match the one added in Start; a handler left attached would keep calling
        // into this page after disconnect.
        if (NGUI_Main.IsTest == false)
        {
            SimulationComponent.OnAvatarAttach -= OnAvatarAttach;
            SimulationComponent.OnAvatarDetach -= OnAvatarDetach;
            SimulationComponent.OnAreaStart -= OnAreaStart;
            SimulationComponent.OnAbilityHp -= OnAbilityHp;
            SimulationComponent.OnAbilityEp -= OnAbilityEp;
            SimulationComponent.OnItemPickup -= OnItemPickup;
            SimulationComponent.OnAreaNext -= OnAreaNext;
            SimulationComponent.OnAvatarAbility -= OnAvatarAbility;
            SimulationComponent.OnDynashotActive -= OnDynashotActive;
            SimulationComponent.OnDynashotInactive -= OnDynashotInactive;
            SimulationComponent.OnAbilityMastery -= OnAbilityMastery;
            SimulationComponent.OnAbilityDuration -= OnAbilityDuration;
            SimulationComponent.OnFriendProfile -= OnFriendProfile;

            SimulationComponent.OnZoneAccept = null;
        }

        // The dungeon page GUI is told before This is cleared, so its disconnect work can still
        // reach this page through the static handle.
        GUIController_DungeonPage.This.OnDisconnect();

        NGUI_PageController_Dungeon.This = null;
    }
	
	protected override void OnConnect()
	{
		base.OnConnect();

        // Friend requests and sent help messages are emptied on every connect, so entries from an
        // earlier area do not carry over into this one.
        UISavedValue.ClearFriendRequestList();
        UISavedValue.SavedList_SendedHelpMessage.Clear();

        GUIController_DungeonPage.This.OnConnect();
	}
	
	/// <summary>
	/// Connecting waits for the base checks and for all UI tables to be loaded; outside test mode
	/// it also needs a current simulation area.
	/// </summary>
	protected override bool IsCanConnect()
	{
		if (base.IsCanConnect() == false) return false;

        if (UITableHelper.instance.IsAllReadyTable == false) return false;

        if (NGUI_Main.IsTest == false) if (SimulationComponent.Area == null) return false;

		return true;
	}
	
	/// <summary>
	/// Runs after the frame's Update calls and returns at once until connected. Readiness is polled
	/// rather than pushed because the name-card manager, the hero object, the published hero avatar
	/// and its loaded model parts can each arrive in any order.
	/// </summary>
	void LateUpdate()
	{
		if (IsConnect == false) return;

        if (IsReady == false)
        {
            if (NGUI_Main.IsTest == false)
            {
                // The name-card check passes only while no hero name card exists, so the setup
                // cannot build a second hero card.
                if ((Mgr_NameCard.instance != null && !Mgr_NameCard.instance.IsExistHeroNameCard) &&
                    GameMain.ms_Hero != null &&
                    SimulationComponent.Hero != null && SimulationComponent.Hero.IsPublish &&
                    SimulationComponent.Area != null)
                {
                    GameActor actor = GameMain.ms_Hero.GetComponent<GameActor>();
                    if (actor.AllPartsLoadEnd == true)
                    {
                        OnReadyDungeonUI();
                        IsReady = true;
                    }
                }
            }
            else
            {
                // Test mode has no simulation data, so readiness only needs NGUI_Main.IsLive and
                // the loaded tables.
                if (NGUI_Main.IsLive == true && UITableHelper.instance.IsAllReadyTable == true)
                {
                    OnReadyDungeonUI();
                    IsReady = true;
                }
            }
        }
	}

    public override UI_UNIT_ID GetMainUnitID()
    {
        return UI_UNIT_ID.Dlg_DungeonMain;
    }
    
    public override bool IsTown()
    {
        return false;
    }

    public override bool IsDungeon()
    {
        return true;
    }

    /// <summary>
    /// Sends the area-enter request with the identities saved by OnReadyDungeonUI; a failed send
    /// returns false through ErrorReturn and leaves IsShowMessage unchanged, while a successful one
    /// sets it to false.
    /// </summary>
    protected bool OnZoneAccept()
    {
        if (SimulationComponent.SendAreaEnter(AvatarIdentity, AreaIdentity) == false) return ION.Rule.CDebugRule.ErrorReturn<bool>(false);

        IsShowMessage = false;
        
        return true;
    }

    protected override bool OnFriendState(ION.Simulation.CClientFriendInventory rFrendInventory)
    {
        base.OnFriendState(rFrendInventory);

        return true;
    }

    /// <summary>
    /// The area text lookup is run on rData.idxArea before the friend-call dialog opens; the method
    /// returns true whether or not that lookup finds an entry.
    /// </summary>
    public bool OnFriendCall(DelayPacketData_OnFriendCall rData)
    {
        CAreaText itemAreaText = null;
        if (UITableHelper.instance.AreaTextTable.LookupData(rData.idxArea, ref itemAreaText) == false) ION.Rule.CDebugRule.ErrorReturn<bool>(false);

        UIOpenHelper.OpenFriendCall(rData);

        return true;
    }

    protected override bool OnFriendRequest(ION.Simulation.CClientFriend rFriend)
    {
        base.OnFriendRequest(rFriend);

        // Tries to attach the target to the name cards, and so to nearby players' cards, right
        // after the base class has handled the request.
        if (Mgr_NameCard.instance) Mgr_NameCard.instance.CheckAttachActor(rFriend.TargetIdentity); // 상대방이 주변에 있다면 나의 이름표에 친구명을 붙인다..

        return true;
    }

    protected override bool OnFriendDisown(string strNickname)
    {
        base.OnFriendDisown(strNickname);

        if (Mgr_NameCard.instance) Mgr_NameCard.instance.Refresh_FriendNameCard();

        return true;
    }
	
	protected bool OnAvatarAttach(CSimulationIdentity rAvatarIdentity)
	{
        if (Mgr_NameCard.instance) Mgr_NameCard.instance.CheckAttachActor(rAvatarIdentity);
        
        return true;
	}
	
	protected bool OnAvatarDetach(CSimulationIdentity rAvatarIdentity)
	{
        if (Mgr_NameCard.instance)
        {
            Mgr_NameCard.instance.DetachActor(rAvatarIdentity);
            // The chat card is detached only inside the name-card check, so when the name-card
            // manager is missing neither card manager is told about the detach.
            Mgr_ChatCard.instance.DetachActor(rAvatarIdentity);
        }

        return true;
	}
	
	protected bool OnAreaStart(CClientAvatar rAvatar, CClientArea rArea)
	{
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnAreaStart() rAvatar : " + rAvatar.Name + "   rArea : " + rArea.AreaIndex);

        return true;
	}
	
	/// <summary>
	/// Refreshes the main dialog and the actor's HP on its name card for every HP change, whatever
	/// the offset's sign.
	/// </summary>
	protected bool OnAbilityHp(CClientAvatar rActor, int uOffset)
	{
        DlgMgr.instance.RefreshMainDlg();
        Mgr_NameCard.instance.RefreshHp(rActor);

        return true;
	}

    protected bool OnAbilityEp(CClientAvatar rActor, int uOffset)
    {
        Refresh();
        OnChange_LandEP();
        // Only a gain prints the message: with uOffset 5 it shows the land's current EP, while 0
        // or a negative offset only refreshes. OnChange_LandEP runs first, so an empty bar is
        // reported even on a loss.
        if (uOffset > 0) Mgr_SystemMessage.SM(400010008, SimulationComponent.Land.Ep.Current);
        return true;
    }

    /// <summary>
    /// The inventory is refreshed for every pickup, but the system message appears only when
    /// another avatar picked the item up and the actor manager can resolve that avatar; the hero's
    /// own pickups produce no message.
    /// </summary>
    protected bool OnItemPickup(CClientItem rItem, CSimulationIdentity rAvatarIdentity)
    {
        DlgMgr.instance.RefreshInventory();

        CClientAvatar rHero = SimulationComponent.Hero;
        CDebugRule.Assert(string.Empty, rHero != null);

        if (rAvatarIdentity.IsSame(rHero.Self) == false)
        {
            CClientAvatar rAvatar = null;
            if (SimulationComponent.ActorManager.LookupActor<CClientAvatar>(rAvatarIdentity, ref rAvatar) == true)
            {
                Mgr_SystemMessage.SM(100043, UIHelper.NickName(rAvatar), UITableHelper.instance.GetItemName(rItem));
            }
        }

        return true;
    }

    public override bool OnItemKeep(CClientItem rItem)
    {
        Mgr_SystemMessage.SM(100027, UITableHelper.instance.GetItemName(rItem));
        // Announces the kept item by name and plays the dungeon box keep effect for its item
        // index.
        UIOpenHelper.OpenEffect_DungeonBox_Keep(rItem.ItemIndex);

        return true;
    }

    protected override bool OnItemPull(uint idxGacha, uint idxItem, int nLevel, int nNumber, uint[] aSocket)
    {
        // Builds a bundle from the raw index, level, count and sockets so the pull effect and the
        // log can name the item.
        CItemBundle pItemBundle = UIHelper.CreateItemBundle(idxItem, nLevel, nNumber, aSocket);

        CDebugRule.Log(LOG_TYPE.DEBUG, "OnItemCreate(CAUSE_GACHA) : " + UITableHelper.instance.GetItemName(pItemBundle));

        UIOpenHelper.OpenEffect_DungeonBox_Pull(idxGacha, pItemBundle);
        
        return true;
    }

    /// <summary>
    /// Entering the next area or stage only triggers the stage effect check; the avatar and
    /// location are not used.
    /// </summary>
    protected bool OnAreaNext(CSimulationIdentity rAvatarIdentity, POINT_3D<float> rLocation)
	{
        CheckDungeonStageEffect();

		return true;
	}
	
	protected bool OnAvatarAbility(CClientAvatar rAvatar, CAbilityProxy rAbilityProxy, CSpeedProxy rSpeedProxy)
	{
        // The status bar opens only when UISavedValue.IsSended_AvatarAbility is set. A null avatar
        // resets the flag so the request is not left pending, while an unset flag just returns.
        if (UISavedValue.IsSended_AvatarAbility == false)
        {
            CDebugRule.Log(LOG_TYPE.DEBUG, "OnAvatarAbility() : UISavedValue.IsSended_AvatarAbility is false");
            return true;
        }

        if (rAvatar == null)
        {
            CDebugRule.Log(LOG_TYPE.DEBUG, "OnAvatarAbility() : rAvatar is null");
            UISavedValue.IsSended_AvatarAbility = false;
            return true;
        }

        UIOpenHelper.OpenActorStatusbar(rAvatar, rAbilityProxy, rSpeedProxy);

        return true;
	}
	
	protected bool OnDynashotActive(CClientActor rCaster, CClientActor rTarget, CSimulationIdentity rDynashotIdentity, uint idxAbility, DURATION_SORT_TYPE eSortType, DURANTION_ABILITY_TYPE eAbilityType, bool bStart)
    {
        // The message appears only when the hero is the caster and the ability index is 80; the
        // target's status icons are refreshed for every activation.
        if (rCaster != null && UIHelper.IsHero(rCaster.Self) == true && idxAbility == 80) Mgr_SystemMessage.SM(410040018);
        Mgr_NameCard.instance.RefreshIcon(rTarget);
        return true;
	}
	
	protected bool OnDynashotInactive(CClientActor rTarget, CSimulationIdentity rDynashotIdentity)
	{
        Mgr_NameCard.instance.RefreshIcon(rTarget);

        return true;
	}
	
	protected bool OnAbilityMastery()
	{
        DlgMgr.instance.RefreshMainDlg();

        return true;
	}
	
	/// <summary>
	/// Unlike the other handlers, this one returns early before connect, since the main dialog and
	/// hero name card may not exist yet.
	/// </summary>
	protected bool OnAbilityDuration()
	{
		if (IsConnect == false) return true;

        DlgMgr.instance.RefreshMainDlg();
        Mgr_NameCard.instance.RefreshIcon(CClientSimulationComponent.Instance.Hero);
        
		return true;
	}

    protected override bool OnFriendProfile(CClientFriend rFriend)
    {
        base.OnFriendProfile(rFriend);
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnFriendProfile() : " + rFriend.Nickname);

        // The confirmation shows only if this friend's UID is in the pending request list.
        // Removing the UID afterwards means a second profile for the same friend falls through to
        // the error branch.
        string strUID = UIHelper.GetUID(rFriend);
        if (UISavedValue.IsExistRequestFriend(strUID) == true)
        {
            string strText = UIHelper.STR(410020027, UIHelper.NickName(rFriend));
            MessageBoxMgr.MB_OK(strText);
            if (Mgr_NameCard.instance) Mgr_NameCard.instance.Reset();
            DlgMgr.instance.Refresh(UI_UNIT_ID.Dlg_ActorStatusBar);
            UISavedValue.RemoveFriendRequestList(UIHelper.GetUID(rFriend));
        }
        else CDebugRule.Error(string.Format("OnFriendProfile({0}) but didnot request", rFriend.Nickname));
        
        return true;
    }

    public override void ClickGround()
    {
        base.ClickGround();
        // Clicking empty ground closes the actor status bar after the base click handling.
        DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_ActorStatusBar);
    }

    public void MB_ReturnToTown()
    {
        // The message box receives this object and the method name "DoReturnToTown", which matches
        // the parameterless overload below.
        MessageBoxMgr.MB_OkCancel(UIHelper.STR(410040006), this.gameObject, "DoReturnToTown", null);
        return;
    }
	
	public void DoReturnToTown() { DoReturnToTown(true); }

    /// <summary>
    /// bNormal true resets the saved dungeon area index to 0 first; false keeps it. If the hero or
    /// area is missing, nothing is sent and the loading image is not shown.
    /// </summary>
    public void DoReturnToTown(bool bNormal)
    {
        if (bNormal) UISavedValue.DungeonAreaIndex = 0;

        // Queue에 대기중인 메세지박스를 제거한다.
        Mgr_EventBox.ClearQueueWaitRevival();

        CClientAvatar rHero = SimulationComponent.Hero;
        CClientArea rArea = SimulationComponent.Area;
        if (rHero != null && rArea != null)
        {
            // The loading image is shown before the send and hidden again on failure, so a refused
            // request does not leave it on screen.
            NGUI_Main.Instance.ShowLoadingImage(true);
            // A cleared dungeon is closed with an area-complete request, otherwise with an
            // area-leave request; both use the hero and area identities.
            if (UISavedValue.IsDungeonClear_Master == true)
            {
                if (SimulationComponent.SendAreaComplete(rHero.Self, rArea.Self) == false)
                {
                    NGUI_Main.Instance.ShowLoadingImage(false);
                    CDebugRule.Error();
                    return;
                }
            }
            else
            {
                if (SimulationComponent.SendAreaLeave(rHero.Self, rArea.Self) == false)
                {
                    NGUI_Main.Instance.ShowLoadingImage(false);
                    CDebugRule.Error();
                    return;
                }
            }
        }
    }

    void DoOpenShop_Energy()
    {
        // Opens the cash shop through the shortcut helper with argument 3.
        UIHelper.OnClick_Shotcut(SHORT_CUT_TYPE.OPEN_MENU, UI_UNIT_ID.Dlg_CashShop, 3);
    }

    public override void ClickObject(ION_Object obj)
    {
        base.ClickObject(obj);
        // Without a name-card manager, only the base click handling runs.
        if (Mgr_NameCard.instance == null) return;
        
        // Only actors react: a player opens the status bar and may open a revival box, while a
        // non-player closes the status bar.
        if (obj.Object_Type == SNAPSHOT_TYPE.Type_Actor)
	    {
	        GameActor gameActor = obj as GameActor;
	        if (gameActor.actorType == GameActor.ActorType.Type_Player)
	        {
                UIOpenHelper.OpenActorStatusbar(obj.gameObject);

                //---------------------------------
                // 부활 메시지 박스를 띄운다.
                //---------------------------------
                CClientAvatar rAvatar = gameActor.SimulActor as CClientAvatar;
                // If the clicked dead avatar is the hero, the self-revival box opens. If another
                // avatar is dead and the hero is alive, the revival request box opens for it. If
                // both are dead, no box opens.
                if (rAvatar != null && rAvatar.ConditionType == CONDITION_TYPE.CONDITION_DEATH)
                {
                    CClientAvatar rHero = SimulationComponent.Hero;
                    if (rHero != null)
                    {
                        if (rHero.Self.IsSame(rAvatar.Self) == true)
                        {
                            MessageBoxMgr.MB_Revival_Type1();
                        }
                        // 내가 죽지 않았다면 부활요청 메시지 박스를 띄운다.
                        else if (rHero.ConditionType != CONDITION_TYPE.CONDITION_DEATH)
                        {
                            MessageBoxMgr.MB_Revival_Type2(rAvatar.Self);
                        }
                    }
                }
            }
            else if (gameActor.actorType == GameActor.ActorType.Type_NonPlayer)
            {
                DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_ActorStatusBar);
            }
        }
	}
    
    /// <summary>
    /// Removes the old action-target card before the null check, so clearing the target also clears
    /// its card; a new mob card is built only for non-player actors, with true marking it as the
    /// action target.
    /// </summary>
    void ChangeActionTargetDelegate(GameObject targetObject)
    {
        Mgr_NameCard.instance.Remove_ActionTarget();
        if (targetObject != null)
        {
            GameActor gameActor = targetObject.GetComponent<GameActor>();
            if (gameActor != null && gameActor.actorType == GameActor.ActorType.Type_NonPlayer) Mgr_NameCard.instance.CreateNameCard_Mob(targetObject, true);
        }
    }

    /// <summary>
    /// Same pattern as the action target, but for the current target, passing false to the mob card
    /// call.
    /// </summary>
    void ChangeCurrentTargetDelegate(GameObject targetObject)
    {
        Mgr_NameCard.instance.Remove_CurrentTarget();
        if (targetObject != null)
        {
            GameActor gameActor = targetObject.GetComponent<GameActor>();
            if (gameActor != null && gameActor.actorType == GameActor.ActorType.Type_NonPlayer) Mgr_NameCard.instance.CreateNameCard_Mob(targetObject, false);
        }
    }

    void CheckDungeonStageEffect()
    {
        // Outside test mode the area is asserted present. Field areas do nothing, dungeon areas
        // look up the dungeon area row and stage text, and any other sort type logs an error.
        if (NGUI_Main.IsTest == true) return;

        CClientArea pClientArea = SimulationComponent.Area;
        CDebugRule.Assert(string.Empty, pClientArea != null);
        CDebugRule.Log(LOG_TYPE.DEBUG, "CheckDungeonStageEffect() areaSortType : " + pClientArea.SortType.ToString());

        switch ( pClientArea.SortType )
        {
            case AREA_SORT_TYPE.RST_FIELD:
            {
                break;
            }
            case AREA_SORT_TYPE.RST_DUNGEON:
            {
                CDungeonAreaTable pTable = null;
                if (ShareComponent.LookupTable<CDungeonAreaTable>(TABLE_TYPE.DUNGEON_AREA, ref pTable) == false) { CDebugRule.Error(); return; }

                CDungeonArea pDungeonArea = null;
                if (pTable.LookupData(pClientArea.AreaIndex, ref pDungeonArea) == false) { CDebugRule.Error(); return; }

                CDungeonStageText pDungeonStageText = null;
                // The NPC effect plays only when the stage text exists and names a boss; a
                // BossIndex of 0 means no effect.
                if (UITableHelper.instance.LookupDungeonStageText(pDungeonArea, pClientArea.StageIndex, ref pDungeonStageText) == true && pDungeonStageText.BossIndex != 0)
                {
                    UIOpenHelper.OpenNpcEffect(pDungeonStageText);
                }

                break;
            }
            default:
            {
                CDebugRule.Error();
                return;
            }
        }
    }

    void OnReadyDungeonUI()
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "=============== OnReadyDungeonUI() =============== ");

        // The face atlases are cleared before the hero, friend and user name cards are rebuilt.
        CFaceAtlasMgr.instance.ClearAtlasAll();
        Mgr_NameCard.instance.CreateNameCard_Hero(GameMain.ms_Hero);
        Mgr_NameCard.instance.Refresh_FriendNameCard();
        Mgr_NameCard.instance.Refresh_UserNameCard();
        
        if (GameMain.ms_Hero != null)
        {
            TargetAgent targetAgent = GameMain.ms_Hero.GetComponent<TargetAgent>();
            // Target changes on the hero now flow into ChangeCurrentTargetDelegate and
            // ChangeActionTargetDelegate, which keep the mob name cards in step.
            targetAgent.chageCurrentTargetDelegate = ChangeCurrentTargetDelegate;
            targetAgent.chageActionTargetDelegate = ChangeActionTargetDelegate;
        }

        DlgMgr.instance.OpenMainDlg();

        // The loading image is hidden before the test-mode return, so both modes end with it gone.
        NGUI_Main.Instance.ShowLoadingImage(false);

        if (NGUI_Main.IsTest == true) return;

        CClientArea pClientArea = SimulationComponent.Area;
        CDebugRule.Assert(string.Empty, pClientArea != null);
        CClientAvatar pClientHero = SimulationComponent.Hero;
        CDebugRule.Assert(string.Empty, pClientHero != null);

        // The chest reload request is sent for the hero on every ready, before the area-specific
        // messages.
        SimulationComponent.SendChestReload(pClientHero);

        switch ( pClientArea.SortType )
        {
            case AREA_SORT_TYPE.RST_FIELD:
            {
                // Field and arena areas show a welcome box built from the area's text name and the
                // area identity's Object value; if the area text lookup fails, no box is shown.
                uint uArea = pClientArea.AreaIndex;
                CAreaText rAreaText = null;
                if (UITableHelper.instance.AreaTextTable.LookupData(uArea, ref rAreaText) == true)
                {
                    uint uEach = pClientArea.Self.Object;
                    MessageBoxMgr.MB_OK(UIHelper.STR(410040010, rAreaText.Name, uEach));
                }
                break;
            }
            case AREA_SORT_TYPE.RST_DUNGEON:
            {
                break;
            }
            case AREA_SORT_TYPE.RST_ARENA:
            {
                uint uArea = pClientArea.AreaIndex;
                CAreaText rAreaText = null;
                if (UITableHelper.instance.AreaTextTable.LookupData(uArea, ref rAreaText) == true)
                {
                    uint uEach = pClientArea.Self.Object;
                    MessageBoxMgr.MB_OK(UIHelper.STR(410040012, rAreaText.Name, uEach));
                }

                // Arenas also refresh the PVP gauge when one exists.
                if (PVP_GaugeMgr.This != null)
                {
                    PVP_GaugeMgr.This.Refresh();
                }

                break;
            }
        }

        UIHelper.CheckEnergyInDungeon();

        uint areaIndex = pClientArea.AreaIndex;
        // The tutorial check runs only when the hero did not arrive through a friend call.
        if (UISavedValue.IsMoveDungeonByFriendCall == false)
        {
            Dlg_Tutorial.CheckTutorial(areaIndex);
            UISavedValue.IsMoveDungeonByFriendCall = false;
        }

        if (Mgr_NameCard.instance != null)
        {
            Mgr_NameCard.instance.Refresh_UserNameCard();
        }
        // These identities are saved last, so OnZoneAccept uses the area and hero from the most
        // recent ready.
        AreaIdentity = pClientArea.Self;
        AvatarIdentity = pClientHero.Self;
    }

    public override void OnChange_LandEP()
    {
        base.OnChange_LandEP();
        CClientLand pClientLand = SimulationComponent.Land;
        CDebugRule.Assert(string.Empty, pClientLand != null);
        // When the land's EP is empty, the action button is unchecked if the left button view
        // exists, and the empty-energy box opens.
        if (pClientLand.Ep.IsEmptyPoint() == true)
        {
            if (View_Dungeon_LeftButtons.This != null)  View_Dungeon_LeftButtons.This.ActionButton.isChecked = false;
            MessageBoxMgr.MB_EmptyEnergy();
        }
    }

    public bool OnFriendCallResult(CSimulationIdentity rFriendIdentity, bool bSuccess)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnFriendCallResult() bSuccess : " + bSuccess.ToString());
        CClientFriend pFriend = null;
        CClientLand pLand = SimulationComponent.Land;

        // An unknown friend identity returns false with no message; otherwise success or failure
        // picks the box and its text.
        if (pLand.FriendInventory.LookupContent<CClientFriend>(rFriendIdentity, out pFriend) == false)
        {
            return false;
        }

        if (bSuccess == true) MessageBoxMgr.MB_OK(UIHelper.STR(410020024, UIHelper.NickName(pFriend)));
        else MessageBoxMgr.MB_Error(UIHelper.STR(410020023, UIHelper.NickName(pFriend)));

        return true;
    }

    /// <summary>
    /// When the page scene is opened alone, with no NGUI_Main yet, the page hides itself, registers
    /// as NGUI_Main.TestPage and loads the Main scene additively so it can start around this page.
    /// </summary>
    protected override void CheckTestPage()
    {
        if (NGUI_Main.Instance == null)
        {
            NGUITools.SetActive(gameObject, false);
            NGUI_Main.TestPage = this;
            Application.LoadLevelAdditive("Main");
        }
    }
}
