/*
 * Routes the wing menu's two buttons to open the upgrade or extraction view through the parent.
 */
using UnityEngine;
using ION.Rule;
using ION.Simulation;

public class View_NewWingUI_Select : MyUIUnit_MultiViewBase
{
    private void OnClick_Upgrade()
    {
        Parent.OpenView(UI_UNIT_ID.View_NewWing_Upgrade);
    }
    private void OnClick_Extract()
    {
        Parent.OpenView(UI_UNIT_ID.View_NewWing_Extract);
    }
}
