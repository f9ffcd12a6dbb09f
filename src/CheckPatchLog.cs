using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ION.Rule;

/// <summary>
/// Compares the CDN's PatchLog.xml with DownLoadTable.txt in the bundle folder and lists the
/// bundle files whose version changed or that were never downloaded (PatchLogs).
/// PatchLog.xml: &lt;PATCH_LOG&gt;&lt;FILE NAME="x.ion" VERSION="n" /&gt;...&lt;/PATCH_LOG&gt;;
/// DownLoadTable.txt: one "NAME VERSION" line per downloaded file (written by MainFetch).
/// </summary>
public class CheckPatchLog : PatchStep
{
	public const string DOWNLOAD_TABLE = "DownLoadTable.txt";

	List<string> m_PatchLogs = new List<string>();
	public List<string> PatchLogs { get { return m_PatchLogs; } }

	/// <summary>
	/// Versions the CDN gives for every file of the patch log, for MainFetch to record.
	/// </summary>
	public static Dictionary<string, string> ms_mapPatchVersion = new Dictionary<string, string>();


	/// <summary>
	/// NAME to VERSION of the files already downloaded.
	/// </summary>
	public static Dictionary<string, string> ReadDownLoadTable()
	{
		Dictionary<string, string> mapVersion = new Dictionary<string, string>();
		string strPath = Path.Combine( Bundles.BundlePath, DOWNLOAD_TABLE );
		if( File.Exists( strPath ) )
		{
			foreach( string strLine in File.ReadAllLines( strPath ) )
			{
				string[] aField = strLine.Split( new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries );
				if( aField.Length == 2 )
					mapVersion[aField[0]] = aField[1];
			}
		}
		return mapVersion;
	}

	IEnumerator Start()
	{
		WWW wwwPatchLog = new WWW( m_strPatchRootLink + "/PatchLog.xml" + CNetworkRule.WWWLinkUniqueKey() );
		yield return wwwPatchLog;

		if( !string.IsNullOrEmpty( wwwPatchLog.error ) )
		{
			CDebugRule.Log( LOG_TYPE.ERROR, "CheckPatchLog Error : " + wwwPatchLog.error );
			wwwPatchLog.Dispose();

			// FAILED_DOWNLOAD_PATCH_LOG
			if( UI_Patch != null )
				UI_Patch.SetError( 1001009 );
			yield break;
		}

		string strPatchLog = wwwPatchLog.text;
		wwwPatchLog.Dispose();

		Dictionary<string, string> mapDownloaded = ReadDownLoadTable();
		ms_mapPatchVersion.Clear();

		System.Xml.XmlDocument document = new System.Xml.XmlDocument();
		document.LoadXml( strPatchLog );
		foreach( System.Xml.XmlNode node in document.SelectNodes( "/PATCH_LOG/FILE" ) )
		{
			string strName = node.Attributes["NAME"].Value;
			string strVersion = node.Attributes["VERSION"].Value;
			ms_mapPatchVersion[strName] = strVersion;

			string strHave = null;
			if( !mapDownloaded.TryGetValue( strName, out strHave ) || strHave != strVersion
				|| !File.Exists( Path.Combine( Bundles.BundlePath, strName ) ) )
			{
				m_PatchLogs.Add( strName );
			}
		}

		CDebugRule.Log( LOG_TYPE.DEBUG, "CheckPatchLog : " + m_PatchLogs.Count + " files to download." );
		m_isDone = true;
	}

	public static CheckPatchLog Run( PatchProcessUI _UI_Patch, string strPatchRootLink )
	{
		CheckPatchLog process = Begin<CheckPatchLog>( strPatchRootLink, _UI_Patch );

		return process;
	}
}
