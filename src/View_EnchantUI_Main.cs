/*
 * Lists armor and weapons from avatars' slots and the land inventory as rows in one radio group.
 * Picking a row makes it the target, fills its next-level text and price, and opens a description
 * popup. The checked tab decides how OnClick_Enchant pays: 1 in gems, 2 in gold, 3 with a stone.
 * s_SelectedTabID keeps that choice between openings. Init clears and rebuilds the rows, then
 * waits to preselect the configured target until the parent view stops moving.
 */
using UnityEngine;
using System.Collections;


public class View_EnchantUI_Main : MyUIUnit_MultiViewBase
{
	protected ION.Simulation.CClientSimulationComponent SimulationComponent
	{
		get
		{
			return ION.Simulation.CClientSimulationComponent.Instance;
		}
	}
	
	#region Public Var
	public GameObject		prefabItem;
	public UITable			tableItems;
	public UIDragObject		sampleDragObject;
	public UICheckbox[]		tabs				= new UICheckbox[0];
	
	public ItemUnit_Simulation targetIcon;
	public GameObject		targetIcon_On;
	public GameObject		targetIcon_Off;

	public UILabel			Text_Gem;
	public UILabel			Text_Gold;
	public UILabel			Text_Stone;
	#endregion

	#region Private Var
	/// <summary>
	/// Item index counted by SetStoneTab and looked up in the land inventory when enchanting on tab
	/// 3.
	/// </summary>
	const uint				mItemNumer_Stone				= 29000;
	const string			strAnimationName_Success		= "Item_Forge_complete";
	const string			strAnimationName_fail			= "Item_Forge_fail";
	
	ArrayList				m_Items							= new ArrayList();
	
	int						m_nCurrentTab					= 1;
	ION.Simulation.CClientItem	m_TargetItem;
	/// <summary>
	/// Tested by OnClick_Enchant; RefreshInventory clears it.
	/// </summary>
	bool					m_bRequest						= false;
	
	public GameObject		prefabEnchantEffect;
	GameObject				m_EffectObject					= null;
	AnimationAgent			m_animationAgent				= null;
	#endregion
	
	/// <summary>
	/// Stone count from the land inventory, refreshed by SetStoneTab; tab 3 refuses to enchant when
	/// it is 0 or less.
	/// </summary>
	int m_nStoneCount;
	public UILabel Text_StoneTap;
	
	
	/// <summary>
	/// Static, so a tab chosen in OnSelect_Tab or by View_EnchantUI_Select survives between
	/// openings; Init_Impl checks the tab with this ID.
	/// </summary>
	public static int s_SelectedTabID = 1;
	public GameObject prefabItemPopupMgr;
	ItemPopupDescriptionMgr m_ItemPopupMgr;
	public GameObject posItemPopupMgr;
	public UILabel Text_NextLevel;
	
	protected override void Start()
	{
		// The guard makes repeat calls do nothing, so only one popup manager is created.
		if(IsStarted == true)
			return;
		
		base.Start();
		
		// Init, Clear and SetTargetItem all use m_ItemPopupMgr, so this must run before them; the
		// popup starts closed.
		GameObject	pItemPopupMgr		= NGUITools.AddChild(posItemPopupMgr, prefabItemPopupMgr);
		m_ItemPopupMgr					= pItemPopupMgr.GetComponentInChildren<ItemPopupDescriptionMgr>();
		m_ItemPopupMgr.Close();
	}
	
	public override void Show()
	{
		base.Show();
		
		// Routes all NGUI events to this object while it is shown, so OnSelect sees taps anywhere
		// and can close the popup.
		UICamera.genericEventHandler		= gameObject;
	}
	
	public override void Hide()
	{
		base.Hide();
		
		// Drops the routing so the hidden view no longer receives events.
		UICamera.genericEventHandler		= null;
	}
	
	protected override void Update()
	{
		base.Update();
		
		// Preselecting waits until the parent has stopped moving; the flag is then cleared, so it
		// runs once per Init.
		if(m_bDelayInit == true && Parent.IsMovingNow == false)
		{
			DelayInit();
			m_bDelayInit			= false;
		}
	}
	
	public override void Init()
	{
		base.Init();
		
		// The target is cleared and the stone count read before Clear destroys the old rows and
		// Init_Impl builds new ones.
		SetTargetItem(null);
		SetStoneTab();
		Clear();
		Init_Impl();
		
		m_bDelayInit					= true;
	}
	
	bool m_bDelayInit						= false;
	void DelayInit()
	{
		var pConfig = (View_EnchantUI.Config)UserData;
		if(pConfig.idTarget != null)
		{
			// Checks the checkbox of the row whose item matches idTarget; the radio group leaves
			// the other rows unchecked.
			foreach(GameObject pItem in m_Items)
			{
				var itemUnit		= pItem.GetComponent<ItemUnit_Simulation>();
				if(itemUnit.TargetItem.Self.IsSame(pConfig.idTarget) == true)
				{
					var pUICheckbox	= pItem.GetComponent<UICheckbox>();
					pUICheckbox.isChecked = true;
					
					break;
				}
			}
		}
	}
	
	void Init_Impl()
	{
		SetTargetItem(null);
		SetStoneTab();
		
		var pConfig = (View_EnchantUI.Config)UserData;
		
		// Restores the last payment tab by checking the tab whose ID matches s_SelectedTabID.
		for(int i = 0, count	= tabs.Length; i < count; ++i)
		{
			if(tabs[i].ID == s_SelectedTabID)
			{
				tabs[i].isChecked		= true;
			}
		}
					
		// In test mode the list stays empty.
		if(NGUI_Main.IsTest == true)
		{
			return;
		}

		// Equipped items come first and are marked equipped but never preselected; only
		// land-inventory items can match the configured target.
		ION.Simulation.CClientLand pLand		= SimulationComponent.Land;
		ION.Simulation.CAvatarIterator Iter	= pLand.AvatarInventory.Iterator();
		for(int j = 0, countJ = Iter.AvatarList.Count; j < countJ; ++j)
		{
			ION.Simulation.CClientAvatar pAvatar = Iter.AvatarList[j];
			foreach(ION.Simulation.CClientItem pItem in pAvatar.SlotInventory.IterateContent())
			{
				if(pItem.SortType != ION.Rule.ITEM_SORT_TYPE.IST_EQUIPMENT)
				{
					continue;
				}
				
				switch(pItem.SlotType)
				{
					case ION.Rule.EQUIP_TYPE.EQUIP_ARMOR:
					case ION.Rule.EQUIP_TYPE.EQUIP_WEAPON:
						AddItems(pItem, true, false);
						break;
				}
			}
		}

		foreach(ION.Simulation.CClientItem pItem in pLand.ItemInventory.IterateContent())
		{
			if(pItem.SortType != ION.Rule.ITEM_SORT_TYPE.IST_EQUIPMENT)
			{
				continue;
			}
			
			switch(pItem.SlotType)
			{
				case ION.Rule.EQUIP_TYPE.EQUIP_ARMOR:
				case ION.Rule.EQUIP_TYPE.EQUIP_WEAPON:
					AddItems(pItem, false, pItem.Self.IsSame(pConfig.idTarget));
					break;
			}
		}
		
		tableItems.repositionNow = true;
	}
	
	public override void RefreshInventory()
	{
		base.RefreshInventory();
		
		// Each row re-reads its item, and then the target is applied again, so the level text and
		// price follow the item's new level.
		foreach(GameObject pItem in m_Items)
		{
			var itemUnit				= pItem.GetComponent<ItemUnit_Simulation>();
			itemUnit.Refresh();
		}
		
		SetTargetItem(m_TargetItem);
		SetStoneTab();
		m_bRequest = false;
	}
	
	void AddItems(ION.Simulation.CClientItem pItem, bool bEquiped, bool bSelected)
	{
		GameObject pNGUIItem			= NGUITools.AddChild(tableItems.gameObject, prefabItem);
		var pUICheckbox					= pNGUIItem.GetComponent<UICheckbox>();
		
		pUICheckbox.ForceReset();
		// The table transform is the radio root, so checking one row unchecks the rest; both
		// checkbox messages go to this view.
		pUICheckbox.radioButtonRoot		= tableItems.transform;
		pUICheckbox.eventReceiver		= gameObject;
		pUICheckbox.activeMessage		= "OnSelect_Item";
		pUICheckbox.clickMessage		= "OnDoubleClick_Item";
		pUICheckbox.isChecked			= bSelected;
		
		var pDragObj					= pNGUIItem.AddComponent<UIDragObject>();
		pDragObj.Copy(sampleDragObject);
		
		var itemUnit = pNGUIItem.GetComponent<ItemUnit_Simulation>();
		itemUnit.SetItem(pItem, false);
		itemUnit.IsEquiped				= bEquiped;
		
		m_Items.Add(pNGUIItem);
	}

	void Clear()
	{
		foreach(GameObject pItem in m_Items)
		{
			// DestroyImmediate removes the rows at once rather than at the end of the frame, so
			// the rebuild in the same call does not share the table with stale rows.
			DestroyImmediate(pItem);
		}
		m_Items.Clear();

		ClearPrice();
		m_ItemPopupMgr.Close();
	}
	
	void ClearPrice()
	{
		UIHelper.ClearLabel(Text_Gem, true);
		UIHelper.ClearLabel(Text_Gold, true);
		UIHelper.ClearLabel(Text_Stone, true);
		UIHelper.ClearLabel(Text_StoneTap);
	}
	
	void SetPrice(ION.Simulation.CClientItem rItem)
	{
		var pPrice								= new ION.Rule.CMoneyBundle();
		ION.Rule.CDebugRule.Assert(pPrice != null);
		
		// If pricing fails, an error is logged and the labels keep their previous text.
		if(rItem.PriceEnchant( ref pPrice ) == false )
		{
			ION.Rule.CDebugRule.Error();
			return;
		}
		
		Text_Gem.text							= UIHelper.GetString_PriceGem(pPrice.Gem);
		Text_Gold.text							= UIHelper.GetString_PriceGold(pPrice.Gold);
		// The stone cost is one; when m_nStoneCount is 0 it is shown through Func_MoneyLock
		// instead of as plain "1".
		Text_Stone.text							= m_nStoneCount > 0 ? "1" : UIString.Color.Func_MoneyLock(1);
	}
	
	#region Message
	void OnSelect_Item(bool isSelected)
	{
		// Only a row that becomes checked acts: UICheckbox.current names it, the popup opens at it
		// and it becomes the target.
		if(isSelected == true)
		{		
			var	pCheckbox						= UICheckbox.current;
			
			var itemUnit						= pCheckbox.GetComponent<ItemUnit_Simulation>();
			m_ItemPopupMgr.Open(itemUnit.transform);
			SetTargetItem(itemUnit.TargetItem);
		}	
	}
	
	void OnDoubleClick_Item(GameObject go)
	{
		// A double click selects again only when the popup is closed, for example after OnSelect
		// closed it.
		if(m_ItemPopupMgr.IsOpened == false)
		{
			OnSelect_Item(true);
		}
	}
	
	void OnSelect_Tab(bool isSelected)
	{
		if(isSelected == true)
		{
			var	pCheckbox					= UICheckbox.current;
			// Both the instance tab and the static one are set, so the choice applies now and is
			// restored next time.
			m_nCurrentTab					= pCheckbox.ID;
			s_SelectedTabID	= pCheckbox.ID;
		}
	}
	#endregion

	void SetTargetItem(ION.Simulation.CClientItem rItem)
	{
		m_ItemPopupMgr.SetItem(null as ION.Simulation.CClientAvatar, rItem);
		m_TargetItem						= rItem;
		
		if(m_TargetItem != null)
		{
			NGUITools.SetActive(targetIcon_On, true);
			NGUITools.SetActive(targetIcon_Off, false);
			
			targetIcon.SetItem(m_TargetItem);

			// Level 30 is the cap. Level 12 shows the text for 12 to 13, while 30 or more shows
			// another text and returns before SetPrice, so the price labels are not updated.
			if(rItem.Level < 30)
			{
				Text_NextLevel.text				= UIHelper.UI_STR(300001012, rItem.Level, rItem.Level+1);
			}
			else
			{
				Text_NextLevel.text				= UIHelper.UI_STR(300001013);
				return ;
			}
			
			SetPrice(m_TargetItem);
		}
		else
		{
			NGUITools.SetActive(targetIcon_On, false);
			NGUITools.SetActive(targetIcon_Off, true);
			
			ClearPrice();
		}
	}
	
	#region Button Event
	void OnClick_Enchant()
	{
		if(m_bRequest == true)
		{
			return;
		}
		
		if(m_TargetItem == null)
		{
			MessageBoxMgr.MB_Error(400030004);
			return;
		}
		
		int	nCurrentLevel						= m_TargetItem.Level;
		// This is the same cap of 30 as in SetTargetItem; such an item is rejected before any
		// price is asked.
		if(nCurrentLevel >= 30)
		{
			MessageBoxMgr.MB_Error(400030008);
			return;
		}

		// 가격 계산
		// BEGIN 인첸트에 필요한 금액 계산
		ION.Simulation.CClientLand	pLand				= SimulationComponent.Land;
		ION.Rule.CDebugRule.Assert(pLand != null);

		var pPrice									= new ION.Rule.CMoneyBundle();
		ION.Rule.CDebugRule.Assert(pPrice != null);
		
		// PriceEnchant fills the gem and gold costs that the tab checks below use.
		if(m_TargetItem.PriceEnchant( ref pPrice ) == false )
		{
			ION.Rule.CDebugRule.Error();
			return;
		}
		// END

		#region current enchant type
		if( m_nCurrentTab == 1 )
		{
			// Tab 1 pays in gems and tab 2 in gold; each checks the land's balance before sending
			// the reinforce request.
			if(pLand.Money.IsEnoughGem(pPrice.Gem) == false)
			{
					MessageBoxMgr.MB_NoEnoughGem( View_MB_Shortcut.CALL_TYPE.ItemEnchant );
				return;
			}
			
			SimulationComponent.SendWorkReinforce(m_TargetItem.Self, ION.Rule.MONEY_TYPE.MONEY_GEM);
		}
		else if(m_nCurrentTab == 2)
		{
			if(pLand.Money.IsEnoughGold(pPrice.Gold) == false)
			{
				MessageBoxMgr.MB_NoEnoughGold(View_MB_Shortcut.CALL_TYPE.ItemEnchant);
				return;
			}
			
			SimulationComponent.SendWorkReinforce(m_TargetItem.Self, ION.Rule.MONEY_TYPE.MONEY_GOLD);
		}
		else if(m_nCurrentTab == 3)
		{
			// 돌 개수 체크.
			if(m_nStoneCount <= 0)
			{
				// The error message names the stone item.
				MessageBoxMgr.MB_Error( UIHelper.STR( 100039, UITableHelper.instance.GetItemName( mItemNumer_Stone ) ));
				return;
			}
			
			ION.Simulation.CClientItem pStone						= null;
			// Sends the enchant with a stone found in the land inventory; if none is found,
			// nothing is sent.
			if ( UIHelper.LookItemFromLandInventory(mItemNumer_Stone, ref pStone) == true )
			{
				SimulationComponent.SendWorkEnchant( m_TargetItem.Self, pStone.Self);
			}
		}
		#endregion
		
		// Records the tab and item index through UIFlurryHelper, then closes this view.
		UIFlurryHelper.Record_ItemEnchant( m_nCurrentTab, m_TargetItem.ItemIndex );
	
		Close();
	}
	
	void OnAnimationEnd(string name)
	{
		RefreshInventory();
		ClearEffect();
	}
	
	void ClearEffect()
	{
		if(m_EffectObject)
		{
			NGUITools.Destroy(m_EffectObject);
			m_EffectObject							= null;
		}
	}
	
	void SetStoneTab()
	{
		// Shows the total in brackets, e.g. 4 stones give "(4)".
		m_nStoneCount								= UIHelper.GetItemTotalNumberFromLandInventory(mItemNumer_Stone);
		Text_StoneTap.text							= string.Format("({0})", m_nStoneCount);
	}
	#endregion
	
	void OnSelect(bool isSelcted)
	{
		if(UICamera.currentTouch != null)
		{
			// Closes the popup when the press landed on an object outside it; presses inside keep
			// it open.
			if(m_ItemPopupMgr.IsOpened == true && m_ItemPopupMgr.IsHaveGameObject(UICamera.currentTouch.pressed) == false)
			{
				m_ItemPopupMgr.Close();
			}
		}
	}
}
