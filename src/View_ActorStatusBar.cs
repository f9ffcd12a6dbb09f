/*
 * Hosts the actor status bar and switches between its hero and user sub-views. Start gathers every
 * MyUIUnit_MultiViewBase child into a table keyed by UnitID. Show hides them all, then opens the
 * hero view when the Config passed as UserData holds a hero avatar and the user view otherwise;
 * test mode always gets the user view. Refresh is forwarded only to the open view.
 */
using System.Collections;
using ION.Rule;
using ION.Simulation;
using ION.Share;
using UnityEngine;
using Ability = ION.Simulation.CAbilityProxy;

public class View_ActorStatusBar : View_PrefabBase
{
    public class Config
    {
        public CClientAvatar rAvatar;
        public Ability rAbilityProxy;
        public ION.Simulation.CSpeedProxy rSpeedProxy;
    }

    Hashtable m_Views = new Hashtable();
    
    MyUIUnit_MultiViewBase m_currentView;

    protected override void Start()
    {
        if (IsStarted == true) return;

        base.Start();
     
        MyUIUnit_MultiViewBase[] views = GetComponentsInChildren<MyUIUnit_MultiViewBase>();
        foreach (MyUIUnit_MultiViewBase item in views)
        {
            // Hashtable.Add throws if two child views share a UnitID.
            m_Views.Add(item.UnitID, item);
        }
    }

    public override void Show()
    {
        base.Show();        

        UISavedValue.IsSended_AvatarAbility = false;

        ClearViews();

        if (NGUI_Main.IsTest == false)
        {
            // UserData must be a Config outside test mode, or this cast throws.
            Config info = (Config)UserData;
            if (UIHelper.IsHero(info.rAvatar))
            {
                OpenView(UI_UNIT_ID.View_ActorStatusBar_Hero);
            }
            else
            {
                OpenView(UI_UNIT_ID.View_ActorStatusBar_User);
            }
        }
        else
        {
            OpenView(UI_UNIT_ID.View_ActorStatusBar_User);
        }
        UIOpenHelper.VisibleDungeonMainMenuBar(false);
    }

    public override void Refresh()
    {
        base.Refresh();

        if (m_currentView != null)
        {
            m_currentView.Refresh();
        }
    }

    protected override void Update()
    {
        base.Update();
    }

    private void ClearViews()
    {
        foreach (DictionaryEntry item in m_Views)
        {
            MyUIUnit_MultiViewBase unit = item.Value as MyUIUnit_MultiViewBase;
            unit.Hide_Move();
        }
    }

    private void OpenView(UI_UNIT_ID eType)
    {
        ClearViews();
        // An ID missing from the table yields null here, which the assert reports before UserData
        // is handed on.
        m_currentView = m_Views[eType] as MyUIUnit_MultiViewBase;

        CDebugRule.Assert(string.Empty, m_currentView);

        // The sub-view receives the same UserData, so the Config reaches the hero view's Init.
        m_currentView.UserData = UserData;
        m_currentView.Show_Move();
        m_currentView.Init();
    }    
}
