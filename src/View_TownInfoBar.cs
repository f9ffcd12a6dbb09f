/*
 * Shows the town's level, experience gauge, energy, gems and gold from the client land, plus a
 * countdown for energy. Money, level and energy are written only on Show and Refresh, while the
 * energy timer is recomputed on every Update. Each setter returns early when its first label is
 * unassigned, and all but the timer do nothing in test mode. The plus buttons open the cash shop
 * on a category, but only while the town page is active.
 */
using UnityEngine;

public class View_TownInfoBar : MyUIUnitBase
{   
	public UILabel	textLevel;
	public UILabel	textExp;
	public UISlider	gaugeExp;

	public UILabel	textEnergy;
	public UILabel	textEnergyTime;
	public UILabel	textGem;
	public UILabel	textGold;
	
	protected override void Update()
	{
		base.Update();
		
		SetData_EnergyTime();
	}
	
	private void SetData_Money()
	{
		if(textGem == null)
			return;
		
		if(false == NGUI_Main.IsTest)
		{
			ION.Simulation.CClientLand pLand = ION.Simulation.CClientSimulationComponent.Instance.Land;
			
			textGem.text	= pLand.Money.Gem.ToString();
			textGold.text	= pLand.Money.Gold.ToString();
		}
	}
	
	private void SetData_LevelExp()
	{
		if(textLevel == null)
			return;
		
		if(false == NGUI_Main.IsTest)
		{
			ION.Simulation.CClientLand pLand = ION.Simulation.CClientSimulationComponent.Instance.Land; 
			
			// D2 pads the level to two digits, e.g. level 7 shows as 07.
			textLevel.text	= string.Format("{0:D2}", pLand.Level);
			textExp.text	= string.Format("{0}/{1}", pLand.Xp.Current, pLand.Xp.Maximum);
			// The slider takes the land's XP percent, and ForceUpdate applies it at once.
			gaugeExp.sliderValue = pLand.Xp.GetPercent();
			gaugeExp.ForceUpdate ();
		}
	}
	
	private void SetData_Energy()
	{
		if(textEnergy == null)
			return;

		if (false == NGUI_Main.IsTest)
		{
			ION.Simulation.CClientLand pLand = ION.Simulation.CClientSimulationComponent.Instance.Land; 
			
			textEnergy.text	= string.Format("{0}/{1}", pLand.Ep.Current, pLand.Ep.Maximum);
			
			// Energy is wrapped in an NGUI colour tag when it is zero or above its maximum, e.g.
			// 0/30 or 35/30.
			if(0 == pLand.Ep.Current || pLand.Ep.Current > pLand.Ep.Maximum )
				textEnergy.text = string.Format("[FF8278]{0}[-]", textEnergy.text);
		}
	}
	
	private void SetData_EnergyTime()
	{
		if(textEnergyTime == null)
			return;
		
		if (false == NGUI_Main.IsTest)
		{
			// This runs every frame, so it bails out until a land exists and has been updated.
			if(false == ION.Simulation.CClientSimulationComponent.Instance.IsExistLand())
				return;
			
			ION.Simulation.CClientLand pLand = ION.Simulation.CClientSimulationComponent.Instance.Land; 
			
			if(false == pLand.IsUpdate)
				return;
			
			System.DateTime currentTime = System.DateTime.Now;
			System.TimeSpan time = new System.TimeSpan(0);
						
			// At or above maximum a fixed 300-second span is shown; below it the time left until
			// ChangeTime; once ChangeTime has passed the span stays zero.
			if(pLand.Ep.Current >= pLand.Ep.Maximum)
			{
				time = new System.TimeSpan(0, 0, 300);
			}
			else if(pLand.ChangeTime > currentTime)
			{
				time = pLand.ChangeTime - currentTime;
			}
						
			textEnergyTime.text	= UIHelper.GetStringEnergyTime(time);
		}
		else
		{
			// In test mode the current clock time is passed in place of a span.
			textEnergyTime.text	= UIHelper.GetStringEnergyTime(System.DateTime.Now);
		}
	}
	
	public override void Show ()
	{
		base.Show ();
		
		Refresh ();
	}
	
	public override void Refresh ()
	{
		base.Refresh();
		
		SetData_Money();
		SetData_LevelExp();
		SetData_Energy();
	}
	
	void OnClick_Plus_Energy()
	{
		if (!NGUI_Main.Instance.PageController.IsTown())
			return;

		UIHelper.OnClick_Shotcut(ION.Rule.SHORT_CUT_TYPE.OPEN_MENU, UI_UNIT_ID.Dlg_CashShop, (int)ION.Rule.CATEGORY_TYPE.CATEGORY_ENERGY);
	}

	void OnClick_Plus_Gold()
	{
		if (!NGUI_Main.Instance.PageController.IsTown())
			return;

		UIHelper.OnClick_Shotcut(ION.Rule.SHORT_CUT_TYPE.OPEN_MENU, UI_UNIT_ID.Dlg_CashShop, (int)ION.Rule.CATEGORY_TYPE.CATEGORY_GOLD);
	}

	void OnClick_Plus_Gem()
	{
		if (!NGUI_Main.Instance.PageController.IsTown())
			return;

		UIHelper.OnClick_Shotcut(ION.Rule.SHORT_CUT_TYPE.OPEN_MENU, UI_UNIT_ID.Dlg_CashShop, (int)ION.Rule.CATEGORY_TYPE.CATEGORY_PEARL);
	}

	public void Clear()
	{
	}
}
