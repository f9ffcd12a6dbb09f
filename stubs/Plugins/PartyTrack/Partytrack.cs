// Stand-in for the PartyTrack install-tracking SDK: nothing is reported from this device.
using UnityEngine;

public static class Partytrack
{
    public static void start(int nAppID, string strAppKey)
    {
        Debug.Log("Partytrack.start(" + nAppID + "): no tracking on this device");
    }
}
