/*
 * Runs an enchant screen with two scrolling grids. One holds armor and weapons from avatars' slots
 * and the land inventory; the other holds enchant materials, with stones listed before cards. When
 * a grid settles on a cell, OnGridLerpFinish_* copies that cell's item into TargetItem_Icon or
 * StoneItem_Icon, which also drive the price and description text. OnClick_Enchant checks the pair
 * and sends SendWorkEnchant under the m_bRequest lock. OnWorkEnchant then plays the gauge, whose
 * end calls OnItemEnchant_impl to compare levels, show a message and refresh inventory.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class View_Enchant_BottomType : View_PrefabBase
{
	protected ION.Simulation.CClientSimulationComponent SimulationComponent
	{
		get
		{
			return ION.Simulation.CClientSimulationComponent.Instance;
		}
	}
	
	#region UIObject
	public class CTargetItemConfig
	{
		public ION.Simulation.CSimulationIdentity		idTarget_Avatar				= null;
		public ION.Simulation.CSimulationIdentity		idTarget_Item				= null;
	}
	
	public Unit_Enchant_Icon		TargetItem_Icon;
	public Unit_Enchant_Icon		StoneItem_Icon;

	public UIDragObject				SampleDragObject_Item;
	public UIGrid					ItemGrid_Item;

	public UIDragObject				SampleDragObject_Stone;
	public UIGrid					ItemGrid_Stone;
	
	public GameObject				prefabGridItem;
	
	public ItemNewDescriptionMgr	TextMgr_TargetItem;
	public ItemDescriptionMgr		TextMgr_StoneItem;
	
	public UILabel					TextGuide;
	public Unit_EnchantGauge_ForceSuccess	EnchantGaugeMgr;
	
	public UILabel					TextMoney;
	#endregion
	
	#region 스크롤뷰 캐싱 데이터
	/// <summary>
	/// Row objects in grid order; a cell with focus ID k sits at index k - 1 in these lists.
	/// </summary>
	ArrayList							m_arrayEquipmentItem				= new ArrayList();
	ArrayList							m_arrayStoneItem					= new ArrayList();
	#endregion
	
	#region Value
	/// <summary>
	/// Item passed in by OnWorkEnchant and used by the gauge and the result message.
	/// </summary>
	ION.Simulation.CClientItem				m_resultItem						= null;
	/// <summary>
	/// Target level saved just before the request; OnItemEnchant_impl compares the result against
	/// it.
	/// </summary>
	int									m_beforLevel						= 0;
	/// <summary>
	/// Set when an enchant request is sent; it blocks further enchants and closing until
	/// OnItemEnchant_impl or RefreshInventory clears it.
	/// </summary>
	bool								m_bRequest							= false;
	bool								m_bResult							= false;
	/// <summary>
	/// True when the rebuilt material list contains the selected stone; this stops
	/// OnGridReposition_Stone from moving the focus.
	/// </summary>
	bool								m_bFocus_Stone						= false;
	#endregion
	
	public override void Show()
	{
		base.Show();

		// Step 1 rebuilds the equipment grid and selects its first row; step 2 rebuilds materials
		// and keeps the current stone if it is still listed.
		SetStep1();
		SetStep2();
	}
	
	public override void RefreshInventory()
	{
		base.RefreshInventory();
		// Applies the same target again so its price and equipped flag follow its current state,
		// then rebuilds materials from the inventory.
		SetTargetItem(TargetItem_Icon.TargetItem);
		SetStep2();
		m_bRequest = false;
	}
	
	public override bool IsCanEscape()
	{
		// Escaping is refused while the gauge is running.
		if(EnchantGaugeMgr.IsEnchantNow == true)
			return false;
		
		return true;
	}
	
	void SetStep1()
	{
		TargetItem_Icon.SetItem( null );
		StoneItem_Icon.SetItem(null);
		ClearScroll_EquipmentItems();
		ClearScroll_StoneItems();
		HideGaugeBar();
		if(NGUI_Main.IsTest == false)
		{
			// One counter runs across avatars and the land inventory, so focus IDs are continuous:
			// 3 equipped items and 2 stored ones get IDs 1 to 5.
			int nCount							= 0;

			ION.Simulation.CClientLand pLand	= SimulationComponent.Land;
			
			// 캐릭터 장비
			foreach(ION.Simulation.CClientAvatar pAvatar in pLand.AvatarInventory.IterateContent())
			{
				AddGridItem_EquipmentItem(pAvatar.SlotInventory.IterateContent(), ref nCount);
			}
			
			AddGridItem_EquipmentItem(pLand.ItemInventory.IterateContent(), ref nCount);
		}
		else
		{
			// Test mode adds two fixed items with focus IDs 1 and 2.
			var pItem					= new ION.Simulation.CClientItem( new ION.Simulation.CSimulationIdentity( (ION.Rule.SOB_TYPE)14, (uint)1) );
			pItem.ItemIndex				= 11027;
			pItem.Level					= 5;
			AddItemIcon(m_arrayEquipmentItem, ItemGrid_Item, SampleDragObject_Item, pItem, 1);
			
			pItem						= new ION.Simulation.CClientItem( new ION.Simulation.CSimulationIdentity( (ION.Rule.SOB_TYPE)14, (uint)2) );
			pItem.ItemIndex				= 11028;
			pItem.Level					= 3;
			AddItemIcon(m_arrayEquipmentItem, ItemGrid_Item, SampleDragObject_Item, pItem, 2);
		}
		
		// When any row exists, the first one becomes the target.
		if(ItemGrid_Item.transform.childCount >= 1)
		{
			OnGridLerpFinish_EquipmentItem(1);
		}
		
		ItemGrid_Item.repositionNow			= true;
	}
	
	void AddGridItem_EquipmentItem(System.Collections.Generic.IEnumerable<ION.Simulation.CSimulationObject> rContent, ref int nCount)
	{
		foreach(ION.Simulation.CClientItem pItem in rContent)
		{
			if(pItem.SortType != ION.Rule.ITEM_SORT_TYPE.IST_EQUIPMENT)
			{
				continue;
			}
			
			switch(pItem.SlotType)
			{
				case ION.Rule.EQUIP_TYPE.EQUIP_ARMOR:
				case ION.Rule.EQUIP_TYPE.EQUIP_WEAPON:
					AddItemIcon(m_arrayEquipmentItem, ItemGrid_Item, SampleDragObject_Item, pItem, ++nCount);
					break;
			}
		}
	}
	
	void AddItemIcon(System.Collections.ArrayList itemList, UIGrid grid, UIDragObject sampleDragObj, ION.Simulation.CClientItem rItem, int focusID)
	{
		// Each cell gets its item, a focus button that points back at the grid with the given ID,
		// and its own drag component copied from the sample. It is then appended, so list position
		// and ID stay one apart.
		GameObject pNGUIItem					= NGUITools.AddChild_FarAway(grid.gameObject, prefabGridItem);
		var pItemIcon							= pNGUIItem.GetComponent<Unit_Enchant_Icon>();
		pItemIcon.SetItem(rItem);
		var pFocus								= pNGUIItem.GetComponent<UIButton_GridFocus>();
		pFocus.targetGrid						= grid;
		pFocus.ID								= focusID;
		
		var pDragObj							= pNGUIItem.AddComponent<UIDragObject>();
		pDragObj.Copy(sampleDragObj);
		itemList.Add(pNGUIItem);
	}
	
	void SetStep2()
	{
		ClearScroll_StoneItems();
		
		if(NGUI_Main.IsTest == false)
		{
			if(StoneItem_Icon.TargetItem != null)
			{
				UIHelper.Log("Current StoneItem : " + StoneItem_Icon.TargetItem.ItemIndex.ToString());
			}
			
			ION.Simulation.CClientLand pLand		= SimulationComponent.Land;
			var listCards						= new System.Collections.ArrayList();
			ION.Share.CMaterialItem pMaterial	= null;
			int nCount							= 0;
			// Focus starts at 0 and changes only if the selected stone or card is found among the
			// rebuilt cells.
			ItemGrid_Stone.FocusItemIndex		= 0;
			foreach(ION.Simulation.CClientItem pItem in pLand.ItemInventory.IterateContent())
			{
				if(pItem.SortType != ION.Rule.ITEM_SORT_TYPE.IST_MATERIAL)
				{
					continue;
				}
				
				if(UITableHelper.instance.MaterialItemTable.LookupData(pItem.ItemIndex, ref pMaterial) == false)
				{
					continue;
				}
				
				// Stones are added as they are met, while cards are collected and appended after
				// the loop, so every stone comes before every card.
				if( pMaterial.MaterialType == ION.Rule.MATERIAL_TYPE.MATERIAL_ENCHANT_STONE )
				{
					AddItemIcon(m_arrayStoneItem, ItemGrid_Stone, SampleDragObject_Stone, pItem, ++nCount);
					
					if(pItem.Self.IsSame(StoneItem_Icon.ItemID) == true)
					{
						ItemGrid_Stone.FocusItemIndex = nCount;
						m_bFocus_Stone			= true;
					}
				}
				else if( pMaterial.MaterialType == ION.Rule.MATERIAL_TYPE.MATERIAL_ENCHANT_CARD )
				{
					listCards.Add(pItem);
				}
			}
			
			foreach(ION.Simulation.CClientItem pCard in listCards)
			{
				AddItemIcon(m_arrayStoneItem, ItemGrid_Stone, SampleDragObject_Stone, pCard, ++nCount);
				
				if(pCard.Self.IsSame(StoneItem_Icon.ItemID) == true)
				{
					ItemGrid_Stone.FocusItemIndex	= nCount;
					m_bFocus_Stone				= true;
				}
			}
		}
		else
		{
			int nCount							= 0;
			
			var pItem						= new ION.Simulation.CClientItem( new ION.Simulation.CSimulationIdentity( (ION.Rule.SOB_TYPE)14, 1) );
			pItem.ItemIndex					= 29000;
			pItem.Number					= 5;
			AddItemIcon(m_arrayStoneItem, ItemGrid_Stone, SampleDragObject_Stone, pItem, ++nCount);
			
			pItem							= new ION.Simulation.CClientItem( new ION.Simulation.CSimulationIdentity( (ION.Rule.SOB_TYPE)14, 2) );
			pItem.ItemIndex					= 29001;
			pItem.Number					= 5;
			AddItemIcon(m_arrayStoneItem, ItemGrid_Stone, SampleDragObject_Stone, pItem, ++nCount);
			
			pItem							= new ION.Simulation.CClientItem( new ION.Simulation.CSimulationIdentity( (ION.Rule.SOB_TYPE)14, 3) );
			pItem.ItemIndex					= 29002;
			pItem.Number					= 5;
			AddItemIcon(m_arrayStoneItem, ItemGrid_Stone, SampleDragObject_Stone, pItem, ++nCount);
			// Test mode finds the selected stone among the three fixed cells by identity and
			// focuses its ID.
			foreach(GameObject pUnit in m_arrayStoneItem)
			{
				var pItemIcon					= pUnit.GetComponent<Unit_Enchant_Icon>();
				if(pItemIcon.ItemID.IsSame(StoneItem_Icon.ItemID) == true)
				{
					var pFocus					= pUnit.GetComponent<UIButton_GridFocus>();
					ItemGrid_Stone.FocusItemIndex	= pFocus.ID;
					
					break;
				}
			}
		}
		
		ItemGrid_Stone.repositionNow		= true;

		// A focus below 2 means the selected material was not found or is the first cell, so the
		// first cell is chosen, or the stone is cleared if the grid is empty. Example: with stones
		// A and B, card C and C selected, focus is 3 and this block is skipped.
		if(ItemGrid_Stone.FocusItemIndex < 2)
		{
			if(ItemGrid_Stone.transform.childCount > 0)
			{
				OnGridLerpFinish_StoneItem(1);
			}
			else
			{
				SetStoneItem(null);
			}
		}
	}
	
	void ClearScroll_EquipmentItems()
	{
		foreach(GameObject pObj in m_arrayEquipmentItem)
		{
			// Rows are destroyed at once, so the child counts checked after rebuilding do not
			// include rows waiting for destruction.
			DestroyImmediate(pObj);
		}
		m_arrayEquipmentItem.Clear();
		ItemGrid_Item.ResetPosition();
	}
	
	void ClearScroll_StoneItems()
	{
		foreach(GameObject pObj in m_arrayStoneItem)
		{
			DestroyImmediate(pObj);
		}
		m_arrayStoneItem.Clear();
		ItemGrid_Stone.ResetPosition();
		// Clearing the list also forgets that a selected stone was found.
		m_bFocus_Stone							= false;
	}
	
	void OnClick_Enchant()
	{
		if(NGUI_Main.IsTest == true)
		{
			// Test mode skips every check: Random.Range(0, 2) returns 0 or 1, so success is a coin
			// flip, and the gauge starts from level 2.
			m_bResult					= Random.Range(0, 2) == 1;
			
			m_resultItem				= TargetItem_Icon.TargetItem;
			ShowGaugeBar();
			EnchantGaugeMgr.SetItem( TargetItem_Icon.TargetItem, 2 );
			EnchantGaugeMgr.StartGauge(m_bResult, OnItemEnchant_impl);
			
			return ;
		}
		
		if(m_bRequest == true)
		{
			return;
		}
		
		// Both icons must hold an item; an empty icon has a null ItemID.
		if(TargetItem_Icon.ItemID == null)
		{
			MessageBoxMgr.MB_Error(400030004);
			return;
		}
		
		if(StoneItem_Icon.ItemID == null)
		{
			MessageBoxMgr.MB_Error(400030001);
			return;
		}
		
		// 강화 가능 레벨인지
		int	nCurrentLevel						= TargetItem_Icon.TargetItem.Level;
		// Level 30 is the cap; no request is sent for an item at or above it.
		if(nCurrentLevel >= 30)
		{
			MessageBoxMgr.MB_Error(400030008);
			return;
		}

		// BEGIN 인첸트에 필요한 금액 계산
		ION.Simulation.CClientLand	pLand				= SimulationComponent.Land;
		ION.Rule.CDebugRule.Assert(pLand != null);

		var pPrice								= new ION.Rule.CMoneyBundle();
		ION.Rule.CDebugRule.Assert(pPrice != null);
		
		if(TargetItem_Icon.TargetItem.PriceEnchant( ref pPrice ) == false )
		{
			ION.Rule.CDebugRule.Error();
			return;
		}
		// END
		
		if(pLand.Money.IsEnoughGold(pPrice.Gold) == false)
		{
			MessageBoxMgr.MB_NoEnoughGold(View_MB_Shortcut.CALL_TYPE.ItemEnchant);
			return;
		}
		
		// 메세지 박스로 날리지 않고
		// 메세지 박스에 있는 인첸트 진행 화면을 노출시킨다.		
		ION.Simulation.CClientItem pItemStone	= StoneItem_Icon.TargetItem;
		
		ION.Share.CMaterialItem pMaterial	= null;
		// If the material is missing from the table, nothing happens; otherwise the level is saved
		// first so the result can be compared.
		if(UITableHelper.instance.MaterialItemTable.LookupData(pItemStone.ItemIndex, ref pMaterial) == true)
		{
			m_beforLevel						= nCurrentLevel;
			
			if( pMaterial.MaterialType == ION.Rule.MATERIAL_TYPE.MATERIAL_ENCHANT_STONE )
			{			
				ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, "SendWorkEnchant() Target : " + TargetItem_Icon.TargetItem.ItemIndex + "   Stone : " + StoneItem_Icon.TargetItem.ItemIndex);
				// A failed send logs an error and leaves the lock clear; only a request that was
				// sent sets m_bRequest.
				if(SimulationComponent.SendWorkEnchant( TargetItem_Icon.ItemID, StoneItem_Icon.ItemID) == false)
				{
					ION.Rule.CDebugRule.Error();
					return ;
				}
				m_bRequest							= true;
			}
			else if(pMaterial.MaterialType == ION.Rule.MATERIAL_TYPE.MATERIAL_ENCHANT_CARD)
			{
				ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, "SendWorkIntensify() Target : " + TargetItem_Icon.TargetItem.ItemIndex + "   Stone : " + StoneItem_Icon.TargetItem.ItemIndex);
				// The card branch sends nothing, so the lock stays clear.
				m_bRequest						= false;
			}
		}
	}
	
	public bool OnWorkEnchant(ION.Simulation.CClientItem rItem, bool bResult)
	{
		// Stores the outcome and starts the gauge from the saved level; OnItemEnchant_impl runs
		// when the gauge finishes.
		m_resultItem						= rItem;
		m_bResult							= bResult;
		
		// 연출
		ShowGaugeBar();
		EnchantGaugeMgr.SetItem( m_resultItem, m_beforLevel );
		EnchantGaugeMgr.StartGauge(bResult, OnItemEnchant_impl);
		
		return true;
	}
	
	void OnItemEnchant_impl()
	{
		ION.Simulation.CClientItem pResultItem		= m_resultItem;
		
		if(NGUI_Main.IsTest == false)
		{			
			// 서버에서 로직을 처리 할 경우
			ION.Simulation.CClientLand pLand		= SimulationComponent.Land;
			// Mission progress is counted by the item's slot type; a failure only logs an error,
			// and the result is still shown.
			if( pLand.MissionInventory.PerformItemEnchant( pResultItem.SlotType ) == false )
			{
				ION.Rule.CDebugRule.Error();
			}
		}

		string boxMessage				= null;
		// The message depends on the level change: with a saved level of 7, a result of 8 gives
		// the first text, 7 the second and 6 the third.
		if(pResultItem.Level > m_beforLevel)
		{
			boxMessage					= UIHelper.STR(400030002, UITableHelper.instance.GetItemName(pResultItem));
		}
		else if(pResultItem.Level == m_beforLevel)
		{
			boxMessage					= UIHelper.STR(400030009, UITableHelper.instance.GetItemName(pResultItem));
		}
		else
		{
			boxMessage					= UIHelper.STR(400030003, UITableHelper.instance.GetItemName(pResultItem));
		}
		
		// The lock clears before the OK box appears; the box's callback hides the gauge, and the
		// inventory refresh follows.
		m_bRequest						= false;
		MessageBoxMgr.MB_OK(boxMessage, gameObject, "MessageboxOK_CB");
		
		DlgMgr.instance.RefreshInventory();
	}
	
	void MessageboxOK_CB()
	{
		HideGaugeBar();
	}
	
	void OnClick_Close()
	{
		// Closing is blocked while a request is pending or the gauge is running.
		if(m_bRequest == true)
		{
			return;
		}
		
		if(EnchantGaugeMgr.IsEnchantNow == true)
			return;
		
		Close();
	}
	#region Scroll
	void OnGridLerpFinish_EquipmentItem(int nFocusIndex)
	{
		// Grid focus is 1-based; an index outside the equipment list leaves the target unchanged.
		int nIndex								= nFocusIndex-1;
		if(nIndex >= 0 && nIndex < m_arrayEquipmentItem.Count)
		{
			GameObject pObj						= m_arrayEquipmentItem[nIndex] as GameObject;
		
			var pItemIcon						= pObj.GetComponent<Unit_Enchant_Icon>();
			SetTargetItem(pItemIcon.TargetItem);
			
			string		strSoundItemSelect		= UITableHelper.instance.GetItemSound(pItemIcon.ItemIcon.ItemIndex);
			ION_GameSoundManager.PlaySoundOneshot_ForUI(strSoundItemSelect);
		}
	}
	
	void OnGridLerpFinish_StoneItem(int nFocusIndex)
	{
		// Same mapping for materials, except that an out-of-range focus clears the stone.
		int nIndex								= nFocusIndex-1;
		if(nIndex >= 0 && nIndex < m_arrayStoneItem.Count)
		{
			GameObject pObj						= m_arrayStoneItem[nIndex] as GameObject;
			
			var pItemIcon						= pObj.GetComponent<Unit_Enchant_Icon>();
			SetStoneItem(pItemIcon.TargetItem);
			
			string		strSoundItemSelect		= UITableHelper.instance.GetItemSound(pItemIcon.ItemIcon.ItemIndex);
			ION_GameSoundManager.PlaySoundOneshot_ForUI(strSoundItemSelect);
		}
		else
		{
			SetStoneItem(null);
		}
	}
	#endregion
	
	void SetTargetItem(ION.Simulation.CClientItem rTargetItem)
	{
		bool bEquiped									= false;
		
		if(rTargetItem != null)
		{
			
			if(NGUI_Main.IsTest == false)
			{
				// FindItemByID sets bEquiped for the item; in test mode it stays false.
				UIHelper.FindItemByID( rTargetItem.Self, ref bEquiped );
			}
			
			var pPrice									= new ION.Rule.CMoneyBundle();
			ION.Rule.CDebugRule.Assert(pPrice != null);
			
			// If pricing fails, the method returns before updating the icon and description, so
			// they keep the previous target.
			if(rTargetItem.PriceEnchant( ref pPrice ) == false )
			{
				ION.Rule.CDebugRule.Error();
				return;
			}
			
			bool bSatisfy						= false;
			// Only the gold price is shown, matching the gold check in OnClick_Enchant.
			TextMoney.text						= UIHelper.GetString_PriceGold(pPrice.Gold, ref bSatisfy);
			
			TextGuide.text									= UIHelper.STR(400030006);
		}
		else
		{
			TextGuide.text									= UIHelper.STR(400030005);
			UIHelper.ClearLabel(TextMoney);
		}
		
		TargetItem_Icon.SetItem(rTargetItem, bEquiped);
		TextMgr_TargetItem.SetItem(rTargetItem, bEquiped);
	}
	
	void SetStoneItem(ION.Simulation.CClientItem rStoneItem)
	{
		StoneItem_Icon.SetItem(rStoneItem, false);
		// The description receives the stone with no avatar.
		TextMgr_StoneItem.SetItem(null as ION.Simulation.CClientAvatar, rStoneItem);
	}
	
	void HideGaugeBar()
	{
		NGUITools.SetActive(EnchantGaugeMgr.gameObject, false);
	}

	void ShowGaugeBar()
	{
		// Activates the gauge, then resets it through Init.
		NGUITools.SetActive(EnchantGaugeMgr.gameObject, true);
		EnchantGaugeMgr.Init();
	}

	public override void OnFinish_Move()
	{
		base.OnFinish_Move();
	}

	public void OnGridReposition_Item()
	{
		// After a reposition with two or more rows, focus moves to the second cell.
		if(ItemGrid_Item.transform.childCount >= 2)
		{
			ItemGrid_Item.SetFocusIndex(2);
		}
	}

	public void OnGridReposition_Stone()
	{
		// Material focus moves only when no selected stone was found, so a kept selection is not
		// overridden.
		if(m_bFocus_Stone == false && ItemGrid_Stone.transform.childCount >= 2)
		{
			ItemGrid_Stone.SetFocusIndex(2);
		}
	}
}
