/*
 * Fills the gem and gold labels from the simulation's land when the LAND_MONEY refresh fires. The
 * labels are left as they were in test mode or while there is no land; Clear blanks them, and a
 * missing label is skipped.
 */
using UnityEngine;

/// <summary>
/// Shows the land's gem and gold.
/// </summary>
public class AutoRefresh_LandMoney : AutoRefreshBase
{
    public UILabel textGem;
    public UILabel textGold;

    public override REFRESH_TYPE RefreshType
    {
        get { return REFRESH_TYPE.LAND_MONEY; }
    }

    public void Clear()
    {
        if (textGem != null) textGem.text = string.Empty;
        if (textGold != null) textGold.text = string.Empty;
    }

    public override void OnEvent_Refresh()
    {
        if (NGUI_Main.IsTest)
            return;

        ION.Simulation.CClientLand pLand = ION.Simulation.CClientSimulationComponent.Instance.Land;
        if (pLand == null)
            return;

        if (textGem != null) textGem.text = pLand.Money.Gem.ToString();
        if (textGold != null) textGold.text = pLand.Money.Gold.ToString();
    }
}
