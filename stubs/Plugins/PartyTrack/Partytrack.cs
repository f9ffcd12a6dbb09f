// Stand-in for the PartyTrack install-tracking SDK: it notes that it was started; nothing is reported from this device.
using UnityEngine;

public static class Partytrack
{
    /// <summary>
    /// Whether the game has started the tracking (the SDK then counts the install).
    /// </summary>
    public static bool Started;

    public static void start(int nAppID, string strAppKey)
    {
        Started = true;
        Debug.Log("Partytrack.start(" + nAppID + "): no tracking on this device");
    }
}
