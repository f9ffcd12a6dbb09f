/*
 * Dlg_FriendTown is the dialog shown while a land is loaded. It shows the land owner's name, land
 * level and face, and asks for confirmation before sending a land-return request. It switches the
 * phone or pad main bar and the ad display on a hide flag set through CloseMainMenuBar and
 * OpenMainMenuBar. View_Friend_KaKao_Help rebuilds a grid with one card per avatar-type friend of
 * the home land, over several frames in a coroutine, and routes card clicks to dungeon invitations
 * or a card's message action.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using ION.Rule;
using ION.Share;
using ION.Simulation;
using UnityEngine;

public class Dlg_FriendTown : MyUIUnit_DLG, IMainDlg
{
    public UILabel TextName;
    public UILabel TextLv;

    public UISprite FaceSprite;
    public Mgr_AD ADGalrarexMgr;
   
    /// <summary>
    /// Set in Start and cleared in OnDestroy, so it is null before this dialog starts or after it
    /// is destroyed.
    /// </summary>
    public static Dlg_FriendTown This = null;

    /// <summary>
    /// True once a land-return request was sent; reset on each Show, it stops OnClick_Return from
    /// asking again.
    /// </summary>
    bool m_bSend = false;

    public GameObject TownMainBarObject_iPhone;
    public GameObject TownMainBarObject_iPad;

    /// <summary>
    /// Kept across Show calls; while true, Show leaves both bars and the ad display off.
    /// </summary>
    bool m_bHideMainMenuBar = false;

    protected override void Start()
    {
        base.Start();
        This = this;
    }

    void OnDestroy()
    {
        This = null;
    }

    public override void Show()
    {
        base.Show();

        Clear();
        SetFriendData();
        m_bSend = false;

        SetMainBar();

        ShowMopub( ! m_bHideMainMenuBar );
    }

    public override void Hide()
    {
        base.Hide();
        ShowMopub(false);
    }

	public override void Refresh()
	{
		base.Refresh();
		SetFriendData();
	}

    void Clear()
    {
        UIHelper.ClearLabel ( TextName );
        UIHelper.ClearLabel ( TextLv , false );
    }

    /// <summary>
    /// Returns true without touching the UI in test mode, and false if the land has no update. The
    /// face comes from the owner friend's atlas when that friend is an avatar type, otherwise from
    /// the stored image URL when it is non-empty; with neither, the sprite keeps its previous
    /// atlas.
    /// </summary>
    bool SetFriendData()
    {
        if (NGUI_Main.IsTest == true)
        {
            return true;
        }

        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        if (rLand.IsUpdate)
        {
            TextName.text = UIHelper.GetLandOwnerName();
            TextLv.text = rLand.Level.ToString();

            CClientFriend rFriend = NGUI_PageController_AnotherTown.OwnerFriend;

            if (rFriend != null &&
                rFriend.SortType == FRIEND_SORT_TYPE.FST_AVATAR)
            {
                FaceSprite.atlas = UIHelper.GetFriendFaceAtlas(rFriend.User.ToString(), true);
                CFaceAtlasMgr.instance.RequestNewImage();
                NGUI_Main.Instance.RequestNationFlagNewImage();
            }
            else if (!string.IsNullOrEmpty(NGUI_PageController_AnotherTown.imageURL))
            {
                FaceSprite.atlas = CFaceAtlasMgr.instance.GetImageByURL(NGUI_PageController_AnotherTown.imageURL);
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    void OnClick_Return()
    {
        if (m_bSend == true)
        {
            return;
        }

        // On OK the message box calls DoSendLandReturn on this object by name, so that method's
        // name must stay as it is.
        MessageBoxMgr.MB_OkCancel(UIHelper.STR(410040006), gameObject, "DoSendLandReturn");
    }


    void DoSendLandReturn()
    {
        NGUI_Main.Instance.ShowLoadingImage(true);

        if (false == CClientSimulationComponent.Instance.SendLandReturn())
        {
            NGUI_Main.Instance.ShowLoadingImage(false);
            return;
        }

        m_bSend = true;
    }

    public void CloseMainMenuBar()
    {
        m_bHideMainMenuBar = true;

        // The flag is always stored; the bars and ads change now only if the dialog is visible,
        // otherwise on the next Show.
        if (IsShow)
        {
            SetMainBar();
            ShowMopub(false);
        }
    }

    public void OpenMainMenuBar()
    {
        m_bHideMainMenuBar = false;

        if (IsShow)
        {
            SetMainBar();
            ShowMopub(true);
        }
    }
    void OnClick_Hero()
    {
		DlgMgr.instance.OpenUnit(UI_UNIT_ID.Dlg_HeroSelect, null);
    }

    void OnClick_OpenPost()
    {
        if (NGUI_PageController_AnotherTown.IsNpcTown == true)
        {
            MessageBoxMgr.MB_Error(410010020);
            return;
        }

        UIOpenHelper.OpenNoteDlg();
    }

    void OnClick_Friend()
    {
    }

    void ShowMopub(bool bShow)
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "ShowMopub() : " + bShow);

        // This ad object is switched off whatever bShow is; only the game-wide ad call receives
        // bShow.
        NGUITools.SetActive(ADGalrarexMgr.gameObject, false);

        if (GameMain.This != null)
        {
            GameMain.This.MoPubShow(bShow);
        }
    }

    void SetMainBar()
    {
        // Hiding turns off both the phone bar and the pad bar.
        if (m_bHideMainMenuBar == true)
        {
            NGUITools.SetActive(TownMainBarObject_iPad, false);
            NGUITools.SetActive(TownMainBarObject_iPhone, false);
            NGUITools.SetActive(ADGalrarexMgr.gameObject, false);
        }
        else
        {
            // Exactly one bar is active: the pad bar on a pad, the phone bar otherwise.
            NGUITools.SetActive(TownMainBarObject_iPad, NGUI_Main.IsPad);
            NGUITools.SetActive(TownMainBarObject_iPhone, !NGUI_Main.IsPad);
        }
    }
}


#region KaKao

public class View_Friend_KaKao_Help : MyUIUnit_MultiViewBase
{
    public GameObject prefabListItem;
    public UIGrid gridList;
    public UIDragObject SampleDragObject;
    public UILabel Text_Wait;

    /// <summary>
    /// Found in Start from the grid's parents, so RefreshPanel needs Start to have run.
    /// </summary>
    private UIPanel m_FriendPanel = null;

    private ArrayList m_ListItem = new ArrayList();

    /// <summary>
    /// Cleared at the start of each rebuild and checked in OnClick_Friend by friend UID.
    /// </summary>
    private CExistCheckList m_SendedHelp = new CExistCheckList();        // 추천

    protected CClientSimulationComponent SimulationComponent
    {
        get { return CClientSimulationComponent.Instance; }
    }

    protected override void Start()
    {
        base.Start();

        m_FriendPanel = NGUITools.FindInParents<UIPanel>(gridList.gameObject);
    }

    void OnDisable()
    {
        // Deactivation stops the rebuild's coroutine, so it no longer counts as running.
        IsWorking = false;
    }

    public override void Init()
    {
        base.Init();

        gridList.sorted = true;

        Text_Wait.text = UIHelper.STR(410020009);

        Refresh();
    }

    public override void Refresh_JustData()
    {
        base.Refresh_JustData();
        Refresh();

    }

    public override void RefreshPanel()
    {
        base.RefreshPanel();
        m_FriendPanel.refreshNow = true;
    }

    public override void Refresh()
    {
        if (NGUI_Main.IsTest == true)
        {
            return;
        }

        // A refresh asked for while a rebuild is running is dropped, not queued.
        if (!IsWorking)
        {
            StartCoroutine(Coroutine_Refresh());
        }
    }

    /// <summary>
    /// Clears the old cards and keeps only avatar-type friends of the home land. It sorts them with
    /// the level comparer and adds one card per frame, asking the grid to reposition after each.
    /// Names and face and flag images are refreshed once all cards exist.
    /// </summary>
    IEnumerator Coroutine_Refresh()
    {
        IsWorking = true;

        m_SendedHelp.Clear();

        Clear();

        CClientLand rLand = SimulationComponent.Home;

        int nCount = 0;

        ArrayList listFriend = new ArrayList();

        foreach (CClientFriend rFriend in rLand.FriendInventory.IterateContent())
        {
            if (rFriend.SortType == FRIEND_SORT_TYPE.FST_AVATAR)
            {
                listFriend.Add(rFriend);
            }
        }

        listFriend.Sort(new UIHelper.FriendLevelComparer());

        foreach (CClientFriend rFriend in listFriend)
        {
            // nCount++ numbers the cards 0, 1, 2 in sorted order; each card puts this number in
            // its object name.
            AddCard(rFriend, nCount++);

            gridList.repositionNow = true;
            yield return null;
        }

        RefreshName();

        CFaceAtlasMgr.instance.RequestNewImage();
        NGUI_Main.Instance.RequestNationFlagNewImage();

        IsWorking = false;
    }

    FriendCard_KaKao_Help AddCard_impl(int nCount)
    {
        GameObject rLandCollectionObj = NGUITools.AddChild(gridList.gameObject, prefabListItem);

        Vector3 vLoc = rLandCollectionObj.transform.localPosition;
        // Starts the card 10000 units to the left, far outside the view, until the grid's
        // reposition places it.
        vLoc.x -= 10000f;
        rLandCollectionObj.transform.localPosition = vLoc;

        FriendCard_KaKao_Help rFriendCard = rLandCollectionObj.GetComponent<FriendCard_KaKao_Help>();
        rFriendCard.SetCount(nCount);

        UIButtonMessage uiButton = rLandCollectionObj.GetComponent<UIButtonMessage>();

        if (uiButton != null)
        {
            uiButton.target = gameObject;
        }

        UIDragObject dragObj = rLandCollectionObj.AddComponent<UIDragObject>();
        dragObj.Copy(SampleDragObject);

        m_ListItem.Add(rLandCollectionObj);

        return rFriendCard;
    }

    void AddCard(CClientFriend rFriend, int nCount)
    {
        FriendCard_KaKao_Help rFriendCard = AddCard_impl(nCount);

        rFriendCard.Init(rFriend);
    }

    void Clear()
    {
        foreach ( GameObject obj in m_ListItem )
        {
            GameObject.DestroyImmediate(obj);
        }

        m_ListItem.Clear();

        UIHelper.ClearLabel(Text_Wait);
    }

    /// <summary>
    /// Checks run in order: a boss stage blocks everything, a card whose friend is no longer found
    /// logs an error, and a friend already in the sent set gets a notice. A friend staying in an
    /// area is invited to a dungeon unless that area already exists here. Any other friend gets the
    /// card's message action only when its button allows it.
    /// </summary>
    void OnClick_Friend ( GameObject go )
    {
        if ( UIHelper.IsBossStage () )
        {
            Mgr_SystemMessage.SM ( 410010034 );
            return;
        }
		
		FriendCard_KaKao_Help rCard = go.GetComponent<FriendCard_KaKao_Help>();
		
        CClientFriend rFriend = null;
        if ( !rCard.LookupFriend ( ref rFriend ) )
        {
            CDebugRule.Error ();
            return;
        }

        if ( m_SendedHelp.IsExist( UIHelper.GetUID( rFriend ) ) )
        {
            Mgr_SystemMessage.SM ( 410020028 );             // 우정치 선물을 이미 하였습니다.
            return;
        }

        CClientAvatar rAvatar = SimulationComponent.Hero;
        CDebugRule.Assert ( "", ( rAvatar != null ) );

        if ( rFriend.IsStayArea )
        {
            if ( SimulationComponent.AreaManager.IsExistArea ( rFriend.AreaIdentity ) )
            {
                Mgr_SystemMessage.SM ( 410020025 );         // 던젼은 한번에 한명씩만 들어갈 수 있습니다.
            }
            else
            {
                UIOpenHelper.OpenPopup_DungeonInviteMessage ( true, rFriend.Self );
            }
        }
        else
        {
			if(rCard.IsCanSendKakaoMessage)
            rCard.OnClick_Message ( );
        }
    }

    void RefreshName()
    {
        foreach ( GameObject go in m_ListItem )
        {
            // Each card reloads its friend and re-runs Init, so the whole card is rebuilt, not
            // only the name.
            FriendCard_KaKao_Help rFriendCard = go.GetComponent<FriendCard_KaKao_Help>();
            rFriendCard.RefreshName();
        }

        gridList.repositionNow = true;
    }
}

#endregion
