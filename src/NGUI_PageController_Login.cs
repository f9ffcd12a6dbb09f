/*
 * Chooses and drives one of three login pages and gathers the account list for the desktop flow.
 * Awake starts the title music and hides all three pages. On connect it activates the desktop
 * page, or the hub page on Android and iPhone, and forwards OnConnect to whichever page is active.
 * It also decides from the service type whether a debug message box shows. Outside test mode, the
 * simulation component calls back once per account and then once when loading ends; the second
 * callback opens the login list dialog with the collected entries and clears the desktop page's
 * request flag. OnDisconnect notifies the active page, empties the list and removes the callbacks.
 */
using UnityEngine;
using System.Collections;

using ION;
using ION.Simulation;

using ION.Network;

using ION.Rule;

using ION.Share;
using ION.Task;

using System;


public class NGUI_PageController_Login : NGUI_PageControllerBase {

	public LoginPageForPC LoginForPC;
	public LoginPageForHub LoginForHub;
	public LoginPageForKaKao LoginForKaKao;

	public UILabel Text_CopyRight;

	protected override void Awake() {
		CDebugRule.Log( LOG_TYPE.DEBUG, "=========== NGUI_PageController_Login::Awake() ==========" );
		base.Awake();

		// The title music plays only when the sound manager exists.
		if( ION_GameSoundManager.This != null ){
			ION_GameSoundManager.This.PlayMusic( ION_GameSoundManager.MUSIC_TYPE.MUSIC_BG, "Sound/BGM/ION_Title_Loops", 0f );
		}

		UIHelper.ClearLabel( Text_CopyRight );


		// All three pages stay hidden until OnConnect picks one.
		NGUITools.SetActive( LoginForPC.gameObject, false );
		NGUITools.SetActive( LoginForHub.gameObject, false );
		NGUITools.SetActive( LoginForKaKao.gameObject, false );

	}

	// Use this for initialization
	protected override void Start () {
		base.Start();
		

		// Callbacks are registered only outside test mode; OnDisconnect clears them under the same
		// test.
		if( NGUI_Main.IsTest == false ) {
			SimulationComponent.OnAccountItem = new CClientSimulationComponent.ReactorAccountItem( OnAccountItem );
			SimulationComponent.OnAccountLoad = new CClientSimulationComponent.ReactorAccountLoad( OnAccountLoad );
		}

		NGUI_PageControllerBase.IsShowMessage = false;
	}

	protected override void OnConnect() {
        NGUI_Main.Instance.ShowLoadingImage(false);
		base.OnConnect();

		// The PC page on a PC, the hub's page on a phone (the same test as GameMain's).
		bool isPCLogin = !( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer );

		Text_CopyRight.text = UIHelper.UI_STR( 120001001u, UIHelper.GetVersionString() );

		if( isPCLogin == true ){
			NGUITools.SetActive( LoginForPC.gameObject, true );
			NGUITools.SetActive( LoginForHub.gameObject, false );
			NGUITools.SetActive( LoginForKaKao.gameObject, false );
		}
		else{
			NGUITools.SetActive( LoginForPC.gameObject, false );
			NGUITools.SetActive( LoginForKaKao.gameObject, false );
			NGUITools.SetActive( LoginForHub.gameObject, true );
		}

		// OnConnect above leaves exactly one of the three pages active, so only that page's
		// OnConnect runs; the KaKao page is left inactive by both branches.
		if( NGUITools.GetActive( LoginForHub.gameObject ) == true ) {
			LoginForHub.OnConnect();
		}
		else if( NGUITools.GetActive( LoginForKaKao.gameObject ) == true ){
			LoginForKaKao.OnConnect();
		}

		else if( NGUITools.GetActive( LoginForPC.gameObject ) == true ) {
			LoginForPC.OnConnect();
		}

		UISavedValue.IsNewLogin = true;

		// 쇼핑테스트 서버라면 이팝업이 보이지 않는다.
		SERVICE_TYPE eServiceType = CClientRule.ServiceType;

		// The debug box shows for every non-release service, except for the shopping-test version
		// on the beta server. When shown, it displays the service type's name.
		UISavedValue.IsDebugPopupActive = ( eServiceType != SERVICE_TYPE.SERVICE_RELEASE );
		if( ( VersionSetting.ms_bShppingTestVersion == true ) && ( eServiceType == SERVICE_TYPE.SERVICE_BETA ) ){			
			//ShoppingTest ver && Beta Server
			UISavedValue.IsDebugPopupActive = false;
		}


		if( UISavedValue.IsDebugPopupActive == true ){
			MessageBoxMgr.MB_OK( eServiceType.ToString() );
		}

		UIOpenHelper.CheckOpenStartWebView();


	}

	#region Move

	GameObject m_Hub2GameObject;

	protected ArrayList m_ltAccount = new ArrayList();

	public override void OnDisconnect() {
		base.OnDisconnect();

		if( m_Hub2GameObject != null ){
			GameObject.Destroy( m_Hub2GameObject );
		}

		// The desktop page gets no call here; its OnDisconnect is empty.
		if( NGUITools.GetActive( LoginForHub.gameObject ) == true ) {
			LoginForHub.OnDisconnect();
		}
		else if( NGUITools.GetActive( LoginForKaKao.gameObject ) == true ) {
			LoginForKaKao.OnDisconnect();
		}

		
		// Clears the collected accounts so that a later load starts a fresh list.
		m_ltAccount.Clear();
		
		if( NGUI_Main.IsTest == false ) {
			SimulationComponent.OnAccountItem = null;
			SimulationComponent.OnAccountLoad = null;
		}
	}
	
	#region Account
	
	/// <summary>
	/// Adds one list entry per reported account. The nickname comes from the saved client option,
	/// not from the server data.
	/// </summary>
	protected bool OnAccountItem( UInt16 pkShard, UInt32 pkAccount, string strUser ) {
		View_LoginList.ID_Info id = new View_LoginList.ID_Info();
		id.strUser = strUser;
		id.strNickname = CClientOption.Instance.Nickname;
		id.pkShard = pkShard;
		id.pkAccount = pkAccount;
		
		m_ltAccount.Add( id );
		
		return true;
	}
	
	/// <summary>
	/// Runs after the account items have been added; it opens the list dialog and clears IsRequest
	/// so that DoLogin can send.
	/// </summary>
	protected bool OnAccountLoad() {
		NGUI_Main.Instance.ShowLoadingImage( false );
		
		DlgMgr.instance.OpenUnit( UI_UNIT_ID.Dlg_LoginList, m_ltAccount );
		
		LoginForPC.IsRequest = false;
		
		return true;
	}

    public override bool IsLogin() {
        return true;
    }

	#endregion

	#endregion

	/// <summary>
	/// When no main UI instance exists, this page hides itself, registers as the test page and
	/// loads the Main scene additively.
	/// </summary>
	protected override void CheckTestPage() {
		if( NGUI_Main.Instance == null ) {
			NGUITools.SetActive( gameObject, false );
			NGUI_Main.TestPage = this;
			
			Application.LoadLevelAdditive( "Main" );
		}
	}

}
