/*
 * Starts Partytrack once at Start with a game ID and key chosen per platform; platforms other than
 * iOS and Android keep the initial values.
 */
using UnityEngine;
public class PartyTrackScript : MonoBehaviour {

    void Start () {
        int gameID = 0;
        string gamekey = string.Empty;
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            gameID = 0;
            gamekey = "YOUR_IOS_APP_KEY";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            gameID = 0;
            gamekey = "YOUR_ANDROID_APP_KEY";
        }
        Partytrack.start(gameID, gamekey);
    }	

	void Update () {
	
	}
}
