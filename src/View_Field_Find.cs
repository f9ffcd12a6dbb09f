/*
 * Runs the field-find view, where the hero picks a friend's area to enter. After Show, the first
 * Init clears the friend-area list and sends one friend-navigate request, tracked by
 * UISavedValue.IsSended_AreaFriend; rows are added through AddFriendArea. Double-clicking an
 * unlocked row checks costs and state with CanEnterField, switches from the lobby to that friend's
 * zone and shows the loading image. Hiding the view after a request was sent disconnects the lobby
 * and clears the flag.
 */
using UnityEngine;

using ION.Rule;
using ION.Share;
using ION.Task;
using ION.Network;
using ION.Simulation;


public class View_Field_Find : MyUIUnit_MultiViewBase, IHeroFaceView
{
	public static View_Field_Find This = null;
	public MyUIUnitBase ParentDlg;

	public FieldFriendFindListView m_FieldListMgr;
	private HeroFaceView m_FaceListMgr = null;
	public HeroFaceView FaceListMgr
	{
		set{ m_FaceListMgr = value; }
	}

	private UIPanel m_GridPanel;
	
	private bool m_bCreate = false;

	private FieldFriendFindListItem.FriendAreaConfig m_kAreaFriendConfig = null;
	
	public FieldFriendFindListItem.FriendAreaConfig AreaFriendConfig
	{
		get{ return m_kAreaFriendConfig;}
		set{ m_kAreaFriendConfig = value;}
	}

	
	protected override void Awake ()
	{
		base.Awake();
		This = this;
	}
	
	/// <summary>
	/// FaceListMgr must be assigned before Start, which sets its gauge type; the grid's panel found
	/// here is what RefreshPanel later refreshes.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		
		if(null == ParentDlg)
			ParentDlg = FindParentDlg(this.gameObject);
		CDebugRule.Assert(string.Empty, ParentDlg);
		
		m_FaceListMgr.SetGaugeDesriptionType(HeroDescriptionView.GAUGE_TYPE.Hp);

		m_GridPanel = NGUITools.FindInParents<UIPanel>(m_FieldListMgr.Grid_Field.gameObject);
	}

	protected ION.Network.CClientNetworkComponent NetworkComponent
	{
		get{ return ION.Network.CClientNetworkComponent.Instance;}	
	}
	
	protected ION.Simulation.CClientSimulationComponent SimulationComponent
	{
		get{ return ION.Simulation.CClientSimulationComponent.Instance;}	
	}
	
	protected ION.Task.CClientTaskComponent TaskComponent
	{
		get{ return ION.Task.CClientTaskComponent.Instance;}	
	}
	
	
	
	public ION.Simulation.CSimulationIdentity HeroID
	{
		get	{ return HeroFaceView.HeroID; }
	}
	
	public override void Show ()
	{
		base.Show();
		// Resetting m_bCreate makes the next Init rebuild the list and send the request again.
		m_bCreate = false;
	}

	public override void Init()
	{
		base.Init ();
		
		
		m_FaceListMgr.Init();
		
		if(!m_bCreate) 
		{
			m_bCreate = true;
			m_FieldListMgr.Init();
			// SendFriendNavigate only sends while the saved flag is clear, so it sends at most
			// once until Hide or Hide_Move clears the flag.
			SendFriendNavigate();
		}
	}

	public override void RefreshPanel ()
	{
		base.RefreshPanel ();
		m_GridPanel.refreshNow = true;
	}

	public override void Refresh ()
	{
		base.Refresh ();
		CDebugRule.Log(LOG_TYPE.DEBUG, Time.fixedTime.ToString() + "  ============> View_Field_Hunt::Refresh()");
		
		m_FaceListMgr.Refresh();
	}	
	
	public override void Hide ()
	{
		
		// The flag is cleared even if DisconnectLobby fails, after logging an error.
		if(UISavedValue.IsSended_AreaFriend)
		{
			CDebugRule.Log(LOG_TYPE.INFORMATION, string.Format("View_Field_Find::Hide({0}) call", DAEMON_TYPE.LOBBY));
			if(! TaskComponent.DisconnectLobby())
			{
				CDebugRule.Error();
			}
			UISavedValue.IsSended_AreaFriend = false;
		}
		
		base.Hide ();
		m_FaceListMgr.Hide();
	}
	
	public override void Hide_Move ()
	{
		if(UISavedValue.IsSended_AreaFriend)
		{
			CDebugRule.Log(LOG_TYPE.INFORMATION, string.Format("View_Field_Find::Hide_Move({0}) call", DAEMON_TYPE.LOBBY));
			if(! TaskComponent.DisconnectLobby())
			{
				CDebugRule.Error();
			}
			UISavedValue.IsSended_AreaFriend = false;
		}
		
		base.Hide_Move ();
		m_FaceListMgr.Hide();
	}
	
	
	
	public void AddFriendArea(FieldFriendFindListItem.FriendAreaConfig configFriendArea)
	{
		m_FieldListMgr.AddFriendArea(configFriendArea);
	}
	
	private void OnDoubleCheck_FieldItem(GameObject go)
	{
		FieldFriendFindListItem item = go.GetComponent<FieldFriendFindListItem> ();

		// The config is stored before the lock check, so AreaFriendConfig reflects the last
		// double-clicked row even when that row is locked.
		AreaFriendConfig = item.FrindAreaConfig;
		
		if(item.IsLock) return ;
		
		if(!CanEnterField(HeroID, AreaFriendConfig.idxArea))
		{
			return;
		}

		// The order matters: leave the lobby toward the friend's address, port and area, then
		// connect to the zone. A connect failure shows an error box and skips the loading image.
		if(! TaskComponent.DisconnectLobby(AreaFriendConfig.nAddress, AreaFriendConfig.idxPort, this.HeroID, this.AreaFriendConfig.idArea))
		{
			CDebugRule.Error();
			return ;
		}
		
		if(! TaskComponent.ConnectZone())
		{
			MessageBoxMgr.MB_Error(31);
			return;
		}
		
		NGUI_Main.Instance.ShowLoadingImage(true);
	}

	public class RecieveData
	{
		public uint idxArea;
		public CSimulationIdentity idTarget;
	}
	
	private void OpenAreaChannel(RecieveData recvData)
	{

		// Opens the area channel dialog for the received area and target hero, then closes this
		// view's dialog.
		View_AreaChannel.InputConfig input = new View_AreaChannel.InputConfig();
		input.idxArea = recvData.idxArea;
		input.idHero = recvData.idTarget;

		DlgMgr.instance.OpenUnit(UI_UNIT_ID.Dlg_AreaChannel, input);
						
		FindDlgThenClose();
	}
	
	private void DoGotoField(RecieveData recvData)
	{
		uint idxArea = recvData.idxArea;
		
		CSimulationIdentity idChar = this.HeroID;

		CDebugRule.Log(LOG_TYPE.DEBUG, "OnClick_GotoField() : HeroUD : " + idChar + " AreaIndex " + idxArea);
		
		// A null hero or an area index of 0 does nothing.
		if(idChar != null && idxArea != 0)
		{
			if(!CanEnterField(idChar, idxArea))
			{
				return;
			}
			
			ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/FX/UI/Join_Field");
			
			GUIController_TownPage.This.DoGotoDungeon(idxArea, idChar, false);
			
			FindDlgThenClose();
		}

	}
	
	/// <summary>
	/// Returns true only when the hero's avatar is found and every check passes, in this order: the
	/// IsCantWork_Avatar test, the cost lookup, gem, gold, item, energy, energy not ending at zero,
	/// and wander behaviour. Each failed check after the lookup shows its own message box.
	/// </summary>
	private bool CanEnterField(CSimulationIdentity idTarget, uint idxArea)
	{
		CClientLand land = SimulationComponent.Land;
		CDebugRule.Assert(string.Empty, land != null);
		
		CClientAvatar mainCharAvatar = null;
		if(land.AvatarInventory.LookupContent(idTarget, out mainCharAvatar))
		{	

            if (!UIHelper.IsCantWork_Avatar(mainCharAvatar, true, true))
            {
                    return false;
            }
			
			//Check
			AREA_SORT_TYPE  areaType = AREA_SORT_TYPE.RST_UNKNOWN;
			int ep = 0;		//进入需要耗费的体力
			int gold = 0;	//花费多少钱才能进入
			int gem = 0;
			CItemBundle item = null;//道具花费
			
			if(!UITableHelper.instance.LookupEnergyForGotoArea(idxArea, ref areaType, ref ep, ref gold, ref gem, ref item))
			{
				return CDebugRule.ErrorReturn(false);
			}
			
			// A gem shortage shows the same message box as a gold shortage.
			if(! land.Money.IsEnoughGem((int)gem))
			{
				MessageBoxMgr.MB_NoEnoughGold(View_MB_Shortcut.CALL_TYPE.EnterFiled);
				return false;
			}	
			
			if(! land.Money.IsEnoughGold(gold))
			{
				MessageBoxMgr.MB_NoEnoughGold(View_MB_Shortcut.CALL_TYPE.EnterFiled);
				return false;
			}

			if(item != null && item.ItemIndex != 0)
			{
				if(!land.ItemInventory.IsEnoughItem(item))
				{
					MessageBoxMgr.MB_Error(UIHelper.STR(100039, UITableHelper.instance.GetItemName(item)));
					return false;
				}
			}
			
			if(!land.Ep.IsEnoughPoint(ep))
			{
				MessageBoxMgr.MB_NoEnoughEnergy(View_MB_Shortcut.CALL_TYPE.EnterFiled);
				return false;
			}
			
			// Entry is refused when it would leave exactly zero energy. With 10 current and a cost
			// of 10 the check fails, while 11 passes.
			if(land.Ep.Current - ep == 0)
			{
				MessageBoxMgr.MB_NoEnoughEnergy(UIHelper.STR(410010033), View_MB_Shortcut.CALL_TYPE.EnterFiled);
				return false;
			}
			
			if(mainCharAvatar.BehaviorType != BEHAVIOR_TYPE.BEHAVIOR_WANDER)
			{
				MessageBoxMgr.MB_Error(703);
				return false;
			}
			
			return true;
		}
		return false;
	}
	
	
	private void SendFriendNavigate()
	{
		if(!UISavedValue.IsSended_AreaFriend)
		{
			if(!CClientSimulationComponent.Instance.SendFriendNavigate(this.HeroID))
			{
				CDebugRule.Error();
			}
			UISavedValue.IsSended_AreaFriend = true;
		}
	}
}
