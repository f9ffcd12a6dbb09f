/*
 * Shows the main hero dialog, which switches between hero views such as talk, info, equip, skill
 * and mission with a group of radio checkboxes. Start gathers every child view into a table keyed
 * by UnitID and hides them all. Show reads a HeroMainConfig from UserData, picks the tab to open,
 * plays the open tween, refreshes the town info bar and checks the matching checkbox. A checked
 * box reaches OnChange_Tab, which maps its ID to a view ID and calls OpenView. The equip view is
 * only recorded there; OpenCurrentView shows it later.
 */
using System.Collections;
using UnityEngine;
using ION.Simulation;
using ION.Rule;

public class Dlg_HeroMain : MyUIUnit_DLG
{
    /// <summary>
    /// Values are checkbox IDs; OnChange_Tab subtracts 1 to index m_CheckBoxID2UnitID, so Mission =
    /// 5 maps to index 4 (View_Hero_Mission), and ID 4, which has no member here, maps to
    /// View_Hero_Skill.
    /// </summary>
    public enum ENUM_OPEN_TYPE
    {
        None = 0,
        Talk = 1,
        Info = 2,
        Equip = 3,
        Mission = 5,
    }

    public class HeroMainConfig
    {
        public ENUM_OPEN_TYPE       eOpentype;
        public CClientAvatar        rHero;
        public CSimulationIdentity  idMission;
    }

    public Dlg_HeroSelect dlgHeroSelect;
    public UIButtonTween aniStarter_Open;
    public UIButtonTween aniStarter_Close;
    public Transform radioButtonGroup;
    /// <summary>
    /// Deactivated by HideObjectWhenFriendTown whenever the page controller reports it is not in
    /// the town.
    /// </summary>
    public GameObject[] FriendTownHideObjects = new GameObject[0];
    //---------------------------------------------------------------------------------------------------
    /// <summary>
    /// 지금 열린 정보
    /// </summary>
    private MyUIUnit_MultiViewBase      m_currentView = null;
    private View_TownInfoBar m_LandMoneyText = null;
    
    /// <summary>
    /// Filled once in Start with UnitID as key; Hashtable.Add throws on a duplicate key, so each
    /// child view needs its own UnitID.
    /// </summary>
    private Hashtable                   m_Views = new Hashtable();
    /// <summary>
    /// Kept across showings so that a config asking for None reopens the last tab used.
    /// </summary>
    ENUM_OPEN_TYPE                      m_eLastOpenType = ENUM_OPEN_TYPE.Talk;
    /// <summary>
    /// Order matters: the index is the checkbox ID minus 1.
    /// </summary>
    UI_UNIT_ID[]                        m_CheckBoxID2UnitID = new UI_UNIT_ID[] {
        UI_UNIT_ID.View_Hero_Talk,
        UI_UNIT_ID.View_Hero_Info,
        UI_UNIT_ID.View_Hero_Equip,
        UI_UNIT_ID.View_Hero_Skill,
        UI_UNIT_ID.View_Hero_Mission
    };
    //---------------------------------------------------------------------------------------------------
    private ENUM_OPEN_TYPE OpenType
    {
        get;
        set;
    }
    //---------------------------------------------------------------------------------------------------
    public CClientAvatar TargetHero
    {
        get;
        set;
    }
    //---------------------------------------------------------------------------------------------------    
    protected override void Start()
    {
        base.Start();

        m_LandMoneyText = GetComponentInChildren<View_TownInfoBar>();
        CDebugRule.Assert(string.Empty, m_LandMoneyText != null);

        m_LandMoneyText.Clear();

        MyUIUnit_MultiViewBase[] views = GetComponentsInChildren<MyUIUnit_MultiViewBase>();
        foreach (MyUIUnit_MultiViewBase it in views)
        {
            m_Views.Add(it.UnitID, it);
        }

        // Hides every view so that only the tab chosen later becomes visible.
        ClearViews();
    }
    //---------------------------------------------------------------------------------------------------
    public override void Show()
    {
        base.Show();

        if (UserData != null)
        {
            HeroMainConfig rConfig = (HeroMainConfig)UserData;
            this.TargetHero = rConfig.rHero;

            OpenType = rConfig.eOpentype;

            if (OpenType == ENUM_OPEN_TYPE.None)
            {
                OpenType = m_eLastOpenType;
            }
        }
        else
        {
            // Without UserData there is no hero, and the dialog opens on the Talk tab.
            this.TargetHero = null;
            OpenType = ENUM_OPEN_TYPE.Talk;
        }

        if (OpenType == ENUM_OPEN_TYPE.Talk)
        {
            Mgr_SystemMessage.Accelerate();
        }        

        // Sends OnClick to the tween starter to play the open animation; DontRequireReceiver
        // suppresses the error when nothing handles it.
        aniStarter_Open.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);

        if (m_currentView != null)
        {
            m_currentView.Hide_Move();
        }

        m_LandMoneyText.Refresh();

        // Every checkbox is reset first, then only the one whose ID equals the open type is
        // checked; this selection decides which view OnChange_Tab opens.
        UICheckbox[] UI_buts = radioButtonGroup.GetComponentsInChildren<UICheckbox>();
        int targetType = (int)OpenType;
        foreach (UICheckbox but in UI_buts)
        {
            but.ForceReset();
            if (but.ID == targetType)
            {
                but.isChecked = true;
            }
        }

        HideObjectWhenFriendTown();
    }

    public void HideObjectWhenFriendTown()
    {
        if (!NGUI_Main.Instance.PageController.IsTown())
        {
            foreach (GameObject go in FriendTownHideObjects)
            {
                if (go != null)
                {
                    NGUITools.SetActive(go, false);
                }
            }
        }
    }

    public override void Hide()
    {
        // Plays the close tween before the base hide runs, and forgets the current view so the
        // next Show does not hide a stale one.
        aniStarter_Close.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);

        m_currentView = null;

        base.Hide();
    }
    //---------------------------------------------------------------------------------------------------    
    public override void Refresh()
    {
        base.Refresh();
        m_LandMoneyText.Refresh();
    }
    //---------------------------------------------------------------------------------------------------    
    // function  : Call radio button changed!
    //---------------------------------------------------------------------------------------------------
    private void OnChange_Tab(bool bCheck)
    {
        // Unchecking also raises this handler; only the newly checked box is acted on, and only
        // while the dialog is shown.
        if (bCheck == false)
        {
            return;
        }

        if (!IsShow)
        {
            return;
        }

        UICheckbox currentCheck = UICheckbox.current;

        m_eLastOpenType = (ENUM_OPEN_TYPE)currentCheck.ID;
        // For example Info has ID 2, which gives index 1 and View_Hero_Info.
        UI_UNIT_ID intent_ID = m_CheckBoxID2UnitID[currentCheck.ID - 1];

        if (IsShow)
        {
            OpenView(intent_ID);
        }

    }
    //---------------------------------------------------------------------------------------------------    
    /// <summary>
    /// 특정 영웅정보창을 연다
    /// </summary>
    private void OpenView(UI_UNIT_ID unitID)
    {
        ClearViews();

        // The equip view is only remembered and not shown here; OpenCurrentView shows and
        // initialises it later.
        if (unitID == UI_UNIT_ID.View_Hero_Equip)
        {
            m_currentView = m_Views[unitID] as MyUIUnit_MultiViewBase;
            return;
        }

        // Leaving the equip view for another tab also only records the new view without showing
        // it.
        if (m_currentView && m_currentView.UnitID == UI_UNIT_ID.View_Hero_Equip)
        {
            m_currentView = m_Views[unitID] as MyUIUnit_MultiViewBase;
            return;
        }

        m_currentView = m_Views[unitID] as MyUIUnit_MultiViewBase;
        // All other tabs are shown and then initialised.
        m_currentView.Show_Move();
        m_currentView.Init();
    }

    public void OpenCurrentView()
    {
        m_currentView.Show_Move();
        m_currentView.Init();
    }
    //---------------------------------------------------------------------------------------------------    
    /// <summary>
    /// 모든 정보창을 닫는다.
    /// </summary>
    void ClearViews()
    {
        foreach (DictionaryEntry it in m_Views)
        {
            MyUIUnit_MultiViewBase unitView = it.Value as MyUIUnit_MultiViewBase;

            unitView.Hide_Move();
        }
    }
    //---------------------------------------------------------------------------------------------------    
    /// <summary>
    /// '뒤로 가기' 버튼 입력
    /// </summary>
    void OnClick_Back()
    {
        // Back from the equip view hides all views but keeps the dialog open; from any other view
        // it closes the dialog.
        if (m_currentView.UnitID == UI_UNIT_ID.View_Hero_Equip)
        {
            ClearViews();
        }
        else
        {
            Close();
        }
    }

    public void HeroAni_Talk()
    {
        if (dlgHeroSelect != null)
        {
            dlgHeroSelect.HeroAni_Talk();
        }
    }

    /// <summary>
    /// Selects the tab the same way Show does, by resetting every checkbox and checking the one
    /// whose ID matches.
    /// </summary>
    public void OpenViewbyType(ENUM_OPEN_TYPE eType)
    {
        UICheckbox[] UI_buts = radioButtonGroup.GetComponentsInChildren<UICheckbox>();
        int targetType = (int)eType;
        foreach (UICheckbox but in UI_buts)
        {
            but.ForceReset();
            if (but.ID == targetType)
            {
                but.isChecked = true;
            }
        }
    }
}
