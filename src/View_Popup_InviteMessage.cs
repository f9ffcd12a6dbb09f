/*
 * Lets the player pick a message to attach to a friend call or a friend rejection, then sends it.
 * Start reads a Config from the popup's UserData. It shows either the invite or the reject object
 * group, then builds one clickable node per message in the matching table list. Clicking a node
 * sends that message and closes the popup. Skip sends the mode's default message and closes. Close
 * sets m_bCloseForUser, and the Hide override uses it. In test mode, sending only logs the message
 * index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ION.Rule;
using ION.Share;
using ION.Simulation;

/// <summary>
/// 초대메시지 화면의 Controller이다.

/// </summary>

/// <para>클래스명 : View_Popup_InviteMessage</para>

/// <para>작성일 : 2013-08-09 </para>

public class View_Popup_InviteMessage : View_PrefabBase
{
	public class Config
	{
	    public bool isInvite;

	    /// <summary>
	    /// The friend who receives the call or rejection.
	    /// </summary>
	    public CSimulationIdentity idFriend;

	} // class Config


	public UIGrid Grid_Message;
	public GameObject prefabMessageUnit;

	/// <summary>
	/// Shown only in invite mode. ObjectsForReject is shown only in reject mode.
	/// </summary>
	public GameObject[] ObjectsForInvite = new GameObject[0];

	public GameObject[] ObjectsForReject = new GameObject[0];


	/// <summary>
	/// Its settings are copied onto the UIDragObject added to each message node.
	/// </summary>
	public UIDragObject DragObjectScriptSample;

	/// <summary>
	/// Set only by Close. Hide then sends the default message unless the user closed the popup.
	/// </summary>
	private bool m_bCloseForUser;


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
	    Dlg_Popup.Config popupData = ( Dlg_Popup.Config )UserData;
	    Config viewData = ( Config )popupData.UserData;

	    bool isInvite = viewData.isInvite;



	    // isInvite drives both which object group is visible and which table list becomes nodes.
	    CheckObject( isInvite );
		CreateList( isInvite );


	} // Start()


	#endregion



	//***************************************************************

	#region function [ private ]

	//***************************************************************
	private void
	CreateList( bool isInvite )
	{
	    //-------------------------------
		Clear();

	    //-------------------------------
	    // Static Data
		CInviteMessageTable         inviteMessageTable  = null;


		if( ShareComponent.LookupTable< CInviteMessageTable >( TABLE_TYPE.INVITE_MESSAGE, ref inviteMessageTable ) == false )
		{
		    CDebugRule.Error();
		    return;
		} // if


		List < CInviteMessage >		messageList;


		if( isInvite == true )
		{
			messageList = inviteMessageTable.InviteList;
		} // if
		else
		{
			// Any value other than true uses the reject list.
			messageList = inviteMessageTable.RejectList;
		} // else


	    //-------------------------------
	    foreach( CInviteMessage inviteMessage in messageList )
	    {
	    	AddMessageNode( inviteMessage );
	    }


	}



	private void
	AddMessageNode( CInviteMessage inviteMessage )
	{
		// Each node becomes a child of the grid and is tracked in m_MessageItems so Clear can
		// destroy it.
		GameObject go = NGUITools.AddChild( Grid_Message.gameObject , prefabMessageUnit );

		UIDragObject udo = go.AddComponent< UIDragObject >();
		udo.Copy( DragObjectScriptSample );

		UIButtonMessage btnMsg = go.GetComponent<UIButtonMessage>();

		btnMsg.target = gameObject;

		// NGUI's UIButtonMessage passes its own GameObject as the argument. OnClick_Message uses
		// it to read the node's Unit_InviteMessage.
		btnMsg.functionName = "OnClick_Message";

		Unit_InviteMessage unitMsg = go.GetComponent<Unit_InviteMessage>();

		unitMsg.SetMessage( inviteMessage );

		m_MessageItems.Add( go );
	} // AddMessageNode

	private void
	Clear()
	{
		foreach( GameObject go in m_MessageItems )
		{
			// Nodes are destroyed at once, so a rebuild never sits on top of old ones.
			Object.DestroyImmediate( go );
		} // foreach

		m_MessageItems.Clear();
	}

	private void
	CheckObject( bool isInvite )
	{
		foreach( GameObject obj in ObjectsForInvite )
		{
			NGUITools.SetActive( obj , isInvite );
		}

		foreach( GameObject obj in ObjectsForReject )
		{
			NGUITools.SetActive( obj , ( !isInvite ) );
		}
	}

    private void
    OnClick_Message( GameObject go )
    {
    	Unit_InviteMessage itemMessage = go.GetComponent< Unit_InviteMessage >();


		// Sends the index of the message stored on the clicked node.
		DoSendFriendCallOrReject( itemMessage.InviteMessage.idxMessage );

    	Close();
    } // OnClick_Message()


    private void
    OnClick_Close()
    {
    	Close();
    } // OnClick_Close()


    private void
    OnClick_Skip()
    {
    	Dlg_Popup.Config     popupData   = ( Dlg_Popup.Config )UserData;
    	Config               viewData    = ( Config )popupData.UserData;
    	bool				bInvite		= viewData.isInvite;


    	if( bInvite == true )
    	{
			// Skip sends the table's default index for the current mode instead of a picked
			// message.
			DoSendFriendCallOrReject( CInviteMessageTable.DefaultInviteIndex );
    	}
    	else
    	{
			DoSendFriendCallOrReject( CInviteMessageTable.DefaultRejectIndex );
    	}


    	Close();
    } // OnClick_Skip()




    private void
    DoSendFriendCallOrReject( uint idxMessage )
    {
    	// In test mode nothing is sent, and the index is only logged.
    	if( NGUI_Main.IsTest == true )
    	{
    		CDebugRule.Log( LOG_TYPE.DEBUG, "DoSendFriendCallOrReject() idxMessage : " + idxMessage );
    		return;
    	} // if


	    //-------------------------------
	    Dlg_Popup.Config popupData = ( Dlg_Popup.Config )UserData;
	    Config viewData = ( Config )popupData.UserData;

		
		CSimulationIdentity idTarget = viewData.idFriend;
		CDebugRule.Assert( string.Empty, idTarget != null );


		CClientAvatar Hero = SimulationComponent.Hero;
		CDebugRule.Assert( string.Empty, Hero != null );

	    
	    bool isInvite = viewData.isInvite;
	    // The message index is sent as its decimal string. For example, index 12 is sent as "12".
	    string strMessage = idxMessage.ToString();



	    //-------------------------------
	    if( isInvite == true )
	    {
	    	CDebugRule.Log( LOG_TYPE.DEBUG, "SendFriendCall : " + strMessage );
			if( SimulationComponent.SendFriendCall( Hero, idTarget, strMessage ) == false )
			{
				// A failed send is only logged. The popup is closed by the caller regardless.
				CDebugRule.Error();
				return;
			}

	    } // if
	    else
	    {
	    	CDebugRule.Log( LOG_TYPE.DEBUG, "SendFriendReject : " + strMessage );
		    if( SimulationComponent.SendFriendReject( Hero, idTarget, strMessage ) == false )
		    {
		    	CDebugRule.Error();
		    	return;
		    }
	    }


	} // DoSendFriendCallOrReject




	public override void
	Close()
	{
		// Set before base.Close, so any Hide that follows skips the default send. A chosen message
		// is therefore not followed by a second one.
		m_bCloseForUser = true;

		base.Close();
	} // Close()


	public override void
	Hide()
	{
		if( m_bCloseForUser == false )
		{
			// Hidden any other way, the default message for the current mode is still sent.
			Dlg_Popup.Config popupData = ( Dlg_Popup.Config )UserData;
			Config viewData = ( Config )popupData.UserData;
			// In invite mode the default invite index is sent; otherwise the default reject index.
			DoSendFriendCallOrReject( viewData.isInvite == true ? CInviteMessageTable.DefaultInviteIndex : CInviteMessageTable.DefaultRejectIndex );
		}

		base.Hide();
	} // Hide()




    #endregion




	//***************************************************************

	#region field [ private ]


	private System.Collections.ArrayList	m_MessageItems	= new System.Collections.ArrayList();

	#endregion





} // class View_Popup_InviteMessage
