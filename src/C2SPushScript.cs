// Stand-in for the push SDK's Unity script: keeps the game's local pushes as registered and hands them to the push plugin (DRATADEXPushPlugin).
using UnityEngine;

/// <summary>
/// Awake makes the plugin, so This is set before any other script's Start.
/// </summary>
public class C2SPushScript : MonoBehaviour
{
    public static C2SPushScript This;

    private DRATADEXPushPlugin m_rPushPlugin;

    /// <summary>
    /// The local pushes registered and not taken back, by id: "title|message|seconds" as the device would keep them.
    /// </summary>
    public readonly System.Collections.Generic.Dictionary<int, string> Registered = new System.Collections.Generic.Dictionary<int, string>();

    void Awake()
    {
        This = this;
        m_rPushPlugin = gameObject.AddComponent<DRATADEXPushPlugin>();
        m_rPushPlugin.createPlugin();
    }

    void OnDestroy()
    {
        if (This == this)
        {
            This = null;
        }
    }

    public string getVersion()
    {
        return m_rPushPlugin.getVersion();
    }

    /// <summary>
    /// Shown after nAfter seconds, in the status bar and as a popup, opening the app when touched.
    /// </summary>
    public void RegisterLocalpush(int nPushID, string strTitle, string strMessage, string strTicker, long nAfter)
    {
        Registered[nPushID] = strTitle + "|" + strMessage + "|" + nAfter;
        m_rPushPlugin.registerLocalpush(nPushID, strTitle, strMessage, strTicker, "bar,popup", string.Empty, string.Empty, "app", nAfter);
    }

    public void UnRegisterLocalpush(int nPushID)
    {
        Registered.Remove(nPushID);
        m_rPushPlugin.unRegisterLocalpush(nPushID);
    }
}
