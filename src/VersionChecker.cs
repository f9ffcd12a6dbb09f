using UnityEngine;
using System;
using System.Collections;
using ION.Rule;

/// <summary>
/// Reads the newest client version from the CDN (Version.txt beside Notice.txt). An older
/// client is told to download the new version and goes no further; when the file cannot be read
/// the player is told to check the network and startup goes on.
/// </summary>
public class VersionChecker : PatchStep
{

	IEnumerator Start()
	{
		if( UI_Patch != null )
			UI_Patch.Step1_CheckVersion();

		// URL Split
		string[] urlNames	= m_strPatchRootLink.Split( new char[] { '/' } );
		string	strPlatformName = urlNames[urlNames.Length-1];
		string strCDNAddress = m_strPatchRootLink.Substring( 0, m_strPatchRootLink.Length - strPlatformName.Length );

		WWW wwwVersion = new WWW( strCDNAddress + "Version.txt" + CNetworkRule.WWWLinkUniqueKey() );
		yield return wwwVersion;

		if( string.IsNullOrEmpty( wwwVersion.error ) )
		{
			string strLatest = wwwVersion.text.Trim();
			CDebugRule.Log( LOG_TYPE.DEBUG, "Client Version : " + VersionSetting.ClientVersion + " Latest Version : " + strLatest );

			Version latest = null;
			Version current = null;
			if( Version.TryParse( strLatest, out latest ) && Version.TryParse( VersionSetting.ClientVersion, out current )
				&& current < latest )
			{
				if( UI_Patch != null )
					UI_Patch.Open_MB_NeedNewVersion();

				// NEED_CLIENT_PATCH: the old client stops here.
				wwwVersion.Dispose();
				yield break;
			}
		}
		else
		{
			CDebugRule.Log( LOG_TYPE.ERROR, "Version Check Error : " + wwwVersion.error );
			if( UI_Patch != null )
				UI_Patch.SetNeedCheckNetwork( 1001008 );
		}
		wwwVersion.Dispose();

		m_isDone = true;
	}

	public static VersionChecker StartChecker( string strPatchRootLink, PatchProcessUI _UI_Patch )
	{
		VersionChecker checker = Begin<VersionChecker>( strPatchRootLink, _UI_Patch );

		return checker;
	}
}
