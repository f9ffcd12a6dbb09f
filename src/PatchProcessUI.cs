/*
 * Runs the patch screen by looking up text in a patch string table by numeric id and showing it in
 * the loading label or in message boxes. When the logo finishes, StartLoading loads the table in
 * Korean or English, sets the button labels and marks the screen ready. StartGame only raises a
 * flag. Update launches the game once the screen is ready, the flag is set, no message box is open
 * and more than three seconds have passed since loading started. A failed lookup usually logs an
 * error and returns; two methods instead fall back to a fixed English message.
 */
using ION;
using ION.Rule; 
using ION.Share;
using UnityEngine;
	
public class PatchProcessUI : MonoBehaviour
{	
	public MB_Patch messageBox;
	public MB_Patch_OkCancel messageBox_OKCancel;
	public PatchLoading patchLoading;
	
	public UI_Logo LogoGalrarex = null;
		
	public GameObject LoadingBG = null;
	public GameObject CoverBG = null;
	
	public UIFont fontTarget;
	public UIFont KRFont;
	
	CPatchStringTable patchStringTable = new CPatchStringTable();
	bool m_bStartGame = false;
	/// <summary>
	/// Set only at the end of StartLoading, after every lookup there has succeeded.
	/// </summary>
	bool m_bStartLoading = false;
	/// <summary>
	/// Reset to zero by StartLoading, so the three-second wait in Update counts from that point.
	/// </summary>
	float m_fTime = 0.0f;

	public bool IsAllReady
	{
		get
		{
			return m_bStartLoading;
		}
	}
	
	void Awake()
	{
		NGUI_Main.LoadingClientOption();
		LogoGalrarex.Reset();
		CheckViewSize();
		
		patchLoading.Clear();		
		NGUITools.SetActive( CoverBG, false );
		
		// Makes anything that uses fontTarget draw with KRFont.
		fontTarget.replacement = KRFont;
	}	

	void Update()
	{		
		if( m_bStartLoading == true && m_bStartGame == true && messageBox.IsOpen() == false && m_fTime > 3.0f )
		{
			StartGame_impl();
			// Cleared so StartGame_impl runs only once per StartGame call.
			m_bStartGame = false;
		}
		
		m_fTime += Time.deltaTime;
	}
	
	public void Step1_CheckVersion ()
	{
		CPatchText patchText = null;
		
		if( false == patchStringTable.LookupData( 1001001, ref patchText ) )
		{
			CDebugRule.Error();
			return;
		}

		patchLoading.SetText(patchText.text);
	}	

	public void Open_DownloadText ()
	{
		CPatchText patchText = null;
		
		if( false == patchStringTable.LookupData( 1001004, ref patchText ) )
		{
			CDebugRule.Error();
			return;
		}
		
		patchLoading.SetText(patchText.text);
	}
	
	public void SetDownloadingText(string strDownload)
	{
		CPatchText patchText = null;
		
		if( false == patchStringTable.LookupData( 1001012, ref patchText ) )
		{
			CDebugRule.Error();
			return;
		}
		
		// The table text is used as a format string, and strDownload fills its {0} slot.
		patchLoading.SetText(string.Format(patchText.text, strDownload));
	}
	
	public void Close_DownloadText ()
	{
		patchLoading.Clear();
	}
	
	public void Open_MB_NeedNewVersion()
	{
		CPatchText patchText = null;
		
		if( false == patchStringTable.LookupData( 1001005, ref patchText ) )
		{
			// If the lookup fails, the fixed English text is shown so the user is still told to
			// download.
			messageBox.Open(MB_Patch.PATCH_MB_TYPE.DownLoad, "Please, download new version!!!!");
			return;
		}
		
		messageBox.Open(MB_Patch.PATCH_MB_TYPE.DownLoad, patchText.text);	
	}

	public void Step2_UpdatePatch ()
	{
		CPatchText patchText = null;
		
		if( false == patchStringTable.LookupData( 1001001, ref patchText ) )
		{
			CDebugRule.Error();
			return;
		}
		
		patchLoading.Start_Patch(patchText.text);
	}
	
	public void Step2_SetPercent(int nRate)
	{
		patchLoading.SetPercent(nRate);
	}

	public void Step3_Finish ()
	{
		
	}
	
	public void SetErrorTableBundle(uint nIndex)
	{
		CPatchText patchText = null;

		if( false == patchStringTable.LookupData( nIndex, ref patchText ) )
		{
			CDebugRule.Error();
			return;
		}
		
		messageBox.Open( MB_Patch.PATCH_MB_TYPE.GotoGalrarex, patchText.text );
	}

	public void SetNeedCheckNetwork(uint nIndex)
	{
		CPatchText patchText = null;
	
		if( false == patchStringTable.LookupData( nIndex, ref patchText ) )
		{
			CDebugRule.Error();
			return;
		}
		
		messageBox.Open( MB_Patch.PATCH_MB_TYPE.GotoGalrarex, patchText.text );
	}
	
	public void SetNeedCheckNetwork(string strNotice)
	{
		messageBox.Open( MB_Patch.PATCH_MB_TYPE.GotoGalrarex, strNotice);
	}
	
	public void SetError(uint nIndex)
	{
		CPatchText patchText = null;

		if( false == patchStringTable.LookupData( nIndex, ref patchText ) )
		{
			CDebugRule.Error();
			return;
		}
		
		messageBox.Open( MB_Patch.PATCH_MB_TYPE.ExitGame, patchText.text );
	}

	public void SetNotice(string strNotice)
	{
		messageBox.Open( MB_Patch.PATCH_MB_TYPE.Notice, strNotice );
	}
	
	public void StartGame()
	{
		CDebugRule.Log( LOG_TYPE.DEBUG , "StartGame()" );
		m_bStartGame = true;
		Close_DownloadText ();
	}
	
	private void StartGame_impl()
	{
		NGUI_Main.CreateGame();		
		
        // This new object carries AsyncLoadLevelCheck_UI_Main and is passed by ref to the async
        // load of the "Main" level.
        GameObject LoadingAsyncObj = new GameObject();
        LoadingAsyncObj.AddComponent<AsyncLoadLevelCheck_UI_Main>();
		GameMain.AssetManager.LoadLevelAsync_UI("Main", ref LoadingAsyncObj );
		
		NGUITools.SetActive( CoverBG, true );
	}
			
	private void OnFinish_GalrarexLogo ()
	{
		CDebugRule.Log( LOG_TYPE.DEBUG , "OnFinish_GalrarexLogo()" );
		
		NGUITools.SetActive(LogoGalrarex.gameObject, false);
		StartLoading();
	}
	
	private void StartLoading()
	{
		m_fTime = 0.0f;
        // Any localization other than KR falls back to the English table.
        string sLanguage = CClientOption.Instance.LocalizationType == LOCALIZATION_TYPE.KR ? "KR" : "EN";
		if (false == patchStringTable.Load("_NGUI/Raw_Data/NGUI/UITable/PatchStringTable", sLanguage))
		{
			CDebugRule.Error();
			return;
		}
		
		CPatchText text = null;
		
		if( false == patchStringTable.LookupData( 1001006, ref text ) )
		{
			CDebugRule.Error();
			return;
		}
		
		messageBox.SetButtonString(text.text);
		
		CPatchText textOK = null;
		if (false == patchStringTable.LookupData(1001010, ref textOK))
		{
			CDebugRule.Error();
			return;
		}

		// The first button of the OK/Cancel box reuses the 1001006 label; its second button uses
		// 1001010.
		messageBox_OKCancel.SetButtonString(text.text, textOK.text);

		patchLoading.Clear();
		m_bStartLoading = true;
	}
	
	void CheckViewSize ()
	{
		UIHelper.SetViewSize(this.gameObject);
	}
	
	public void Open_MB_OKCancel (MB_Patch_OkCancel.CB_Function ok, MB_Patch_OkCancel.CB_Function cancel)
	{
		CPatchText patchText = null;
		
		if( false == patchStringTable.LookupData( 1001011, ref patchText ) )
		{
			messageBox.Open(MB_Patch.PATCH_MB_TYPE.DownLoad, "Please, download new version!!!!");
			return;
		}
		
		messageBox_OKCancel.Open(patchText.text, ok, cancel);	
	}
}
