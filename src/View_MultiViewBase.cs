/*
 * Drives a dialog made of several sub-views, showing one at a time, optionally selected through
 * tab checkboxes. Each tab's ID is its view's 0-based position plus one. Checking a tab reaches
 * OnChange_Tab, which opens the matching view; dialogs without tabs open views directly. Show
 * picks the start view from UIHelper.ShortcutData_TabIndex, where 0 means the first view, and then
 * resets that shortcut. With bDelayOpenView set, an open request made while the dialog is still
 * tweening is stored and replayed in OnFinish_Move.
 */
using ION.Rule;
using UnityEngine;

public class View_MultiViewBase : View_PrefabBase
{
    public MyUIUnit_MultiViewBase[] m_Views = new MyUIUnit_MultiViewBase[0];
    public UICheckbox[] m_Tabs = new UICheckbox[0];

    protected MyUIUnit_MultiViewBase m_currentView;
    protected int m_currentViewIndex;

    public int CurrentViewIndex { get { return m_currentViewIndex; } }

    private int m_StartIndex = -1;
    public bool bDelayOpenView = false;

    protected override void Awake()
    {
        if (IsAwaked == true) return;

        base.Awake();

        // Every view gets this dialog as its Parent during Awake.
        foreach (MyUIUnit_MultiViewBase item in m_Views)
        {
            item.Parent = this;
        }
    }
    
    protected override void Start()
    {
        if (IsStarted == true) return;

        base.Start();

        // With no views, tab IDs are never assigned and views are not cleared.
        if (m_Views.Length <= 0)
        {
            CDebugRule.Error("View_MultiViewBase::Start() Name : " + name);
            return;
        }

        for (int i = 0, end = m_Tabs.Length; i < end; ++i)
        {
            UICheckbox tab = m_Tabs[i];
            // The tab at position 0 gets ID 1, so tab ID minus one indexes m_Views. The code
            // relies on m_Tabs and m_Views being in the same order.
            tab.ID = i + 1;
        }

        ClearViews();
    }

    public override void Show()
    {
        base.Show();

        if (m_Tabs.Length != 0)
        {
            ClearViews(); // 다음 프레임에 View가 Visible 되는 이슈 방지

            // A shortcut of 3 checks the tab with ID 3, which stands for view index 2.
            int shortcutTabIndex = (UIHelper.ShortcutData_TabIndex == 0) ? 1 : UIHelper.ShortcutData_TabIndex;
            foreach (UICheckbox tab in m_Tabs)
            {
                tab.ForceReset();

                if (tab.ID == shortcutTabIndex)
                {
                    tab.isChecked = true;
                }
            }
        }
        else
        {
            int start_index = 0;

            if (UIHelper.ShortcutData_TabIndex != 0)
            {
                // Without tabs the shortcut is also 1-based: 3 opens index 2, and 0 opens index 0.
                start_index = UIHelper.ShortcutData_TabIndex - 1;
            }

            if (!IsDelayOpen(start_index))
            {
                OpenView(start_index, true);
            }
        }

        // Cleared after use, so a later Show without a new shortcut starts at the first view.
        UIHelper.ShortcutData_TabIndex = 0;
    }

    public override void Hide()
    {
        base.Hide();

        if (m_currentView != null)
        {
            m_currentView.Hide_Move();
            m_currentView.Hide();
        }
    }

    // 버튼이벤트 추상화 함수
    protected virtual void OnClick_Close()
    {
        Close();
    }

    void OnChange_Tab(bool bCheck)
    {
        OnChange_Tab_impl(bCheck);
    }

    protected virtual bool OnChange_Tab_impl(bool bCheck)
    {
        // Ignores unchecks, events before Start and events while NGUI_Main.IsLive is false. The
        // return value says whether the event was handled, and a delayed open counts as handled.
        if (NGUI_Main.IsLive == false || bCheck == false || IsStarted == false) return false;

        CDebugRule.Log(LOG_TYPE.DEBUG, "OnChange_Tab_impl()");

        UICheckbox tab = UICheckbox.current;
        
        // Tab ID 2 opens view index 1.
        int start_index = tab.ID - 1;

        if (IsDelayOpen(start_index))
            return true;

        ClearViews();
        
        OpenView(start_index, false);

        return true;
    }

    public void ForceSelectTab(int nIndex)
    {
        foreach (UICheckbox tab in m_Tabs)
        {
            if (tab.ID == nIndex)
            {
                CDebugRule.Log(LOG_TYPE.DEBUG, "Tab.ID = " + nIndex + "  name : " + tab.name);
                tab.ForceReset_NoAction(); // 강제 안하면 화면전환시 원래 선택된 탭이 원위치 되는 이슈
                tab.isChecked = true;
            }
        }
    }

    public virtual void OpenView(int nIndex, bool isRefresh)
    {
        // An out-of-range index only trips the assert here; GetView then falls back to view 0.
        CDebugRule.Assert("View_MultiViewBase::OpenView() nIndex error", 0 <= nIndex && nIndex < m_Views.Length);

        ClearViews();

        // m_currentViewIndex is stored 1-based to match tab IDs, while nIndex is 0-based.
        m_currentViewIndex = nIndex + 1;
        m_currentView = GetView(nIndex);

        m_currentView.UserData = this.UserData;

        m_currentView.Show_Move();
        m_currentView.Init();
        m_currentView.OnInit();
        if (isRefresh)
            m_currentView.Refresh();

        // Subclasses react to each open through this hook, which does nothing by default.
        OnOpenView(m_currentView);
    }

    public virtual void OpenView(UI_UNIT_ID eID)
    {
        for (int i = 0; i < m_Views.Length; ++i)
        {
            if (m_Views[i].UnitID == eID)
            {
                // With tabs, only the matching tab is checked and the tab's change handling is
                // left to open the view. Without tabs the view opens directly with a refresh. Only
                // the first view with a matching UnitID is used.
                if(0 != m_Tabs.Length)
                    m_Tabs[i].isChecked = true;
                else
                    OpenView(i, true);
                return;
            }
        }

        CDebugRule.Error("OpenView() : " + eID); // 에러출력
    }

    protected virtual void OnOpenView(MyUIUnit_MultiViewBase view)
    { }

    /// <summary>
    /// Hides every view, including the current one; m_currentView still points at it afterwards.
    /// </summary>
    private void ClearViews()
    {
        foreach (MyUIUnit_MultiViewBase item in m_Views)
        {
            item.Hide_Move();
        }
    }

    public override void OnFinish_Move()
    {
        base.OnFinish_Move();

        // -1 means no delayed request is pending. A replayed open does not refresh.
        if (m_StartIndex != -1)
        {
            ClearViews();
            OpenView(m_StartIndex, false);

            m_StartIndex = -1;
        }
    }
    
    private bool IsDelayOpen(int nStartIndex)
    {
        // Each call overwrites m_StartIndex, so only the latest request made during the tween is
        // kept.
        if (bDelayOpenView && IsMovingNow)
        {
            m_StartIndex = nStartIndex;
            return true;
        }
        return false;
    }

    public MyUIUnit_MultiViewBase GetView(int nIndex)
    {
        CDebugRule.Assert("GetView() error : ViewName : " + name + "  nIndex : " + nIndex , 0 <= nIndex && nIndex < m_Views.Length);

        if(0 <= nIndex && nIndex < m_Views.Length)
            return m_Views[nIndex];

        // Falls back to the first view, so callers get a view instead of null.
        return m_Views[0];
    }

    public void ForceSetTabSelect(UI_UNIT_ID idUI)
    {
        if(0 < m_Tabs.Length)
        {
            // Checks every tab whose view matches, while OpenView(UI_UNIT_ID) stops at the first
            // match. Without tabs it defers to that overload.
            for (int i = 0; i < m_Views.Length; ++i)
            {
                if (m_Views[i].UnitID == idUI)
                {
                    m_Tabs[i].isChecked = true;
                }
            }
        }
        else
        {
            OpenView(idUI);
        }
    }
}
