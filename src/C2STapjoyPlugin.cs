/*
 * Bridges the abstract Tapjoy plugin calls to an Android Java object. The constructor gets the
 * current Unity player activity and builds the Java plugin around it. Each override then passes
 * its arguments to the Java method of the same name. Apart from getVersion, the methods return
 * nothing; setNotifier gives the Java side a Unity object and method name for sending results
 * back.
 */
using UnityEngine;
using ION.Rule;

public class C2STapjoyPlugin : C2STapjoyPluginInterface {
	private AndroidJavaObject tapjoy;
	
	public C2STapjoyPlugin(){
		Debug.Log("C2STapjoyPlugin()");
		AndroidJavaClass jcPlayer   = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject joActivity= jcPlayer.GetStatic<AndroidJavaObject>("currentActivity"); 
		// Every other method calls through this field, so it is set once here and reused for the
		// wrapper's lifetime.
		this.tapjoy= new AndroidJavaObject("com.galrarex.tapjoy.plugin.TapjoyUnityPlugin",joActivity);
	}

	public override int getVersion() {
		string version = tapjoy.Call<string>("getVersion");
		Debug.Log("Tapjoy module version : " + version);
		// The Java version string is only logged; callers always get -1, so the returned number
		// carries no version.
		return -1;
	}
	
	public override void setLog(bool isLog){
		this.tapjoy.Call("setLog", isLog);
	}
	
	/// <summary>
	/// C2STapjoySrcipt passes its own object name and TapjoyCallback here, before it connects.
	/// </summary>
	public override void setNotifier(string unityObjName, string unityFuncName){
		this.tapjoy.Call("setNotifier", unityObjName, unityFuncName);
	}

	public override void setUserID(string userID){
		this.tapjoy.Call("setUserID", userID);
	}

	public override void setVideo(bool isEnable){
		this.tapjoy.Call("setVideo", isEnable);
	}
	public override void setActionID(string actionID){
		this.tapjoy.Call("setActionID", actionID);
	}
	
	public override void setConnectInfo(string appID, string secretKey){
		this.tapjoy.Call("setConnectInfo", appID, secretKey);
	}
	
	public override void tapjoyConnect(){
		this.tapjoy.Call("tapjoyConnect");
	}
	
	public override void showOffers(){
		this.tapjoy.Call("showOffers");
	}
	
	public override void showOffersWithCurrencyID(string currencyID, bool enableCurrencySelector){
		this.tapjoy.Call("showOffersWithCurrencyID", currencyID, enableCurrencySelector);
	}
	
	public override void getFeaturedApp(){
		this.tapjoy.Call("getFeaturedApp");
	}
	
	public override void getPoints(){
		this.tapjoy.Call("getPoints");
	}
	
	public override void spendPoints(int pnt){
		this.tapjoy.Call("spendPoints", pnt);
	}
	
	public override void awardPoints(int pnt){
		this.tapjoy.Call("awardPoints", pnt);
	}
	
	/// <summary>
	/// C2STapjoySrcipt calls pause and resume from its application pause events.
	/// </summary>
	public override void pause(){
		this.tapjoy.Call("pause");
	}

	public override void resume(){
		this.tapjoy.Call("resume");
	}
}
