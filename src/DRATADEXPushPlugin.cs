/*
 * Wraps a Java push-notification plugin so Unity code can read and change the push, sound and
 * vibration settings, schedule and cancel local pushes, and receive push events. createPlugin must
 * be called first, because every other method calls through pushPlugin, which stays null until
 * then. Events come back as strings: registerUnityCallbackHandler stores a C# callback and gives
 * the Java side this object's name, and the two setOnReceived methods then parse each message and
 * pass it to that callback.
 */
using UnityEngine;

public class DRATADEXPushPlugin : MonoBehaviour
{
    public const int GCMPush = 1;
    public const int LocalPush = 2;

    //===============================
    // push on/off상태
    //===============================
    public const int DEFAULT_FALSE = 0;
    /// <summary>
    /// The four states pair a default or user origin with off or on. Off values are even and on
    /// values odd; for example, USER_TRUE (3) % 2 is 1.
    /// </summary>
    public const int DEFAULT_TRUE = 1;
    public const int USER_FALSE = 2;
    public const int USER_TRUE = 3;

    private AndroidJavaObject pushPlugin;

    private DRATADEXPushCallback pushCB;

    // Use this for initialization
    public void createPlugin()
    {
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
        // The Java object is bound to the current Unity activity, and all later calls go to it.
        pushPlugin = new AndroidJavaObject("com.galrarex.module.push.unityplugin.PushUnityPlugin", currentActivity);
    }

    //API
    public string getVersion()
    {
        return pushPlugin.Call<string>("getVersion");
    }

    public void setPush(int push)
    {
        pushPlugin.Call("setPush", push);
    }

    public void setSound(int sound)
    {
        pushPlugin.Call("setSound", sound);
    }

    public void setVib(int vib)
    {
        pushPlugin.Call("setVib", vib);
    }

    public int getPush()
    {
        return pushPlugin.Call<int>("getPush");
    }

    public int getSound()
    {
        return pushPlugin.Call<int>("getSound");
    }

    public int getVib()
    {
        return pushPlugin.Call<int>("getVib");
    }

    public void registerLocalpush(int pushID,
        string title, string msg, string ticker, string type, string icon, string sound, string active, long after)
    {
        // Every overload forwards to a Java method of the same name. Unity builds the Java
        // signature from the count and types of the arguments, so after must stay a long and the
        // order must match the Java declaration.
        pushPlugin.Call("registerLocalpush", pushID, title, msg, ticker, type, icon, sound, active, after);
    }

    public void registerLocalpush(int pushID,
        string title, string msg, string ticker, string type, string icon, string sound, string active, long after, string broadcastAction)
    {
        pushPlugin.Call("registerLocalpush", pushID, title, msg, ticker, type, icon, sound, active, after, broadcastAction);
    }

    /// <summary>
    /// Same as the overload above, with bigmsg inserted right after msg.
    /// </summary>
    public void registerLocalpush(int pushID,
        string title, string msg, string bigmsg, string ticker, string type, string icon, string sound, string active, long after, string broadcastAction)
    {
        pushPlugin.Call("registerLocalpush", pushID, title, msg, bigmsg, ticker, type, icon, sound, active, after, broadcastAction);
    }

    public void registerLocalpush(int pushID,
        string title, string msg, string bigmsg, string ticker, string type, string icon, string sound, string active, long after, string broadcastAction,
        int buckettype, int bucketsize)
    {
        pushPlugin.Call("registerLocalpush", pushID, title, msg, bigmsg, ticker, type, icon, sound, active, after, broadcastAction,
            buckettype, bucketsize);
    }

    /// <summary>
    /// Takes the whole notification as one JSON string instead of separate arguments.
    /// </summary>
    public void registerLocalpush(string jsonPushData)
    {
        pushPlugin.Call("registerLocalpush", jsonPushData);
    }

    public void unRegisterLocalpush(int pushID)
    {
        pushPlugin.Call("unRegisterLocalpush", pushID);
    }

    public void registerUnityCallbackHandler(DRATADEXPushCallback pushCallback)
    {
        // The C# callback is kept here, while the Java side only gets the object name. Both
        // setOnReceived methods below depend on pushCB having been set by this call.
        this.pushCB = pushCallback;
        pushPlugin.Call("registerUnityCallbackHandler", gameObject.name);
    }

    public void unRegisterUnityCallbackHandler()
    {
        pushPlugin.Call("unRegisterUnityCallbackHandler");
    }

    public void setOperationLocalPushOnRunning(bool b)
    {
        pushPlugin.Call("setOperationLocalPushOnRunning", b);
    }

    public void setOperationGCMPushOnRunning(bool b)
    {
        pushPlugin.Call("setOperationGCMPushOnRunning", b);
    }

    public bool getOperationLocalPushOnRunning()
    {
        return pushPlugin.Call<bool>("getOperationLocalPushOnRunning");
    }

    public bool getOperationGCMPushOnRunning()
    {
        return pushPlugin.Call<bool>("getOperationGCMPushOnRunning");
    }

    public void setLogged(bool b)
    {
        pushPlugin.Call("setLogged", b);
    }

    public void setAppIdForIdentity(string _appid)
    {
        pushPlugin.Call("setAppIdForIdentity", _appid);
    }

    public void destroy()
    {
        pushPlugin.Call("destroy");
    }

    //============================
    // Sample Script용 콜백함수
    //============================
    ////GCM Callback
    public void setOnReceivedGCMPush(string pushGCMCallbackMsg)
    {
        int type, result;
        // The message must hold at least two tab-separated integers, type first and then result;
        // any later fields are ignored. For example, 1<tab>0 gives type 1 and result 0. Fewer
        // fields throw IndexOutOfRangeException, non-numbers throw FormatException, and a call
        // before registerUnityCallbackHandler fails on the null pushCB.
        string[] str = pushGCMCallbackMsg.Split('\t');
        type = int.Parse(str[0]);
        result = int.Parse(str[1]);

        pushCB.onReceivedGCMPush(type, result);
    }

    //Local Callback
    public void setOnReceivedLocalPush(string pushLocalCallbackMsg)
    {
        int type, result;
        // Parsed the same way as the GCM message: type comes before the first tab and result after
        // it.
        string[] str = pushLocalCallbackMsg.Split('\t');
        type = int.Parse(str[0]);
        result = int.Parse(str[1]);

        pushCB.onReceivedLocalPush(type, result);
    }
    //====================================
    // iOS버전 API와 통합하려면 호환용으로 내부에서 호출하는 API
    //====================================
    public string getRegistrationId()
    {
        return pushPlugin.Call<string>("getRegistrationId");
    }

    public void setOperationOnRunning(bool b)
    {
        pushPlugin.Call("setOperationOnRunning", b);
    }
}
