/*
 * Downloads Notice.txt from the CDN base, checks it as NoticeData and decides whether the patch
 * flow may go on. StartDownLoad builds a GameObject that survives scene loads, holding this
 * component and the patch root link. The Start coroutine fetches the file, retries when the data
 * is broken, publishes the notice to NGUI_Main.s_NoticeData and sets isDone, which PatchProcess
 * polls inside a using block that disposes it. When the server reports work in progress, or the
 * notice is empty, it shows a network message on UI_Patch and can stay suspended instead of
 * finishing.
 */
using UnityEngine;
using System;
using System.Collections;
using ION;
using ION.Rule;
	
public class NoticeProcess : MonoBehaviour, IDisposable 
{
	/// <summary>
	/// When true, a notice whose Working flag is set is passed over, and the process completes as
	/// if the server were available.
	/// </summary>
	public static bool m_bIgnoreServerWorking = false;
	
	bool m_isDone = false;
	public bool isDone { get { return m_isDone; } }
	
	public PatchProcessUI UI_Patch;
	string m_strNoticeData = string.Empty;
	string m_strPatchRootLink = string.Empty;

	void OnDestroy()
	{
		this.UI_Patch = null;
	}
	
	#region IDisposable
	public void Dispose()
	{
		UnityEngine.Object.Destroy( gameObject );
	}
	#endregion
	
	IEnumerator Start()
	{
		CDebugRule.Log( LOG_TYPE.INFORMATION, "Notice Down Start...." );
				
		System.DateTime NoticeStartTime = System.DateTime.Now;
		
		// URL Split
		string[] urlNames	= m_strPatchRootLink.Split( new char[] { '/' } );
		string	strPlatformName = urlNames[urlNames.Length-1];
		string strCDNAddress = m_strPatchRootLink.Replace( strPlatformName, string.Empty ); // CDN Adress
		
		bool bRetryDownLoad = true;
		// Only broken notice data loops back here. A download error or any other outcome leaves
		// bRetryDownLoad false and ends the loop.
		while( bRetryDownLoad )
		{
			bRetryDownLoad = false;

			string NoticeDataURL = strCDNAddress + "Notice.txt" + CNetworkRule.WWWLinkUniqueKey();
			WWW wwwNotice = new WWW( NoticeDataURL );
			yield return wwwNotice;


			if( string.IsNullOrEmpty( wwwNotice.error ) )
			{
				m_strNoticeData = wwwNotice.text;
				
				CDebugRule.Log( LOG_TYPE.DEBUG, "Notice Jason : " + m_strNoticeData );

				wwwNotice.Dispose();
				wwwNotice = null;

				if( !string.IsNullOrEmpty( m_strNoticeData ) )
				{
					// NoticeData Check
					NoticeData _noticeData = new NoticeData(m_strNoticeData);
					if(!_noticeData.isOK)
					{
						CDebugRule.Log( LOG_TYPE.ERROR, "NoticeData is Broken....Retry DownLoad..." );
						bRetryDownLoad = true;
						// continue re-checks the while condition, which is now true, so the file
						// is requested again with a new unique-key suffix.
						continue;
					}
					
					CDebugRule.Log( LOG_TYPE.DEBUG, "Working  : " + _noticeData.Working );
					NGUI_Main.s_NoticeData = _noticeData;

					// Server Working End...
					if(!_noticeData.Working)
					{
						CDebugRule.Log( LOG_TYPE.DEBUG, "Notice Show Time : " + _noticeData.NoticeShowTime );
						CDebugRule.Log( LOG_TYPE.DEBUG, "Notice Title : " + _noticeData.GetNoticeTitle(CSystemRule.GetGameLanguageType_Wiki(CClientOption.Instance.LocalizationType)) );
						CDebugRule.Log( LOG_TYPE.DEBUG, "Notice : " + _noticeData.GetNotice(CSystemRule.GetGameLanguageType_Wiki(CClientOption.Instance.LocalizationType)) );
					}
					else if(!m_bIgnoreServerWorking)
					{
						string errorNotice = _noticeData.GetWorkingNotice(CSystemRule.GetGameLanguageType_Wiki(CClientOption.Instance.LocalizationType));

						CDebugRule.Log( LOG_TYPE.DEBUG, "Working Notice  : " + errorNotice );

					
						// UI 셋팅
						if( UI_Patch != null )
						{
							UI_Patch.SetNeedCheckNetwork( errorNotice );
							
							// Outside the editor this yields forever, so isDone never becomes true
							// and the patch flow stays on the message. In the editor it falls
							// through and completes.
							while( !Application.isEditor )
								yield return null;
						}
					}
				}
				else
				{
					CDebugRule.Log( LOG_TYPE.DEBUG, "Notice data is empty." );
					

					if( UI_Patch != null ) 
					{
						UI_Patch.SetNeedCheckNetwork( 1001007 );

						// Empty notice data with a UI present suspends the coroutine for good.
						// Without a UI it falls through and completes.
						while(true)
							yield return null;
					}
				}
			}
			else
			{
				// A download error shows a message but does not retry, so the process still
				// reaches isDone.
				if( UI_Patch != null ) 
					UI_Patch.SetNeedCheckNetwork( 1001008 );
			}
		}


		System.TimeSpan NoticeSpandTime = System.DateTime.Now - NoticeStartTime;
		CDebugRule.Log( LOG_TYPE.INFORMATION, "Notice Down Complete...." + NoticeSpandTime.TotalSeconds + " seconds." );

		m_isDone = true;
	}

	public static NoticeProcess StartDownLoad( string strPatchRootLink, PatchProcessUI _UI_Patch )
	{
		GameObject go = new GameObject( "NoticeProcess" );
		DontDestroyOnLoad( go );

		NoticeProcess process = go.AddComponent<NoticeProcess>();
		process.UI_Patch = _UI_Patch;
		process.m_strPatchRootLink = strPatchRootLink;

		return process;
	}
}
