using UnityEngine;
using System;
using System.Collections;
using System.IO;
using ION.Rule;

/// <summary>
/// When the table bundle comes with the patch (VersionSetting.IsTableBundleDown), downloads
/// Table_PLATFORM.tbl from the patch root into the bundle folder and has the asset manager load
/// it. Otherwise there is nothing to download: the tables come from Resources, or the asset
/// manager loads the bundle already on the device.
/// </summary>
public class TableDownloader : PatchStep
{

	IEnumerator Start()
	{
		if( VersionSetting.IsTableBundleDown && VersionSetting.IsUseTableBundle )
		{
			string tableFileName = "Table_" + PatchProcess.PlatformName() + ".tbl";

			WWW wwwTable = new WWW( m_strPatchRootLink + "/" + tableFileName + CNetworkRule.WWWLinkUniqueKey() );
			yield return wwwTable;

			if( !string.IsNullOrEmpty( wwwTable.error ) )
			{
				CDebugRule.Log( LOG_TYPE.ERROR, "TableDownloader Error : " + wwwTable.error );
				wwwTable.Dispose();

				// The game cannot run without its tables.
				if( UI_Patch != null )
					UI_Patch.SetErrorTableBundle( 1001009 );
				yield break;
			}

			Directory.CreateDirectory( Bundles.BundlePath );
			File.WriteAllBytes( Path.Combine( Bundles.BundlePath, tableFileName ), wwwTable.bytes );
			wwwTable.Dispose();

			yield return StartCoroutine( GameMain.AssetManager.LoadTableBundle() );
		}

		m_isDone = true;
	}

	public static TableDownloader StartDownLoad( string strPatchRootLink, PatchProcessUI _UI_Patch )
	{
		TableDownloader downloader = Begin<TableDownloader>( strPatchRootLink, _UI_Patch );

		return downloader;
	}
}
