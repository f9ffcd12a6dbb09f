#if !(UNITY_ANDROID && !UNITY_EDITOR)

using System;
using System.Globalization;
using System.Net.NetworkInformation;
using UnityEngine;

/// <summary>
/// The device helper where the Android plugin is not there (editor, desktop): the same calls,
/// answered from the machine the game runs on. A desktop has no telephony, so no SMS is sent.
/// </summary>
public class LittleLgendsUtillAndroid
{
    static LittleLgendsUtillAndroid ms_This = null;
    public static LittleLgendsUtillAndroid This
    {
        get
        {
            if (ms_This == null)
            {
                ms_This = new LittleLgendsUtillAndroid();
            }
            return ms_This;
        }
    }

    LittleLgendsUtillAndroid()
    {
    }

    /// <summary>
    /// The hardware address of the first running network interface that has one, in hex digits
    /// without separators (as the Android helper gives it); empty when there is none.
    /// </summary>
    public string GetMacAddress()
    {
        try
        {
            foreach (NetworkInterface rInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (rInterface.OperationalStatus != OperationalStatus.Up)
                    continue;
                if (rInterface.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    continue;

                string s = rInterface.GetPhysicalAddress().ToString();
                if (!string.IsNullOrEmpty(s))
                    return s;
            }
        }
        catch (Exception e)
        {
            Debug.LogError("GetMacAddress exception.. : " + e);
        }
        return String.Empty;
    }

    public string GetOSVersion()
    {
        return Environment.OSVersion.VersionString;
    }

    /// <summary>
    /// Language and region joined by '_' (e.g. "zh_TW"), as Java's Locale gives them.
    /// </summary>
    public string GetCurrentLocale()
    {
        return CultureInfo.CurrentCulture.Name.Replace('-', '_');
    }

    /// <summary>
    /// Opens the page in the system browser; the post data has no place there.
    /// </summary>
    public void OpenWebView(string strURL, string strPostData)
    {
        Application.OpenURL(strURL);
    }

    public bool CanSendSMS()
    {
        return false;
    }

    public void SendSMS(string number, string message)
    {
    }
}
#endif
