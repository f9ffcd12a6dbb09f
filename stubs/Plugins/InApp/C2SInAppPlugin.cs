// Stand-in for the in-app billing SDK (C2SInAppPlugin): no market is reached, so nothing is ever paid.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Answers through the callbacks on a later frame, as the device SDK does. The item list comes
/// back empty (no market prices), every purchase fails unpaid, the licence check refuses and the
/// market selection fails. Only a test may make one purchase succeed, by setting
/// ms_TestPaidReply itself.
/// </summary>
public class C2SInAppPlugin : MonoBehaviour
{
    /// <summary>
    /// The market numbers; 8 is Lebi. Each market's receipt fields sit at fixed places of the
    /// receipt array, after the market number (0) and name (1).
    /// </summary>
    public enum MARKET
    {
        GOOGLEPLAY = 1,
        TSTORE = 2,
        OLLEH = 3,
        OZSTORE = 4,
        THIRDPARTY = 5,
        QIIP = 6,
        HAMI = 7,
        LEBI = 8,
        PLASMA = 9,
        AMAZON = 10,
        KDDI = 11,
        MM = 12,
    }

    public const int ERROR_NOT_PAID = -1;
    public const int ERROR_NOT_READY = -2;
    public const int ERROR_TARGET_UNAVAILABLE = -3;

    /// <summary>
    /// Test switch, null unless a test sets it: the next purchase then succeeds with this array as
    /// its receipt, and the switch goes back to null.
    /// </summary>
    public static string[] ms_TestPaidReply = null;

    private IInAppCallback m_rCallback;
    private bool m_bLogged = false;
    private bool m_bTestServer = false;
    private bool m_bInitialized = false;
    private bool m_bStoreOpen = false;
    private bool m_bPaused = false;
    private string[] m_Items = null;
    private Queue<Action> m_Answers = new Queue<Action>();

    public void createPlugin()
    {
        m_bInitialized = false;
        m_bStoreOpen = false;
        m_Answers.Clear();
    }

    /// <summary>
    /// The same object also gets the licence answers when it takes them.
    /// </summary>
    public void setCallback(IInAppCallback rCallback)
    {
        m_rCallback = rCallback;
    }

    public void setLogged(bool bLogged)
    {
        m_bLogged = bLogged;
    }

    public string getVersion()
    {
        return "stand-in 1.0";
    }

    public void iapUseTestServer()
    {
        m_bTestServer = true;
    }

    public void iapInitialize(int nMarket, string[] items, string strApplicationID, bool bAutoVerify)
    {
        m_Items = items;
        m_bInitialized = true;
        Log("iapInitialize market " + nMarket + ", " + (items == null ? 0 : items.Length) + " items, app " + strApplicationID + ", auto verify " + bAutoVerify + (m_bTestServer ? ", test server" : string.Empty));

        ILicenseCallback rLicense = m_rCallback as ILicenseCallback;
        if (rLicense != null)
        {
            m_Answers.Enqueue(delegate { rLicense.AUTHORIZE_LICENSE_FAILED("no licence"); });
        }

        // The market is not reached, so it lists none of the items.
        IInAppCallback rCallback = m_rCallback;
        if (rCallback != null)
        {
            m_Answers.Enqueue(delegate { rCallback.GET_ITEM_LIST(string.Empty, 0, string.Empty, string.Empty, new ItemList[0]); });
        }
    }

    public void iapUninitialize()
    {
        m_bInitialized = false;
        m_bStoreOpen = false;
        m_Items = null;
    }

    public void iapSelectTarget(ISelectTargetCallback rCallback)
    {
        if (rCallback != null)
        {
            m_Answers.Enqueue(delegate { rCallback.TARGETING_FAILED(ERROR_TARGET_UNAVAILABLE); });
        }
    }

    public void iapStoreStart()
    {
        m_bStoreOpen = m_bInitialized;
    }

    public void iapStoreEnd()
    {
        m_bStoreOpen = false;
    }

    public void iapBuyItem(string strPID, int nQuantity, string strHubUID, string strOrderKey)
    {
        IInAppCallback rCallback = m_rCallback;
        if (rCallback == null)
        {
            return;
        }

        if (!m_bStoreOpen || m_Items == null || Array.IndexOf(m_Items, strPID) < 0)
        {
            ErrorStateValue rNotReady = new ErrorStateValue(ERROR_NOT_READY, "NOT_READY", "store not open or item unknown: " + strPID);
            m_Answers.Enqueue(delegate { rCallback.BUY_FAILED(strPID, nQuantity, strHubUID, strOrderKey, rNotReady); });
            return;
        }

        string[] reply = ms_TestPaidReply;
        if (reply != null)
        {
            ms_TestPaidReply = null;
            m_Answers.Enqueue(delegate { rCallback.BUY_SUCCESS(strPID, nQuantity, strHubUID, strOrderKey, reply); });
            return;
        }

        ErrorStateValue rNotPaid = new ErrorStateValue(ERROR_NOT_PAID, "NOT_PAID", "no market reached, nothing paid");
        m_Answers.Enqueue(delegate { rCallback.BUY_FAILED(strPID, nQuantity, strHubUID, strOrderKey, rNotPaid); });
    }

    /// <summary>
    /// Consumes the delivered purchase; nothing is kept here after it.
    /// </summary>
    public void iapBuyFinish()
    {
        Log("iapBuyFinish");
    }

    public void onActivityPaused()
    {
        m_bPaused = true;
    }

    public void onActivityResumed()
    {
        m_bPaused = false;
    }

    void Update()
    {
        if (m_bPaused)
        {
            return;
        }

        // Answers queued by these callbacks wait for the next frame.
        int nCount = m_Answers.Count;
        for (int i = 0; i < nCount; ++i)
        {
            m_Answers.Dequeue()();
        }
    }

    private void Log(string strMessage)
    {
        if (m_bLogged)
        {
            Debug.Log("C2SInAppPlugin: " + strMessage);
        }
    }
}
