/*
 * Placement-edit view: on Start it hides all unit popup menus, guarded by IsStarted. On Hide it
 * turns off GameMain's place edit mode, restores the popups and closes any open build menu; its
 * main button just closes the view.
 */
using UnityEngine;

public class View_Redegin : View_PrefabBase
{
    protected override void Start()
    {
        if (IsStarted)
            return;

        base.Start();

        if(null != Mgr_UnitPopupMenu.instance)
            Mgr_UnitPopupMenu.instance.HideAll();
    }

    void OnClick_Redegin()
    {
        Close();
    }

    public override void Hide()
    {
        if (null != GameMain.This)
            GameMain.This.PlaceEditMode = false;

        if(null != Mgr_UnitPopupMenu.instance)
            Mgr_UnitPopupMenu.instance.ShowAll();

        if (Mgr_BuildMenu.instance != null)
            Mgr_BuildMenu.instance.CloseBuildMenu();
    }

    void OnClick_TestShortcut()
    {
        MessageBoxMgr.MB_Shortcut("Mission", ION.Rule.SHORT_CUT_TYPE.OPEN_MENU, UI_UNIT_ID.Dlg_Mission, 0, true);
    }
}
