/*
 * Test-only buttons: hidden on Start, they can be shown only when NGUI_Main.IsTest is set, and one
 * opens hero select.
 */
using UnityEngine;

public class View_FriendTownTestButtons : MyUIUnitBase
{
    protected override void Start()
    {
        base.Start();
		SetHide();
    }

    public override void SetShow()
    {
        if(NGUI_Main.IsTest)
            base.SetShow();
    }

    void OnClick_OpenHeroSelect()
    {
        DlgMgr.instance.OpenUnit(UI_UNIT_ID.Dlg_HeroSelect, null);
    }
}
