/*
 * Declares the integer codes and the abstract set of calls that an ad plugin wrapper implements,
 * so scripts can work against one set of numbers. The same constants serve as arguments to these
 * calls and as the values that incoming callback codes are compared against.
 */
using UnityEngine;

public abstract class DRATADEXMopubPluginInterface
{
    public const int SCREEN_DEVICE = 1;

    /// <summary>
    /// Passed to getScreenSize to choose between the width value (0) and the height value (1);
    /// setAdProperty also sends SIZE_HEIGHT as a fixed argument.
    /// </summary>
    public const int SIZE_WIDTH = 0;
    public const int SIZE_HEIGHT = 1;

    public const int SIZE_320_50 = 0;
    public const int SIZE_300_250 = 1;
    public const int SIZE_728_90 = 2;
    public const int SIZE_FULL = 3;

    /// <summary>
    /// Nine anchors on a 3 × 3 grid, numbered row × 3 + column, with L/C/R as columns 0–2 and T/C/B
    /// as rows 0–2. For example, RB is 2 × 3 + 2 = 8.
    /// </summary>
    public const int ALIGN_LT = 0;
    public const int ALIGN_CT = 1;
    public const int ALIGN_RT = 2;
    public const int ALIGN_LC = 3;
    public const int ALIGN_CC = 4;
    public const int ALIGN_RC = 5;
    public const int ALIGN_LB = 6;
    public const int ALIGN_CB = 7;
    public const int ALIGN_RB = 8;

    public const int AD_VISIBLE_NONE = 0;
    public const int AD_VISIBLE_BOTH = 1;
    public const int AD_VISIBLE_C2SAD = 2;

    /// <summary>
    /// Values 0–3 name the ad type for create, setVisible and destroy, and they also arrive as
    /// callback codes.
    /// </summary>
    public const int AD_BANNER_ID 	= 0;
    public const int AD_RECT_ID 	= 1;
    public const int AD_PAD_ID 		= 2;
    public const int AD_FULL_ID 	= 3;
    public const int AD_FULL_LOADED = 4;

    public const int AD_DEFAULT_BANNER_ID = 21;
    public const int AD_DEFAULT_RECT_ID 	= 22;
    public const int AD_DEFAULT_PAD_ID 	= 23;
    public const int AD_DEFAULT_FULL_ID 	= 24;
    /// <summary>
    /// The network-disconnect codes run banner, rect, full, pad, so 28 is full and 29 is pad,
    /// unlike the order of the 0–3 IDs.
    /// </summary>
    public const int AD_NETWORK_DISCONNECT_BANNER 	= 26;
    public const int AD_NETWORK_DISCONNECT_RECT 	= 27;
    public const int AD_NETWORK_DISCONNECT_FULL 	= 28;
    public const int AD_NETWORK_DISCONNECT_PAD 	= 29;
    public const int AD_FULL_FAILED = 30;

    public const int RESULT_AD_CLOSE_WEBVIEW = 35;
 

    public abstract int getVersion();

    public abstract int getAdSize(int adSize, int screenType, int bandwidth);

    public abstract int getScreenSize(int bandwidth);

    public abstract void conversionTracking(string trackingID);

    public abstract void setLog(bool isLog);

    public abstract void setNotifier(string unityObjName, string unityFuncName);

    public abstract void setMopubID(int adSize, string mopubID);

    public abstract void create(int adSize);

    public abstract void setAdProperty(int adSize, int x, int y, int align);

    public abstract void setVisible(int adSize, int isVisible);

    public abstract void refreshAdBanner(int adSize);

    public abstract void setAutoRefreshState(bool enable);

    public abstract void destroy(int adSize);

    public abstract void pause();

    public abstract void resume();
}
