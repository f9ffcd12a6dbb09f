/*
 * Shows one banner-type ad through DRATADEXMopubPlugin for the life of its game object. Start
 * builds the plugin, picks the pad or phone banner type from NGUI_Main.IsPad and calls Create.
 * Create sets logging, the notifier and the ad unit IDs before creating and placing the ad, and
 * m_bCreated keeps that set-up from running twice. Visibility changes only through SetShow, and
 * OnDestroy hides and then destroys the ad. Callback codes arrive as strings in MopubCallback and
 * are turned into a label that is logged.
 */
using UnityEngine;

public class DRATADEXMopubScript : MonoBehaviour
{
    private bool isShow;

    private int startPosY = 100;
    private int offsetY = 10;

    private int height = 70;
    private int width = 320;

    private string message = string.Empty;

    private DRATADEXMopubPlugin mopub;

    private bool m_bCreated;

    private int m_StartX = 100;
    public int StartX
    {
        get
        {
            return m_StartX;
        }
        set
        {
            m_StartX = value;
        }
    }

    private int m_StartY;
    public int StartY
    {
        get
        {
            return m_StartY;
        }
        set
        {
            m_StartY = value;
        }
    }

    /// <summary>
    /// Holds AD_PAD_ID or AD_BANNER_ID once Start has run; every later create, visibility and
    /// destroy call uses it.
    /// </summary>
    private int m_MoPubUseSize;

    private void Start()
    {
        mopub = new DRATADEXMopubPlugin();
        if (NGUI_Main.IsPad)
        {
            m_MoPubUseSize = DRATADEXMopubPlugin.AD_PAD_ID;
        }
        else
        {
            m_MoPubUseSize = DRATADEXMopubPlugin.AD_BANNER_ID;
        }

        Create();
    }

    private void Create()
    {
        if (m_bCreated == false)
        {
            mopub.setLog(VersionSetting.ms_bVersionLog);
            //Android : null, iOS : 어플리케이션 ID
            mopub.conversionTracking("ex-12346, iOS - ApplicationID. Android - null");

            Debug.Log("mopub ver : " + mopub.getVersion());

            // The native side receives this object's name and the method name MopubCallback, which
            // is the handler defined below that takes the code as a string.
            mopub.setNotifier(gameObject.name, "MopubCallback");
            // Banner ID
            mopub.setMopubID(DRATADEXMopubPlugin.AD_BANNER_ID, "YOUR_MOPUB_BANNER_AD_UNIT_ID");

            // Pad ID
            mopub.setMopubID(DRATADEXMopubPlugin.AD_PAD_ID, "YOUR_MOPUB_PAD_AD_UNIT_ID");

            // Only the selected size is created, although IDs for both banner and pad were set
            // above. Its position comes from getScreenSize for the width and the height, together
            // with ALIGN_RB (8).
            mopub.create(m_MoPubUseSize);
            mopub.setAdProperty(m_MoPubUseSize, mopub.getScreenSize(DRATADEXMopubPlugin.SIZE_WIDTH), mopub.getScreenSize(DRATADEXMopubPlugin.SIZE_HEIGHT), DRATADEXMopubPlugin.ALIGN_RB);
            m_bCreated = true;
        }
    }

    private void Destroy()
    {
        // The ad is hidden before it is destroyed. Clearing m_bCreated lets a later Create build
        // it again.
        SetShow(false);
        mopub.destroy(m_MoPubUseSize);
        m_bCreated = false;
    }

    public void SetShow(bool bShow)
    {
        if (bShow)
        {
            mopub.setVisible(m_MoPubUseSize, DRATADEXMopubPlugin.AD_VISIBLE_BOTH);
        }
        else
        {
            mopub.setVisible(m_MoPubUseSize, DRATADEXMopubPlugin.AD_VISIBLE_NONE);
        }
    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause == true)
        {
            mopub.pause();
        }
        else
        {
            mopub.resume();
        }
    }

    /// <summary>
    /// Row i sits at startPosY + height × i + offsetY; for i = 2 that is 100 + 140 + 10 = 250.
    /// </summary>
    private int computePosY(int i)
    {
        return startPosY + (height * i) + offsetY;
    }

    private void MopubCallback(string callbackMsg)
    {
        Debug.Log("MopubCallback::Callback : " + callbackMsg);

        // Convert.ToInt32 throws FormatException on a non-numeric string and returns 0 for null,
        // which would read as AD_BANNER_ID.
        int nMsg = System.Convert.ToInt32(callbackMsg);
        // A code that is not listed leaves message holding the label from the previous call, so
        // the second log line can repeat an old value.
        switch (nMsg)
        {
            case DRATADEXMopubPlugin.AD_BANNER_ID:
                message = "AD_BANNER_ID";
                break;

            case DRATADEXMopubPlugin.AD_RECT_ID:
                message = "AD_RECT_ID";
                break;

            case DRATADEXMopubPlugin.AD_PAD_ID:
                message = "AD_PAD_ID";
                break;

            case DRATADEXMopubPlugin.AD_FULL_ID:
                message = "AD_FULL_ID";
                break;

            case DRATADEXMopubPlugin.AD_FULL_LOADED:
                message = "AD_FULL_LOADED";
                break;

            case DRATADEXMopubPlugin.AD_DEFAULT_BANNER_ID:
                message = "AD_DEFAULT_BANNER_ID";
                break;

            case DRATADEXMopubPlugin.AD_DEFAULT_RECT_ID:
                message = "AD_DEFAULT_RECT_ID";
                break;

            case DRATADEXMopubPlugin.AD_DEFAULT_PAD_ID:
                message = "AD_DEFAULT_PAD_ID";
                break;

            case DRATADEXMopubPlugin.AD_DEFAULT_FULL_ID:
                message = "AD_DEFAULT_FULL_ID";
                break;

            case DRATADEXMopubPlugin.AD_NETWORK_DISCONNECT_BANNER:
                message = "AD_NETWORK_DISCONNECT_BANNER";
                break;

            case DRATADEXMopubPlugin.AD_NETWORK_DISCONNECT_RECT:
                message = "AD_NETWORK_DISCONNECT_RECT";
                break;

            case DRATADEXMopubPlugin.AD_NETWORK_DISCONNECT_FULL:
                message = "AD_NETWORK_DISCONNECT_FULL";
                break;

            case DRATADEXMopubPlugin.AD_NETWORK_DISCONNECT_PAD:
                message = "AD_NETWORK_DISCONNECT_PAD";
                break;

            case DRATADEXMopubPlugin.AD_FULL_FAILED:
                message = "AD_FULL_FAILED";
                break;

            case DRATADEXMopubPlugin.RESULT_AD_CLOSE_WEBVIEW:
                message = "RESULT_AD_CLOSE_WEBVIEW";
                break;
        }

        Debug.Log("MopubCallback::Callback message : " + message);
    }

    void OnDestroy()
    {
        Destroy();
    }
}
