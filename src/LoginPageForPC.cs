/*
 * Runs the desktop login form: a nickname ID, a password field and a numeric account field.
 * OnConnect fills ID and Account from the saved client options. A login click needs ID or Account
 * to be non-empty and loads the tables first if needed, with Update polling until they are ready.
 * The connect coroutine calls ConnectDomain, loads the account by number or by ID, saves both
 * fields to the option file and sets IsRequest. The login page controller clears IsRequest when
 * the account list arrives, and DoLogin then logs in with the chosen account.
 */
using UnityEngine;
using System.Collections;

using ION;
using ION.Network;
using ION.Rule;
using ION.Simulation;
using ION.Share;
using ION.Task;

public class LoginPageForPC : MonoBehaviour {

	public static LoginPageForPC This;

	public UIInput ID;
	public UIInput PW;
	public UIInput Account;

	
	protected CClientOption ClientOption {
		get {
			return CClientOption.Instance;
		}
	}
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
	/// True while a request is outstanding, which blocks OnClick_Login, DoConnectServer and
	/// DoLogin. The coroutine sets it after a successful load, DoLogin sets it after sending, and
	/// the login page controller clears it when the account list is shown.
	/// </summary>
	public bool IsRequest {
		get; set;
	}
	
	#region UNITY FUNCTION

	void Awake() {
		This = this;
	}

	// Use this for initialization
	void Start () {
		// Limits typed input to 21 characters for ID and 12 for both password and account.
		ID.maxChars = 21;
		PW.maxChars = 12;
		Account.maxChars = 12;

	}

	bool m_bTableLoadStart;
	// Update is called once per frame
	void Update () {
		if( m_bTableLoadStart == true ){
			if( UITableHelper.instance.IsAllReadyTable == true ){
				DoConnectServer();
				m_bTableLoadStart = false;
			}
		}
	}

	#endregion

	public void OnConnect() {
		CDebugRule.Log( LOG_TYPE.DEBUG, "LoginPageForPC::OnConnect()" );
		if( ClientOption != null ) {
			CDebugRule.Log( LOG_TYPE.DEBUG, "Nickname : " + ClientOption.Nickname + "    SaveAccountID : " + ClientOption.SaveAccountID );
			ID.startText = ClientOption.Nickname;
			Account.startText = ClientOption.SaveAccountID;
		}

	}

	public void OnDisconnect() {
	}

	#region Join Client

	void OnClick_Login() {
		if( IsRequest == true ) {
			return;
		}
		
		// Only the case where both fields are empty is rejected; either field alone is enough.
		if( ID.text.Length == 0 && Account.text.Length == 0 ){
			MessageBoxMgr.MB_Error( 200016u );
			return;
		}

		//접속 요청
		if( UITableHelper.instance.IsAllReadyTable == true ){
			DoConnectServer();
		}
		else{
			m_bTableLoadStart = true;
			NGUI_Main.Instance.InitMainTable();
		}

	}

	

	void DoConnectServer() {
		// In test mode an error box is shown and no connection is attempted.
		if( NGUI_Main.IsTest == true ) {
			MessageBoxMgr.MB_Error( 1u );
			return;
		}
		
		if( IsRequest == false ) {
			StartCoroutine( Coroutine_ConnectServer() );
		}
	}
	
	IEnumerator Coroutine_ConnectServer() {
		
		NGUI_Main.Instance.ShowLoadingImage( LoadingPageMgr.LOADING_TYPE.Normal );
		
		LoadingPageMgr.instance.SetLoadingText( 411000012u );
		CDebugRule.Log( LOG_TYPE.DEBUG, UIHelper.STR( 411000012u ) );
		
		yield return null;
		
		bool bSuccess = TaskComponent.ConnectDomain();
		if( bSuccess == true ) {
			LoadingPageMgr.instance.SetLoadingText( 411000013u );
			CDebugRule.Log( LOG_TYPE.DEBUG, UIHelper.STR( 411000013u ) );
			
			LoadingPageMgr.instance.SetLoadingCurrent( 1.0f );
			yield return null;

			// A non-empty Account wins over ID. Its text must be a decimal number in uint range,
			// because uint.Parse throws otherwise.
			if( Account.text.Length != 0 ){
				uint pkAccount = uint.Parse( Account.text );
				bSuccess = TaskComponent.Load( pkAccount );
			}
			else if( ID.text.Length != 0 ){
				bSuccess = TaskComponent.Load( ID.text );
			}

			if( bSuccess == true ){
                CDebugRule.Log(LOG_TYPE.DEBUG, "ID.text : " + ID.text);
				// These saved values are what OnConnect puts back into the fields on the next
				// visit.
				ClientOption.Nickname = ID.text;
                CDebugRule.Log(LOG_TYPE.DEBUG, "Account.text : " + Account.text);
				ClientOption.SaveAccountID = Account.text;

				string strFileName = CPathRule.PathOptionFile();
				ClientOption.Save( strFileName );

				IsRequest = true;
			}
		}
		
		// Covers a failed ConnectDomain or a failed load; IsRequest stays false, so the player can
		// click Login again.
		if( bSuccess == false ) {
			MessageBoxMgr.MB_Error( 31u );
			
			NGUI_Main.Instance.ShowLoadingImage( false );
			
			CDebugRule.Error();
		}
		
	}

	#endregion

	#region Account Lobby
	
	/// <summary>
	/// Called with the account picked from the list; it sends the current ID text with it and does
	/// nothing while IsRequest is true.
	/// </summary>
	public void DoLogin( uint pkAccount ) {
		CDebugRule.Log( LOG_TYPE.DEBUG, "DoLogin()" );

		if( IsRequest == false ) {
			bool bSuccess = TaskComponent.Login( ID.text, pkAccount );
			if( bSuccess == false ) {
				CDebugRule.Error();
				return;
			}
			
			IsRequest = true;
		}
	}
	#endregion
	
}
