/*
 * Drives the client's startup patch flow as a MonoBehaviour that survives scene loads. After the
 * logo callback starts DoStart, each step is a helper object made by its own static factory and
 * polled through isDone, in a fixed order: shipping check, version check, notice, download
 * options, tables, and then either bundle patching or a direct start once GameMain.AssetManager is
 * ready. The shipping check may replace the patch root link, which is kept in a static field so
 * every later helper is built from the same value. OK sets DownLoadAgree, and Cancel exits the
 * game with a not-agreed reason.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ION.Rule;

public class PatchProcess : MonoBehaviour
{
	public PatchProcessUI UI_Patch;

	Transform m_LoadingGage;

	public enum STATE
	{
		CONTINUE,
		PATCH_COMPLETE,
		FAILED_DOWNLOAD_PATCH_LOG,
		FAILED_READ_ASSETVERSION_DATA,
		FAILED_DOWNLOAD_ASSETVERSION_DATA,
		FAILED_DOWNLOAD_PATCH_LIST_DATA,
		NEED_CLIENT_PATCH,
	};

	
	STATE m_eState;
	public static string m_strPatchRootLink;
	
	// 패치 다운로드를 클릭하면 넘어감
	public static bool DownLoadAgree = false;
	public static void OK() { DownLoadAgree = true; }
	public static void Cancel() { GameMain.ExitGame( GAME_EXIT_REASON.DOWNLOAD_NOT_AGREE ); }
	
	string m_strNoticeData = string.Empty;
	public static string DownFileCount = string.Empty;
	
	public static string PlatformName()
	{
		// Platforms not listed here, the editors included, return an empty string, so the root
		// link becomes the CDN address followed by a bare slash.
		switch( Application.platform )
		{
		case RuntimePlatform.IPhonePlayer:		return "iOS";
		case RuntimePlatform.Android:			return "Android";
		case RuntimePlatform.OSXPlayer:			return "OSX";
		case RuntimePlatform.WindowsPlayer:		return "WIN";
		}
		
		return string.Empty;
	}

	bool IsPatchComplete { get { return m_eState == STATE.PATCH_COMPLETE; } }
	
	// 1:1 사이즈
	void ResizingImage()
	{
		Transform imgLoadingBack = this.transform.FindChild( "Plane" );

		// Scales the background's x by the aspect ratio while y stays 1, e.g. 1920x1080 gives an x
		// scale of about 1.78.
		Vector3 vWidthScale = new Vector3( (float)Screen.width / (float)Screen.height, 1.0f, 1.0f );
		imgLoadingBack.localScale = vWidthScale;
	}
	
	IEnumerator Coroutine_Rotate()
	{
		Vector3 rotation = Vector3.zero;
		
		
		rotation.y = 300.00f;
		while( true )
		{
			if( m_LoadingGage != null )
				m_LoadingGage.Rotate( rotation * Time.deltaTime );
				
			yield return null;
		}
	}
	
	
	void Awake()
	{
		DontDestroyOnLoad( gameObject );
		NGUI_Main.ms_StartDeleteObject = gameObject;
	}

	
	private void Start()
	{
	}
	
	private void Update()
	{
	}
	
	
    private void OnFinish_GalrarexLogo()
	{
        StartCoroutine( DoStart() );
	}
	
	IEnumerator DoStart()
	{
		while( !UI_Patch.IsAllReady ) yield return null;


		UI_Patch.Open_DownloadText();

		Debug.Log( "------------------------------Contry Setting Start------------------------------------" );
		Debug.Log( "Current Locale : " + CSystemRule.GetCurrentLocale() );
		Debug.Log( "-----------------------------------Contry End-----------------------------------------" );


		m_strPatchRootLink = VersionSetting.CDN_Address + "/" + PlatformName();
		ShippingChecker shippingChecker = ShippingChecker.StartChecker( m_strPatchRootLink );
        while (!shippingChecker.isDone) yield return null;
        // The shipping checker's result replaces the link built above, and every later step uses
        // that new link.
        m_strPatchRootLink = shippingChecker.GetResultPatchRootLink();
		shippingChecker.Dispose();
		shippingChecker = null;

		// Version Check
		VersionChecker vchecker = VersionChecker.StartChecker(m_strPatchRootLink, UI_Patch);
		while(!vchecker.isDone) yield return null;
		vchecker.Dispose();
		vchecker = null;

		// Notice Check....
		using( NoticeProcess noticeProcess = NoticeProcess.StartDownLoad( m_strPatchRootLink, UI_Patch ) )
		{
			while( !noticeProcess.isDone )
				yield return null;
		}
		

		if( !string.IsNullOrEmpty( m_strPatchRootLink ) )
		{
			// Download options are fetched without a UI, so this step shows nothing on screen, and
			// it is skipped when the link is empty.
			DownLoadOption process = DownLoadOption.StartDownLoad(m_strPatchRootLink, null);
			while( !process.isDone ) yield return null;
			process.Dispose();
			process = null;
		}

		using( TableDownloader downloader = TableDownloader.StartDownLoad(m_strPatchRootLink, UI_Patch) )
		{
			while( !downloader.isDone )
				yield return null;
		}
		
		// IsUseBundle == false 이면, MainFetch 사용안함.
		// 대신 GameMain에 다운받은 정보를 전달한다.
		if( VersionSetting.IsUseBundle == true )
		{
			// PatchStart runs as a separate coroutine, so DoStart ends here while patching goes
			// on.
			StartCoroutine( PatchStart() );
		}
		else
		{
			// 내부에서 다운받은 정보 모두 전달받음.
			while( !GameMain.AssetManager.IsReady )
				yield return null;
			
			UI_Patch.StartGame();
		}
	}
	
	
	IEnumerator PatchStart()
	{
		CDebugRule.Log( LOG_TYPE.DEBUG, "PatchStart()..." );
		
		// IsUsePatchProcess == ture : DownLoadTable.txt 와 CDN에 있는 PatchLog.xml 를 비교하여 갱신할 vdata 목록을 갱신한다.
		if( VersionSetting.IsUsePatchProcess == true )
		{
			List<string>	PatchLogs = null;

			// The patch log list gathered here is passed to MainFetch, so this step must finish
			// first.
			using( CheckPatchLog	checkFetchLog = CheckPatchLog.Run( UI_Patch, m_strPatchRootLink ) )
			{
				while( !checkFetchLog.isDone )
					yield return null;
				
				PatchLogs = checkFetchLog.PatchLogs;
			}
			

			using( MainFetch	checkBundleFiles = MainFetch.Run( UI_Patch, m_strPatchRootLink, PatchLogs ) )
			{
				while( !checkBundleFiles.isDone )
					yield return null;
			}


			while( !GameMain.AssetManager.IsReady )
				yield return null;
			
			UI_Patch.StartGame();
		}
		else
		{
			// Without the patch process, the UI goes straight to its finish step and only waits
			// for the asset manager.
			UI_Patch.Step3_Finish();

			while( !GameMain.AssetManager.IsReady )
				yield return null;
			
			UI_Patch.StartGame();
		}
	}
	
	#region Setting State
	void SetPatchState( STATE eState )
	{
		m_eState = eState;

		// NEED_CLIENT_PATCH changes the state without touching the UI, PATCH_COMPLETE finishes the
		// UI step, and every other state calls SetError with the same fixed code.
		switch( m_eState )
		{
		case STATE.NEED_CLIENT_PATCH:
			break;
		case STATE.PATCH_COMPLETE:
			UI_Patch.Step3_Finish();
			break;
		default:
			UI_Patch.SetError( 1001009 );
			break;
		}
	}
	#endregion
}
