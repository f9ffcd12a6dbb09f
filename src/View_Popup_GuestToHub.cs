/*
 * Lets a player choose whether a guest account keeps the guest's data or the hub account's data
 * when they are linked. Start stores the user ID string from the popup's UserData. Each choice
 * button opens a two-button confirmation and closes this popup. In that box, the right button
 * calls the matching use-guest or use-hub callback on Mgr_CallBack, and the left button calls the
 * cancel callback. Closing this popup calls the cancel callback directly with the same ID.
 */
using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Simulation;

/// <summary>
/// 게스트 계정 연동 선택 화면의 Controller이다.

/// </summary>

/// <para>클래스명 : View_Popup_GuestToHub</para>

/// <para>작성일 : 2014-02-24 </para>

public class View_Popup_GuestToHub : View_PrefabBase
{
	/// <summary>
	/// Set once in Start and forwarded unchanged as the UserData of every callback.
	/// </summary>
	private string m_UserID;

	protected CClientShareComponent ShareComponent
	{
		get { return CClientShareComponent.Instance; }
	}


	protected CClientSimulationComponent SimulationComponent
	{
		get { return CClientSimulationComponent.Instance; }
	}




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

		Dlg_Popup.Config popupData = ( Dlg_Popup.Config )UserData;

		m_UserID = (string)popupData.UserData; 

	} // Start()



	//***************************************************************

	#region function [ private ]

	//***************************************************************

	// NGUI UI Event

	private void
	OnClick_UseGuestData()
	{
		OpenMB_UseGuest( m_UserID );

		// The popup closes as soon as the confirmation is opened, so the final decision rests with
		// that box.
		Close();
	} // OnClick_UseGuestData()	


	private void
	OnClick_UseHubData()
	{
		OpenMB_UseHub( m_UserID );

		Close();
	} // OnClick_UseHubData()

	private void
	OpenMB_UseGuest( string strUser ) 
	{
		// The right button confirms and the left button cancels. Both receive strUser as their
		// data.
		MessageBoxMgr.MB_TwoButton
		( 
			new View_MB_TwoButton.Config()
			{
				message                      = UIHelper.STR( 410100007 ) ,
				Event_Target                 = Mgr_CallBack.This.gameObject ,
				Event_FunctionName_Right     = "Callback_AccountBind_UseGuest" ,
				Event_FunctionName_Left      = "Callback_AccountBind_Cancel" ,
				strButtonTitle_Left          = UIHelper.STR( 510000009 /** 닫기 */ ) ,
				strButtonTitle_Right         = UIHelper.STR( 510000008 /** 확인 */ ) ,
				UserData = strUser
			}
		);
	} // OpenMB_UseGuest()

	private void
	OpenMB_UseHub( string strUser ) 
	{
		MessageBoxMgr.MB_TwoButton
		( 
			new View_MB_TwoButton.Config()
			{
				message                      = UIHelper.STR( 410100008 ) ,
				Event_Target                 = Mgr_CallBack.This.gameObject ,
				Event_FunctionName_Right     = "Callback_AccountBind_UseHub" ,
				Event_FunctionName_Left      = "Callback_AccountBind_Cancel" ,
				strButtonTitle_Left          = UIHelper.STR( 510000009 /** 닫기 */ ) ,
				strButtonTitle_Right         = UIHelper.STR( 510000008 /** 확인 */ ) ,
				UserData = strUser
			}
		);
	} // OpenMB_UseHub()

    private void
    OnClick_Close()
    {
		// Closing here takes the same cancel path as the confirmation box's left button.
		Mgr_CallBack.This.Callback_AccountBind_Cancel( m_UserID );

		Close();
    } // OnClick_Close()




	#endregion

} // class View_Popup_GuestToHub
