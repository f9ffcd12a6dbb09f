/*
 * Shows a completed mission's name and reward, and may start a tutorial when closed. Start plays a
 * sound and reads a CClientMission from the popup's UserData, closing at once if it is null.
 * SetData then writes the mission's name into the description label and passes the mission index
 * to missionRewardMgr. Hide hides the popup and then asks DlgMgr to refresh missions. When closed
 * in town, OnClick_Close opens any tutorial linked to the mission before closing.
 */
using UnityEngine;
using ION.Rule;
using ION.Simulation;
using ION.Share;

/// <summary>
/// 미션완료 팝업 화면의 Controller이다.
/// </summary>
/// <para>클래스명 : View_Popup_MissionComplete</para>
/// <para>작성일 : 2013-06-24 </para>
public class
View_Popup_MissionComplete : View_PrefabBase
{
	public UILabel Text_Description;

	public MissionRewardMgr missionRewardMgr;	

	#region property [ protected ]

	protected CClientShareComponent ShareComponent
	{
		get { return CClientShareComponent.Instance; }
	}


	protected CClientSimulationComponent SimulationComponent
	{
		get { return CClientSimulationComponent.Instance; }
	}


	#endregion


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
	    ION_GameSoundManager.PlaySoundOneshot( "Sound/FX/UI/Mission_Complete" );

	    Dlg_Popup.Config popupData = ( Dlg_Popup.Config )UserData;
		// A reference cast, so a null UserData becomes a null Mission and is handled just below.
		CClientMission Mission = ( CClientMission )popupData.UserData;

		if(Mission == null)
		{
			Close();
			return;
		}

		uint idxMission = Mission.MissionIndex;


		SetData( idxMission );

	} // Start()


	public override void
	Hide()
	{
		base.Hide();
		// The refresh runs after the base Hide on every hide, whether or not the popup was closed
		// by the button.
		DlgMgr.instance.MissionRefresh();
	}


	#endregion


	//***************************************************************

	#region function [ private ]

	//***************************************************************


	private void
	SetData( uint idxMission )
	{
	    //-------------------------------
		Clear();


		//-------------------------------
		// Static Data
		CMissionText		MissionText		= null;

		// On a missing text row, the label stays cleared and the reward manager is not set.
		if( UITableHelper.instance.MissionTextTable.LookupData( idxMission, ref MissionText ) == false )
		{
			CDebugRule.Error( "MissionTextTable Error : idxMission : " + idxMission );
			return;
		}


		//-------------------------------
		Text_Description.text = UIHelper.STR( 130, MissionText.Name );

		missionRewardMgr.SetMission( idxMission );
	} // SetData()




    private void
    Clear()
    {
		// Labels
		UIHelper.ClearLabel( Text_Description );
	} // Clear()




	

	private void
	OnClick_Close()
	{
		Dlg_Popup.Config popupData = ( Dlg_Popup.Config )UserData;

		// Outside town the tutorial lookup is skipped and the popup just closes.
		if( NGUI_Main.Instance.PageController.IsTown() == true )
		{
			CClientMission				Mission				= ( CClientMission )popupData.UserData;


	   		//---------------------
			uint						idxTutorial			= 0;

			// The tutorial opens only when the mission index maps to a tutorial index.
			if( UITableHelper.instance.LookupMissionCompleteToTutorial( Mission.MissionIndex, ref idxTutorial ) == true )
			{
				UIOpenHelper.OpenTutorial( idxTutorial );
			}
		}

		Close();
	}

	#endregion


} // class View_Popup_MissionComplete
