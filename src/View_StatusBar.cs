/*
 * Hosts a status popup whose child views are registered by UnitID. Show chooses one of them from
 * the simulation identity in UserData. While the popup is open, the town menu bar is hidden, and
 * the popup closes itself after fMaxCloseTime seconds.
 */
using System;
using System.Collections;
using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class View_StatusBar : View_PrefabBase
{
    /// <summary>
    /// Maps UI_UNIT_ID to child view. Hashtable.Add throws if two children share a UnitID.
    /// </summary>
    private Hashtable m_Views = new Hashtable();
    private MyUIUnit_MultiViewBase m_currentView;
    private bool bClose;
    /// <summary>
    /// Counts down from fMaxCloseTime, and Update triggers Close when it reaches zero.
    /// </summary>
    private float fAccumCloseTime;
    private float fMaxCloseTime = 3f;
    protected override void Start()
    {
        if (this.IsStarted)
        {
            return;
        }
        base.Start();
        // Collected only once, thanks to the IsStarted guard, including inactive children that
        // Unity skips by default.
        MyUIUnit_MultiViewBase[] componentsInChildren = base.GetComponentsInChildren<MyUIUnit_MultiViewBase>();
        MyUIUnit_MultiViewBase[] array = componentsInChildren;
        for (int i = 0; i < array.Length; i++)
        {
            MyUIUnit_MultiViewBase myUIUnit_MultiViewBase = array[i];
            this.m_Views.Add(myUIUnit_MultiViewBase.UnitID, myUIUnit_MultiViewBase);
        }
    }
    public override void Show()
    {
        base.Show();
        this.ClearViews();
        if (!NGUI_Main.IsTest)
        {
            // Outside test mode, UserData must be a CSimulationIdentity.
            CSimulationIdentity cSimulationIdentity = (CSimulationIdentity)this.UserData;
            UI_UNIT_ID type = UI_UNIT_ID.View_StatusBar_Progress;
            // The run view is chosen only for a unit that is found in the inventory and is in
            // UST_RUN; every other identity gets the progress view.
            if (cSimulationIdentity.Type == SOB_TYPE.UNIT)
            {
                CClientUnit cClientUnit = null;
                if (CClientSimulationComponent.Instance.Land.UnitInventory.LookupContent<CClientUnit>(cSimulationIdentity, out cClientUnit) && cClientUnit.StateType == UNIT_STATE_TYPE.UST_RUN)
                {
                    type = UI_UNIT_ID.View_StatusBar_RunType;
                }
            }
            this.OpenView(type);
        }
        else
        {
            this.OpenView(UI_UNIT_ID.View_StatusBar_Status);
        }
        UIOpenHelper.VisibleTownMenuBar(false);
        // Each Show restarts the countdown, by default 3 seconds.
        this.fAccumCloseTime = this.fMaxCloseTime;
    }
    public override void Hide()
    {
        base.Hide();
        UIOpenHelper.VisibleTownMenuBar(true);
    }
    protected override void Update()
    {
        base.Update();
        if (this.fAccumCloseTime > 0f)
        {
            this.fAccumCloseTime -= Time.deltaTime;
            if (this.fAccumCloseTime <= 0f)
            {
                // bClose is cleared when the bar closes, so Close is called once per countdown.
                this.bClose = true;
            }
        }
        if (this.bClose)
        {
            this.bClose = false;
            base.Close();
            return;
        }
    }
    private void ClearViews()
    {
        foreach (DictionaryEntry dictionaryEntry in this.m_Views)
        {
            MyUIUnit_MultiViewBase myUIUnit_MultiViewBase = dictionaryEntry.Value as MyUIUnit_MultiViewBase;
            myUIUnit_MultiViewBase.Hide_Move();
        }
    }
    private void OpenView(UI_UNIT_ID eType)
    {
        this.ClearViews();
        // eType must be a registered view, because a missing key yields null and the following
        // lines would then throw.
        this.m_currentView = (this.m_Views[eType] as MyUIUnit_MultiViewBase);
        // Passes the same identity down, so the child view can read it during Init.
        this.m_currentView.UserData = this.UserData;
        this.m_currentView.Show_Move();
        this.m_currentView.Init();
    }
}
