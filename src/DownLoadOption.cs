/*
 * Fetches DownLoadOption.xml from the CDN folder above the platform folder and loads it into the
 * shared DownLoadOptionTable. StartDownLoad creates a GameObject that survives scene loads, adds
 * this component and gives it the patch root link. Unity then runs the Start coroutine, which
 * downloads and parses the file and finally raises isDone. Callers poll isDone before calling
 * Dispose, which destroys the object.
 */
using System;
using System.Collections;
using UnityEngine;
using ION.Rule;

public class DownLoadOption : MonoBehaviour, IDisposable
{
	bool m_isDone = false;
	public bool isDone { get { return m_isDone; } }

	public PatchProcessUI UI_Patch;
	string m_strDungeonListData = string.Empty;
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
		// The table is cleared first, so a failed or empty download leaves PvP inactive and no
		// event dungeons instead of keeping values from an earlier load.
		DownLoadOptionTable.This.Clear();

		CDebugRule.Log( LOG_TYPE.INFORMATION, "DownLoadOption Down Start...." );
				
		System.DateTime DownLoadOptionStartTime = System.DateTime.Now;
		
		// URL Split
		string[] urlNames	= m_strPatchRootLink.Split( new char[] { '/' } );
		// The last path segment is taken as the platform folder and removed to get the base, e.g.
		// a/b/Android gives a/b/.
		string	strPlatformName = urlNames[urlNames.Length-1];
		string strCDNAddress = m_strPatchRootLink.Replace( strPlatformName, string.Empty ); // CDN Adress
		
		string DownLoadOptionURL = strCDNAddress + "DownLoadOption.xml" + CNetworkRule.WWWLinkUniqueKey();
		WWW wwwDownLoadOption = new WWW( DownLoadOptionURL );
		yield return wwwDownLoadOption;

		// On a download error nothing is loaded, but isDone is still set below, so the caller
		// moves on.
		if( string.IsNullOrEmpty( wwwDownLoadOption.error ) )
		{
			m_strDungeonListData = wwwDownLoadOption.text;
			
			CDebugRule.Log( LOG_TYPE.DEBUG, "DownLoadOption Jason : " + m_strDungeonListData );

			wwwDownLoadOption.Dispose();
			wwwDownLoadOption = null;

			if( !string.IsNullOrEmpty( m_strDungeonListData ) )
			{
				if( !DownLoadOptionTable.This.Load( m_strDungeonListData ) )
				{
					CDebugRule.Error();
				}
			}
			else
			{
				CDebugRule.Log( LOG_TYPE.DEBUG, "DownLoadOption data is empty." );
			}
		}

		System.TimeSpan DungeonListSpandTime = System.DateTime.Now - DownLoadOptionStartTime;
		CDebugRule.Log( LOG_TYPE.INFORMATION, "DownLoadOption Down Complete...." + DungeonListSpandTime.TotalSeconds + " seconds." );

		m_isDone = true;
	}

	public static DownLoadOption StartDownLoad( string strPatchRootLink, PatchProcessUI _UI_Patch )
	{
		GameObject go = new GameObject( "DownLoadOption" );
		DontDestroyOnLoad( go );

		DownLoadOption process = go.AddComponent<DownLoadOption>();
		process.UI_Patch = _UI_Patch;
		process.m_strPatchRootLink = strPatchRootLink;
		
		return process;
	}
}
