/*
 * Drives the Tapjoy Android plugin from a Unity object. Start builds the plugin, sets logging from
 * a version setting, registers this object's TapjoyCallback as the notifier, logs the version and
 * connects with the configured app ID and key. Application pause and resume are passed on to the
 * plugin. TapjoyCallback turns numeric codes from the Java side into a status message and reads
 * any other number as a points value.
 */
using UnityEngine;

using ION.Rule;

public class C2STapjoySrcipt : MonoBehaviour {
	int point;
	C2STapjoyPlugin  tapjoy;
	//UI Layout
	private int startPosY	= 100;	//Height start pos;
	private int offsetY		= 10;	//padding;
	private int height		= 100;	//button height
	private int width		= 320;	//button width
	
	string message = "First click Connect button!";

	void Start(){
		this.tapjoy = new C2STapjoyPlugin();
		tapjoy.setLog(VersionSetting.ms_bVersionLog);
		// Registered before connecting, so results are sent by name to TapjoyCallback on this
		// object.
		tapjoy.setNotifier(gameObject.name, "TapjoyCallback");
		// getVersion in C2STapjoyPlugin always returns -1, so this logs -1; the real version
		// string is logged inside that call.
		CDebugRule.Log(LOG_TYPE.INFORMATION, "Tapjoy ver : " + tapjoy.getVersion());
		tapjoy.setConnectInfo(VersionSetting.TAPJOY_APPID, VersionSetting.TAPJOY_SCRETKEY);
		tapjoy.tapjoyConnect();
	}

	void Update(){
	}

	void OnApplicationPause(bool isPause) {
		Debug.Log("C2STapjoySrcipt isPause Start: "+isPause);
		if(isPause)
			tapjoy.pause();
		else
			tapjoy.resume();
		Debug.Log("C2STapjoySrcipt isPause End: "+isPause);
	}
	
	//function for UI
	private int computePosY(int i) {
		// Top of row i: for example, i = 2 gives 100 + 100 * 2 + 10 = 310.
		return startPosY + height * i + offsetY;
	}
	
	//Callback UnityObject from java
	void TapjoyCallback(string callbackMsg){
		// Convert.ToInt32 throws on text that is not a whole number.
		int receiveCode = System.Convert.ToInt32(callbackMsg);
		switch(receiveCode){
			// Cases 1 to 5 and -1 to -4 match the TAPJOY_ constants of C2STapjoyPluginInterface;
			// messages for 1, 3 and 4 end in ": " so a later points value can be appended.
			case 1:
				message = "\nTAPJOY_GETPOINTS : ";
				break;
			case 2:
				message = "\nTAPJOY_FEATUREDAPP";
				break;
			case 3:
				message = "\nTAPJOY_SPENDPOINTS : ";
				break;
			case 4:
				message = "\nTAPJOY_AWARDPOINTS : ";
				break;
			case 5:
				message = "\nTAPJOY_CLOSE";
				// When the offer view closes, a points refresh is requested, and its result
				// arrives in a later callback.
				tapjoy.getPoints();
				break;
			case -1:
				message = "\nTAPJOY_GETPOINTS_FAILED";
				break;
			case -2:
				message = "\nTAPJOY_FEATUREDAPP_FAILED";
				break;
			case -3:
				message = "\nTAPJOY_SPENDPOINTS_FAILED";
				break;
			case -4:
				message = "\nTAPJOY_AWARDPOINTS_FAILED";
				break;			
			default:
				// Any other code is points times 100: 4200 gives 42, appended to the current
				// message; integer division drops the remainder, so 4299 also gives 42.
				point = receiveCode / 100;
				Debug.Log("\npoint : " + point);
				message += point.ToString();
				break;
		}
	}
}
