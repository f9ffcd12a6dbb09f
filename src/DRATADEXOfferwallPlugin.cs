// Stand-in for the offerwall SDK's plugin (DRATADEXOfferwallPlugin): an offline device gets no offers and no rewards.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Its callbacks are the project's DRATADEXOfferwallCallback and DRATADEXOfferwallRewardCallback,
/// so it stands here beside them. show() answers OFFERWALL_NETWORK_DISCONNECT (-13) on a later
/// frame: the wall closes at once for want of a network, and no reward ever follows.
/// </summary>
public class DRATADEXOfferwallPlugin : MonoBehaviour
{
    public const int OFFERWALL_OPEN = -11;
    public const int OFFERWALL_CLOSE = -12;
    public const int OFFERWALL_NETWORK_DISCONNECT = -13;

    private DRATADEXOfferwallCallback m_rCallback;
    private DRATADEXOfferwallRewardCallback m_rRewardCallback;
    private string m_strUid;
    private bool m_bTestServer = false;
    private bool m_bLogged = false;
    private bool m_bPaused = false;
    private Queue<int> m_Results = new Queue<int>();

    public void createPlugin()
    {
        m_Results.Clear();
    }

    public void setLogged(bool bLogged)
    {
        m_bLogged = bLogged;
    }

    public string getVersion()
    {
        return "offerwall stand-in 1.0";
    }

    public void initialize(string strUid, bool bTestServer, DRATADEXOfferwallCallback rCallback)
    {
        initializeEx(strUid, bTestServer, rCallback, null);
    }

    public void initializeEx(string strUid, bool bTestServer, DRATADEXOfferwallCallback rCallback, DRATADEXOfferwallRewardCallback rRewardCallback)
    {
        m_strUid = strUid;
        m_bTestServer = bTestServer;
        m_rCallback = rCallback;
        m_rRewardCallback = rRewardCallback;
    }

    public void show()
    {
        if (m_bLogged)
        {
            Debug.Log("DRATADEXOfferwallPlugin.show() for " + m_strUid + (m_bTestServer ? " (test server)" : string.Empty) + ": no network");
        }
        if (m_rCallback != null)
        {
            m_Results.Enqueue(OFFERWALL_NETWORK_DISCONNECT);
        }
    }

    /// <summary>
    /// Acknowledges the reward answers; none is ever pending here.
    /// </summary>
    public void rewardFinish()
    {
    }

    public void destroy()
    {
        m_rCallback = null;
        m_rRewardCallback = null;
        m_Results.Clear();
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

        while (m_Results.Count > 0)
        {
            int nResult = m_Results.Dequeue();
            if (m_rCallback != null)
            {
                m_rCallback.onOfferwallCallback(nResult);
            }
        }
    }
}
