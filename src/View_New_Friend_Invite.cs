/*
 * Builds a paged list of invite cards from the Facebook friends in Mgr_CallBack and the non-game
 * friends in DRATADEXHub2Script, shows progress on a friend-invite mission, and sends invitations.
 * Init refreshes the mission display every time, but flags the deferred build only on the first
 * Init; Update runs that build once the parent stops moving. ResetFriendList restarts paging, and
 * a coroutine adds up to 40 cards per pass, with another pass when a spring movement ends at a
 * negative y offset. Clicking a card goes through OnClick_Invite, a confirm box and
 * SendInviteMessageToFriend, which stores the target. OnRequestFriendInvite, registered in Start,
 * then records the invite day, reports it to the mission inventory and relocks the card.
 */
using System.Collections;
using ION.Simulation;
using ION;
using ION.Rule;
using static DRATADEXHub2Script;

using UnityEngine;


public class View_New_Friend_Invite : MyUIUnit_MultiViewBase
{
    public GameObject prefabNote;
    public UITable Table_Friend;
    public UIDragObject DragObjectScriptSample;
    public SliderMgr_Table sliderMgr;
    public UILabel Text_MissionGoal;
    public GameObject objMissionComplete;
    public MissionRewardMgr missionRewardMgr;
    public UILabel Text_Description;
    public UIInput inputSort;
    private UIPanel m_FriendPanel;


    /// <summary>
    /// Index of the next source entry to turn into a card; ResetFriendList sets it back to 0.
    /// </summary>
    private int m_currentLoadingCount;

    private ArrayList m_FriendCards = new ArrayList();
    /// <summary>
    /// Holds friends from both sources, Facebook entries first, and is read as iFriend during card
    /// creation.
    /// </summary>
    private ArrayList m_arrayKakaoFriend = new ArrayList();
    private View_PrefabBase m_parentView;
    private bool m_bDelayInit = false;

    /// <summary>
    /// Non-null only while the mission goal is complete; OnClick_MissionComplete passes it to the
    /// popup.
    /// </summary>
    CSimulationIdentity MissionID;

    // Use this for initialization
    protected override void Start()
    {
        if (IsStarted)
            return;

        base.Start();
        NGUITools.SetActive(Table_Friend.gameObject, false);
        Clear();

        m_parentView = this.transform.parent.gameObject.GetComponent<View_PrefabBase>();
        NGUITools.SetActive(objMissionComplete, false);

        m_FriendPanel = NGUITools.FindInParents<UIPanel>(Table_Friend.gameObject);
        CDebugRule.Assert("View_New_Friend_Invite::Start() m_FriendPanel is Null ", null != m_FriendPanel);

        // The invite-result callback is registered only when DRATADEXHub2Script.This exists.
        // Without that registration, OnRequestFriendInvite is never hooked up here.
        if (null != DRATADEXHub2Script.This)
        {
            DRATADEXHub2Script.This.OnRequestFriendInvite = new DRATADEXHub2Script.FB_Request_FriendInvite( OnRequestFriendInvite);
        }
    }

    public override void Init()
    {
        // The list is built only on the first Init. Later Init calls just refresh the mission
        // display.
        if(false == IsAlreadyInit)
            m_bDelayInit = true;

        MissionCheck();
        base.Init();
    }

    protected override void Update()
    {
        base.Update();

        if (m_bDelayInit && false == m_parentView.IsMovingNow)
        {
            DelayInit();
            m_bDelayInit = false;
        }
    }

    public override void RefreshMission()
    {
        base.RefreshMission();
        MissionCheck();
    }

    public override void Refresh()
    {
        base.Refresh();

        MissionCheck();

        // Refresh updates the mission display and face images but does not rebuild any cards.
        foreach (Unit_NewFriend_Invite card in m_FriendCards)
        {
            card.CheckFaceImage(m_FriendPanel);
        }
    }

    public override void RefreshPanel()
    {
        base.RefreshPanel();
        RefreshFaceImage();
        m_FriendPanel.refreshNow = true;
    }

    void DelayInit()
    {
        NGUITools.SetActive(Table_Friend.gameObject, true);
        ResetFriendList();        
    }

    public void ResetFriendList()
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "ResetFriendList()");
        m_arrayKakaoFriend.Clear();
        // Init_FriendList appends without clearing, so the Clear on the line before it keeps
        // entries from being duplicated.
        Init_FriendList();
        Clear();
        // m_currentLoadingCount is reset here, so paging starts again from the first contact
        // after a reset.
        m_currentLoadingCount = 0;
        CreateIcon();
    }

    private void CreateIcon()
    {
        // IsWorking blocks a second coroutine while a batch is still being added.
        if (false == IsWorking)
        {
            StartCoroutine(Coroutine_CreateList());
        }
    }

    private IEnumerator Coroutine_CreateList()
    {
        NGUI_Main.Instance.ShowLoadingImage_Simple();

        IsWorking = true;
        int nCount = 1;
        if (NGUI_Main.IsTest)
        {
            // Test mode is capped at 101 placeholders. Passes cover indices 0 to 39, 40 to 79 and
            // 80 to 100 (21 cards), and after that nMax equals m_currentLoadingCount, so nothing
            // is added.
            int nMax = System.Math.Min(m_currentLoadingCount + 40, 101);
            for (int i = m_currentLoadingCount; i < nMax; ++i)
            {
                cFriend TempFriend = new cFriend();
                TempFriend.m_strUID = i.ToString();
                TempFriend.m_strID = string.Format("Name_{0:D3}", i);

                AddFriend(TempFriend, i);
                if (nCount % 4 == 0)
                {
                    Table_Friend.repositionNow = true;
                    yield return null;
                }

                ++nCount;
                ++m_currentLoadingCount;
            }
        }
        else
        {
            // Example: with 50 entries, the first pass adds indices 0 to 39 and the second adds 40
            // to 49.
            int max = System.Math.Min(m_currentLoadingCount + 40, this.m_arrayKakaoFriend.Count);

            // for (desktop pc, Games may be hung for lots of icon creations)
            for (int i = m_currentLoadingCount; i < max; ++i)
            {
                iFriend frd = m_arrayKakaoFriend[i] as iFriend;
                AddFriend(frd, i + 1);

                if (nCount % 4 == 0)
                {
                    Table_Friend.repositionNow = true;
                    yield return null;
                }

                ++nCount;
                ++m_currentLoadingCount;
            }
        }

        IsWorking = false;

        // nCount above 1 means this pass added at least one card. An empty page therefore skips
        // the sort and the image requests.
        if (nCount > 1)
        {
            Table_Friend.repositionNow = true;
            CardSort(inputSort.text);
            CFaceAtlasMgr.instance.RequestNewImage();
            NGUI_Main.Instance.RequestNationFlagNewImage();            
        }

        NGUI_Main.Instance.HideLoadingImage_Simple();
    }

    private void Init_FriendList()
    {
        // Facebook friends are added first. Then come non-game friends with Hangul names, and then
        // all other non-game friends. Game friends are skipped here, because those belong to the
        // add view.
        if (null != Mgr_CallBack.This && null != Mgr_CallBack.This.FacebookFriends)
        {
            foreach (cFacebookFriend frd in Mgr_CallBack.This.FacebookFriends)
            {
                m_arrayKakaoFriend.Add(frd);
            }
        }

        if (null != DRATADEXHub2Script.This && null != DRATADEXHub2Script.This.Friends)
        {
            foreach (cFriend frd in DRATADEXHub2Script.This.Friends)
            {
                if (frd.m_IsGameFriend) continue;
                if (Hangul.Jaso.IsHangul(frd.m_strID))
                {
                    m_arrayKakaoFriend.Add(frd);
                }
            }

            foreach (cFriend frd in DRATADEXHub2Script.This.Friends)
            {
                if (frd.m_IsGameFriend) continue;
                if (false == Hangul.Jaso.IsHangul(frd.m_strID))
                {
                    m_arrayKakaoFriend.Add(frd);
                }
            }
        }
    }

    private void AddFriend(iFriend rFriend, int nCount)
    {
        // The card is created far away and then parked at x = -100000 until the table positions
        // it.
        GameObject add_obj = NGUITools.AddChild_FarAway(this.Table_Friend.gameObject, prefabNote);
        Vector3 pos = add_obj.transform.localPosition;
        pos.x = -100000;
        add_obj.transform.localPosition = pos;
        add_obj.name = string.Format("{0:D4}", nCount);

        // UIButtonMessage sends clicks to OnClick_Invite on this view, passing the card's own
        // GameObject.
        UIButtonMessage buttonMessageScript = add_obj.AddComponent<UIButtonMessage>();
        buttonMessageScript.target = this.gameObject;
        buttonMessageScript.functionName = "OnClick_Invite";


        UIDragObject dragScript = add_obj.AddComponent<UIDragObject>();
        dragScript.Copy(DragObjectScriptSample);

        Unit_NewFriend_Invite UnitScript = add_obj.GetComponent<Unit_NewFriend_Invite>();
        UnitScript.Init(rFriend);

        m_FriendCards.Add(UnitScript);
    }

    private void Clear()
    {
        foreach (Unit_NewFriend_Invite card in m_FriendCards)
        {
            DestroyImmediate(card.gameObject);
        }

        m_FriendCards.Clear();

        // Clear also drops the pending invite target. A result that arrives after a rebuild then
        // skips the name message and CheckLock, but the invite day is still stored under
        // m_strInviteTargetUID.
        m_CardInviteMessageCardTarget = null;
    }

    void RefreshFaceImage()
    {
        foreach (Unit_NewFriend_Invite card in m_FriendCards)
        {
            card.CheckFaceImage(m_FriendPanel);
            // Besides checking face images, each card also refreshes its own panel.
            card.RefreshPanel();
        }
    }

    void MissionCheck()
    {
        // Reset on every check, so MissionID stays null unless the goal below is complete.
        MissionID = null;

        CClientGoal rTargetGoal = null;
        UIHelper.ClearLabel(Text_MissionGoal);
        CClientMission rTargetMission = null;

        if (UIHelper.LookupFriendInviteMissionGoal(ref rTargetMission, ref rTargetGoal))
        {
            NGUITools.SetActive(Text_MissionGoal.gameObject, true);
            NGUITools.SetActive(Text_Description.gameObject, false);


            // The goal count text is wrapped in an NGUI color tag and then inserted into a
            // localized string. If the count text is empty, the label keeps the cleared text.
            string temp = UITableHelper.instance.GetGoalCountText(rTargetGoal.GoalIndex, rTargetGoal.Step, false);
            if (false == string.IsNullOrEmpty(temp))
            {
                temp = string.Format("[FF8000]({0})[-]", temp);
                Text_MissionGoal.text = UIHelper.STR(400060009, temp);
            }

            if (rTargetGoal.IsComplete)
            {
                NGUITools.SetActive(objMissionComplete, true);
                MissionID = rTargetMission.Self;
            }
            else
            {
                NGUITools.SetActive(objMissionComplete, false);
            }

            // Reward display follows the found mission; when no mission is found, the else branch
            // hides it and shows the description text instead.
            NGUITools.SetActive(missionRewardMgr.gameObject, true);
            missionRewardMgr.SetMission(rTargetMission.MissionIndex);
        }
        else
        {
            NGUITools.SetActive(Text_MissionGoal.gameObject, false);
            NGUITools.SetActive(Text_Description.gameObject, true);
            NGUITools.SetActive(objMissionComplete, false);
            Text_Description.text = UIHelper.STR(400060012);
            NGUITools.SetActive(missionRewardMgr.gameObject, false);
        }
    }

    /// <summary>
    /// Closes this view first, then opens the mission popup with MissionID.
    /// </summary>
    void OnClick_MissionComplete()
    {
        Close();
        UIOpenHelper.OpenPopup_FreindInviteMission(MissionID);
    }

    void OnSubmit()
    {
        UIInput input = UIInput.current;
        CardSort(input.text);
    }

    void CardSort(string sortText)
    {
        bool bNoneText = string.IsNullOrEmpty(sortText);

        foreach (Unit_NewFriend_Invite card in m_FriendCards)
        {
            if (bNoneText || card.TextName.text.IndexOf(sortText) != -1)
            {
                NGUITools.SetActive(card.gameObject, true);
                // Cards that match the search are also refreshed; hidden cards are not.
                card.Refresh();
            }
            else
            {
                NGUITools.SetActive(card.gameObject, false);
            }
        }

        Table_Friend.repositionNow = true;
    }

    void OnTableReposition()
    {
        // Slider sizing is skipped while a batch is loading, but face images are refreshed on
        // every reposition.
        if (false == IsWorking)
        {
            if (Aligne.None == this.Table_Friend.aligneWhenSmall)
            {
                sliderMgr.SetSize(false);
            }
            else
            {
                sliderMgr.SetSize();
            }
        }
        
        RefreshFaceImage();
    }

    void OnFinishTableDrag()
    {
        RefreshFaceImage();
    }

    void OnEnd_SpringPosition(SpringPosition sp)
    {
        UnityEngine.Debug.Log("OnEnd_SpringPosition() offset : " + sp.Offset);

        // A negative y offset loads the next page and switches both alignments to None.
        if (0 > sp.Offset.y)
        {
            Table_Friend.aligne = Aligne.None;
            Table_Friend.aligneWhenSmall = Aligne.None;
            CreateIcon();
        }
    }

    void OnClcik_AddFacebookFriend()
    {
        // The Facebook friend list is requested at most once, using the UISavedValue flag. Results
        // go to Mgr_CallBack.Callback_FacebookFriend. In the editor, when no request is sent, that
        // callback is called directly with null.
        if (null != DRATADEXHub2Script.This && false == UISavedValue.IsSended_FacebookFriendList)
        {
            DRATADEXHub2Script.This.OnFacebookFriendsList = new DRATADEXHub2Script.FB_Request_AllFriends_CallBack_Delegate(Mgr_CallBack.This.Callback_FacebookFriend);
            DRATADEXHub2Script.This.FB_Request_AllFriends();
            UISavedValue.IsSended_FacebookFriendList = true;
        }
        else if(Application.isEditor)
        {
            Mgr_CallBack.This.Callback_FacebookFriend(null);
        }
    }

    void OnClick_Invite(GameObject go)
    {
        Unit_NewFriend_Invite cardInvite = go.GetComponent<Unit_NewFriend_Invite>();
        // A locked card shows a message built from NextDay, and no invite is offered.
        if (cardInvite.IsLock)
        {
            Mgr_SystemMessage.SM(UIHelper.STR(414000008, cardInvite.NextDay));
            return;
        }

        // The OK/Cancel box is given this object, the method name SendInviteMessageToFriend and
        // the card as its argument.
        MessageBoxMgr.MB_OkCancel(UIHelper.STR(414000009, UIHelper.NickName(cardInvite.NickName)), this.gameObject, "SendInviteMessageToFriend", cardInvite);
    }

    void SendInviteMessageToFriend(Unit_NewFriend_Invite card)
    {
        CDebugRule.Log(LOG_TYPE.WARNING, "SendInviteMessageToFriend()");
        if (null != DRATADEXHub2Script.This)
        {
            string strKaKaoMessage = UIHelper.STR(414000017);
            CDebugRule.Log(LOG_TYPE.WARNING, string.Format("USerID : {0}, NickName : {1}, KaKaoMessage : {2}", card.UID, card.NickName, strKaKaoMessage));
            string [] arrString = new string[]
            {
                card.UID
            };

            // Facebook cards go through the Facebook app invitation, and other cards through
            // Request_AppInvitaion. The loading image appears only when the request call returns
            // true, and OnRequestFriendInvite hides it again.
            if (card.IsFacebook)
            {
                if (DRATADEXHub2Script.This.FB_Request_AppInvitaion(arrString, strKaKaoMessage))
                {
                    NGUI_Main.Instance.ShowLoadingImage_Simple();
                }
            }
            else
            {
                if (DRATADEXHub2Script.This.Request_AppInvitaion(arrString, strKaKaoMessage, false))
                {
                    NGUI_Main.Instance.ShowLoadingImage_Simple();
                }
            }

            // The target card and UID are stored even when the request call returned false.
            m_CardInviteMessageCardTarget = card;
            m_strInviteTargetUID = card.UID;
        }
    }
    /// <summary>
    /// Format for the per-user option key: UID "123" becomes "123_InviteTime", and the stored value
    /// is the current day count.
    /// </summary>
    public static string FriendInviteTimeKey = "{0}_InviteTime";
    public static int NextCanMessageDay = 2;

    Unit_NewFriend_Invite m_CardInviteMessageCardTarget;
    string m_strInviteTargetUID;


    void OnRequestFriendInvite(bool bSuccess)
    {
        NGUI_Main.Instance.HideLoadingImage_Simple();

        if (bSuccess)
        {
            Unit_NewFriend_Invite card = m_CardInviteMessageCardTarget;

            // The day of a successful invite is saved as an account option under the target's key.
            string strKey = string.Format(FriendInviteTimeKey, m_strInviteTargetUID);
            int nCurrentDay = UIHelper.GetCurrentTime_Days();
            CClientOption.Instance.SetAccountOption(CClientOption.Instance.User, strKey, nCurrentDay);

            if (null != card)
            {
                Mgr_SystemMessage.SM(414000013, UIHelper.NickName(card.NickName));
            }

            CClientLand rLand = CClientSimulationComponent.Instance.Land;
            // A false return from PerformFriendInvite is logged as an error; the rest of the
            // success path still runs.
            if (false == rLand.MissionInventory.PerformFriendInvite())
            {
                CDebugRule.Error();
            }

            if (null != card)
            {
                // Lets the card recheck its lock after the new invite day has been stored.
                card.CheckLock();
            }
        }
    }
}
