/*
 * Static helpers that send analytics events through GameMain.SendFlurry. For hunting,
 * Set_HuntingArea stores an area and its start time, and Record_Hunting later reports the area and
 * the whole minutes spent, then clears it. The other methods map a flag or type number to a
 * parameter name and send it with an item or mission number.
 */
using System;
using UnityEngine;

public class UIFlurryHelper
{
	/// <summary>
	/// Shared static state, where 0 means no area is being timed.
	/// </summary>
	private static uint			EnterDungeonArea;
	private static DateTime		Time_EnterDungeon;


	public static void Clear_HuntingArea()
	{
		EnterDungeonArea	= 0;
	}

	public static void Set_HuntingArea(uint	idxArea)
	{
		EnterDungeonArea	= idxArea;
		// Local wall-clock time, so the measured span can be affected by clock changes.
		Time_EnterDungeon	= System.DateTime.Now;
	}

	public static void Record_Hunting()
	{
		if ( EnterDungeonArea != 0 )
		{
			DateTime		time_Curr = System.DateTime.Now;
			TimeSpan		timeSpan = time_Curr - Time_EnterDungeon;
			// Minutes are truncated, so 2 minutes 50 seconds sends 2. A stay under one minute
			// sends nothing but still clears the area.
			int				timeMin = (int)timeSpan.TotalMinutes;

			if ( timeMin > 0 )
			{
				string valueArea = EnterDungeonArea.ToString();

				// Two events are sent. The first uses the Area parameter name with the area
				// number. The second is keyed by the area number itself, with the minutes as its
				// value.
				GameMain.This.SendFlurry( C2SFlurryScript.Event_ID.Game_Hunting_Area.ToString()
				                         , C2SFlurryScript.ParamName.Area.ToString()
				                         , valueArea );

				GameMain.This.SendFlurry( C2SFlurryScript.Event_ID.Game_Hunting_Area.ToString()
				                         , valueArea
				                         , timeMin.ToString() );
			}

			Clear_HuntingArea();
		}


	}

	public static void Record_ItemBuy_CashShop(uint idxItem, bool bDirect)
	{
		// true maps to InTown and false maps to InDungeon.
		string valuePlase = bDirect == true ? C2SFlurryScript.ParamName.InTown.ToString() : C2SFlurryScript.ParamName.InDungeon.ToString();

		GameMain.This.SendFlurry( C2SFlurryScript.Event_ID.Game_ItemBuy_CashShop_ItemNo.ToString()
		                         , valuePlase
		                         , idxItem.ToString() );
	}

	public static void Record_ItemBuy_Normal(uint idxItem, bool bDirect)
	{
		string valuePlase = bDirect == true ? C2SFlurryScript.ParamName.InTown.ToString() : C2SFlurryScript.ParamName.InDungeon.ToString();

		GameMain.This.SendFlurry( C2SFlurryScript.Event_ID.Game_ItemBuy_Normal_ItemNo.ToString()
		                         , valuePlase
		                         , idxItem.ToString() );
	}

	public static void Record_ItemForge(bool bByMoney, uint idxTargetItem)
	{
		// true maps to Money and false maps to Gem.
		string valueMoneyOrGem = bByMoney == true ? C2SFlurryScript.ParamName.Money.ToString() : C2SFlurryScript.ParamName.Gem.ToString();

		GameMain.This.SendFlurry( C2SFlurryScript.Event_ID.Game_ItemForge_ItemNo.ToString()
		                         , valueMoneyOrGem
		                         , idxTargetItem.ToString() );
	}

	public static void Record_ItemEnchant(int nType, uint idxTargetItem)
	{
		string valueType = string.Empty;
		// 1 maps to Gem, 2 to Money and 3 to Stone. Any other value sends an empty parameter name.
		switch(nType)
		{
		case 1:
			valueType = C2SFlurryScript.ParamName.Gem.ToString();
			break;
			
		case 2:
			valueType = C2SFlurryScript.ParamName.Money.ToString();
			break;
			
		case 3:
			valueType = C2SFlurryScript.ParamName.Stone.ToString();
			break;
		}


		GameMain.This.SendFlurry( C2SFlurryScript.Event_ID.Game_ItemEnchant_ItemNo.ToString()
		                         , valueType
		                         , idxTargetItem.ToString() );
	}

	public static void Record_MissionComplete(uint idxMission)
	{
		GameMain.This.SendFlurry( C2SFlurryScript.Event_ID.Game_Mission_MissionNo.ToString()
		                         , C2SFlurryScript.ParamName.Complete.ToString()
		                         , idxMission.ToString() );
	}

}
