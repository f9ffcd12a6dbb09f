/*
 * Base MonoBehaviour for UI page controllers. It survives scene loads and routes network and
 * simulation events from the client singletons into dialog refreshes, system messages and popups.
 * Awake clears any object left in MustDeleteWhenStart and may start the test setup. Start
 * subscribes the handlers unless NGUI_Main.IsTest is set. Update polls IsCanConnect and, the first
 * time it passes, registers the page with NGUI_Main and runs OnConnect, which hands the child UI
 * units to DlgMgr. OnDisconnect removes those units and takes back the handlers Start added, while
 * the static IsShowMessage flag, shared by every page, keeps a second error popup from stacking
 * over the first.
 */
using System;
using UnityEngine;
using ION;
using ION.Share;
using ION.Rule;
using ION.Simulation;
using ION.Network;


public class NGUI_PageControllerBase : MonoBehaviour
{
	/// <summary>
	/// Targets below are Transforms whose world positions are read by the EffectTargetPosition_*
	/// properties.
	/// </summary>
	public Transform EffectTarget_ItemBox; // 박스 획득 시 효과가 날라갈 엔진 케이스 UI
	public Transform EffectTarget_Exp;	// 경형치 획득 시 효과가 날라갈  UI
	public Transform EffectTarget_Money; // 돈 획득 시 효과가 날라갈 박스 UI
	public Transform EffectTarget_Gem;	// 젬 획득 시 효과가 날라갈 탱그램 UI

	public GameObject DropEffectParent;
	public GameObject DropItemParent;

	/// <summary>
	/// Static, so it outlives any single page; the next page to run Awake destroys it immediately
	/// and clears the slot.
	/// </summary>
	public static GameObject MustDeleteWhenStart = null;

	/// <summary>
	/// Offset from this page's own transform to the target, not a world position; both positions
	/// are read fresh on each access, so moving either object changes the result.
	/// </summary>
	public Vector3 EffectTargetPosition_ItemBox => EffectTarget_ItemBox.position - transform.position;
	public Vector3 EffectTargetPosition_Exp => EffectTarget_Exp.position - transform.position;
	public Vector3 EffectTargetPosition_Money => EffectTarget_Money.position - transform.position;

	// 네트워크 체크
	public bool IsConnect { get; set; }

	/// <summary>
	/// Each of these accessors reads the singleton's Instance on every call rather than caching it,
	/// so they follow whatever instance is current.
	/// </summary>
	protected CClientOption ClientOption => CClientOption.Instance;

	protected CClientShareComponent ShareComponent => CClientShareComponent.Instance;

	protected CClientNetworkComponent NetworkComponent => CClientNetworkComponent.Instance;

	protected CClientSimulationComponent SimulationComponent => CClientSimulationComponent.Instance;

	/// <summary>
	/// Backed by a static field, so the flag is shared by every page controller, not kept per
	/// instance; the handlers below only ever set it to true, and the protected setter lets derived
	/// pages clear it.
	/// </summary>
	protected static bool IsShowMessage
	{
		get => m_bShowMessage;
		set => m_bShowMessage = value;
	}

	private static bool m_bShowMessage;


	/// <summary>
	/// Order matters: the leftover object is destroyed before CheckTestPage may load the Main
	/// scene, and DontDestroyOnLoad is applied last so this page persists through that load and
	/// later ones.
	/// </summary>
	protected virtual void Awake()
	{
	    IsConnect = false;

        if(MustDeleteWhenStart != null)
        {
			DestroyImmediate(MustDeleteWhenStart);
			MustDeleteWhenStart = null;
        }
		
	    CheckTestPage();

	    DontDestroyOnLoad(gameObject);
	}
    protected virtual void Start()
    {
        // In test mode nothing is subscribed, so none of the On* handlers below are invoked by the
        // network or simulation components.
        if(!NGUI_Main.IsTest)
        {
            // client network reactor
            NetworkComponent.OnClientDisconnect += OnClientDisconnect;
            NetworkComponent.OnClientError += OnClientError;
            NetworkComponent.OnClientExcept += OnClientExcept;
            // simulation message reactor
            SimulationComponent.OnDomainMessage += OnDomainMessage;
            SimulationComponent.OnLobbyMessage += OnLobbyMessage;
            SimulationComponent.OnZoneMessage += OnZoneMessage;
            // land state reactor
            SimulationComponent.OnLandCharge += OnLandCharge;
            // mission state reactor
            SimulationComponent.OnMissionAdd += OnMissionAdd;
            SimulationComponent.OnMissionComplete += OnMissionComplete;
            // friend state reactor
            SimulationComponent.OnFriendState += OnFriendState;
            SimulationComponent.OnFriendLoad += OnFriendLoad;
            SimulationComponent.OnFriendAttach += OnFriendAttach;
            SimulationComponent.OnFriendRequest += OnFriendRequest;
            SimulationComponent.OnFriendDisown += OnFriendDisown;
            SimulationComponent.OnFriendProfile += OnFriendProfile;
            // land state reactor
            SimulationComponent.OnLandGrow += OnLandGrow;
            // avatar state reactor
            SimulationComponent.OnAvatarPublish += OnAvatarPublish;
            // item state reactor
            SimulationComponent.OnItemCreate += OnItemCreate;
            SimulationComponent.OnItemDelete_Pre += OnItemDelete_Pre;
            SimulationComponent.OnItemDelete += OnItemDelete;
            SimulationComponent.OnItemNumeber_Pre += OnItemNumeber_Pre;
            SimulationComponent.OnItemNumber += OnItemNumber;
            // ability state reactor
            SimulationComponent.OnAbilityWeapon += OnAbilityWeapon;
            SimulationComponent.OnAbilityArmor += OnAbilityArmor;
            // mission state reactor
            SimulationComponent.OnMissionDiscard += OnMissionDiscard;
            SimulationComponent.OnMissionReward += OnMissionReward;
            SimulationComponent.OnMissionDelete += OnMissionDelete;
            SimulationComponent.OnAbilityHp += OnAbilityHp;
            SimulationComponent.OnAbilityMp += OnAbilityMp;
            SimulationComponent.OnAbilityLp += OnAbilityLp;
			SimulationComponent.OnAbilityCp += OnAbilityCp;
			// 임시 컷씬
			SimulationComponent.OnFriendVisit += OnFriendVisit;
            SimulationComponent.OnNpcVisit += OnNpcVisit;
            SimulationComponent.OnAvatarVisit += OnAvatarVisit;
            // 노트인벤토리
            SimulationComponent.OnNoteList += OnNoteList;
            SimulationComponent.OnNoteMail += OnNoteMail;
            SimulationComponent.OnNoteTear += OnNoteTear;
			//펫 가속
		    SimulationComponent.OnUnitAccelerate += OnUnitAccelerate;
			//스낵 워크 가속
			SimulationComponent.OnWorkAccelerate += OnWorkAccelerate;
			// Hero UI
			SimulationComponent.OnAvatarUpgrade += OnAvatarUpgrade;
			SimulationComponent.OnAvatarAccelerate += OnAvatarAccelerate;
			SimulationComponent.OnMissionGoal += OnMissionGoal;
			//친구 검색
			SimulationComponent.OnFriendSearch += OnFriendSearch;
			SimulationComponent.OnFriendSearchFail += OnFriendSearchFail;
			//인첸트
			SimulationComponent.OnWorkEnchant += OnWorkEnchant;
			//추천 친구
			SimulationComponent.OnFriendRecommend += OnFriendRecommend;
            #region 아바타 UI 관련
	        SimulationComponent.OnAvatarRandom += OnAvatarRandom;
	        SimulationComponent.OnAvatarBehavior += OnAvatarBehavior;
	        SimulationComponent.OnWorkState += OnWorkState;
            SimulationComponent.OnWorkState_ForUI += OnWorkState_ForUI;
            #endregion

			// Shop
			SimulationComponent.OnShopSlot += OnShopSlot;
            SimulationComponent.OnShopMoney += OnShopMoney;

            SimulationComponent.OnNoteItem += OnNoteItem;
            SimulationComponent.OnItemPull += OnItemPull;

            // These two use plain assignment, not +=, so this page replaces whatever delegate was
            // there and only the most recently started page receives area callbacks; OnDisconnect
            // sets them back to null.
            SimulationComponent.OnAreaChannel = OnAreaChannel;
            SimulationComponent.OnAreaSearch = OnAreaSearch;
        }
    }

    /// <summary>
    /// Undoes Start: removes this page's child units from DlgMgr and detaches the same handlers,
    /// skipping the detach in test mode just as Start skipped the attach.
    /// </summary>
    public virtual void OnDisconnect()
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, $"=========== {name}::OnDiscconect() ==========");

        // m_ChildUnits is only filled in OnConnect, so if the page never connected the array
        // passed here is still null.
        if (DlgMgr.instance != null) DlgMgr.instance.RemoveDlg(m_ChildUnits);

        if (!NGUI_Main.IsTest)
        {
            NetworkComponent.OnClientError -= OnClientError;
            NetworkComponent.OnClientExcept -= OnClientExcept;
            NetworkComponent.OnClientDisconnect -= OnClientDisconnect;
            // simulation message reactor
            SimulationComponent.OnDomainMessage -= OnDomainMessage;
            SimulationComponent.OnLobbyMessage -= OnLobbyMessage;
            SimulationComponent.OnZoneMessage -= OnZoneMessage;
            // friend state reactor
            SimulationComponent.OnFriendState -= OnFriendState;
            SimulationComponent.OnFriendLoad -= OnFriendLoad;
            SimulationComponent.OnFriendAttach -= OnFriendAttach;
            // land state reactor
            SimulationComponent.OnLandCharge -= OnLandCharge;
            // mission state reactor
            SimulationComponent.OnMissionAdd -= OnMissionAdd;
            SimulationComponent.OnMissionComplete -= OnMissionComplete;
            SimulationComponent.OnFriendRequest -= OnFriendRequest;
            SimulationComponent.OnFriendDisown -= OnFriendDisown;
            SimulationComponent.OnFriendProfile -= OnFriendProfile;
            // land state reactor
            SimulationComponent.OnLandGrow -= OnLandGrow;
            // avatar state reactor
            SimulationComponent.OnAvatarPublish -= OnAvatarPublish;
            // item state reactor
            SimulationComponent.OnItemCreate -= OnItemCreate;
            SimulationComponent.OnItemDelete_Pre -= OnItemDelete_Pre;
            SimulationComponent.OnItemDelete -= OnItemDelete;
            SimulationComponent.OnItemNumeber_Pre -= OnItemNumeber_Pre;
            SimulationComponent.OnItemNumber -= OnItemNumber;
            // mission state reactor
            SimulationComponent.OnMissionDiscard -= OnMissionDiscard;
            SimulationComponent.OnMissionReward -= OnMissionReward;
            SimulationComponent.OnMissionDelete -= OnMissionDelete;
            // ability state reactor
            SimulationComponent.OnAbilityWeapon -= OnAbilityWeapon;
            SimulationComponent.OnAbilityArmor -= OnAbilityArmor;
            // capacity state reactor
            SimulationComponent.OnAbilityHp -= OnAbilityHp;
            SimulationComponent.OnAbilityMp -= OnAbilityMp;
            SimulationComponent.OnAbilityLp -= OnAbilityLp;
            SimulationComponent.OnAbilityCp -= OnAbilityCp;
			// 임시 컷씬
			SimulationComponent.OnFriendVisit -= OnFriendVisit;
            SimulationComponent.OnNpcVisit -= OnNpcVisit;
            SimulationComponent.OnAvatarVisit -= OnAvatarVisit;
            // 쪽지함
            SimulationComponent.OnNoteList -= OnNoteList;
            SimulationComponent.OnNoteMail -= OnNoteMail;
            SimulationComponent.OnNoteTear -= OnNoteTear;
			//펫 가속
			SimulationComponent.OnUnitAccelerate -= OnUnitAccelerate;
			//스낵 워크 가속
			SimulationComponent.OnWorkAccelerate -= OnWorkAccelerate;
			// Hero UI
			SimulationComponent.OnAvatarUpgrade -= OnAvatarUpgrade;
			SimulationComponent.OnAvatarAccelerate -= OnAvatarAccelerate;
			SimulationComponent.OnMissionGoal -= OnMissionGoal;
			//친구 검색
			SimulationComponent.OnFriendSearch -= OnFriendSearch;
			SimulationComponent.OnFriendSearchFail -= OnFriendSearchFail;
			//인첸트
			SimulationComponent.OnWorkEnchant -= OnWorkEnchant;
			//추천 친구
			SimulationComponent.OnFriendRecommend -= OnFriendRecommend;

            SimulationComponent.OnAvatarBehavior -= OnAvatarBehavior;
            SimulationComponent.OnWorkState -= OnWorkState;
            SimulationComponent.OnWorkState_ForUI -= OnWorkState_ForUI;

            // 유틸성
            SimulationComponent.OnShopSlot -= OnShopSlot;
			SimulationComponent.OnAvatarRandom -= OnAvatarRandom;
			SimulationComponent.OnShopMoney -= OnShopMoney;
            SimulationComponent.OnNoteItem -= OnNoteItem;
            SimulationComponent.OnItemPull -= OnItemPull;

            SimulationComponent.OnAreaChannel = null;
            SimulationComponent.OnAreaSearch = null;
        }
    }

    /// <summary>
    /// The first failure to arrive shows a popup and sets IsShowMessage; later ones while it is set
    /// are only logged. IsDebugMessage picks the overload: on developer, test or beta builds the
    /// raw server string is shown, otherwise a message chosen by eMessageType.
    /// </summary>
    protected void OnClientDisconnect(DAEMON_TYPE eDaemonType, SYSTEM_PROCESS_TYPE eProcessType, SYSTEM_MESSAGE_TYPE eMessageType, string strMessage)
    {
        if(IsShowMessage)
        {
            // 이미 메세지를 팝업중이므로 디버그로그만 남기고 메세지창을 출력하지 않는다.
            CDebugRule.Log(LOG_TYPE.WARNING, strMessage);
            return;
        }

        IsShowMessage = true;

        // 상황에 따라 상세한 로그메세지를 보여줄지 선택한다.
        if (IsDebugMessage())
        {
            if(!OnMessage_impl(eProcessType, strMessage))
            {
                // OnMessage_impl in this class always returns true, so this branch is reached only
                // through an override that reports failure.
                CDebugRule.Error();
            }
        }
        else
        {
            if(!OnMessage_impl(eProcessType, eMessageType))
            {
                CDebugRule.Error();
            }
        }
    }
    /// <summary>
    /// Same flow as OnClientDisconnect, except that when a popup is already up, a LOBBY or ZONE
    /// error also triggers SocketManager.DisconnectEvent for that daemon, DOMAIN does nothing
    /// extra, and any other daemon type goes to CDebugRule.Error before the warning is logged.
    /// </summary>
    protected void OnClientError(DAEMON_TYPE eDaemonType, SYSTEM_PROCESS_TYPE eProcessType, SYSTEM_MESSAGE_TYPE eMessageType, string strMessage)
    {
        if (IsShowMessage)
        {
            switch (eDaemonType)
            {
                case DAEMON_TYPE.DOMAIN:
                    break;
                case DAEMON_TYPE.LOBBY:
                case DAEMON_TYPE.ZONE:
                {
                    if (NetworkComponent.SocketManager.DisconnectEvent(eDaemonType) == false)
                    {
                        CDebugRule.Error();
                    }
                }
                    break;
                default:
                    CDebugRule.Error();
                    break;
            }

            // 이미 메세지를 팝업중이므로 디버그로그만 남기고 메세지창을 출력하지 않는다.
            CDebugRule.Log(LOG_TYPE.WARNING, strMessage);
            return;
        }

		IsShowMessage = true;

        // 상황에 따라 상세한 로그메세지를 보여줄지 선택한다.
        if (IsDebugMessage())
        {
            if(!OnMessage_impl(eProcessType, strMessage))
            {
                CDebugRule.Error();
            }
        }
        else
        {
            if(!OnMessage_impl(eProcessType, eMessageType))
            {
                CDebugRule.Error();
            }
        }
    }
	/// <summary>
	/// Identical in structure to OnClientError, including the per-daemon DisconnectEvent call while
	/// a popup is already showing.
	/// </summary>
	protected void OnClientExcept(DAEMON_TYPE eDaemonType, SYSTEM_PROCESS_TYPE eProcessType, SYSTEM_MESSAGE_TYPE eMessageType, string strMessage)
    {
        if (IsShowMessage)
        {
            switch (eDaemonType)
            {
                case DAEMON_TYPE.DOMAIN:
                    break;
                case DAEMON_TYPE.LOBBY:
                case DAEMON_TYPE.ZONE:
                {
                    if (NetworkComponent.SocketManager.DisconnectEvent(eDaemonType) == false)
                    {
                        CDebugRule.Error();
                    }
                }
                    break;
                default:
                    CDebugRule.Error();
                    break;
            }

            // 이미 메세지를 팝업중이므로 디버그로그만 남기고 메세지창을 출력하지 않는다.
            CDebugRule.Log(LOG_TYPE.WARNING, strMessage);
            return;
        }

		IsShowMessage = true;

        // 상황에 따라 상세한 로그메세지를 보여줄지 선택한다.
        if (IsDebugMessage())
        {
            if(!OnMessage_impl(eProcessType, strMessage))
            {
                CDebugRule.Error();
            }
        }
        else
        {
            if(!OnMessage_impl(eProcessType, eMessageType))
            {
                CDebugRule.Error();
            }
        }
    }

    /// <summary>
    /// Logs the localized text, then gates only the REENTRY, RECONFIRM and RECONNECT process types
    /// on IsShowMessage: if a popup is already up they return true without showing anything,
    /// otherwise they claim the flag. Other process types always show their message and leave the
    /// flag untouched.
    /// </summary>
    protected bool OnDomainMessage(SYSTEM_MESSAGE_TYPE eMessageType, SYSTEM_PROCESS_TYPE eProcessType)
    {
        CDebugRule.Log(LOG_TYPE.WARNING, UIHelper.STR((uint)eMessageType));
        switch (eProcessType)
        {
            case SYSTEM_PROCESS_TYPE.REENTRY:
            case SYSTEM_PROCESS_TYPE.RECONFIRM:
            case SYSTEM_PROCESS_TYPE.RECONNECT:
            {
                if(IsShowMessage) return true;
                IsShowMessage = true;
            }
                break;
        }

        // A duplicated receipt first closes out the pending shop purchase; when the process type
        // is also QUIT, the shop is ended as well before the message is shown.
        if(eMessageType == SYSTEM_MESSAGE_TYPE.RECEIPT_DUPLICATED)
        {
            GameMain.This.ShopItemBuyFinish();
            
            if (eProcessType == SYSTEM_PROCESS_TYPE.QUIT)
            {
                GameMain.This.ShopEnd();    
            }            
        }

        return OnMessage_impl(eProcessType, eMessageType);
    }
    /// <summary>
    /// Same reconnect-type gating as OnDomainMessage, without the receipt handling.
    /// </summary>
    protected bool OnLobbyMessage(SYSTEM_MESSAGE_TYPE eMessageType, SYSTEM_PROCESS_TYPE eProcessType)
    {
        CDebugRule.Log(LOG_TYPE.WARNING, UIHelper.STR((uint)eMessageType));
        switch (eProcessType)
        {
        case SYSTEM_PROCESS_TYPE.REENTRY:
        case SYSTEM_PROCESS_TYPE.RECONFIRM:
        case SYSTEM_PROCESS_TYPE.RECONNECT:
        {
            if(IsShowMessage) return true;
            IsShowMessage = true;
        }
        break;
        }
        return OnMessage_impl(eProcessType, eMessageType);
    }
    /// <summary>
    /// Same reconnect-type gating as OnLobbyMessage.
    /// </summary>
    protected bool OnZoneMessage(SYSTEM_MESSAGE_TYPE eMessageType, SYSTEM_PROCESS_TYPE eProcessType)
    {
        CDebugRule.Log(LOG_TYPE.WARNING, UIHelper.STR((uint)eMessageType));
        switch (eProcessType)
        {
        case SYSTEM_PROCESS_TYPE.REENTRY:
        case SYSTEM_PROCESS_TYPE.RECONFIRM:
        case SYSTEM_PROCESS_TYPE.RECONNECT:
        {
            if(IsShowMessage) return true;
            IsShowMessage = true;
        }
        break;
        }
        return OnMessage_impl(eProcessType, eMessageType);
    }

    /// <summary>
    /// Detailed overload, used on debug service types, that passes the server string through;
    /// returns true so callers do not log an error.
    /// </summary>
    protected virtual bool OnMessage_impl(SYSTEM_PROCESS_TYPE eProcessType, string strMessage)
    {
        NGUI_Main.Instance.ServerSystemErrorMessage(eProcessType, strMessage);

        return true;
    }

    /// <summary>
    /// Release overload that lets NGUI_Main pick the text from eMessageType; also used directly by
    /// the domain, lobby and zone handlers and by Test_Message.
    /// </summary>
    protected virtual bool OnMessage_impl(SYSTEM_PROCESS_TYPE eProcessType, SYSTEM_MESSAGE_TYPE eMessageType)
    {
        NGUI_Main.Instance.ServerSystemErrorMessage(eProcessType, eMessageType);

        return true;
    }

	/// <summary>
	/// Maps the service type to detail level: DEVELOPER, TEST and BETA give true, ALPHA and RELEASE
	/// give false, and any other value falls through to CDebugRule.ErrorReturn with false.
	/// </summary>
	private bool IsDebugMessage()
	{
		switch (CClientRule.ServiceType)
		{
			case SERVICE_TYPE.SERVICE_DEVELOPER:
			case SERVICE_TYPE.SERVICE_TEST:
            case SERVICE_TYPE.SERVICE_BETA:
				return true;
			case SERVICE_TYPE.SERVICE_ALPHA:
            case SERVICE_TYPE.SERVICE_RELEASE:
				return false;
		}

		return CDebugRule.ErrorReturn(false);
	}

    protected bool OnLandCharge()
    {
        Refresh();

        return true;
    }
    
    /// <summary>
    /// Flags the mission as new even when the list is not refreshed; the refresh is skipped while
    /// the mission-complete popup is open.
    /// </summary>
    protected virtual bool OnMissionAdd(CClientMission rMission)
    {
        rMission.IsNew = true;
        if (!Dlg_Popup.IsOpenPopup(Dlg_Popup.Popup_Type.MissionComplete))
            DlgMgr.instance.MissionRefresh();
        
        return true;
    }
    
    /// <summary>
    /// The completion message is shown only when the mission's text row is found in
    /// MissionTextTable; the refreshes and the reset of IsSended_MissionComplete happen either way.
    /// </summary>
    protected bool OnMissionComplete(CClientMission rMission)
    {
        CMissionText rMissionText = null;
        if (UITableHelper.instance.MissionTextTable.LookupData(rMission.MissionIndex, ref rMissionText))
        {
            string strMessage = UIHelper.STR(400060006u, rMissionText.Name);
            Mgr_SystemMessage.SM(strMessage);
        }

        Refresh();
        DlgMgr.instance.MissionRefresh();
        DlgMgr.instance.RefreshInventory();

        UISavedValue.IsSended_MissionComplete = false;
        return true;
    }
    
    /// <summary>
    /// Nothing happens while the mission-complete popup is open. Otherwise the mission list is
    /// refreshed, and the goal text is announced only if the mission is not yet complete and the
    /// text is non-empty.
    /// </summary>
    protected virtual bool OnMissionGoal(CClientMission rMission, CClientGoal rGoal)
    {
        if (!Dlg_Popup.IsOpenPopup(Dlg_Popup.Popup_Type.MissionComplete))
        {
            DlgMgr.instance.MissionRefresh();
            if (!rMission.IsComplete())
            {
                string goalText = UITableHelper.instance.GetGoalText(rGoal);
                if (!string.IsNullOrEmpty(goalText))
                {
                    Mgr_SystemMessage.SM(goalText);
                }
            }
        }
        
        return true;
    }
    
    /// <summary>
    /// The dungeon friend-help view is refreshed only if the lookup succeeds, the view is a
    /// View_Dungeon_Friend_Help, and its parent dialog is currently shown; the general Refresh runs
    /// regardless.
    /// </summary>
    protected virtual bool OnFriendState(CClientFriendInventory rFrendInventory)
    {
        View_PrefabBase vpb = null;

        if (DlgMgr.instance.Lookup_PrefabbaseView(UI_UNIT_ID.Dlg_DungeonFriend, ref vpb))
        {
            View_Dungeon_Friend_Help helpNPC = vpb as View_Dungeon_Friend_Help;
            if (helpNPC != null && helpNPC.ParentDlg.IsShow)
            {
                helpNPC.RefreshFriend();
            }
        }

        Refresh();

        return true;
    }
    /// <summary>
    /// Mgr_NameCard.instance may be absent, so name cards are refreshed only when it exists.
    /// </summary>
    protected virtual bool OnFriendLoad(CClientFriendInventory rFrendInventory)
    {
        if (Mgr_NameCard.instance != null)
            Mgr_NameCard.instance.Refresh_FriendNameCard();

        Refresh();

        return true;
    }
    protected virtual bool OnFriendAttach(CClientFriend rFriend)
    {
        if (Mgr_NameCard.instance != null)
            Mgr_NameCard.instance.CreateNameCard_Friend(rFriend);

        Refresh();

        return true;
    }
    /// <summary>
    /// Clears the pending-request flag, shows the friend's nickname in a message box, refreshes,
    /// then asks the server for the friend's details with SendFriendWho using the friend's account
    /// key and user.
    /// </summary>
    protected virtual bool OnFriendRequest(CClientFriend rFriend)
    {
        UISavedValue.IsSended_FriendRequest = false;

        string strMessage = UIHelper.STR(410020003u, UIHelper.NickName(rFriend));
        MessageBoxMgr.MB_OK(strMessage);

        Refresh();

        // 친구리스트를 요청한다.
        UIHelper.SendFriendWho(rFriend.AccountKey, rFriend.User);

        return true;
    }
    protected virtual bool OnFriendProfile(CClientFriend rFriend)
    {
        return true;
    }
    /// <summary>
    /// Receives only a nickname, not a friend object, and formats it through UIHelper.NickName for
    /// the message box.
    /// </summary>
    protected virtual bool OnFriendDisown(string strNickname)
    {
        UISavedValue.IsSended_FriendRequest = false;
        Refresh();

        string strMessage = UIHelper.STR(410020005u, UIHelper.NickName(strNickname));
        MessageBoxMgr.MB_OK(strMessage);
        
        return true;
    }
    
    /// <summary>
    /// Refreshes both the friend and user name cards, again only when Mgr_NameCard.instance exists.
    /// </summary>
    protected bool OnAvatarPublish()
    {
        Refresh();

        if (Mgr_NameCard.instance != null)
        {
            Mgr_NameCard.instance.Refresh_FriendNameCard();
            Mgr_NameCard.instance.Refresh_UserNameCard();
        }
        return true;
    }

    /// <summary>
    /// Items created by a gacha pull get no message and no refresh here; every other cause
    /// announces the item and refreshes the page and inventory.
    /// </summary>
    protected bool OnItemCreate(CClientItem rItem, CAUSE_TYPE eCauseType)
    {
        if (eCauseType != CAUSE_TYPE.CAUSE_GACHA)
        {
            string strItem = UITableHelper.instance.GetItemName(rItem);
            string strMessage = UIHelper.STR(100027u, strItem);
            Mgr_SystemMessage.SM(strMessage);
            Refresh();

            DlgMgr.instance.RefreshInventory();
        }
        return true;
    }

    /// <summary>
    /// Runs before OnItemDelete and only chooses the message: an item whose Self is in the saved
    /// sell list gets the sold text (100029) and is removed from that list, any other item gets the
    /// generic removal text (100038).
    /// </summary>
    protected bool OnItemDelete_Pre(CClientItem rItem)
    {
        uint uItemIndex = rItem.ItemIndex;

        if (UISavedValue.IsExistSellItemID(rItem.Self))
        {
            string strItem = UITableHelper.instance.GetItemName(rItem);
            string strMessage = UIHelper.STR(100029u, strItem);
            Mgr_SystemMessage.SM(strMessage);
            UISavedValue.RemoveSellItemID(rItem.Self);
        }
        else
        {
            string strItem = UITableHelper.instance.GetItemName(rItem);
            string strMessage = UIHelper.STR(100038u, strItem);
            Mgr_SystemMessage.SM(strMessage);
        }
        
        return true;
    }
    
    /// <summary>
    /// Follows OnItemDelete_Pre; the refreshes happen here, after the message has been chosen.
    /// </summary>
    protected bool OnItemDelete()
    {
        Refresh();

        DlgMgr.instance.RefreshInventory();
        return true;
    }

    /// <summary>
    /// The sign of nCount picks the template and its magnitude fills it. For example, nCount = -3
    /// selects message 100037 and formats it with the item name and 3, while a count of 0 produces
    /// no message at all.
    /// </summary>
    protected bool OnItemNumeber_Pre(uint idxItem, int nCount)
    {
        if (nCount == 0)
            return true;

        string strItem = UITableHelper.instance.GetItemName(idxItem);

        string strMessage;
        if (nCount > 0)
        {
            strMessage = UITableHelper.instance.GetMessageText(100036u);
        }
        else
        {
            strMessage = UITableHelper.instance.GetMessageText(100037u);
        }
        strMessage = UIHelper.STR(strMessage, strItem, Math.Abs(nCount));

        Mgr_SystemMessage.SM(strMessage);

        return true;
    }
    
    /// <summary>
    /// Counterpart to OnItemNumeber_Pre; refreshes after the count change has been announced.
    /// </summary>
    protected bool OnItemNumber()
    {
        Refresh();

        DlgMgr.instance.RefreshInventory();
        return true;
    }
    
    /// <summary>
    /// The stat values are not read; the event only triggers a page and inventory refresh.
    /// </summary>
    protected bool OnAbilityWeapon(int nTAP, int nTMP, float fTAS)
    {
        Refresh();

        DlgMgr.instance.RefreshInventory();

        return true;
    }
    protected bool OnAbilityArmor(int nTDP)
    {
        Refresh();

        DlgMgr.instance.RefreshInventory();

        return true;
    }

    /// <summary>
    /// Default no-op hooks through OnShopSlot return true and exist for derived pages to override.
    /// </summary>
    protected virtual bool OnLandGrow(bool bResult)
    {
        return true;
    }

    protected bool OnMissionDiscard(CSimulationIdentity rMissionIdentity)
    {
        if (!Dlg_Popup.IsOpenPopup(Dlg_Popup.Popup_Type.MissionComplete))
            DlgMgr.instance.MissionRefresh();
        
        return true;
    }

    /// <summary>
    /// The popup and the completion record happen only if the mission is still in the land's
    /// mission inventory. The pending-reward flag is cleared regardless, and any gem gain sends two
    /// analytics events, one with the source and one with the count.
    /// </summary>
    protected bool OnMissionReward(CSimulationIdentity rMissionIdentity, int uGold, int uGem)
    {
		CClientLand land = CClientSimulationComponent.Instance.Land;
		CClientMission rClientMission = null;
		if (land.MissionInventory.LookupContent(rMissionIdentity, out rClientMission))
		{
			UIOpenHelper.OpenPopup_MissionComplete(rClientMission);
            UIFlurryHelper.Record_MissionComplete(rClientMission.MissionIndex);
        }

        UISavedValue.IsSended_MissionReward = false;

        if (uGem > 0)
        {
            GameMain.This.SendFlurry(C2SFlurryScript.Event_ID.Game_Get_Gem_New.ToString(),
                C2SFlurryScript.ParamName.Position.ToString(), C2SFlurryScript.ParamValue.Reward_Mission.ToString());
            GameMain.This.SendFlurry(C2SFlurryScript.Event_ID.Game_Get_Gem_New.ToString(),
                C2SFlurryScript.ParamName.Count.ToString(), uGem.ToString());
        }

        return true;
    }
    
    protected bool OnMissionDelete()
    {
        if (!Dlg_Popup.IsOpenPopup(Dlg_Popup.Popup_Type.MissionComplete))
            DlgMgr.instance.MissionRefresh();
        
        return true;
    }

    #region Capacity 변화 Recieve 결과
    /// <summary>
    /// The main dialog is refreshed only when the actor is the user's avatar; the name-card HP view
    /// is refreshed for any actor.
    /// </summary>
    protected bool OnAbilityHp(CClientActor rActor)
    {
        // 유저의 체력이 변하면 UI 팝업 정보가 변경되므로
        if (rActor.Self.Type == SOB_TYPE.AVATAR)
        {
            DlgMgr.instance.RefreshMainDlg();
        }

        if (Mgr_NameCard.instance != null)
            Mgr_NameCard.instance.RefreshHp(rActor);

        return true;
    }

    /// <summary>
    /// Unlike OnAbilityHp, the main dialog is always refreshed because the event carries an avatar.
    /// </summary>
    protected bool OnAbilityMp(CClientAvatar rAvatar, bool bAdd)
    {
        DlgMgr.instance.RefreshMainDlg();

        if(Mgr_NameCard.instance != null)
            Mgr_NameCard.instance.RefreshHp(rAvatar);

        return true;
    }

    protected bool OnAbilityLp(CClientAvatar rAvatar, bool bAdd)
    {
        DlgMgr.instance.RefreshMainDlg();

        if(Mgr_NameCard.instance != null)
            Mgr_NameCard.instance.RefreshHp(rAvatar);
        
        return true;
    }

    /// <summary>
    /// Ignored until the page has connected. After that, name cards are refreshed only when
    /// Mgr_NameCard.instance exists, as in the Hp, Mp and Lp handlers.
    /// </summary>
    protected bool OnAbilityCp(CClientAvatar rActor, int uOffset)
    {
        if (!IsConnect)
            return true;

        DlgMgr.instance.RefreshMainDlg();
        if (Mgr_NameCard.instance != null)
            Mgr_NameCard.instance.RefreshHp(rActor);

        return true;
    }

	#endregion

	#region 임시 컷씬

	/// <summary>
	/// Friend and NPC visits write the same static OwnerFriend slot, so the most recent visit wins.
	/// </summary>
	protected bool OnFriendVisit(CClientFriend rFriend)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnFriendVisit() Name : " + rFriend.Nickname);

        NGUI_PageController_AnotherTown.OwnerFriend = rFriend;

        return true;
    }

    
    protected bool OnNpcVisit(CClientFriend rFriend)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnNpcVisit() Name : " + rFriend.Nickname);

        NGUI_PageController_AnotherTown.OwnerFriend = rFriend;

        return true;
    }

    
    /// <summary>
    /// An avatar visit clears OwnerFriend and keeps only the image link, replacing any earlier
    /// friend or NPC visit.
    /// </summary>
    protected bool OnAvatarVisit(DTOC_AVATAR_VISIT sOperand)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnAvatarVisit() Name : " + sOperand.strNickname);
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnAvatarVisit() ImageURL : " + sOperand.strImageLink);

        NGUI_PageController_AnotherTown.OwnerFriend = null;
        NGUI_PageController_AnotherTown.imageURL = sOperand.strImageLink;

        return true;
    }

    #endregion

    #region 노트인벤토리

    /// <summary>
    /// Stamps the check time and clears the pending list request, then refreshes the note dialog
    /// and the note box (which asked for the list), and the page's main unit.
    /// </summary>
    protected bool OnNoteList(CClientNoteInventory rNoteInventory)
    {
        UISavedValue.NoteBoxCheckTime = DateTime.Now;

        UISavedValue.IsSended_NoteBoxList = false;
        Refresh(UI_UNIT_ID.Dlg_Note);
        Refresh(UI_UNIT_ID.Dlg_NoteBox);
        Refresh(GetMainUnitID());

        return true;
    }
    /// <summary>
    /// Only the note dialog is refreshed, not the note box or the main unit as in OnNoteList.
    /// </summary>
    protected bool OnNoteMail(CClientNote rNote)
    {
        Refresh(UI_UNIT_ID.Dlg_Note);

        return true;
    }
    /// <summary>
    /// Clears the pending-delete flag before the full refresh so another delete can be flagged.
    /// </summary>
    protected bool OnNoteTear(CSimulationIdentity idNote)
    {
        UISavedValue.IsSended_DeleteNote = false;
        Refresh();

        return true;
    }

	#endregion

	protected virtual bool OnUnitAccelerate(CSimulationIdentity idUnit)
	{
		return true;
	}

	protected virtual bool OnWorkAccelerate(CSimulationIdentity idWork)
	{
		return true;
	}

	protected virtual bool OnAvatarAccelerate(CSimulationIdentity idAvatar)
	{
		return true;
	}

	protected virtual bool OnAvatarUpgrade(CClientAvatar rAvatar, uint oldKindIndex)
	{
		return true;
	}

	protected virtual bool OnFriendSearch(LIST_FRIEND_DATA sFriendData)
	{
		return true;
	}
    protected virtual bool OnFriendSearchFail()
    {
        return true;
    }

	protected virtual bool OnAreaChannel(CSimulationIdentity rAreaIdentity, uint idxArea, uint idxChannel, int nNumber, int nAddress, ushort idxPort)
	{
		return true;
	}

	protected virtual bool OnAreaSearch(CSimulationIdentity rAreaIdentity, string strName, uint idxKind, int uLevel)
	{
		return true;
	}

	protected virtual bool OnWorkEnchant(CItemBundle oldItem, CClientItem rItem)
	{
		return true;
	}

	protected virtual bool OnFriendRecommend(LIST_FRIEND_DATA sFriendData)
	{
		return true;
	}

	protected virtual bool OnAvatarBehavior(CClientAvatar rAvatar)
	{
		return true;
	}

	protected virtual bool OnWorkState(CClientUnit rUnit, CClientWork rWork)
	{
		return true;
	}

    protected virtual bool OnWorkState_ForUI(CClientUnit rUnit, CClientWork rWork)
    {
        return true;
    }

    protected virtual bool OnShopSlot()
	{
		return true;
	}

	/// <summary>
	/// Clears the recruit flag, then tries to focus the camera on the recruit-role facility. obj
	/// stays null if that unit or its scene object is not found, and the confirm dialog is opened
	/// with it in every case.
	/// </summary>
	protected virtual bool OnAvatarRandom(uint idxKind, CAvatarAbilityData rAbilityData, CItemBundle rItemBundle)
	{
		UISavedValue.IsSended_Recruit = false;

		GameObject obj = null;

		var land = CClientSimulationComponent.Instance.Land;

		CClientUnit rPlaypen = null;
		if(land.LookupUnit(UNIT_ROLE_TYPE.URT_RECRUIT ,ref rPlaypen))
		{
			obj = ION_ObjectManager.FindObject(rPlaypen.Snapshot);
			if (obj != null)
			{
				var facility = obj.GetComponent<GameFacility>();
				// The command controller may not exist, so focusing is skipped rather than
				// failing.
				if (ElpisCommandController.ElpisCommandControl != null)
				{
					ElpisCommandController.ElpisCommandControl.FocusFacility(facility);
				}
			}
		}

        UIOpenHelper.Open_RecruitConfirm(obj, idxKind, rAbilityData, rItemBundle);
        return true;
    }

    /// <summary>
    /// Order: analytics for gem purchases, closing the purchase, the bought-item message, hiding
    /// the loading image, reopening the main dialog, and finally the guest prompt for guest
    /// accounts.
    /// </summary>
    protected bool OnShopMoney(int uGem, int uGold, uint idxItem)
    {
        if (uGem > 0)
        {
            GameMain.This.SendFlurry(C2SFlurryScript.Event_ID.Game_Get_Gem_New.ToString(),
                C2SFlurryScript.ParamName.Position.ToString(), C2SFlurryScript.ParamValue.Buy.ToString());
            GameMain.This.SendFlurry(C2SFlurryScript.Event_ID.Game_Get_Gem_New.ToString(),
                C2SFlurryScript.ParamName.Count.ToString(), uGem.ToString());
        }

        GameMain.This.ShopItemBuyFinish();

		MessageBoxMgr.MB_OK(UIHelper.STR(100045u, UITableHelper.instance.GetItemName(idxItem)));

		NGUI_Main.Instance.HideLoadingImage_Simple();
        DlgMgr.instance.OpenMainDlg();

        if (CClientOption.Instance.IsGuest)
        {
            UIOpenHelper.OpenMB_Guest();
        }
        return true;
    }

    /// <summary>
    /// The gift message appears only if the item is found in the note's gift inventory, but the
    /// note is torn (deleted) on the server either way.
    /// </summary>
    protected bool OnNoteItem(CClientNote rNote, CSimulationIdentity idItem)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnNoteItem() rNote : " + rNote.Self + "   rItem" + idItem );

        CClientItem rItem;
        if (rNote.GiftInventory.LookupContent(idItem, out rItem))
        {
            Mgr_SystemMessage.SM(415000002u, UITableHelper.instance.GetItemName(rItem));
        }

        SimulationComponent.SendNoteTear(rNote.Self);

        return true;
    }

    public virtual bool OnItemKeep(CClientItem rItem)
    {
        return true;
    }

    protected virtual bool OnItemPull(uint idxGacha, uint idxItem, int nLevel, int nNumber, uint[] aSocket)
    {
        return true;
    }

    /// <summary>
    /// Calls OnMessage_impl directly, bypassing the IsShowMessage gating of the real handlers,
    /// after showing the loading image.
    /// </summary>
    public void Test_Message(SYSTEM_MESSAGE_TYPE eMessageType, SYSTEM_PROCESS_TYPE processType)
    {
        NGUI_Main.Instance.ShowLoadingImage(true);
        OnMessage_impl(processType, eMessageType);
    }

    /// <summary>
    /// Polls every frame until the page connects. IsConnect is set before OnConnect, so
    /// IsCanConnect fails from then on and the page is added to NGUI_Main only once.
    /// </summary>
    protected virtual void Update()
    {
        if(IsCanConnect())
        {
            NGUI_Main.Instance.AddPage(this);

            IsConnect = true;
            OnConnect();
        }
    }

    /// <summary>
    /// The conditions short-circuit left to right, so the table helper and loading state are read
    /// only once NGUI_Main.Instance exists.
    /// </summary>
    protected virtual bool IsCanConnect()
    {
        return IsConnect == false && NGUI_Main.Instance != null && UITableHelper.instance.IsPreLoadEnd && !NGUI_Main.Instance.IsLoading;
    }

    /// <summary>
    /// Passing true includes inactive children, so anchors and units that are hidden now are still
    /// bound to the main NGUI camera and registered with DlgMgr.
    /// </summary>
    protected virtual void OnConnect()
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, $"=========== {name}::OnConnect() ==========");
        CDebugRule.Assert(string.Empty, DlgMgr.instance != null);

        var anchors = GetComponentsInChildren<UIAnchor>(true);
        foreach (var anchor in anchors)
        {
            anchor.uiCamera = NGUI_Main.Instance.NGUIMainCamera.camera;
        }

        m_ChildUnits = GetComponentsInChildren<MyUIUnitBase>(true);
        DlgMgr.instance.AddDlg(m_ChildUnits);
    }
    /// <summary>
    /// Filled by OnConnect and handed back to DlgMgr.RemoveDlg in OnDisconnect.
    /// </summary>
    private MyUIUnitBase[] m_ChildUnits;

    /// <summary>
    /// Unknown by default; OnNoteList refreshes whatever unit a derived page returns here.
    /// </summary>
    public virtual UI_UNIT_ID GetMainUnitID()
    {
        return UI_UNIT_ID.Unknown;
    }

    public virtual bool IsTown()
    {
        return false;
    }

    public virtual bool IsDungeon()
    {
        return false;
    }

    public virtual bool IsLogin()
    {
        return false;
    }

    /// <summary>
    /// Actors with FigureIndex 0 are ignored. Otherwise a gender voice plays, and a player actor
    /// opens the hero UI after its identity is stored; others open hero talk, where the as-cast
    /// yields a null avatar if the actor is not a CClientAvatar.
    /// </summary>
    public void OpenNpcTalk(CClientActor rActor, bool isPlayer)
    {
        if (rActor.FigureIndex != 0)
        {
            if (rActor.GenderType == GENDER_TYPE.GENDER_MALE)
            {
                ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/Character/Male/Voice_Event_Male");
            }
            else
            {
                ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/Character/Female/Voice_Event_Female");
            }

            if (isPlayer)
            {
                UISavedValue.TalkMissionAvatar = rActor;
                HeroFaceView.HeroID = rActor.Self;
                DlgMgr.instance.OpenUnit(UI_UNIT_ID.Dlg_NewHeroUI);                
            }
            else
            {
                UIOpenHelper.OpenHeroTalk(new View_HeroTalk.AvatarConfig()
                {
                    rActor = rActor as CClientAvatar,
                    eType = View_HeroTalk.Type.HeroTalk
                });
            }
        }
    }

    public virtual void ClickGround()
    {

    }

    public virtual void OnClick_Facility(GameFacility facility)
    {

    }
    public virtual void OnRemoveFacility(GameFacility facility)
    {
    }

    public virtual void OnRemoveAvatar(GameActor actor)
    {

    }

    /// <summary>
    /// Logs out of DRATADEXHub2Script only if it exists, then runs the static NGUI_Main logout
    /// before switching to the login page.
    /// </summary>
    public void LogOut()
    {
        if (DRATADEXHub2Script.This != null)
        {
            DRATADEXHub2Script.This.LogOut();
        }

        NGUI_Main.OnLogout();
        NGUI_Main.Instance.GotoLoginPage();
    }

    public void UnregisterUser()
    {
        NGUI_Main.Instance.GotoLoginPage();
    }

    /// <summary>
    /// If the delete request cannot be sent, an error is logged and the client options are left
    /// untouched; only a successful send resets them and returns to the login page.
    /// </summary>
    public void DeleteCurrentAccount()
    {
        if (SimulationComponent.SendAccountDelete() == false)
        {
            CDebugRule.Error();
            return;
        }

        NGUI_Main.ResetClientOption();
		UnregisterUser();
    }

    public void CloseUnitWithCamera()
    {
    }

    /// <summary>
    /// Both overloads just forward to DlgMgr; they are virtual so a derived page can add its own
    /// refresh work.
    /// </summary>
    public virtual void Refresh()
    {
        DlgMgr.instance.Refresh();
    }
    public virtual void Refresh(UI_UNIT_ID idUnit)
    {
        DlgMgr.instance.Refresh(idUnit);
    }

    public virtual void ClickObject(ION_Object obj)
    {
    }

    public virtual void OnClick_Actor(GameActor ga)
    {
    }

    public virtual void OnOpenMainDlg()
    {
    }

    public virtual void OnChange_LandEP()
    {
        UISavedValue.IsDeungeonTimeStop = false;
    }

    /// <summary>
    /// When NGUI_Main does not exist yet, the page has been started without the Main scene: it
    /// hides itself, registers as NGUI_Main.TestPage and loads Main additively on top of the
    /// current scene.
    /// </summary>
    protected virtual void CheckTestPage()
    {
        if(NGUI_Main.Instance == null)
        {
            NGUITools.SetActive(gameObject, false);
            NGUI_Main.TestPage = this;
            Application.LoadLevelAdditive("Main");
        }
    }
}
