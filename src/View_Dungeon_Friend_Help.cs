/*
 * Builds the dungeon's list of friend cards for asking friends for help. Show asks the server for
 * the hero's friend state when not in test mode, then starts the rebuild coroutine. The coroutine
 * destroys the old cards, keeps only admitted friends, sorts them with the level comparer and adds
 * one card per frame. At the end it sets the count label, refreshes names and requests face and
 * flag images. m_bLoadingCard stops two rebuilds from overlapping. A card click runs a chain of
 * checks in OnClick_Friend before an invite popup opens or the card's own message action runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class View_Dungeon_Friend_Help : View_PrefabBase
{
	/// <summary>
	/// Instantiated once for each admitted friend, as a child of gridList.
	/// </summary>
	public GameObject prefabListItem;

	public UIGrid gridList;
	/// <summary>
	/// Its settings are copied onto every new card's own UIDragObject.
	/// </summary>
	public UIDragObject SampleDragObject;
	public UILabel textFreindCount;

	protected CClientSimulationComponent SimulationComponent{
		get{ return CClientSimulationComponent.Instance;}
	}

	/// <summary>
	/// True while Coroutine_Refresh runs; RefreshFriend will not start a second run while it is
	/// set.
	/// </summary>
	bool m_bLoadingCard = false;

	void OnDisable()
	{
		// Deactivation stops the card-building coroutine, so the loading flag is released here.
		m_bLoadingCard = false;
	}

	/// <summary>
	/// Card GameObjects in creation order; Clear destroys them, and RefreshName and RefreshCard
	/// walk them.
	/// </summary>
	ArrayList m_ListItem = new ArrayList();
	/// <summary>
	/// Friend UIDs that OnClick_Friend checks to refuse a repeat help request; emptied at the start
	/// of every rebuild.
	/// </summary>
	CExistCheckList m_SendedHelp = new CExistCheckList();

	UIPanel m_FriendPanel;

	protected override void Start()
	{
		if(IsStarted){				
			return;
		}

		// The panel enclosing the grid, which RefreshPanel forces to redraw.
		m_FriendPanel = NGUITools.FindInParents<UIPanel>(gridList.gameObject);
	}

	public override void Show()
	{
		base.Show();

		gridList.sorted = true;

		UIHelper.ClearLabel(textFreindCount);

		// In test mode there is no hero, so the server request is skipped.
		if(NGUI_Main.IsTest == false){
			CClientAvatar Hero = CClientSimulationComponent.Instance.Hero;
			if(Hero != null){
				CClientSimulationComponent.Instance.SendFriendState(Hero);
			}
		}

		RefreshFriend();
	}

	public override void RefreshPanel()
	{
		base.RefreshPanel();

		m_FriendPanel.refreshNow = true;
	}
	public void RefreshFriend()
	{
		CDebugRule.Log(LOG_TYPE.DEBUG, "*****************RefreshFriend()*****************");
		if(NGUI_Main.IsTest){			
			return;	
		}
		
		// A refresh asked for during a load is dropped, not queued.
		if(m_bLoadingCard == false){
			StartCoroutine( Coroutine_Refresh() );
		}
	}
	
	IEnumerator Coroutine_Refresh()
	{
		CDebugRule.Log(LOG_TYPE.DEBUG, "*****************Coroutine_Refresh()*****************");
		m_bLoadingCard = true;

		m_SendedHelp.Clear();

		Clear();

		CClientLand rLand = SimulationComponent.Home;
		
		CFriendIterator itor = rLand.FriendInventory.Iterator(FRIEND_SORT_TYPE.FST_AVATAR);
		int nCount = 0;

		ArrayList listFriend = new ArrayList();

		foreach(CClientFriend rFriend in itor.FriendList)
		{
			// Friends in any state other than FS_ADMIT get no card.
			if(rFriend.StateType != FRIEND_STATE_TYPE.FS_ADMIT){
				continue;
			}

			listFriend.Add(rFriend);
		}

		// Sorting after filtering means nCount numbers cards in sorted order from 0; three
		// admitted friends get 0, 1 and 2.
		listFriend.Sort(new UIHelper.FriendLevelComparer());

		foreach(CClientFriend rFriend in listFriend)
		{
			AddCard(rFriend, nCount++);

	        gridList.repositionNow = true;
	        // One card per frame, each followed by a grid reposition; ten friends fill the list
	        // over ten frames.
	        yield return null;
		}

		// nCount now equals the number of admitted friends and goes into string 180000001 together
		// with 30.
		textFreindCount.text = UIHelper.UI_STR(180000001, nCount, 30);

		RefreshName();

		CFaceAtlasMgr.instance.RequestNewImage();
		NGUI_Main.Instance.RequestNationFlagNewImage();

		// Reached only when the coroutine finishes; if the view is disabled mid-run, OnDisable
		// clears the flag instead.
		m_bLoadingCard = false;
	}
	
	/// <summary>
	/// Creates one card, numbers it, sends its button messages to this view, gives it drag
	/// behaviour and records it in m_ListItem.
	/// </summary>
	FriendCard_KaKao_Help AddCard_impl(int nCount)
	{
		GameObject Card = NGUITools.AddChild(gridList.gameObject, prefabListItem);

		Vector3 v3Pos = Card.transform.localPosition;
		// Spawned 10000 units to the left; the grid reposition the caller requests moves it into
		// its slot.
		v3Pos.x -=10000f;		
		Card.transform.localPosition = v3Pos;
		
		FriendCard_KaKao_Help FriendCard = Card.GetComponent<FriendCard_KaKao_Help>();

		FriendCard.SetCount(nCount);
		
		UIButtonMessage oButtonMessage = Card.GetComponent<UIButtonMessage>();
		
		if(oButtonMessage != null)
		{
			oButtonMessage.target = this.gameObject;
		}

		UIDragObject oDragObject = Card.AddComponent<UIDragObject>();
		oDragObject.Copy(SampleDragObject);
		
		m_ListItem.Add(Card);
		
		return FriendCard;
	}	

	void AddCard(CClientFriend rFriend, int nCount)
	{
		FriendCard_KaKao_Help FriendCard = AddCard_impl(nCount);

		FriendCard.Init(rFriend);
	}
	
	void Clear()
	{
		foreach(GameObject Item in m_ListItem)
		{
			// Immediate destruction removes the old cards before new ones are added in the same
			// coroutine step.
			GameObject.DestroyImmediate(Item);
		}
		
		m_ListItem.Clear();
	}
	
	/// <summary>
	/// Checks run in order and each failure stops the click: no area, a single-player dungeon, a
	/// boss stage, a card with no friend, or a friend already in m_SendedHelp.
	/// </summary>
	void OnClick_Friend(GameObject go)
	{
		CClientArea Area = CClientSimulationComponent.Instance.Area;
		if(Area == null){

			return;
		}

		if(UITableHelper.instance.IsSingleDungeon(Area.AreaIndex)){
			Mgr_SystemMessage.SM(410010040);
			return;
		}

		if(UIHelper.IsBossStage()){
			
			Mgr_SystemMessage.SM(410010034);
			return;
		}

		FriendCard_KaKao_Help FriendCard = go.GetComponent<FriendCard_KaKao_Help>();
		CClientFriend Friend = null;
		if(FriendCard.LookupFriend(ref Friend) == false){
			CDebugRule.Error();
			return;
		}
		
		if(m_SendedHelp.IsExist(UIHelper.GetUID(Friend)) == true){
			Mgr_SystemMessage.SM(410020028);
			return;
		}
		
		CClientAvatar Hero = SimulationComponent.Hero;
		CDebugRule.Assert("", Hero != null);

		// A friend who is staying in an area is refused when that area already exists locally;
		// otherwise the invite popup opens.
		if(Friend.IsStayArea){
			if(SimulationComponent.AreaManager.IsExistArea(Friend.AreaIdentity)){

				Mgr_SystemMessage.SM(410020025);
				return;
			}

			UIOpenHelper.OpenPopup_DungeonInviteMessage(true, Friend.Self);

		}
		else
		if(FriendCard.IsCanSendKakaoMessage){
			FriendCard.OnClick_Message();
		}

	}
	
	void OnClick_Background()
	{
		Close();
	}

	void RefreshName()
	{
		
		CDebugRule.Log(LOG_TYPE.DEBUG, "*****************RefreshName()*****************");
		foreach(GameObject Item in m_ListItem)
		{
			FriendCard_KaKao_Help FriendCard = Item.GetComponent<FriendCard_KaKao_Help>();

			FriendCard.RefreshName();
		}
		
		gridList.repositionNow = true;
	}
	
	void RefreshCard()
	{
		foreach(GameObject Item in m_ListItem)
		{
			FriendCard_KaKao_Help FriendCard = Item.GetComponent<FriendCard_KaKao_Help>();
			
			FriendCard.RefreshPanel();
		}
	}
}
