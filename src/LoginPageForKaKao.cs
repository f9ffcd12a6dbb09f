/*
 * Manages the game-start and login-main pages for an alternate login path. Start runs its setup
 * once, hiding both pages and showing the simple loading image; OnConnect calls it directly when
 * Unity has not yet done so. Starting the game closes the notice dialog and hides the start page.
 * It then runs the connect coroutine, either at once or after a coroutine waits for the tables to
 * load. That coroutine shows the loading image and text and ends after one frame. A login failure
 * sends the player back to the login main page.
 */
using UnityEngine;
using System.Collections;

using ION.Rule;
using ION.Task;

public class LoginPageForKaKao : MonoBehaviour {

    public static LoginPageForKaKao This;

    public GameObject Page_GameStart;                       // 게임시작 페이지
    public GameObject Page_Login;                           // 메인로그인 페이지 
    public GameObject starter_Open;                         // 게임 시작 연출 초기화 
    public UILabel Text_Welcome;                            // 플레이어 이름 입력      
    public UISprite playerImage;                            // 플레이어 이미지 입력
    public GameObject  guestLogin;                            // 게임시작하기 버튼

	#region UNITY FUNCTION

	/// <summary>
	/// Lets Start do its setup only once, whether Unity or OnConnect calls it first.
	/// </summary>
	bool m_bStarted;

	// Use this for initialization
	void Start () {
		if( m_bStarted == true ){
			return;
		}
		m_bStarted = true;

		This = this;

		OpenPage_CloseAll();
	}

	void Awake() {
        CDebugRule.Log(LOG_TYPE.DEBUG, "LoginPageForKaKao::Awake()");
	}

	// Update is called once per frame
	void Update () {
	}

	#endregion
	
	public void OnConnect() {
        CDebugRule.Log(LOG_TYPE.DEBUG, "LoginPageForKaKao::OnConnect() START");
		// If OnConnect runs before Unity's Start, Start is called here to set This and close the
		// pages; otherwise only the pages are closed again.
		if( m_bStarted == false ){
			Start();
		}
		else {
            OpenPage_CloseAll();
		}

        GameMain.This.AttachModules();
        CDebugRule.Log(LOG_TYPE.DEBUG, "LoginPageForKaKao::OnConnect() END");
	}

    void OnConnect_impl()
    {

    }
	
	public void OnDisconnect() {
        CDebugRule.Log(LOG_TYPE.DEBUG, "LoginPageForKaKao::OnDisconnect()");
        // Disconnecting only hides the news banner.
        DeActiveLoginPageModule();
	}

    void DeActiveLoginPageModule()
    {
        GameMain.This.AciveNewsBanner(false);
    }


    public void OpenPage_LoginMain() {
        CDebugRule.Log(LOG_TYPE.DEBUG, "LoginPageForKaKao::OpenPage_LoginMain()");
		// The normal loading image is hidden before the login page is shown; the guest-start
		// button is kept hidden here.
		NGUI_Main.Instance.ShowLoadingImage( false );
        NGUITools.SetActive(Page_GameStart, false); 
        NGUITools.SetActive(Page_Login, true);          
        NGUITools.SetActive(guestLogin, false);
    }

	void OpenPage_CloseAll() {
        CDebugRule.Log(LOG_TYPE.DEBUG, "LoginPageForKaKao::OpenPage_CloseAll()");
        NGUITools.SetActive(Page_GameStart, false);
        NGUITools.SetActive(Page_Login, false);          
		// With both pages hidden, only the simple loading image remains on screen.
		NGUI_Main.Instance.ShowLoadingImage_Simple();
	}

	#region GameStart Page

	void OnClick_MainPage_Login() {
        CDebugRule.Log(LOG_TYPE.DEBUG, "LoginPageForKaKao::OnClick_MainPage_Login()");
	}
	
	void OnClick_GameStartPage_Start() {
        CDebugRule.Log(LOG_TYPE.DEBUG, "LoginPageForKaKao::OnClick_GameStartPage_Start()");

        CDebugRule.Log(LOG_TYPE.DEBUG, "OnClick_GameStartPage_Start() call");
		if( m_bSendGameStart == true ){
			return;
		}
		
		DoGameStart();
	}
	void DoGameStart() {
		CDebugRule.Log( LOG_TYPE.DEBUG, "DoGameStart() call.." );

		// Any open notice dialog is closed before the game-start request proceeds.
		DlgMgr.instance.CloseUnit( UI_UNIT_ID.Dlg_Notice );
		NGUITools.SetActive( Page_GameStart, false);
		if( UITableHelper.instance.IsAllReadyTable == true ){
			DoConnectServer();
		}
		else{
			// Unlike the hub and PC pages, no flag is set here; a coroutine waits for the tables
			// to finish loading and then connects.
			NGUI_Main.Instance.InitMainTable();
			StartCoroutine( Coroutine_WaitTablesThenConnect() );

		}
	}
	
	/// <summary>
	/// Checks once per frame with no timeout, so it connects on the first frame in which the tables
	/// report ready.
	/// </summary>
	IEnumerator Coroutine_WaitTablesThenConnect() {
		while( UITableHelper.instance.IsAllReadyTable == false ){
			yield return null;
		}
		DoConnectServer();
	}

	void DoConnectServer() {
		CDebugRule.Log( LOG_TYPE.DEBUG, "Load_AddonPrefabs() 3(prefab Instantiate Start)" );
		StartCoroutine( Coroutine_ConnectServer() );
	}
	IEnumerator Coroutine_ConnectServer() {

		NGUI_Main.Instance.ShowLoadingImage( LoadingPageMgr.LOADING_TYPE.Normal );
		
		LoadingPageMgr.instance.SetLoadingText( 411000012u );

		yield return null;
	}



    
	bool m_bSendGameStart;
	void OnClick_GameStartPage_Logout() {
		if( m_bSendGameStart == true ){
			return;
		}
	}
	#endregion

	/// <summary>
	/// Hides the simple loading image; OpenPage_LoginMain also hides the normal one, so no loading
	/// image remains.
	/// </summary>
	public void OnLoginFaild() {
		NGUI_Main.Instance.HideLoadingImage_Simple();
		OpenPage_LoginMain();
	}
}
