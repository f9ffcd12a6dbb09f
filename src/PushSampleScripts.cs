/*
 * Runs a test screen for the push plugin. Start adds the plugin component to this object, creates
 * it, turns on logging and logs its version. OnGUI draws a column of six buttons, each making one
 * plugin call. They register and cancel a local push with ID 1, add or remove a callback object
 * that logs received pushes, toggle the running-state local push setting, and destroy the plugin
 * before quitting.
 */
using System;
using System.Xml.Serialization;

using UnityEngine;

public class PushSampleScripts : MonoBehaviour {
	
	private const int btnNum = 6;
	private DRATADEXPushPlugin pushPlugin;
	
	private PushCallback pushCallback;
	
	/// <summary>
	/// Both fields take the larger screen side, so screenW equals screenH; as static initializers
	/// they are set once, when the class is first used.
	/// </summary>
	private static int screenW = Screen.width > Screen.height ? Screen.width : Screen.height;
	private static int screenH = Screen.height > Screen.width ? Screen.height : Screen.width;
	private static int btnWidth = 150;
	private static int btnHeight = 50;
	
	/// <summary>
	/// Centres the buttons horizontally: a 1280-pixel larger side gives 640 - 75 = 565, and btnY =
	/// 1280 / 6 - 50 = 163.
	/// </summary>
	private int btnX = screenW/2 - btnWidth/2;
	private int btnY = screenH/6 - btnHeight;
	
	private bool testOperationOnRunningFlag = true;
	
	private int computePosY(int i) {
		// Rows touch with no gap: with btnY 163, row 2 sits at 163 + 100 = 263.
		return btnY + btnHeight * i;
	}
	
	void Start(){
		pushCallback = new PushCallback();
		// The plugin is added at runtime as a component on this object and created with
		// createPlugin before any other plugin call here.
		pushPlugin = this.gameObject.AddComponent<DRATADEXPushPlugin>();
		pushPlugin.createPlugin();
		
		pushPlugin.setLogged(true);
		Debug.Log(pushPlugin.getVersion());
	}
	
	void OnGUI(){
		int count = 0;
		// count++ moves down one row after each button, so the order of these blocks sets the
		// buttons' vertical order.
		if(GUI.Button(new Rect(btnX, computePosY(count++), btnWidth, btnHeight), "registerLocalpush")){
			Debug.Log("registerLocalpush");
			// ID 1 here is the same ID that unRegisterLocalpush cancels below.
			pushPlugin.registerLocalpush(1, "I'mTitle", "thisis MSG", "that's Ticker","bar,popup",String.Empty,String.Empty,"app",5L);
		}
		
		if(GUI.Button(new Rect(btnX, computePosY(count++), btnWidth, btnHeight), "unRegisterLocalpush")){
			Debug.Log("unRegisterLocalpush");
			pushPlugin.unRegisterLocalpush(1);
		}
		
		if(GUI.Button(new Rect(btnX, computePosY(count++), btnWidth, btnHeight), "registerUnityCallbackHandler")){
			Debug.Log("registerUnityCallbackHandler");
			pushPlugin.registerUnityCallbackHandler(pushCallback);
		}
		
		if(GUI.Button(new Rect(btnX, computePosY(count++), btnWidth, btnHeight), "unRegisterUnityCallbackHandler")){
			Debug.Log("unRegisterUnityCallbackHandler");
			pushPlugin.unRegisterUnityCallbackHandler();
		}
		
		if(GUI.Button(new Rect(btnX, computePosY(count++), btnWidth, btnHeight), "setOperationLocalPushOnRunning")){
			Debug.Log("setOperationLocalPushOnRunning");
			
			Debug.Log("testOperationOnRunningFlag : " + testOperationOnRunningFlag);
			pushPlugin.setOperationLocalPushOnRunning(testOperationOnRunningFlag);
			// The flag flips after each press, so presses alternate between passing true and
			// false, starting with true.
			testOperationOnRunningFlag = !testOperationOnRunningFlag;
			Debug.Log("getOperationLocalPushOnRunning : " + pushPlugin.getOperationLocalPushOnRunning());
			Debug.Log("getOperationGCMPushOnRunning : " + pushPlugin.getOperationGCMPushOnRunning());
		}
		
		if(GUI.Button(new Rect(btnX, computePosY(count++), btnWidth, btnHeight), "Exit")){
			Debug.Log("Exit");
			pushPlugin.destroy();
			Application.Quit();
		}
	}
	
	/// <summary>
	/// Only logs the push ID and remaining count it is given; the third button registers it with
	/// the plugin and the fourth removes it.
	/// </summary>
	class PushCallback : DRATADEXPushCallback {
		
		public void onReceivedGCMPush(int pushID, int remainPushCallback) {
			Debug.Log("onReceivedGCMPush pushID : " + pushID + ", remainPushCallback : " + remainPushCallback);
		}
		
		public void onReceivedLocalPush(int pushID, int remainPushCallback) {
			Debug.Log("onReceivedLocalPush pushID : " + pushID + ", remainPushCallback : " + remainPushCallback);
		}
	}
}
