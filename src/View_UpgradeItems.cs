/*
 * Shows one shop category's items as a grid of checkbox icons, locks each icon, focuses the first
 * item not already held, and routes purchases. Refresh only raises a flag, and Update runs
 * Refresh_impl once on a later frame. The first such run builds the icons and later runs recompute
 * their locks. Icon checkbox events come back to this object, and selecting or buying an item sets
 * TargetItem, which redraws the description label. Grid focus goes through m_nFocusCount when the
 * grid still has a reposition pending, and OnGridReposition applies it afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class View_UpgradeItems : MyUIUnit_MultiViewBase 
{
	private bool m_bCreate = false;
	/// <summary>
	/// Several Refresh calls made before the next Update are merged into one Refresh_impl run.
	/// </summary>
	private bool m_bRefresh = false;

	public bool IsCreateComplete { get; set; }

	// Property ------------------------
	// 아이템의 종류에 따라서 Child를 구별할 때 쓰는 헬퍼. 
	public ION.Rule.CATEGORY_TYPE CategoryType;
	
	// 보여질 Shop Item 개별 단위.
	public GameObject PrefabItemIcon;

	// Shop Item 아이콘 그리드.
	public UIGrid Grid_Item;

	// 삭제되는 SampleScript 때문에 paste 할 때 쓰는 것.
	public UIDragObject DragObjectScriptSample;

	// 해당 아이템에 대한 설명 텍스트.
	public UILabel TextItemDescription;

	public UpgradeBaseItem CurrentBaseItem;

	// OnGridReposition() 함수에서 쓰인다.
	private int m_nFocusCount = 0;
	// ----------------------------------

	// Internal operation, value ---------
	private System.Collections.ArrayList m_ItemUnits = new System.Collections.ArrayList();
	/// <summary>
	/// 0 means no item is selected, and the description then shows the default text.
	/// </summary>
	private uint m_idxItem = 0;
	public uint TargetItem
	{
		get
		{
			return m_idxItem;
		}
		// The description is redrawn even when the value has not changed.
		set
		{
			if( m_idxItem != value )
			{
				m_idxItem = value;
			}

			// 표시해주는 것만 새로.
			SetItemDescription( m_idxItem );
		}
	}

	// --------------------------------------

	// Functions -----------------------------
	protected ION.Share.CClientShareComponent ShareComponent
	{
		get
		{
			return ION.Share.CClientShareComponent.Instance;
		}
	}

	protected ION.Simulation.CClientSimulationComponent SimulationComponent
	{
		get
		{
			return ION.Simulation.CClientSimulationComponent.Instance;
		}
	}

	protected override void Start()
	{
		// m_bStarted guards against a second run, for example when Start is called again.
		if( m_bStarted )
		{
			return;
		}
		base.Start();

		if( !DragObjectScriptSample )
		{
			DragObjectScriptSample = base.GetComponentInChildren<UIDragObject>();
		}
		ION.Rule.CDebugRule.Assert( string.Empty, DragObjectScriptSample );

		IsCreateComplete = false;
	}

	public override void Show()
	{
		base.Show();

		// Set directly rather than through TargetItem, then the default description is drawn once.
		m_idxItem = 0;
		SetItemDescription( 0 );

		// Only field and house categories map to a role, and every other category passes
		// URT_UNKNOWN.
		CurrentBaseItem.SetItem( GetRoletypeByCategory( CategoryType ) );
	}

	public override void Init()
	{
		base.Init();
		if( !m_bCreate )
		{
			m_bCreate = true;
		}
		Refresh();
	}

	public override void Refresh()
	{
		base.Refresh();
		m_bRefresh = true;
	}

	protected override void Update()
	{
		base.Update();

		if( m_bRefresh )
		{
			m_bRefresh = false;
			Refresh_impl();
		}
	}
	
	private void Refresh_impl()
	{
		// IsCreateComplete stays false while the shop data lookup fails, so each refresh tries the
		// build again.
		if( !IsCreateComplete )
		{
			TargetItem = 0; 
			DoCreateShopIcon();
		}
		else
		{
			RefreshIcons();
			SetItemDescription( TargetItem );
		}
	}


	// Method --------------------------------
	public void DoCreateShopIcon()
	{
		// 일단 파괴한다...
		foreach( Shop_ItemUnit each in m_ItemUnits )
		{
			// Old icons are destroyed at once, not at frame end, so new children are the only ones
			// in the grid when it repositions.
			GameObject.DestroyImmediate( each.gameObject );
		}
		m_ItemUnits.Clear();
		
		ION.Share.CShopDataTable rShopDataTable = UITableHelper.instance.ShopDataTable;
		ION.Share.CShopData rShopData = null;
		if( ! rShopDataTable.LookupData( CategoryType, ref rShopData ) )
		{
			ION.Rule.CDebugRule.Error();
			return;
		}

		ION.Share.CShopTabIterator iterShopTab = rShopData.Iterator();

		foreach( ION.Share.CShopItem each in iterShopTab.ItemList )
		{
			GameObject goItemIcon = NGUITools.AddChild( Grid_Item.gameObject, PrefabItemIcon );
			UICheckbox UICheck = goItemIcon.GetComponent<UICheckbox>();
			// All icons share the grid as their radio root, so checking one unchecks the others.
			UICheck.radioButtonRoot = Grid_Item.transform;
			UICheck.eventReceiver = gameObject;

			Shop_ItemUnit trIconUnit = goItemIcon.GetComponent<Shop_ItemUnit>();
			m_ItemUnits.Add( trIconUnit );

			trIconUnit.ShopItem = each;

			// 준비된 UIDragObject의 Copy() 명령으로...
			UIDragObject dstUIDragObject = goItemIcon.AddComponent<UIDragObject>();
			dstUIDragObject.Copy( DragObjectScriptSample );
		}
		// Layout is requested here, so the RefreshIcons call below stores the focus for
		// OnGridReposition instead of setting it directly.
		Grid_Item.repositionNow = true;
		IsCreateComplete = true;

		RefreshIcons();
	}

	private void RefreshIcons()
	{
		if( !IsCreateComplete )
		{
			return;
		}

		List<uint> clearList = GetClearList();
		
		// Test mode uses the fixed level 15, and otherwise the land's own level is used.
		int nLandLevel = 15; // 원래 값은 '15' 였다.
		// 원래는 당연히 클라 상탯값을 따라가겠지만...
		// Test Mode일 때, 원래 0 인데, NULL 에러 뜨니까 일단 서버값을 따라간다.
		if( ! NGUI_Main.IsTest )
		{
			nLandLevel = SimulationComponent.Land.Level;
		}
		
		ION.Share.CItemData rItemData;

		uint idxItem = 0;
		bool bPossibleForBuy = false;
		// Positions count from 1 and only advance for items found in the item table. An idxFocus
		// of 0 means every listed item is already held.
		int nChildCounter = 1;
		int idxFocus = 0;

		foreach( Shop_ItemUnit eachShopItemUnit in m_ItemUnits )
		{
			idxItem = eachShopItemUnit.ItemIndex;
			
			ION.Rule.CDebugRule.Assert( string.Empty, idxItem != 0 );
			rItemData = null;
			if( ! UITableHelper.instance.ItemDataTable.LookupData( idxItem, ref rItemData ) )
			{
				ION.Rule.CDebugRule.Error( "Check ItemDataTree " + idxItem );
				continue;
			}

			// Locks are reset before each pass, so flags from an earlier refresh do not carry
			// over.
			eachShopItemUnit.Lock_Reset(); // lock 해제시키고...

			// 이미 가지고 있는 Item 체크하기.
			if( clearList.Contains( idxItem ) )
			{
				eachShopItemUnit.LockFlag = Shop_ItemUnit.LOCK_FLAG.AlreadyGet;
			}
			else if( ! bPossibleForBuy )
			{
				bPossibleForBuy = true;
				idxFocus = nChildCounter;

				UICheckbox eachUICheckbox = eachShopItemUnit.GetComponent<UICheckbox>();
				eachUICheckbox.ForceReset();
				eachUICheckbox.isChecked = true;
			}
			
			// 레벨을 체크한다.
			if( nLandLevel < rItemData.Level ) 
			{
				eachShopItemUnit.SetLockByLevel( rItemData.Level );
			}
			else if( idxFocus != nChildCounter )
			{
				// OnClick_Buy에서 recheck 하기땜에 전에께 이미 레벨락됐더라도, 클릭 시 상태는 정확하다.
				// Down cast, town/house/field 에서만 check.
				switch( CategoryType )
				{
				case ION.Rule.CATEGORY_TYPE.CATEGORY_TOWN:
				case ION.Rule.CATEGORY_TYPE.CATEGORY_HOUSE:
				case ION.Rule.CATEGORY_TYPE.CATEGORY_FIELD:
					if( ! eachShopItemUnit.IsLock )
					{
						eachShopItemUnit.LockFlag = Shop_ItemUnit.LOCK_FLAG.NeedBeforBuy;
					}
					break;
				}
			}

			if( ! NGUI_Main.IsTest )
			{
				// 가격 및 돈을 체크.
				ION.Simulation.CClientLand rLand = SimulationComponent.Land;
				switch( eachShopItemUnit.ShopItem.MoneyType )
				{
				case ION.Rule.MONEY_TYPE.MONEY_GOLD:
					ION.Share.CGoldPriceTable rGoldPriceTable = null;
					if( ! ShareComponent.LookupTable<ION.Share.CGoldPriceTable>( ION.Rule.TABLE_TYPE.GOLD_PRICE, ref rGoldPriceTable ) )
					{
						ION.Rule.CDebugRule.Error();
						// A missing price table or price row ends the whole pass, so later icons
						// and the grid focus are left as they were.
						return;
					}
					ION.Share.CGoldPrice rGoldPrice = null;
					if( ! rGoldPriceTable.LookupData( idxItem, ref rGoldPrice ) )
					{
						ION.Rule.CDebugRule.Error();
						return;
					}
					
					if( ! rLand.Money.IsEnoughGold( rGoldPrice.Gold ) )
					{
						eachShopItemUnit.LockFlag = Shop_ItemUnit.LOCK_FLAG.NoEnoughGold;
					}
					break;
					
				case ION.Rule.MONEY_TYPE.MONEY_GEM:
					ION.Share.CGemPriceTable rGemPriceTable = null;
					if( ! ShareComponent.LookupTable<ION.Share.CGemPriceTable>( ION.Rule.TABLE_TYPE.GEM_PRICE, ref rGemPriceTable ) )
					{
						ION.Rule.CDebugRule.Error();
						return;
					}
					ION.Share.CGemPrice rGemPrice = null;
					if( ! rGemPriceTable.LookupData( idxItem, ref rGemPrice ) )
					{
						ION.Rule.CDebugRule.Error();
						return;
					}
					
					if( ! rLand.Money.IsEnoughGem( rGemPrice.Gem ) ) 
					{
						eachShopItemUnit.LockFlag = Shop_ItemUnit.LOCK_FLAG.NoEnoughGem;
					}
					break;

				default:
					ION.Rule.CDebugRule.Error();
					return;
				}
			}
			else
			{
				// In test mode each icon gets a random flag from the first five LOCK_FLAG values
				// instead of a currency check.
				int randomNum = UnityEngine.Random.Range( 0, 5 );
				eachShopItemUnit.LockFlag = (Shop_ItemUnit.LOCK_FLAG)randomNum;
			}
			eachShopItemUnit.Lock_Set(); // lock 셋팅을하면서 가격 및 재화 처리.

			++nChildCounter;
		} // end foreach xrEachItem

		Grid_Item.ResetPosition();
		m_nFocusCount = 0;
		// While a reposition is pending the focus is stored for OnGridReposition, otherwise it is
		// applied now.
		if( Grid_Item.repositionNow )
		{
			m_nFocusCount = idxFocus;
		}
		else
		{
			Grid_Item.SetFocusIndex( idxFocus );
		}
	}

	// 선택한 게 실제로 NGUI에서 반영이 된 상태 (isChecked가 true인 상태)라서,
	// isChecked의 결과로 텍스트 설명을 업데이트 해도 된다.
	private void OnSelect_Item( bool bCheck )
	{
		// Unchecking an icon leaves TargetItem as it is.
		if( bCheck )
		{
			UICheckbox UICheck = UICheckbox.current;
			Shop_ItemUnit target = UICheck.GetComponent<Shop_ItemUnit>();
			TargetItem = target.ItemIndex;
		}
	}

	private void SetItemDescription( uint idxItem )
	{
		// 기본이라면...
		if( idxItem == 0 )
		{
			TextItemDescription.text = UIHelper.STR( 400070003u );
		}
		else
		{
			// 설명 업데이트
			string strDescription = UITableHelper.instance.GetItemDescription( idxItem );
			// csv 줄 바꿈 문자와는 ( \n ) 맞지 않아서 수동으로 넣어 둔 거니까 원래대로...
			TextItemDescription.text = strDescription.Replace( "\n", ", " );
		}
		
		LabelMover UILabelMove = TextItemDescription.GetComponent<LabelMover>();
		if( UILabelMove )
		{
			UILabelMove.Play();
		}
	}

	// 여기서는 구매 처리.
	private void OnClick_BuyItem( GameObject go )
	{
		Debug.Log("OnClick_BuyItem()");
		Shop_ItemUnit target = go.GetComponent<Shop_ItemUnit>();
		TargetItem = target.ItemIndex;

		// 이 함수가 호출되었다는건 구매하겠다는 건데, 곧,
		// D, T는 구매에 대한 GUI를 열고, DIalog의 class 내에서 직접 GUI를 열어주면 된다.
		if( target.IsLock )
		{
			// A level lock returns with no message. Gold and gem locks open the matching shortage
			// box.
			if( ! target.LevelLock )
			{
				if( target.IsGoldLock )
				{
					MessageBoxMgr.MB_NoEnoughGold(View_MB_Shortcut.CALL_TYPE.UnitUpgrade);
				}
				else if( target.IsGemLock )
				{
					MessageBoxMgr.MB_NoEnoughGem(View_MB_Shortcut.CALL_TYPE.UnitUpgrade);
				}
			}
			return;
		}

		// Test mode only shows a message with the item name and buys nothing.
		if( NGUI_Main.IsTest )
		{
			string strItemName = UITableHelper.instance.GetItemName( TargetItem );
			// 지급되었습니다.
			string strTooltip = UITableHelper.instance.GetMessageText( 100030 );
			
			strTooltip = UIHelper.STR( strTooltip, strItemName );
			
			Mgr_SystemMessage.SM( strTooltip );
			return;
		}
	
		// 1. 먼저 Shop에서 구매하려는 아이템을 찾고, 각각 Route를 타고 간다.
		ION.Share.CItemData rItemData = null;
		// An item missing from the item table ends the click with no message.
		if( ! UITableHelper.instance.ItemDataTable.LookupData( TargetItem, ref rItemData ) )
		{
			return;
		}

		// GUI에서 호출하였으나 Route를 보낼 곳은 GUIController 이므로, 일단 거기로 간다.
		GUIController_TownPage rController = GUIController_TownPage.This;
		ION.Rule.CDebugRule.Assert( string.Empty, rController != null );

		// Unit 이라면...
		if( rItemData.SortType == ION.Rule.ITEM_SORT_TYPE.IST_UNIT )
		{
			uint idxItem = TargetItem;

			ION.Share.CUnitItem rUnitItem = null;
			if( ! UITableHelper.instance.UnitItemTable.LookupData( idxItem, ref rUnitItem ) )
			{
				ION.Rule.CDebugRule.Error();
				return;
			}


			// Upgrade에 해당하는 녀석들이다.
			if( rUnitItem.RoleType == ION.Rule.UNIT_ROLE_TYPE.URT_HOUSE
			|| rUnitItem.RoleType == ION.Rule.UNIT_ROLE_TYPE.URT_FIELD )
			{
				rController.OnClick_Upgrade( rUnitItem.RoleType );
			}
			else
			{
				rController.OnClick_BuyUnit( TargetItem, target.ShopItem.MoneyType );
			}
		}

		// Block 이라면...
		else if( rItemData.SortType == ION.Rule.ITEM_SORT_TYPE.IST_BLOCK )
		{
			// The dialog is closed before extend mode starts for a block item.
			FindDlgThenClose();
			rController.StartExtendMode( TargetItem, target.ShopItem.MoneyType );
		}

		// 1st stage에서 이 경우는 없음.
		// item 이라면...
		else
		{
			// Plain items are refused while IsExistArea is true, and a buy is sent for a quantity
			// of 1. The purchase is recorded only when sending succeeds.
			if( SimulationComponent.IsExistArea() )
			{
				ION.Rule.CDebugRule.Error();
				return;
			}

			if( ! SimulationComponent.SendShopBuy( TargetItem, target.MoneyType, 1, true ) )
			{
				ION.Rule.CDebugRule.Error();
				return;
			}
			UIFlurryHelper.Record_ItemBuy_Normal( TargetItem, true );
		}
	}

	// 이미 가지고 있는 아이템들 삭제.

	private List<uint> GetClearList()
	{
		// Categories other than house, field and town return this empty list, so none of their
		// items counts as held.
		List<uint> arRemove = new List<uint>();

		// New Style 적용.
		// House, Field 의.. 순수하게 Upgrade 해당 테이블을 쓰는 경우.
		if( CategoryType == ION.Rule.CATEGORY_TYPE.CATEGORY_HOUSE )
		{
			// Test mode assumes level 2. A house at level 3 adds the items for rows 1, 2 and 3,
			// skipping any row that is missing.
			int nLevelHouse = 2;
			if( ! NGUI_Main.IsTest )
			{
				ION.Simulation.CClientUnit rUnit = null;
				if( SimulationComponent.Land.LookupUnit( ION.Rule.UNIT_ROLE_TYPE.URT_HOUSE, ref rUnit ) )
				{
					nLevelHouse = rUnit.Level;
				}
			}
			
			ION.Share.CHouseUnit rHouseUnit = null;
			ION.Share.CHouseUnitTable rHouseUnitTable = UITableHelper.instance.HouseUnitTable;
			
			// house는 자신의 level 이하의 모든 아이템을 clear 시킨다~
			for( int i = 1; i <= nLevelHouse; ++i )
			{
				if( rHouseUnitTable.LookupData( i, ref rHouseUnit ) )
				{
					arRemove.Add( rHouseUnit.ItemIndex ) ;
				}
			}
		}
		else if( CategoryType == ION.Rule.CATEGORY_TYPE.CATEGORY_FIELD )
		{
			int nLevelField = 2;

			if( ! NGUI_Main.IsTest )
			{
				ION.Simulation.CClientUnit rClientFieldUnit = null;
				if( SimulationComponent.Land.LookupUnit( ION.Rule.UNIT_ROLE_TYPE.URT_FIELD, ref rClientFieldUnit ) )
				{
					nLevelField = rClientFieldUnit.Level;
				}
			}
			
			ION.Share.CFieldUnit rFieldUnit = null;
			ION.Share.CFieldUnitTable rFieldUnitTable = UITableHelper.instance.FieldUnitTable;
			
			// field는 자신의 level 이하의 모든 아이템을 clear 시킨다~
			for( int i = 1; i <= nLevelField; ++i )
			{
				if( rFieldUnitTable.LookupData( i, ref rFieldUnit ) )
				{
					arRemove.Add( rFieldUnit.ItemIndex ) ;
				}
			}

		}
		else // Old Style.
		{
			// 이건 교역소 등...
			ION.Share.CShopDataTable rShopDataTable = UITableHelper.instance.ShopDataTable;
			ION.Share.CShopData rShopData = null;
			rShopDataTable.LookupData( CategoryType, ref rShopData );
			
			if( CategoryType == ION.Rule.CATEGORY_TYPE.CATEGORY_TOWN )
			{
				ION.Share.CTownUnitTable rTownUnitTable = null;
				if( !ION.Share.CClientShareComponent.Instance.LookupTable<ION.Share.CTownUnitTable>( ION.Rule.TABLE_TYPE.TOWN_UNIT, ref rTownUnitTable ) )
				{
					ION.Rule.CDebugRule.Error();
				}
				
				// 1. Gate ~ Area 를 얻는다.
				int countBlock = 5;

				if( ! NGUI_Main.IsTest )
				{
					ION.Simulation.CClientLand rLand = SimulationComponent.Land;
					// The block count minus one selects the town unit iterator, so 5 blocks gives
					// 4. Its item list is returned as it is.
					countBlock = rLand.BlockList.Count;
				}

				// 2. Gate ~ Area 를 기준으로 idxItemList를 받아 clearList로 쓴다.
				ION.Share.CTownUnitIterator iterTownUnit = rTownUnitTable.Iterator( countBlock - 1 );

				arRemove = iterTownUnit.ItemList;
			}
		}

		return arRemove;
	}

	private ION.Rule.UNIT_ROLE_TYPE GetRoletypeByCategory( ION.Rule.CATEGORY_TYPE eType )
	{
		switch( eType )
		{
		case ION.Rule.CATEGORY_TYPE.CATEGORY_FIELD:
			return ION.Rule.UNIT_ROLE_TYPE.URT_FIELD;
		case ION.Rule.CATEGORY_TYPE.CATEGORY_HOUSE:
			return ION.Rule.UNIT_ROLE_TYPE.URT_HOUSE;
		}
		// Categories other than field and house have no unit role.
		return ION.Rule.UNIT_ROLE_TYPE.URT_UNKNOWN;
	}

	// 리포지션이 끝났으면, 포커스를 셋팅한다.
	private void OnGridReposition()
	{
		// The stored focus is used once and then cleared, and a value of 0 leaves the focus
		// unchanged.
		if( m_nFocusCount != 0 )
		{
			Grid_Item.SetFocusIndex( m_nFocusCount );
			m_nFocusCount = 0;
		}
	}
}
