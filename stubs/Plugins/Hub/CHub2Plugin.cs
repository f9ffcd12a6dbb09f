// Stand-in for the Hub sign-in SDK (namespace DRATADEXHub2Plugin): the plugin, answering as a device whose hub cannot be reached.
using UnityEngine;

namespace DRATADEXHub2Plugin
{
    /// <summary>
    /// Every call returns 0 (sent) or an error code, and answers later through the named callback
    /// with a JSON text that carries "type" (the request path) and "error_code". What the device
    /// can do alone works: the device check (no hub account on this device) and guest play
    /// (a guest uid made and signed in here). Everything that needs the hub's servers answers
    /// GATEWAY_TIMEOUT; Facebook is not open; hub pages are not supported.
    /// </summary>
    public class CHub2Plugin
    {
        public const int ERROR_NONE = 0;
        public const int ERROR_NOTSUP = -16;
        public const int ERROR_FBNOTOPEN = -100;
        public const int ERROR_GATEWAY_TIMEOUT = 1500;

        private const string DID_KEY = "DRATADEXHub.did";

        private bool m_bInitialized = false;
        private System.Random m_Random = new System.Random();

        public void Initialize()
        {
            m_bInitialized = true;
        }

        public int AsyncRequest(string strPath, string strParam, GameObject rTarget, string strCallback)
        {
            JSONObject rAnswer = Answer(strPath, ERROR_NONE);
            switch (strPath)
            {
                case "device/registered":
                    rAnswer.AddField("is_registered", false);
                    break;
                case "guest/create":
                    rAnswer.AddField("guest_uid", NewGuestUID());
                    rAnswer.AddField("did", DeviceID());
                    break;
                case "guest/auth":
                    // No guest list is kept apart from the device, so any guest uid signs in.
                    rAnswer.AddField("did", DeviceID());
                    break;
                default:
                    rAnswer = Unreachable(strPath);
                    break;
            }

            CHubAnswerQueue.Post(rTarget, strCallback, rAnswer.ToString());
            return ERROR_NONE;
        }

        public int Auth(GameObject rTarget, string strCallback)
        {
            CHubAnswerQueue.Post(rTarget, strCallback, Unreachable("auth").ToString());
            return ERROR_NONE;
        }

        public int Logout(GameObject rTarget, string strCallback)
        {
            CHubAnswerQueue.Post(rTarget, strCallback, Unreachable("logout").ToString());
            return ERROR_NONE;
        }

        public int GuestAcquireUid(GameObject rTarget, string strCallback)
        {
            CHubAnswerQueue.Post(rTarget, strCallback, Unreachable("guest/acquire").ToString());
            return ERROR_NONE;
        }

        public int GuestBind(string strGuestUID, string strUID, GameObject rTarget, string strCallback)
        {
            CHubAnswerQueue.Post(rTarget, strCallback, Unreachable("guest/bind").ToString());
            return ERROR_NONE;
        }

        /// <summary>
        /// Hub pages are web pages the device would show; none is shown here.
        /// </summary>
        public int ShowDialog(string strPage, GameObject rTarget, string strCallback)
        {
            return ERROR_NOTSUP;
        }

        public int SocialRequest(string strService, string strPath, string strParam, GameObject rTarget, string strCallback)
        {
            JSONObject rAnswer = Answer(strPath, ERROR_FBNOTOPEN);
            rAnswer.AddField("error_msg", strService + " is not open");
            CHubAnswerQueue.Post(rTarget, strCallback, rAnswer.ToString());
            return ERROR_NONE;
        }

        private static JSONObject Answer(string strPath, int nErrorCode)
        {
            // The number goes in as JSON text, since AddField takes no number.
            JSONObject rAnswer = new JSONObject("{\"error_code\":" + nErrorCode + "}");
            rAnswer.AddField("type", strPath);
            return rAnswer;
        }

        private JSONObject Unreachable(string strPath)
        {
            JSONObject rAnswer = Answer(strPath, ERROR_GATEWAY_TIMEOUT);
            rAnswer.AddField("error_msg", m_bInitialized ? "hub not reachable" : "hub not initialized");
            return rAnswer;
        }

        /// <summary>
        /// Digits only, since the caller writes it into JSON unquoted.
        /// </summary>
        private string NewGuestUID()
        {
            return m_Random.Next(100000000, 1000000000).ToString();
        }

        /// <summary>
        /// The device's id, made once and kept with the player's settings.
        /// </summary>
        private static string DeviceID()
        {
            string strDID = PlayerPrefs.GetString(DID_KEY, string.Empty);
            if (string.IsNullOrEmpty(strDID))
            {
                strDID = System.Guid.NewGuid().ToString("N");
                PlayerPrefs.SetString(DID_KEY, strDID);
                PlayerPrefs.Save();
            }
            return strDID;
        }
    }
}
