/*
 * Builds a ranking list of the player's own hero followed by friends, and turns each entry into a
 * card on a grid a few at a time. Init only sets a flag; Update starts the first build once the
 * parent view stops moving. Update also runs the refreshes requested by OnAddedFriend and
 * Refresh_JustData after a five-frame countdown. A coroutine creates the cards in batches, and a
 * spring end with a negative vertical offset loads more. Once every row has a card, profile
 * requests are sent for hub friends that are not yet known.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class View_New_Friend_Rank : MyUIUnit_MultiViewBase
{
    /// <summary>
    /// One row of the list: whether it is the player's hero, a friend or an NPC, the object it was
    /// built from, and the level and CP that are shown and compared.
    /// </summary>
    public class FriendInfo
    {
        public enum HeroType
        {
            Hero,
            Friend,
            NPC
        }

        public HeroType eHeroType;

        public ION.Simulation.CSimulationObject rAvatar;

        public int uLevel;
        public int uCp;
    }

    public GameObject prefabRankUnit;
    public UIGrid Grid_Friend;
    public UIDragObject DragObjectScriptSample;
    public SliderMgr_Grid sliderMgr;

    private ArrayList m_FriendCards = new ArrayList();
    private UIPanel m_FriendPanel;
    private View_PrefabBase m_parentView;

    protected ION.Simulation.CClientSimulationComponent SimulationComponent { get { return ION.Simulation.CClientSimulationComponent.Instance; } }
    // Use this for initialization
    protected override void Start()
    {
        if (IsStarted)
            return;
        base.Start();

        ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, "View_New_Friend_Rank::Start()");
        // The grid stays hidden until DelayInit, so no cards are visible while the parent view is
        // still moving.
        NGUITools.SetActive(Grid_Friend.gameObject, false);
        Clear();
        m_parentView = transform.parent.gameObject.GetComponent<View_PrefabBase>();
        m_FriendPanel = NGUITools.FindInParents<UIPanel>(Grid_Friend.gameObject);
        ION.Rule.CDebugRule.Assert("View_New_Friend_Rank::Start() m_FriendPanel is Null ", m_FriendPanel != null);
        m_bSendFriendTown = false;
    }

    bool m_bDelayInit;
    public override void Init()
    {
        base.Init();

        ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, "View_New_Friend_Rank::Init()");
        // The build is deferred: Update runs DelayInit only once the parent view's IsMovingNow is
        // false.
        m_bDelayInit = true;
    }
    public override void RefreshPanel()
    {
        base.RefreshPanel();

        m_FriendPanel.refreshNow = true;
    }

    bool m_bSendFriendTown = false;
    int m_currentLoadingCount = 0;
    int m_ForceLoadingMax = 0;
    int m_nAddedFriend = 0;

    protected override void Update()
    {
        base.Update();

        if (m_bDelayInit == true && m_parentView.IsMovingNow == false)
        {
            DelayInit();
            m_bDelayInit = false;
        }

        // OnAddedFriend sets this to five, so CreateIcon runs on the fifth Update after the last
        // call; calling it again restarts the count.
        if (m_nAddedFriend>0)
        {
            m_nAddedFriend--;
            if (m_nAddedFriend <= 0)
            {
                CreateIcon();
            }
        }

        // Refresh_JustData uses the same countdown, so several refresh requests in quick
        // succession collapse into one card refresh.
        if (m_nRefreshJustData > 0)
        {
            m_nRefreshJustData--;
            if (m_nRefreshJustData <= 0)
            {
                Refresh_JustData_impl();
            }
        }
    }

    private void DelayInit()
    {
        NGUITools.SetActive(Grid_Friend.gameObject, true);
        Clear();
        CreateIcon();
    }

    Coroutine m_createListCoroutine;
    void CreateIcon()
    {
        // Init_FriendList appends only friends that are not listed yet, and the coroutine
        // continues from m_currentLoadingCount, so calling this again adds just the new rows.
        Init_FriendList();

        // If a build is already running, the list is extended but no second coroutine is started.
        if (IsWorking == false)
            m_createListCoroutine = StartCoroutine(Coroutine_CreateList());
    }

    public void OnAddedFriend()
    {
        m_nAddedFriend = 5;
    }

    public override void Refresh()
    {
        base.Refresh();

        Refresh_JustData();
    }

    public void ResetUnitAll()
    {
        ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, "ResetUnitAll()");

        if (IsWorking && m_createListCoroutine != null)
        {
            StopCoroutine(m_createListCoroutine);
            m_createListCoroutine = null;
            IsWorking = false;
            NGUI_Main.Instance.HideLoadingImage_Simple();
        }

        int nCurrentLoadingCount = m_currentLoadingCount;

        Clear();


        m_ForceLoadingMax = System.Math.Min(nCurrentLoadingCount + 1, m_arrayLankUnit.Count);

        CreateIcon();
        SendRequestFriendInfo();
    }

    IEnumerator Coroutine_CreateList()
    {
        NGUI_Main.Instance.ShowLoadingImage_Simple();

        IsWorking = true;

        // A forced maximum takes priority. Otherwise the first build shows the admitted-friend
        // count plus two rows, and each later build adds twenty, always capped at the list size.
        // For example, with 5 admitted friends and 40 rows, the first build stops at 7 and the
        // next at 27.
        int max = m_ForceLoadingMax;
        if( max == 0 )
        {
            if (m_currentLoadingCount == 0)
            {
                max = System.Math.Min(UIHelper.GetAdmitFriendCount() + 2, m_arrayLankUnit.Count);
            }
            else
            {
                max = System.Math.Min(m_currentLoadingCount + 20, m_arrayLankUnit.Count);
            }
        }

        int nCount=1;
        for (int i = m_currentLoadingCount; i < max; i++)
        {
            FriendInfo frd = m_arrayLankUnit[i];
            AddFriend(frd, i);

            // Every fourth card the grid is repositioned and the coroutine yields a frame, which
            // spreads the instantiation over several frames. nCount starts at 1, so the first
            // yield comes after the fourth card.
            if( nCount % 4 == 0 )
            {
                Grid_Friend.repositionNow = true;
                yield return null;
            }

            nCount++;
            m_currentLoadingCount++;
        }

        IsWorking = false;

        if (Grid_Friend.transform.childCount > 0)
        {
            Grid_Friend.repositionNow = true;
            CFaceAtlasMgr.instance.RequestNewImage();
            NGUI_Main.Instance.RequestNationFlagNewImage();
            // Profile requests go out only once every row of the list has a card.
            if (m_currentLoadingCount >= m_arrayLankUnit.Count)
                SendRequestFriendInfo();
        }

        NGUI_Main.Instance.HideLoadingImage_Simple();
    }

    private void AddFriend(FriendInfo friendInfo, int nRank)
    {
        GameObject goChild = NGUITools.AddChild_FarAway(Grid_Friend.gameObject, prefabRankUnit);

        // Cards are named by their zero-padded rank, so rank 7 gives 0007, while every NPC card is
        // named 9999.
        goChild.name = string.Format("{0:D4}", friendInfo.eHeroType != FriendInfo.HeroType.NPC ? nRank : 9999);

        UIDragObject dragObject = goChild.AddComponent<UIDragObject>();
        dragObject.Copy(DragObjectScriptSample);

        UIButtonMessage buttonMessage = goChild.GetComponent<UIButtonMessage>();
        buttonMessage.target = this.gameObject;

        Unit_NewFriend_Rank card = goChild.GetComponent<Unit_NewFriend_Rank>();
        card.SetFriend(friendInfo, nRank);

        m_FriendCards.Add(card);
    }


    private void Clear()
    {
        foreach (Unit_NewFriend_Rank card in m_FriendCards)
        {
            GameObject.DestroyImmediate(card.gameObject);
        }

        m_FriendCards.Clear();

        // Clear also empties the data list and resets the loading position, so the next
        // Init_FriendList starts again with the hero row.
        m_arrayLankUnit.Clear();
        m_currentLoadingCount = 0;
    }

    List<FriendInfo> m_arrayLankUnit = new List<FriendInfo>();
    private void Init_FriendList()
    {
        if (NGUI_Main.IsTest)
            return;

        ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, "View_New_Friend_Rank::Init_FriendList()");

        var land = SimulationComponent.Land;


        // The player's own hero is added only to an empty list, which makes it the first row; its
        // CP is zero when the land has no Cp.
        if (m_arrayLankUnit.Count == 0)
        {
            var newFriend = new FriendInfo();
            var avatar = SimulationComponent.Hero;

            newFriend.eHeroType = FriendInfo.HeroType.Hero;
            newFriend.rAvatar = avatar;
            newFriend.uCp = (land.Cp != null ? land.Cp.Current : 0);
            newFriend.uLevel = land.Level;

            m_arrayLankUnit.Add(newFriend);
        }

        // Two passes put admitted friends ahead of all others. Each pass skips friends already in
        // the list, so repeated calls only append newcomers.
        foreach (ION.Simulation.CClientFriend rFriend in land.FriendInventory.IterateContent())
        {
            if (rFriend.StateType == ION.Rule.FRIEND_STATE_TYPE.FS_ADMIT)
            {
                if (m_arrayLankUnit.Find((frdInfo) => frdInfo.rAvatar == rFriend) != null)
                    continue;

                AddFriendToArray(rFriend);
            }
        }

        foreach (ION.Simulation.CClientFriend rFriend in land.FriendInventory.IterateContent())
        {
            if (rFriend.StateType != ION.Rule.FRIEND_STATE_TYPE.FS_ADMIT)
            {
                if (m_arrayLankUnit.Find((frdInfo) => frdInfo.rAvatar == rFriend) != null)
                    continue;

                AddFriendToArray(rFriend);
            }
        }
    }

    private void AddFriendToArray(ION.Simulation.CClientFriend rFriend)
    {
        FriendInfo friendInfo = new FriendInfo();
        // Friends of the NPC sort type become NPC rows; all others become Friend rows.
        friendInfo.eHeroType = (rFriend.SortType == ION.Rule.FRIEND_SORT_TYPE.FST_NPC ? FriendInfo.HeroType.NPC : FriendInfo.HeroType.Friend);
        friendInfo.rAvatar = rFriend;
        friendInfo.uCp = rFriend.Cp;
        friendInfo.uLevel = rFriend.Level;

        m_arrayLankUnit.Add(friendInfo);
    }

    private void OnGridReposition()
    {
        // Skipped while the coroutine is still adding cards, since it repositions the grid every
        // fourth card.
        if (IsWorking == false)
        {
            if (Grid_Friend.aligne == Aligne.None)
                sliderMgr.SetSize(false);
            else
                sliderMgr.SetSize();
        }
    }

    void OnClick_Friend(GameObject go)
    {
        if (m_bSendFriendTown)
            return;

        ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, "OnClick_Friend()");

        Unit_NewFriend_Rank rank = go.GetComponent<Unit_NewFriend_Rank>();
        ION.Simulation.CClientFriend rFriend = null;

        if (rank.LookupFriend(ref rFriend) == true)
        {
            ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, string.Format("Friend : {0}, visitPercent : {1}, visitTime : {2}", rFriend.Nickname, rFriend.VisitPercent, rFriend.VisitTime));

            // The prompt text depends on the friend: an NPC, a friend not yet visitable (with the
            // remaining wait time), or a visitable friend. The message box is given
            // VisitFriend_MBCB and the friend as callback data.
            string strQuery;
            if (rFriend.SortType == ION.Rule.FRIEND_SORT_TYPE.FST_NPC)
            {
                strQuery = UIHelper.STR(410020021, UIHelper.NickName(rFriend) );
            }
            else if (!rFriend.IsVisitable)
            {
                // The remaining wait is VisitTime minus the current local time; a visit time 90
                // minutes ahead gives a span of 1:30.
                System.TimeSpan ts = rFriend.VisitTime - System.DateTime.Now;
                strQuery = UIHelper.STR(410020020, UIHelper.NickName(rFriend), UIHelper.GetTimeString(ts, false) );
            }
            else
            {
                strQuery = UIHelper.STR(410020019, UIHelper.NickName(rFriend) );
            }
                
            MessageBoxMgr.MB_OkCancel(strQuery, gameObject, "VisitFriend_MBCB", rFriend);
        }
    }

    void VisitFriend_MBCB(ION.Simulation.CClientFriend rFriend)
    {
        if (rFriend != null)
        {
            // When the visit request cannot be sent, the town flag, the dialog close and the
            // loading image are all skipped.
            if (SimulationComponent.SendFriendVisit(rFriend.Self, rFriend.SortType) == false)
            {
                ION.Rule.CDebugRule.Error();
                return;
            }

            if (rFriend.SortType == ION.Rule.FRIEND_SORT_TYPE.FST_NPC)
            {
                NGUI_PageController_AnotherTown.IsNpcTown = true;
            }
            else
            {
                NGUI_PageController_AnotherTown.IsNpcTown = false;
            }

            FindDlgThenClose();
            NGUI_Main.Instance.ShowLoadingImage(true);
        }
    }

    int m_nRefreshJustData = 0;

    public override void Refresh_JustData()
    {
        // Restarts the five-frame countdown that Update waits through before refreshing the cards'
        // data.
        m_nRefreshJustData = 5;
    }

    private void Refresh_JustData_impl()
    {
        bool IsValidCard = false;
        ION.Simulation.CClientLand land = ION.Simulation.CClientSimulationComponent.Instance.Home;

        // Stops at the first card whose IsValid returns false and rebuilds the whole list through
        // ResetUnitAll; the cards before it have already been refreshed.
        foreach (Unit_NewFriend_Rank card in m_FriendCards)
        {
            if (card.IsValid() == false)
            {
                IsValidCard = true;
                break;
            }

            card.RefreshCard();
        }

        if (IsValidCard)
        {
            ResetUnitAll();
        }
    }

    private void OnEnd_SpringPosition(SpringPosition sp)
    {
        Debug.Log("OnEnd_SpringPosition() offset : " + sp.Offset);
        // A negative vertical offset at the end of a spring move switches the grid alignment to
        // None and loads the next batch of cards.
        if (sp.Offset.y < 0.0f)
        {
            Grid_Friend.aligne = Aligne.None;
            CreateIcon();
        }
    }

    private void SendRequestFriendInfo()
    {
        if (null == DRATADEXHub2Script.This)
            return;

        ION.Simulation.CClientLand land = ION.Simulation.CClientSimulationComponent.Instance.Home;
        int count = 0;

        // Sends at most ten profile requests per call, only for hub game friends that were not
        // requested before, are not in the leave list and are not already friends. Each uid is
        // recorded as requested even when sending fails, so later calls skip it.
        foreach (DRATADEXHub2Script.cFriend pHubFriend in DRATADEXHub2Script.This.Friends)
        {
            if (count >= 10)
                break;
            if (!pHubFriend.m_IsGameFriend)
                continue;

            string hubUid = pHubFriend.m_strUID;

            if (UISavedValue.SavedList_SendedFriendProfile.IsExist(hubUid))
                continue;

            if (UISavedValue.SavedList_FriendLeave.IsExist(hubUid))
                continue;

            if (UIHelper.IsExistFriend(hubUid))
                continue;

            ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, "SendRequestFriendInfo() : " + hubUid);

            if (!ION.Simulation.CClientSimulationComponent.Instance.SendFriendProfile(hubUid))
            {
                ION.Rule.CDebugRule.Error();
            }

            UISavedValue.SavedList_SendedFriendProfile.Add(hubUid);
            count++;
        }
    }

    /// <summary>
    /// Orders NPC rows after everyone else, then higher CP first, then higher level first. For
    /// example, with two friends at CP 500 and levels 12 and 9, the result is 9 - 12 = -3, so the
    /// level-12 friend comes first.
    /// </summary>
    public class CpLevel_Comparer : IComparer
	{
		int IComparer.Compare( object l, object r)
		{
            FriendInfo FrdInfoL = l as FriendInfo;
            FriendInfo FrdInfoR = r as FriendInfo;

            if (FrdInfoL.eHeroType == FriendInfo.HeroType.NPC)
                return 1;

            if (FrdInfoR.eHeroType == FriendInfo.HeroType.NPC)
                return -1;


            if (FrdInfoL.uCp > FrdInfoR.uCp)
                return -1;

            if (FrdInfoL.uCp < FrdInfoR.uCp)
                return 1;

            return (FrdInfoR.uLevel - FrdInfoL.uLevel);
		}
	}
}
