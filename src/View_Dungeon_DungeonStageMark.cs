/*
 * Displays the stage counter for dungeon areas together with the pre-start controls: start and
 * invite buttons for the dungeon master, stage text for everyone else. A refresh request sets
 * m_bRefresh, and while connected Update retries Refresh_impl each frame until it returns true. In
 * a multi dungeon, a master who has not started yet gets a system message and an automatic start
 * after 5 seconds, unless the task component is secret. s_DungeonStarted is static, so the started
 * state is shared by all instances.
 */
using UnityEngine;

using ION.Share;
using ION.Rule;
using ION.Simulation;
using ION.Task;

public class View_Dungeon_DungeonStageMark : MyUIUnitBase
{
    public GameObject MainObject;

    public GameObject StartPart;
    public GameObject StagePart;

    public GameObject StartButton;

    public GameObject InviteButton;

    public UILabel[] Texts_Stage = new UILabel[0];

    /// <summary>
    /// Static, so it keeps its value across instances and scenes until it is set again.
    /// </summary>
    public static bool s_DungeonStarted = false;
    bool m_bRefresh = true;


    bool m_bVisibleDungeonMain = false;

    bool m_bCheckInviteButtonVisible = false;
    /// <summary>
    /// True hides the invite button; it is filled in once by CheckInviteButtonVisible.
    /// </summary>
    bool m_bCantInvite = true;

    bool m_bSetAutoStart = false;
    /// <summary>
    /// Seconds left before the automatic start; only counts down while m_bSetAutoStart is true.
    /// </summary>
    float m_fStartTime = 0;
    #region [ * property * ] -------------------------------------------------
    protected CClientShareComponent ShareComponent
    {
        get
        {
            return CClientShareComponent.Instance;
        }
    }
    protected CClientSimulationComponent SimulationComponent
    {
        get
        {
            return CClientSimulationComponent.Instance;
        }
    }
    #endregion

    protected override void Start()
    {
        base.Start();

        m_bRefresh = true;
    }
    public override void Show()
    {
        base.Show();

        m_bRefresh = true;
    }

    void CheckInviteButtonVisible()
    {
        // Test mode uses a fixed area index in place of the live area's index.
        uint shareIndex = 121;
        if (NGUI_Main.IsTest == false)
        {
            CClientArea rArea = CClientSimulationComponent.Instance.Area;
            CDebugRule.Assert("rArea != null", rArea != null);

            shareIndex = rArea.AreaIndex;
        }
        // Invites are blocked for areas that IsSingleDungeon reports as single dungeons.
        m_bCantInvite = UITableHelper.instance.IsSingleDungeon(shareIndex);
    }
    #region [ * Frame Process * ] ----------------------------------------
    protected override void Update()
    {
        base.Update();

        if (IsConnect == false)
            return;

        // A false result (area not ready, or a failed table lookup) keeps m_bRefresh set, so the
        // refresh is retried on the next frame.
        if (m_bRefresh == true && Refresh_impl() == true)
        {
            m_bRefresh = false;
        }

        if (m_bSetAutoStart == true && m_fStartTime > 0)
        {
            m_fStartTime -= UnityEngine.Time.deltaTime;
            // When the countdown reaches zero the start runs once; OnClick_StartStage clears the
            // flag and the timer.
            if (m_fStartTime <= 0)
            {
                OnClick_StartStage();
            }
        }
    }
    #endregion

    #region ---- Refresh
    public override void Refresh()
    {
        base.Refresh();

        m_bRefresh = true;
    }
    bool Refresh_impl()
    {
        // The invite check runs only once for each instance.
        if (m_bCheckInviteButtonVisible == false)
        {
            CheckInviteButtonVisible();
            m_bCheckInviteButtonVisible = true;
        }


        bool bAct = true;
        bool bAreaMaster = false;
        uint stage_index = 0;
        // The default of 4 is only kept in test mode; in dungeons the table value replaces it.
        uint max_stage_count = 4;

        if (NGUI_Main.IsTest == false)
        {
            CClientArea rArea = SimulationComponent.Area;
            if (rArea == null)
                return false;

            switch (rArea.SortType)
            {
                // Field areas and any unlisted sort type hide the whole display and count as a
                // finished refresh.
                case AREA_SORT_TYPE.RST_FIELD:
                default:
                    bAct = false;
                    break;
                case AREA_SORT_TYPE.RST_DUNGEON:
                    {
                        CDungeonAreaTable rAreaTable = null;
                        if (ShareComponent.LookupTable<CDungeonAreaTable>(TABLE_TYPE.DUNGEON_AREA, ref rAreaTable) == false)
                            return CDebugRule.ErrorReturn<bool>(false);

                        CDungeonArea rArea2 = null;
                        if (rAreaTable.LookupData(rArea.AreaIndex, ref rArea2) == false)
                            return CDebugRule.ErrorReturn<bool>(false);

                        stage_index = rArea.StageIndex;
                        bAreaMaster = rArea.IsDungeonMaster;

                        max_stage_count = UITableHelper.instance.GetDungeonStageMax(rArea2);
                    }
                    break;
            }
        }
        else
        {
            // Random.Range with ints excludes the upper bound, so the test stage is 1 to 4.
            stage_index = (uint)Random.Range(1, 5);
            bAreaMaster = true;
        }

		if(!bAct)
		{
            NGUITools.SetActive(MainObject, false);
			return true;
		}
		NGUITools.SetActive(MainObject, true);

		// 던전인 경우
        foreach (UILabel label in Texts_Stage)
        {
            // 11.12.16 - 현지화
            label.text = UIHelper.STR(410040011, stage_index, max_stage_count);
        }

		SetStartButtonVisable(bAreaMaster);

        // m_bSetAutoStart keeps later refreshes from re-arming the 5-second timer or repeating the
        // message.
        if (s_DungeonStarted == false && bAreaMaster == true && m_bSetAutoStart == false)
        {
            CClientArea rArea = SimulationComponent.Area;
            if (rArea != null && UITableHelper.instance.IsMultiDungeon(rArea.AreaIndex))
            {
                if( CClientTaskComponent.Instance != null && CClientTaskComponent.Instance.IsSecret == false )
                {
                    Mgr_SystemMessage.SM(410040024);

                    m_bSetAutoStart = true;
                    m_fStartTime = 5;
                }
                
            }
        }
		return true;
	}
	#endregion

    #region ---- Button Response
    void OnClick_StartStage()
    {
        bool bAreaMaster = false;

        // Only a dungeon master who has not started sends the start request, but the local started
        // flag is set in every case.
        if (NGUI_Main.IsTest == false)
        {
            CClientArea rArea = SimulationComponent.Area;
            bAreaMaster = rArea.IsDungeonMaster;
            if (bAreaMaster == true && s_DungeonStarted == false)
            {
                SimulationComponent.SendAreaStart(rArea.Self);
            }
        }

        s_DungeonStarted = true;
        SetStartButtonVisable(bAreaMaster);

        m_fStartTime = 0;
        m_bSetAutoStart = false;
    }

    void SetStartButtonVisable( bool bAreaMaster )
    {
        // StartPart is shown only to a master before the start; StagePart is shown in every other
        // case.
        NGUITools.SetActive(StartPart, ( s_DungeonStarted == false && bAreaMaster ));
        NGUITools.SetActive(StagePart, ( s_DungeonStarted == true || !bAreaMaster ));


        if (s_DungeonStarted == false)
        {
            NGUITools.SetActive(StartButton, bAreaMaster);
            NGUITools.SetActive(InviteButton, m_bCantInvite == false);
        }

        if (s_DungeonStarted == true || !bAreaMaster)
        {
            // m_bVisibleDungeonMain lets the menu bar be shown only once per transition, while
            // hiding is applied on every call.
            if (m_bVisibleDungeonMain == false)
            {
                Dlg_DungeonMain.VisibleMenuBar_ForDungeonStart(true);
                m_bVisibleDungeonMain = true;
            }
        }
        else
        {
            Dlg_DungeonMain.VisibleMenuBar_ForDungeonStart(false);
            m_bVisibleDungeonMain = false;
        }
    }

    void OnClick_Friend()
    {
        DlgMgr.instance.OpenUnit(UI_UNIT_ID.Dlg_Friend, View_Friend.OpenType.FriendHelp);
    }

    void OnClick_StageInfo()
    {
        // Asks the simulation to reflect the current stage of a dungeon area for the hero; field
        // areas do nothing.
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnClick_StageInfo()");

        if (NGUI_Main.IsTest)
            return;

        CClientArea rArea = SimulationComponent.Area;
        if (rArea == null)
            return;

        switch (rArea.SortType)
        {
            case AREA_SORT_TYPE.RST_FIELD:
                break;
            case AREA_SORT_TYPE.RST_DUNGEON:
                {
                    CDungeonAreaTable rAreaTable = null;
                    if (ShareComponent.LookupTable<CDungeonAreaTable>(TABLE_TYPE.DUNGEON_AREA, ref rAreaTable) == false)
                        return;

                    CDungeonArea rArea2 = null;
                    if (rAreaTable.LookupData(rArea.AreaIndex, ref rArea2) == false)
                        return;

                    uint stage_index = rArea.StageIndex;
                    
                    CClientAvatar rAvatar = SimulationComponent.Hero;
                    CDebugRule.Assert(string.Empty, rAvatar != null);
                    CClientSimulationComponent.Instance.SendAreaReflect(rAvatar.Self, rArea.Self, stage_index);
                }
                break;
        }
    }
    #endregion
}
