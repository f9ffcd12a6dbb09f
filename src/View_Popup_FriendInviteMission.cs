/*
 * Shows an invite mission's bonus steps and, on close, claims the reward or sends the player to
 * invite friends. Start and OnClick_Close both resolve the mission through LookupMission.
 * LookupMission reads a CSimulationIdentity from the popup's UserData and looks it up in the
 * land's mission inventory. Start passes the mission index to every FriendInviteMission_Bonus
 * child. Outside test mode, closing a completed mission requests its reward. Closing an incomplete
 * one opens the friend dialog on its friend-call tab. Either way the popup then closes.
 */
using UnityEngine;
using ION.Rule;
using ION.Simulation;
using ION.Share;
/// <summary>
/// 초대 미션 팝업 (친구 초대 포함) 화면의 Controller이다.
/// </summary>
/// <para>클래스명 : View_Popup_FriendInviteMission</para>
/// <para>작성일 : 2013-07-24 </para>
public class View_Popup_FriendInviteMission : View_PrefabBase
{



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


	//***************************************************************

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
	    CClientMission Mission = null;
		// If the lookup fails, Start logs an error and returns, leaving the bonus children unset.
		if( LookupMission( ref Mission ) == false )
		{
			CDebugRule.Error();
			return;
		}


	    //-------------------------------
	    FriendInviteMission_Bonus[] bonuses = GetComponentsInChildren<FriendInviteMission_Bonus>();
	    foreach( FriendInviteMission_Bonus fb in bonuses )
	    {
	    	fb.SetCurrentMission( Mission.MissionIndex );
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
			CClientMission Mission = null;
		    // A failed lookup returns before Close, so the popup stays open.
		    if( LookupMission( ref Mission ) == false )
		    {
		    	CDebugRule.Error();
		    	return;
		    }
		    
		    if( Mission.IsComplete() )
		    {
		    	UIHelper.RequestMissionReward( Mission.Self );
		    }
		    else
		    {
		    	// The tab index is stored before the friend dialog is opened.
		    	UIHelper.ShortcutData_TabIndex = (int)View_NewFriend.eTAB.FRIEND_CALL;
		    	DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_New_Friend );
		    }
		} // if


		Close();

	} // OnClick_Close()





	

	private bool
	LookupMission( ref CClientMission rMission )
	{
    	Dlg_Popup.Config popupData = ( Dlg_Popup.Config )UserData;
		// The popup's UserData must be the mission's CSimulationIdentity.
		CSimulationIdentity idMission = ( CSimulationIdentity )popupData.UserData;


		CClientLand Land = SimulationComponent.Land;
		return Land.MissionInventory.LookupContent< CClientMission >( idMission, ref rMission );
		    	
	} // LookupMission()


	#endregion


} // class View_Popup_FriendInviteMission
