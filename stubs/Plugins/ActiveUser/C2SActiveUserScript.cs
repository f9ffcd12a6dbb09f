// Stand-in for the active-user tracking SDK's Unity script: counts the session locally, since nothing is reported from this device.
using UnityEngine;

/// <summary>
/// Run marks the user active (once per session until Reset).
/// </summary>
public class C2SActiveUserScript : MonoBehaviour
{
    private bool m_bActive = false;

    public void Run()
    {
        if (!m_bActive)
        {
            m_bActive = true;
            Debug.Log("Active user: session started");
        }
    }

    public void Reset()
    {
        m_bActive = false;
    }
}
