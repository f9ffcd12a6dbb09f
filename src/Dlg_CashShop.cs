/*
 * Cash shop dialog that tells GameMain when the shop opens and closes, guarded by IsShow so
 * repeated Show or Hide calls don't notify twice.
 */
using System;
using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class Dlg_CashShop : Dlg_ViewBase
{
	public enum Type
	{
		GOLD = 1,
		GEM = 2,
		ENERGY = 3,
	}
	
	public override void Show()
	{
		if (!IsShow)
		{
			if (GameMain.This != null)
			{
				GameMain.This.ShopStart();
			}
		}
		base.Show();
	}
	
	public override void Hide()
	{
		if (IsShow)
		{
			if (GameMain.This != null)
			{
				GameMain.This.ShopEnd();
			}
			
			UIHelper.CheckEnergyInDungeon();
			
			if (!NGUI_Main.IsTest)
			{
				CClientLand rLand = CClientSimulationComponent.Instance.Land;
				// On closing, a saved dungeon-clear reward popup opens only while energy is not
				// empty, and the saved index is reset so the popup opens once.
				if (UISavedValue.DungeonClearAreaIndex != 0 && !rLand.Ep.IsEmptyPoint())
				{
					UIOpenHelper.OpenPopup_DungeonReward(UISavedValue.DungeonClearAreaIndex);
					UISavedValue.DungeonClearAreaIndex = 0;
				}
			}
		}
		base.Hide();
	}
}
