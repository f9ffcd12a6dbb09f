/*
 * Opens, queues and toggles the game's dialogs and popups from one static entry point, wrapping
 * each request's arguments in the config object the target dialog expects. A request either opens
 * at once through DlgMgr.instance.OpenUnit or is queued through Mgr_EventBox, with or without a
 * sound path. The unit path runs from an item index or role type to a placed client unit, then to
 * its scene object, and ends by opening the main dialog and clicking and focusing the facility.
 * When a lookup or gate check fails, a message box, a shortcut box or a system message is shown
 * instead. Several helpers pass data through static state that must be set before the open call:
 * UIHelper.ShortcutData_TabIndex, HeroFaceView.HeroID and the UISavedValue flags.
 */
using UnityEngine;

using ION;
using ION.Rule;
using ION.Simulation;
using ION.Share;




/// <summary>
/// Has only static methods and no fields, so any state it reads or writes belongs to other
/// singletons such as DlgMgr.instance, UIHelper, UISavedValue and
/// CClientSimulationComponent.Instance.
/// </summary>
public class UIOpenHelper
{
    /// <summary>
    /// Maps the item index to a role type and hands off to the role-type overload. That overload's
    /// bool result is dropped, so a failure reaches the player only through the message box it
    /// shows.
    /// </summary>
    public static void OpenDlgByUnit ( uint unitItem )
    {
        UNIT_ROLE_TYPE eRoleType = UITableHelper.instance.GetUnitRoleType( unitItem );
        // Flags an unknown role type here, before the land lookup in the overload runs with it.
        CDebugRule.Assert( string.Empty, eRoleType != UNIT_ROLE_TYPE.URT_UNKNOWN );
        OpenDlgByUnit( eRoleType );
    }

    /// <summary>
    /// Finds the placed unit by its own index instead of going through its role type. On failure it
    /// shows an error naming the item and offers no shop shortcut.
    /// </summary>
    public static void OpenDlgByUnit2 ( uint unitItem )
    {
        CClientUnit rUnit = null;
        if (UIHelper.LookupUnitByIndex( unitItem, ref rUnit ))
        {
            OpenDlgByUnit( rUnit );
            // Without this return, a successful open would be followed by the not-found error box.
            return;
        }

        string itemName = UITableHelper.instance.GetItemName( unitItem );
        string strMessge = UIHelper.STR(400060003, itemName);
        MessageBoxMgr.MB_Error( strMessge );
    }

    /// <summary>
    /// Has three outcomes. If the land holds a unit of this role, it opens it and returns true. If
    /// there is no such unit but the shop sells an item of that role, it shows a shortcut box that
    /// can jump to that shop entry and returns false. Otherwise it shows an error and returns
    /// false.
    /// </summary>
    public static bool OpenDlgByUnit ( UNIT_ROLE_TYPE eRoleType )
    {
        CClientUnit rUnit = null;
        if (CClientSimulationComponent.Instance.Land.LookupUnit( eRoleType, ref rUnit ))
        {
            OpenDlgByUnit( rUnit );
            return true;
        }

        string strRole = UIHelper.RoleTypeToName( eRoleType );
        // These defaults are filled in by LookupShopItemByRoleType and are passed on only in the
        // branch where that lookup succeeds.
        CATEGORY_TYPE eCategoryType = CATEGORY_TYPE.CATEGORY_UNKNOWN;
        uint idxItem = 0;
        if (UIHelper.LookupShopItemByRoleType( eRoleType, ref eCategoryType, ref idxItem ))
        {
            string strMessage = UIHelper.STR(400060015, strRole);
            MessageBoxMgr.MB_Shortcut( strMessage, SHORT_CUT_TYPE.OPEN_SHOP, eCategoryType, idxItem, false );
            return false;
        }
     
        {
            string strMessage = UIHelper.STR(400060003, strRole);
            MessageBoxMgr.MB_Error( strMessage );
        }
        return false;
    }

    /// <summary>
    /// rUnit must be non-null because Snapshot is read without a check. If no scene object is
    /// registered for the snapshot, it returns without opening anything, not even the main dialog.
    /// </summary>
    public static void OpenDlgByUnit ( CClientUnit rUnit )
    {
        GameObject objNoti = ION_ObjectManager.FindObject(rUnit.Snapshot);

        if (null == objNoti) return;

        // Opens the main dialog first, then simulates the facility click on the town page
        // controller.
        DlgMgr.instance.OpenMainDlg();

        GameFacility fac = objNoti.GetComponent<GameFacility>();

        NGUI_PageController_Town.This.OnClick_Facility( fac );

        // The command controller is optional, and focusing is skipped whenever its static instance
        // is null.
        if (null != ElpisCommandController.ElpisCommandControl)
            ElpisCommandController.ElpisCommandControl.FocusFacility( fac );

        return;
    }

    public static void OpenFriendTown ( CClientFriend rFriend )
    {
        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_AnotherTownMain, rFriend );
    }

    public static void OpenStatusbar ( CSimulationIdentity idTarget )
    {
        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_StatusBar, idTarget );
    }

    /// <summary>
    /// Queued through Mgr_EventBox instead of opened at once, so the talk appears in the event
    /// box's order with no sound.
    /// </summary>
    public static void OpenHeroTalk ( View_HeroTalk.Config config)
    {
        Mgr_EventBox.AddQueue_NoSound( UI_UNIT_ID.Dlg_HeroTalk, config );
    }

    public static void OpenClassUp ( CSimulationIdentity idTarget )
    {
        Mgr_EventBox.AddQueue_NoSound( UI_UNIT_ID.Dlg_ClassUp, idTarget );
    }
    /// <summary>
    /// Acts only when DlgMgr already knows the chat unit; if the lookup fails, nothing happens. If
    /// the unit is found and IsCanChat is true, the dialog closes; otherwise OpenUnit is called
    /// with true.
    /// </summary>
    public static void ToggleChatDlg()
    {
        MyUIUnitBase unit = null;
        if (DlgMgr.instance.LookupUnit( UI_UNIT_ID.Dlg_Chat, ref unit))
        {
            Dlg_Chat dlg = unit as Dlg_Chat;
            if (dlg.IsCanChat)
            {
                DlgMgr.instance.CloseUnit( UI_UNIT_ID.Dlg_Chat );
                return;
            }

            DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_Chat, true );
        }
    }

    /// <summary>
    /// Maps a role type straight to its dialog without looking up a unit first. Role types without
    /// a case, URT_UNKNOWN among them, fall through and do nothing. House, produce, farming, forge,
    /// exchange and gift open directly with no hero checks, while the OpenDlg_WithHero cases go
    /// through its gates.
    /// </summary>
    public static void OpenDlgByUnit_Force ( UNIT_ROLE_TYPE eRoleType, GameObject go )
    {
        switch (eRoleType)
        {
            case UNIT_ROLE_TYPE.URT_HOUSE:
                DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_House, go );
                break;

            case UNIT_ROLE_TYPE.URT_FIELD:
            case UNIT_ROLE_TYPE.URT_DUNGEON:
                // Field and dungeon share the world map dialog, and the true flag adds the
                // free-inventory check to the hero gates.
                OpenDlg_WithHero( UI_UNIT_ID.Dlg_WorldMap, go, true );
                break;

            case UNIT_ROLE_TYPE.URT_ARENA:
                // The arena is opened only while the downloaded option table reports PvP as
                // active; otherwise an error box is shown.
                if (DownLoadOptionTable.This.IsPvPActive)
                    OpenDlg_WithHero( UI_UNIT_ID.Dlg_ArenaList, go, true );
                else
                    MessageBoxMgr.MB_Error( 410010036 );

                break;

            case UNIT_ROLE_TYPE.URT_RECRUIT:
                // Ignores go and goes through the recruit guards in OpenRecruitMenu.
                OpenRecruitMenu();
                break;

            case UNIT_ROLE_TYPE.URT_REVIVAL:
                OpenDlg_WithHero( UI_UNIT_ID.Dlg_Prayer, go );
                break;

            case UNIT_ROLE_TYPE.URT_ENCHANT:
                // Passes null, so the enchant dialog opens with no item preselected.
                Open_EnchantUI( null );
                break;

            case UNIT_ROLE_TYPE.URT_PRODUCE:
                DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_ProduceList, go );
                break;

            case UNIT_ROLE_TYPE.URT_FARMING:
                DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_CropList, go );
                break;

            case UNIT_ROLE_TYPE.URT_SKILL:
                OpenDlg_WithHero( UI_UNIT_ID.Dlg_SkillUpgrade, go );
                break;

            case UNIT_ROLE_TYPE.URT_TRAINING:
                OpenDlg_WithHero( UI_UNIT_ID.Dlg_TrainingList, go );
                break;

            case UNIT_ROLE_TYPE.URT_FORGE:
                DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_Forge, go );
                break;

            case UNIT_ROLE_TYPE.URT_EXCHANGE:
                DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_ChangeItem, go );
                break;

            case UNIT_ROLE_TYPE.URT_RECOVERY:
                OpenDlg_WithHero( UI_UNIT_ID.Dlg_Recovery, go );
                break;

            case UNIT_ROLE_TYPE.URT_GIFT:
                DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_Gift, go );
                break;
        }
    }

    /// <summary>
    /// Runs no hero, mission or inventory gate and simply forwards to OpenUnit. OpenRecruitMenu
    /// uses it to open the recruit dialog.
    /// </summary>
    public static void OpenDlg_WithHeroSlot ( UI_UNIT_ID idUI, GameObject targetObject )
    {
        DlgMgr.instance.OpenUnit( idUI, targetObject );
    }

    /// <summary>
    /// Same as the three-argument overload with bCheckInventory false, so the free-inventory gate
    /// is skipped.
    /// </summary>
    public static void OpenDlg_WithHero ( UI_UNIT_ID idUI, GameObject targetObject)
    {
        OpenDlg_WithHero( idUI, targetObject, false );
    }

    /// <summary>
    /// Runs up to three gates in order, and the first one that fails shows its shortcut box and
    /// stops the open: an empty avatar inventory, then UIHelper.IsHaveMission(13000) reporting
    /// true, then, only when bCheckInventory is set, IsEnoughInventory(0) reporting false. When
    /// NGUI_Main.IsTest is true, all three gates are bypassed.
    /// </summary>
    public static void OpenDlg_WithHero ( UI_UNIT_ID idUI, GameObject targetObject, bool bCheckInventory )
    {
        if(false == NGUI_Main.IsTest && CClientSimulationComponent.Instance.Land.AvatarInventory.IsEmptyContent())
        {
            MessageBoxMgr.MB_Shortcut( 410010003, SHORT_CUT_TYPE.OPEN_MENU, UI_UNIT_ID.Dlg_HeroSelect );
            return;
        }

        if(false == NGUI_Main.IsTest && UIHelper.IsHaveMission(13000))
        {
            MessageBoxMgr.MB_Shortcut( 410010039, SHORT_CUT_TYPE.OPEN_MISSION, 13000 );
            return;
        }

        if (bCheckInventory && (false == NGUI_Main.IsTest) && (false == UIHelper.IsEnoughInventory(0)) )
        {
            MessageBoxMgr.MB_Shortcut( 410010029, SHORT_CUT_TYPE.OPEN_MENU, UI_UNIT_ID.Dlg_NewHeroUI );
            return;
        }

        DlgMgr.instance.OpenUnit( idUI, targetObject );
    }

    /// <summary>
    /// In a dungeon it toggles the dungeon mission dialog through ToggleDlg; anywhere else it opens
    /// the main dialog.
    /// </summary>
    public static void OpenMission ( bool isDungeon )
    {
        if(isDungeon)
            DlgMgr.instance.ToggleDlg( UI_UNIT_ID.Dlg_DungeonMission );
        else
            DlgMgr.instance.OpenMainDlg();
    }

    /// <summary>
    /// Builds a hero-select config in Mission mode. idMission may be null, as the one-argument
    /// overload passes.
    /// </summary>
    public static void OpneHeroSelect_Mission ( CSimulationIdentity idHero, CSimulationIdentity idMission )
    {
        Dlg_HeroSelect.HeroSelectConfig config = new Dlg_HeroSelect.HeroSelectConfig();
        config.eType = Dlg_HeroMain.ENUM_OPEN_TYPE.Mission;
        config.idHero = idHero;
        config.idMission = idMission;
        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_HeroSelect, config );
    }

    /// <summary>
    /// The hero is passed through the static HeroFaceView.HeroID rather than a config, so it must
    /// be assigned before OpenUnit, and the value stays set afterward.
    /// </summary>
    public static void OpneHeroSelect_Info ( CSimulationIdentity idHero)
    {
        HeroFaceView.HeroID = idHero;
        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_NewHeroUI );
    }

    public static void OpneHeroSelect_Mission ( CSimulationIdentity idHero )
    {
        OpneHeroSelect_Mission( idHero, null);
    }

    /// <summary>
    /// The recruit, upgrade and levelup effect helpers differ only in the Dlg_HeroEffect.Type they
    /// set. All three are queued without sound rather than opened at once.
    /// </summary>
    public static void OpenHeroEffect_Recruit ( CSimulationIdentity idTarget )
    {
        Dlg_HeroEffect.Config config = new Dlg_HeroEffect.Config();
        config.eType = Dlg_HeroEffect.Type.Recruit;
        config.idHero = idTarget;
        Mgr_EventBox.AddQueue_NoSound( UI_UNIT_ID.Dlg_HeroEffect, config );
    }

    public static void OpenHeroEffect_Upgrade ( CSimulationIdentity idTarget )
    {
        Dlg_HeroEffect.Config config = new Dlg_HeroEffect.Config();
        config.eType = Dlg_HeroEffect.Type.Upgrade;
        config.idHero = idTarget;
        Mgr_EventBox.AddQueue_NoSound( UI_UNIT_ID.Dlg_HeroEffect, config );
    }

    public static void OpenHeroEffect_Levelup ( CSimulationIdentity idTarget )
    {
        Dlg_HeroEffect.Config config = new Dlg_HeroEffect.Config();
        config.eType = Dlg_HeroEffect.Type.Levelup;
        config.idHero = idTarget;
        Mgr_EventBox.AddQueue_NoSound( UI_UNIT_ID.Dlg_HeroEffect, config );
    }

    /// <summary>
    /// Returns without any feedback if the hero effect dialog is open, if the recruit confirm
    /// dialog is open, or if UISavedValue.IsSended_Recruit is set. Only when none of these holds is
    /// the recruit dialog opened.
    /// </summary>
    public static void OpenRecruitMenu ()
    {
        if (DlgMgr.instance.IsOpen( UI_UNIT_ID.Dlg_HeroEffect ))
            return;

        if (DlgMgr.instance.IsOpen( UI_UNIT_ID.Dlg_RecruitConfirm ))
            return;

        if (UISavedValue.IsSended_Recruit)
            return;

        OpenDlg_WithHeroSlot( UI_UNIT_ID.Dlg_Recruit, null );
    }

    /// <summary>
    /// Nests the recruit view's config inside the popup config's UserData, and keeps it after the
    /// popup closes because bClearWhenClose is false.
    /// </summary>
    public static void OpenRecruitHero ( GameObject go, uint idxKind )
    {
        Dlg_Popup.Config config = new Dlg_Popup.Config();
        config.PopupType = Dlg_Popup.Popup_Type.Recruit;

        View_Popup_Recruit.Config data = new View_Popup_Recruit.Config();
        data.idxTarget = idxKind;
        data.recruitGameObject = go;
        config.UserData = data;
        config.bClearWhenClose = false;

        Mgr_EventBox.AddQueue_NoSound( UI_UNIT_ID.Dlg_Popup, config );
    }

    public static void OpenMissionPopup ( CSimulationIdentity idMission )
    {
        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_MissionUI, idMission );
    }

    /// <summary>
    /// The notice is queued with a popup sound path rather than opened at once.
    /// </summary>
    public static void OpenNotice(string message)
    {
        Mgr_EventBox.AddQueue_Sound( UI_UNIT_ID.Dlg_Notice, message, "Sound/FX/UI/Normal_PopUp" );
    }

    public static void OpenPopup_MissionComplete ( CClientMission rMission )
    {
        Dlg_Popup.Config config = new Dlg_Popup.Config();
        config.PopupType = Dlg_Popup.Popup_Type.MissionComplete;
        config.UserData = rMission;
        config.bClearWhenClose = false;

        Mgr_EventBox.AddQueue_NoSound( UI_UNIT_ID.Dlg_Popup, config );
    }

    public static void OpenPopup_DungeonReward ( uint idxArea )
    {
        Dlg_Popup.Config config = new Dlg_Popup.Config();
        config.PopupType = Dlg_Popup.Popup_Type.DungeonReward;
        config.UserData = idxArea;
        config.bClearWhenClose = false;

        // This is the only popup helper here that passes the third true argument to
        // AddQueue_NoSound.
        Mgr_EventBox.AddQueue_NoSound( UI_UNIT_ID.Dlg_Popup, config, true );
    }

    public static void OpenPopup_LandLevelup ( int level )
    {
        Dlg_Popup.Config config = new Dlg_Popup.Config();
        config.PopupType = Dlg_Popup.Popup_Type.LandLevelup;
        config.UserData = level;
        config.bClearWhenClose = false;

        Mgr_EventBox.AddQueue_NoSound( UI_UNIT_ID.Dlg_Popup, config );
    }

    public static void OpenPopup_AvatarUpgrad ( uint idxKind)
    {
        Dlg_Popup.Config config = new Dlg_Popup.Config();
        config.PopupType = Dlg_Popup.Popup_Type.AvatarUpgradResult;
        config.UserData = idxKind;
        // This is the only popup helper here that sets bClearWhenClose to true.
        config.bClearWhenClose = true;

        Mgr_EventBox.AddQueue_NoSound( UI_UNIT_ID.Dlg_Popup, config );
    }

    public static void OpenPopup_DailyBonus ( uint idxDaily )
    {
        Dlg_Popup.Config config = new Dlg_Popup.Config();
        config.PopupType = Dlg_Popup.Popup_Type.DailyBonus;
        config.UserData = idxDaily;
        config.bClearWhenClose = false;

        Mgr_EventBox.AddQueue_NoSound( UI_UNIT_ID.Dlg_Popup, config );
    }

    /// <summary>
    /// rStageText must be non-null because its BossIndex is read for the debug log before the
    /// dialog opens.
    /// </summary>
    public static void OpenNpcEffect ( CDungeonStageText rStageText )
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "OpenNpcEffect() BossIndex : " + rStageText.BossIndex);
        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_NpcEffect, rStageText );
    }

    public static void OpenNoteDlg ()
    {
        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_Note );
    }

    /// <summary>
    /// Does anything only while NGUI_Main.IsLive. It looks up whichever unit the page controller
    /// reports as the main one and toggles the menu bar only if that unit implements IMainDlg;
    /// otherwise the call is a no-op.
    /// </summary>
    public static void VisibleTownMenuBar ( bool bVisible)
    {
        if (NGUI_Main.IsLive)
        {
            MyUIUnitBase rUnit = null;

            if (DlgMgr.instance.LookupUnit( NGUI_Main.Instance.PageController.GetMainUnitID(), ref rUnit ))
            {
                IMainDlg rMainDlg = rUnit as IMainDlg;
                if (null != rMainDlg)
                {
                    if (bVisible)
                        rMainDlg.OpenMainMenuBar();
                    else
                        rMainDlg.CloseMainMenuBar();
                }
            }
        }
    }

    public static void VisibleDungeonMainMenuBar ( bool bVisible )
    {
        // Both conditions are needed, since the dungeon buttons view is reached through its static
        // instance, which may be null.
        if (NGUI_Main.IsLive && null != View_Dungeon_LeftButtons.This)
        {
            if (bVisible)
                View_Dungeon_LeftButtons.This.OnClick_OpenBar();
            else
                View_Dungeon_LeftButtons.This.OnClick_CloseBar();            
        }
    }

    /// <summary>
    /// The guest request is sent only when the hub script instance exists; otherwise nothing
    /// happens.
    /// </summary>
    public static void OpenGuestToHubID ()
    {
        if (DRATADEXHub2Script.This != null)
            DRATADEXHub2Script.This.Request_GuestAquire();
    }

    /// <summary>
    /// Opens the hub home page when the hub script exists. Otherwise it falls back to opening an
    /// external URL through GameMain.
    /// </summary>
    public static void OpenHubWeb ()
    {
        if (null != DRATADEXHub2Script.This)
        {
            DRATADEXHub2Script.This.OpenHubPage_Home();
            return;
        }

        GameMain.This.OpenURL( "http://m.publisher.example" );
    }

    public static void LinkReviewPage ()
    {
        CDebugRule.Log( LOG_TYPE.DEBUG, "LinkReviewPage()");
        GameMain.This.OpenURL( URLs.REVIEW );
    }

    public static void LinkDownLoadPage()
    {
        CDebugRule.Log( LOG_TYPE.DEBUG, "LinkDownLoadPage()");
        GameMain.This.OpenURL( URLs.DOWNLOAD );
    }

    public static void LinkEventWebPage ( string url )
    {
        CDebugRule.Log( LOG_TYPE.DEBUG, "LinkEventWebPage() URL : " + url );
        // Shows the URL in a web view, passing an empty string as the second argument.
        CNetworkRule.ShowWebView( url, string.Empty );
      
    }

    public static void OpenOption ()
    {
        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_Option );
    }

    public static void OpenPopupDungeonMap ( CSimulationIdentity idTargetHero, uint idxDungeon, GameObject go)
    {
        Dlg_Popup.Config config = new Dlg_Popup.Config();
        config.PopupType = Dlg_Popup.Popup_Type.DungeonMap;
        config.bClearWhenClose = false;

        View_Popup_DungeonMap.Config data = new View_Popup_DungeonMap.Config();
        data.idTargetHero = idTargetHero;
        data.dungeonUnitObject = go;
        data.idxDungeon = idxDungeon;
        config.UserData = data;

        Mgr_EventBox.AddQueue_NoSound( UI_UNIT_ID.Dlg_Popup, config );
    }

    /// <summary>
    /// The tab is chosen through shared state set before the open: true selects 1 and false selects
    /// 2, so OpenCashShop(false) opens the dialog with ShortcutData_TabIndex equal to 2.
    /// </summary>
    public static void OpenCashShop ( bool bGoldShop )
    {
        UIHelper.ShortcutData_TabIndex = bGoldShop ? 1 : 2;
        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_CashShop );
    }

    /// <summary>
    /// The Normal overload queues its confirm through Mgr_EventBox. The Random overload below opens
    /// at once with the random-avatar config carrying ability data and a wing item.
    /// </summary>
    public static void Open_RecruitConfirm (GameObject go, uint idxKind)
    {
        View_RecruitConfirm.Config config = new View_RecruitConfirm.Config();
        config.eOpenType = View_RecruitConfirm.OPEN_DLG_TYPE.Normal;
        config.idxKind = idxKind;
        config.recruitFacilityObject = go;
        Mgr_EventBox.AddQueue_NoSound( UI_UNIT_ID.Dlg_RecruitConfirm, config );
    }

    public static void Open_RecruitConfirm (GameObject go, uint idxKind, CAvatarAbilityData rAvatarAbilityData, CItemBundle rItemBundle )
    {
        View_RecruitConfirm.Config_RadomAvatar config = new View_RecruitConfirm.Config_RadomAvatar();
        config.eOpenType       = View_RecruitConfirm.OPEN_DLG_TYPE.Random;
        config.idxKind         = idxKind;
        config.rAvatarData     = rAvatarAbilityData;
        config.rWingItem       = rItemBundle;
        config.recruitFacilityObject  = go;

        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_RecruitConfirm, config );
    }

    /// <summary>
    /// Looks up the avatar in the land's avatar inventory, then its actor text by kind index. A
    /// non-empty RevivalTalk is shown as a hero talk; an empty one gives a system message with the
    /// avatar's name.
    /// </summary>
    public static void OpenHeroTalk_Revival ( CSimulationIdentity idAvatar )
    {
        CClientAvatar rAvatar = null;
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        if (!rLand.AvatarInventory.LookupContent(idAvatar, ref rAvatar))
            CDebugRule.Error();

        CActorText rActorText = null;
        if (!UITableHelper.instance.ActorTextTable.LookupData(rAvatar.KindIndex, ref rActorText))
            CDebugRule.Error();

        if(false == string.IsNullOrEmpty(rActorText.RevivalTalk) )
        {
            View_HeroTalk.AvatarConfig config = new View_HeroTalk.AvatarConfig();
            config.rActor = rAvatar;
            config.eType = View_HeroTalk.Type.AvatarMission;
            config.message = rActorText.RevivalTalk;
            OpenHeroTalk( config );
        }
        else
            Mgr_SystemMessage.SM( 410300006, UIHelper.GetAvatarName(rAvatar) );
    }

    /// <summary>
    /// The talk text comes from the mission text's Description2 for idxMission, shown with the
    /// AvatarMission talk type.
    /// </summary>
    public static void OpenHeroTalk_AvatarMission ( CSimulationIdentity idAvatar, uint idxMission)
    {
        CClientAvatar rAvatar = null;
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        if (!rLand.AvatarInventory.LookupContent( idAvatar, ref rAvatar ))
            CDebugRule.Error();

        View_HeroTalk.AvatarConfig config = new View_HeroTalk.AvatarConfig();
        config.rActor = rAvatar;
        config.eType = View_HeroTalk.Type.AvatarMission;

        CMissionText rMissionText = null;
        if(!UITableHelper.instance.MissionTextTable.LookupData(idxMission, ref rMissionText))
            CDebugRule.Error( "MissionTextTable Error!! idxMission : " + idxMission );

        config.message = rMissionText.Description2;
        OpenHeroTalk( config );
    }

    public static void OpenTutorial (uint idxTutorial)
    {
        OpenTutorial(idxTutorial, false);
    }

    /// <summary>
    /// bLastPopup is set on the entry returned by the queue call. The one-argument overload passes
    /// false.
    /// </summary>
    public static void OpenTutorial ( uint idxTutorial, bool bLastPopup )
    {
        Mgr_EventBox.Config config =  Mgr_EventBox.AddQueue_NoSound( UI_UNIT_ID.Dlg_Tutorial, idxTutorial );
        config.bLastPopup = bLastPopup;
    }

    public static void OpenNoteBoxDlg ()
    {
        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_NoteBox );
    }

    public static void Open_RandomCardEffect ( CSimulationIdentity idHero )
    {
        Mgr_EventBox.AddQueue_NoSound( UI_UNIT_ID.Dlg_RecruitCardEffect, idHero );
    }

    /// <summary>
    /// The Keep effect opens at once, while the Pull effect below is queued and also carries the
    /// pulled item.
    /// </summary>
    public static void OpenEffect_DungeonBox_Keep(uint idxGacha)
    {
        Dlg_DungeonBoxEffect.Config config = new Dlg_DungeonBoxEffect.Config();
        config.EffectType = Dlg_DungeonBoxEffect.EFFECT_TYPE.Keep;
        config.idxGacha = idxGacha;
        DlgMgr.instance.OpenUnit(UI_UNIT_ID.Dlg_DungeonBoxEffect, config);
    }

    public static void OpenEffect_DungeonBox_Pull(uint idxGacha, CItemBundle rItem)
    {
        Dlg_DungeonBoxEffect.Config config = new Dlg_DungeonBoxEffect.Config();
        config.EffectType = Dlg_DungeonBoxEffect.EFFECT_TYPE.Pull;
        config.idxGacha = idxGacha;
        config.rItem = rItem;
        Mgr_EventBox.AddQueue_NoSound(UI_UNIT_ID.Dlg_DungeonBoxEffect, config);
    }

    /// <summary>
    /// The gacha box and the wing roulette both open Dlg_RandomBoxEffect, each with its own config
    /// type; the wing version fixes the roulette type to Wing_Roulette.
    /// </summary>
    public static void OpenEffect_RandomBox ( Dlg_RandomBoxEffect.Type eRoulettType, uint idxGacha, CItemBundle rItem)
    {
        Dlg_RandomBoxEffect.Config_Gacha config = new Dlg_RandomBoxEffect.Config_Gacha();
        config.eRoulettType = eRoulettType;
        config.idxGacha = idxGacha;
        config.itemBundle = rItem;
        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_RandomBoxEffect, config );
    }

    public static void OpenEffect_WingRoulette( CClientItem rItem, bool bPremium)
    {
        Dlg_RandomBoxEffect.Config_Wing config = new Dlg_RandomBoxEffect.Config_Wing();
        config.eRoulettType = Dlg_RandomBoxEffect.Type.Wing_Roulette;
        config.rItem = rItem;
        config.bPremium = bPremium;
        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_RandomBoxEffect, config );
    }

    public static void Open_DungeonStageClear ( CSimulationIdentity rAvatarIdentity, CSimulationIdentity rAreaIdentity)
    {
        // Called first, ahead of opening the clear popup.
        Mgr_EventBox.EscapeEventBox();

        Dlg_Popup_DungeonAreaClear.ConfigData config = new Dlg_Popup_DungeonAreaClear.ConfigData();
        config.rAreaIdentity = rAreaIdentity;
        config.rAvatarIdentity = rAvatarIdentity;
        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_Popup_DungeonClear, config );
    }

    /// <summary>
    /// In test mode it opens an empty status bar. Otherwise the object needs a GameActor whose
    /// SimulActor is a CClientAvatar. Nothing happens for a dead avatar or when there is no hero.
    /// For the player's own hero it only sends an ability request, and for any other avatar it
    /// opens the bar unless the current area is an arena.
    /// </summary>
    public static void OpenActorStatusbar ( GameObject rActorObj)
    {
        if (NGUI_Main.IsTest)
        {
            OpenActorStatusbar( null, null, null );
            return;
        }

        GameActor actor = rActorObj.GetComponent<GameActor>();
        CDebugRule.Assert( string.Empty, null != actor );

        CClientAvatar rAvatar = actor.SimulActor as CClientAvatar;
        CDebugRule.Assert( string.Empty, null != rAvatar );

        if (CONDITION_TYPE.CONDITION_DEATH == rAvatar.ConditionType)
            return;

        CClientAvatar rHero = CClientSimulationComponent.Instance.Hero;
        if (null == rHero)
            return;

        if (rHero.Self.IsSame(rAvatar.Self))
        {
            // The flag is set right after the send, so later taps on the player's own hero return
            // here for as long as it stays set.
            if (UISavedValue.IsSended_AvatarAbility)
                return;

            CClientSimulationComponent.Instance.SendAvatarAbility( rAvatar.Self );
            UISavedValue.IsSended_AvatarAbility = true;
        }
        else
        {
            CClientArea rArea = CClientSimulationComponent.Instance.Area;
            if (AREA_SORT_TYPE.RST_ARENA == rArea.SortType)
                return;

            OpenActorStatusbar(rAvatar, null, null);
        }
    }

    /// <summary>
    /// Any argument may be null: the test path passes all three as null, and the other-avatar path
    /// passes null for both proxies.
    /// </summary>
    public static void OpenActorStatusbar ( CClientAvatar rAvatar, CAbilityProxy rAbilityProxy, CSpeedProxy rSpeedProxy )
    {
        View_ActorStatusBar.Config config = new View_ActorStatusBar.Config();
        config.rAvatar = rAvatar;
        config.rAbilityProxy = rAbilityProxy;
        config.rSpeedProxy = rSpeedProxy;

        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_ActorStatusBar, config );
    }

    /// <summary>
    /// Queued with a beep sound rather than opened at once.
    /// </summary>
    public static void OpenMB_ExitGame ()
    {        
        View_MB_ExitGameSimple.Config_Simple config = new View_MB_ExitGameSimple.Config_Simple();
        Mgr_EventBox.AddQueue_Sound( UI_UNIT_ID.Dlg_MessageBox, config, "Sound/FX/UI/Beep" );
    }

    /// <summary>
    /// Reads the static notice data for the current language. A non-empty title URL always goes to
    /// the web view; in the editor it is also opened through GameMain.OpenURL.
    /// </summary>
    public static void CheckOpenStartWebView ()
    {
        if (null != NGUI_Main.s_NoticeData)
        {
            string url = NGUI_Main.s_NoticeData.GetTitleURL(UIHelper.GetLanguage());

            if (false == string.IsNullOrEmpty( url ))
                LinkEventWebPage( url );

            if (Application.isEditor && false == string.IsNullOrEmpty(url))
                GameMain.This.OpenURL( url );
        }
    }

    /// <summary>
    /// Returns null when no notice data is loaded; otherwise it returns the notice URL for the
    /// current language.
    /// </summary>
    public static string GetNoticeWebviewURL ()
    {
        if (null != NGUI_Main.s_NoticeData)
            return NGUI_Main.s_NoticeData.GetNoticeURL( UIHelper.GetLanguage() );

        return null;
    }

    /// <summary>
    /// Returns false when no notice data is loaded.
    /// </summary>
    public static bool IsNoticeNew ()
    {
        if (null != NGUI_Main.s_NoticeData)
            return NGUI_Main.s_NoticeData.GetNoticeNew( UIHelper.GetLanguage() );

        return false;
    }

    /// <summary>
    /// A null unit is ignored. The sign board label is the unit name looked up by the unit's item
    /// index.
    /// </summary>
    public static void OpenUnitSignBoard ( CClientUnit rUnit, GameObject go )
    {
        if (null != rUnit)
            Mgr_SignBoard.This.CreateUnitSignBoard( rUnit, go, UITableHelper.instance.GetUnitName( rUnit.ItemIndex ) );
    }

    public static void ClearUnitSignBoard ()
    {
        Mgr_SignBoard.This.ClearAll();
    }

    /// <summary>
    /// Does nothing when FigureIndex is 0. Otherwise isPlayer picks between the hero talk and the
    /// friend talk for the actor's kind index.
    /// </summary>
    public static void OpenActorTalk ( CClientActor rActor, bool isPlayer)
    {
        if (0 != rActor.FigureIndex)
        {
            if (isPlayer)
                Mgr_ChatCard.instance.CreateChatChard_Actor( rActor.Self, UIHelper.GetHeroTalk( rActor.KindIndex ) );
            else
                Mgr_ChatCard.instance.CreateChatChard_Actor( rActor.Self, UIHelper.GetFriendTalk( rActor.KindIndex ) );
        }
    }

    public static void OpenFriendCall ( DelayPacketData_OnFriendCall rData )
    {
        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_Dungeon_FriendCallButton, rData );
    }

    public static void OpenPopup_FreindInviteMission ( CSimulationIdentity idMission)
    {
        Dlg_Popup.Config config = new Dlg_Popup.Config();
        config.PopupType = Dlg_Popup.Popup_Type.FriendInviteMission;
        config.UserData = idMission;
        config.bClearWhenClose = false;

        Mgr_EventBox.AddQueue_NoSound( UI_UNIT_ID.Dlg_Popup, config );

    }

    /// <summary>
    /// The forge, enchant and wing effects share the UIEffect_Forge type and differ only in
    /// eUnitID, which names the dialog the effect belongs to. The effect view config is nested in
    /// the Dlg_UIEffect config's UserData.
    /// </summary>
    public static void OpenEffect_ItemForge (CSimulationIdentity idTarget, bool bSuccess)
    {
        View_Effect_Forge.Config config = new View_Effect_Forge.Config();
        config.bSuccess     = bSuccess;
        config.eUnitID      = UI_UNIT_ID.Dlg_Forge;
        config.idTargetItem = idTarget;

        Dlg_UIEffect.Config configEffect = new Dlg_UIEffect.Config();
        configEffect.EffectType = Dlg_UIEffect.Effect_Type.UIEffect_Forge;
        configEffect.UserData   = config;
        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_Effect, configEffect );
    }

    public static void OpenEffect_ItemEnchant ( CSimulationIdentity idTarget, bool bSuccess )
    {
        View_Effect_Forge.Config config = new View_Effect_Forge.Config();
        config.bSuccess = bSuccess;
        config.eUnitID = UI_UNIT_ID.Dlg_EnchantUI;
        config.idTargetItem = idTarget;

        Dlg_UIEffect.Config configEffect = new Dlg_UIEffect.Config();
        configEffect.EffectType = Dlg_UIEffect.Effect_Type.UIEffect_Forge;
        configEffect.UserData = config;
        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_Effect, configEffect );
    }

    public static void OpenEffect_WingUpgrade ( CSimulationIdentity idTarget, bool bSuccess )
    {
        View_Effect_Forge.Config config = new View_Effect_Forge.Config();
        config.bSuccess = bSuccess;
        config.eUnitID = UI_UNIT_ID.Dlg_NewWingUI;
        config.idTargetItem = idTarget;

        Dlg_UIEffect.Config configEffect = new Dlg_UIEffect.Config();
        configEffect.EffectType = Dlg_UIEffect.Effect_Type.UIEffect_Forge;
        configEffect.UserData = config;
        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_Effect, configEffect );
    }

    /// <summary>
    /// The popup carries a target object, a function name and a sale bundle through to the cash
    /// event view.
    /// </summary>
    public static void OpenPopup_ProductEvent ( string strProduct, GameObject eventObject, string eventFunction, CSaleBundle rSaleBundle)
    {
        Dlg_Popup.Config config = new Dlg_Popup.Config();
        config.PopupType = Dlg_Popup.Popup_Type.ProductEvent;
        config.bClearWhenClose = false;

        View_Popup_Cash_Event.Config data = new View_Popup_Cash_Event.Config();
        data.strProduct = strProduct;
        data.eventObject = eventObject;
        data.eventFunction = eventFunction;
        data.UserData = rSaleBundle;

        config.UserData = data;

        Mgr_EventBox.AddQueue_NoSound( UI_UNIT_ID.Dlg_Popup, config );
    }

    public static void OpenPopup_DungeonInviteMessage ( bool isInvitePopup, CSimulationIdentity idFriend )
    {
        Dlg_Popup.Config config = new Dlg_Popup.Config();
        config.PopupType = Dlg_Popup.Popup_Type.DungeonInviteMessage;
        config.bClearWhenClose = false;

        View_Popup_InviteMessage.Config inviteData = new View_Popup_InviteMessage.Config();
        inviteData.idFriend = idFriend;
        inviteData.isInvite = isInvitePopup;

        config.UserData = inviteData;

        Mgr_EventBox.AddQueue_NoSound( UI_UNIT_ID.Dlg_Popup, config );
    }

    public static void Open_WorldMap ()
    {
        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_WorldMap, null );
    }

    public static void Open_WingUI ()
    {
        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_NewWingUI, null );
    }

    /// <summary>
    /// The buttons' callbacks are given as method-name strings on Mgr_CallBack's object: the right
    /// button runs the normal return and the left one cancels.
    /// </summary>
    public static void OpenMB_ReturnTown ()
    {
        View_MB_TwoButton.Config config = new View_MB_TwoButton.Config();
        config.message = UIHelper.STR(410040006);
        config.Event_Target = Mgr_CallBack.This.gameObject;
        config.Event_FunctionName_Right = "Callback_ReturnTown_Normal";
        config.Event_FunctionName_Left = "Callback_ReturnTown_Cancel";
        config.strButtonTitle_Left = UIHelper.STR(510000009);
        config.strButtonTitle_Right = UIHelper.STR(510000008);
        MessageBoxMgr.MB_TwoButton( config );
    }

    /// <summary>
    /// The three-button version adds a world map return, is queued with a sound, and marks its
    /// queue entry as the last popup.
    /// </summary>
    public static void OpenMB_ReturnTown_WorldMap()
    {
        View_MB_ThreeButton.Config viewConfig = new View_MB_ThreeButton.Config();
        viewConfig.message = UIHelper.STR(410040006);
        viewConfig.Event_Target = Mgr_CallBack.This.gameObject;
        viewConfig.Event_FunctionName1 = "Callback_ReturnTown_Normal";
        viewConfig.Event_FunctionName2 = "Callback_ReturnTown_Worldmap";
        viewConfig.Event_FunctionName3 = "Callback_ReturnTown_Cancel";
        viewConfig.strButtonTitle1 = UIHelper.STR(410040021);
        viewConfig.strButtonTitle2 = UIHelper.STR(410040022);
        viewConfig.strButtonTitle3 = UIHelper.STR(410040023);
        
        Mgr_EventBox.Config config = Mgr_EventBox.AddQueue_Sound( UI_UNIT_ID.Dlg_MessageBox, viewConfig, "Sound/FX/UI/Normal_PopUp" );
        config.bLastPopup = true;
    }

    public static void Open_EnchantUI ( CClientItem rItem)
    {
        View_EnchantUI.Config config = new View_EnchantUI.Config();
        // With a null item the config is left without a target, so no item is preselected.
        if (null != rItem)
            config.idTarget = rItem.Self;
        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_EnchantUI, config );
    }

    public static void OpenMB_EnchantSuccess(CClientItem rItem, GameObject eventObject, string functionName)
    {
        View_MB_EnchantSuccess.Config config = new View_MB_EnchantSuccess.Config();
        config.UserData = rItem;
        config.Event_Target = eventObject;
        config.Event_ButtonFunctionName = functionName;        
        Mgr_EventBox.AddQueue_Sound( UI_UNIT_ID.Dlg_MessageBox, config, "Sound/FX/UI/Alerts" );
    }

    public static void OpenMB_ItemInfo(CItemBundle rItem, GameObject eventObject, string functionName)
    {
        View_MB_ItemInfo.Config config = new View_MB_ItemInfo.Config();
        config.UserData = rItem;
        config.Event_Target = eventObject;
        config.Event_ButtonFunctionName = functionName;        
        Mgr_EventBox.AddQueue_Sound(UI_UNIT_ID.Dlg_MessageBox, config, "Sound/FX/UI/Alerts");
    }

    /// <summary>
    /// Uses the same empty-inventory gate as OpenDlg_WithHero, also bypassed when NGUI_Main.IsTest
    /// is true. With bEquip set, it selects tab 2 through the shared tab index before opening.
    /// </summary>
    public static void OpenHeroUI ( bool bEquip)
    {
        if (false == NGUI_Main.IsTest && CClientSimulationComponent.Instance.Land.AvatarInventory.IsEmptyContent())
        {
            MessageBoxMgr.MB_Shortcut( 410010003, SHORT_CUT_TYPE.OPEN_MENU, UI_UNIT_ID.Dlg_HeroSelect );
            return;
        }

        if (bEquip)
        {
            UIHelper.ShortcutData_TabIndex = 2;
        }

        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_NewHeroUI );
    }

    public static void OpenPopup_Localize ()
    {
        Dlg_Popup.Config config = new Dlg_Popup.Config();
        config.PopupType = Dlg_Popup.Popup_Type.Localize;
        config.bClearWhenClose = false;

        Mgr_EventBox.AddQueue_NoSound( UI_UNIT_ID.Dlg_Popup, config );
    }

    /// <summary>
    /// Only the right button has a callback name. The left button gets a title but no function.
    /// </summary>
    public static void OpenMB_Guest ()
    {
        View_MB_TwoButton.Config config = new View_MB_TwoButton.Config();
        config.message = UIHelper.STR(410100001);
        config.Event_Target = Mgr_CallBack.This.gameObject;
        config.Event_FunctionName_Right = "Callback_GuestChange";
        config.strButtonTitle_Left = UIHelper.STR(510000009);
        config.strButtonTitle_Right = UIHelper.STR(510000008);
        MessageBoxMgr.MB_TwoButton( config );
    }

    public static void OpenFriendInvite ()
    {
        // The shared tab index is set before opening, so the friend dialog opens on tab 2.
        UIHelper.ShortcutData_TabIndex = 2;
        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_New_Friend, null );
    }

    /// <summary>
    /// Achievements are shown only when the control's static instance exists.
    /// </summary>
    public static void OpenGameCenter()
    {
        if (null != GameCenterControl.This)
        {
            GameCenterControl.This.ShowAchievements();
        }
    }

    public static void OpenUI_House()
    {
        // Goes through the shared shortcut click handler with the house role instead of opening
        // Dlg_House directly.
        UIHelper.OnClick_Shotcut( SHORT_CUT_TYPE.CLICK_UNIT_ROLE_TYPE, UNIT_ROLE_TYPE.URT_HOUSE, null );
    }

    /// <summary>
    /// The user string passed in becomes the popup's UserData.
    /// </summary>
    public static void OpenPopup_GuestToHub ( string strUser )
    {
        Dlg_Popup.Config config = new Dlg_Popup.Config();
        config.PopupType = Dlg_Popup.Popup_Type.GuestToHub;
        config.bClearWhenClose = false;
        config.UserData = strUser;

        Mgr_EventBox.AddQueue_NoSound( UI_UNIT_ID.Dlg_Popup, config );
    }

    public static  void OpenArenaRank ()
    {
        DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_ArenaRank );        
    }
}
