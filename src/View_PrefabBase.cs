/*
 * Base for UI views inside a MyUIUnit_DLG dialog. It collects the MyUIUnitBase units beneath it
 * and passes Show, Hide and the Refresh calls on to them. UserData, IsOnTutorial and Close need
 * ParentDlg set, while IsShow reports false without it. SetShow activates the object and defers
 * Show to the next Update, and a set m_bRefresh defers Refresh the same way. A TweenPosition on
 * the object marks the view as moving until the tween calls OnFinish_Move.
 */
using System.Collections.Generic;
using ION.Rule;
using UnityEngine;

public class View_PrefabBase : MonoBehaviour
{
    #region Variable(s)
    /// <summary>
    /// Filled once in Awake with every MyUIUnitBase under this object, inactive ones included,
    /// except units reporting IsDlg.
    /// </summary>
    protected List<MyUIUnitBase> m_childView = new List<MyUIUnitBase>(0);

    public object UserData { get { return ParentDlg.UserData; } }
    public MyUIUnit_DLG ParentDlg { get; set; }

    public bool IsMovingNow { get; set; }

    public bool IsShow
    {
        get { return (ParentDlg != null) ? ParentDlg.IsShow : false; }
    }

    public bool IsStarted 
    {
        get { return m_bStarted; }
    }
    
    public bool IsAwaked
    {
        get { return m_bAwaked; }
    }
    
    public bool IsOnTutorial
    {
        get
        {
            return ParentDlg.IsOnTutorial;
        }
    }
    // IsInited는 Unity Property 충돌나서 IsAreadyInit로 변경함
    public bool IsAreadyInit
    {
        get { return m_bInit; }
    }

    private Vector3 m_startPos;
    private bool m_bAwaked = false;
    private bool m_bStarted = false;
    private bool m_bInit;

    protected bool m_bRefresh;
    private bool m_bShowFlag;
    #endregion

    #region Unity Event(s)
    public bool IsResetPositionOnShow;

    protected virtual void Awake()
    {
        if (IsAwaked == true) return;

        m_bAwaked = true;

        // Show restores this captured position when IsResetPositionOnShow is set.
        m_startPos = this.transform.localPosition;

        AddChild(transform);

        TweenPosition tween = this.GetComponent<TweenPosition>();
        if (tween != null)
        {
            // IsMovingNow starts true only when a tween exists; the tween's finish callback clears
            // it.
            IsMovingNow = true;
            tween.eventReceiver = gameObject;
            tween.callWhenFinished = "OnFinish_Move";
        }
    }

    protected virtual void Start()
    {
        // Runs Awake first if needed, so Refresh, Show or Init on a view Unity has not started yet
        // still collects its children.
        if (IsAwaked == false) Awake();
        if (m_bStarted == true)
            return;

        m_bStarted = true;
    }

    protected virtual void Update()
    {
        // A pending show takes the whole frame, and any pending refresh waits for a later Update.
        // When not tweening, the view snaps to its local origin, and Show may then move it back to
        // m_startPos.
        if (m_bShowFlag == true)
        {
            m_bShowFlag = false;

            if (IsMovingNow == false)
            {
                this.transform.localPosition = Vector3.zero;
            }

            Show();
        }
        else if (m_bRefresh == true)
        {
            Refresh();
            m_bRefresh = false;
        }
    }
    #endregion

    #region Method(s)
    #region API Function
    public virtual void Close()
    {
        ParentDlg.Close();
    }

    public virtual void Refresh()
    {
        // Only units whose IsShow is true are refreshed. RefreshPanel, RefreshInventory and
        // RefreshMission follow the same rule.
        if (IsStarted == false) Start();

        foreach (MyUIUnitBase item in m_childView)
        {
            if (item.IsShow)
            {
                item.Refresh();
            }
        }
    }

    public virtual void RefreshPanel()
    {
        if (IsStarted == false) Start();

        foreach (MyUIUnitBase item in m_childView)
        {
            if (item.IsShow)
            {
                item.RefreshPanel();
            }
        }
    }

    public virtual void RefreshInventory()
    {
        if (IsStarted == false) Start();

        foreach (MyUIUnitBase item in m_childView)
        {
            if (item.IsShow)
            {
                item.RefreshInventory();
            }
        }
    }

    public virtual void RefreshMission()
    {
        if (IsStarted == false) Start();

        foreach (MyUIUnitBase item in m_childView)
        {
            if (item.IsShow)
            {
                item.RefreshMission();
            }
        }
    }
    public virtual void Init()
    {
        if (IsStarted == false) Start();

        m_bInit = true;
    }

    public virtual void SetShow()
    {
        if (NGUITools.GetActive(gameObject) == false)
        {
            NGUITools.SetActive(gameObject, true);
        }

        m_bShowFlag = true;
    }

    public virtual void Show()
    {
        if (IsStarted == false) Start();


        if (IsResetPositionOnShow == true)
        {
            this.transform.localPosition = m_startPos;
        }

        // Show and Hide filter on the unit's GameObject being active, not on IsShow as the refresh
        // methods do.
        foreach (MyUIUnitBase item in m_childView)
        {
            if (NGUITools.GetActive(item.gameObject))
            {
                item.Show();
            }
        }
    }

    public virtual void Hide()
    {
        // Cancels any show or refresh queued for the next Update.
        m_bRefresh = false;
        m_bShowFlag = false;

        foreach (MyUIUnitBase item in m_childView)
        {
            if (NGUITools.GetActive(item.gameObject))
            {
                item.Hide();
            }
        }
    }

    public virtual void OnFinish_Move()
    {
        IsMovingNow = false;
    }
    #endregion

    protected void AddChild(Transform trans)
    {
        // The search includes inactive objects. Calling AddChild twice on the same transform adds
        // duplicates, and RemoveChild removes one entry per match.
        MyUIUnitBase[] child_views = trans.GetComponentsInChildren<MyUIUnitBase>(true);

        foreach (MyUIUnitBase item in child_views)
        {
            if (!item.IsDlg)
                m_childView.Add(item);
        }
    }

    protected void RemoveChild(Transform trans)
    {
        MyUIUnitBase[] child_views = trans.GetComponentsInChildren<MyUIUnitBase>(true);

        foreach (MyUIUnitBase item in child_views)
        {
            if(!item.IsDlg)
                m_childView.Remove(item);
        }
    }
    
    public virtual bool IsCanEscape()
    {
        return true;
    }

    public virtual bool Escape()
    {
        // Escape only returns IsCanEscape, so overriding IsCanEscape changes both.
        return IsCanEscape();
    }
    
    public virtual bool LookupView(UI_UNIT_ID unitID, ref MyUIUnitBase rView)
    {
        // Returns the first child unit with the ID; rView is left unchanged when none matches.
        foreach (MyUIUnitBase item in m_childView)
        {
            if (item.UnitID == unitID)
            {
                rView = item;
                return true;
            }
        }

        return false;
    }
    #endregion
}
