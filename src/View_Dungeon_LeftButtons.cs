/*
 * Runs the dungeon's left button bar: the auto-hunt action toggle, the expandable bar, the mission
 * new and clear marks, and buttons that open dialogs. Update runs InitSet once a hero exists and
 * retries Refresh_impl while m_bRefresh is set. Refresh_impl copies the hero's auto-hunting state
 * and death into the toggle and its lock. The action lock combines two flags: death, recomputed on
 * each refresh, and stun or confusion, set by the hero's ability-change event. Most click handlers
 * do nothing while UIHelper.IsEmpty_Energy is true. The static This lets other code reach the most
 * recently awakened bar.
 */
using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class View_Dungeon_LeftButtons : MyUIUnitBase {

    /// <summary>
    /// Set in Awake to the latest instance.
    /// </summary>
    public static View_Dungeon_LeftButtons This;

    /// <summary>
    /// Cast from each checkbox's ID in OnSelected_Button; counting starts at 1, so Mission is 1 and
    /// Exit is 6.
    /// </summary>
    public enum BUTTON_KIND
    { 
        Mission = 1,
        Chat,
        Emotion,
        Inventory,
        Friend,
        Exit
    }

    public UICheckbox ActionButton = null;
    public LockMarkMgr  ActionButtonLockMgr = null;

    bool m_ActionButtonLockByDeath = false;
    bool m_ActionButtonLockByActionStatus = false;

    /// <summary>
    /// Locked when either cause applies; a dead hero that is not stunned is still locked.
    /// </summary>
    bool IsActionButtonLock
    {
        get
        { return m_ActionButtonLockByDeath || m_ActionButtonLockByActionStatus; }
    }

    public UISprite Mission_NewMark;
    public UISprite Mission_ClearMark;

    public UISprite NewMark_OpenButton;
    public UISprite ClearMark_OpenButton;
    
    public Transform Starter_Open;
    public Transform Starter_Close;

    public GameObject Btn_OpenBar;
    public GameObject Btn_CloseBar;

    public UICheckbox btn_ReturnToTown;

    bool bInit = false;

    /// <summary>
    /// Whether the bar is expanded; OnClick_OpenBar and OnClick_CloseBar act only when this changes
    /// state.
    /// </summary>
    bool m_bOpened = false;
    
    bool m_bMissionNew = false;
    bool m_bMissionClear = false;

    /// <summary>
    /// Starts true, so the first Update with a hero fills the buttons in.
    /// </summary>
    bool m_bRefresh = true;

    public bool IsOpened
    {
        get { return m_bOpened; }
    }

    protected override void Awake()
    {
        This = this;
        base.Awake();

        if (GameMain.ms_Hero != null)
        {
            ActorController_Hero script = GameMain.ms_Hero.GetComponent<ActorController_Hero>();
            // The toggle starts out matching the hero's current auto-hunting, or unchecked when
            // there is no hero yet.
            ActionButton.startsChecked = script.AutoHunting;
        }
        else
        {
            ActionButton.startsChecked = false;
        }


    }

    void InitSet()
    {
        CDebugRule.Log(LOG_TYPE.WARNING, "View_Dungeon_LeftButtons::Init()");

        if (NGUI_Main.IsTest)
        {
            // In test mode the action button is always shown locked.
            ActionButtonLockMgr.IsLock = true;
        }


        if (NGUI_Main.IsTest == false)
        {
            DurationAbilityController DAC = GameMain.ms_Hero.GetComponent<DurationAbilityController>();
            DAC.OnChangeAbilityStatus += new DurationAbilityController.ChangeActionAbilityStatus(OnChangeAbilityStatus);
        }
    }

    public override void OnDisconnect()
    {
        base.OnDisconnect();
        bInit = false;

        if (NGUI_Main.IsTest == false && GameMain.ms_Hero != null)
        {
            DurationAbilityController DAC = GameMain.ms_Hero.GetComponent<DurationAbilityController>();
            DAC.OnChangeAbilityStatus -= new DurationAbilityController.ChangeActionAbilityStatus(OnChangeAbilityStatus);
        }
    }

    public override void Show()
    {
        base.Show();

        m_bRefresh = true;

        SetVisible_BarButton();
    }



    protected override void Update()
    {
        base.Update();

        if (bInit == false)
        {
            if (GameMain.ms_Hero != null || NGUI_Main.IsTest)
            {
                bInit = true;
                InitSet();
            }
        }

        if (m_bRefresh)
        {
            if (Refresh_impl() == true)
            {
                m_bRefresh = false;
            }
        }


    }

    public override void Refresh()
    {
        base.Refresh();

        m_bRefresh = true;
    }

    bool Refresh_impl()
    {
        if (NGUI_Main.IsTest == false)
        {
            if (GameMain.ms_Hero == null)
            {
                return false;
            }

            GameActor actor = GameMain.ms_Hero.GetComponent<GameActor>();
            // The death lock is read fresh on each refresh; the status lock changes only through
            // OnChangeAbilityStatus.
            m_ActionButtonLockByDeath = actor.isDie;
            ActionButtonLockMgr.IsLock = IsActionButtonLock;

            ActorController_Hero script = GameMain.ms_Hero.GetComponent<ActorController_Hero>();

            ActionButton.isChecked = script.AutoHunting;
            ActionButton.Refresh();

            SetVisibleNewMark_Mission();
        }

        return true;
    }


    void OnActivate()
    {
        if (NGUI_Main.IsTest || GameMain.ms_Hero == null)
        {
            return;
        }

        ActorController_Hero script = GameMain.ms_Hero.GetComponent<ActorController_Hero>();

        // When the toggle already matches the hero, as it does after Refresh_impl copies
        // AutoHunting into it, nothing happens.
        if (ActionButton.isChecked != script.AutoHunting)
        {
            script.AutoHunting = ActionButton.isChecked;

            // Switching on starts an enemy search and registers hunting with the mission
            // inventory; switching off only clears the flag.
            if (script.AutoHunting)
            {

                script.EnemyFindAndAction();

                CClientLand Land = CClientSimulationComponent.Instance.Land;
                CDebugRule.Assert("", Land != null);
                CClientAvatar Hero = CClientSimulationComponent.Instance.Hero;
                CDebugRule.Assert("", Hero != null);

                if (Land.MissionInventory.PerformAvatarHunting(Hero.Self, Hero.KindIndex) == false)
                {
                    CDebugRule.Error();
                    return;
                }
            }
            
        }
    }

    void OnClick_Emotion()
    {
        if (UIHelper.IsEmpty_Energy())
        {
            return;
        }

        DlgMgr.instance.ToggleDlg(UI_UNIT_ID.Dlg_DungeonEmotion, true);
    }

    void OnClick_Inventory()
    {
        if (UIHelper.IsEmpty_Energy())
        {
            return;
        }

        DlgMgr.instance.ToggleDlg(UI_UNIT_ID.Dlg_DungeonInventory, true);
    }

    void OnChangeAbilityStatus(DURANTION_ABILITY_TYPE ability, bool bAdd)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "<<<<<<< View_Dungeon_LeftButtons::OnChangeAbilityStatus() >>>>>>>>>>>>>");

        // Only stun and confusion touch the lock; bAdd true locks and false unlocks, and other
        // ability types are ignored.
        switch (ability)
        {
            case DURANTION_ABILITY_TYPE.DUR_STUN:
            case DURANTION_ABILITY_TYPE.DUR_CONFUSED:
                m_ActionButtonLockByActionStatus = bAdd;
                ActionButtonLockMgr.IsLock = IsActionButtonLock;
                break;
        }
    }

    void OnClick_Chat()
    {
        if (UIHelper.IsEmpty_Energy())
        {
            return;
        }
        
        UIOpenHelper.ToggleChatDlg();
    }

    void OnClick_Mission()
    {
        if (UIHelper.IsEmpty_Energy())
        {
            return;
        }

        UIOpenHelper.OpenMission( true);
    }

    void OnClick_OpenFriendInvite()
    {
        if (UIHelper.IsEmpty_Energy())
        {
            return;
        }

        DlgMgr.instance.ToggleDlg(UI_UNIT_ID.Dlg_DungeonFriend, true);
    }

    void OnClick_Return()
    {
        if (UIHelper.IsEmpty_Energy())
        {
            return;
        }

        // Resets the checkbox without firing its action, so it does not stay checked behind the
        // message box.
        btn_ReturnToTown.ForceReset_NoAction();

        UIOpenHelper.OpenMB_ReturnTown_WorldMap();

    }

    public void SetVisibleNewMark_Mission()
    {
        if (NGUI_Main.IsTest)
        {
            return;
        }

        m_bMissionNew = UIHelper.IsHaveNewMission();
        m_bMissionClear = UIHelper.IsHaveCompleteMissionAtDungeon();
        // Clear wins over new: with both true, only the clear mark shows.
        if (m_bMissionClear)
        {
            m_bMissionNew = false;
        }


        UIHelper.SetShow_Sprite(Mission_ClearMark, m_bMissionClear);
        UIHelper.SetShow_Sprite(Mission_NewMark  , m_bMissionNew  );

        // The marks on the open button show only while the bar is closed.
        UIHelper.SetShow_Sprite(NewMark_OpenButton , !IsOpened && m_bMissionNew);
        UIHelper.SetShow_Sprite(ClearMark_OpenButton , !IsOpened && m_bMissionClear);
    }

    public void OnClick_OpenBar()
    {
        if (UIHelper.IsEmpty_Energy())
        {
            return;
        }

        if (m_bOpened)
        {
            return;
        }

        m_bOpened = true;

        // Sends OnClick to each child of Starter_Open; j holds childCount once, before the loop
        // starts.
        for (int i = 0, j = Starter_Open.childCount; i < j ; ++i)
		{
			Starter_Open.GetChild(i).SendMessage("OnClick");
		}

        SetVisible_BarButton();



        // Opening the bar closes the status bar dialog and the mission description; closing it
        // reopens the main dialog instead.
        DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_ActorStatusBar);

        View_DungeonMissionList.This.CloseDescription();
    }

    public void OnClick_CloseBar()
    {
        if (UIHelper.IsEmpty_Energy())
        {
            return;
        }

        if (m_bOpened == false)
        {
            return;
        }

		for (int i = 0, j = Starter_Close.childCount; i < j ; ++i)
		{
			Starter_Close.GetChild(i).SendMessage("OnClick");
		}

        m_bOpened = false;

        SetVisible_BarButton();

        DlgMgr.instance.OpenMainDlg();
    }

    void SetVisible_BarButton()
    {
        // Only the open button is toggled here.
        NGUITools.SetActive(Btn_OpenBar, !m_bOpened);
    }

    void OnMoveStart_Open()
    {
        if (NGUI_Main.IsTest)
        {
            UIHelper.SetShow_Sprite(NewMark_OpenButton, false);
            UIHelper.SetShow_Sprite(ClearMark_OpenButton, false);
        }
        else
        {
            // Same priority as SetVisibleNewMark_Mission: closed with clear and new both true
            // shows only the clear mark, and open shows neither.
            bool bClear = !m_bOpened && m_bMissionClear;
            bool bNew = (!bClear) && !m_bOpened && m_bMissionNew;

            UIHelper.SetShow_Sprite(ClearMark_OpenButton, bClear);
            UIHelper.SetShow_Sprite(NewMark_OpenButton, bNew);
        }
    }

    void OnMoveEnd_Close()
    {
        if (NGUI_Main.IsTest)
        {
            // Test mode shows both marks at this point and hides them in OnMoveStart_Open.
            UIHelper.SetShow_Sprite(NewMark_OpenButton, true);
            UIHelper.SetShow_Sprite(ClearMark_OpenButton, true);
        }
        else
        {

            bool bClear = !m_bOpened && m_bMissionClear;
            bool bNew = (!bClear) && !m_bOpened && m_bMissionNew;

            UIHelper.SetShow_Sprite(ClearMark_OpenButton, bClear);
            UIHelper.SetShow_Sprite(NewMark_OpenButton, bNew);
        }
    }

    void OnSelected_Button(bool isSelected)
    {
        // Checkbox events are ignored while the bar is hidden.
        if (IsShow == false)
        {
            return;
        }

        if (UIHelper.IsEmpty_Energy())
        {
            return;
        }

        UICheckbox check = UICheckbox.current;
        // An ID outside 1 to 6 matches no case, so the event does nothing.
        BUTTON_KIND eButton = (BUTTON_KIND)check.ID;

        switch (eButton)
        {
            case BUTTON_KIND.Mission:
                OnClick_Mission();
                break;

            case BUTTON_KIND.Chat:
                OnClick_Chat();
                break;

            case BUTTON_KIND.Emotion:
                OnClick_Emotion();
                break;

            case BUTTON_KIND.Inventory:
                OnClick_Inventory();
                break;

            case BUTTON_KIND.Friend:
                OnClick_OpenFriendInvite();
                break;

            case BUTTON_KIND.Exit:
                OnClick_Return();
                break;
        }
    }
}
