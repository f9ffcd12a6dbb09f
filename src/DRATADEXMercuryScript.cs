/*
 * Drives a native notice-and-event popup plugin from a Unity object. Awake attaches a
 * DRATADEXMercuryPlugin component, creates it, and then sets logging, the result callback and the
 * staging flag from VersionSetting, so every other method here assumes Awake has already run.
 * SetUID stores the user ID and forwards it to the plugin. The four show methods all pass the
 * stored mUid, so it should be set before they are called. Pause and resume events from Unity are
 * passed on so the plugin can follow the app state.
 */
using UnityEngine;

public class DRATADEXMercuryScript : MonoBehaviour {
	
	/// <summary>
	/// Static, so it is shared by every instance of this script; each Awake replaces it with the
	/// plugin component added to its own object.
	/// </summary>
	private static DRATADEXMercuryPlugin mercuryPlugin;
	
	private class MercuryCB : IMercuryCallback
	{
	    /// <summary>
	    /// Only codes -6 to -10 are logged; any other result falls to the default case and is
	    /// ignored.
	    /// </summary>
	    public void onMercuryResult(int result)
        {
            switch (result)
            {
                case -6:
                    Debug.Log("onMercuryResult(MERCURY_OPEN)");
                    break;
                case -7:
                    Debug.Log("onMercuryResult(MERCURY_CLOSE)");
                    break;
                case -8:
                    Debug.Log("onMercuryResultMERCURY_FORCED_OPEN)");
                    break;
                case -9:
                    Debug.Log("onMercuryResult(MERCURY_FORCED_CLOSE)");
                    break;
                case -10:
                    Debug.Log("onMercuryResult(MERCURY_NETWORK_DISCONNECT)");
                    break;
                default:
                    break;
             }
        }
	}

    private static MercuryCB mercuryCB;

    // UID
    public string mUid;
	
    // 초기화
	void Awake()
    {
        mercuryCB = new MercuryCB();
        mercuryPlugin = gameObject.AddComponent<DRATADEXMercuryPlugin>();
        mercuryPlugin.createPlugin();
        mercuryPlugin.setLog(VersionSetting.ms_bVersionLog);
        mercuryPlugin.setCallback(mercuryCB);
        mercuryPlugin.setIsUsingStaging(VersionSetting.ms_bMecuryTestServer);
	}
	
	void Start()
    {
		
	}

    public void SetUID(string uid)
    {
        Debug.Log("mercuryPlugin.setUid : " + uid);
        mUid = uid;
        mercuryPlugin.setUid(uid);
    }

    public void AutoShow_Notice()
    {
        mercuryPlugin.showForNotice(mUid);
    }

    public void AutoShow_Event()
    {
        mercuryPlugin.showForEvent(mUid);
    }

    public void Show_Event()
    {
        Debug.Log("DRATADEXMercuryScript::Show_Event()");
		mercuryPlugin.forcedShowForEvent(mUid);
    }

    public void Show_Notice()
    {
        Debug.Log("DRATADEXMercuryScript::Show_Notice()");
		mercuryPlugin.forcedShowForNotice(mUid);
    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause == true)
        {
            mercuryPlugin.setPaused();
        }
        else
        {
            mercuryPlugin.setResumed();
        }
    }
}
