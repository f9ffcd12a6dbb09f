using System.IO;
using ION.Rule;

/// <summary>
/// Build settings of the client: the market it is made for, its version, which test servers the
/// plugins use, and how it gets its data. Tables and assets come from Resources (no table or
/// asset bundles, no patching), and the CDN is the local server.
/// </summary>
public static class VersionSetting
{
    public enum MARKET
    {
        UNITY_KAKAO,
        UNITY_OLLEH,
        UNITY_TSTORE,
        UNITY_GLOBAL_GOOGLE,
        UNITY_GLOBAL_GOOGLE_CN,
        UNITY_IPHONE_KAKAO,
        UNITY_IPHONE_GLOBAL,
        APP_STORE_KR,
        APP_STORE_GLOBAL,
        ANDROID_MARKET,
        STC_KR,
        STC_CN,
        CN_360,
        CN_BAIDU,
        JP_APPLE,
        JP_ANDROID,
    }

    public static MARKET CURRENT_MARKET = MARKET.UNITY_GLOBAL_GOOGLE;

    /// <summary>
    /// The market as the servers and the product table name it; markets they have no name for
    /// are UNKNOWN.
    /// </summary>
    public static MARKET_TYPE CURRENT_MARKET_TYPE
    {
        get
        {
            switch (CURRENT_MARKET)
            {
                case MARKET.UNITY_KAKAO:            return MARKET_TYPE.AND_KAKAO;
                case MARKET.UNITY_OLLEH:            return MARKET_TYPE.AND_OLLEH;
                case MARKET.UNITY_TSTORE:           return MARKET_TYPE.AND_TSTORE;
                case MARKET.UNITY_GLOBAL_GOOGLE:    return MARKET_TYPE.AND_GLOBAL_GOOGLE;
                case MARKET.UNITY_GLOBAL_GOOGLE_CN: return MARKET_TYPE.AND_GLOBAL_GOOGLE_CN;
                case MARKET.UNITY_IPHONE_KAKAO:     return MARKET_TYPE.IOS_KAKAO;
                case MARKET.UNITY_IPHONE_GLOBAL:    return MARKET_TYPE.IOS_GLOBAL;
                default:                            return MARKET_TYPE.UNKNOWN;
            }
        }
    }

    public static bool IsChinaVersion
    {
        get
        {
            switch (CURRENT_MARKET)
            {
                case MARKET.UNITY_GLOBAL_GOOGLE_CN:
                case MARKET.STC_CN:
                case MARKET.CN_360:
                case MARKET.CN_BAIDU:
                    return true;
                default:
                    return false;
            }
        }
    }

    // Version: shown as "V.{ClientVersion}.{Code}(BDV.{BundleDataVersion})"; VersionChecker
    // compares ClientVersion with the CDN's.
    public static string ClientVersion = "1.0";
    public static int Code = 0;
    public static int BundleDataVersion = 0;

    // Plugins.
    public static string APPLICATION_ID = string.Empty;
    public static string TAPJOY_APPID = string.Empty;
    public static string TAPJOY_SCRETKEY = string.Empty;

    public static bool ms_bVersionLog = false;
    public static bool ms_bMecuryTestServer = false;
    public static bool ms_bUserInapTestServer = false;
    public static bool ms_bOfferWallTestServer = false;
    public static bool ms_bShppingTestVersion = false;

    public static bool IsUseInAppActive = true;

    // Data.
    public static string CDN_Address = "http://127.0.0.1:8080";

    public static bool IsUsePatchProcess = false;
    public static bool IsUseBundle = false;

    /// <summary>
    /// Tables come from the table bundle (Table_PLATFORM.tbl) instead of Resources.
    /// </summary>
    public static bool ms_bUseTableBundle = false;
    /// <summary>
    /// The table bundle is downloaded by the patch (TableDownloader), which then loads it.
    /// </summary>
    public static bool ms_bTableBundleDown = false;

    public static bool IsUseTableBundle { get { return ms_bUseTableBundle; } }
    public static bool IsTableBundleDown { get { return ms_bTableBundleDown; } }

    /// <summary>
    /// Whether a top-level resource folder is served by an asset bundle: bundles are the NAME.ion
    /// files in the bundle folder, keyed by NAME.
    /// </summary>
    public static bool IncludeBundleName(string strName)
    {
        if (string.IsNullOrEmpty(strName))
            return false;

        return File.Exists(Path.Combine(Bundles.BundlePath, strName + ".ion"));
    }
}
