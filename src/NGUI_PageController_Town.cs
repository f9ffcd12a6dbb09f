/*
 * Drives the town page of the UI, translating simulation events and player clicks into dialogs,
 * popups, effects, messages and analytics events. Start subscribes a set of handlers to static
 * SimulationComponent events, and OnDisconnect removes the same set; test mode skips both.
 * OnConnect and OnElpisLoadEnd run the arrival sequence: they reset per-session flags, show
 * notices and daily bonuses on a fresh login, and check tutorials. Shared state lives mostly in
 * static UISavedValue and ClientOption flags, which handlers set, read once and clear. Facility
 * and actor clicks route through the popup-menu manager before falling back to status bars or
 * dialogs.
 */
using UnityEngine;
using System.Collections.Generic;
using ION.Simulation;
using ION.Share;
using ION.Rule;

public class NGUI_PageController_Town : NGUI_PageControllerBase
{

    //====================

    public static NGUI_PageController_Town This
    {
        get
        {
            // Returns the active page controller only when the main UI is live and the current
            // page reports itself as the town; in every other case it returns null, so callers
            // must check for null before using it.
            if ((NGUI_Main.IsLive) && NGUI_Main.Instance.PageController.IsTown())
            {
                return NGUI_Main.Instance.PageController as NGUI_PageController_Town;
            }

            return null;
        }
    }


    /// <summary>
    /// Set by HideAll and cleared by ShowAll, so other code can tell whether the town dialogs were
    /// hidden on purpose.
    /// </summary>
    public bool IsHideAll
    {
        get;
        set;
    }
    
    //====================
    
    // Awake
    protected override void Awake()
    {
        ION.Rule.CDebugRule.Log(LOG_TYPE.DEBUG, "=========== NGUI_PageController_Town::Awake() ==========");

        base.Awake();

        // Starts every instance in the shown state, whatever a serialized value may hold.
        IsHideAll = false;
    }

    // Start
    protected override void Start()
    {
        base.Start();

        // Test mode runs without a simulation, so no handlers are attached; OnDisconnect checks
        // the same flag so the add and remove lists stay paired.
        if (false == NGUI_Main.IsTest)
        {
            // These events are reached through the class name, so they are static and outlive this
            // object; each one added here is removed in OnDisconnect, and the two lists must be
            // kept in step when a handler is added or dropped.
            SimulationComponent.OnLandReward += OnLandReward;
            SimulationComponent.OnMissionLoad += OnMissionLoad;
            SimulationComponent.OnNotePost += OnNotePost;
            SimulationComponent.OnFriendPost += OnFriendPost;
            SimulationComponent.OnItemSwitch += OnItemSwitch;
            SimulationComponent.OnNoteMoney += OnNoteMoney;
            SimulationComponent.OnWorkForge += OnWorkForge;
            SimulationComponent.OnAvatarRevival += OnAvatarRevival;
            SimulationComponent.OnItemUnseal += OnItemUnseal;
            SimulationComponent.OnItemUnseal_Energy += OnItemUnseal_Energy;
            SimulationComponent.OnItemUnseal_Money += OnItemUnseal_Money;
            SimulationComponent.OnWorkUpgrade += OnWorkUpgrade;
            SimulationComponent.OnWorkExtract += OnWorkExtract;
            SimulationComponent.OnWorkGift += OnWorkGift;
            SimulationComponent.OnFriendProfile += OnFriendProfile;
            SimulationComponent.OnAccountChange += OnAccountChange;
            SimulationComponent.OnAccountBind += OnAccountBind;
        }

        // This is a static flag shared by every page controller, so the town page turning it off
        // affects the base class for all pages.
        NGUI_PageControllerBase.IsShowMessage = false;
    }

    protected override bool IsCanConnect()
    {
        // The town only connects once both the base conditions hold and every UI table is loaded,
        // because handlers such as OnLandReward and OnWorkGift read names and rows from those
        // tables.
        return (base.IsCanConnect() && UITableHelper.instance.IsAllReadyTable);
    }

    // OnDisconnect
    public override void OnDisconnect()
    {
        base.OnDisconnect();

        // The town GUI and the notice rotation are stopped before the event handlers are removed;
        // OnConnect restarts both in the opposite order.
        GUIController_TownPage.This.OnDisconnect();
        Mgr_NoticeMessage.instance.AutoEnd();


        if (false == NGUI_Main.IsTest)
        {
            SimulationComponent.OnLandReward -= OnLandReward;
            SimulationComponent.OnMissionLoad -= OnMissionLoad;
            SimulationComponent.OnNotePost -= OnNotePost;
            SimulationComponent.OnFriendPost -= OnFriendPost;
            SimulationComponent.OnItemSwitch -= OnItemSwitch;
            SimulationComponent.OnNoteMoney -= OnNoteMoney;
            SimulationComponent.OnWorkForge -= OnWorkForge;
            SimulationComponent.OnAvatarRevival -= OnAvatarRevival;
            SimulationComponent.OnItemUnseal -= OnItemUnseal;
            SimulationComponent.OnItemUnseal_Energy -= OnItemUnseal_Energy;
            SimulationComponent.OnItemUnseal_Money -= OnItemUnseal_Money;
            SimulationComponent.OnWorkUpgrade -= OnWorkUpgrade;
            SimulationComponent.OnWorkExtract -= OnWorkExtract;
            SimulationComponent.OnWorkGift -= OnWorkGift;
            SimulationComponent.OnFriendProfile -= OnFriendProfile;
            SimulationComponent.OnAccountChange -= OnAccountChange;
            SimulationComponent.OnAccountBind -= OnAccountBind;
        }
    }


    // OnConnect
    protected override void OnConnect()
    {
        base.OnConnect();
        // Sent-work records from an earlier session are dropped so OnClick_Facility does not treat
        // a facility as still waiting on a reply.
        CSendedWorkListMgr.ClearAll();

        if (false == NGUI_Main.IsTest)
        {
            // The new-account flag is copied for mission code before being cleared, so it is seen
            // as true for exactly one connect; later connects copy false.
            UISavedValue.IsNewAccountForMission = ClientOption.IsNewAccount;
            if (ClientOption.IsNewAccount)
            {
                ClientOption.IsNewAccount = false;
            }
        }

        GUIController_TownPage.This.OnConnect();
        Mgr_NoticeMessage.instance.AutoStart();
    }

    // OnLandReward
    public bool OnLandReward(uint idxDaily)
    {
        // Fails with a logged error and returns false when either the daily reward table or the
        // row for idxDaily cannot be found; no message is queued in that case.
        CDailyRewardTable cTable = null;
        if (false == ShareComponent.LookupTable<CDailyRewardTable>(TABLE_TYPE.DAILY_REWARD, ref cTable))
        {
            CDebugRule.Error(TABLE_TYPE.DAILY_REWARD.ToString());
            return false;
        }

        CDailyReward cData = null;
        if (false == cTable.LookupData(idxDaily, ref cData))
        {
            CDebugRule.Error("DailyTable errer idxDaily : " + idxDaily);
            return false;
        }

        // Each part of the reward queues its own system message, so a row with an item, gold and
        // gems queues three messages in that order, and parts with zero or no value queue nothing.
        if (null != cData.ItemBundle)
        {
            Mgr_SystemMessage.AddQueue(UIHelper.STR(100036u, UITableHelper.instance.GetItemName(cData.ItemBundle), cData.ItemBundle.Number));
        }

        if (0 < cData.Gold)
        {
            Mgr_SystemMessage.AddQueue(UIHelper.STR(100028u, cData.Gold));
        }

        if (0 < cData.Gem)
        {
            Mgr_SystemMessage.AddQueue(UIHelper.STR(100042u, cData.Gem));
            // Get_Gem
            GameMain.This.SendFlurry(C2SFlurryScript.Event_ID.Game_Get_Gem_New.ToString(), C2SFlurryScript.ParamName.Position.ToString(), C2SFlurryScript.ParamValue.Reward_Daily.ToString());
            // The gem grant is reported as two separate analytics events, one carrying the source
            // position and one carrying the count; a reward of 50 gems sends Count "50".
            GameMain.This.SendFlurry(C2SFlurryScript.Event_ID.Game_Get_Gem_New.ToString(), C2SFlurryScript.ParamName.Count.ToString(), cData.Gem.ToString());
        }

        return true;
    }

    // OnMissionLoad
    public bool OnMissionLoad(CClientMissionInventory rMissionInventory)
    {
        // Only hands the loaded mission inventory to the tutorial check; OnElpisLoadEnd runs the
        // same check again after the town finishes loading.
        Dlg_Tutorial.CheckTutorial(rMissionInventory);
        return true;
    }

    // OnMissionAdd
    protected override bool OnMissionAdd(CClientMission rMission)
    {
        base.OnMissionAdd(rMission);

        Dlg_Tutorial.CheckTutorial(rMission);

        return true;
    }


    // OnNotePost
    protected bool OnNotePost()
    {
        // A new note only needs the visible town dialogs redrawn, so the default Refresh is enough
        // here.
        Refresh();

        return true;
    }

    // OnFriendPost
    protected bool OnFriendPost(CClientFriend rFriend)
    {
        // The flag is cleared before the message is shown, so a confirmation appears for only one
        // friend post per energy gift sent; posts without the flag only refresh the friend dialog.
        if ( UISavedValue.IsSended_EnergyGift )
        {
            UISavedValue.IsSended_EnergyGift = false;
            Mgr_SystemMessage.SM(414000014, UIHelper.NickName(rFriend), UIHelper.GetKakaoMessgaeCount(), UISavedValue.KaKaoMessageCountMax);
        }

        Refresh(UI_UNIT_ID.Dlg_New_Friend);

        return true;
    }

    // OnItemSwitch
    protected bool OnItemSwitch(CClientAvatar rAvatar, CClientItem rItem)
    {
        // The random-card effect is opened for the avatar alone; rItem is not read here.
        UIOpenHelper.Open_RandomCardEffect(rAvatar.Self);

        return true;
    }

    // OnNoteMoney
    protected bool OnNoteMoney(int uGold, int uGem)
    {
        // Refresh runs on every money note, while analytics only fire when the note carried gems,
        // with the same two-event pattern as daily rewards.
        Refresh();

        if (0 < uGem)
        {
            // Get_Gem
            GameMain.This.SendFlurry(C2SFlurryScript.Event_ID.Game_Get_Gem_New.ToString(), C2SFlurryScript.ParamName.Position.ToString(), C2SFlurryScript.ParamValue.Reward_Note.ToString());
            GameMain.This.SendFlurry(C2SFlurryScript.Event_ID.Game_Get_Gem_New.ToString(), C2SFlurryScript.ParamName.Count.ToString(), uGem.ToString());
        }

        return true;
    }

    // OnWorkForge
    protected bool OnWorkForge(CClientItem rItem)
    {
        // The loading image and main dialog are reset first, and the forge flag is cleared so
        // another forge request can be sent.
        NGUI_Main.Instance.HideLoadingImage_Simple();
        DlgMgr.instance.OpenMainDlg();
        UISavedValue.IsSended_ItemForge = false;

        bool IsExistSocket = false;

        if (null != rItem.SocketList)
        {
            // The item counts as socketed if any entry is nonzero: a list of 0, 0, 12 gives true,
            // while a null list or all zeros gives false, and that result selects the forge effect
            // variant.
            foreach (uint idxSocket in rItem.SocketList)
            {
                if (0 != idxSocket)
                {
                    IsExistSocket = true;
                    break;
                }
            }
        }

        UIOpenHelper.OpenEffect_ItemForge(rItem.Self, IsExistSocket);

        return true;
    }

    // OnAvatarRevival
    protected bool OnAvatarRevival(CSimulationIdentity rHelperIdentity, CSimulationIdentity rAvatarIdentity)
    {
        Refresh();

        UIOpenHelper.OpenHeroTalk_Revival(rAvatarIdentity);

        return true;
    }

    // OnItemUnseal
    protected bool OnItemUnseal(uint idxGacha , LIST_ITEM_DATA[] aItem)
    {
        // aItem must not be null, because its length is read for the log line before the loop.
        CDebugRule.Log(LOG_TYPE.DEBUG,
                string.Format("OnItemUnseal() idxGacha:[{0}] aItem.Length:[{1}]", idxGacha, aItem.Length));
        // Every unsealed item opens its own roulette effect, so a result of three items queues
        // three effects in array order.
        for (int i = 0; i < aItem.Length; ++i)
        {
            CItemBundle bundle = UIHelper.CreateItemBundle(aItem[i]);
            UIOpenHelper.OpenEffect_RandomBox(Dlg_RandomBoxEffect.Type.Roulette, idxGacha, bundle);
        }

        return true;
    }

    // OnItemUnseal_Energy
    protected bool OnItemUnseal_Energy(uint idxGacha, int nEp , uint idxTarget )
    {

        // The effect shows a single bundle built from idxTarget with the One layout, unlike
        // OnItemUnseal, which uses the Roulette layout for each item.
        CItemBundle aBundle = new CItemBundle(idxTarget, 0, 1);
        UIOpenHelper.OpenEffect_RandomBox(Dlg_RandomBoxEffect.Type.One, idxGacha, aBundle);
        return true;
    }

    // OnItemUnseal_Money
    protected bool OnItemUnseal_Money(uint idxGacha, int uGem, int uGold, uint idxTarget)
    {

        // Follows the same path as OnItemUnseal_Energy: one bundle from idxTarget shown with the
        // One layout.
        CItemBundle aBundle = new CItemBundle(idxTarget, 0, 1);
        UIOpenHelper.OpenEffect_RandomBox(Dlg_RandomBoxEffect.Type.One, idxGacha, aBundle);        
        return true;
    }

    protected bool OnWorkUpgrade(CClientItem rItem)
    {
        // The second argument is always true on this path.
        UIOpenHelper.OpenEffect_WingUpgrade(rItem.Self, true);
        
        return true;
    }

    protected bool OnWorkExtract(CClientItem rItem, bool bPremium)
    {
        UIOpenHelper.OpenEffect_WingRoulette(rItem, bPremium);
        return true;
    }

    /// <summary>
    /// After a gift succeeds, both the main dialog and the inventory are redrawn so that the given
    /// item no longer appears in either.
    /// </summary>
    protected bool OnWorkGift(CClientItem rItem)
    {
        // 코어 선물 성공
        Mgr_SystemMessage.SM(100027u, UITableHelper.instance.GetItemName(rItem));

        DlgMgr.instance.RefreshMainDlg();
        DlgMgr.instance.RefreshInventory();

        return true;
    }

    protected override bool OnFriendProfile(CClientFriend rFriend)
    {
        base.OnFriendProfile(rFriend);

        // Only friends whose UID was recorded as having a profile request pending get the rank
        // view update; other profile replies do nothing beyond the base handling.
        string strUID = UIHelper.GetUID(rFriend);
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnFriendProfile() : " + strUID);
        if (true == UISavedValue.SavedList_SendedFriendProfile.IsExist(strUID))
        {
            View_PrefabBase cPrefabView = null;
            if (DlgMgr.instance.Lookup_PrefabbaseView(UI_UNIT_ID.Dlg_New_Friend, ref cPrefabView))
            {
                MyUIUnitBase cUnit = null;
                // The rank view is updated only when the friend dialog and its rank view are both
                // open; the saved UID is removed either way.
                if (cPrefabView.LookupView(UI_UNIT_ID.View_New_FriendRank, ref cUnit))
                {
                    View_New_Friend_Rank rank = cUnit as View_New_Friend_Rank;
                    rank.OnAddedFriend();
                }
            }

            // Removing the UID means a second profile reply for the same friend will not add it to
            // the rank view again.
            UISavedValue.SavedList_SendedFriendProfile.Remove(strUID);
        }

        return true;
    }


    // OnAccountChange
    protected bool OnAccountChange(BIND_RESULT_TYPE eResultType, string strUser)
    {
        // Exactly three result types are handled: a free account is bound straight away, an
        // existing account opens the guest-to-hub popup, and a refusal shows an error. Any other
        // value does nothing, and the method still returns true.
        switch (eResultType)
        {
            case BIND_RESULT_TYPE.ENABLE_BIND:
                {
                    Mgr_CallBack.This.UI_SendAccountBind(strUser);
                }
                break;
            case BIND_RESULT_TYPE.EXIST_ACCOUNT:
                {
                    UIOpenHelper.OpenPopup_GuestToHub(strUser);
                }
                break;
            case BIND_RESULT_TYPE.REFUSAL_HUB:
                {
                    MessageBoxMgr.MB_Error(410100004u);
                }
                break;
        }
        return true;
    }
    // OnAccountBind
    protected bool OnAccountBind(string strUser)
    {        
        NGUI_Main.Instance.HideLoadingImage_Simple();
        // 연동되었습니다... 다시 로그인 해 주시기 바랍니다...
        MessageBoxMgr.MB_OK(UIHelper.STR(410100006u, strUser), NGUI_Main.Instance.gameObject, "GotoLoginPage", null);
        return true;
    }


    // Main UI ID
    public override UI_UNIT_ID GetMainUnitID()
    {
        return UI_UNIT_ID.TownMain_DLG;
    }

    // IsTown
    public override bool IsTown()
    {
        return true;
    }

    // IsDungeon
    public override bool IsDungeon()
    {
        return false;
    }



    // OnElpisLoadEnd
    public void OnElpisLoadEnd()
    {
        // Runs each time the town scene finishes loading; the face atlases are cleared first so no
        // faces cached from the previous scene remain.
        CFaceAtlasMgr.instance.ClearAtlasAll();

        // TEST
        if (true == NGUI_Main.IsTest)
        {
            DlgMgr.instance.OpenMainDlg();
            // Unity's integer Random.Range excludes its upper bound, so the test exploration index
            // is 2 through 7, never 8.
            UISavedValue.ExplorationIndex = (uint)Random.Range(2, 8);
            return;
        }

        CClientLand rLand = SimulationComponent.Land;
		
        CameraControl rCameraControl = ElpisCommandController.ElpisCommandControl.CameraControl;
        if( null != rCameraControl )
        {
            // The zoom callback is only attached when the command controller has a camera control.
            rCameraControl.OnChangeCameraZoom = OnChangeCameraZoom;
        }

        // This block runs only when returning from a cleared dungeon whose area index is 0; it
        // clears the clear flags and the area index together so the review popup opens only once.
        if (true == UISavedValue.IsDungeonClear
         && 0 == UISavedValue.DungeonAreaIndex )
        {
            UISavedValue.IsDungeonClear = false;
            UISavedValue.IsNeedDungeonClearReturnPopup = false;

            NGUI_Main.Instance.OpenReviewPopup(C2SFlurryScript.ParamValue.Dungeon_Clear);

            UISavedValue.IsDungeonClear_Master = false;
            UISavedValue.DungeonClearAreaIndex = 0;
        }

        // The revival wait queue is cleared before the main dialog opens.
        Mgr_EventBox.ClearQueueWaitRevival();

        // 마을은 항상 마지막 base 조회
        DlgMgr.instance.OpenMainDlg();

        NGUI_Main.Instance.ShowLoadingImage(false);

        CDebugRule.Log(LOG_TYPE.DEBUG, "IsAccount : " + ClientOption.IsAccount);
        // The first town load after a login runs the one-time setup below; later loads take the
        // else branch, which records hunting and may reopen the world map.
        if (true == UISavedValue.IsNewLogin)
        {

            // Friend List Req
            if (null != DRATADEXHub2Script.This && !ION.CClientOption.Instance.IsGuest)
            {
                // The friends list is requested only when the hub script exists and the player is
                // not a guest.
                DRATADEXHub2Script.This.Request_FriendsList();	
            }

            // If the land-ready send fails, the method returns before IsNewLogin is cleared, so
            // the next town load runs this first-login setup again.
            if (false == SimulationComponent.SendLandReady())
            {
                ION.Rule.CDebugRule.Error();
                return;
            }

            UISavedValue.IsNewLogin = false;
            // The saved exploration index is reloaded from the land when login setup completes,
            // replacing any value left in the static store.
            UISavedValue.ExplorationIndex = rLand.ExplorationIndex;
            HeroFaceView.HeroID = null;

            UISavedValue.ResetNewLogin();

            GameMain.This.ShowMercury_Notice(false);

            // Notice
            if (null != NGUI_Main.s_NoticeData)
            {
                // A notice opens only when it is not marked working and its show time is above
                // zero; it is read in the client's language, mapped through the rule helper.
                if (false == NGUI_Main.s_NoticeData.Working
                    && 0 < NGUI_Main.s_NoticeData.NoticeShowTime)
                {
                    int nLanguageType = (int)CSystemRule.GetGameLanguageType_Wiki(ION.CClientOption.Instance.LocalizationType);

                    string strNotice = NGUI_Main.s_NoticeData.GetNotice((LANGUAGE_FOR_GAME)nLanguageType);
                    UIOpenHelper.OpenNotice(strNotice);
                }

                // The message caps are copied only when positive, so a zero from the notice data
                // keeps whatever caps were already stored.
                if (0 < NGUI_Main.s_NoticeData.KaKaoMessageCountMax)
                {
                    UISavedValue.KaKaoMessageCountMax = NGUI_Main.s_NoticeData.KaKaoMessageCountMax;
                }

                if (0 < NGUI_Main.s_NoticeData.KaKaoInviteMessageCountMax)
                {
                    UISavedValue.KaKaoInviteMessageCountMax = NGUI_Main.s_NoticeData.KaKaoInviteMessageCountMax;
                }

                UISavedValue.IsShowKakaoEnergy = NGUI_Main.s_NoticeData.IsShowKakaoEnergy;

            }
            else if (Application.isEditor)
            {
                // When running in the editor with no notice data, the notice popup opens with this
                // fixed multi-line text.
                string strNotice = "This is Notice1\n"
                                 + "This is Notice2\n"
                                 + "This is Notice3\n"
                                 + "This is Notice4\n"
                                 + "This is Notice5\n"
                                 + "This is Notice6\n"
                                 + "This is Notice1\n"
                                 + "This is Notice2\n"
                                 + "This is Notice3\n"
                                 + "This is Notice4\n"
                                 + "This is Notice5\n"
                                 + "This is Notice6\n"
                                 + "This is Notice1\n"
                                 + "This is Notice2\n"
                                 + "This is Notice3\n"
                                 + "This is Notice4\n"
                                 + "This is Notice5\n"
                                 + "This is Notice6\n";

                UIOpenHelper.OpenNotice(strNotice);				
            }


            // Daily Bonus
            CDebugRule.Log( LOG_TYPE.DEBUG, "DailyIndex : " + ClientOption.DailyIndex );
            // The daily bonus popup needs both a real account and the daily flag, and it uses the
            // daily index held in ClientOption.
            if (ClientOption.IsAccount && ClientOption.IsDaily)
            {
                UIOpenHelper.OpenPopup_DailyBonus(ClientOption.DailyIndex);
            }


            // 탐색 시작
            UIFlurryHelper.Clear_HuntingArea();
            
            /// Editor Option
            if (Application.isEditor)
            {
				// Only in the editor and only when no event dungeons were downloaded, every
				// dungeon-text row marked as an event dungeon is added with the same label text.
				if( 0 == DownLoadOptionTable.This.EventDungeons.Count )
				{
                    foreach (uint nDungeon in UITableHelper.instance.DungeonTextTable.Keys)
                    {
                        ION.Share.CDungeonText cData = null;

                        if (UITableHelper.instance.DungeonTextTable.LookupData(nDungeon, ref cData ))
                        {
							if( cData.IsEventDungeon )
							{
								CDebugRule.Log( LOG_TYPE.DEBUG, "Add Event Dungeon : " + nDungeon );
								DownLoadOptionTable.This.EventDungeons.Add( nDungeon, UIHelper.STR( 410040009u ) );
							}
						}
	                }
				}
			}
		}
        else
        {
            // 탐색 시작
            UIFlurryHelper.Record_Hunting();

            // A world map opens on return only when no event boxes are waiting and the saved area
            // index is nonzero; an area index of 0 keeps the player in town.
            if ( Mgr_EventBox.IsEmptyQueue
                && 0 != UISavedValue.DungeonAreaIndex )
            {
                UIOpenHelper.Open_WorldMap();
            }
        }
		
		// Both the first-login path and the later-load path reach this tutorial check; the early
		// returns in test mode and on a failed land-ready send do not.
		Dlg_Tutorial.CheckTutorial(rLand.MissionInventory);

        CDebugRule.Log(LOG_TYPE.DEBUG, "NGUI_PageController_Town::OnElpisLoadEnd()");
        // The day count and the saved message values below are only written to the log; nothing
        // else here uses them.
        int nCurrentDays = UIHelper.GetCurrentTime_Days();
        CDebugRule.Log(LOG_TYPE.DEBUG, "CurrentDays : " + nCurrentDays);
        string strUID = UIHelper.GetUID();
        int nSavedDays = ClientOption.GetAccountOption( strUID, "KakaoMessageTime");
        CDebugRule.Log(LOG_TYPE.DEBUG, "SavedKakao days : " + nSavedDays);
        int nSaveCount = ClientOption.GetAccountOption(strUID, "KakaoMessageCount");
        CDebugRule.Log(LOG_TYPE.DEBUG, "Saved Sended Kakao MessageCount : " + nSaveCount);

        // The per-visit flags are reset on every town load, including invitation state, so a
        // friend call or invitation does not carry over into the next area move.
        UISavedValue.IsMoveDungeonByFriendCall = false;
        UISavedValue.Clear_IsSendedValue();

        SimulationComponent.IsInvitation = false;

        // note box
        UIHelper.RequestNoteBoxList();

        Dlg_Tutorial.CheckTutorial_TEST();
    }




    // 카메라 줌 변경
    void OnChangeCameraZoom(float zoomRate)
    {   
    }

    /// <summary>
    /// The accelerate handlers all let the base class act first and then redraw the town dialogs.
    /// </summary>
    protected override bool OnUnitAccelerate(CSimulationIdentity idUnit)
    {
        base.OnUnitAccelerate(idUnit);

        Refresh();

        return true;
    }

    protected override bool OnWorkAccelerate(CSimulationIdentity idWork)
    {
        base.OnWorkAccelerate(idWork);

        Refresh();

        return true;
    }

    protected override bool OnAvatarAccelerate(CSimulationIdentity idAvatar)
    {
        base.OnAvatarAccelerate(idAvatar);

        Refresh();

        // Clearing this flag after the avatar speed-up lets a new revival request be sent for a
        // hero.
        UISavedValue.IsSended_RevivalHero = false;
        return true;
    }

    protected override bool OnAvatarUpgrade(CClientAvatar rAvatar, uint oldKindIndex)
    {
        base.OnAvatarUpgrade(rAvatar, oldKindIndex);
		
		// The log shows the old and new kind indexes side by side, for example "Recv Avatar
		// Upgrade : 10 ==> 11".
		CDebugRule.Log( LOG_TYPE.DEBUG, "Recv Avatar Upgrade : " + oldKindIndex + " ==> " + rAvatar.KindIndex );

        Refresh();

        UIOpenHelper.OpenHeroEffect_Upgrade(rAvatar.Self);

        return true;
    }

    protected override bool OnMissionGoal(CClientMission rMission, CClientGoal rGoal)
    {
        base.OnMissionGoal(rMission, rGoal);

        if (rMission.IsComplete())
        {
            CMissionText rMissionText = null;
            if (UITableHelper.instance.MissionTextTable.LookupData(rMission.MissionIndex, ref rMissionText))
            {
            }
        }
        return true;

    }

    // OnFriendSearch
    protected override bool OnFriendSearch(LIST_FRIEND_DATA sFriendData)
    {
        base.OnFriendSearch(sFriendData);

        CClientLand rLand = SimulationComponent.Land;
        // A nickname already in the friend inventory gives an error instead of a duplicate
        // request; otherwise the request is sent by the user field, not by the nickname.
        if (rLand.FriendInventory.IsExistNickname(sFriendData.strNickname))
        {
            string strErrMsg = UIHelper.STR(410020007u, sFriendData.strNickname);
            MessageBoxMgr.MB_Error(strErrMsg);
        }
        else
        {
            SimulationComponent.SendFriendRequest(sFriendData.strUser);
        }

        // The search state is reset on both paths, so the next search starts with no saved target.
        UISavedValue.Reset_FriendSearch();

        return true;
    }

    // OnFriendSearchFail
    protected override bool OnFriendSearchFail()
    {
        base.OnFriendSearchFail();

        // The error shows the saved search target, because the failure event carries no data of
        // its own.
        string strErrMsg = UIHelper.STR(410020015u, UISavedValue.StrFriendSearch_Target);
        MessageBoxMgr.MB_Error(strErrMsg);

        UISavedValue.Reset_FriendSearch();

        return true;
    }

    // OnAreaChannel
    protected override bool OnAreaChannel(CSimulationIdentity rAreaIdentity, uint idxArea, uint idxChannel, int nNumber, int nAddress, ushort idxPort)
    {	
        base.OnAreaChannel(rAreaIdentity, idxArea, idxChannel, nNumber, nAddress, idxPort);

        MyUIUnitBase now_unit = null;
        // A channel is added only while the area-channel dialog is open; the asserts require that
        // dialog to be a prefab dialog whose target view is the area-channel view.
        if (true == DlgMgr.instance.LookupUnit(UI_UNIT_ID.Dlg_AreaChannel, ref now_unit))
        {
            Dlg_PrefabBase cPrefabUnit = now_unit as Dlg_PrefabBase;
            ION.Rule.CDebugRule.Assert(string.Empty, null != cPrefabUnit);

            View_AreaChannel cAreaChannelView = cPrefabUnit.TargetView as View_AreaChannel;
            ION.Rule.CDebugRule.Assert(string.Empty, null != cAreaChannelView);

            cAreaChannelView.AddAreaChannel(rAreaIdentity, idxArea, idxChannel, nNumber);
        }

        return true;
    }

    // OnAreaSearch
    protected override bool OnAreaSearch(CSimulationIdentity rAreaIdentity, string strName, uint idxKind, int uLevel)
    {
        base.OnAreaSearch(rAreaIdentity, strName, idxKind, uLevel);

        MyUIUnitBase now_unit = null;
        // Uses the same open-dialog and view checks as OnAreaChannel, but adds a friend entry
        // instead of a channel.
        if (true == DlgMgr.instance.LookupUnit(UI_UNIT_ID.Dlg_AreaChannel, ref now_unit))
        {
            Dlg_PrefabBase cPrefabUnit = now_unit as Dlg_PrefabBase;
            ION.Rule.CDebugRule.Assert(string.Empty, null != cPrefabUnit);

            View_AreaChannel cAreaChannelView = cPrefabUnit.TargetView as View_AreaChannel;
            ION.Rule.CDebugRule.Assert(string.Empty, null != cAreaChannelView);

            cAreaChannelView.AddAreaFriend(rAreaIdentity, strName, idxKind, uLevel);


        }

        return true;
    }
	
    // OnMessage_impl
    protected override bool OnMessage_impl(SYSTEM_PROCESS_TYPE eProcessType, SYSTEM_MESSAGE_TYPE eMessageType)
    {
        base.OnMessage_impl(eProcessType, eMessageType);

        switch (eMessageType)
        {
            case SYSTEM_MESSAGE_TYPE.WORK_INVALID:
            case SYSTEM_MESSAGE_TYPE.AVATAR_INVALID:
                // The town page is a Unity object, so this check also catches a destroyed page; a
                // rejected work or avatar request clears any hero that was set ready for training.
                if (GUIController_TownPage.This)
                {
                    GUIController_TownPage.This.ClearHeroReadyTraining();
                }
                break;
            case SYSTEM_MESSAGE_TYPE.LACK_GOLD:
            case SYSTEM_MESSAGE_TYPE.LACK_EP:
                // After a lack of gold or EP, every unit popup menu is checked again so its
                // buttons match the current money.
                Mgr_UnitPopupMenu.instance.ReCheckUnitAll();
                break;
        }
        return true;
    }

    // OnWorkEnchant
    protected override bool OnWorkEnchant(CItemBundle oldItem, CClientItem rItem)
    {
        base.OnWorkEnchant(oldItem, rItem);

        DlgMgr.instance.RefreshMainDlg();

        // The effect variant depends on whether the level rose: going from 3 to 4 gives true,
        // while staying at 3 gives false.
        UIOpenHelper.OpenEffect_ItemEnchant(rItem.Self, rItem.Level > oldItem.Level);

        CClientLand rLand = SimulationComponent.Land;
        // Mission progress is updated by the enchanted item's slot type; a failure is only logged,
        // and the method still returns true.
        if (false == rLand.MissionInventory.PerformItemEnchant(rItem.SlotType))
        {
            ION.Rule.CDebugRule.Error();
        }

        return true;
    }

    // OnFriendRecommend
    protected override bool OnFriendRecommend(LIST_FRIEND_DATA sFriendData)
    {
        base.OnFriendRecommend(sFriendData);

        // The friend dialog is redrawn only when the saved store accepted the recommendation, so
        // one it rejects causes no refresh.
        if (UISavedValue.AddFriendRecommend(sFriendData))
        {
            Refresh(UI_UNIT_ID.Dlg_New_Friend);
        }

        return true;
    }

    // OnLandGrow
    protected override bool OnLandGrow(bool bResult)
    {
        base.OnLandGrow(bResult);

        CDebugRule.Log(LOG_TYPE.DEBUG, "OnLandGrow()");

        // A failed growth changes nothing; on success the level is read after Refresh so the popup
        // shows the new value.
        if (bResult)
        {
            Refresh();

            int nNewLevel = SimulationComponent.Land.Level;
            UIOpenHelper.OpenPopup_LandLevelup( nNewLevel );
        }

        return true;
    }

    // OnShopSlot
    protected override bool OnShopSlot()
    {
        base.OnShopSlot();

        // The confirmation box opens before the refresh, so it appears over dialogs that are
        // already up to date.
        MessageBoxMgr.MB_OK(UIHelper.STR(200025u));

        Refresh();

        return true;
    }

    // Ground touched
    public override void ClickGround()
    {
        base.ClickGround();

        // 영웅, 파밍, 대화 ui 닫음
        CloseListDlgAll();
    }

    private void CloseListDlgAll()
    {
        DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_CropList);
        DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_StatusBar);        
        DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_HeroTalk);  
    }

    // Facility clicked
    public override void OnClick_Facility(GameFacility facility)
    {
        base.OnClick_Facility(facility);

        // Clicks are ignored while the main UI is not live and for facilities that have no
        // simulation unit placed.
        if (false == NGUI_Main.IsLive)
            return;

        if (null == facility.SimulPlacementUnit)
            return;

        CClientUnit rUnit = facility.SimulPlacementUnit;
        GameObject gameObject = facility.gameObject;

        // While a gauge bar is active on this facility, the click does nothing, not even the
        // sound.
        if (Mgr_Gaugebar.instance.IsExistGaugebar(gameObject))
        {
            // 게이지바 조작 중입니다
            return;
        }

        // Sound
        ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/FX/UI/Click");

        // Popup menus are keyed by the object's hash code; when a menu exists, the click goes to
        // it and no status bar or dialog opens.
        if (Mgr_UnitPopupMenu.instance.IsExist(gameObject.GetHashCode()))
        {
            Mgr_UnitPopupMenu.instance.DoClick(gameObject);
        }
        else
        {
            // An unfinished unit shows its own status bar; a complete unit shows its work's status
            // bar, or otherwise its role dialog, unless a work request for it is still pending.
            if (rUnit.StateType != UNIT_STATE_TYPE.UST_COMPLETE)
            {
                UIOpenHelper.OpenStatusbar(rUnit.Self);
            }
            else
            {
                if (false == CSendedWorkListMgr.IsExistSendDoWork(rUnit))
                {
                    CClientWork rWork = null;
                    if (UIHelper.LookupWork(rUnit, ref rWork))
                    {
                        UIOpenHelper.OpenStatusbar(rWork.Self);
                    }
                    else
                    {
                        UIOpenHelper.OpenDlgByUnit_Force(rUnit.RoleType, gameObject);
                    }
                }
            }
        }
    }

    // RemoveFacility
    public override void OnRemoveFacility(GameFacility facility)
    {
        // Both the popup menu and the build menu tied to the facility's object are removed.
        Mgr_UnitPopupMenu.instance.Remove(facility.gameObject);
        Mgr_BuildMenu.instance.RemoveBuildMenu(facility.gameObject);
    }

    // RemoveAvatar
    public override void OnRemoveAvatar(GameActor actor)
    {
        Mgr_UnitPopupMenu.instance.Remove(actor.gameObject);
    }

    // OnClick_Actor
    public override void OnClick_Actor(GameActor game_actor)
    {
        base.OnClick_Actor(game_actor);

        // inventory off
        DlgMgr.instance.OpenMainDlg();

        // Only player actors react to a click; for other actor types nothing happens past the main
        // dialog.
        if (game_actor.actorType == GameActor.ActorType.Type_Player)
        {
            if (Mgr_UnitPopupMenu.instance.IsExist(game_actor.gameObject.GetHashCode()))
            {
                Mgr_UnitPopupMenu.instance.DoClick(game_actor.gameObject);
            }
            else
            {
                CClientAvatar rAvatar = game_actor.SimulActor as CClientAvatar;
                ION.Rule.CDebugRule.Assert(string.Empty, null != rAvatar);

                switch (rAvatar.BehaviorType)
                {
                    case BEHAVIOR_TYPE.BEHAVIOR_LEARNING:
                    case BEHAVIOR_TYPE.BEHAVIOR_TRAINING:
                        {
                            CClientWork work = null;
                            // Learning and training avatars show their work's status bar; a
                            // missing work is logged with the avatar's condition and the click
                            // ends there.
                            if (SimulationComponent.Land.WorkInventory.LookupWork(rAvatar.Self, out work))
                            {
                                UIOpenHelper.OpenStatusbar(work.Self);
                            }
                            else
                            {
                                ION.Rule.CDebugRule.Error(rAvatar.ConditionType.ToString());
                                return;
                            }
                        }
                        break;
                    case BEHAVIOR_TYPE.BEHAVIOR_CHANGING:
                        {
                            UIOpenHelper.OpenStatusbar(rAvatar.Self);
                            ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/FX/UI/On_Promotion");
                        }
                        break;
                    default:
                        {
                            // Idle avatars stop moving for three seconds while the talk bubble
                            // opens.
                            game_actor.GetComponent<TileMapMoveAgent>().DoMovePause(3.0f);
                            OpenNpcTalk(rAvatar, true);
                        }
                        break;
                }


            }


        }
    }


    /// <summary>
    /// HideAll and ShowAll are a pair: the flag records which one ran last, and ShowAll restores
    /// only the main dialog, not every dialog that was closed.
    /// </summary>
    public void HideAll()
    {
        IsHideAll = true;
        DlgMgr.instance.CloseAllDlg();
    }

    public void ShowAll()
    {
        IsHideAll = false;
        DlgMgr.instance.OpenMainDlg();
    }


    private void DoSendRecruitSlot()
    {
        uint idxItem = 0;
        MONEY_TYPE eMoney = MONEY_TYPE.MONEY_UNKNOWN;

        // A purchase happens only when a next slot item exists and the player can afford it;
        // otherwise nothing is sent.
        if (UIHelper.LookupNextSlotItem(ref idxItem, ref eMoney)
            && UIHelper.IsEnoughMoneyForBuyItem(idxItem, eMoney, true) )
        {
            // While an area is active, no purchase is sent and an error is logged.
            if (SimulationComponent.IsExistArea())
            {
                // 모험 중이다.
                CDebugRule.Error();
                return;
            }

            if (false == SimulationComponent.SendShopBuy(idxItem, eMoney, 1, true))
            {
                CDebugRule.Error();
                return;
            }

            // The purchase is recorded for analytics only after the buy request was sent
            // successfully.
            UIFlurryHelper.Record_ItemBuy_Normal(idxItem, true);
        }
    }

    /// <summary>
    /// Works out the gem price for speeding up a hero and opens a price confirmation; in test mode
    /// it uses 100 gems and a new identity without reading the land.
    /// </summary>
    public void Open_HeroAccelelator(CSimulationIdentity idAvatar)
    {
        int nGem = 0;
        uint strMsgID = 200019u;
        if (true == NGUI_Main.IsTest)
        {
            nGem = 100;
            idAvatar = new CSimulationIdentity();
        }
        else
        {
            ION.Rule.CDebugRule.Assert(string.Empty, null != idAvatar);

            CClientLand rLand = SimulationComponent.Land;
            ION.Rule.CDebugRule.Assert(string.Empty, null != rLand);

            CClientAvatar rAvatar = null;
            if (false == rLand.AvatarInventory.LookupContent(idAvatar, out rAvatar))
            {
                ION.Rule.CDebugRule.Error();
                return;
            }

            // Health waits are priced by the hero's work and focus the camera on that work's unit,
            // while suspension and metamorphosis are priced by the avatar itself.
            switch (rAvatar.ConditionType)
            {
                case ION.Rule.CONDITION_TYPE.CONDITION_HEALTH:
                    {
                        CClientWork rWork = null;
                        if (false == rLand.WorkInventory.LookupWork(rAvatar.Self, out rWork))
                        {
                            CDebugRule.Error();
                            return;
                        }

                        ION.Simulation.CClientUnit rClientUnit = null;
                        if (false == rLand.UnitInventory.LookupContent(rWork.UnitIdentity, out rClientUnit))
                        {
                            CDebugRule.Error();
                            return;
                        }

                        if (null != ElpisCommandController.ElpisCommandControl)
                            ElpisCommandController.ElpisCommandControl.FocusSimulationObject(rClientUnit);

                        // 보상가능
                        if (rWork.IsReward)
                        {
                            MessageBoxMgr.MB_Shortcut(UIHelper.STR(400080002u), SHORT_CUT_TYPE.CLICK_UNIT_ROLE_TYPE, rClientUnit.RoleType);
                            return;
                        }

                        nGem = rWork.NeedGem;
                    }
                    break;
                case CONDITION_TYPE.CONDITION_SUSPENSION:
                case CONDITION_TYPE.CONDITION_METAMORPHOSIS:
                    {
                        // 요괴 변신은 다른 멘트로...
                        if (rAvatar.ConditionType == CONDITION_TYPE.CONDITION_SUSPENSION)
                            strMsgID = 200029u;

                        if (null != ElpisCommandController.ElpisCommandControl)
                            ElpisCommandController.ElpisCommandControl.FocusSimulationObject(rAvatar);

                        // A condition at 100 percent is already done, so a shortcut to the avatar
                        // opens in its place.
                        if(100 == rAvatar.ConditionPercent)
                        {
                            MessageBoxMgr.MB_Shortcut(UIHelper.STR(400080002u), SHORT_CUT_TYPE.CLICK_AVATAR, rAvatar.Self);
                            return;
                        }

                        nGem = rAvatar.NeedGem;
                    }
                    break;
                default:
                    {
                        CDebugRule.Error();
                    }
                    break;
            }
        }

        // On OK, the box calls the method named OnRecall_Accelerate on this object and passes
        // idAvatar, so that method's name and parameter must match this string.
        MessageBoxMgr.MB_OkCancel_Price(UIHelper.STR(strMsgID), this.gameObject, "OnRecall_Accelerate", idAvatar, nGem, true);
    }

    void OnRecall_Accelerate(CSimulationIdentity idHero)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnRecall_Accelerate()");
        // The actual speed-up request goes through the UI helper; its result arrives later through
        // OnAvatarAccelerate.
        UIHelper.DoHeroAccelerate(idHero);
    }

    //-------------------
    // Temp Action
    //-------------------

    // test page
    protected override void CheckTestPage()
    {
        // When the page runs with no main UI, it hides itself, registers as the test page and
        // loads the Main scene additively on top.
        if (null == NGUI_Main.Instance)
        {
            NGUITools.SetActive(this.gameObject, false);
            NGUI_Main.TestPage = this;

            Application.LoadLevelAdditive("Main");
        }
    }
}
