/*
 * Acts as the persistent root of the NGUI front end. Awake loads client options, sizes the UI root
 * and registers the static instance, then either shows a test page or creates the game root and
 * starts loading the login page. The LoadPage_* methods drop the current page controller and start
 * an additive async level load. The loaded page is expected to attach itself under the main UI
 * camera through AddPage. Each frame, Update feeds table or scene loading progress into
 * LoadingPageMgr, and server errors open message boxes whose callback names pick a recovery
 * handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ION;
using ION.Network;
using ION.Rule;
using ION.Share;
using ION.Simulation;
using ION.Task;

public class NGUI_Main : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; other code reaches the object only through Instance.
	/// </summary>
	static NGUI_Main s_Instance = null;
	public static NGUI_Main Instance 			{ get { return s_Instance; } }
	/// <summary>
	/// True only when an instance exists, it has a page controller, and that controller reports
	/// IsConnect; Refresh and RefreshMain do nothing otherwise.
	/// </summary>
	public static bool IsLive					{ get { return Instance != null && Instance.PageController != null && Instance.PageController.IsConnect; } }
	/// <summary>
	/// When assigned before Awake runs, Awake switches into test mode and shows this page instead
	/// of loading the login page.
	/// </summary>
	public static NGUI_PageControllerBase TestPage { get; set; }
	
	/// <summary>
	/// Created once by CreateGame and kept across level loads with DontDestroyOnLoad.
	/// </summary>
	public static GameObject ms_GameMainObject = null;	/// 게임 최상위 오브젝트
	/// <summary>
	/// Destroyed by the CheckLoading coroutine once no level is loading any more.
	/// </summary>
	public static GameObject ms_StartDeleteObject = null;	/// 시작하면 삭제해야하는 오브젝트
	
	public UICamera NGUIMainCamera;		/// 단 한개의 UI 페이지에서만 사용해야함(DontDestroyOnLoad)
	public GameObject BGImage;			/// 로그인화면을 임시로 배경으로
	
	public static NoticeData s_NoticeData;		/// 공지사항
	
	public float ServerLoadingPercent { 
		get { return m_fServerLoadingPercent; } 
		set { m_fServerLoadingPercent = value; }
	}							/// 서버와 접속 퍼센트
	public bool IsLoading { get; set; }			/// 로딩 상태
	public bool IsTableLoading { get; set; }				/// 테이블 로딩중
	
	/// <summary>
	/// Null until AddAsyncLoadLevelCheck is first called; GetPercentLoadingSceen treats null as no
	/// scene load in progress.
	/// </summary>
	private ArrayList m_ListAsyncLoad = null;							/// 씬이동에 대한 퍼센트 측정을 위한 체크
	/// <summary>
	/// Base of the progress value; GetPercentLoadingSceen adds up to 0.75 of scene progress on top
	/// of it.
	/// </summary>
	private float m_fServerLoadingPercent = 0.0f;
	
	/// <summary>
	/// Copied from this object's layer in Awake.
	/// </summary>
	public static int Layer;
	
	private NGUI_PageControllerBase m_pageController;	/// 현재 페이지 컨트롤러
	private static bool m_IsPad = false;				/// IsPad
	public static bool IsPad {
		get { return m_IsPad; } 
		set { m_IsPad = value; }
	}
	public static int s_ScreenBaseSize = 640;
	
	/// <summary>
	/// Starts true, but Awake overwrites it depending on whether TestPage is set.
	/// </summary>
	private static bool m_IsTest = true;
	public static bool IsTest {
		get { return m_IsTest; }
		set { m_IsTest = value; }
	}
	
	/// <summary>
	/// Maps each AutoRefreshBase.REFRESH_TYPE to an ArrayList of widgets registered with that type;
	/// static, so widgets can register without going through Instance.
	/// </summary>
	private static Hashtable m_RefreshTable = new Hashtable();
	
	/// <summary>
	/// Filled by AddUICamera and RemoveUICamera, scanned by IsSelectedUI.
	/// </summary>
	private ArrayList m_NGUICameras = new ArrayList();
	
	public NGUI_PageControllerBase PageController { get { return m_pageController; } }
	
	public GameObject CustomAtlasParent = null;
	
	CFaceAtlasMgr m_FaceAtlasMgr = null;			/// 유저 아바타 UIAtlas
	public CFaceAtlasMgr FaceAtlasMgr {
		get { return m_FaceAtlasMgr; }
	}
	
	private CNewAtlasMgr m_NationFlagAtlasMgr = new CNewAtlasMgr();
	public CNewAtlasMgr NationflagAtlasMgr { get { return m_NationFlagAtlasMgr; } }
	
	/// <summary>
	/// Set by SetInventoryMaxCount; zero until that method runs.
	/// </summary>
	int m_nInventoryMaxCount;				/// 인벤토리 최대 갯수
	public int InventoryMaxCount {
		get { return m_nInventoryMaxCount; }
	}
	
	/// <summary>
	/// ORs the LButtonDown flags of whichever of the two controllers currently exist; false when
	/// neither exists.
	/// </summary>
	public static bool LButtonDown {
		get {
			bool result = false;
			if(ElpisCommandController.ElpisCommandControl != null) {
				result |= ElpisCommandController.ElpisCommandControl.LButtonDown;
			}
			if(ActorController_Hero.Controller != null) {
				result |= ActorController_Hero.Controller.LButtonDown;
			}
			return result;
		}
	}
	
	public static CClientOption ClientOption { get; set; }

	protected CClientShareComponent ShareComponent { get { return CClientShareComponent.Instance; } }
	protected CClientNetworkComponent NetworkComponent { get { return CClientNetworkComponent.Instance; } }
	protected CClientSimulationComponent SimulationComponent { get { return CClientSimulationComponent.Instance; } }
	protected CClientTaskComponent TaskComponent { get { return CClientTaskComponent.Instance; } }
	
	/// <summary>
	/// Waits frame by frame while Application.isLoadingLevel, then destroys ms_StartDeleteObject
	/// once; AddPage starts it after each page is attached.
	/// </summary>
	IEnumerator CheckLoading()
	{
		while(Application.isLoadingLevel) yield return null;
		if(ms_StartDeleteObject != null) {
			Destroy(ms_StartDeleteObject);
			ms_StartDeleteObject = null;
		}
	}
	
	// Use this for initialization
	void Awake ()
	{
		// Runs first so CClientOption is loaded before anything below reads it; the flag it sets
		// makes repeated calls return at once.
		LoadingClientOption();

		// 뷰사이즈 배율계산
		UIHelper.SetViewSize(gameObject);
		
		// 유저 아바타
		m_FaceAtlasMgr = gameObject.AddComponent<CFaceAtlasMgr >();
		
		// 베이스 사이즈 정하기.
		UIHelper.SetScreenBaseSize(s_ScreenBaseSize);
		UIHelper.SetUIRootScreenSize(gameObject, s_ScreenBaseSize);

		Layer = gameObject.layer;
		// Keeps this root alive across the page loads that follow.
		DontDestroyOnLoad(gameObject);
		s_Instance = this;
		// Test mode: table bundles are switched off, the test page is shown, options load with an
		// empty path and the main tables are loaded directly.
		if(TestPage != null) {
			IsTest = true;
			
			// 테이블 번들전 이 스크립틀를 시작한경우에는 로드하지 않음.(Init_Main에서 로딩함)(테스트중)
			VersionSetting.ms_bTableBundleDown = false;
			VersionSetting.ms_bUseTableBundle = false;

			NGUITools.SetActive(TestPage.gameObject, true);
			NGUITools.SetActive(BGImage, false);
			
			// 클라이언트 옵션
			ClientOption = CClientOption.Instance;
			// Loads with string.Empty rather than the path LoadingClientOption uses.
			ClientOption.Load(string.Empty);
			
			NGUIMainCamera.camera.clearFlags = CameraClearFlags.Skybox;
			
			InitMainTable();
		} else {
			// Normal start: the game root is created, then the async load of the login page
			// begins.
			IsTest = false;
			CreateGame();
			LoadPage_Login();
			
			// 클라이언트 옵션
			ClientOption = CClientOption.Instance;
		}
		
		// Runs in both branches, after the mode has been decided.
		UITableHelper.instance.Init_PreTable();			/// 먼저 로딩해야할 테이블 데이터(로비에서 쓰는 테이블)
	}
	
	void Start()
	{
		// Passing true includes inactive children, so dialogs that start hidden are registered
		// with DlgMgr too.
		MyUIUnitBase[] p = GetComponentsInChildren<MyUIUnitBase>(true);
		DlgMgr.instance.AddDlg(p);
		
		CDebugRule.Log(LOG_TYPE.DEBUG, "Screen.width: " + Screen.width );
		
		// Addon 프리팹 불러오는거(인게임 상점앱을 위해)
		Load_AddonPrefabs();
	}

	void OnDestroy()
	{
		s_Instance = null;
	}
	
	// Update is called once per frame
	void Update ()
	{
        // Releasing Escape asks DlgMgr to step back one menu.
        if(UnityEngine.Input.GetKeyUp(KeyCode.Escape))
		{
			DlgMgr.instance.BackMenu();
		}
		
		// 테이블 로딩중
		if(IsTableLoading) {
			SetLoadingCurrent(ShareComponent.LoadTablePercent);
		}
		// 씬 로딩중
		else if(IsLoading) {
			SetLoadingCurrent(GetPercentLoadingSceen());
		}
		
		// UI에 Alpha적용에 이슈가 있어서 임시조치
		if(UISavedValue.IsRefreshFaceImage > 0) {
			UISavedValue.IsRefreshFaceImage--;
			if(UISavedValue.IsRefreshFaceImage == 0) {
				DlgMgr.instance.RefreshPanel();
			}
		}
	}
	
	/// <summary>
	/// Disconnects and hides the current page without destroying it; its GameObject is handed to
	/// NGUI_PageControllerBase.MustDeleteWhenStart. Does nothing when no page is held.
	/// </summary>
	public void DestroyPage()
	{
		if(m_pageController != null) {
			m_pageController.OnDisconnect();
			NGUITools.SetActive(m_pageController.gameObject, false);
			NGUI_PageControllerBase.MustDeleteWhenStart = m_pageController.gameObject;
			m_pageController = null;
		}
	}
	
	/// <summary>
	/// Only one controller is held at a time, so any current page is torn down first. Zero position
	/// and unit scale under the main camera put the page in the UI root's space.
	/// </summary>
	public void AddPage(NGUI_PageControllerBase pPage)
	{
		if(m_pageController != null) {
			DestroyPage();
		}
		m_pageController = pPage;
		pPage.transform.parent = NGUIMainCamera.transform;
		pPage.transform.localPosition = Vector3.zero;
		pPage.transform.localScale = Vector3.one;
		// In test mode nothing else hides the loading image, so it is hidden here.
		if(IsTest) {
			ShowLoadingImage(false);
		}
		
		StartCoroutine(CheckLoading());
	}
	
	/// <summary>
	/// Shows the background image with a skybox clear; the page itself arrives later through
	/// AddPage once the additive load finishes.
	/// </summary>
	public void LoadPage_Login()
	{
		NGUITools.SetActive(BGImage, true);
		NGUIMainCamera.camera.clearFlags = CameraClearFlags.Skybox;
		DestroyPage();
		
		// The temporary GameObject carries the load-check component and is passed by ref to the
		// asset manager for this load.
		GameObject goAsyncLoadLevel = new GameObject();
		goAsyncLoadLevel.AddComponent<AsyncLoadLevelCheck>();
		GameMain.AssetManager.LoadLevelAdditiveAsync_UI("NGUIPage_Login", ref goAsyncLoadLevel);
	}
	
	/// <summary>
	/// Town shows the loading image and clears depth only, so the scene rendered behind the UI
	/// stays visible.
	/// </summary>
	public void LoadPage_Town()
	{
		ShowLoadingImage(true);
		NGUITools.SetActive(BGImage, false);
		NGUIMainCamera.camera.clearFlags = CameraClearFlags.Depth;
		DestroyPage();
		
		GameObject goAsyncLoadLevel = new GameObject();
		goAsyncLoadLevel.AddComponent<AsyncLoadLevelCheck_UI_Town>();
		GameMain.AssetManager.LoadLevelAdditiveAsync_UI("NGUIPage_Town", ref goAsyncLoadLevel);
	}
	
	/// <summary>
	/// Leaves the background image and camera clear flags as they are.
	/// </summary>
	public void LoadPage_Dungeon()
	{
		DestroyPage();
		
		GameObject goAsyncLoadLevel = new GameObject();
		goAsyncLoadLevel.AddComponent<AsyncLoadLevelCheck_UI_Dungeon>();
		GameMain.AssetManager.LoadLevelAdditiveAsync_UI("NGUIPage_Dungeon", ref goAsyncLoadLevel);
	}
	
	public void LoadPage_AnotherTown()
	{
		DestroyPage();
		
		GameObject goAsyncLoadLevel = new GameObject();
		goAsyncLoadLevel.AddComponent<AsyncLoadLevelCheck_AnotherTown>();
		GameMain.AssetManager.LoadLevelAdditiveAsync_UI("NGUIPage_AnotherTown", ref goAsyncLoadLevel);
	}
	
	/// <summary>
	/// Besides showing the loading page, asks the current page, if any, to close its unit with
	/// camera.
	/// </summary>
	public void ShowLoadingImage(LoadingPageMgr.LOADING_TYPE eType)
	{
		if (LoadingPageMgr.instance != null) {
			LoadingPageMgr.instance.Show(eType);
		}
		
		if (PageController != null) {
			PageController.CloseUnitWithCamera();
		}
	}
	
	/// <summary>
	/// true shows a random loading image and sets the gauge maximum to 1, matching the 0 to 1 range
	/// GetPercentLoadingSceen returns; false only hides it.
	/// </summary>
	public void ShowLoadingImage(bool bShow)
	{
		if(bShow) {
			ShowLoadingImage(LoadingPageMgr.LOADING_TYPE.Random);
			SetLoadingMax(1);
		} else {
			if (LoadingPageMgr.instance != null) {
				LoadingPageMgr.instance.Hide();
			}
		}
	}
	
	public void ShowLoadingImage_Simple()
	{
		ShowLoadingImage(LoadingPageMgr.LOADING_TYPE.Simple);
	}
	
	/// <summary>
	/// Hides only when the simple type is showing, so a normal loading screen is left open.
	/// </summary>
	public void HideLoadingImage_Simple()
	{
		if (LoadingPageMgr.instance != null 
		    && LoadingPageMgr.instance.IsShow(LoadingPageMgr.LOADING_TYPE.Simple)) {
			ShowLoadingImage(false);
		}
	}
	
	/// <summary>
	/// True as soon as any registered UI camera reports a pointer hit; false with no cameras
	/// registered.
	/// </summary>
	public bool IsSelectedUI()
	{
		foreach (UICamera elem in m_NGUICameras) {
			if(elem.DidAnyPointerHitUI()) return true;
		}
		return false;
	}
	
	/// <summary>
	/// Widgets of type NONE are rejected with an error log; others are appended to the list for
	/// their type, which is created on first use. Registering the same widget twice adds it twice.
	/// </summary>
	public static void AddRefreshTable(AutoRefreshBase widget)
	{
		if(widget.RefreshType == AutoRefreshBase.REFRESH_TYPE.NONE) {
			CDebugRule.Error("AddRefreshTable error : Type = " + widget.GetType().ToString());
			return;
		}
		if(m_RefreshTable.ContainsKey(widget.RefreshType)) {
			ArrayList p = (ArrayList)m_RefreshTable[widget.RefreshType];
			p.Add(widget);
			
		}
		else {
			ArrayList p = new ArrayList();
			p.Add(widget);
			
			m_RefreshTable.Add(widget.RefreshType, p);
		}
	}

	/// <summary>
	/// Removes one occurrence of the widget; unregistered types are ignored.
	/// </summary>
	public static void RemoveRefreshTable(AutoRefreshBase widget)
	{
		if(m_RefreshTable.ContainsKey(widget.RefreshType)) {
			ArrayList p = (ArrayList)m_RefreshTable[widget.RefreshType];
			p.Remove(widget);
		}
	}

	/// <summary>
	/// Calls OnEvent_Refresh on every widget registered for eType in registration order; nothing
	/// happens when none are registered.
	/// </summary>
	public static void OnEvent_Refresh(AutoRefreshBase.REFRESH_TYPE eType)
	{
		if(m_RefreshTable.ContainsKey(eType)) {
			ArrayList p = (ArrayList)m_RefreshTable[eType];
			foreach (AutoRefreshBase element in p) {
				element.OnEvent_Refresh();
			}
		}
	}
	
	public static void Refresh()
	{
		if(IsLive) Instance.PageController.Refresh();
	}
	
	public static void RefreshMain()
	{
		if(IsLive) DlgMgr.instance.RefreshMainDlg();
	}
	
	/// <summary>
	/// Creates Game_Main with GameMain and GameCommonUtillity only on the first call; later calls
	/// do nothing.
	/// </summary>
	public static void CreateGame()
	{
		if(ms_GameMainObject == null) {
			ms_GameMainObject = new GameObject("Game_Main");
			DontDestroyOnLoad(ms_GameMainObject);
			ms_GameMainObject.AddComponent<GameMain >();
			ms_GameMainObject.AddComponent<GameCommonUtillity >();
		}
	}
	
	void Load_AddonPrefabs()
	{
	}
	
	// 창고 포함 최대 갯수
	public void SetInventoryMaxCount()
	{
		// Default of 40; outside test mode it is replaced by the SlotNumber of the house table row
		// for the house unit's level, and stays 40 if either lookup fails.
		m_nInventoryMaxCount = 40;
		if(!IsTest) {
			CClientUnit p = null;
			if(CClientSimulationComponent.Instance.Land.LookupUnit(UNIT_ROLE_TYPE.URT_HOUSE, ref p)) {
				CHouseUnit pTable = null;
				if(UITableHelper.instance.HouseUnitTable.LookupData(p.Level, ref pTable)) {
					m_nInventoryMaxCount = pTable.SlotNumber;
				}
			}
		}
	}
	
	public void AddUICamera(UICamera cam)
	{
		m_NGUICameras.Add(cam);
	}
	
	public void RemoveUICamera(UICamera cam)
	{
		m_NGUICameras.Remove(cam);
	}
	
	// 소셜 - 유저 이미지 다운로드
	public void RequestAvatarImage(ulong id, Material mat)
	{
		// The image is chosen by id: 0 and 1 each have their own, any other id shares a third.
		StartCoroutine(DownLoadAvatarImage_Test(id, mat));
	}
	
	IEnumerator DownLoadAvatarImage_Test(ulong id, Material mat)
	{
		WWW www = null;
		if(id == 0) {
			www = new WWW("http://images.example/avatar/sample_1");
		}
		else if(id == 1) {
			www = new WWW("http://images.example/avatar/sample_2/Penguins.jpg");
		}
		else {
			www = new WWW("http://images.example/avatar/sample_3/sample_380.JPG");
		}
		yield return www;
		// After the download, the texture goes onto the given material, then OnRecieveAvaImages
		// resizes the matching atlas sprite.
		mat.mainTexture = www.texture;
		
		OnRecieveAvaImages(id);
	}
	
	// 소셜 - 유저 이미지 다운로드
	public void RequestAvatarImage(ulong id)
	{
		StartCoroutine(DownLoadAvatarImage_Test(id));
	}
	
	IEnumerator DownLoadAvatarImage_Test(ulong id)
	{
		WWW www = new WWW("http://images.example/avatar/sample_2/Penguins.jpg");
		yield return www;
		
		UIAtlas pAtlas = null;
		// The texture is applied only when FaceAtlasMgr holds an atlas keyed by the id's decimal
		// string; otherwise it is dropped.
		if(FaceAtlasMgr.LookupAtlas(id.ToString(), out pAtlas)) {
			pAtlas.spriteMaterial.mainTexture = www.texture;
			
			OnRecieveAvaImages(id);
		}
	}
	
	// 유저 이미지 다운로드
	public void OnRecieveAvaImages(ulong idUser)
	{
		// Sets the outer rect of the atlas's "Default" sprite to the full texture size, e.g. a
		// 128x128 image gives a 128x128 sprite, then MarkAsDirty makes widgets pick up the change.
		UIAtlas pAtlas = null;
		if(FaceAtlasMgr.LookupAtlas(idUser.ToString(), out pAtlas)) {
			Material p = pAtlas.spriteMaterial;
			int nWidth = p.mainTexture.width;
			int nHeight = p.mainTexture.height;
			
			UIAtlas.Sprite sprite = pAtlas.GetSprite("Default");
			sprite.outer.width = nWidth;
			sprite.outer.height = nHeight;
			
			pAtlas.MarkAsDirty();
			
		}
	}
	
	/// 리뷰페이지(Flurry 이벤트)
	public void OpenReviewPopup(C2SFlurryScript.ParamValue eValue)
	{
		// Outside test mode, nothing is shown once the option records a review.
		if(!IsTest) {
			if(CClientOption.Instance.Review) return;			//! 이미 리뷰를 함
		}
		
		// 10% 팝업
		if(eValue == C2SFlurryScript.ParamValue.RP_10Per && UnityEngine.Random.Range(0, 100) >= 10) return;
		
		// The buttons call the handlers below by name on this gameObject, passing eValue through
		// UserData.
		MessageBoxMgr.MB_TwoButton(new View_MB_TwoButton.Config() {
			message = UIHelper.STR(200022),
			Event_Target = gameObject,
			Event_FunctionName_Left = "DoOpenReviewPopup_Cancel",
			Event_FunctionName_Right = "DoOpenReviewPopup_Ok",
			strButtonTitle_Left = UIHelper.STR(510000007),		//[npc] 지금 말고 나중에 하기
			strButtonTitle_Right = UIHelper.STR(510000006),		//[npc] 평가하고 보상받기
			UserData = eValue
		});
	}
	public void DoOpenReviewPopup_Cancel(C2SFlurryScript.ParamValue eValue)
	{
		CDebugRule.Log(LOG_TYPE.DEBUG, "DoOpenReviewPopup_Cancel()");
		GameMain.This.SendFlurry(C2SFlurryScript.Event_ID.Common_ReviewRating_New.ToString(), eValue.ToString(), C2SFlurryScript.ParamName.No.ToString());
	}
	/// <summary>
	/// Review is stored only outside test mode, so test runs never set the flag.
	/// </summary>
	public void DoOpenReviewPopup_Ok(C2SFlurryScript.ParamValue eValue)
	{
		CDebugRule.Log(LOG_TYPE.DEBUG, "DoOpenReviewPopup_Ok()");
		GameMain.This.SendFlurry(C2SFlurryScript.Event_ID.Common_ReviewRating_New.ToString(), eValue.ToString(), C2SFlurryScript.ParamName.Yes.ToString());
		UIOpenHelper.LinkReviewPage();
		if(!IsTest) {
			CClientOption.Instance.Review = true;
		}
	}
	
	/// 국기 이미지 요청
	public void RequestNationFlagNewImage()
	{
		// 국기 새로운 mat이 로딩 되면 지우기
		if(NationflagAtlasMgr.NewMaterialTable.Count > 0) {
			CDebugRule.Log(LOG_TYPE.DEBUG, "RequestNationFlagNewImage() Count : "+ NationflagAtlasMgr.NewMaterialTable.Count);
			NationflagAtlasMgr.NewMaterialTable.Clear();
		}
	}

	public void HeroDie()
	{
		// Refreshes the live page before the dungeon timer is stopped.
		Refresh();
		
		// 던전 시간 멈추기
		UISavedValue.IsDeungeonTimeStop = true;
	}
	
	// 로딩 최대 갯수
	public void SetLoadingMax(float fMax)
	{
		if (LoadingPageMgr.instance != null) {
			LoadingPageMgr.instance.SetLoadingMax(fMax);
		}
	}
	
	// 로딩 게이지
	public void SetLoadingCurrent(float fCurrent)
	{
		if (LoadingPageMgr.instance != null) {
			LoadingPageMgr.instance.SetLoadingCurrent(fCurrent);
		}
	}
	
	public void InitMainTable()
	{
		CDebugRule.Log(LOG_TYPE.DEBUG, "StartTableLoading()");

		// Outside test mode, shows the normal loading page with its text before tables load.
		if(!IsTest) {
			ShowLoadingImage(LoadingPageMgr.LOADING_TYPE.Normal);
			LoadingPageMgr.instance.SetLoadingText(411000011);
		}
        
		// GameMain table loading is skipped when GameMain.This is null, but UITableHelper's main
		// tables load either way.
		if (GameMain.This != null) {
			GameMain.This.StartTableLoading();
		}
		
		UITableHelper.instance.Init_MainTable();
	}
	
	public static void ResetClientOption()
	{
		// Returns the account to a first-run state: new account, no review and, below, no
		// tutorials done.
		CClientOption.Instance.IsNewAccount = true;		//! 신규유저
		CClientOption.Instance.Review = false;			//! 리뷰하지 않음
		
		// 튜토리얼 완료처리 초기화
		UIHelper.TutorialClearAll();
	}
	
	public static void OnLogout()
	{
		HeroFaceView.HeroID = null;	// 로그아웃해서 계정 변경 시 튜토리얼을 처음부터 진행
	}
	
	public void GameErrorThenExit(string errorMessage)
	{
		MessageBoxMgr.MB_Error(errorMessage);
	}
	
	/// <summary>
	/// OnShutDown, OnReentry, OnReconnect, OnReposition and GotoLoginPage are invoked by name from
	/// error boxes opened in ServerSystemErrorMessage.
	/// </summary>
	protected void OnShutDown()
	{
		CDebugRule.Log(LOG_TYPE.DEBUG, "Call OnShutDown()");
		GameMain.ExitGame(GAME_EXIT_REASON.EXIT_BUTTON);
	}
	
	protected void OnReentry()
	{
		CDebugRule.Log(LOG_TYPE.DEBUG, "Call OnReentry()");
		ShowLoadingImage(true);
		
		// Disconnect lobby, disconnect zone, then account renewal; the first failing step logs an
		// error and the later steps never run.
		if(TaskComponent.DisconnectLobby() == false) {
			CDebugRule.Error();
			return;		
		}

		if(TaskComponent.DisconnectZone() == false) {
			CDebugRule.Error();
			return;		
		}

		if(SimulationComponent.SendAccountRenewal(true) == false) {
			CDebugRule.Error();
			return;	
		}
	}
	
	protected void OnReconnect()
	{
		// Inside a dungeon, also shows loading and marks the dungeon page not ready.
		if(NGUI_PageController_Dungeon.This != null) {
			ShowLoadingImage(true);
			NGUI_PageController_Dungeon.This.IsReady = false;
		}

		CClientAvatar pHero = SimulationComponent.Hero;
		// Hero and area are detached from the simulation before the zone reconnect, with
		// IsInvitation set in between.
		if(SimulationComponent.DetachHero(pHero.Self) == false) {
			CDebugRule.Error();
			return;		
		}

		CClientArea pArea = SimulationComponent.Area;
		if(SimulationComponent.DetachArea(pArea.Self) == false) {
			CDebugRule.Error();
			return;		
		}
		
		SimulationComponent.IsInvitation = true;
		
		if(TaskComponent.ReconnectZone() == false) {
			CDebugRule.Error();
			return;			
		}
	}
	
	protected void OnReposition()
	{
		CClientAvatar pHero = SimulationComponent.Hero;
		// Asserts that hero and area exist before asking the server to reposition.
		CDebugRule.Assert(string.Empty, pHero != null);

		CClientArea pArea = SimulationComponent.Area;
		CDebugRule.Assert(string.Empty, pArea != null);
		
		if(SimulationComponent.SendAreaReposition(pHero, pArea.Self) == false) {
			CDebugRule.Error();
			return;
		}
	}
	
	/// <summary>
	/// Callback of the error box opened for VERSION_INVAILD and PURCHASE_FAIL; FRIEND_LEAVE moves
	/// the sent friend profiles into the leave list and clears the sent list.
	/// </summary>
	public void OnServerNotice(SYSTEM_MESSAGE_TYPE eMessageType)
	{
		switch (eMessageType) {
		case SYSTEM_MESSAGE_TYPE.VERSION_INVAILD:
			GameMain.This.OpenURL(URLs.DOWNLOAD);
			break;
		case SYSTEM_MESSAGE_TYPE.PURCHASE_FAIL:
			DlgMgr.instance.OpenMainDlg();
			break;
		case SYSTEM_MESSAGE_TYPE.FRIEND_LEAVE:
			UISavedValue.SavedList_FriendLeave.List.AddRange(UISavedValue.SavedList_SendedFriendProfile.List);
			UISavedValue.SavedList_SendedFriendProfile.Clear();
			break;
		}
	}
	
	public void GotoLoginPage()
	{
		// 떠있는 팝업 모두 죽이기
		DlgMgr.instance.CloseAllDlg();
		
		if(TaskComponent.DisconnectLobby() == false) {
			CDebugRule.Error();
			return;		
		}

		if(TaskComponent.DisconnectZone() == false) {
			CDebugRule.Error();
			return;		
		}

		ClientOption.ClearAccount();

		if(SimulationComponent.IsExistArea()) {
			CClientAvatar pHero = SimulationComponent.Hero;
			if(SimulationComponent.DetachHero(pHero.Self) == false) {
				CDebugRule.Error();
				return;		
			}

			CClientArea pArea = SimulationComponent.Area;
			if(SimulationComponent.DetachArea(pArea.Self) == false) {
				CDebugRule.Error();
				return;		
			}
		}

		if(SimulationComponent.IsExistHome()) {
			if(SimulationComponent.DetachHome() == false) {
				CDebugRule.Error();
				return;		
			}	
		}
		
		GameMain.This.CloseInApp();
		StartCoroutine(Coroutine_LoadingLoginPage());
	}
	
	private IEnumerator Coroutine_LoadingLoginPage()
	{
		ShowLoadingImage(true);
		
		UISavedValue.IsLogoutByGameOption = true;
		// The one-frame yield lets the loading image appear before LoadPage_Login starts.
		yield return null;
		
		LoadPage_Login();
	}
	
	// 서버에서 에러메세지
	public bool ServerSystemErrorMessage(SYSTEM_PROCESS_TYPE eProcessType, SYSTEM_MESSAGE_TYPE eMessageType)
	{
		// The message text is looked up by the type's numeric value.
		string strMessage = UIHelper.STR((uint)eMessageType);
		// Only the two listed types are handled here, with OnServerNotice as the box callback and
		// the type as its argument; others go to the string overload.
		switch (eMessageType) {
		case SYSTEM_MESSAGE_TYPE.VERSION_INVAILD: //버전 불일치
		case SYSTEM_MESSAGE_TYPE.PURCHASE_FAIL: //인앱 실패
			Refresh();
			ShowLoadingImage(false);
			ResetSavedValue();
			MessageBoxMgr.MB_Error(strMessage, gameObject, "OnServerNotice", eMessageType);
			UISavedValue.ClearValueByServerError();
			break;
		default:
			return ServerSystemErrorMessage(eProcessType, strMessage);
		}
		return true;
	}
	
	// 서버에서 에러메세지
	public bool ServerSystemErrorMessage(SYSTEM_PROCESS_TYPE eProcessType, string strMessage)
	{
		// Both overloads refresh, hide loading and reset the sent flags before showing any box.
		Refresh();
		ShowLoadingImage(false);
		ResetSavedValue();
		
		// The process type picks which handler the error box calls by name; an unknown type
		// returns false via ErrorReturn without clearing the server-error values.
		switch (eProcessType) {
		case SYSTEM_PROCESS_TYPE.NOTICE:
			MessageBoxMgr.MB_Error(strMessage);
			break;
		case SYSTEM_PROCESS_TYPE.QUIT:
			MessageBoxMgr.MB_Error(strMessage, gameObject, "OnShutDown", null);
			break;
		case SYSTEM_PROCESS_TYPE.REENTRY:
			MessageBoxMgr.MB_Error(strMessage, gameObject, "OnReentry", null);
			break;
		case SYSTEM_PROCESS_TYPE.RECONFIRM:
			MessageBoxMgr.MB_Error(strMessage, gameObject, "GotoLoginPage", null);
			break;
		case SYSTEM_PROCESS_TYPE.RECONNECT:
			MessageBoxMgr.MB_Error(strMessage, gameObject, "OnReconnect", null);
			break;
		case SYSTEM_PROCESS_TYPE.REPOSITION:
			MessageBoxMgr.MB_Error(strMessage, gameObject, "OnReposition", null);
			break;
		default:
			return CDebugRule.ErrorReturn(eProcessType.ToString(), false);
		}
		
		UISavedValue.ClearValueByServerError();
		return true;
	}
	
	/// <summary>
	/// Clears the three sent flags so those requests can be sent again after an error.
	/// </summary>
	void ResetSavedValue()
	{
		UISavedValue.IsSended_EnergyGift = false;
		UISavedValue.IsSended_UnitBuild = false;
		UISavedValue.IsSended_WorkGift = false;
	}
	
	public void AddAsyncLoadLevelCheck(AsyncLoadLevelCheck async)
	{
		// Created lazily; ClearAsyncLoadLevelCheck sets it back to null.
		if(m_ListAsyncLoad == null) {
			m_ListAsyncLoad = new ArrayList();
		}
		
		m_ListAsyncLoad.Add(async);
	}
	
	public void ClearAsyncLoadLevelCheck()
	{
		m_ListAsyncLoad.Clear();
		m_ListAsyncLoad = null;
		
		// Turning IsLoading off stops Update from polling scene progress.
		IsLoading = false;
	}
	
	/// <summary>
	/// Averages Progress over the non-null checks and scales by 0.75 on top of
	/// ServerLoadingPercent, e.g. 0.25 plus checks at 0.5 and 1.0 gives 0.25 + 0.75 * 0.75 =
	/// 0.8125.
	/// </summary>
	public float GetPercentLoadingSceen()
	{
		if(m_ListAsyncLoad == null) {
			return ServerLoadingPercent;
		}
		
		int nCount = 0;
		float fPercent = 0.0f;
		foreach (AsyncLoadLevelCheck element in m_ListAsyncLoad) {
			if(element != null) {
				fPercent += element.Progress;
				++nCount;
			}
		}
		
		// When every entry is null the loads are treated as finished: the list is dropped,
		// IsLoading turns off and 1.0 is returned.
		if(nCount == 0) {
			ClearAsyncLoadLevelCheck();
			return 1.0f;
		}
		
		float fResult = (fPercent / nCount) * 0.75f; // 테이블 로딩분까지 계산
		return ServerLoadingPercent + fResult;
	}
	
	public static void LoadingClientOption()
	{
		// The flag is set even when Load fails, so the option file is read at most once per run.
		if(UISavedValue.IsLoading_ClientOption) return;
		
		string strPathOptionFile = CPathRule.PathOptionFile();
		if (CClientOption.Instance.Load(strPathOptionFile) == false) {
			CDebugRule.Error();
		}
		
		UISavedValue.IsLoading_ClientOption = true;
	}
}
