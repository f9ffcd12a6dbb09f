#if UNITY_ANDROID && !UNITY_EDITOR

using System;
using UnityEngine;

using ION.Rule;

public class Nullable { //for C2SPush
    public static implicit operator bool(Nullable o)
    {
        return o != null;
    }
}

public class LittleLgendsUtillAndroid
{
    AndroidJavaObject m_UtilClass;
    AndroidJavaObject m_CurrentActivity;

    static LittleLgendsUtillAndroid ms_This = null;
    public static LittleLgendsUtillAndroid This
    {
        get
        {
            if (ms_This == null)
            {
                ms_This = new LittleLgendsUtillAndroid();
            }
            return ms_This;
        }
    }

    LittleLgendsUtillAndroid()    
    {
       
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 

        if (jc == null) {
			CDebugRule.Log(ION.Rule.LOG_TYPE.ERROR,"LittleLgendsUtillAndroid() : jc is null");
            return;
        }
        try
        {
            m_CurrentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
        catch (Exception e)
        {
            CDebugRule.Error("m_CurrentActivity = jc.GetStatic<AndroidJavaObject>(currentActivity); exception.. : " + e);
            return;
        }
        if (m_CurrentActivity == null) {
			CDebugRule.Log(LOG_TYPE.ERROR,"LittleLgendsUtillAndroid() : m_CurrentAcivity is null");
            return;
        }
        
		try
		{
			using (m_UtilClass = new AndroidJavaObject("com.galrarex.ion.plugin.llutilplugin.LLUtilPlugin")) 
			{}
		}
		catch (Exception e)
		{
			CDebugRule.Error("m_UtilClass = new AndroidJavaObject(com.galrarex.ion.plugin.llutilplugin.LLUtilPlugin,m_CurrentActivity); exception.. : " + e);
            return;
		}

		if (m_UtilClass == null) {
            CDebugRule.Error("LittleLgendsUtillAndroid() : m_UtilClass is null");
            return;
        }
    }
    
    public string GetMacAddress()
    {
        try
        {
			{
				m_UtilClass = new AndroidJavaObject("com.galrarex.ion.plugin.llutilplugin.LLUtilPlugin");
				using (m_UtilClass)
				{
					string s = m_UtilClass.CallStatic<string>("getMacaddress", m_CurrentActivity);    
					s = s.Replace(":", String.Empty);
					return s;
				}
			}
        }
        catch(Exception e)
        {
            CDebugRule.Error("GetMacAddress exception.. : " + e);
        }
        return String.Empty;
    }
    
    public string GetOSVersion()
    {
        try
        {
			{
				m_UtilClass = new AndroidJavaObject("com.galrarex.ion.plugin.llutilplugin.LLUtilPlugin");
				using(m_UtilClass)
					return m_UtilClass.CallStatic<string>("getOSVersion");
			}
        }
        catch(Exception e)
        {
            CDebugRule.Error("GetOSVersion exception.. : " + e);
        }
        return String.Empty;
    }
    
    public string GetCurrentLocale()
    {
        
        using(AndroidJavaClass localeClass = new AndroidJavaClass("java.util.Locale")) 
        {
            using(AndroidJavaObject localeInstance = localeClass.CallStatic<AndroidJavaObject>("getDefault")) 
            {
                return localeInstance.Call<string>("toString");
            }   
        }
    }

	public void OpenWebView(string strURL, string strPostData){
		try
		{
			{
				m_UtilClass = new AndroidJavaObject("com.galrarex.ion.plugin.llutilplugin.LLUtilPlugin");
				using(m_UtilClass)
					m_UtilClass.CallStatic("OpenWebView", m_CurrentActivity, strURL, strPostData);
			}
        }
        catch(Exception e)
        {
            CDebugRule.Error("OpenWebView exception.. : " + e);
        }
	}
	
	public bool CanSendSMS()
	{
		AndroidJavaObject pkgManager = m_CurrentActivity.Call<AndroidJavaObject>("getPackageManager");
		return pkgManager.Call<bool>("hasSystemFeature","android.hardware.telephony");
	}
	
	public void SendSMS(string number, string message)
	{
		try
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); 
			jo.Call("sendSMS",number, message);
        }
        catch(Exception e)
        {
            CDebugRule.Error("SendSMS exception.. : " + e);
        }
	}
}
#endif
