/*
 * Fetches the listed files one by one and writes each into the bundle folder. After every file it
 * rewrites the whole download table, so an interrupted patch keeps its record of the files already
 * written. A download error stops the step at once with error 1001009 and leaves m_isDone unset. A
 * null or empty list goes straight to the finish.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ION.Rule;

/// <summary>
/// Downloads the bundle files CheckPatchLog listed from the patch root into the bundle folder,
/// one after another, showing the progress, and records each in DownLoadTable.txt with the
/// version the patch log gave it.
/// </summary>
public class MainFetch : PatchStep
{
	List<string> m_PatchLogs = null;

	/// <summary>
	/// Start reads m_PatchLogs, so Run must set the list before Unity calls Start.
	/// </summary>
	IEnumerator Start()
	{
		if( m_PatchLogs != null && m_PatchLogs.Count > 0 )
		{
			if( UI_Patch != null )
			{
				UI_Patch.Step2_UpdatePatch();
				UI_Patch.Step2_SetPercent( 0 );
			}

			Directory.CreateDirectory( Bundles.BundlePath );
			// Entries from earlier patches are kept; the files fetched now overwrite their own
			// entries.
			Dictionary<string, string> mapDownloaded = CheckPatchLog.ReadDownLoadTable();

			for( int i = 0; i < m_PatchLogs.Count; ++i )
			{
				string strName = m_PatchLogs[i];
				PatchProcess.DownFileCount = ( i + 1 ) + "/" + m_PatchLogs.Count;

				WWW wwwFile = new WWW( m_strPatchRootLink + "/" + strName + CNetworkRule.WWWLinkUniqueKey() );
				yield return wwwFile;

				if( !string.IsNullOrEmpty( wwwFile.error ) )
				{
					CDebugRule.Log( LOG_TYPE.ERROR, "MainFetch Error : " + strName + " " + wwwFile.error );
					wwwFile.Dispose();

					// FAILED_DOWNLOAD_PATCH_LIST_DATA
					if( UI_Patch != null )
						UI_Patch.SetError( 1001009 );
					yield break;
				}

				File.WriteAllBytes( Path.Combine( Bundles.BundlePath, strName ), wwwFile.bytes );
				wwwFile.Dispose();

				string strVersion = null;
				CheckPatchLog.ms_mapPatchVersion.TryGetValue( strName, out strVersion );
				// A name with no version in the patch log is recorded as "0".
				mapDownloaded[strName] = strVersion ?? "0";

				List<string> ltLine = new List<string>();
				foreach( KeyValuePair<string, string> pair in mapDownloaded )
					ltLine.Add( pair.Key + " " + pair.Value );
				File.WriteAllLines( Path.Combine( Bundles.BundlePath, CheckPatchLog.DOWNLOAD_TABLE ), ltLine.ToArray() );

				if( UI_Patch != null )
					UI_Patch.Step2_SetPercent( ( i + 1 ) * 100 / m_PatchLogs.Count );
			}
		}

		if( UI_Patch != null )
			UI_Patch.Step3_Finish();

		m_isDone = true;
	}

	public static MainFetch Run( PatchProcessUI _UI_Patch, string strPatchRootLink, List<string> PatchLogs )
	{
		MainFetch process = Begin<MainFetch>( strPatchRootLink, _UI_Patch );
		process.m_PatchLogs = PatchLogs;

		return process;
	}
}
