/*
 * Holds the game's UI callback handlers as a Unity singleton, published in the static This during
 * Awake, so callers must run after this object has awoken. Each handler checks local client state
 * (hero condition, gems, gold, items, energy, open views) and then either sends a request through
 * CClientSimulationComponent or shows a MessageBoxMgr dialog explaining why it cannot. Dungeon
 * entry funnels every variant through DoGotoArea, which validates with CanEnterArea before handing
 * off to the town page. It also caches the Facebook friend list for lookup, and drives guest
 * account binding through the hub script.
 */
using System.Collections.Generic;
using UnityEngine;
using ION;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class Mgr_CallBack : MonoBehaviour
{
    public struct CallBackData_EnterDungeon
    {
        public uint idxDungeon;
        public uint idxArea;
        public CSimulationIdentity idTargetHero;
        public bool isSecret;
        public bool isField;
    }

    public static Mgr_CallBack This;

    public List<DRATADEXHub2Script.cFacebookFriend> FacebookFriends = new List<DRATADEXHub2Script.cFacebookFriend>();

    /// <summary>
    /// Both shortcuts read the component singletons on every access rather than caching them, so
    /// they follow whatever instance is current.
    /// </summary>
    protected CClientShareComponent ShareComponent { get { return CClientShareComponent.Instance; } }
    protected CClientSimulationComponent SimulationComponent { get { return CClientSimulationComponent.Instance; } }

    void Awake()
    {
        This = this;
    }

    /// <summary>
    /// Sends one mission-acceleration request, guarded by UISavedValue.IsSended_MissionComplete so
    /// repeated taps cannot send a second request.
    /// </summary>
    public void CB_MissionAccelerate(CSimulationIdentity idMission)
    {
        if (UISavedValue.IsSended_MissionComplete)
            return;

        CClientLand Land = SimulationComponent.Land;
        CClientMission Mission = null;
        // An unknown mission id returns silently, while a missing table or table row is reported
        // through CDebugRule.Error.
        if (false == Land.MissionInventory.LookupContent<CClientMission>(idMission, out Mission))
        { return; }

        CMissionDataTable MissionTable = null;
        if (ShareComponent.LookupTable<CMissionDataTable>(TABLE_TYPE.MISSION_DATA, ref MissionTable))
        {
            CMissionData data = null;
            if (false == MissionTable.LookupData(Mission.MissionIndex, ref data))
            {
                CDebugRule.Error();
                return;
            }

            if (Land.Money.IsEnoughGem(data.Gem))
            {
                if (false == SimulationComponent.SendMissionAccelerate(idMission))
                    CDebugRule.Error();
                // The flag is set even when SendMissionAccelerate returns false, so a failed send
                // still blocks further attempts.
                UISavedValue.IsSended_MissionComplete = true;
            }
            else
            {
                MessageBoxMgr.MB_NoEnoughGem(410010008, View_MB_Shortcut.CALL_TYPE.MissionClear);
            }
        }
        else
        {
            CDebugRule.Error();
        }
    }

	/// <summary>
	/// Revival applies only to a hero in CONDITION_DEATH; PriceRevival writes the gem cost into
	/// needGem, and that same amount is passed to the revival request.
	/// </summary>
	void CB_Revival()
    {
        CClientAvatar hero = SimulationComponent.Hero;

        if (hero != null && hero.ConditionType == CONDITION_TYPE.CONDITION_DEATH)
        {
            int needGem = 0;
            hero.PriceRevival(ref needGem);

            CClientLand Land = SimulationComponent.Land;

            if (Land.Money.IsEnoughGem(needGem))
            {
                SimulationComponent.SendAvatarRevival(hero.Self, needGem, 0);
            }
            else
            {
                MessageBoxMgr.MB_NoEnoughGem(View_MB_Shortcut.CALL_TYPE.Revival);
            }
        }
    }

    void CB_ReturnToTown()
    {
        // The cast is asserted rather than null-checked, so this handler expects to be called only
        // while a dungeon page is active.
        NGUI_PageController_Dungeon Controller = NGUI_Main.Instance.PageController as NGUI_PageController_Dungeon;
        CDebugRule.Assert(string.Empty, Controller);
        Controller.DoReturnToTown();
    }

    void CB_ReturnToTown_Cancel()
    {
        UIHelper.CheckEnergyInDungeon();
    }

    /// <summary>
    /// The four entry callbacks differ only in the secret flag: Dungeon_OK and Field_OK pass false,
    /// Dungeon_Cancel passes true, and DungeonField_OK passes data.isSecret through.
    /// </summary>
    void Callback_GotoDungeon_OK(CallBackData_EnterDungeon data)
    {
        DoGotoArea(data.idTargetHero, data.idxDungeon, data.idxArea, false);
    }

    void Callback_GotoDungeon_Cancel(CallBackData_EnterDungeon data)
    {
        DoGotoArea(data.idTargetHero, data.idxDungeon, data.idxArea, true);
    }

    void Callback_GotoField_OK(CallBackData_EnterDungeon data)
    {
        DoGotoArea(data.idTargetHero, data.idxDungeon, data.idxArea, false);
    }

    void Callback_GotoDungeonField_OK(CallBackData_EnterDungeon data)
    {
        DoGotoArea(data.idTargetHero, data.idxDungeon, data.idxArea, data.isSecret);
    }

    /// <summary>
    /// Returns true only when CanEnterArea passes and the town page has been asked to start the
    /// dungeon.
    /// </summary>
    public bool DoGotoArea(CSimulationIdentity idHero, uint idxDungeon, uint idxArea, bool bSecret)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, string.Format("idxDungeon : {0}  idxArea : {1}  isSecret : {2}", idxDungeon, idxArea, bSecret));
        // The indices are stored before validation, so they stay in UISavedValue even when entry
        // is refused.
        UISavedValue.DungeonIndex = idxDungeon;
        UISavedValue.DungeonAreaIndex = idxArea;

        if (CanEnterArea(idHero, idxArea))
        {
            ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/FX/UI/Join_Field");
            GUIController_TownPage.This.DoGotoDungeon(idxArea, idHero, bSecret);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Checks run in a fixed order: gems, gold, required item, energy, energy left after paying,
    /// then hero behaviour. The first failure shows its own dialog and returns false. A test build,
    /// a null hero id, area index 0 or a hero not in the avatar inventory all return false without
    /// a dialog.
    /// </summary>
    private bool CanEnterArea(CSimulationIdentity idTarget, uint idxArea)
    {
        if (NGUI_Main.IsTest)
            return false;

        if (null == idTarget || idxArea == 0)
            return false;

        CClientLand land = SimulationComponent.Land;
        CDebugRule.Assert(string.Empty, land != null);

        CClientAvatar avatar = null;
        if (land.AvatarInventory.LookupContent<CClientAvatar>(idTarget, out avatar))
        {
            // Entry is refused when UIHelper.IsCantWork_Avatar returns false for this avatar.
            if (false == UIHelper.IsCantWork_Avatar(avatar, true, true))
                return false;

            AREA_SORT_TYPE sortType = AREA_SORT_TYPE.RST_UNKNOWN;
            int needEnergy = 0;
            int needText = 0;
            int needGEM = 0;
            CItemBundle needItem = null;

            // The area's costs come from the UI table; an area without an entry counts as an error
            // and refuses entry.
            if (!UITableHelper.instance.LookupEnergyForGotoArea(idxArea, ref sortType, ref needEnergy, ref needText, ref needGEM, ref needItem))
                return CDebugRule.ErrorReturn<bool>(false);

            if (!land.Money.IsEnoughGem(needGEM))
            {
                MessageBoxMgr.MB_NoEnoughGold(View_MB_Shortcut.CALL_TYPE.EnterFiled);
                return false;
            }

            if (!land.Money.IsEnoughGold(needText))
            {
                MessageBoxMgr.MB_NoEnoughGold(View_MB_Shortcut.CALL_TYPE.EnterFiled);
                return false;
            }
            
            // An item bundle with ItemIndex 0 means no item is required.
            if (null != needItem && 0 != needItem.ItemIndex)
            {
                if (false == land.ItemInventory.IsEnoughItem(needItem))
                {
                    MessageBoxMgr.MB_Error(UIHelper.STR(100039, UITableHelper.instance.GetItemName(needItem)));
                    return false;
                }
            }

            if (!land.Ep.IsEnoughPoint(needEnergy))
            {
                MessageBoxMgr.MB_NoEnoughEnergy(View_MB_Shortcut.CALL_TYPE.EnterFiled);
                return false;
            }
            else
            {
                // Entry is also refused when paying would leave exactly zero energy; for example,
                // Current 10 and needEnergy 10 is refused, while needEnergy 9 leaves 1 and passes.
                if (land.Ep.Current - needEnergy == 0)
                {
                    MessageBoxMgr.MB_NoEnoughEnergy(UIHelper.STR(410010033), View_MB_Shortcut.CALL_TYPE.EnterFiled);
                    return false;
                }

                // The hero must be in BEHAVIOR_WANDER, so a hero busy with another behaviour
                // cannot be sent.
                if (BEHAVIOR_TYPE.BEHAVIOR_WANDER != avatar.BehaviorType)
                {
                    MessageBoxMgr.MB_Error(703);
                    return false;
                }

                return true;
            }
        }

        return false;
    }

    void Callback_ReturnTown_Normal()
    {
        // Unlike CB_ReturnToTown, this handler and the Worldmap variant do nothing when the
        // current page is not a dungeon page.
        NGUI_PageController_Dungeon Controller = NGUI_Main.Instance.PageController as NGUI_PageController_Dungeon;

        if (null != Controller)
        {
            Controller.DoReturnToTown();
        }
    }

    void Callback_ReturnTown_Worldmap()
    {
        NGUI_PageController_Dungeon Controller = NGUI_Main.Instance.PageController as NGUI_PageController_Dungeon;

        if (null != Controller)
        {
            Controller.DoReturnToTown(false);
        }
    }

    void Callback_ReturnTown_Cancel()
    {
        UIOpenHelper.VisibleDungeonMainMenuBar(true);
    }

    void CallBack_ChangeLanguage(LOCALIZATION_TYPE eTargetType)
    {
        CClientOption.Instance.LocalizationType = eTargetType;
        UILocalizeMgr.This.ReloadTable();
    }

    void Callback_GuestChange()
    {
        UIOpenHelper.OpenGuestToHubID();
    }

    /// <summary>
    /// Replaces the cached friend list; a null list leaves it empty. It then rebuilds the invite
    /// view only if that view is shown, and clears the sent flag so the list can be requested
    /// again.
    /// </summary>
    public void Callback_FacebookFriend(List<DRATADEXHub2Script.cFacebookFriend> list)
    {
        FacebookFriends.Clear();

        if (null != list)
            FacebookFriends.AddRange(list);

        // 페이스북 계정 친구를 불러왔으면 view에 뿌려주자.
        MyUIUnitBase unit = null;
        if (DlgMgr.instance.LookupView(UI_UNIT_ID.Dlg_New_Friend, UI_UNIT_ID.View_New_FriendInvite, ref unit))
        {
            CDebugRule.Assert("Callback_FacebookFriend()", unit != null);

            View_New_Friend_Invite view = unit as View_New_Friend_Invite;

            if (null != view && view.IsShow)
            {
                view.ResetFriendList();
            }
        }
        
        UISavedValue.IsSended_FacebookFriendList = false;
    }

    public bool LookupFriend(string strUser, out DRATADEXHub2Script.cFacebookFriend rFriend)
    {
        // Returns the first friend whose Facebook UID equals strUser, or null when none matches,
        // which also makes the method return false.
        rFriend = FacebookFriends.Find(delegate(DRATADEXHub2Script.cFacebookFriend frd) {
            return (frd.m_strFaceBookUID == strUser);
        });

        return rFriend != null;
    }

    public void Callback_AccountBind_UseGuest(string strUser)
    {
        UI_SendAccountBind(strUser);
    }

    /// <summary>
    /// Starts the guest bind on the hub script when it exists, records the target user, and then
    /// logs out whether or not the hub script was found.
    /// </summary>
    public void Callback_AccountBind_UseHub(string strUser)
    {
        if (DRATADEXHub2Script.This != null)
        {
            DRATADEXHub2Script.This.Request_BindGuest();
            DRATADEXHub2Script.This.SetBindUser(strUser);
        }

        NGUI_Main.Instance.PageController.LogOut();
    }

    public void Callback_AccountBind_Cancel(string strUser)
    {
        if (DRATADEXHub2Script.This != null)
        {
            DRATADEXHub2Script.This.Cancel_BindGuest();
        }
    }

    /// <summary>
    /// The bind request carries the locally stored nickname, and the loading image stays up until a
    /// response handler elsewhere removes it.
    /// </summary>
    public void UI_SendAccountBind(string strUser)
    {
        if (DRATADEXHub2Script.This != null)
        {
            DRATADEXHub2Script.This.Request_BindGuest();
        }

        SimulationComponent.SendAccountBind(strUser, CClientOption.Instance.Nickname);
        NGUI_Main.Instance.ShowLoadingImage_Simple();
    }
}
