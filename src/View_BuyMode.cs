/*
 * While buy mode is open, hides all unit popup menus and the town menu bar, then brings both back
 * on Hide; a second Start returns early once IsStarted is set.
 */
using UnityEngine;

public class View_BuyMode : View_PrefabBase
{
    protected override void Start()
    {
        if (IsStarted)
            return;

        base.Start();

        if(null != Mgr_UnitPopupMenu.instance)
            Mgr_UnitPopupMenu.instance.HideAll();

		UIOpenHelper.VisibleTownMenuBar(false);
    }

    public override void Hide()
    {
		UIOpenHelper.VisibleTownMenuBar(true);

        if(null != Mgr_UnitPopupMenu.instance)
            Mgr_UnitPopupMenu.instance.ShowAll();
    }
}
