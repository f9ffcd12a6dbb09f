using System;

/// <summary>
/// Decides where the patch reads from. A shopping-test build reads the CDN's ShoppingTest folder
/// (ShoppingTest/PLATFORM) instead of the public one; any other build keeps the given link.
/// </summary>
public class ShippingChecker : IDisposable
{
	string m_strPatchRootLink = string.Empty;
	bool m_isDone = false;
	public bool isDone { get { return m_isDone; } }

	public static ShippingChecker StartChecker( string strPatchRootLink )
	{
		ShippingChecker checker = new ShippingChecker();
		checker.m_strPatchRootLink = strPatchRootLink;

		if( VersionSetting.ms_bShppingTestVersion )
		{
			// URL Split: the last segment is the platform, the rest is the CDN address.
			int nSlash = strPatchRootLink.LastIndexOf( '/' );
			string strPlatformName = strPatchRootLink.Substring( nSlash + 1 );
			string strCDNAddress = strPatchRootLink.Substring( 0, nSlash + 1 );
			checker.m_strPatchRootLink = strCDNAddress + "ShoppingTest/" + strPlatformName;
		}

		checker.m_isDone = true;
		return checker;
	}

	public string GetResultPatchRootLink()
	{
		return m_strPatchRootLink;
	}

	public void Dispose()
	{
	}
}
