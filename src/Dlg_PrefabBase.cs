/*
 * Base for dialogs whose content is a view instantiated from PrefabView. The first Show creates it
 * far away under this object and calls SetShow on it. Hide destroys it and clears TargetView, so
 * each show after a hide builds a fresh view. Refreshes, Escape and LookupView are forwarded to
 * the view when one exists.
 */
using UnityEngine;
using ION.Rule;

public class Dlg_PrefabBase : MyUIUnit_DLG
{
    public GameObject PrefabView;
    public View_PrefabBase TargetView { get; set; }
    
    public override void Init()
    {
        if (m_bInit) return;

        base.Init();

        if (TargetView != null)
            TargetView.Init();
    }

    public override void Show()
    {
        base.Show();

        // Later Show calls while the view exists only re-show it, so a changed PrefabView takes
        // effect only after a Hide.
        if (TargetView != null)
        {
            TargetView.Show();
        }
        else
        {
            GameObject clone = NGUITools.AddChild_FarAway(gameObject, PrefabView);
            TargetView = clone.GetComponent<View_PrefabBase>();
            TargetView.ParentDlg = this;
            TargetView.SetShow();
        }
    }

    public override void Refresh()
    {
        base.Refresh();

        if (TargetView != null)
            TargetView.Refresh();
    }

    public override void RefreshPanel()
    {
        base.RefreshPanel();

        if (TargetView != null)
            TargetView.RefreshPanel();
    }

    public override void RefreshInventory()
    {
        base.RefreshInventory();

        if (TargetView != null)
            TargetView.RefreshInventory();
    }

    public override void RefreshMission()
    {
        base.RefreshMission();

        if (TargetView != null)
            TargetView.RefreshMission();
    }

    public override void Hide()
    {
        // The view is hidden before it is destroyed, and TargetView is nulled so the next Show
        // instantiates again.
        if(TargetView != null)
        {
            TargetView.Hide();
            NGUITools.Destroy(TargetView.gameObject);
            TargetView = null;
        }   

        base.Hide();
    }

    public override void Escape()
    {
        // The view can block the escape by returning false; with no view, the base escape always
        // runs.
        if (TargetView == null || TargetView.Escape())
        {
            base.Escape();
        }
    }

    public override bool LookupView(UI_UNIT_ID unitID, ref MyUIUnitBase rUnit)
    {
        if(TargetView != null)
            return TargetView.LookupView(unitID, ref rUnit);

        return false;
    }
}
