/*
 * Base class for UI managers, dialogs and views, forming a tree in which dialogs (and managers,
 * which count as dialogs) collect their non-dialog descendants as child views and pass Show, Hide,
 * Connect, Init and Refresh calls down to them. Showing takes two steps: SetShow activates the
 * object and sets a flag, and the next Update runs Show. Hide also releases
 * Mgr_EventBox.CurrentBoxID so the event box queue can open its next entry, and it unregisters
 * dialogs from DlgMgr.
 */
using UnityEngine;
using System.Collections.Generic;
using ION.Rule;

public class MyUIUnitBase : MonoBehaviour
{
    public enum UNIT_TYPE
    {
        MGR,
        DLG,
        View,
        Unit,
    }

    public bool IsSetRefresh { get; set; }
    public bool IsConnect { get; set; }
    
    public UI_UNIT_ID UnitID;
    public UNIT_TYPE UnitType;
    /// <summary>
    /// Managers count as dialogs, so they also collect children and are closed through DlgMgr.
    /// </summary>
    public bool IsDlg { get { return (UnitType == UNIT_TYPE.DLG || IsMgr); } }
    public bool IsMgr { get { return (UnitType == UNIT_TYPE.MGR); } }
    public bool IsShow { get { return m_bShow; } }

    public object UserData { get; set; }

    bool m_bShowFlag = false;
    bool m_bShow = false;
    protected List<MyUIUnitBase> m_childView = new List<MyUIUnitBase>(0);

    public bool IsCloseToMain
    {
        get
        {
            return m_CloseToMain;
        }
        set
        {
            m_CloseToMain = value;
        }
    }

    bool m_CloseToMain = false; //true면 닫힐 때. MainMenu 보여주도록.

    public bool IsObjectActive()
    {
        return NGUITools.GetActive(gameObject);
    }
    //---------------------------------------------------------------------------------------------------------------//
    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
        // Includes inactive descendants and skips dialogs, so nested dialogs keep their own
        // children and this unit, being a dialog, is not added to its own list.
        if (IsDlg)
        {
            AddChild(transform);
        }
    }

    /// <summary>
    /// Show and Refresh are deferred to Update through flags, so setting IsSetRefresh several times
    /// in one frame refreshes only once.
    /// </summary>
    protected virtual void Update()
    {
        if (m_bShowFlag)
        {
            m_bShowFlag = false;
            Show();
        }

        if (IsSetRefresh)
        {
            IsSetRefresh = false;
            Refresh();
        }
    }

    //---------------------------------------------------------------------------------------------------------------//

    public virtual void Init() 
    {
        foreach (MyUIUnitBase unit in m_childView)
        {
            if (unit.IsObjectActive())
            {
                unit.Init();
            }
        }
    }

    //---------------------------------------------------------------------------------------------------------------//

    protected void AddChild(Transform trans)
    {
        MyUIUnitBase[] arrChild = trans.GetComponentsInChildren<MyUIUnitBase>(true);

        foreach (MyUIUnitBase unit in arrChild)
        {
            if (!unit.IsDlg)
            {
                m_childView.Add(unit);
            }
        }
    }

    protected void RemoveChild(Transform trans)
    {
        MyUIUnitBase[] arrChild = trans.GetComponentsInChildren<MyUIUnitBase>(true);

        foreach (MyUIUnitBase unit in arrChild)
        {
            if (!unit.IsDlg)
            {
                m_childView.Remove(unit);
            }
        }
    }
    //---------------------------------------------------------------------------------------------------------------//

    public virtual void OnConnect()
    {
        IsConnect = true;

        // Children already in the target state are skipped, so a child reached twice is not
        // notified twice.
        foreach (MyUIUnitBase unit in m_childView)
        {
            if (!unit.IsConnect)
            {
                unit.OnConnect();
            }
        }
    }

    public virtual void OnDisconnect()
    {
        IsConnect = false;

        foreach (MyUIUnitBase unit in m_childView)
        {
            if (unit.IsConnect)
            {
                unit.OnDisconnect();
            }
        }
    }

    //---------------------------------------------------------------------------------------------------------------//

    public virtual void SetShow()
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "SetShow() : " + name);

        // Registration with DlgMgr happens only on the first SetShow of a hidden, non-manager
        // dialog whose show is not already pending.
        if (IsDlg && !IsMgr && !IsShow && !m_bShowFlag)
        {
            DlgMgr.instance.AddOpenedDlg(this);
        }
        
        NGUITools.SetActive(gameObject, true);

        m_bShowFlag = true;
    }

    public virtual void Show()
    {
        m_bShow = true;

        foreach (MyUIUnitBase unit in m_childView)
        {
            unit.Show();
        }
    }

    public virtual void SetHide()
    {
        NGUITools.SetActive(gameObject, false);

        Hide();
    }

    public virtual void Hide()
    {
        m_bShowFlag = false;

        // Clearing CurrentBoxID lets Mgr_EventBox.Update open the next queued box on a later
        // frame.
        if (UnitID == Mgr_EventBox.CurrentBoxID)
        {
            Mgr_EventBox.CurrentBoxID = UI_UNIT_ID.Unknown;
        }
        else if (UnitID == UI_UNIT_ID.Dlg_Background)
        {
            UISavedValue.CurrentDlg_UseBG = UI_UNIT_ID.Unknown;
        }

        m_bShow = false;

        foreach (MyUIUnitBase unit in m_childView)
        {
            unit.Hide();
        }

        if (IsDlg)
        {
            DlgMgr.instance.RemoveOpenedDlg(this);
        }
    }

    //---------------------------------------------------------------------------------------------------------------//

    public virtual void Refresh()
    {
        // Hidden units skip the refresh, and only active children are refreshed.
        if (!IsShow)
            return;

        foreach (MyUIUnitBase unit in m_childView)
        {
            if (unit.IsObjectActive())
            {
                unit.Refresh();
            }
        }
    }
    public virtual void RefreshPanel()
    {
        if (!IsShow)
            return;

        foreach (MyUIUnitBase unit in m_childView)
        {
            if (unit.IsObjectActive())
            {
                unit.RefreshPanel();
            }
        }
    }
    public virtual void RefreshInventory()
    {
        if (!IsShow)
            return;

        foreach (MyUIUnitBase unit in m_childView)
        {
            if (unit.IsObjectActive())
            {
                unit.RefreshInventory();
            }
        }
    }

    public virtual void Refresh_JustData()
    {

    }
	
    public virtual void RefreshMission()
    {
        if (!IsShow)
            return;

        // Unlike the other refreshes, this checks the parent's IsShow rather than whether each
        // child is active, so inactive children are refreshed too.
        foreach (MyUIUnitBase unit in m_childView)
        {
            if (IsShow)
            {
                unit.RefreshMission();
            }
        }
    }
    //---------------------------------------------------------------------------------------------------------------//

    public virtual void Escape()
    {
        Close();
    }

    /// <summary>
    /// Dialogs close through DlgMgr by UnitID, while views just deactivate and hide themselves.
    /// </summary>
    public virtual void Close()
    {
        if (IsDlg)
        {
            DlgMgr.instance.CloseUnit(UnitID);
        }
        else
        {
            SetHide();
        }
    }

    //---------------------------------------------------------------------------------------------------------------//

    public MyUIUnitBase FindParentDlg(GameObject go)
    {
        if (go == null)
        {
            return null;
        }

        // The search starts at the parent, so go itself is never returned even if it is a dialog.
        for (Transform trans = go.transform.parent; trans != null; trans = trans.parent)
        {
            MyUIUnitBase mub = trans.GetComponent<MyUIUnitBase>();
            if (mub != null && mub.IsDlg)
            {
                return mub;
            }
        }
        return null;
    }

    public void FindDlgThenClose()
    {
        if (IsDlg)
        {
            Close();
        }
        else
        {
            MyUIUnitBase dlg = FindParentDlg(gameObject);

            if (dlg != null)
                dlg.Close();
            else
                SetHide();
        }
    }

    //---------------------------------------------------------------------------------------------------------------//

    public virtual bool LookupView(UI_UNIT_ID unitID, ref MyUIUnitBase rUnit)
    {
        // Searches only this unit's collected child views by UnitID and returns the first match.
        foreach (MyUIUnitBase unit in m_childView)
        {
            if (unit.UnitID == unitID)
            {
                rUnit = unit;
                return true;
            }
        }

        return false;
    }
}
