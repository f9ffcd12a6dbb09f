/*
 * Shows the player's energy as current over maximum, gem and gold counts, the countdown to the
 * next energy change, and the current area's name. Start clears the labels once, guarded by
 * m_bStarted, so OnConnect can run it first when the connection arrives before the engine calls
 * Start. OnConnect then shows the view, and Show refreshes the energy and money texts and the area
 * name. Update rewrites the countdown every frame. The three plus buttons open the cash shop
 * dialog, each with its own index.
 */
using UnityEngine;
using ION.Share;
using ION.Rule;
using ION.Simulation;

public class View_Dungeon_MoneyInfo : MyUIUnitBase
{

    public UILabel textEnergy;
	public UILabel textGem;
	public UILabel textGold;

    public UILabel textEnergyTime;

    public UILabel textFieldName;

    /// <summary>
    /// Makes Start's label clearing run once, whichever of the engine or OnConnect calls it first.
    /// </summary>
    bool m_bStarted = false;

	protected override void Start()
	{
        if (m_bStarted)
        {
            return;
        }
        m_bStarted = true;


		base.Start();

        UIHelper.ClearLabel(textEnergy, true);
        UIHelper.ClearLabel(textGem, true);
        UIHelper.ClearLabel(textGold, true);
        UIHelper.ClearLabel(textEnergyTime, true);
        UIHelper.ClearLabel(textFieldName);
	}

    public override void OnConnect()
    {
        if (m_bStarted == false)
        {
            Start();
        }

        base.OnConnect();

        Show();
    }

    protected override void Update()
    {
        base.Update();


        // The countdown is hidden while dungeon time is stopped, though its text still updates
        // below.
        NGUITools.SetActive(textEnergyTime.gameObject, !UISavedValue.IsDeungeonTimeStop);

        SetData_EnergyTime();
    }

    public override void Show()
    {
        base.Show();

        Refresh();

        SetFieldName();
    }

    void SetData_Energy()
    {
        if (NGUI_Main.IsTest == false)
        {
            CClientLand Land = CClientSimulationComponent.Instance.Land;
            // Current 7 with Maximum 10 shows "7/10".
            textEnergy.text = string.Format("{0}/{1}", Land.Ep.Current, Land.Ep.Maximum);
        }
    }

    void SetData_Money()
    {
        if (NGUI_Main.IsTest == false)
        {
            CClientLand Land = CClientSimulationComponent.Instance.Land;
            textGem .text = Land.Money.Gem.ToString();
            textGold.text = Land.Money.Gold.ToString();
        }
    }

    void SetFieldName()
    {
        if (NGUI_Main.IsTest == false)
        {
            CClientArea Area = CClientSimulationComponent.Instance.Area;

            uint nAreaIndex = Area.AreaIndex;

            CAreaText AreaText = null;
            // A missing table entry leaves the label as it is, except in the editor, where area
            // index 1203 would show "1203".
            if (UITableHelper.instance.AreaTextTable.LookupData(nAreaIndex, ref AreaText))
            {
                textFieldName.text = AreaText.Name;
            }
            else
            {
                if (Application.isEditor)
                {
                    textFieldName.text = nAreaIndex.ToString();
                }
            }
        }
    }

    public override void Refresh()
    {
        base.Refresh();

        SetData_Energy();
        SetData_Money();
    }

    void OnClick_Plus_Energy()
    {
        // All three plus buttons open the same dialog and differ only in the index passed, 3, 1 or
        // 2.
        UIHelper.OnClick_Shotcut(SHORT_CUT_TYPE.OPEN_MENU, UI_UNIT_ID.Dlg_CashShop, 3, true);
    }

    void OnClick_Plus_Gold()
    {
        UIHelper.OnClick_Shotcut(SHORT_CUT_TYPE.OPEN_MENU, UI_UNIT_ID.Dlg_CashShop, 1, true);
    }

    void OnClick_Plus_Gem()
    {
        UIHelper.OnClick_Shotcut(SHORT_CUT_TYPE.OPEN_MENU, UI_UNIT_ID.Dlg_CashShop, 2, true);
    }

    void SetData_EnergyTime()
    {

        // Update calls this every frame, so an unassigned label is skipped here.
        if (textEnergyTime == null)
        {
            return;
        }
	
        if (NGUI_Main.IsTest == false)
        {
            CClientLand Land = CClientSimulationComponent.Instance.Land;

            System.TimeSpan timeSpan = new System.TimeSpan(0);

            System.DateTime Now = System.DateTime.Now;


            // Shows zero when energy is full or the change time has passed; e.g. a ChangeTime 90 s
            // ahead shows a 90-second span.
            if (Land.Ep.Current >= Land.Ep.Maximum || Land.ChangeTime <= Now)
            {
				timeSpan = new System.TimeSpan(0, 0, 0);
            }
            else
            if (Land.ChangeTime > Now)
            {
				timeSpan = Land.ChangeTime - Now;
            }


            textEnergyTime.text = UIHelper.GetStringEnergyTime(timeSpan);
        }
        else
        {
            // In test mode the current time is formatted instead of a span.
            textEnergyTime.text = UIHelper.GetStringEnergyTime(System.DateTime.Now);
        }
    }
}
