/*
 * Wraps an asynchronous hub plugin. Each request passes this gameObject and the name of a callback
 * method, and the plugin later calls that method with a JSON reply. Start reads the saved hub
 * login marker and asks whether the device is registered. Login runs either through Auth,
 * AuthCallback, MeInfo and UserMeCallback, or through guest/create and guest/auth in
 * GuestCallback; both paths end by setting IsGameStartable and raising OnEnableStartGame. Most
 * requests lock the interface with BlockInterface(true), and the matching callback unlocks it.
 * Guest binding takes two steps: Request_GuestAquire obtains a candidate uid, then
 * Request_BindGuest binds it, and friend lists and invitations report back through the public
 * delegates.
 */
using UnityEngine;
using System;
using System.Collections;
using DRATADEXHub2Plugin;
using System.Collections.Generic;
using Rule = ION.Rule;

/// <summary>
/// Awake overwrites the static This, so if several instances exist, the last one to wake is the one
/// reachable through This.
/// </summary>
public class DRATADEXHub2Script : MonoBehaviour
{
    /// <summary>
    /// Receives true when a request or dialog has been started and false when its callback
    /// finishes; raised only through BlockInterface.
    /// </summary>
    public delegate void InterfaceBlockDelegate(bool block);
    public delegate void EnableStartGameDelegate();
    public delegate void GuestBindOKDelegate();
    /// <summary>
    /// Receives true on success and false on failure, from both the hub message invitation callback
    /// and the Facebook invitation callback.
    /// </summary>
    public delegate void FB_Request_FriendInvite(bool bSuccess);
    /// <summary>
    /// Receives null on every failure path of FB_Request_AllFriends_CallBack, and otherwise a list
    /// with at least one entry.
    /// </summary>
    public delegate void FB_Request_AllFriends_CallBack_Delegate(List<cFacebookFriend>list);

    public InterfaceBlockDelegate OnInterfaceLock;
    /// <summary>
    /// Raised only after a successful guest/auth reply or a successful user/me reply, immediately
    /// after IsGameStartable becomes true.
    /// </summary>
    public EnableStartGameDelegate OnEnableStartGame;
    /// <summary>
    /// Raised only when the bind reply has error_code 0; in that case the interface is not unlocked
    /// here, so the lock stays set until a subscriber or a later callback clears it.
    /// </summary>
    public GuestBindOKDelegate OnGuestBindOK;
    public FB_Request_AllFriends_CallBack_Delegate OnFacebookFriendsList;
    public FB_Request_FriendInvite OnRequestFriendInvite;

    #region Field 
    /// <summary>
    /// Set true by guest auth, hub auth and SetBindUser; cleared by Start and ClearLoginInfo.
    /// Request_GuestAquire and Request_BindGuest require it.
    /// </summary>
    private bool m_bLoggedIn                    = false;
    /// <summary>
    /// Becomes true after a successful friends reply, and also when the reply is empty or is not a
    /// JSON object; it stays unchanged when the error_code check fails, so it marks that a reply
    /// arrived rather than that friends were loaded.
    /// </summary>
    private bool m_bReceiveFriend = false;

    private bool m_bGameStartable = false;
    /// <summary>
    /// Set true once the device/registered reply has been handled, whether that reply succeeded or
    /// failed.
    /// </summary>
    private bool m_bStateSetComplete = false;
    /// <summary>
    /// Starts as PLAYFIRST. The device/registered reply sets it either way, while hub auth and
    /// SetBindUser set NOT_PLAYFIRST.
    /// </summary>
    private State m_eState = State.PLAYFIRST;

    private bool interfaceBlocked = false;
    private bool m_bGuest = false;

    /// <summary>
    /// Filled by the auth callbacks and UserMeCallback and reset by ClearLoginInfo; the object
    /// itself is never replaced.
    /// </summary>
    public cHubUser PlayerInfo = new cHubUser();

    /// <summary>
    /// Cleared and rebuilt on each successful friends reply; LookupFriend searches it by uid.
    /// </summary>
    public List<cFriend> Friends = new List<cFriend>();   // friends

    /// <summary>
    /// Persisted in PlayerPrefs under "guestuid" by GuestCallback, and removed from there by
    /// SetBindUser.
    /// </summary>
    private string  m_strGuestUID               =   string.Empty;             // guest uid registered on the server as Int64
    private string  m_strDID                    =   string.Empty;             // did
    private string  m_strSessionKey             =   string.Empty;           // session
    /// <summary>
    /// Null or empty means no candidate is pending. AcquireUidCallback fills it, Cancel_BindGuest
    /// and a failed acquisition null it, Request_GuestAquire needs it empty and Request_BindGuest
    /// needs it non-empty.
    /// </summary>
    private string  m_strCandidateUID           =   string.Empty;            //GuestBind uid
    /// <summary>
    /// Mirrors PlayerPrefs "HubLoginInfoExist", which AuthCallback writes with the hub uid. Guest
    /// auth and ClearLoginInfo erase both copies.
    /// </summary>
    private string  m_strHubLoginInfoExist      =   string.Empty;         // hub login 

    private enum State
    {
        PLAYFIRST,
        NOT_PLAYFIRST
    }
    #endregion

    #region Singleton
    public static DRATADEXHub2Script This;
    public string DID { get { return m_strDID; } }
    public string SessionKey { get { return m_strSessionKey; } set { m_strSessionKey = value; } }
    public bool IsGameStartable { get { return m_bGameStartable; } set { m_bGameStartable = value; } }
    public bool IsStateSetComplete { get { return m_bStateSetComplete; } }
    public bool IsReceivedFreind { get { return m_bReceiveFriend; } }

    public string GuestUID { get { return m_strGuestUID; } set { m_strGuestUID = value; } }
    /// <summary>
    /// True when a hub uid from an earlier successful AuthCallback is still saved, read once in
    /// Start.
    /// </summary>
    public bool IsHubLoginInfoExist { get { return !string.IsNullOrEmpty(m_strHubLoginInfoExist); } }

    public bool InterfaceBlocked { get { return interfaceBlocked; } set { interfaceBlocked = value; } }

    /// <summary>
    /// Stays true when the device/registered request fails, because the error branch leaves the
    /// initial PLAYFIRST in place.
    /// </summary>
    public bool IsPlayFirst { get { return m_eState == State.PLAYFIRST; } }
    public bool IsGuest { get { return m_bGuest; } set { m_bGuest = value; } }
    public bool LoggedIn { get { return m_bLoggedIn; } set { m_bLoggedIn = value; } }
    #endregion


    /// <summary>
    /// Evaluated once when the component is created and used only by computePosY; for example, a
    /// 800-pixel-high screen gives 200.
    /// </summary>
    private int startPosY = Screen.height / 4;
    private int offsetY = 10;
    private int height = 70;
    private int width = 320;
    string message = string.Empty;

    string language = string.Empty;    // Default Language

    /// <summary>
    /// Sets This before any Start runs, so other components can reach this instance from their own
    /// Start.
    /// </summary>
    void Awake()
    {
        This = this;
    }

    /// <summary>
    /// Reads the saved marker first, then initializes the plugin, which must happen before any
    /// request. The device/registered reply goes to DeviceRegisterdCallback, which sets the
    /// play-first state and IsStateSetComplete.
    /// </summary>
    void Start()
    {
        m_strHubLoginInfoExist  =   PlayerPrefs.GetString ("HubLoginInfoExist", string.Empty);
        DRATADEXHub.plugin.Initialize();
        
		m_bLoggedIn = false;

        // Device Check : This SDK also work as logging into other device game account. 
        DRATADEXHub.plugin.AsyncRequest("device/registered", null, gameObject, "DeviceRegisterdCallback");
    }

    /// <summary>
    /// Called only from AuthCallback after a successful auth, and the interface stays locked until
    /// UserMeCallback answers.
    /// </summary>
    void MeInfo()
    {
        DRATADEXHub.plugin.AsyncRequest("user/me", string.Empty, gameObject, "UserMeCallback");
    }
    /////////////////////////////////////////////////////
    // Open Pages
    public bool OpenHubPage_Home()
    {
        // ShowDialog returns 0 when the dialog opened. The lock is then held until closeCallback,
        // which unlocks whatever the dialog returns; a nonzero return leaves the lock untouched.
        if (0 == DRATADEXHub.plugin.ShowDialog("home", gameObject, "closeCallback"))
        {
            BlockInterface(true);
            return true;
        }
        return false;
    }
    public bool OpenHubPage_MeProfile()
    {
        if (0 == DRATADEXHub.plugin.ShowDialog("user", gameObject, "closeCallback"))
        {
            BlockInterface(true);
            return true;
        }
        return false;
    }
    /// <summary>
    /// The uid is appended to the path as given; for example, uid "123" opens "user/123".
    /// </summary>
    public bool OpenHubPage_UserProfile(string uid)
    {
        if (0 == DRATADEXHub.plugin.ShowDialog("user/"+uid, gameObject, "closeCallback"))
        {
            BlockInterface(true);
            return true;
        }
        return false;
    }
    public bool OpenHubPage_Cafe()
    {
        if (0 == DRATADEXHub.plugin.ShowDialog("cafe", gameObject, "closeCallback"))
        {
            BlockInterface(true);
            return true;
        }
        return false;
    }
    public bool OpenHubPage_Game()
    {
        if (0 == DRATADEXHub.plugin.ShowDialog("game", gameObject, "closeCallback"))
        {
            BlockInterface(true);
            return true;
        }
        return false;
    }
    public bool OpenHubPage_EditPicture()
    {
        if (0 == DRATADEXHub.plugin.ShowDialog("edit/profile/picture", gameObject, "closeCallback"))
        {
            BlockInterface(true);
            return true;
        }
        return false;
    }
    /////////////////////////////////////////////////////
    // Login/Out Processes
    public bool LoginPlay()
    {
        // Starts the plugin's own login; a 0 return means AuthCallback will be called later and
        // will unlock on failure or chain into MeInfo on success.
        if (0 == DRATADEXHub.plugin.Auth(gameObject, "AuthCallback"))
        {
            BlockInterface(true);
            return true;
        }
        return false;
    }
    public bool GuestPlay()
    {
        // An empty saved uid means no guest exists on this device yet. In that case guest/create
        // is sent, and its reply makes GuestCallback send guest/auth itself.
        m_strGuestUID = PlayerPrefs.GetString("guestuid", string.Empty);
        if (string.IsNullOrEmpty(m_strGuestUID))
        {
            int returns = DRATADEXHub.plugin.AsyncRequest("guest/create", string.Empty, gameObject, "GuestCallback");
            if (0 != returns)
            {
                Rule.CDebugRule.Error("GuestPlay() 'guest/create' error. ret : " + returns);
                return false;
            }
        }
        else
        {
            //signin guest
            int returns = DRATADEXHub.plugin.AsyncRequest("guest/auth", "{\"guest_uid\":" + m_strGuestUID.ToString() + "}", gameObject, "GuestCallback");
            // The saved uid is written into the JSON unquoted as a number; for example, uid 42
            // gives {"guest_uid":42}.
            if (0 != returns)
            {
                Rule.CDebugRule.Error("GuestPlay() 'guest/auth' error. ret : " + returns);
                return false;
            }
        }

        // Reached only when the plugin accepted the request. GuestCallback releases the lock on
        // its error paths, while a successful guest/auth reply leaves it set.
        BlockInterface(true);
        return true;
    }
    public bool LogOut()
    {
        // Guests are logged out locally with no plugin call. Hub users go through the plugin, and
        // LogoutCallback clears state only when the reply has error_code 0.
        if (m_bGuest)
        {
            ClearLoginInfo();
            return true;
        }

        if (0 == DRATADEXHub.plugin.Logout(gameObject, "LogoutCallback"))
        {
            BlockInterface(true);
            return true;
        }
        return false;
    }

    void LogoutCallback(string strJSON)
    {
        Rule.CDebugRule.Log(Rule.LOG_TYPE.DEBUG, "Logout Callback Json : " + strJSON + "\n");

        // Login state is cleared only on error_code 0, but the interface is unlocked in either
        // case.
        JSONObject jsonObject = new JSONObject(strJSON);

        JSONObject errorCode = jsonObject.GetField("error_code");

        if (ErrorCheck(errorCode))
        {
            ClearLoginInfo();
        }

        BlockInterface(false);
    }

    /// <summary>
    /// Deletes the saved hub login marker so the next Start sees no earlier hub login. It leaves
    /// PlayerPrefs "guestuid", m_eState and Friends untouched, so a later GuestPlay authenticates
    /// the same guest again.
    /// </summary>
    void ClearLoginInfo()
    {
        m_bLoggedIn = false;
        PlayerInfo.Clear();
        m_strGuestUID = string.Empty;
        m_strCandidateUID = string.Empty;
        IsGameStartable = false;
        m_bGuest = false;
        m_strSessionKey = string.Empty;

        PlayerPrefs.DeleteKey("HubLoginInfoExist");
        PlayerPrefs.Save();
        m_strHubLoginInfoExist = string.Empty;

        m_bReceiveFriend = false;
    }

    /////////////////////////////////////////////////////
    // Friend Processes
    public bool Request_FriendAccept(string uid)
    {
        // Sends a friends/request with friend_uid and does not lock the interface;
        // FriendAcceptCallBack only reads the reply.
        JSONObject jsonObject = new JSONObject();
        jsonObject.AddField("friend_uid", uid);

        int returns = DRATADEXHub.plugin.AsyncRequest("friends/request", jsonObject.ToString(), gameObject, "FriendAcceptCallBack");
        if (0 != returns)
        {
            Rule.CDebugRule.Error("Request_FriendAccept returns " + returns);
            return false;
        }
        return true;
    }

    public bool Request_FriendsList()
    {
        // Passes null parameters. FriendsCallback releases the lock on every path it takes.
        int returns = DRATADEXHub.plugin.AsyncRequest("friends", null, gameObject, "FriendsCallback");
        if (0 != returns)
        {
            Rule.CDebugRule.Error("Request_FriendsList returns " + returns);
            return false;
        }

        BlockInterface(true);

        return true;
    }


    /////////////////////////////////////////////////////
    // Guest Processes
    public bool Request_GuestAquire()
    {
        Rule.CDebugRule.Log(Rule.LOG_TYPE.DEBUG, "Request_GuestAquire call");
        // Acquisition is allowed only for a logged-in guest with no candidate pending; any other
        // case, or a nonzero plugin return, logs the three values and returns false.
        if (m_bLoggedIn && m_bGuest && string.IsNullOrEmpty(m_strCandidateUID))
        {
            Rule.CDebugRule.Log(Rule.LOG_TYPE.DEBUG, "DRATADEXHub.plugin.GuestAcquireUid call");
            if (0 == DRATADEXHub.plugin.GuestAcquireUid(gameObject, "AcquireUidCallback"))
            {
                BlockInterface(true);
                return true;
            }
        }
        Rule.CDebugRule.Log(Rule.LOG_TYPE.DEBUG, "Request_GuestAquire() failed : " + m_bLoggedIn + ", " + m_bGuest + ", " + m_strCandidateUID);
        return false;
    }

    void AcquireUidCallback(string strJSON)
    {
        Rule.CDebugRule.Log(Rule.LOG_TYPE.DEBUG, "AcquireUid Callback Json : " + strJSON + "\n");

        // When the reply has a uid, it becomes the candidate and the account change is sent with
        // market, guest uid, candidate and did, in that order. Without a uid, the candidate is
        // nulled, so Request_BindGuest will refuse.
        JSONObject jsonObject = new JSONObject(strJSON);

        JSONObject jUid = jsonObject.GetField("uid");

        if (null != jUid)
        {
            m_strCandidateUID = jUid.str;

            Rule.MARKET_TYPE market = Rule.CSystemRule.GetCurrentMarketType();

            ION.Simulation.CClientSimulationComponent.Instance.SendAccountChange
            (market, m_strGuestUID, m_strCandidateUID, m_strDID);     // market, guid, uid, did
        }
        else
        {
            m_strCandidateUID = null;
        }

        BlockInterface(false);
        Rule.CDebugRule.Log(Rule.LOG_TYPE.DEBUG, "CANDIDATE_UID : " + m_strCandidateUID + "\n");
    }

    public bool Request_BindGuest()
    {
        // Needs a candidate from AcquireUidCallback; the guest uid and candidate are handed to the
        // plugin, and GuestBindCallback handles the outcome.
        if (m_bLoggedIn && m_bGuest && !string.IsNullOrEmpty(m_strCandidateUID))
        {
            if (0 == DRATADEXHub.plugin.GuestBind(m_strGuestUID, m_strCandidateUID, gameObject, "GuestBindCallback"))
            {
                BlockInterface(true);
                return true;
            }
        }
        return false;
    }

    public void Cancel_BindGuest()
    {
        // Setting null is enough, because both request methods test the candidate with
        // IsNullOrEmpty; this lets Request_GuestAquire run again.
        m_strCandidateUID = null;
    }

    void GuestBindCallback(string strJSON)
    {
        Rule.CDebugRule.Log(Rule.LOG_TYPE.DEBUG, "GuestBind Callback Json : " + strJSON + "\n");

        JSONObject jsonObject = new JSONObject(strJSON);

        JSONObject errorCode = jsonObject.GetField("error_code");

        // On success only OnGuestBindOK is raised and no local state changes here; on failure the
        // interface is just unlocked.
        if (ErrorCheck(errorCode))
        {
            string strNewUid = jsonObject.GetField("uid").str;

            if (null != OnGuestBindOK)
            {
                OnGuestBindOK.Invoke();
            }
        }
        else
        {
            BlockInterface(false);
        }
    }

    /////////////////////////////////////////////////////
    //App Invitation
    public bool Request_AppInvitaion(string[] uids, string strMessage, bool bPush)
    {
        JSONObject jsonObject = new JSONObject();
        string uidString = string.Empty;
        // Joins the uids with commas and no trailing separator; for example, ["a","b","c"] gives
        // "a,b,c". An empty array gives "", and a leading empty entry is dropped, so ["","b"]
        // gives "b".
        foreach (string s in uids)
        {
            if (string.IsNullOrEmpty(uidString))
                uidString = s;
            else
                uidString = uidString + "," + s;
        }
        jsonObject.AddField("uid", uidString);
        jsonObject.AddField("text", strMessage);
        jsonObject.AddField("push", bPush);
        // The invite flag marks this message/write as an app invitation; the result arrives in
        // Request_AppInvitaionCallback.
        jsonObject.AddField("invite", true);

        int iRet = DRATADEXHub.plugin.AsyncRequest("message/write", jsonObject.ToString(), gameObject, "Request_AppInvitaionCallback");
        // A plugin return of 0 passes ErrorCheck. Any other value is logged there and may show an
        // error box before this method returns false without locking.
        if (ErrorCheck(iRet))
        {
            BlockInterface(true);
            return true;
        }
        else
        {
            Rule.CDebugRule.Error("Request_AppInvitaionCallback Error");
            return false;
        }
    }

    void Request_AppInvitaionCallback (string strJSON)
    {
        Rule.CDebugRule.Log(Rule.LOG_TYPE.DEBUG, "Request_AppInvitaionCallback : " + strJSON);
        JSONObject jsonObject = new JSONObject(strJSON);
        JSONObject jErrorCode = jsonObject.GetField("error_code");
        // Raises the invite delegate with true only for error_code 0; both branches check for a
        // subscriber first.
        if (ErrorCheck (jErrorCode))
        {
            if (null != OnRequestFriendInvite)
            {
                OnRequestFriendInvite(true);
            }
        }
        else
        {
            if (null != OnRequestFriendInvite)
            {
                OnRequestFriendInvite(false);
            }
            Rule.CDebugRule.Error("Request_AppInvitaionCallback error " + strJSON);
        }
    } 

    // FB
    // request all friends list
    public bool FB_Request_AllFriends()
    {
        // Builds {"query":"fql","params":{"q":...}} for the Facebook social/query request. Nothing
        // is locked, and the result comes only through OnFacebookFriendsList.
        JSONObject jParam = new JSONObject();
        jParam.AddField("query", "fql");

        JSONObject jQuery = new JSONObject();
        jQuery.AddField("q", "SELECT uid, name, pic_square FROM user WHERE uid IN (SELECT uid2 FROM friend WHERE uid1=me())");
        jParam.AddField("params", jQuery);

        int iRet = DRATADEXHub.plugin.SocialRequest(SocialService.Facebook, "social/query", jParam.ToString(), gameObject, "FB_Request_AllFriends_CallBack");

        if (ErrorCheck(iRet))
        {
            return true;
        }
        else
        {
            Rule.CDebugRule.Error("FB_Request_Invitaion error");
            return false;
        }
    }

    void FB_Request_AllFriends_CallBack(string strJSON)
    {
        Rule.CDebugRule.Log(Rule.LOG_TYPE.DEBUG, "FB_Request_AllFriends_CallBack strJSON : " + strJSON);
        JSONObject jsonObject = new JSONObject(strJSON);
        // A reply that does not parse to a JSON object is reported as null, the same as an error
        // code or an empty data array.
        if(null == jsonObject || jsonObject.type != JSONObject.Type.OBJECT)
        {
            Rule.CDebugRule.Error("FB_Request_AllFriends_CallBack error jsonObject is null  strJSON : " + strJSON);
            if (null != OnFacebookFriendsList)
            {
                OnFacebookFriendsList(null);
            }
            return;
        }
        JSONObject jErrorCode = jsonObject.GetField("error_code");
        if (ErrorCheck (jErrorCode))
        {
            JSONObject jResult = jsonObject.GetField("result");
            
            // With error_code 0 the reply is expected to carry result.data; each entry is read for
            // uid, name and pic_square.
            ArrayList jDatas = jResult.GetField("data").list;
            if(null != jDatas && jDatas.Count > 0)
            {
                List<cFacebookFriend> tempFacebookFrinedList = new List<cFacebookFriend>();
                foreach (JSONObject json in jDatas)
                {
                    cFacebookFriend FacebookFriend = new cFacebookFriend();
                    // The uid is read as a number and turned into text; for example, 12345 becomes
                    // "12345".
                    FacebookFriend.m_strFaceBookUID = json.GetField("uid").n.ToString();
                    FacebookFriend.m_strName = json.GetField("name").str;
                    FacebookFriend.m_strPictureURL = json.GetField("pic_square").str;
                    // The raw pic_square value is replaced by the URL that UIHelper.HubPictureURL
                    // builds from it.
                    FacebookFriend.m_strPictureURL = UIHelper.HubPictureURL(FacebookFriend.m_strPictureURL);
                    tempFacebookFrinedList.Add(FacebookFriend);
                }
                if(null != OnFacebookFriendsList)
                {
                    OnFacebookFriendsList(tempFacebookFrinedList);
                }
            }
            else
            {
                // These two logs report the top-level reply list, not result.data.
                Rule.CDebugRule.Error("FB_Request_AllFriends_CallBack error  jsonObject.list is " + jsonObject.list);
                if(null != jsonObject.list)
                {
                    Rule.CDebugRule.Error("FB_Request_AllFriends_CallBack error  jsonObject.list count is " + jsonObject.list.Count);
                } 
                if (null != OnFacebookFriendsList)
                {
                    OnFacebookFriendsList(null);
                } 
            }
        }
        else
        {
            Rule.CDebugRule.Error("FB_Request_AllFriends_CallBack error " + strJSON);
            if (null != OnFacebookFriendsList)
            {
                OnFacebookFriendsList(null);
            }
        }
    }

    public bool FB_Request_AppInvitaion (string[] uids, string strMessage)
    {
        string uidString = string.Empty;
        // Uses the same comma join as Request_AppInvitaion, then sends the to and message fields
        // as a Facebook app invitation.
        foreach (string s in uids)
        {
            if (string.IsNullOrEmpty(uidString))
                uidString = s;
            else
                uidString = uidString + "," + s;
        }
        JSONObject jsonObject = new JSONObject();
        jsonObject.AddField("to", uidString);
        jsonObject.AddField("message", strMessage);

        string param = jsonObject.ToString();

        Rule.CDebugRule.Log(Rule.LOG_TYPE.DEBUG, "FB_Request_AppInvitaion : " + param);
        int iRet = DRATADEXHub.plugin.SocialRequest(SocialService.Facebook, SocialRequestType.AppInvitation, param, gameObject, "FBInvitiationLogCallback");
        // Only a plugin return of 0 counts as sent; FBInvitiationLogCallback later reports whether
        // anyone received it.
        if (ErrorCheck(iRet))
        {
            return true;
        }
        else
        {
            Rule.CDebugRule.Error("FB_Request_Invitaion error json : " + param);
            return false;
        }
    }

    void FBInvitiationLogCallback (string strJSON)
    {
        Rule.CDebugRule.Log(Rule.LOG_TYPE.DEBUG, "FBInvitiationLogCallback : " + strJSON);
        JSONObject jsonObject = new JSONObject(strJSON);

        JSONObject jErrorCode = jsonObject.GetField("error_code");
        // Success needs error_code 0 and a first receiver with a nonzero id.
        if (ErrorCheck(jErrorCode))
        {
            JSONObject jRecever = jsonObject.GetField("receivers");
            if (null != jRecever && null != jRecever.list && jRecever.list.Count > 0 && null != jRecever.list[0])
            {
                // The id may arrive as a number or as text. A numeric 0 falls back to parsing the
                // string, so a receiver given as "987" yields 987 and reports true.
                JSONObject firstRecever = jRecever.list[0] as JSONObject;
                double id = firstRecever.n;
                if(id == 0)
                {
                    string strId = firstRecever.str;
                    if (!string.IsNullOrEmpty(strId))
                        id = double.Parse(strId);
                }
                Rule.CDebugRule.Log(Rule.LOG_TYPE.DEBUG, "FBInvitiationLogCallback recever : " + id);
                if ( id != 0)
                {
                    OnRequestFriendInvite(true);
                    return;
                }
            }
            OnRequestFriendInvite(false);
        }
        else
        {
            if (null != OnRequestFriendInvite)
            {
                OnRequestFriendInvite(false);
            }
            Rule.CDebugRule.Error("FBInVitiationLogCallback error " + strJSON);
        }
    }
    
    /////////////////////////////////////////////////////
    // User check/get Processes
    bool ErrorCheck(int nErrorNumber)
    {
        // Only 0 counts as success. Every other code is logged and returns false, so callers can
        // pass plugin returns and error_code values alike.
        if (0 == nErrorNumber)
            return true;

        // To display error message box.
        bool bDispError = false;

        // strings for Log
        string strErrorMessage = string.Empty;
        // Names the known codes. An unlisted code leaves the name empty and shows no error box,
        // but it is still logged and still fails.
        switch (nErrorNumber)
        {
		case -8:    strErrorMessage = "ErrorCode.INUSE"; bDispError = true; break;
		case -9:    strErrorMessage = "ErrorCode.INVALID"; bDispError = true; break;
		case -16:    strErrorMessage = "ErrorCode.NOTSUP"; break;
		case -17:    strErrorMessage = "ErrorCode.NOMEMORY"; break;
		case -28:    strErrorMessage = "ErrorCode.NOTEXIST"; break;
		case -100:    strErrorMessage = "ErrorCode.FBNOTOPEN"; break;
		case -101:    strErrorMessage = "ErrorCode.SOCIAL_NOTSUP"; break;
        case 1100:      strErrorMessage = "ErrorCode.UNKNOWN"; bDispError = true; break;
        case 1101:      strErrorMessage = "ErrorCode.NOT_CONNECT_DB"; bDispError = true; break;
        case 1200:      strErrorMessage = "ErrorCode.INVALID_URL"; break;
        case 1201:      strErrorMessage = "ErrorCode.INVALID_JSON"; break;
        case 1300:      strErrorMessage = "ErrorCode.AUTH_FAIL"; break;
        case 1400:      strErrorMessage = "ErrorCode.DEVICE_DENIED"; break;
        case 1401:      strErrorMessage = "ErrorCode.USER_DENIED"; break;
        case 1500:      strErrorMessage = "ErrorCode.GATEWAY_TIMEOUT"; bDispError = true; break;
        case 1501:      strErrorMessage = "ErrorCode.GATEWAY_BAD_RESPONSE"; bDispError = true; break;
        case 2000:      strErrorMessage = "ErrorCode.SERVER_ERROR"; bDispError = true; break;
        case 2001:      strErrorMessage = "ErrorCode.DIALOG_CLOSE"; break;
        case 2002:      strErrorMessage = "ErrorCode.SOCIAL_AUTH_FAIL"; break;
        case 2003:      strErrorMessage = "ErrorCode.SOCIAL_ACTION_FAIL"; break;
        }
        // Log
        string strLogMessage = "Hub Error : " + nErrorNumber + " . " + strErrorMessage;
        // The debug popup shows the code name whenever it is enabled, separately from bDispError,
        // so one failure can open two message boxes.
        if (UISavedValue.IsDebugPopupActive)
        {
			MessageBoxMgr.MB_Error("Hub Error : " + strErrorMessage);
        }

        if (bDispError)
        {
            // Only the codes that set bDispError reach this user-facing box.
            MessageBoxMgr.MB_Error(37u);
        }
        Rule.CDebugRule.Error(strLogMessage);
        return false;
    }

    bool ErrorCheck(JSONObject errorCodeObject)
    {
        // A missing error_code counts as failure without going through the code switch.
        if (null == errorCodeObject)
        {
            Rule.CDebugRule.Error("errorCodeObject is null");
            return false;
        }

        // The numeric field is truncated to int; for example, 2001.0 becomes 2001, which is then
        // looked up as the dialog-close code.
        return ErrorCheck((int)errorCodeObject.n);
    }

    void closeCallback(string strJSON)
    {
        // Ignores the reply and only releases the lock taken when a hub page was opened.
        BlockInterface(false);
    }

    void FriendsCallback(string strJSON)
    {
        // An empty reply still marks friends as received and unlocks, so callers waiting on
        // IsReceivedFreind do not wait forever.
        if (string.IsNullOrEmpty(strJSON))
        {
            Rule.CDebugRule.Error("FriendsCallback Json is Empty " + strJSON + "\n");
            m_bReceiveFriend = true;
            BlockInterface(false);
            return;
        }

        Rule.CDebugRule.Log(Rule.LOG_TYPE.DEBUG, "FriendsCallback Json : " + strJSON + "\n");

        JSONObject jsonObject = new JSONObject(strJSON);
        
        if(null == jsonObject || jsonObject.type != JSONObject.Type.OBJECT)
        {
            Rule.CDebugRule.Error("FriendsCallback Json : " + strJSON + "\n");
            m_bReceiveFriend = true;
            BlockInterface(false);
            return;
        }

        JSONObject errorCode = jsonObject.GetField("error_code");

        if (ErrorCheck(errorCode))       // OK
        {
            JSONObject friends = jsonObject.GetField("friend_list");

            // An empty or missing friend_list leaves Friends empty.
            Friends.Clear();
            // Each entry must carry uid, id, name, fbid, picture, country and game_friend, because
            // their GetField results are read directly.
            if (null != friends && null != friends.list && friends.list.Count > 0)
            {
                foreach (JSONObject fr in friends.list)
                {
                    cFriend friend = new cFriend();
                    friend.m_strUID = fr.GetField("uid").str;
                    friend.m_strID = fr.GetField("id").str;
                    friend.m_strName = fr.GetField("name").str;
                    friend.m_strFaceBookID = fr.GetField("fbid").str;
                    // A non-empty fbid marks the friend as Facebook-authenticated; otherwise the
                    // type keeps its default of unknown.
                    if(!string.IsNullOrEmpty(friend.m_strFaceBookID))
                    {
                        friend.m_eAuthType = cHubUser.AuthType.AuthType_Facebook;
                    }
                    friend.m_strPictureURL = fr.GetField("picture").str;
                    friend.m_strPictureURL = UIHelper.HubPictureURL(friend.m_strPictureURL);
                    friend.m_strCountry = fr.GetField("country").str;
                    friend.m_IsGameFriend = fr.GetField("game_friend").b;

                    Friends.Add(friend);
                }
            }
            m_bReceiveFriend = true;
        }
        BlockInterface(false);
    }

    void FriendAcceptCallBack(string strJSON)
    {
        Rule.CDebugRule.Log(Rule.LOG_TYPE.DEBUG, "Guest Callback Json : " + strJSON + "\n");

        JSONObject jsonObject = new JSONObject(strJSON);

        // Reads the type and, for friends/request replies, request_result; it changes no state and
        // does not touch the interface lock.
        string type = jsonObject.GetField("type").str;

        if (type.CompareTo("friends/request") == 0)
        {
            bool result = jsonObject.GetField("request_result").b;
        }
    }

    void GuestCallback(string strJSON)
    {
        Rule.CDebugRule.Log(Rule.LOG_TYPE.DEBUG, "Guest Callback Json : " + strJSON + "\n");

        JSONObject jsonObject = new JSONObject(strJSON);

        // The same callback serves both guest steps, and the type field picks the branch; any
        // other type falls through to the unlock at the end.
        string type = jsonObject.GetField("type").str;

        if (type.CompareTo("guest/create") == 0)
        {
            //save guest uid into your device for future play.
            m_strGuestUID = jsonObject.GetField("guest_uid").str;
            // The did from the create reply is kept until guest/auth replaces it.
            m_strDID = jsonObject.GetField("did").str;

            //save userid to device
            PlayerPrefs.SetString("guestuid", m_strGuestUID);
            PlayerPrefs.Save();

            // At first, Do guest sign in.
            JSONObject jsonGuestAuth = new JSONObject();
            jsonGuestAuth.AddField("guest_uid", m_strGuestUID);

            // The reply to this request returns here as type guest/auth. A 0 return exits with the
            // lock still held; a nonzero return falls through to the unlock.
            int returns = DRATADEXHub.plugin.AsyncRequest("guest/auth", jsonGuestAuth.ToString(), gameObject, "GuestCallback");
            if (0 == returns)
                return;
        }
        else if (type.CompareTo("guest/auth") == 0)
        {
            // A failed guest auth unlocks and leaves the login state unchanged.
            if (!ErrorCheck(jsonObject.GetField("error_code")))
            {
                BlockInterface(false);
                return;
            }
            // Guest Auth
            m_bLoggedIn = true;
            // Guest login deletes any saved hub login marker, so IsHubLoginInfoExist becomes
            // false.
            PlayerPrefs.DeleteKey("HubLoginInfoExist");
            PlayerPrefs.Save();
            m_strHubLoginInfoExist = string.Empty;

            PlayerInfo.m_eAuthType = cHubUser.AuthType.AuthType_Guest;
            PlayerInfo.m_strUID = m_strGuestUID;
            GameMain.This.SetMercuryUID(PlayerInfo.m_strUID);
            GameMain.This.InitOfferWall(PlayerInfo.m_strUID);
            // Replaces the did kept from guest/create with the one in the auth reply.
            m_strDID = jsonObject.GetField("did").str;      // save genuine did from hub

            m_bGuest = true;

            IsGameStartable = true;

            if (null != OnEnableStartGame)
            {
                OnEnableStartGame();
            }
            return;
        }
        BlockInterface(false);
    }

    public bool SetBindUser(string uid)
    {
        // Turns the session into a hub user with the given uid and deletes the saved guest uid, so
        // a later GuestPlay creates a new guest. It does not change IsGameStartable or the
        // interface lock.
        m_eState = State.NOT_PLAYFIRST;
        m_bGuest = false;
        m_bLoggedIn = true;
        PlayerInfo.m_strUID = uid;
        GameMain.This.SetMercuryUID(PlayerInfo.m_strUID);
        GameMain.This.InitOfferWall(PlayerInfo.m_strUID);
        PlayerInfo.m_eAuthType = cHubUser.AuthType.AuthType_Hub;

        PlayerPrefs.DeleteKey("guestuid");
        PlayerPrefs.Save();
        
        m_strGuestUID = string.Empty;

        return true;
    }

    void UserMeCallback(string strJSON)
    {
        JSONObject jsonObject = new JSONObject(strJSON);

        JSONObject errorCode = jsonObject.GetField("error_code");

        // Each profile field becomes null when it is missing from the reply. The picture goes
        // through UIHelper.HubPictureURL, and the interface is unlocked on both branches.
        if (ErrorCheck(errorCode))         // OK: internet connection && oauth2 authentication success
        {
            JSONObject json = jsonObject.GetField("id");
            if (null != json)
            {
                PlayerInfo.m_strID = json.str;
            }
            else
            {
                PlayerInfo.m_strID = null;
            }

            json = jsonObject.GetField("country");
            if (null != json)
            {
                PlayerInfo.m_strCountry = json.str;
            }
            else
            {
                PlayerInfo.m_strCountry = null;
            }

            json = jsonObject.GetField("name");
            if (null != json)
            {
                PlayerInfo.m_strName = json.str;
            }
            else
            {
                PlayerInfo.m_strName = null;
            }

            json = jsonObject.GetField("picture");
            if (null != json)
            {
                Debug.Log("UserPicktur : " + json.str);
                PlayerInfo.m_strPictureURL = UIHelper.HubPictureURL(json.str);
            }
            else
            {
                PlayerInfo.m_strPictureURL = null;
            }

            IsGameStartable = true;
            if (null != OnEnableStartGame)
            {
                OnEnableStartGame();
            }
        }
        else
        {
            Rule.CDebugRule.Error("UserMeCallback error : " + strJSON);
        }
        BlockInterface(false);
    }

    void AuthCallback(string strJSON)
    {
        Rule.CDebugRule.Log(Rule.LOG_TYPE.DEBUG, "AuthCallback received\n");

        JSONObject jsonObject = new JSONObject(strJSON);

        JSONObject errorCode = jsonObject.GetField("error_code");

        // On success the uid is stored both as the player uid and as the saved login marker. The
        // session key and did are read too, and MeInfo then keeps the lock until UserMeCallback
        // runs.
        if (ErrorCheck(errorCode))       // OK: 
        {
            m_eState = State.NOT_PLAYFIRST;

            m_bLoggedIn = true;
            PlayerInfo.m_strUID = m_strHubLoginInfoExist = jsonObject.GetField("uid").str;
            GameMain.This.SetMercuryUID(PlayerInfo.m_strUID);
            GameMain.This.InitOfferWall(PlayerInfo.m_strUID);
            m_strSessionKey = jsonObject.GetField("sessionkey").str;
            m_strDID = jsonObject.GetField("did").str;

            // Authentication type : for Later Use
            JSONObject jsonObjectAuthType = jsonObject.GetField("auth_by");
            // A missing auth_by means a plain hub login. An auth_by that matches neither Facebook
            // nor GooglePlus leaves the auth type as it was.
            if (null != jsonObjectAuthType)
            {
                if (SocialService.Facebook.Equals(jsonObjectAuthType.str))
                {
                    PlayerInfo.m_eAuthType = cHubUser.AuthType.AuthType_Facebook;
                }
                else if (SocialService.GooglePlus.Equals(jsonObjectAuthType.str))
                {
                    PlayerInfo.m_eAuthType = cHubUser.AuthType.AuthType_GooglePlus;
                }
            }
            else
            {
                PlayerInfo.m_eAuthType = cHubUser.AuthType.AuthType_Hub;
            }

            //save hubid to device
            PlayerPrefs.SetString("HubLoginInfoExist", m_strHubLoginInfoExist);
            PlayerPrefs.Save();

            MeInfo();
        }
        else
        {
            BlockInterface(false);
        }
    }

    public void DeviceRegisterdCallback(string strJSON)
    {
        Rule.CDebugRule.Log(Rule.LOG_TYPE.DEBUG, "Device Registered Callback Json : " + strJSON + "\n");

        JSONObject jsonObject = new JSONObject(strJSON);

        JSONObject errorCode = jsonObject.GetField("error_code");

        if (ErrorCheck(errorCode))       // OK
        {
            // A registered device means this is not the first play; an unregistered one keeps
            // PLAYFIRST.
            bool registered = jsonObject.GetField("is_registered").b;

            if (!registered)
            {
                m_eState = State.PLAYFIRST;
            }
            else
            {
                m_eState = State.NOT_PLAYFIRST;
            }
        }
        else
        {
            // errorCode or error_msg may be missing here; both are read only when present.
            JSONObject errorMsg = jsonObject.GetField("error_msg");
            // For example, error_code 1300 with no error_msg gives "ErrorCode : 1300" followed by
            // an empty "ErrorMsg : " line.
            string strError = "Device Registered Error.\n" + "ErrorCode : " + (null != errorCode ? ((int)errorCode.n).ToString() : string.Empty) + "\n" + "ErrorMsg : " + (null != errorMsg ? errorMsg.str : string.Empty);
            Rule.CDebugRule.Error(strError);
        }
        // Runs on both branches, so IsStateSetComplete only signals that the device check has
        // finished.
        m_bStateSetComplete = true;
    }

    protected void BlockInterface(bool _interfaceBlocked)
    {
        // The flag is stored before subscribers are told, so a subscriber reading InterfaceBlocked
        // sees the new value.
        interfaceBlocked = _interfaceBlocked;
        if (null != OnInterfaceLock)
        {
            OnInterfaceLock(interfaceBlocked);
        }
    }

    public bool IsExsitFriend(string strUser)
    {
        cFriend tempFriend = null;
        // A discard variable lets this reuse LookupFriend when only the yes/no answer is needed.
        return LookupFriend(strUser, ref tempFriend);
    }

    public bool LookupFriend(string strUser, ref cFriend rFriend)
    {
        // Returns the first friend whose uid matches exactly, compared with string equality; when
        // nothing matches, rFriend becomes null and the result is false.
        rFriend = Friends.Find(delegate(cFriend frd)
        { return frd.m_strUID == strUser; });

        return !(null == rFriend);
    }

    private int computePosY(int i)
    {
        // The row index scales by height and the fixed offset is added once; for example, with
        // startPosY 200, i = 2 gives 200 + 140 + 10 = 350.
        return startPosY + height * i + offsetY;

    }

    // Data Class
    public class cHubUser
    {
        public enum AuthType
        {
            AuthType_UnKnown,
            AuthType_Guest,
            AuthType_Hub,
            AuthType_Facebook,
            AuthType_GooglePlus,
        }

        /// <summary>
        /// Set by the auth callbacks for the player and by FriendsCallback for friends; Clear
        /// returns it to AuthType_UnKnown.
        /// </summary>
        public AuthType m_eAuthType = AuthType.AuthType_UnKnown;
        public string m_strCountry = string.Empty;

        public string m_strUID = string.Empty;                      // guuid
        public string m_strID = string.Empty;                       // nick name
        public string m_strName = string.Empty;                     // Real Name
        public string m_strPictureURL = string.Empty;

        /// <summary>
        /// Virtual so that cFriend can also reset its own fields when cleared through a cHubUser
        /// reference.
        /// </summary>
        public virtual void Clear()
        {
            m_strCountry = string.Empty;

            m_strUID = string.Empty;                      // guuid
            m_strID = string.Empty;                       // nick name
            m_strName = string.Empty;                     // Real Name
            m_strPictureURL = string.Empty;
            m_eAuthType = AuthType.AuthType_UnKnown;
        }
    }

    // Data Class
    public class cFriend : cHubUser, iFriend
    {
        /// <summary>
        /// Read from the game_friend field of each friends reply entry.
        /// </summary>
        public bool m_IsGameFriend = false;
        public string m_strFaceBookID = string.Empty;

        public override void Clear()
        {
            base.Clear();
            m_IsGameFriend = false;
            m_strFaceBookID = string.Empty;
        }
        #region IFRIEND
        /// <summary>
        /// Always false for hub friends, even when m_strFaceBookID is set; that field only affects
        /// m_eAuthType.
        /// </summary>
        public bool IsFacebook
        {
            get
            {
                return false;
            }
        }
        public string UID
        {
            get
            { return m_strUID; }
        }
        public string PictureURL
        {
            get
            {
                return m_strPictureURL;
            }
        }
        public string NickName
        {
            get
            {
                // The nickname comes from the hub id field, not from m_strName.
                return m_strID;
            }
        }
        #endregion
    }

    // Data Class
    public class cFacebookFriend : iFriend
    {
        /// <summary>
        /// Holds the Facebook uid as text converted from the number in the query reply.
        /// </summary>
        public string m_strFaceBookUID = string.Empty;
        public string m_strName = string.Empty;                     // Real Name
        public string m_strPictureURL = string.Empty;

        #region IFRIEND
        public bool IsFacebook
        {
            get
            {
                return true;
            }
        }
        public string UID
        {
            get
            { return m_strFaceBookUID; }
        }
        public string PictureURL
        {
            get
            {
                return m_strPictureURL;
            }
        }
        public string NickName
        {
            get
            {
                return m_strName;
            }
        }

        #endregion
    }


    #region IFRIEND
    /// <summary>
    /// Gives hub friends and Facebook friends one shape, so that a single list can show both, with
    /// IsFacebook telling them apart.
    /// </summary>
    public interface iFriend
    {
        bool IsFacebook { get; }
        string UID{get;}
        string PictureURL { get; }
        string NickName { get; }
    }
    #endregion
}
