/*
 * Owns the scene's dialogs and routes player actions to the simulation layer. Start resets the
 * shared open-dialog counter. Outside test mode it also registers this class's navigation and
 * lobby callbacks on the simulation component. It then caches every child DialogBase, including
 * inactive ones, so OpenDlg, IsOpenDlg and LookupDialog can find them by ID. Item, sell and
 * area-travel requests are checked locally first and sent only if the checks pass. The registered
 * callbacks then connect to, join or leave the lobby. OnDisconnect reverses Start, clearing the
 * cached dialogs and the callbacks.
 */
using UnityEngine;
using ION.Share;
using ION.Network;
using ION.Rule;

using ION.Task;

using ION.Simulation;


public class GUIControllerBase
    : LoadStepBase
{
    /// <summary>
    /// Only RefreshDlg and RefreshIconDlg walk this array. It is set up separately from
    /// arrayDialogAll, which Start fills from the hierarchy and which drives every ID lookup.
    /// </summary>
    public DialogBase[] arrayDialog = new DialogBase[] { };
    /// <summary>
    /// Stays null until Start runs and becomes null again after OnDisconnect. While it is null,
    /// every lookup fails.
    /// </summary>
    protected DialogBase[] arrayDialogAll = null;
    public UITableHelper TableHelper { get { return UITableHelper.instance; } }

    /// <summary>
    /// Wraps the static counter in DialogBase, so writes here change the count that every dialog
    /// sees.
    /// </summary>
    protected int CountOpenedDialog
    {
        get
        {
            return DialogBase.ms_CountOpenedDialog;
        }
        set
        {
            if (DialogBase.ms_CountOpenedDialog != value)
            {
                DialogBase.ms_CountOpenedDialog = value;
            }
        }
    }
    protected CClientShareComponent ShareComponent { get { return CClientShareComponent.Instance; } }
    protected CClientNetworkComponent NetworkComponent { get { return CClientNetworkComponent.Instance; } }
    protected CClientSimulationComponent SimulationComponent { get { return CClientSimulationComponent.Instance; } }
    protected CClientTaskComponent TaskComponent { get { return CClientTaskComponent.Instance; } }

    /// <summary>
    /// When true, callback registration, lobby shutdown and network sends are skipped throughout
    /// this class.
    /// </summary>
    public static bool IsTest { get { return NGUI_Main.IsTest; } }

    //===============================================================
    //MonoBehaviour
    //===============================================================
    protected virtual void Awake()
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "=========== GUIControllerBase::Awake() ==========");
    }
   
	protected override void Start ()
    {
        base.Start();

        // Start resets the shared counter before any dialog is looked up, so counts left from an
        // earlier controller are dropped.
        CountOpenedDialog = 0;

        if (!IsTest)
        {
            // Each assignment replaces any reactor already stored, so only the most recently
            // started controller receives these events. OnDisconnect sets them all back to null.
            SimulationComponent.OnLandReady = new CClientSimulationComponent.ReactorLandReady(OnLandReady);

            SimulationComponent.OnWorkNavigate = new CClientSimulationComponent.ReactorWorkNavigate(OnWorkNavigate);

            SimulationComponent.OnFriendNavigate = new CClientSimulationComponent.ReactorFriendNavigate(OnFriendNavigate);

            SimulationComponent.OnLobbyAccept = new CClientSimulationComponent.ReactorLobbyConnect(OnLobbyAccept);

            SimulationComponent.OnAreaVerify = new CClientSimulationComponent.ReactorAreaVerify(OnAreaVerify);
            SimulationComponent.OnAreaFriend = new CClientSimulationComponent.ReactorAreaFriend(OnAreaFriend);
        }
        // Passing true includes inactive children. Dialogs parked on inactive objects can still be
        // found by ID.
        arrayDialogAll = GetComponentsInChildren<DialogBase>(true);
	}

    public virtual void OnConnect()
    {
    }

    public virtual void OnDisconnect()
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, string.Format("=========== {0}::OnDiscconect() ==========",name));

        // After this line, OpenDlg logs an error and IsOpenDlg returns false for every ID.
        arrayDialogAll = null;

        if (!IsTest)
        {
            SimulationComponent.OnLobbyAccept = null;

            SimulationComponent.OnWorkNavigate = null;

            SimulationComponent.OnFriendNavigate = null;

            SimulationComponent.OnLandReady = null;

            SimulationComponent.OnAreaVerify = null;
            SimulationComponent.OnAreaFriend = null;
        }
    }

    //===============================================================
    //Elpis UI Method
    //===============================================================
    public void OpenDlg(DialogBase.ENUM_DIALOG_ID idDlg)
    {
        // The short overloads default to no user data and to closing all dialogs first.
        OpenDlg(idDlg, null);
    }
    public void OpenDlg(DialogBase.ENUM_DIALOG_ID idDlg, object userData)
    {
        OpenDlg(idDlg, userData, true);
    }
    public void OpenDlg(DialogBase.ENUM_DIALOG_ID idDlg, object userData, bool bClear)
    {
        // With bClear true, DlgMgr closes every dialog before the requested one opens.
        // OnClick_ShopBuy passes false for its second dialog so the first stays open.
        if (bClear)
        {
            DlgMgr.instance.CloseAllDlg();
        }

        DialogBase dlg = null;
        // An unknown ID only logs an error. No dialog is changed and the user data is dropped.
        if (!LookupDialog(idDlg, ref dlg))
        {
            CDebugRule.Error("OpenDlg() error!!!  idDlg : " + idDlg);
            return;
        }
        dlg.UserData = userData;
        // If the dialog is already shown, this assignment runs OnRefresh instead of the show
        // hooks.
        dlg.IsShow = true;
    }
    /// <summary>
    /// Dialog가 열려 있는지 확인합니다.
    /// </summary>
    /// <param name="idDlg">
    /// Dialog의 ID
    /// </param>
    public bool IsOpenDlg(DialogBase.ENUM_DIALOG_ID idDlg)
    {
        // An ID with no matching dialog reports false, the same answer as a hidden dialog.
        DialogBase dlg = null;
        if (LookupDialog(idDlg, ref dlg))
        {
            return dlg.IsShow;
        }
        return false;
    }
    /// <summary>
    /// ENUM_DIALOG_ID의 데이터형을 갖는 DlgBase를 찾는다.
    /// </summary>
    /// <param name="idDlg">
    /// Dialog의 ID
    /// </param>
    /// <param name="rTargetDlg">
    /// 검색된 다이얼로그참조
    /// </param>
    /// <returns></returns>
    public bool LookupDialog(DialogBase.ENUM_DIALOG_ID idDlg, ref DialogBase rTargetDlg)
    {
        if (arrayDialogAll == null) return false;
        
        foreach (DialogBase dlg in arrayDialogAll)
        {
            // The Unity object check skips destroyed dialogs. The first dialog whose ID matches is
            // returned, so a duplicate ID later in the array is never reached.
            if (dlg && dlg.GetDialogID() == idDlg)
            {
                rTargetDlg = dlg;
                return true;
            }
        }
        return false;
    }
    public virtual void SetFadeOutTime()    { }
    public virtual void ResetFadeOutTime() { }
    

    //--------인벤토리아이템 착용관련--------
    public void ReqeustUseItem(ION.Simulation.CSimulationIdentity rItemIdentity)
    {
        // Identity is read for the log before the IsEmpty check, so rItemIdentity must not be null
        // even when it is empty.
        CDebugRule.Log(LOG_TYPE.DEBUG, "ReqeustUseItem() : "+rItemIdentity.Identity);
        if (rItemIdentity.IsEmpty()) return;

        CClientLand rClientLand = SimulationComponent.Land;
        CClientItem rCInvItem = null;
        // The item must be in the land's shared item inventory; an item that is already equipped
        // is looked up in the hero's slots instead, by ReqeustStripItem.
        if (!rClientLand.ItemInventory.LookupContent<CClientItem>(rItemIdentity, ref rCInvItem))
        {
            CDebugRule.Error();
            return;
        }

        CClientAvatar rHero = SimulationComponent.Hero;
        // The item's sort type comes from the table data by item index. Only equipment and utility
        // items cause a send, and any other type returns silently.
        ITEM_SORT_TYPE eItemSortType = UITableHelper.instance.GetItemSortType(rCInvItem.ItemIndex);

        switch (eItemSortType)
        {
            case ITEM_SORT_TYPE.IST_EQUIPMENT:
                {
                    uint nKind = rHero.KindIndex;
                    GRADE_TYPE eGrade = rHero.GradeType;
                    int nLevel = rHero.Level;

                    // KindindexCheck & GradeCheck
                    if (!rClientLand.ItemInventory.IsRightItem(rItemIdentity, nKind,eGrade,nLevel)) return;

                    // The equip request is sent only after IsRightItem accepts the item for the
                    // hero's kind, grade and level. If IsRightItem rejects it, the method returns
                    // silently with no message.
                    if (!SimulationComponent.SendItemEquip(rHero, rItemIdentity))
                    {
                        CDebugRule.Error();
                        return;
                    }
                    CDebugRule.Log(LOG_TYPE.DEBUG, "SendItemEquip() : " + rItemIdentity.Identity);
                }                
                break;
            // Utility items skip the kind, grade and level check and are sent as a use request for
            // the current hero.
            case ITEM_SORT_TYPE.IST_UTILITY:
                {
                    if (!SimulationComponent.SendItemUse(rHero, rItemIdentity))
                    {
                        CDebugRule.Error();
                        return;
                    }
                    CDebugRule.Log(LOG_TYPE.DEBUG, "SendItemUse() : " + rItemIdentity.Identity);
                }
                break;
        }
    }
    //착용해제
    public void ReqeustStripItem(ION.Simulation.CSimulationIdentity rItemIdentity)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "ReqeustStripItem() : " + rItemIdentity.Identity);
        if (rItemIdentity.IsEmpty()) return;

        // Unequipping searches the hero's slot inventory rather than the land's item inventory.
        CClientAvatar rHero = SimulationComponent.Hero;
        CClientItem rCSlotItem = null;
        if (!rHero.SlotInventory.LookupContent<CClientItem>(rItemIdentity, ref rCSlotItem))
        {
            CDebugRule.Error();
            return;
        }

        // In test mode the lookup still runs, but nothing is sent.
        if (!IsTest)
        {
            if (!SimulationComponent.SendItemStrip(rHero, rItemIdentity))
            {
                CDebugRule.Error();
                return;
            }
            CDebugRule.Log(LOG_TYPE.DEBUG, "SendItemStrip() : " + rItemIdentity.Identity);
        }
    }

    protected void RefreshDlg()
    {
        // Only shown dialogs in arrayDialog are refreshed; dialogs that exist only in
        // arrayDialogAll are not touched.
        foreach (DialogBase dlg in arrayDialog)
        {
            if (dlg && dlg.IsShow)
            {
                dlg.OnRefresh();
            }
        }

        // Outside test mode, the page controller held by NGUI_Main is refreshed as well, when one
        // exists.
        if (!IsTest && NGUI_Main.Instance.PageController)
        {
            NGUI_Main.Instance.PageController.Refresh();
        }
    }

    protected void RefreshIconDlg()
    {
        foreach (DialogBase dlg in arrayDialog)
        {
            if (dlg && dlg.IsShow)
            {
                dlg.OnRefreshIcon();
            }
        }
    }

    //--------구매관련--------
    public void OnClick_ShopBuy()
    {
        // The buy dialog clears everything first. The sell dialog then opens with bClear false, so
        // both end up shown together.
        OpenDlg(DialogBase.ENUM_DIALOG_ID.DLG_SHOP_BUY); //구매
        OpenDlg(DialogBase.ENUM_DIALOG_ID.DLG_SHOP_SELL, null, false); //판마
    }
    //--------판매관련--------
    public void ReqeustSellItem(ION.Simulation.CSimulationIdentity rItemIdentity, int nNumber)
    {
        // Unlike use and strip, selling has no empty-identity check. The identity and the count go
        // to SendItemSell unchanged.
        CDebugRule.Log(LOG_TYPE.DEBUG, "ReqeustSellItem() : "+rItemIdentity.Identity);
        if (!IsTest)
        {
            ION.Simulation.CClientAvatar rHero = SimulationComponent.Hero;
            CDebugRule.Assert(string.Empty, rHero != null);

            // send
            if (!SimulationComponent.SendItemSell(rHero, rItemIdentity, nNumber))
            {
                CDebugRule.Error();
                return;
            }
        }
    }

    //===============================================================//
    private void OnClick_Action()
    {
        // Acts only when a hero exists and its TargetAgent has a current target. The target's
        // ION_Object is passed to the hero controller's DoTargetAction.
        if (GameMain.ms_Hero)
        {
            TargetAgent rTargetAgent = GameMain.ms_Hero.GetComponent<TargetAgent>();
            if (rTargetAgent.isExistCurrentTarget())
            {
                GameMain.ms_Hero.GetComponent<ActorController_Hero>().DoTargetAction(rTargetAgent.CurrentTarget.GetComponent<ION_Object>());
            }
        }
    }

    //===============================================================

    //--------엘피스 이동 관련--------
    public void OnGotoWorld()
    {
        if (IsTest) return;

        ION.Simulation.CClientLand rClientLand = SimulationComponent.Land;
        CDebugRule.Assert(string.Empty, rClientLand != null);

        ulong iidAvatar = 0;
        // Takes the first avatar the inventory yields and stops. An empty inventory leaves
        // iidAvatar at 0, which the next check rejects.
        foreach (ION.Simulation.CClientAvatar rCAvatar in rClientLand.AvatarInventory.IterateContent())
        {
            iidAvatar = rCAvatar.Self.Identity;
            break;
        }

        if(iidAvatar==0)
        {
            CDebugRule.Log(LOG_TYPE.DEBUG, "no exit avata");
            return;
        }

        // The area index is fixed at 5 and secret mode is off for this route.
        uint idxArea = 5;
        bool bSecret = false;

        // The avatar's identity is wrapped here and passed to DoGotoDungeon as its rAvatarIdentity
        // argument.
        ION.Simulation.CSimulationIdentity iidDungeon = new ION.Simulation.CSimulationIdentity(iidAvatar);
        CDebugRule.Assert(string.Empty, iidDungeon != null);

        if (!DoGotoDungeon(idxArea, iidDungeon, bSecret))
        {
            CDebugRule.Error();
        }
    }

    /// <summary>
    /// Runs its checks in this order: the avatar exists, the avatar is wandering, the area's costs
    /// are in the table, then gems, gold, the required item and energy. Any failed check shows a
    /// message box or logs an error and returns false before anything visible changes. Only after
    /// every check passes does it show the loading image, shut down the lobby socket and send the
    /// navigate request. A return of true means the request was sent; OnWorkNavigate is the reactor
    /// that later receives a host and port to connect to.
    /// </summary>
    public virtual bool DoGotoDungeon(uint idxArea, ION.Simulation.CSimulationIdentity rAvatarIdentity, bool bSecret)
    {
        ION.Simulation.CClientLand rClientLand = SimulationComponent.Land;
        CDebugRule.Assert(string.Empty, rClientLand != null);

        ION.Simulation.CClientAvatar rClientHero = null;
        if (!rClientLand.AvatarInventory.LookupContent(rAvatarIdentity, ref rClientHero))
        {
            return CDebugRule.ErrorReturn(false);
        }

        if (rClientHero.BehaviorType != BEHAVIOR_TYPE.BEHAVIOR_WANDER)//방랑
        {
            MessageBoxMgr.MB_Error(703);
            return false;
        }

        AREA_SORT_TYPE eAreaSortType = AREA_SORT_TYPE.RST_UNKNOWN;
        int nEnergy = 0, nEnterGold = 0, nEnterDiamond = 0;
        CItemBundle rItemBuandle = null;

        // One table lookup fills in the area's sort type, energy cost, gold and gem prices and
        // required item bundle. Those values drive every later check and the choice of branch.
        if (!UITableHelper.instance.LookupEnergyForGotoArea(idxArea, ref eAreaSortType, ref nEnergy, ref nEnterGold, ref nEnterDiamond, ref rItemBuandle))
        {
            CDebugRule.Log(LOG_TYPE.DEBUG, "LookupEnergyForGotoArea() error : idxArea : "+idxArea);
            return CDebugRule.ErrorReturn(false);
        }
        
        // A gem shortfall and a gold shortfall show the same MB_NoEnoughGold box with the
        // EnterDungeon call type.
        if (!rClientLand.Money.IsEnoughGem(nEnterDiamond))
        {
            MessageBoxMgr.MB_NoEnoughGold(View_MB_Shortcut.CALL_TYPE.EnterDungeon);
            return false;
        }

        if (!rClientLand.Money.IsEnoughGold(nEnterGold))
        {
            MessageBoxMgr.MB_NoEnoughGold(View_MB_Shortcut.CALL_TYPE.EnterDungeon);
            return false;
        }

        // A null bundle or an item index of 0 means no item is required, and the inventory check
        // is skipped.
        if (rItemBuandle != null && rItemBuandle.ItemIndex != 0)
        {
            if (!rClientLand.ItemInventory.IsEnoughItem(rItemBuandle))
            {
                MessageBoxMgr.MB_Error(UIHelper.STR(100039, UITableHelper.instance.GetItemName(rItemBuandle)));
                return false;
            }
        }

        if (!rClientLand.Ep.IsEnoughPoint(nEnergy))
        {
            MessageBoxMgr.MB_NoEnoughEnergy(View_MB_Shortcut.CALL_TYPE.EnterDungeon);
            return false;
        }

        {
            // This refuses entry when paying the cost would leave exactly zero energy. For
            // example, with Current 10 and nEnergy 10, 10 − 10 = 0, so a different energy message
            // is shown even though IsEnoughPoint passed.
            if ((int)rClientLand.Ep.Current - nEnergy == 0)
            {
                MessageBoxMgr.MB_NoEnoughEnergy(UIHelper.STR(410010033), View_MB_Shortcut.CALL_TYPE.EnterDungeon);
                return false;
            }
        }

        // From this line on, every failure path hides the loading image before returning.
        NGUI_Main.Instance.ShowLoadingImage_Simple();

        {
            CNetworkHandler rLobbyHandler = null;
            // Any existing lobby connection is shut down before navigating away.
            if (NetworkComponent.LookupHandler(DAEMON_TYPE.LOBBY, ref rLobbyHandler))
            {
                CSocketHandler bySocket = rLobbyHandler as CSocketHandler;
                bySocket.Shutdown();
            }
        }

        UISavedValue.IsSended_AreaFriend = false;
        // Only a dungeon passes bSecret through; fields and arenas always send false. The arena
        // branch also skips the dungeon-unit lookup.
        switch (eAreaSortType)
        {
            case AREA_SORT_TYPE.RST_DUNGEON:
                {
                    ION.Simulation.CClientUnit rClientUnit = null;
                    if (!rClientLand.LookupUnit(UNIT_ROLE_TYPE.URT_DUNGEON, ref rClientUnit))
                    {
                        NGUI_Main.Instance.HideLoadingImage_Simple();
                        CDebugRule.ErrorReturn(false);
                    }
                    
                    if (!SimulationComponent.SendWorkNavigate(rAvatarIdentity, idxArea, bSecret))
                    {
                        NGUI_Main.Instance.HideLoadingImage_Simple();
                        return CDebugRule.ErrorReturn(false);
                    }
                }
                break;
            case AREA_SORT_TYPE.RST_FIELD:
                {
                    ION.Simulation.CClientUnit rClientUnit = null;
                    if (!rClientLand.LookupUnit(UNIT_ROLE_TYPE.URT_DUNGEON, ref rClientUnit))
                    {
                        NGUI_Main.Instance.HideLoadingImage_Simple();
                        CDebugRule.ErrorReturn(false);
                    }
                    if (!SimulationComponent.SendWorkNavigate(rAvatarIdentity, idxArea, false))
                    {
                        NGUI_Main.Instance.HideLoadingImage_Simple();
                        return CDebugRule.ErrorReturn(false);
                    }
                }
                break;
            case AREA_SORT_TYPE.RST_ARENA:
                {
                    if (!SimulationComponent.SendWorkNavigate(rAvatarIdentity, idxArea, false))
                    {
                        NGUI_Main.Instance.HideLoadingImage_Simple();
                        return CDebugRule.ErrorReturn(false);
                    }
                }
                break;
            // An area sort type the switch does not handle hides the loading image and returns
            // false, logging the type's name.
            default:
                {
                    NGUI_Main.Instance.HideLoadingImage_Simple();
                    return CDebugRule.ErrorReturn(eAreaSortType.ToString(), false);
                }
        }
        //접속 로그
        //1. 플레이 지역
        UIFlurryHelper.Set_HuntingArea(idxArea);
        return true;
    }

    public void RefreshMainMenu()
    {
        // Defers to DlgMgr. This controller keeps no main-menu state of its own.
        DlgMgr.instance.RefreshMainDlg();
    }

    /// <summary>
    /// Shows the loading image and connects to the lobby at the given host and port for the avatar
    /// and area. On failure it hides the image and shows an error box. It returns true on both
    /// paths.
    /// </summary>
    protected bool OnWorkNavigate(ION.Simulation.CSimulationIdentity rAvatarIdentity, uint idxArea, bool bSecret, string strHost, int nPort)
    {
        NGUI_Main.Instance.ShowLoadingImage(true);

        if (!TaskComponent.ConnectLobby(strHost, nPort, rAvatarIdentity, idxArea, bSecret))
        {
            NGUI_Main.Instance.ShowLoadingImage(false);
            MessageBoxMgr.MB_Error(31);
            return true;
        }

        return true;
    }

    /// <summary>
    /// Connects to a friend's lobby without showing a loading image. A connection failure shows the
    /// same error box, and the method still returns true.
    /// </summary>
    protected bool OnFriendNavigate(ION.Simulation.CSimulationIdentity rAvatarIdentity, string strHost, int nPort)
    {
        if (!TaskComponent.ConnectLobby(strHost, nPort, rAvatarIdentity))
        {
            MessageBoxMgr.MB_Error(31);
            return true;
        }
        return true;
    }

    /// <summary>
    /// Connects with only the host and port, without an avatar or area. It returns true whether or
    /// not ConnectLobby succeeds.
    /// </summary>
    protected bool OnLandReady(string strHost, int nPort)
    {
        if (!TaskComponent.ConnectLobby(strHost, nPort))
        {
            return true;
        }
        return true;
    }

    /// <summary>
    /// JoinLobby must succeed before the acceptance type is checked. EXPLORE additionally clears
    /// the dungeon-started flag. VERIFY and FRIEND pass through unchanged, and any other type
    /// returns false.
    /// </summary>
    protected bool OnLobbyAccept()
    {
        if (!TaskComponent.JoinLobby())
        {
            return CDebugRule.ErrorReturn(false);
        }

        switch (TaskComponent.AcceptionType)
        {
            case ACCEPTION_TYPE.VERIFY:
            case ACCEPTION_TYPE.FRIEND:
                break;
            case ACCEPTION_TYPE.EXPLORE:
                {
                    View_Dungeon_DungeonStageMark.s_DungeonStarted = false;
                }
                break;
            default:
                return CDebugRule.ErrorReturn(false);

        }

        return true;
    }

    /// <summary>
    /// Disconnects from the lobby and returns false only if the disconnect fails.
    /// </summary>
    protected bool OnAreaVerify()
    {
        if (!TaskComponent.DisconnectLobby())
        {
            return CDebugRule.ErrorReturn(false);
        }

        return true;
    }

    /// <summary>
    /// Builds one friend-area entry from the reported values. nSeat is not stored in the entry; it
    /// is used only for the capacity check.
    /// </summary>
    protected bool OnAreaFriend(uint pkAccount, ION.Simulation.CSimulationIdentity rAreaIdentity, uint idxArea, int nSeat, uint idxKind, int uLevel, int nAddress, ushort idxPort)
    {
        ION.Simulation.CClientLand rClientLand = SimulationComponent.Land;
        CDebugRule.Assert(string.Empty, rClientLand != null);

        FieldFriendFindListItem.FriendAreaConfig rFriendAreaConfig = new FieldFriendFindListItem.FriendAreaConfig();

        rFriendAreaConfig.idArea = rAreaIdentity;
        rFriendAreaConfig.idxArea = idxArea;
        rFriendAreaConfig.pkAccount = pkAccount;
        rFriendAreaConfig.idxKind = idxKind;
        rFriendAreaConfig.uLevel = uLevel;
        rFriendAreaConfig.nAddress = nAddress;
        rFriendAreaConfig.idxPort = idxPort;

        // A lock takes precedence over fullness. An area the land cannot navigate to is marked
        // locked and is never checked for capacity.
        if (!rClientLand.IsNavigateArea(idxArea))
        {
            rFriendAreaConfig.bLock = true;
        }
        else if (!rClientLand.IsCapacityArea(idxArea, nSeat))
        {
            rFriendAreaConfig.IsFull = true;
        }

        // The entry is added only while the field-find view exists and is shown; otherwise it is
        // discarded. The method returns true in every case.
        if (View_Field_Find.This != null && View_Field_Find.This.IsShow)
        {
            View_Field_Find.This.AddFriendArea(rFriendAreaConfig);
        }

        return true;
    }
}
