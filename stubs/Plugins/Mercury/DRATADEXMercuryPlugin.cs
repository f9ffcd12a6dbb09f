// Stand-in for the Mercury notice/event SDK: the pages are web pages that an offline device cannot load.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every show request answers MERCURY_NETWORK_DISCONNECT through the callback on a later frame,
/// as a device with no network would.
/// </summary>
public class DRATADEXMercuryPlugin : MonoBehaviour
{
    public const int MERCURY_OPEN = -6;
    public const int MERCURY_CLOSE = -7;
    public const int MERCURY_FORCED_OPEN = -8;
    public const int MERCURY_FORCED_CLOSE = -9;
    public const int MERCURY_NETWORK_DISCONNECT = -10;

    private IMercuryCallback m_rCallback;
    private bool m_bLog = false;
    private bool m_bStaging = false;
    private bool m_bPaused = false;
    private string m_strUid = string.Empty;
    private Queue<int> m_Results = new Queue<int>();

    public void createPlugin()
    {
        m_Results.Clear();
    }

    public void setLog(bool bLog)
    {
        m_bLog = bLog;
    }

    public void setCallback(IMercuryCallback rCallback)
    {
        m_rCallback = rCallback;
    }

    public void setIsUsingStaging(bool bStaging)
    {
        m_bStaging = bStaging;
    }

    public void setUid(string strUid)
    {
        m_strUid = strUid;
    }

    public void showForNotice(string strUid)
    {
        Show("notice", strUid);
    }

    public void showForEvent(string strUid)
    {
        Show("event", strUid);
    }

    public void forcedShowForNotice(string strUid)
    {
        Show("notice (forced)", strUid);
    }

    public void forcedShowForEvent(string strUid)
    {
        Show("event (forced)", strUid);
    }

    public void setPaused()
    {
        m_bPaused = true;
    }

    public void setResumed()
    {
        m_bPaused = false;
    }

    private void Show(string strPage, string strUid)
    {
        if (m_bLog)
        {
            Debug.Log("DRATADEXMercuryPlugin: " + strPage + " for " + (strUid ?? m_strUid) + (m_bStaging ? " (staging)" : string.Empty) + ": no network");
        }
        m_Results.Enqueue(MERCURY_NETWORK_DISCONNECT);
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
                m_rCallback.onMercuryResult(nResult);
            }
        }
    }
}
