/*
 * Runs the town's main menu bar: it switches between a big and a small panel, shows new marks on
 * the friend and post buttons, sets which optional buttons are visible, and opens the dialog
 * behind each button. Start registers the static instance, opens the small panel and reads the
 * event URL once from the notice data. Show reopens whichever panel was last chosen and then
 * refreshes. Refresh derives the marks from the land's friend and note inventories and the button
 * visibility from URLs, mission goals and the option table, then asks the icon grid to lay out
 * again.
 */
using UnityEngine;
using ION.Simulation;

public class View_TownMenuBar : MyUIUnitBase
{
	/// <summary>
	/// Set in Start and not cleared here, so instance stays null until a bar has started.
	/// </summary>
	private static View_TownMenuBar s_instance = null;

	public GameObject PanelBig = null;
	public GameObject PanelSmall = null;
	/// <summary>
	/// Remembers the last chosen panel so Show can restore it.
	/// </summary>
	private bool m_bBig = false; // false = Small

	public Unit_TownMenuButton FriendButton;
	public Unit_TownMenuButton PostButton;

	public GameObject BtnEventWebview;
	public GameObject BtnNoticeWebview;
	public GameObject BtnFriendInvite;
	public TweenScale BtnFriendInvite_Ani;
	public GameObject BtnArena;
	public GameObject BtnHub;

	public UIGrid gridIconButton;
	public UIGrid gridMenuButton_Big;
	public UIGrid gridMenuButton_Small;

	private string m_eventURL = null;
	private bool m_bShowEventButton = false;

	// singleton
	public static View_TownMenuBar instance
	{
		get { return s_instance; }
	}

	protected CClientSimulationComponent SimulationComponent
	{
		get { return CClientSimulationComponent.Instance; }
	}

	protected ION.CClientOption ClientOption
	{
		get { return ION.CClientOption.Instance; }
	}

	public bool IsBigMenu
	{
		get { return m_bBig; }
	}

	protected override void Start()
	{
		base.Start();

		s_instance = this;

		OpenSmall_impl();

		SetEventWebURL();
	}

	public override void Show()
	{
		base.Show();
		if (m_bBig)
			OpenBig_impl();
		else
			OpenSmall_impl();

		Refresh();
	}

	public override void Refresh()
	{
		base.Refresh();

		SetVisibleNewMark_Friend();
		SetVisibleNewMark_Post();

        SetVisible_BtnEventWebview();
        SetVisible_BtnNoticeWebview();
        SetVisible_BtnFriendInvite();
		SetVisible_BtnArena();
		SetVisible_BtnHub();

		gridIconButton.repositionNow = true;
	}

	/// <summary>
	/// A friend mark shows when any friend is in the request state; the search stops at the first
	/// match. In test mode or before the land is updated no mark is shown.
	/// </summary>
	public void SetVisibleNewMark_Friend()
	{
		if(FriendButton == null)
			return;

		bool bNew = false;
		
		if (false == NGUI_Main.IsTest)
		{
			CClientLand rLand = SimulationComponent.Land;
			
			if (rLand.IsUpdate)
			{
				foreach (CClientFriend friend in rLand.FriendInventory.IterateContent())
				{
					if (friend.StateType == ION.Rule.FRIEND_STATE_TYPE.FS_REQUEST)
					{
						bNew = true;
						break;
					}
				}
			}
		}

		FriendButton.SetMark(false, bNew);
	}

	/// <summary>
	/// The post mark shows whenever the note inventory holds any note, e.g. 1 note shows it and 0
	/// hides it; test mode always hides it.
	/// </summary>
	public void SetVisibleNewMark_Post()
	{
        bool bNew = false;

        if (false == NGUI_Main.IsTest)
        {
            CClientLand rLand = SimulationComponent.Land;

            if (rLand.IsUpdate)
                bNew = (0 < rLand.NoteInventory.SizeContent());
        }

		PostButton.SetMark(false, bNew);
	}

    /// <summary>
    /// Uses the flag computed once in Start by SetEventWebURL, so later notice changes are not
    /// picked up here.
    /// </summary>
    public void SetVisible_BtnEventWebview()
    {
        NGUITools.SetActive(BtnEventWebview, m_bShowEventButton);
    }

    public void SetVisible_BtnNoticeWebview()
    {
        string noticeURL = UIOpenHelper.GetNoticeWebviewURL();
        if (false == string.IsNullOrEmpty(noticeURL))
        {
            NGUITools.SetActive(BtnNoticeWebview, true);
        }
        else
        {
            NGUITools.SetActive(BtnNoticeWebview, false);
        }
    }

    /// <summary>
    /// The invite button is always shown; its scale tween runs only while a friend-invite mission
    /// goal exists, and is otherwise reset and disabled.
    /// </summary>
    public void SetVisible_BtnFriendInvite()
	{
		NGUITools.SetActive(BtnFriendInvite, true);

		if (UIHelper.IsHaveFriendInviteMissionGoal())
		{
			BtnFriendInvite_Ani.enabled = true;
		}
		else
		{
			BtnFriendInvite_Ani.Reset();
			BtnFriendInvite_Ani.enabled = false;
		}
	}

	public void SetVisible_BtnArena()
	{
		// The arena button follows the PvP icon flag from the download option table.
		NGUITools.SetActive(BtnArena, DownLoadOptionTable.This.IsPvPIconActive);
	}
	
	public void SetVisible_BtnHub()
	{
		NGUITools.SetActive(BtnHub, true);
	}

	/// <summary>
	/// The event button is shown only when the notice data yields a non-empty URL for the current
	/// language; without notice data both values stay cleared.
	/// </summary>
	private void SetEventWebURL()
	{
		m_bShowEventButton = false;
		m_eventURL = null;

		if (NGUI_Main.s_NoticeData != null)
		{
			m_eventURL = NGUI_Main.s_NoticeData.GetEventURL(UIHelper.GetLanguage());
			m_bShowEventButton = !string.IsNullOrEmpty(m_eventURL);
		}
	}

	// button events

	void OnClick_ArrowOpen()
	{
		OpenMenu(true);
	}

	void OnClick_ArrowClose()
	{
		OpenMenu(false);
	}

	public void OpenMenu(bool bBig)
	{
		if (bBig)
			OpenBig_impl();
		else
			OpenSmall_impl();
	}

	/// <summary>
	/// Both panel switches follow the same steps: record the choice, swap panel visibility, move
	/// the grid's x to 10000 and ask it to lay out again.
	/// </summary>
	private void OpenSmall_impl()
	{
		m_bBig = false;
		NGUITools.SetActive(PanelBig, false);
		NGUITools.SetActive(PanelSmall, true);

		Vector3 pos = gridMenuButton_Small.transform.localPosition;
		pos.x = 10000f;
		gridMenuButton_Small.transform.localPosition = pos;

		gridMenuButton_Small.repositionNow = true;
	}

	private void OpenBig_impl()
	{
		m_bBig = true;
		NGUITools.SetActive(PanelBig, true);
		NGUITools.SetActive(PanelSmall, false);

		Vector3 pos = gridMenuButton_Big.transform.localPosition;
		pos.x = 10000f;
		gridMenuButton_Big.transform.localPosition = pos;
		gridMenuButton_Big.repositionNow = true;
	}

    public void OnClick_Friend()
	{
		if (ION.CClientOption.Instance.IsGuest)
			UIOpenHelper.OpenMB_Guest();
		else
			DlgMgr.instance.OpenUnit(UI_UNIT_ID.Dlg_New_Friend, null);
	}

	public void OnClick_OpenHero()
	{
        DlgMgr.instance.OpenUnit(UI_UNIT_ID.Dlg_HeroSelect, null);
	}

	public void OnClick_OpenShop()
	{
		OpenShop_impl();
	}

    public void OnClick_OpenInven()
    {
		OpenInventory();
    }

	public static void OpenInventory()
	{
		DlgMgr.instance.OpenUnit(UI_UNIT_ID.Dlg_NewHeroUI);
	}

	private static void OpenShop_impl()
	{
		DlgMgr.instance.OpenUnit(UI_UNIT_ID.Dlg_Shop, null);
	}

	/// <summary>
	/// Stores the category and item on View_Shop's static fields before the shop dialog is opened.
	/// </summary>
	public static void OpenShop( ION.Rule.CATEGORY_TYPE eType, uint idxItem )
	{
		View_Shop.SelectItemIndex     = idxItem;
		View_Shop.SelectCategoryType  = eType;

		OpenShop_impl();
	}

    public void OpenOption()
    {
        UIOpenHelper.OpenOption();
    }

	public void OpenMission()
	{
        UIOpenHelper.OpenMission(false);
	}

	/// <summary>
	/// Redesign is refused while any gauge bar exists or a work request is still pending; otherwise
	/// the dialog opens and, outside test mode, place edit mode is turned on, which View_Redegin
	/// turns off on Hide.
	/// </summary>
	public void OpenRedesign()
	{
		if (Mgr_Gaugebar.instance.IsExistGaugebar() ||
			CSendedWorkListMgr.IsExistSendDoWork())
		{
			return;
		}

		DlgMgr.instance.OpenUnit(UI_UNIT_ID.Dlg_Redegin, null);

		if (false == NGUI_Main.IsTest)
			GameMain.This.PlaceEditMode = true;
	}

	public void OnClick_OpenPost()
	{
		UIOpenHelper.OpenNoteBoxDlg();
	}

	public void OnClick_EventWeb()
	{
		if(m_bShowEventButton)
			UIOpenHelper.LinkEventWebPage(m_eventURL);
	}

	public void OnClick_NoticeWeb()
	{
        UnityEngine.Debug.Log("OnClick_NoticeWeb()");
        GameMain.This.ShowMercury_Event(true);
	}
    
	/// <summary>
	/// Guests get the guest prompt. With a friend-invite mission goal its popup opens; otherwise
	/// the friend dialog opens with tab index 2, set before the open call.
	/// </summary>
	public void OnClick_FriendInvite()
	{
		if (ION.CClientOption.Instance.IsGuest)
		{
			UIOpenHelper.OpenMB_Guest();
			return;
		}

		ION.Simulation.CClientGoal pGoal = null;
		ION.Simulation.CClientMission pMission = null;
		if (UIHelper.LookupFriendInviteMissionGoal(ref pMission, ref pGoal))
		{
			UIOpenHelper.OpenPopup_FreindInviteMission(pMission.Self);
		} else {
			UIHelper.ShortcutData_TabIndex = 2;
			DlgMgr.instance.OpenUnit(UI_UNIT_ID.Dlg_New_Friend, null);
		}
	}

	/// <summary>
	/// In test mode the map opens directly; otherwise a land with no avatars gets a shortcut
	/// message box leading to hero select instead.
	/// </summary>
	private void OnClick_WorldMap()
	{
        if (NGUI_Main.IsTest)
        {
            UIOpenHelper.Open_WorldMap();
            return;
        }

        if (false == NGUI_Main.IsTest && CClientSimulationComponent.Instance.Land.AvatarInventory.IsEmptyContent())
        {
            MessageBoxMgr.MB_Shortcut(410010003, ION.Rule.SHORT_CUT_TYPE.OPEN_MENU, UI_UNIT_ID.Dlg_HeroSelect);
        }
        else
        {
            UIOpenHelper.Open_WorldMap();
        }
	}

    private void OnClick_OpenWingUI ()
    {
        UIOpenHelper.Open_WingUI();
    }

	/// <summary>
	/// Guests are sent to the hub ID prompt instead of the hub web page.
	/// </summary>
	private void OnClick_Hub()
	{
		if (ION.CClientOption.Instance.IsGuest)
		{
			UIOpenHelper.OpenGuestToHubID();
			return;
		}

		UIOpenHelper.OpenHubWeb();
	}

	private void OnClick_GameCenter()
	{
		UIOpenHelper.OpenGameCenter();
	}

	private void OnClick_Arena()
	{
		UIOpenHelper.OpenArenaRank();
	}
}
