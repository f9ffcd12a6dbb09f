/*
 * Shows the daily bonus for one day index and claims the land reward when the popup is closed.
 * Start reads a uint day index from the popup's UserData and passes it to every DailyBonus_Day
 * child. Outside test mode, OnClick_Close looks up that day's reward and checks that the inventory
 * can hold its item bundle. It then sends the land reward request and closes. If space runs short,
 * it shows an error and closes without sending. In test mode, closing only closes.
 */
using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Simulation;
/// <summary>
/// 일일 보상 화면의 Controller이다.

/// </summary>

/// <para>클래스명 : View_Popup_DailyBonus</para>

/// <para>작성일 : 2013-06-25 </para>

public class
View_Popup_DailyBonus : View_PrefabBase
{
	public MissionRewardMgr   missionRewardMgr;


	protected CClientShareComponent ShareComponent
	{
		get { return CClientShareComponent.Instance; }
	}


	protected CClientSimulationComponent SimulationComponent
	{
		get { return CClientSimulationComponent.Instance; }
	}


	#region Unity [ protected ]

	protected override void
	Start ()
	{
	    //-------------------------------
	    if( IsStarted == true )
	    {
	    	return;
	    }

	    //-------------------------------
	    base.Start();

	    //-------------------------------
	    if( NGUI_Main.IsTest == false )
	    {
	    	ION_GameSoundManager.PlaySoundOneshot( "Sound/FX/UI/Mission_Complete" );
	    }

	    //-------------------------------
	    Dlg_Popup.Config popupData = ( Dlg_Popup.Config )UserData;
	    // Unboxing to uint requires the caller to have boxed exactly a uint. Any other numeric
	    // type throws.
	    uint idxDaily = ( uint )popupData.UserData;


	    CDebugRule.Log( LOG_TYPE.DEBUG, "idxDaily : " + idxDaily );


	    // Unity skips inactive children by default here, so only active day widgets receive the
	    // index.
	    DailyBonus_Day[] incityDailyBonuses = base.GetComponentsInChildren<DailyBonus_Day>();
	    
		foreach( DailyBonus_Day db in incityDailyBonuses )
		{
		    db.SetDaily( idxDaily );
		}
	} // Start()


	#endregion


    //***************************************************************

	#region function [ private ]

	//***************************************************************

	// NGUI UI Event

	private void
	OnClick_Close()
	{
		if( NGUI_Main.IsTest == false )
		{
			Dlg_Popup.Config popupData = ( Dlg_Popup.Config )UserData;
			uint idxDaily = ( uint )popupData.UserData;



		    //-------------------------------
			CDailyRewardTable	DailyRewardTable	= null;

		    // If the table or the day's row is missing, the method returns without calling Close,
		    // so the popup stays open.
		    if( CClientShareComponent.Instance.LookupTable< CDailyRewardTable >( TABLE_TYPE.DAILY_REWARD, ref DailyRewardTable ) == false )
		    {
		    	CDebugRule.Error();
		    	return;
		    }


		    //-------------------------------
		    CDailyReward	DailyReward	= null;

		    if( DailyRewardTable.LookupData( idxDaily, ref DailyReward ) == false )
		    {
		    	CDebugRule.Error( "DailyRewardTable Error : idxDaily : " + idxDaily );
		    	return;
		    }
		    
		    CItemBundle		itemBudle		= DailyReward.ItemBundle;

		    if( itemBudle != null )
		    {
				// A bundle with ItemIndex 0 skips the space check and goes straight to sending the
				// reward.
				if( itemBudle.ItemIndex != 0 )
				{
					int nFullSlotCount	= 0;
					// nFullSlotCount is filled by the check and shown in the error text alongside
					// the inventory maximum.
					if( UIHelper.IsEnoughInventory( itemBudle.ItemIndex, itemBudle.Number, ref nFullSlotCount ) == false )
					{
				    	MessageBoxMgr.MB_Error( UIHelper.STR( 410010010, nFullSlotCount, NGUI_Main.Instance.InventoryMaxCount, 1 ) );
				    	
				    	Close();

				    	return;
					}
				}
		    }
		    

		    //-------------------------------
		    if( SimulationComponent.SendLandReward() == false )
		    {
		    	CDebugRule.Error();
		    }
		}

		Close();
	} // OnClick_Close()


	#endregion


}  // class View_Popup_DailyBonus
