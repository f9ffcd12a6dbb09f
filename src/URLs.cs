/*
 * Picks store and publisher links from VersionSetting.CURRENT_MARKET, recomputing them on every
 * property read with nothing cached. Market-dependent links fall back to string.Empty for markets
 * not listed, while the fixed links ignore the market.
 */
using UnityEngine;

public class URLs 
{
	public URLs() {}

    public static string REVIEW
    {
        get
        {
            // STC_CN and STC_KR fall through to one branch, where VersionSetting.IsChinaVersion
            // alone decides the link. So STC_KR with IsChinaVersion true gets the China link.
            switch (VersionSetting.CURRENT_MARKET)
            {
                case VersionSetting.MARKET.APP_STORE_GLOBAL:
                    return "http://m.publisher.example/r?c=7207";
                case VersionSetting.MARKET.APP_STORE_KR:
                    return "http://m.publisher.example/r?c=4366";
                case VersionSetting.MARKET.ANDROID_MARKET:
                    return "http://m.publisher.example/r?c=4367";
                case VersionSetting.MARKET.STC_CN:
                case VersionSetting.MARKET.STC_KR:
                    return VersionSetting.IsChinaVersion ? "http://m.publisher.example/r?c=7442" : "http://m.publisher.example/r?c=7433";
                case VersionSetting.MARKET.CN_360:
                    return "http://m.publisher.example/r?c=5845";
                case VersionSetting.MARKET.CN_BAIDU:
                    return "http://m.publisher.example/r?c=5864";
                // Any market not listed returns string.Empty, so callers need to handle an empty
                // link before opening it.
                default:
                    return string.Empty;
            }
        }
    }

    /// <summary>
    /// Returns the same links as the property above for APP_STORE_KR, ANDROID_MARKET, CN_360 and
    /// CN_BAIDU, and different ones for APP_STORE_GLOBAL and both STC branches.
    /// </summary>
    public static string DOWNLOAD
    {
        get
        {
            switch (VersionSetting.CURRENT_MARKET)
            {
                case VersionSetting.MARKET.APP_STORE_GLOBAL:
                    return "http://m.publisher.example/r?c=7209";
                case VersionSetting.MARKET.APP_STORE_KR:
                    return "http://m.publisher.example/r?c=4366";
                case VersionSetting.MARKET.ANDROID_MARKET:
                    return "http://m.publisher.example/r?c=4367";
                case VersionSetting.MARKET.STC_CN:
                case VersionSetting.MARKET.STC_KR:
                    return VersionSetting.IsChinaVersion ? "http://m.publisher.example/r?c=7637" : "http://m.publisher.example/r?c=7450";
                case VersionSetting.MARKET.CN_360:
                    return "http://m.publisher.example/r?c=5845";
                case VersionSetting.MARKET.CN_BAIDU:
                    return "http://m.publisher.example/r?c=5864";
                default:
                    return string.Empty;
            }
        }
    }

    /// <summary>
    /// USER_AGREEMENT and MORE_GAME return constants regardless of market.
    /// </summary>
    public static string USER_AGREEMENT
    {
        get
        {
            return "http://m.member.publisher.example/mobilepolicy2";
        }
    }
    
    public static string MORE_GAME
    {
        get
        {
            return "http://m.publisher.example";
        }
    }

    public static string GALRAREX_NOTICE
    {
        get
        {
            // Only APP_STORE_KR and ANDROID_MARKET get platform-specific notice pages. Every other
            // market, including APP_STORE_GLOBAL, falls to the generic page, so this property
            // never returns an empty string.
            if (VersionSetting.CURRENT_MARKET == VersionSetting.MARKET.APP_STORE_KR)
            {
                return "http://m.publisher.example/ko/notice/iphone/kakao/1?nolayout=true";
            }
            else if (VersionSetting.CURRENT_MARKET == VersionSetting.MARKET.ANDROID_MARKET)
            {
                return "http://m.publisher.example/ko/notice/android/kakao/1?nolayout=true";
            }
            else
            {
                return "http://m.publisher.example/ko/notice_view/?nolayout=true";
            }
        }
    }
}
