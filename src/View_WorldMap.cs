/*
 * Hosts the world map dialog and its sub-views, keeping a shared Config of dungeon, area and mode
 * in ParentDlg.UserData that clicks fill in and dungeon entry reads. Start runs only after
 * AddWorldmapObjectByTable has reported the area list. It opens, clears or closes each area for
 * the saved exploration step and consumes one-shot saved values. OpenView switches sub-views,
 * swaps in another index when an area has no scenario, and manages the info bars, map refresh and
 * story music. Table repositioning scrolls the map to a focus area chosen during InitDungeon.
 */
using ION.Rule;
using ION.Share;
using ION.Simulation;
using System;
using UnityEngine;

public class View_WorldMap : View_MultiViewBase
{
    /// <summary>
    /// Selection passed between sub-views; isAlone is set only from a saved area in Start, and
    /// isSecret only by the opened or closed dungeon buttons.
    /// </summary>
    public class Config
    {
        public uint idxDungeon = 0;
        public uint idxArea = 0;
        public bool isSecret = false;

        public bool isAlone;
    }

    public View_TownInfoBar viewTownInfobar;
    public View_WorldMap_HeroInfo viewHeroInfo;
    public DungeonMissionClearIconMgr MissionClearIconMgr;
    public UITable mainTable;
    public WorldMap_TableMoveMgr tableMoveMgr;
    WorldMap_Object[] m_Areas;
    /// <summary>
    /// Area the map scrolls to after the table repositions; 0 means no scrolling.
    /// </summary>
    uint m_idxArea_TableFocus = 0;
    
    /// <summary>
    /// Story music started for the scenario view, kept so it can be destroyed when that view is
    /// left.
    /// </summary>
    GameObject m_ScenarioSound = null;
    
    protected CClientShareComponent ShareComponent
    {
        get { return CClientShareComponent.Instance; }
    }

    protected CClientSimulationComponent SimulationComponent
    {
        get { return CClientSimulationComponent.Instance; }
    }

    void OnFinish_AddWorldmapObjectByTable()
    {
        // Includes inactive children, so closed areas are in the list as well.
        m_Areas = GetComponentsInChildren<WorldMap_Object>(true);
    }

    protected override void Start()
    {
        // Start does nothing until the area list exists, and IsStarted keeps the rest from running
        // twice.
        if (null == m_Areas)
            return;

        if (IsStarted)
            return;

        base.Start();

        mainTable.repositionNow = true;

        CDebugRule.Assert(string.Empty, m_Areas.Length > 0);

        bool bStoryOnly = false;
        if (false == NGUI_Main.IsTest)
        {
            CClientLand rLand = SimulationComponent.Land;
            // A player with exactly one avatar is treated as story only.
            bStoryOnly = (1 == rLand.AvatarInventory.SizeContent());
        }

        // 월드맵 출력
        InitDungeon(UISavedValue.ExplorationIndex, true);

        // 월드맵 위치(모드) 설정
        Config rConfig = new Config();
        // Sub-views and click handlers read this same Config object through ParentDlg.UserData.
        ParentDlg.UserData = rConfig;

        rConfig.idxArea = UISavedValue.DungeonAreaIndex;
        rConfig.idxDungeon = UISavedValue.DungeonIndex;
        
        // Tab index 0 is redirected to 2 when a hero is selected or in story only mode; other
        // values are kept.
        if (UIHelper.ShortcutData_TabIndex == 0)
        {
            if (HeroFaceView.IsSelected || bStoryOnly)
                UIHelper.ShortcutData_TabIndex = 2;
        }
        
        // A saved area index is a one-shot jump request, and the dungeon index is derived from the
        // area, replacing the saved one. InitDungeon has already read the saved area for the map
        // focus, so both saved values are reset to 0 only after that.
        if (UISavedValue.DungeonAreaIndex != 0)
        {
            rConfig.isAlone = UITableHelper.instance.IsSingleDungeon(rConfig.idxArea);
            
            UISavedValue.DungeonIndex = UITableHelper.instance.GetDungeonIndexByAreaIndex(UISavedValue.DungeonAreaIndex);
            CDebugRule.Log(LOG_TYPE.DEBUG, "UISavedValue.DungeonIndex : " + UISavedValue.DungeonIndex);

            rConfig.idxDungeon = UISavedValue.DungeonIndex;
            
            // If a tab above 2 was requested for an area that cannot be entered, the request falls
            // back to tab 2 and an error message box is shown.
            if ( UIHelper.ShortcutData_TabIndex > 2 &&
                 false == UIHelper.CanEnterDungeon(UISavedValue.DungeonAreaIndex))
            {
                UIHelper.ShortcutData_TabIndex = 2;
                MessageBoxMgr.MB_Error(410010038);
            }

            UISavedValue.DungeonIndex = 0;
            UISavedValue.DungeonAreaIndex = 0;
        }
    }

    public override void Show()
    {
        base.Show();

        viewTownInfobar.Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();

        viewTownInfobar.Refresh();
    }

    public override void Hide()
    {
        base.Hide();

        // Leaving the world map also stops the story music and unmutes the background music.
        ClearScenarioSound();
    }

    void ClearScenarioSound()
    {
        if (null != m_ScenarioSound)
        {
            NGUITools.Destroy(m_ScenarioSound);
            m_ScenarioSound = null;
        }

        // Unmuted even when no story sound was playing.
        ION_GameSoundManager.MuteBGM(false);
    }

    /// <summary>
    /// idxExploration selects the current exploration step, and the previous step, if any, tells
    /// which areas were available before it. Example: previous areas 1 and 2 with current areas 1,
    /// 2 and 3 make 1 and 2 open and cleared, 3 newly opened and not cleared, and every other area
    /// closed. bForce opens new areas at once instead of with the opening animation.
    /// </summary>
    void InitDungeon(uint idxExploration, bool bForce)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "idxExploration : " + idxExploration);

        CDungeonUnitTable rTable = null;
        if (false == CClientShareComponent.Instance.LookupTable<CDungeonUnitTable>(TABLE_TYPE.DUNGEON_UNIT, ref rTable))
        {
            CDebugRule.Error();
            return;
        }


        CDungeonUnit rUnit = null;
        if (false == rTable.LookupData(idxExploration, ref rUnit))
        {
            CDebugRule.Error("DungeonUnitTable Error!!, idxExploration : " + idxExploration);
            return;
        }


        CDungeonUnit rUnit_Prev = null;
        // Step 1 has no previous step, so rUnit_Prev stays null and no area counts as cleared.
        if (idxExploration > 1 && false == rTable.LookupData(idxExploration-1, ref rUnit_Prev))
        {
            CDebugRule.Error();
            return;
        }

        foreach (WorldMap_Object rArea in m_Areas)
        {
            uint idxArea = rArea.AreaIndex;
            if (-1 != rUnit.AreaList.IndexOf(idxArea))
            {
                if (null != rUnit_Prev && -1 != rUnit_Prev.AreaList.IndexOf(idxArea))
                {
                    rArea.Open();
                    rArea.SetClear();
                }
                else
                {
                    if (bForce)
                    {
                        rArea.Open();
                    }
                    else
                    {
                        rArea.OpenAnimation();
                    }
                    
                    rArea.SetClear(false);
                }
            }
            else
            {
                rArea.Close();
            }
        }

        m_idxArea_TableFocus = UISavedValue.DungeonAreaIndex;
        // Without a saved area, focus goes to the last area in the step's list that
        // IsSingleDungeon reports. If none qualifies, the focus stays 0 and the map does not
        // scroll.
        if (0 == m_idxArea_TableFocus)
        {
            for (int i = rUnit.AreaList.Count - 1; i >= 0; i--)
            {
                uint idxArea = rUnit.AreaList[i];
                if (UITableHelper.instance.IsSingleDungeon(idxArea))
                {
                    m_idxArea_TableFocus = idxArea;
                    break;
                }
            }
        }

        MissionClearIconMgr.SetCurrentDungeonClearMission();
    }

    void InitDungeon_New()
    {
        // Re-initialises only when the exploration step has changed since it was last stored;
        // newly opened areas then animate.
        uint idxExploration = UIHelper.GetCurrentExplorationIndex();

        if (UISavedValue.ExplorationIndex != idxExploration)
        {
            UISavedValue.ExplorationIndex = idxExploration;
            InitDungeon(UISavedValue.ExplorationIndex, false);
        }
    }

    void OnClick_WorldMapObject(GameObject go)
    {
        // The clicked object may be a child of the area; closed areas ignore clicks.
        WorldMap_Object obj = NGUITools.FindInParents<WorldMap_Object>( go);
        if (obj.IsOpen)
        {
            OnClick_Field(obj.AreaIndex);
        }
    }

    void OnClick_Arena()
    {
        // With PvP off, an error message box is shown and nothing else happens.
        if (false == DownLoadOptionTable.This.IsPvPActive)
        {
            MessageBoxMgr.MB_Error(410010036);
            return;
        }

        uint idxArea = 0;
        CClientAvatar hero = HeroFaceView.Hero;
        idxArea = UIHelper.GetArenaIndex(hero);
        OnClick_Field(idxArea);
    }

    /// <summary>
    /// Records the area in the shared Config before opening the scenario view, which OpenView may
    /// replace when the area has no scenario.
    /// </summary>
    void OnClick_Field(uint idxArea)
    {
        Config rConfig = ParentDlg.UserData as Config;
        rConfig.idxArea = idxArea;

        OpenView(UI_UNIT_ID.View_WorldMap_Scenario);
    }

    void OnClick_OpenedDungeon()
    {
        Config rConfig = (Config)UserData;
        rConfig.isSecret = false;

        EnterDungeon_MB(rConfig);
    }

    void OnClick_ClosedDungeon()
    {
        Config rConfig = (Config)UserData;
        rConfig.isSecret = true;

        EnterDungeon_MB(rConfig);
    }

    void OnClick_EnterField()
    {
        Config rConfig = (Config)UserData;

        EnterDungeon_MB(rConfig);
    }

    public void EnterDungeon_impl(uint idxArea)
    {
        if (false == UIHelper.CanEnterDungeon(UISavedValue.ExplorationIndex, idxArea))
        {
            Mgr_SystemMessage.SM("Can not enter dungeon");
            return;
        }

        Config rConfig = (Config)UserData;
        EnterDungeon_MB(rConfig);
    }

    /// <summary>
    /// The dialog closes only when DoGotoArea reports success.
    /// </summary>
    public void EnterDungeon_MB(Config config)
    {
        if (Mgr_CallBack.This.DoGotoArea(HeroFaceView.HeroID, config.idxDungeon, config.idxArea, config.isSecret))
        {
            Close();
        }
    }

    public override void OpenView(int nIndex, bool isRefresh)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "OpenView() nIndex : " + nIndex);
        // Index 3 is only reached through the redirect below, never requested directly.
        CDebugRule.Assert("View_WorldMap::OpenView() nIndex != 3", nIndex != 3);

        if (nIndex == 2)
        {
            Config rConfig = ParentDlg.UserData as Config;
            if (false == UITableHelper.instance.IsHaveDungeonScenario(rConfig.idxArea))
            {
                nIndex = 3;
                CDebugRule.Log(LOG_TYPE.DEBUG, "OpenView() nIndex Change : " + nIndex);
            }
        }

        base.OpenView(nIndex, isRefresh);

        // bLeft is true for every sub-view except hero selection.
        bool bLeft = m_currentView.UnitID != UI_UNIT_ID.View_WorldMap_HeroSelect;

        TweenMoveMgr moveMgr = viewTownInfobar.GetComponent<TweenMoveMgr>();
        if (bLeft) // 영웅선택창 이외의 다른 창이라면...
        {
            moveMgr.Open();
            viewHeroInfo.Show(m_currentView.UnitID);
        }
        else // 영웅선택창에서는 정보창이 사라집니다.
        {
            moveMgr.Close();
            viewHeroInfo.Hide();
        }

        // Returning to the map picks up any exploration progress made in the meantime.
        if (m_currentView.UnitID == UI_UNIT_ID.View_WorldMap_Map)
        {
            InitDungeon_New();
        }

        if (m_currentView.UnitID == UI_UNIT_ID.View_WorldMap_Scenario)
        {
            ION_GameSoundManager.MuteBGM(true);
            m_ScenarioSound = ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/BGM/Dungeon_Story");
        }
        else
        {
            // Any other sub-view stops the story music and restores the background music.
            ClearScenarioSound();
        }
    }

    public void OnClick_Back()
    {
        if (null == m_currentView)
            return;

        CDebugRule.Log(LOG_TYPE.DEBUG, "OnClick_Back() CurrentView : " + m_currentView.UnitID);

        // Hero selection and the map close the dialog; every other sub-view goes back to the map.
        switch (m_currentView.UnitID)
        {
            case UI_UNIT_ID.View_WorldMap_HeroSelect:
            case UI_UNIT_ID.View_WorldMap_Map:
                Close();
                break;
            default:
                OpenView(UI_UNIT_ID.View_WorldMap_Map);
                break;
        }
    }
    
    void OnClick_OpenSelectHero()
    {
        OpenView(UI_UNIT_ID.View_WorldMap_HeroSelect);
    }

    public override bool Escape()
    {
        OnClick_Back();

        return false;
    }

    /// <summary>
    /// Scrolls the table toward the focus area, clamped by half the screen width H and the table
    /// width W. An area x below H is treated as H, one above W − H is treated as W − H, and the
    /// table is then moved to minus that x.
    /// </summary>
    void OnTableReposition(GameObject table)
    {
        if (0 != m_idxArea_TableFocus)
        {
            WorldMap_Object rArea = Array.Find<WorldMap_Object>(m_Areas, (WorldMap_Object rArea_) => { return rArea_.AreaIndex == m_idxArea_TableFocus; });
            if (null != rArea)
            {
                Vector3 v = table.transform.localPosition;
                float nX = rArea.transform.localPosition.x;
                nX = System.Math.Max(nX, CScreenRule.SCREEN_BASE_WIDTH_HALF);
                Vector2 nWidth = UIHelper.GetObjectSize(table.transform);
                nX = System.Math.Min(nX, nWidth.x - CScreenRule.SCREEN_BASE_WIDTH_HALF);
                v.x = -nX;
                table.transform.localPosition = v;
            }
        }

        // Runs even when no focus area is set.
        tableMoveMgr.Init();
    }
    
    void OnChange_Hero()
    {
        if (null != m_currentView)
        {
            // Forwards a hero change to the active sub-view; sub-views without a handler ignore
            // it.
            m_currentView.SendMessage("OnChange_Hero", null, SendMessageOptions.DontRequireReceiver);
        }
    }
}
