/*
 * Drives the phone login page by waiting on the hub script, then authenticating against the game
 * server. OnConnect attaches modules, registers the start-game callback and sets a flag that
 * Update polls until the hub script exists and reports its state complete. OnConnect_impl then
 * shows either the guest button or the hub login button. When the hub script fires the start-game
 * callback, DoGameStart connects at once if the tables are loaded; otherwise it starts table
 * loading and Update connects once the tables are ready. The connect coroutine calls ConnectDomain
 * and then Auth with the hub's player data. On failure it restores the buttons so the player can
 * try again.
 */
using UnityEngine;
using System.Collections;

using ION.Simulation;
using ION.Network;

using ION.Rule;
using ION.Share;
using ION.Task;

public class LoginPageForHub : MonoBehaviour {

	public static LoginPageForHub This;

	public GameObject Obj_GuestPlay;
	public GameObject Obj_HubPlay;

	protected CClientShareComponent ShareComponent {
		get {
			return CClientShareComponent.Instance;
		}
	}
	protected CClientNetworkComponent NetworkComponent {
		get {
			return CClientNetworkComponent.Instance;
		}
	}
	protected CClientSimulationComponent SimulationComponent {
		get {
			return CClientSimulationComponent.Instance;
		}
	}
	protected CClientTaskComponent TaskComponent {
		get {
			return CClientTaskComponent.Instance;
		}
	}

	/// <summary>
	/// m_bTryConnect is set by OnConnect, and m_bConnected latches so the Update poll calls
	/// OnConnect_impl just once.
	/// </summary>
	bool m_bTryConnect;
	bool m_bConnected;

	/// <summary>
	/// Set only after Auth succeeds, so any later start-game callback returns early instead of
	/// sending another request.
	/// </summary>
	bool m_bSendGameStart;
	// Use this for initialization
	void Start () {
		This = this;
		// The simple loading image stays up until OnConnect_impl hides it once the hub state is
		// complete.
		NGUI_Main.Instance.ShowLoadingImage_Simple();
	}
	
	public void OnConnect() {
		CDebugRule.Log( LOG_TYPE.DEBUG, "LoginPageForHub::OnConnect()" );

		GameMain.This.AttachModules();

		m_bTryConnect = true;
		// Plain assignment, so it replaces any callback already on the hub script rather than
		// adding another.
		DRATADEXHub2Script.This.OnEnableStartGame = new DRATADEXHub2Script.EnableStartGameDelegate( OnEnableStartGame );

	}
	
	/// <summary>
	/// Set when DoGameStart had to start table loading; Update clears it before connecting, so one
	/// load leads to one connect.
	/// </summary>
	bool m_bTableLoadStart;
	// Update is called once per frame
	void Update () {
		// Polled every frame because the hub script may not exist yet when OnConnect runs; the
		// DRATADEXHub2Script.This null check covers that.
		if( m_bTryConnect == true ){
			if( m_bConnected == false ) {

				if( DRATADEXHub2Script.This != null ){
					if( DRATADEXHub2Script.This.IsStateSetComplete == true ) {
						m_bConnected = true;
						OnConnect_impl();
					}
				}   	      	
			}
		}

		if( m_bTableLoadStart == true ){
			if( UITableHelper.instance.IsAllReadyTable == true ){
				m_bTableLoadStart = false;
				DoConnectServer();
			}
		}
	}

	/// <summary>
	/// Runs once from Update when the hub state completes, and again after a failed connect. If
	/// IsPlayFirst is true, only the guest button is shown; otherwise only the hub login button is
	/// shown.
	/// </summary>
	void OnConnect_impl() {
		NGUI_Main.Instance.HideLoadingImage_Simple();

		bool isPlayFirst = DRATADEXHub2Script.This.IsPlayFirst;
		if( isPlayFirst == true ){
			NGUITools.SetActive( Obj_GuestPlay, true );
			NGUITools.SetActive( Obj_HubPlay, false );
		}
		else{
			NGUITools.SetActive( Obj_GuestPlay, false );
			NGUITools.SetActive( Obj_HubPlay, true );
		}
	}
	
	void OnEnableStartGame() {
		DoGameStart();
	}

	public void OnDisconnect() {
		CDebugRule.Log( LOG_TYPE.DEBUG, "LoginPageForHub::OnDisconnect()" );
	}

	void OnClick_MainPage_GuestPlay(){	
		DRATADEXHub2Script.This.GuestPlay();
	}
	
	void OnClick_HubLogin_HubPlay() {
		DRATADEXHub2Script.This.LoginPlay();
	}

	void DoGameStart() {
		if( m_bSendGameStart == true ){
			return;
		}

		//게임 시작 요청
		if( UITableHelper.instance.IsAllReadyTable == true ){
			DoConnectServer();
		}
		else{
			m_bTableLoadStart = true;
			NGUI_Main.Instance.InitMainTable();
		}

		// Both buttons are hidden whether the connect starts now or after the tables finish
		// loading.
		NGUITools.SetActive( Obj_GuestPlay, false );
		NGUITools.SetActive( Obj_HubPlay, false );
	}

	void DoConnectServer() {
		StartCoroutine( Coroutine_ConnectServer() );		
	}
	IEnumerator Coroutine_ConnectServer() {

		NGUI_Main.Instance.ShowLoadingImage( LoadingPageMgr.LOADING_TYPE.Normal );
		
		LoadingPageMgr.instance.SetLoadingText( 411000012u );
		
		// Yields one frame so the loading image and text can be drawn before ConnectDomain runs.
		yield return null;
		
		bool bSuccess = TaskComponent.ConnectDomain();
		if( bSuccess == true ) {
			LoadingPageMgr.instance.SetLoadingText( 411000013u );
			
			LoadingPageMgr.instance.SetLoadingCurrent( 1.0f );
			yield return null;
			
			MARKET_TYPE eMarketType = CSystemRule.GetCurrentMarketType();
			char cPlatform = CSystemRule.GetPlatformCharacter( Application.platform );
			string strNickname = DRATADEXHub2Script.This.PlayerInfo.m_strID;
			string strUser = DRATADEXHub2Script.This.PlayerInfo.m_strUID;
			string strDID = DRATADEXHub2Script.This.DID;
			string strSessionKey = DRATADEXHub2Script.This.SessionKey;
			
			string strMacAddress = CNetworkRule.GetMacAddress();
			
			Debug.Log( "<<<< SendAccountHub() >>>>" );
			Debug.Log( "eMarketType : " + eMarketType );
			Debug.Log( "cPlatform : " + cPlatform );
			Debug.Log( "strNickName : " + strNickname );
			Debug.Log( "strUser : " + strUser );
			Debug.Log( "strDID : " + strDID );
			// The session key is logged only as empty or masked.
			Debug.Log( "strSessionKey : " + ( string.IsNullOrEmpty( strSessionKey ) ? "(empty)" : "****" ) );
			Debug.Log( "strMacAddress : " + strMacAddress );

			bool bResult = TaskComponent.Auth(
				strNickname, //Nickname
				eMarketType, 
				cPlatform, 
				strMacAddress,
				strUser,
				strDID,
				strSessionKey
				);
			// An Auth failure turns bSuccess false, so the shared failure branch below handles it
			// too.
			if( bResult == false ) {
				NGUI_Main.Instance.ShowLoadingImage( false );
				
				CDebugRule.Error( "SimulationComponent.Auth" );
				
				bSuccess = false;
			}

			if( bSuccess == true ){
				m_bSendGameStart = true;
			}
		}
		
		// Reached when either ConnectDomain or Auth fails; m_bSendGameStart stays false, so
		// DoGameStart can run again after OnConnect_impl re-shows the buttons.
		if( bSuccess == false ) {
			MessageBoxMgr.MB_Error( 31u );
			
			NGUI_Main.Instance.ShowLoadingImage( false );
			OnConnect_impl();
			
			CDebugRule.Error();
		}
		
	}

}
