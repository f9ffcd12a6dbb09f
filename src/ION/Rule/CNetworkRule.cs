namespace ION.Rule
{
    using UnityEngine;
    
    /// 네트워크 관련 게임 룰을 정의한다.
    public class CNetworkRule
    {
        public CNetworkRule() { }

        public static string WWWLinkUniqueKey()
        {
            // Only the millisecond part (0-999) is used, so the value repeats within a second.
            return "?=" + System.DateTime.Now.Millisecond;
        }

        /// 웹뷰 열기.
        public static void ShowWebView(string strURL, string strPostData)
        {
            // 에디터는 대상으로 하지 않음!!
            if (!Application.isEditor)
            {
                // 플레이어 로드에 b앱ID가 붙어있으면 같이 처리.
                if (DRATADEXHub2Script.This != null && DRATADEXHub2Script.This.PlayerInfo != null)
                {
                    // Adds the player's UID as a query parameter; this assumes the URL has no
                    // query string yet.
                    strURL += "?Appid=" + DRATADEXHub2Script.This.PlayerInfo.m_strUID;
                }

                // The web view opens only on device builds; in the editor the call does nothing.
                LittleLgendsUtillAndroid.This.OpenWebView(strURL, strPostData);
            }
        }

        /// 맥주소 가져오기.
        public static string GetMacAddress()
        {
            return LittleLgendsUtillAndroid.This.GetMacAddress();
        }

        /// SMS 전송(안드로이드 룰사용)
        public static void SendSMS(string strNumber, string msg)
        {
            // Nothing is sent, and no error is raised, when the device reports that it cannot send
            // SMS.
            if (CanSendSMS())
            {
                Debug.Log("SendSMS call");
                LittleLgendsUtillAndroid.This.SendSMS(strNumber, msg);
            }
        }

        /// 이메일 전송.
        public static void SendEMail(string strEmailAddress, string strSubject, string strMsg)
        {
            Debug.Log("SendEMail call");
            // Subject and body are escaped so characters like '&' or '?' keep the mailto link intact.
            Application.OpenURL("mailto:" + strEmailAddress + "?subject=" + System.Uri.EscapeDataString(strSubject ?? "") + "&body=" + System.Uri.EscapeDataString(strMsg ?? ""));

        }

        /// SMS전송 유무.
        static bool CanSendSMS()
        {
            return LittleLgendsUtillAndroid.This.CanSendSMS();
        }
    }
}
