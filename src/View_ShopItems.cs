/*
 * Lists the items of one shop category as checkable icons, optionally grouped under second-level
 * tabs, marks each icon with a lock reason, and runs the purchase flow for the selected item. Init
 * and Refresh only set a flag, and Update acts on it on the next frame: it either builds the tabs
 * and icons or recomputes the locks of icons that already exist. Checking an icon's checkbox sets
 * SelectedShopItemUnit, which sets TargetItem and redraws the description. A buy click is
 * validated and then routed to a unit or block handler, or to a confirm box that ends in
 * DoBuyItem. View_Shop.SelectItemIndex is a shared preselection that icon building and FocusItem
 * consume and reset to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ION.Share;
using ION.Simulation;
using ION.Rule;

public class View_ShopItems : MyUIUnit_MultiViewBase
{
	/// <summary>
	/// Set by the first Init so that only the first Init queues a full build; every later Init only
	/// queues a refresh and moves the focus.
	/// </summary>
	private bool m_bCreate = false;
	public CATEGORY_TYPE CategoryType = CATEGORY_TYPE.CATEGORY_UNKNOWN;
	public GameObject PrefabItemIcon;
	public GameObject PrefabTab2;

	public UIGrid Grid_Item;
	public UIGrid Grid_Tab2;
	public UIDragObject DragObjectScriptSample;

	/// <summary>
	/// Deferred-work flag consumed by Update, so several Refresh calls in one frame cause a single
	/// Refresh_impl.
	/// </summary>
	private bool m_bRefresh = false;
	public UILabel TextItemDescription;

	/// <summary>
	/// Set once a buy request has been sent; OnClick_BuyItem ignores clicks while it is set, and
	/// Refresh_impl clears it.
	/// </summary>
	private bool m_bSendedItemBuy = false;
	
	/// <summary>
	/// Cleared by Show and set by DoCreateShopIcon2 after icons exist; Refresh_impl uses it to
	/// choose between a full rebuild and a lock-only refresh.
	/// </summary>
	public bool IsCreateComplete{get; set;}

	/// <summary>
	/// Captured in Start and restored before each icon rebuild, so a rebuilt list starts from the
	/// grid's original position instead of the last scroll offset.
	/// </summary>
	private Vector3 m_GridItemFirstPosition;

	/// <summary>
	/// Holds the icons in grid order; FocusItem counts through this list to get the grid's 1-based
	/// focus index.
	/// </summary>
	private ArrayList m_ItemUnits = new ArrayList();
	private ArrayList m_Tabs = new ArrayList();
	
	private Shop_ItemUnit m_selectedShopItem;
	public Shop_ItemUnit SelectedShopItemUnit
	{
		get
		{
			return m_selectedShopItem;
		}
		// A null value sets TargetItem to 0; otherwise TargetItem becomes the icon's item index,
		// and the TargetItem setter then redraws the description.
		set
		{
			m_selectedShopItem = value;

			if(null == m_selectedShopItem)
			{
				TargetItem = 0;
			}
			else
			{
				TargetItem = m_selectedShopItem.ItemIndex;
			}
		}
	}

	private uint m_idxItem;
	public uint TargetItem
	{
		get
		{
			return m_idxItem;
		}
		set
		{
			// The description is redrawn even when the index is unchanged, so selecting the same
			// item again replays the label animation.
			if(m_idxItem != value)
			{
				m_idxItem = value;
			}
			
			SetItemDescription(m_idxItem);
		}
	}

	public bool IsLock
	{
		get
		{
			if (null != SelectedShopItemUnit)
				return SelectedShopItemUnit.IsLock;

			// No selection counts as locked.
			return true;
		}
	}

	private CClientShareComponent ShareComponent
	{
		get
		{
			return CClientShareComponent.Instance;
		}
	}
	
	protected CClientSimulationComponent SimulationComponent
	{
		get
		{
			return CClientSimulationComponent.Instance;
		}
	}

	protected override void Start()
	{
		if (false == NGUI_Main.IsLive)
		{
			return;	
		}
		
		if(m_bStarted)
		{
			return;
		}
		
		base.Start();
		
		// Taken before any rebuild can move the grid.
		m_GridItemFirstPosition = Grid_Item.transform.localPosition;
		
		// A missing Unity component converts to false; the sample then comes from a child, because
		// every item icon copies its drag settings from it.
		if(false == DragObjectScriptSample)
		{
			DragObjectScriptSample = GetComponentInChildren<UIDragObject>();
		}
		
		CDebugRule.Assert(string.Empty,DragObjectScriptSample);
		
		Show();
	}
	
	public override void Show()
	{
		if(false == m_bStarted)
		{
			Start();	
		}
		
		base.Show();
		
		// Assigns the field directly, bypassing the TargetItem setter, and clears IsCreateComplete
		// so the next Refresh_impl rebuilds the icons instead of refreshing them.
		m_idxItem = 0;

		IsCreateComplete = false;

        SetItemDescription(0);
	}

	public override void Init()
	{
		base.Init();
		
		// On first use a full refresh is queued; on later uses the refresh is queued and the focus
		// moves to View_Shop.SelectItemIndex.
		if(false == m_bCreate)
		{
			m_bCreate = true;
			Refresh();
		}
		else
		{
			m_bRefresh = true;
			FocusItem();
		}

	}
	
	public override void Refresh()
	{
		base.Refresh();
		
		m_bRefresh = true;	
	}

	protected override void Update()
	{
		base.Update();
		
		if(m_bRefresh)
		{
			m_bRefresh = false;
			
			Refresh_impl();
		}
	}
	

	private void Refresh_impl()
	{
		// Rebuild path: the selection is cleared first, because the icons it points to are
		// destroyed. The refresh path recomputes locks against the current land and money and
		// redraws the current description.
		if(false == IsCreateComplete)
		{
			SelectedShopItemUnit = null;

			DoCreateShopIcon();
		}
		else
		{
			RefreshIcons();
			SetItemDescription(TargetItem);
		}

		// Any refresh re-enables the buy button.
		m_bSendedItemBuy = false;
	}

	public void DoCreateShopIcon()
	{
		// DestroyImmediate removes the old tabs at once, so the childCount check at the end counts
		// only the tabs added in this call.
		foreach(Shop_SecondTab r in m_Tabs)
		{
			DestroyImmediate(r.gameObject);
		}
		m_Tabs.Clear();


		//탭을 만들지 않는 경우.
		if(null == Grid_Tab2)
		{
			DoCreateShopIcon2(TAB_TYPE.TAB_ALL);
			return;
		}

		CShopDataTable table = UITableHelper.instance.ShopDataTable;
		CShopData shopData = null;
		// On a failed lookup no tabs are built and IsCreateComplete stays false, so the next
		// refresh tries the full build again.
		if(false == table.LookupData(CategoryType,ref shopData))
		{
			CDebugRule.Error();
			return;
		}


		TAB_TYPE selectedTab = TAB_TYPE.TAB_UNKNOWN;

		//Tab 구성에 대해서 처리하는 방식이다.
		//혹시 Inventory에서 Link된 경우라면
		//원하는 Item이 포함된 Tab을 찾아서 체크된 형태로 보여줘야 한다.
		if(0 != View_Shop.SelectItemIndex)
		{
			selectedTab = TAB_TYPE.TAB_ALL;

			foreach(TAB_TYPE tabType in shopData.TabTypes)
			{
				if(TAB_TYPE.TAB_ALL == tabType)
				{
					continue;
				}

				CShopTabIterator iterator = shopData.Iterator(tabType);
				bool bFind = iterator.ItemList.Exists( delegate(CShopItem shopItem_)
				                              {
					return (View_Shop.SelectItemIndex == shopItem_.ItemIndex);
				});

				if(bFind)
				{
					selectedTab = tabType;
					break;
				}
			}
		}

		// Without a preselection only the first listed tab is checked.
		bool bFistTab = true;

		foreach(TAB_TYPE tabType in shopData.TabTypes)
		{
			if(TAB_TYPE.TAB_UNKNOWN != selectedTab)
			{
				if(selectedTab == tabType)
				{
					AddTab2(tabType,true);
					bFistTab = false;
				}
				else
				{
					AddTab2(tabType,false);
				}
				
			}
			else
			{
				AddTab2(tabType,bFistTab);
				bFistTab = false;
			}
		}

		// An empty TabTypes list still yields one TAB_ALL tab.
		if(0 == Grid_Tab2.transform.childCount)
		{
			AddTab2(TAB_TYPE.TAB_ALL,bFistTab);
		}

		Grid_Tab2.repositionNow = true;

	}


	/// <summary>
	/// Destroys the old icons and makes one per item of the tab. Each icon's checkbox joins a radio
	/// group rooted at Grid_Item and reports to this object. The focus index is 1-based because
	/// counter is incremented before the comparison, so a match on the third item gives 3. With no
	/// match, the first icon is checked and focused.
	/// </summary>
	public void DoCreateShopIcon2(TAB_TYPE tabType)
	{

		foreach(Shop_ItemUnit r in m_ItemUnits)
		{
			DestroyImmediate(r.gameObject);
		}

		m_ItemUnits.Clear();

		Grid_Item.transform.localPosition = m_GridItemFirstPosition;

		CShopDataTable table = UITableHelper.instance.ShopDataTable;

		CShopData shopData = null;
		// On failure the old icons are already gone and IsCreateComplete keeps its previous value.
		if(false == table.LookupData(CategoryType,ref shopData))
		{
			CDebugRule.Error();
			return;
		}

		CShopTabIterator iterator = shopData.Iterator(tabType);

		int counter = 0;
		bool bIsCheckedItem = false;

		foreach (CShopItem shopItem in iterator.ItemList)
		{
			uint idxItem = shopItem.ItemIndex;

			GameObject child = NGUITools.AddChild(Grid_Item.gameObject,PrefabItemIcon);
			UICheckbox toggle = child.GetComponent<UICheckbox>();

			toggle.radioButtonRoot = Grid_Item.transform;
			toggle.eventReceiver = gameObject;

			
			Shop_ItemUnit shopItemUnit = child.GetComponent<Shop_ItemUnit>();
			m_ItemUnits.Add(shopItemUnit);
			shopItemUnit.ShopItem = shopItem;

			UIDragObject parent = child.AddComponent<UIDragObject>();
			// Each icon gets its own UIDragObject, configured from DragObjectScriptSample.
			parent.Copy(DragObjectScriptSample);

			++counter;

			if( idxItem == View_Shop.SelectItemIndex)
			{
				toggle.isChecked = true;
				bIsCheckedItem = true;

				Grid_Item.FocusItemIndex = counter;

		    }
			else
			{
			    toggle.isChecked = false;
		   }
		}
		
		if(!bIsCheckedItem)
		{
			if(0 < Grid_Item.transform.childCount)
			{
				UICheckbox toggle = Grid_Item.transform.GetChild(0).GetComponent<UICheckbox>();
				toggle.isChecked = true;

				Grid_Item.FocusItemIndex = 1;
			}
		}
		
		Grid_Item.repositionNow = true;

		// Clearing the preselection stops later rebuilds, such as switching tabs, from selecting
		// that item again.
		View_Shop.SelectItemIndex = 0;

		// Must come before RefreshIcons, which returns early while IsCreateComplete is false.
		IsCreateComplete = true;

		RefreshIcons();
	}

	/// <summary>
	/// For each icon, the lock is reset and then the first matching reason among level, limit,
	/// already owned and prerequisite is applied. The money step runs afterwards, and any LockFlag
	/// it assigns replaces one set earlier in the same pass. Lock_Set then applies the result.
	/// </summary>
	private void RefreshIcons()
	{
		if(false == IsCreateComplete)
		{
			return;
		}

		List<uint> clearList = new List<uint>();
		List<uint> ableList = new List<uint>();
		LookupClearAndAbleList(ref clearList,ref ableList);
		
		int nCurrentTownLevel = 15;
		if(false == NGUI_Main.IsTest)
		{
			nCurrentTownLevel = SimulationComponent.Land.Level;
		}

		if(NGUI_Main.IsTest)
		{
			return;
		}

		CItemData item = null;
		
		CClientLand land = SimulationComponent.Land;

		uint idxItem = 0;
		
		foreach(Shop_ItemUnit r in m_ItemUnits)
		{
			idxItem = r.ItemIndex;

			CDebugRule.Assert(string.Empty,idxItem != 0);

			item = null;
			// An icon without item data is skipped and gets neither Lock_Reset nor Lock_Set.
			if(false == UITableHelper.instance.ItemDataTable.LookupData(idxItem,ref item))
			{
				CDebugRule.Error("Check ItemDataTree " + idxItem);
				continue;
			}


			//기본 상태로 초기화
			r.Lock_Reset();

			//Level
			if(nCurrentTownLevel < item.Level)
			{
			    r.SetLockByLevel(item.Level);
			}
			//NoMore
			else if(item.IsLimit)
			{
				UNIT_ROLE_TYPE roleType = UITableHelper.instance.GetUnitRoleType(idxItem);

				if(false == land.IsBuildUnit(roleType ,true))
				{
					int currLevel = land.GetCurrentUnitNumber(roleType, true);
				    int maxValue = 0;
					if(land.LookupLevel_LimitUnit(roleType,currLevel + 1,ref maxValue))
					{
						r.SetLockByNoMore(roleType,maxValue);
					}
					else
					{
						r.SetLockByNoMore(roleType);
					}
				}
			}
			//AlreadyGet			
			else if(clearList.Contains(idxItem))
			{
				r.LockFlag = Shop_ItemUnit.LOCK_FLAG.AlreadyGet;
			}
			//Need_Before_Buy
			else if(false == ableList.Contains(idxItem))
			{
				// The prerequisite lock applies only to town, house and field items that are not
				// already locked.
				switch(CategoryType)
				{
					case CATEGORY_TYPE.CATEGORY_TOWN:
					case CATEGORY_TYPE.CATEGORY_HOUSE:
					case CATEGORY_TYPE.CATEGORY_FIELD:
						if(false ==r.IsLock)
							r.LockFlag = Shop_ItemUnit.LOCK_FLAG.NeedBeforBuy;
						break;
				}
			}
			
			//Money
			if (false == NGUI_Main.IsTest)
			{
				switch(r.ShopItem.MoneyType)
				{
				case MONEY_TYPE.MONEY_GOLD:
				{
					CGoldPriceTable table = null;
					// A missing price table or price row returns from the whole method, so the
					// remaining icons are left without Lock_Set.
					if(false == ShareComponent.LookupTable<CGoldPriceTable>(TABLE_TYPE.GOLD_PRICE,ref table))
					{
						CDebugRule.Error();
						return;
					}

					CGoldPrice goldPrice = null;
					if(false == table.LookupData(idxItem,ref goldPrice))
					{
						CDebugRule.Error();
						return;
					}
					
					//Number 예외 처리
					int nNumber = System.Math.Max(r.ShopItem.Number,1);

					if(false == land.Money.IsEnoughGold(goldPrice.Gold * nNumber))
					{
						r.LockFlag = Shop_ItemUnit.LOCK_FLAG.NoEnoughGold;
					}
					
				}
					break;
				case MONEY_TYPE.MONEY_GEM:
				{
					CGemPriceTable table = null;
					if(false == ShareComponent.LookupTable<CGemPriceTable>(TABLE_TYPE.GEM_PRICE,ref table))
					{
						CDebugRule.Error();
						return;
					}

					CGemPrice gemPrice = null;
					if(false == table.LookupData(idxItem,ref gemPrice))
					{
						CDebugRule.Error();
						return;
					}

					//Number 예외 처리
					int nNumber = System.Math.Max(r.ShopItem.Number,1);

					if(false == land.Money.IsEnoughGem(gemPrice.Gem * nNumber))
					{
						r.LockFlag = Shop_ItemUnit.LOCK_FLAG.NoEnoughGem;
					}
				}
					break;
				// Cash and offer items are not checked against any balance.
				case MONEY_TYPE.MONEY_CASH:
					break;
				case MONEY_TYPE.MONEY_OFFER:
					break;
					
				default:
					CDebugRule.Error();
					return;
				}
			}
			else
			{
				Shop_ItemUnit.LOCK_FLAG[] r_array = new Shop_ItemUnit.LOCK_FLAG[6]{
					Shop_ItemUnit.LOCK_FLAG.No_Lock,
					Shop_ItemUnit.LOCK_FLAG.NoEnoughGem,
				    Shop_ItemUnit.LOCK_FLAG.Level,
					Shop_ItemUnit.LOCK_FLAG.NeedBeforBuy,
					Shop_ItemUnit.LOCK_FLAG.AlreadyGet,
					Shop_ItemUnit.LOCK_FLAG.NoMoreMax
				};
				
				int count = UnityEngine.Random.Range(0,6);
				
				r.LockFlag =r_array[count];
			}
		
			r.Lock_Set();
		}
	}
	
	private void OnSelect_Item(bool bCheck)
	{
		// Radio-group checkboxes also report unchecks; only the newly checked icon changes the
		// selection.
		if(bCheck)
		{
			UICheckbox toggle = UICheckbox.current;
			Shop_ItemUnit shopItem = toggle.GetComponent<Shop_ItemUnit>();
			SelectedShopItemUnit = shopItem;			
		}
	}
	
	private void SetItemDescription(uint idxItem)
	{
		string strDescription = UITableHelper.instance.GetItemDescription(idxItem);

		// Newlines become ", " so the description fits one line; "A\nB" becomes "A, B".
		TextItemDescription.text = strDescription.Replace("\n",", ");

		LabelMover mover = TextItemDescription.GetComponent<LabelMover>();
		if(mover)
		{
			mover.Play();
		}
	}
	
	private void OnClick_BuyItem()
	{

		if (Mgr_EventBox.IsOpenedEventBox())
		{
			return;
		}

		// Blocks repeated purchases until the next refresh clears the flag.
		if(m_bSendedItemBuy)
		{
			return;
		}

		if (null == SelectedShopItemUnit)
			return;
			
		// A locked item shows a message only for a gem or gold shortage that is not level-locked;
		// other lock reasons return silently.
		if (IsLock)
		{
			if (false == SelectedShopItemUnit.LevelLock)
			{
				if (SelectedShopItemUnit.IsGemLock)
				{
					MessageBoxMgr.MB_NoEnoughGem(View_MB_Shortcut.CALL_TYPE.BuyItem);
				}
				else if (SelectedShopItemUnit.IsGoldLock)
				{
					MessageBoxMgr.MB_NoEnoughGold(View_MB_Shortcut.CALL_TYPE.BuyItem);
				}
			}

			return;
		}



		//====================================//
		//예외 처리
		
		if(TargetItem == 90052)
		{
			CDebugRule.Log(LOG_TYPE.DEBUG, "Tester / OnClick_BuyItem() :"+TargetItem);
			CDebugRule.Log(LOG_TYPE.DEBUG, "Tester / OnClick_BuyItem() uid:"+ UIHelper.GetUID());
			GameMain.This.ShowOfferWall();
			
			return;
		}
		
		
		// Test mode only shows a message and sends nothing.
		if (NGUI_Main.IsTest)
		{
			string sItemName = UITableHelper.instance.GetItemName(TargetItem);
			string sMsg = UITableHelper.instance.GetMessageText(100030);
			sMsg = UIHelper.STR(sMsg,sItemName);
			Mgr_SystemMessage.SM(sMsg);
			return;
		}

		CClientLand land = SimulationComponent.Land;
		
		CItemData itemData = null;
		if(false ==UITableHelper.instance.ItemDataTable.LookupData(TargetItem,ref itemData))
		{
			return;
		}
		
		//Unit&Extend가 특수하고, 나머지에 따른 기본 처리(Number 문구, Item List)도 다르다. 
		GUIController_TownPage controllerTown = GUIController_TownPage.This;
		// Units are checked for buildability first. House and field units go to the upgrade flow;
		// others go to unit purchase unless a unit build request is already marked as sent.
		if(itemData.SortType ==ITEM_SORT_TYPE.IST_UNIT)
		{
			if (false == land.IsBuildUnit(TargetItem,true))
			{
				MessageBoxMgr.MB_Error(410010017u);
				return;
			}
			
			CUnitItem unitItem = null;
			if(false == UITableHelper.instance.UnitItemTable.LookupData(TargetItem,ref unitItem))
			{
				CDebugRule.Error();
				return;
			}
			
			switch(unitItem.RoleType)
			{
			case UNIT_ROLE_TYPE.URT_HOUSE:
			case UNIT_ROLE_TYPE.URT_FIELD:
				controllerTown.OnClick_Upgrade(unitItem.RoleType);
				break;
			default:
				if (false == UISavedValue.IsSended_UnitBuild)
				{
					controllerTown.OnClick_BuyUnit(TargetItem,SelectedShopItemUnit.ShopItem.MoneyType);}
				break;
			}
			
			return;
		}

		// Block items close the dialog and start extend mode instead of a direct purchase.
		if(itemData.SortType == ITEM_SORT_TYPE.IST_BLOCK)
		{
			FindDlgThenClose();
			controllerTown.StartExtendMode(TargetItem,SelectedShopItemUnit.ShopItem.MoneyType);
			
			return;
		}

		// Inventory-slot items need room for one more item before buying.
		if(UIHelper.IsInventorySlotItem(TargetItem,itemData.SortType))
		{
			int nCurrentInventoryItemNum = 0;
			
			if(false == UIHelper.IsEnoughInventory(1,ref nCurrentInventoryItemNum))
			{
				MessageBoxMgr.MB_Error(UIHelper.STR(410010010u,nCurrentInventoryItemNum,
				                          NGUI_Main.Instance.InventoryMaxCount,1));
				return;
			}	
		}

		//-------------------------------------//

		CShopItem shopItem = SelectedShopItemUnit.ShopItem;
		MONEY_TYPE payMoneyType = shopItem.MoneyType;
		
		switch(payMoneyType)
		{
		case MONEY_TYPE.MONEY_GOLD:
		{
			// A counted gold item sold as a single unit opens a quantity gauge capped at min(gold
			// / price, 999). With 2500 gold and a price of 300 the cap is 8; a price of 0 gives
			// 999. The gauge returns through Recall_CountGaugeBox, with TargetItem as its user
			// data.
			if(shopItem.Number <= 1 && UITableHelper.instance.IsNumberItem(TargetItem))
			{
				CGoldPriceTable table = null;
				if(false == ShareComponent.LookupTable<CGoldPriceTable>(TABLE_TYPE.GOLD_PRICE,ref table))
				{
					CDebugRule.Error();
					return;
				}
				
				CGoldPrice goldPrice = null;
				if(false == table.LookupData(shopItem.ItemIndex,ref goldPrice))
				{
					CDebugRule.Error();
					return;
				}
				
				int maxBuyNumber = System.Math.Min(
					goldPrice.Gold > 0 ? land.Money.Gold / goldPrice.Gold : 999, 999);
				
				MessageBoxMgr.MB_CountGaugeBox(gameObject,"Recall_CountGaugeBox",TargetItem,1, maxBuyNumber ,shopItem.MoneyType);
			}
			else
			{
				int nNumber = System.Math.Max(shopItem.Number,1);
				
				OpenOKCancelBox(m_idxItem,payMoneyType,nNumber);
			}
		}
			break;
		case MONEY_TYPE.MONEY_GEM:
		{
			int nNumber = System.Math.Max(shopItem.Number,1);
			
			OpenOKCancelBox(m_idxItem,payMoneyType,nNumber);
		}
			break;
		// Cash items take no action here.
		case MONEY_TYPE.MONEY_CASH:
			break;
			
		default:
			CDebugRule.Error();
			return;
		}
	}
	
	private void Recall_CountGaugeBox(View_MB_CountGauge.OutputData outputData)
	{
		// A count of zero ends the purchase without a confirm box.
		if(0 < outputData.nCurrentCount)
		{
			OpenOKCancelBox((uint)outputData.UserData,outputData.eMoneyType,outputData.nCurrentCount);
		}
	}
	
	private void OpenOKCancelBox(uint idxItem, MONEY_TYPE eMoneyType, int nNumber)
	{
		CSaleBundle rSaleBundle = new CSaleBundle(idxItem, eMoneyType, nNumber);
		
		string strItemName = UITableHelper.instance.GetItemName(rSaleBundle.ItemIndex, rSaleBundle.Number);
	    string strPopup= UIHelper.STR(400051001u,strItemName);
		
		// The bundle goes to the OK/Cancel box and is handed back to DoBuyItem on confirmation.
		MessageBoxMgr.MB_OkCancel(strPopup,gameObject,"DoBuyItem",rSaleBundle);
	}
	
	private void DoBuyItem(CSaleBundle rSaleBundle)
	{
		ION_GameSoundManager.PlaySoundOneshot("Sound/FX/Town Event/Buy");
		
		// Dungeon purchases are sent for the hero avatar; town purchases go through the shop
		// request. A failed send returns before the sent flag is set, so the button stays usable.
		if(NGUI_Main.Instance.PageController.IsDungeon())
		{
			CClientAvatar clientHero = SimulationComponent.Hero;
			
			if(!SimulationComponent.SendItemBuy( clientHero, rSaleBundle.ItemIndex, rSaleBundle.MoneyType, rSaleBundle.Number ))
			{
				CDebugRule.Error();
				return;
			}
			
			UIFlurryHelper.Record_ItemBuy_Normal(rSaleBundle.ItemIndex, false);
		}
		else
		{
			CDebugRule.Log(LOG_TYPE.DEBUG, string.Format("SendItemBuy() ItemIndex : {0}, MoneyType : {1}, Number : {2}",
			                                             rSaleBundle.ItemIndex,rSaleBundle.MoneyType,rSaleBundle.Number));
			
			if(!SimulationComponent.SendShopBuy(rSaleBundle.ItemIndex, rSaleBundle.MoneyType, rSaleBundle.Number, true))
			{
				CDebugRule.Error();
				return;
			}
			
			UIFlurryHelper.Record_ItemBuy_Normal(rSaleBundle.ItemIndex, true);
			
		}
		
		m_bSendedItemBuy = true;
	}
	
	
	
	//=============//
	private bool LookupClearAndAbleList(ref List<uint> clearList,ref List<uint> ableList)
	{
		if(CATEGORY_TYPE.CATEGORY_HOUSE == CategoryType)
		{
			// Level 2 is the test-mode default when no live land is read.
			int nClearLevel = 2;

			if(false == NGUI_Main.IsTest)
			{
                CClientUnit unit = null;
				if(SimulationComponent.Land.LookupUnit(UNIT_ROLE_TYPE.URT_HOUSE,ref unit))
				{
					nClearLevel = unit.Level;
				}
			}
			
			CHouseUnit item = null;
			CHouseUnitTable table = UITableHelper.instance.HouseUnitTable;
			
			for(int i = 1;i<=nClearLevel;++i)
			{
				if(table.LookupData(i,ref item))
				{
					clearList.Add(item.ItemIndex);
				}
			}
			
			if(table.LookupData(nClearLevel+1,ref item))
			{
				ableList.Add(item.ItemIndex);	
			}
		}
		else if(CATEGORY_TYPE.CATEGORY_FIELD == CategoryType)
		{
			int nClearLevel = 2;

			CClientUnit unit = null;
			if(false == NGUI_Main.IsTest)
			{
				if(SimulationComponent.Land.LookupUnit(UNIT_ROLE_TYPE.URT_FIELD,ref unit))
				{
					nClearLevel = unit.Level;
				}
			}

			CFieldUnit item = null;
			CFieldUnitTable table = UITableHelper.instance.FieldUnitTable;
			
			for(int i = 1;i<=nClearLevel;++i)
			{
				if(table.LookupData(i,ref item))
				{
					clearList.Add(item.ItemIndex);
				}
			}
			
			if(table.LookupData(nClearLevel+1,ref item))
			{
				ableList.Add(item.ItemIndex);	
			}
		}
		else
		{
			
			CShopDataTable table = UITableHelper.instance.ShopDataTable;
			CShopData shopData = null;
			
			table.LookupData(CategoryType,ref shopData);
			
			if(CATEGORY_TYPE.CATEGORY_TOWN == CategoryType)
			{
				CTownUnitTable townTable = null;
				if(false == ION.Share.CClientShareComponent.Instance.LookupTable<CTownUnitTable>(TABLE_TYPE.TOWN_UNIT,ref townTable))
				{
					CDebugRule.Error();
				}

				int nCurrentCount = 5;
				if(false == NGUI_Main.IsTest)
				{
	                CClientLand land = SimulationComponent.Land;
	                nCurrentCount = land.BlockList.Count;
				}
				
				CTownUnitIterator iterator = townTable.Iterator(nCurrentCount-1);
				// The ref parameters are replaced with the table's item lists instead of being
				// filled.
				clearList = iterator.ItemList;
				
				iterator = townTable.Iterator(nCurrentCount);
				ableList = iterator.ItemList;
			}
		}
		
		return true;
	}
	
	private void AddTab2(TAB_TYPE eType,bool isChecked)
	{
		GameObject child = NGUITools.AddChild(Grid_Tab2.gameObject,PrefabTab2);
		Shop_SecondTab tab = child.GetComponent<Shop_SecondTab>();
		tab.TabType = eType;
		m_Tabs.Add(tab);

		UICheckbox check = child.GetComponent<UICheckbox>();
		// The checkbox is reset before its radio root and state are set, so the reused prefab's
		// checkbox starts fresh each time.
		check.ForceReset();
		check.radioButtonRoot = Grid_Tab2.transform;
		check.isChecked = isChecked;
		
		UICheckboxMessage  message = child.GetComponent<UICheckboxMessage>();
		// Checkbox changes on the tab are reported to this object, where OnSelect_Tab2 handles
		// them.
		message.target = gameObject;
	}
	
	private void OnSelect_Tab2(GameObject tab2)
	{
		UICheckbox check = tab2.GetComponent<UICheckbox>();
		
		// Unchecking a tab is ignored; only the newly checked tab rebuilds the icons.
		if(check.isChecked)
		{
			Shop_SecondTab tab = tab2.GetComponent<Shop_SecondTab>();	
			DoCreateShopIcon2(tab.TabType);
		} 
	}
	
	private void FocusItem()
	{
		// A 1-based position in m_ItemUnits; when nothing matches, the focus is left unchanged.
		int nFocusIndex = 0;
		
		bool IsFocused = false;
		foreach(Shop_ItemUnit r in m_ItemUnits)
		{
			++nFocusIndex;
			
			if(r.ItemIndex == View_Shop.SelectItemIndex)
			{
				IsFocused = true;
				break;
			}
		}
		
		
		if(IsFocused)
		{
			Grid_Item.SetFocusIndex(nFocusIndex);	
		}
		
		// The preselection is cleared whether or not a match was found.
		View_Shop.SelectItemIndex = 0;
	}
	
}
