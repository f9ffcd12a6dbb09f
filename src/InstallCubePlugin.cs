/*
 * Declares an abstract set of install-tracking calls and an Android implementation that forwards
 * each call by name to a Java plugin object through AndroidJavaObject.Call. The constructor builds
 * that object around UnityPlayer's current activity, so it only works inside a running Android
 * player. setCallback passes a Unity object name and method name to the Java side's
 * setUnityCallback.
 */
using UnityEngine;

public abstract class InstallCubePluginInterface
{
	public abstract void setCallback(string unityObjName, string unityFuncName);
	public abstract void setConnectInfo( int serviceId );
	public abstract void setConnectInfo( int serviceId, int promotionId );
	public abstract void setConnectInfo( int serviceId, int promotionId, string userId );	
	public abstract void setUserId(string userId);
	public abstract void allowGlobalLocale();
	public abstract void setTestMode();
	public abstract void connect();
	public abstract string getEncryptDeviceId();
}

public class InstallCubePlugin : InstallCubePluginInterface
{
	private AndroidJavaObject installCube;

	public InstallCubePlugin() : base ()
	{
		Debug.Log("InstallCubePlugin()");

		// currentActivity is read from UnityPlayer's static field and given to the Java
		// constructor, so the plugin is bound to that activity.
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");		
		installCube = new AndroidJavaObject("com.com2us.installcube.plugin.InstallCubePlugin", currentActivity);
	}

	public override void setCallback(string unityObjName, string unityFuncName)
	{
		installCube.Call("setUnityCallback", unityObjName, unityFuncName);
	}
	
	public override void setConnectInfo( int serviceId )
	{
		installCube.Call("setConnectInfo", serviceId);
	}
	
	public override void setConnectInfo( int serviceId, int promotionId )
	{
		installCube.Call("setConnectInfo", serviceId, promotionId );
	}
	
	/// <summary>
	/// The three overloads map one-to-one to Java setConnectInfo overloads with matching argument
	/// counts and types.
	/// </summary>
	public override void setConnectInfo( int serviceId, int promotionId, string userId )
	{
		installCube.Call("setConnectInfo", serviceId, promotionId, userId );
	}	

	public override void setUserId(string userId)
	{
		installCube.Call("setUserId", userId);	
	}

	public override void allowGlobalLocale()
	{
		installCube.Call("allowGlobalLocale");
	}

	public override void setTestMode()
	{
		installCube.Call("setTestMode");
	}

	public override void connect()
	{
		installCube.Call("connect");
	}
	
	public override string getEncryptDeviceId()
	{
		// Returns the Java method's string result as is.
		return installCube.Call<string>("getEncryptDeviceId");
	}
}
