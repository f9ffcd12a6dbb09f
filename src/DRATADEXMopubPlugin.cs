/*
 * Implements the ad interface by forwarding each call through Unity's JNI bridge to a Java ad
 * plugin object bound to the current Android activity. Most methods pass their arguments on
 * unchanged and return the Java result. A few add fixed values or pick the Java method by ad type,
 * as noted below.
 */
using UnityEngine;

public class DRATADEXMopubPlugin : DRATADEXMopubPluginInterface
{
    private AndroidJavaObject mopub;

    public DRATADEXMopubPlugin()
    {
        // UnityPlayer.currentActivity is the running activity, and the Java plugin is constructed
        // with it, so this constructor depends on the Android player being present.
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
        mopub = new AndroidJavaObject("com.galrarex.ad.mopub.plugin.MopubUnityPlugin", currentActivity);
    }

    public override int getVersion()
    {
        // The version string is only written to the log; the method returns -1 whatever the Java
        // side reports.
        string version = mopub.Call<string>("getVersion");

        Debug.Log("Mopub module version : " + version);

        return -1;
    }

    public override int getAdSize(int adSize, int screenType, int bandwidth)
    {
        return mopub.Call<int>("getAdSize", adSize, screenType, bandwidth);
    }

    public override int getScreenSize(int bandwidth)
    {
        return mopub.Call<int>("getScreenSize", bandwidth);
    }

    public override void conversionTracking(string trackingID)
    {
        mopub.Call("reportAppDownload");
    }

    public override void setLog(bool isLog)
    {
        mopub.Call("setLog", isLog);
    }

    public override void setNotifier(string unityObjName, string unityFuncName)
    {
        mopub.Call("setNotifier", unityObjName, unityFuncName);
    }

    public override void setMopubID(int adSize, string mopubID)
    {
        mopub.Call("setMopubID", adSize, mopubID);
    }

    public override void create(int adSize)
    {
        mopub.Call("adCreate", 0, adSize);//0 : Phone, 1 : Tablet (hard reference)
    }

    public override void setAdProperty(int adSize, int x, int y, int align)
    {
        // The Unity screen height in pixels is sent before the position call. setAdProperty then
        // gets the fixed values 0 and SIZE_HEIGHT (1) around the caller's adSize, followed by x,
        // y, align and a trailing 0.
        mopub.Call("setUnityGameScreenHeight", Screen.height);
        mopub.Call("setAdProperty", 0, adSize,
            DRATADEXMopubPlugin.SIZE_HEIGHT, x, y, align, 0);
    }

    public override void setVisible(int adSize, int visibleType)
    {
        // Each ad type has its own Java method. An adSize outside AD_BANNER_ID to AD_FULL_ID (0–3)
        // matches no case, and then nothing is called.
        switch (adSize)
        {
            case DRATADEXMopubPlugin.AD_BANNER_ID:
                mopub.Call("setVisibleAdBanner", 0, visibleType);
                break;
            case DRATADEXMopubPlugin.AD_RECT_ID:
                mopub.Call("setVisibleAdRect", 0, visibleType);
                break;
            case DRATADEXMopubPlugin.AD_PAD_ID:
                mopub.Call("setVisibleAdPad", 0, visibleType);
                break;
            case DRATADEXMopubPlugin.AD_FULL_ID:
                mopub.Call("setVisibleAdFull", 0, visibleType);
                break;
        }
    }

    public override void refreshAdBanner(int adSize)
    {
        mopub.Call("refreshAdBanner", adSize);
    }

    public override void setAutoRefreshState(bool enable)
    {
        mopub.Call("setAutoRefreshState", enable);
    }

    public override void destroy(int adSize)
    {
        mopub.Call("destroy", adSize);
    }

    public override void pause()
    {
        mopub.Call("pause");
    }

    public override void resume()
    {
        mopub.Call("resume");
    }
}
