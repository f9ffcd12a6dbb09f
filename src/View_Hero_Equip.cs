/*
 * Shows the target hero's equipped items in one unit per slot type, plus a side list of candidate
 * items, and makes the single action button strip, equip or open that list, depending on the last
 * selection. Selecting a slot unit fills the description panel and sets m_eEquipButtonType and
 * TargetItemID. It then rebuilds the candidate grid for that slot from the hero's slot inventory
 * and the land item inventory. Selecting a candidate overwrites the same state, and OnClick_Equip
 * reads it to send strip, equip, re-equip, attach or switch requests. m_bSendEquip and m_bSendSell
 * block repeat requests until Refresh clears them.
 */
using ION.Rule;
using ION.Share;
using ION.Simulation;
using UnityEngine;
using System.Collections;

public class View_Hero_Equip : MyUIUnit_MultiViewBase
{
	/// <summary>
	/// Drives the switch in OnClick_Equip; None matches no case there, so the button does nothing
	/// until a slot or candidate is selected.
	/// </summary>
	public enum EQUIP_BUTTON_TYPE
	{
		None,			// 표시꺼서 버튼 없음
		Strip,			// 장비중인 아이템을 벗겨야 할 때
		Equip,			// 인벤의 장비 아이템을 착용할 때
		OpenEquipItem,	// 장착버튼을 누르면 장착아이템 리스트를 나오게 한다.
	}

	public ItemFullDescriptionMgr itemDesciptionMgr;
	public UILabel						EquipButton;
	public GameObject					Button_LeftArrow;
	public GameObject					Button_RightArrow;
	public UIGrid						Grid_EquipableItemList;
	public GameObject					prefabEquipableItem;
	public GameObject					prefabEquipedItem;
	public UIDragObject					SampleDragObject;
	public GameObject					ItemListGroup;
	public GameObject					prefabEffectCostume;

	private Dlg_HeroMain		m_parentDlg;
	private GameObject			effectCostume;

	/// <summary>
	/// Rewritten by both selection handlers; only the last selection decides what OnClick_Equip
	/// does.
	/// </summary>
	private EQUIP_BUTTON_TYPE	m_eEquipButtonType = EQUIP_BUTTON_TYPE.None;
	/// <summary>
	/// Maps each EQUIP_TYPE to its child slot unit; built once in Start, where Hashtable.Add throws
	/// if two child units share an EquipType.
	/// </summary>
	private Hashtable			m_EquipItems = new Hashtable();
	/// <summary>
	/// Holds every row GameObject created by AddEquipableItems, so the next rebuild can destroy
	/// them all.
	/// </summary>
	private ArrayList			m_EquipableItemList = new ArrayList();
	/// <summary>
	/// Set false when a locked candidate is selected, which makes OnClick_Equip ignore the button;
	/// each new selection sets it back to true.
	/// </summary>
	private bool				m_bEquipBtnEable = true;
	private bool				m_bSendSell = false;
	/// <summary>
	/// Set only after a strip, equip or re-equip request is sent successfully; while true,
	/// OnClick_Equip returns at once.
	/// </summary>
	private bool				m_bSendEquip = false;
	/// <summary>
	/// Tracks whether the list bar is open, from the OnShowItemBar and OnHideItemBar messages, so
	/// the arrow buttons are only clicked when that changes the bar's state.
	/// </summary>
	private bool				m_bShowItemBar = false;

	private CClientAvatar TargetHero
	{
		get { return m_parentDlg.TargetHero; }
	}

	/// <summary>
	/// The item the action button and OnClick_Sell act on; null after an empty slot is selected.
	/// </summary>
	private CSimulationIdentity TargetItemID { get; set; }
	
	protected CClientSimulationComponent SimulationComponent
	{
		get { return CClientSimulationComponent.Instance; }
	}

	protected override void Start()
	{
		// Prevents a second run, which would add duplicate keys to m_EquipItems and throw.
		if (m_bStarted) return;

		base.Start();

		// Every later lookup of TargetHero goes through this parent; the as-cast yields null if
		// the parent dialog is not a Dlg_HeroMain.
		m_parentDlg = FindParentDlg(transform.parent.gameObject) as Dlg_HeroMain;
		// Called without includeInactive, so slot units that are inactive at this point are never
		// registered in the map.
		Inventory_NormalEquipUnit[] EquipItems = GetComponentsInChildren<Inventory_NormalEquipUnit>();
		foreach(Inventory_NormalEquipUnit item in EquipItems) {
			m_EquipItems.Add(item.EquipType, item);
		}
	}

	public override void Show()
	{
		base.Show();
		
		// Resets the description and closes the bar if it is open, so a reopened view shows no
		// item details.
		itemDesciptionMgr.Clear();
		Clear();
		CloseEquipableItemBar();
	}

	public override void Init()
	{
		base.Init();
		
		CClientAvatar TargetAvatar = m_parentDlg.TargetHero;
		SetEquipItem(TargetAvatar);
	}

	public override void Refresh()
	{
		base.Refresh();
		// Re-reads the hero's slots, then clears both send flags so the buttons accept a new
		// request.
		Init();
		
		m_bSendSell = false;
		m_bSendEquip = false;
	}

	public override void Hide()
	{
		base.Hide();
		
		ClearCostumEffect();
	}

	private void Clear()
	{
		itemDesciptionMgr.Clear();
	}

	/// <summary>
	/// Empties every slot unit, then places each equipped item in the unit whose key equals its
	/// SlotType. Items whose slot type has no unit are logged but not shown. A null avatar leaves
	/// the units' current contents in place.
	/// </summary>
	private void SetEquipItem(CClientAvatar rAvatar)
	{
		if (rAvatar != null)
		{
			ClearItems();
			
			foreach(CClientItem item in rAvatar.SlotInventory.IterateContent())
			{
				CDebugRule.Log(LOG_TYPE.DEBUG, "Try View EquipItem : " + item.ItemIndex);
				if (m_EquipItems.ContainsKey(item.SlotType))
				{
					Inventory_NormalEquipUnit unit = (Inventory_NormalEquipUnit)m_EquipItems[item.SlotType];
					unit.SetItem(item);
					CDebugRule.Log(LOG_TYPE.DEBUG, "Added EquipItem Icon : " + item.ItemIndex);
				}
			}
		}
		
		// Re-runs Refresh on whichever slot checkbox is checked, after the slot contents have been
		// replaced.
		foreach(Inventory_NormalEquipUnit unit in m_EquipItems.Values)
		{
			UICheckbox checkbox = unit.GetComponent<UICheckbox>();
			if (checkbox.isChecked == true)
				checkbox.Refresh();
		}
	}

	private void ClearItems()
	{
		foreach(DictionaryEntry entry in m_EquipItems)
		{
			Inventory_NormalEquipUnit unit = (Inventory_NormalEquipUnit)entry.Value;
			unit.SetItem(null);
		}
	}

	/// <summary>
	/// Checkbox activation message for a slot unit; unchecking is ignored. An accessory slot's item
	/// is described but sets the button to open the list. Any other item sets Strip. An empty slot
	/// clears the description and sets OpenEquipItem with no target. The candidate list is then
	/// rebuilt for the unit's EquipType.
	/// </summary>
	private void OnSelect_EquipItem(bool bCheck)
	{
		if (IsShow == false) return;
		if (bCheck == false) return;
		
		CDebugRule.Log(LOG_TYPE.DEBUG, "*******************************************************");
		
		
		UICheckbox checkbox = UICheckbox.current;
		Inventory_NormalEquipUnit unit = checkbox.GetComponent<Inventory_NormalEquipUnit>();
		
		CSimulationIdentity itemID = unit.ItemID;
		m_bEquipBtnEable = true;
		if(itemID != null)
		{
			CClientItem item = null;
			// A failed lookup returns before the candidate list is rebuilt, so the old list stays
			// on screen.
			if (TargetHero.SlotInventory.LookupContent(itemID, out item) == false)
			{
				CDebugRule.Error();
				return;
			}
		
			if (item.SlotType == EQUIP_TYPE.EQUIP_ACCESSARY)
			{
				itemDesciptionMgr.SetItem(TargetHero, item);
				
				m_eEquipButtonType = EQUIP_BUTTON_TYPE.OpenEquipItem;
				EquipButton.text = UIHelper.STR(510000018u);
				TargetItemID = itemID;
			}
			else 
			{
				// 탈착 아이템 장비 요청
				itemDesciptionMgr.SetItem(TargetHero, item);
				
				m_eEquipButtonType = EQUIP_BUTTON_TYPE.Strip;
				EquipButton.text = UIHelper.STR(510000002u);
				TargetItemID = itemID;
			}
		}
		else
		{
			// 없는 장비
			itemDesciptionMgr.Clear();
			
			m_eEquipButtonType = EQUIP_BUTTON_TYPE.OpenEquipItem;
			EquipButton.text = UIHelper.STR(510000001u);
			TargetItemID = null;
		}
		
		RefreshEquipableItemList(unit.EquipType);
	}

	/// <summary>
	/// Double-click on a slot unit; outside the town page it does nothing, otherwise it re-runs the
	/// selection for UICheckbox.current and opens the list bar.
	/// </summary>
	private void OnDoubleCheck_EquipItem(GameObject go)
	{
		if(NGUI_Main.Instance.PageController.IsTown() == false)
			return;

		if (m_bShowMove)
		{
			OnSelect_EquipItem(true);
			OpenEquipableItemBar();
		}
	}

	/// <summary>
	/// Activation message for a candidate row. Rows flagged IsEquiped are looked up in the hero's
	/// slot inventory and set to Strip. All other rows are looked up in the land item inventory and
	/// set to Equip, with the button disabled when the row is locked. The label text differs for
	/// material items and other items.
	/// </summary>
	private void OnSelect_EquipableItem(bool bCheck) 
	{
		if (IsShow == false) return;
		if (bCheck == true) 
		{
			UICheckbox checkbox = UICheckbox.current;
			ItemUnit_Simulation unit = checkbox.GetComponent<ItemUnit_Simulation>();
			
			CSimulationIdentity itemID = unit.ItemID;
			CDebugRule.Assert(string.Empty, itemID != null);
			
			m_bEquipBtnEable = true;
			CClientItem item = null;
			// 내 인벤에 없는 장비
			if (unit.IsEquiped == false)
			{
				CClientLand Land = SimulationComponent.Land;
				
				if (Land.ItemInventory.LookupContent(itemID, out item) == false)
				{
					CDebugRule.Error();
					return;
				}
				
				// The lock flag is the bLock value the row was given in AddEquipableItems.
				if (unit.IsLock == true)
				{
					if (item.SortType == ITEM_SORT_TYPE.IST_MATERIAL)
					{
						EquipButton.text = UIHelper.STR( 510000017u );
						m_bEquipBtnEable = false;
					}
					else
					{
						EquipButton.text = UIHelper.STR( 510000015u );
						m_bEquipBtnEable = false;
					}
				}
				else
				{
					if (item.SortType == ITEM_SORT_TYPE.IST_MATERIAL)
					{
						EquipButton.text = UIHelper.STR( 510000016u );
					}
					else
					{
						EquipButton.text = UIHelper.STR( 510000001u );
					}
				}
				
				m_eEquipButtonType = EQUIP_BUTTON_TYPE.Equip;
			}
			// 이미 장착중인 장비
			else
			{
				CClientAvatar TargetAvatar = m_parentDlg.TargetHero;
				if (TargetAvatar.SlotInventory.LookupContent(itemID, out item) == false)
				{
					CDebugRule.Error();
					return;
				}
				
				EquipButton.text = UIHelper.STR(510000002u);
				m_eEquipButtonType = EQUIP_BUTTON_TYPE.Strip;
			}

			// Passes the hero only for rows already equipped; land items are described with a null
			// avatar.
			itemDesciptionMgr.SetItem(unit.IsEquiped == true ? m_parentDlg.TargetHero : null, item);
			
			TargetItemID = itemID;
		}
	}

	/// <summary>
	/// Double-clicking a candidate presses the action button using the state that was set when the
	/// row was selected.
	/// </summary>
	private void OnDoubleCheck_EquipableItem(GameObject go)
	{
		if(NGUI_Main.Instance.PageController.IsTown() == false)
			return;

		OnClick_Equip();
	}

	private void OnShowItemBar()
	{
		CDebugRule.Log(LOG_TYPE.DEBUG, "OnShowItemBar");
		m_bShowItemBar = true;
	}

	private void OnHideItemBar()
	{
		m_bShowItemBar = false;
	}

	private void EnableBoxCollider(bool bShow)
	{
		// Passing true includes colliders on inactive objects, so hidden rows are switched as
		// well.
		BoxCollider[] l = ItemListGroup.GetComponentsInChildren<BoxCollider>(true);
		foreach(BoxCollider item in l)
		{
			item.enabled = bShow;
		}
	}

	private void ClearEquipableItemList()
	{
		foreach(GameObject item in m_EquipableItemList)
		{
			// Removes rows at once rather than at the end of the frame, so old rows are no longer
			// grid children when new ones are added.
			DestroyImmediate(item);
		}
		m_EquipableItemList.Clear();
	}
	
	/// <summary>
	/// Adds the hero's equipped items first, then the land's equipment items, filtered by slot type
	/// unless EQUIP_ALL is given. Rows are named in insertion order: one equipped item and two
	/// matching land items give rows "1", "2" and "3". In test mode the list is only cleared.
	/// </summary>
	private void RefreshEquipableItemList(EQUIP_TYPE eSlotType)
	{
		ClearEquipableItemList();
		
		int nCount = 1;
		if (NGUI_Main.IsTest == false)
		{
			CClientLand Land = SimulationComponent.Land;
			CClientAvatar TargetAvatar = m_parentDlg.TargetHero;
			
			foreach(CClientItem item in TargetAvatar.SlotInventory.IterateContent())
			{
				if (eSlotType != EQUIP_TYPE.EQUIP_ALL && item.SlotType != eSlotType) continue;
				
				// Rows for equipped items are always created locked.
				AddEquipableItems(item, true, nCount++, true);
			}
			
			bool bCheck = false;
			foreach(CClientItem item in Land.ItemInventory.IterateContent())
			{
				if (item.SortType != ITEM_SORT_TYPE.IST_EQUIPMENT) continue;
				if (eSlotType != EQUIP_TYPE.EQUIP_ALL && item.SlotType != eSlotType) continue;
				
				// A land item is locked when IsRightItem rejects it for this hero's kind, grade
				// and level.
				bCheck = !Land.ItemInventory.IsRightItem(item.Self, TargetHero.KindIndex, TargetHero.GradeType, TargetHero.Level);
				AddEquipableItems(item, false, nCount++, bCheck);
			}
			
			Grid_EquipableItemList.repositionNow = true;
		}
	}
	
	/// <summary>
	/// Picks the prefab by bEquip. Wires the row's checkbox into a radio group under the grid, so
	/// only one row is checked at a time. The select and double-click messages are sent by method
	/// name, so renaming those handlers breaks the rows. Drag settings are copied from
	/// SampleDragObject.
	/// </summary>
	private void AddEquipableItems(CClientItem rItem, bool bEquip, int nCount, bool bLock)
	{
		GameObject item = null;
		if (bEquip == false)
			item =  NGUITools.AddChild(Grid_EquipableItemList.gameObject, prefabEquipableItem);
		else
			item =  NGUITools.AddChild(Grid_EquipableItemList.gameObject, prefabEquipedItem);
		item.name = nCount.ToString();
		
		UICheckbox checkbox = item.GetComponent<UICheckbox>();
		checkbox.radioButtonRoot = Grid_EquipableItemList.transform;
		checkbox.eventReceiver = gameObject;
		checkbox.activeMessage = "OnSelect_EquipableItem";
		checkbox.clickMessage = "OnDoubleCheck_EquipableItem";

		UIDragObject dragObject = item.AddComponent<UIDragObject>();
		dragObject.Copy(SampleDragObject);
		
		ItemUnit_Simulation unit = item.GetComponent<ItemUnit_Simulation>();
		unit.SetItem(rItem, bLock);
		unit.IsEquiped = bEquip;
		
		m_EquipableItemList.Add(item);
	}
	
	/// <summary>
	/// Opens the bar by sending OnClick to the right arrow, only in the town page and only when the
	/// bar is not already shown.
	/// </summary>
	private void OpenEquipableItemBar()
	{
		if(NGUI_Main.Instance.PageController.IsTown() == false)
			return;

		if (m_bShowItemBar == false)
			Button_RightArrow.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}
	
	private void CloseEquipableItemBar()
	{
		if (m_bShowItemBar == true)
			Button_LeftArrow.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Only in the town page, with the button enabled, no request pending and a target hero. The
	/// Equip case first rejects items the hero cannot wear, showing one error chosen by checking
	/// grade, then level, then neither. Accessories go through a confirmation box whose callback is
	/// named by string. Other items are sent as re-equip when the slot already holds something,
	/// else as equip. The accessory path does not set m_bSendEquip.
	/// </summary>
	private void OnClick_Equip()
	{
		if(NGUI_Main.Instance.PageController.IsTown() == false)
			return;

		if (m_bEquipBtnEable == false) return;
		if (m_bSendEquip == true) return;
		
		CClientAvatar TargetAvatar = m_parentDlg.TargetHero;
		if (TargetAvatar == null) return;
		
		switch(m_eEquipButtonType)
		{
		case EQUIP_BUTTON_TYPE.Equip:
			CClientLand Land = SimulationComponent.Land;
			CClientItem item = null;
			
			// If the item is no longer in the land inventory, the case ends without any message.
			if (Land.ItemInventory.LookupContent(TargetItemID, out item) == true)
			{
				if (Land.ItemInventory.IsRightItem(TargetItemID, TargetHero.KindIndex, TargetHero.GradeType, TargetHero.Level) == false)
				{
					if (UIHelper.IsRightGrade(TargetHero, item) == false)
					{
						// 등급이 맞지 않아 착용 불가합니다.
						MessageBoxMgr.MB_Error( UIHelper.STR(200027u, UITableHelper.instance.GetItemName(item)) );
					}
					else if (UIHelper.IsRightLevel(TargetHero, item) == false)
					{
						// 레벨이 맞지 않아 착용 불가합니다.
						MessageBoxMgr.MB_Error( UIHelper.STR(91u, UITableHelper.instance.GetItemName(item)) );
					}
					else
					{
						// 전직이 맞지 않아 착용 불가합니다.
						MessageBoxMgr.MB_Error( 138u );
					}
					return;
				}
				
				if (item.SlotType == EQUIP_TYPE.EQUIP_ACCESSARY)
				{
					// 이미 날개아이템을 착용했는지 체크
					bool bIsHaveWingItem = UIHelper.IsHaveAvatarWingItem(TargetAvatar);
					if (bIsHaveWingItem == true)
					{
						MessageBoxMgr.MB_OkCancel( UIHelper.STR(410700003u, UITableHelper.instance.GetItemName(item)), gameObject, "DoItemSwitch", item);
					}
					else
					{
						MessageBoxMgr.MB_OkCancel( UIHelper.STR(410700002u, UITableHelper.instance.GetItemName(item)), gameObject, "DoItemAttach", item);
					}
				}
				else
				{
					CClientSlotIterator iter = TargetHero.SlotInventory.Iterator(item.SlotType);
					// A non-empty slot list means the slot is occupied, so the swap request is
					// used instead of a plain equip.
					if (iter.SlotList.Count > 0)	
					{
						if (SimulationComponent.SendItemReequip(TargetHero.Self, TargetItemID) == false)
						{
							CDebugRule.Error();
							return;
						}
					}
					else
					{
						if (SimulationComponent.SendItemEquip(TargetHero.Self, TargetItemID) == false)
						{
							CDebugRule.Error();
							return;
						}
					}
					m_bSendEquip = true;
				}
			}
			break;
		case EQUIP_BUTTON_TYPE.Strip:
				// 인벤토리 여분 체크
				int nCount = 0;
				if (UIHelper.IsEnoughInventory(1, ref nCount) == false)
				{
						Mgr_SystemMessage.SM( UIHelper.STR(410010010u, nCount, NGUI_Main.Instance.InventoryMaxCount, 1 ) );
						return;
				}
			
				CClientItem taretItem = null;
				if (TargetAvatar.SlotInventory.LookupContent(TargetItemID, out taretItem) == false)
				{
						CDebugRule.Error();
						return;
				}
			
				// Accessory items are never stripped here; a message is shown instead of a
				// request.
				if (taretItem.SlotType == EQUIP_TYPE.EQUIP_ACCESSARY)
				{
						Mgr_SystemMessage.SM( UIHelper.STR(410010037u, nCount, NGUI_Main.Instance.InventoryMaxCount, 1 ) );
						return;
				}
			
				if (SimulationComponent.SendItemStrip(TargetHero.Self, TargetItemID) == false)
				{
					CDebugRule.Error();
					return;
				}
				m_bSendEquip = true;
			break;
		case EQUIP_BUTTON_TYPE.OpenEquipItem:
			OpenEquipableItemBar();
			break;
		}
	}

	/// <summary>
	/// Confirmation callback, reached through the name passed in OnClick_Equip; on a successful
	/// send it closes the dialog.
	/// </summary>
	private void DoItemSwitch(CClientItem rItem)
	{
		CClientAvatar TargetAvatar = m_parentDlg.TargetHero;
		if (TargetAvatar == null) return;

		if (rItem != null)
		{
			if (SimulationComponent.SendItemSwitch(TargetAvatar.Self, rItem.Self) == false)
			{
				CDebugRule.Error();
				return;
			}

			FindDlgThenClose();
		}
	}
	
	/// <summary>
	/// Same flow as DoItemSwitch, for when no wing item was equipped yet.
	/// </summary>
	private void DoItemAttach(CClientItem rItem)
	{
		CClientAvatar TargetAvatar = m_parentDlg.TargetHero;
		if (TargetAvatar == null) return;
		
		if (rItem != null)
		{
			if (SimulationComponent.SendItemAttach(TargetAvatar.Self, rItem.Self) == false)
			{
				CDebugRule.Error();
				return;
			}
			
			FindDlgThenClose();
		}
	}

	/// <summary>
	/// Only items in the land inventory can be sold, so a target found only in the hero's slots
	/// shows the error box.
	/// </summary>
	private void OnClick_Sell()
	{
		if (NGUI_Main.Instance.PageController.IsTown() == false)
			return;
		
		if (TargetItemID == null) return;
		
		CClientLand Land = SimulationComponent.Land;
		CClientItem item = null;
		if (Land.ItemInventory.LookupContent(TargetItemID, out item))
		{
			OpenOKCancelBox(item, 1);
		}
		else
		{
			// 판매할 장비아이템이 없습니다.
			MessageBoxMgr.MB_Error( 141u );
		}
	}

	/// <summary>
	/// Skipped while a sale is pending. The bundle only gives the name, with the quantity, for the
	/// confirmation text; the item and count travel to DoSellItem in the callback data.
	/// </summary>
	private void OpenOKCancelBox(CClientItem rItem, int nNumber)
	{
		if (m_bSendSell) return;

		#region 창띄우기

		SellItemCallbackData okCallbackData = new SellItemCallbackData();
		okCallbackData.rItem = rItem;
		okCallbackData.nNumber = nNumber;
		
		CItemBundle ib = UIHelper.CreateItemBundle(rItem);
		ib.Number = nNumber;
		string itemName = UITableHelper.instance.GetItemName(ib);
		
		// 판매 하시겠습니까?
		string szMessage = UIHelper.STR( 400051002u, itemName );
		MessageBoxMgr.MB_OkCancel( szMessage, gameObject, "DoSellItem", okCallbackData );
		#endregion
	}

	private void DoSellItem(SellItemCallbackData data)
	{
			CClientItem item = data.rItem;
			int nNumber = data.nNumber;
			
			// Sends the item's identity, its level and the count; the pending flag is set only
			// after a successful send.
			if (SimulationComponent.SendShopSell(item.Self, item.Level, nNumber) == false) 
			{ 
				CDebugRule.Error(); return; 
			}
			
			m_bSendSell = true;
	}

	/// <summary>
	/// Animation-end callback; like Hide, it destroys the costume effect if one exists.
	/// </summary>
	private void AnimationEnd_CostumeEffect(string strAnimationName)
	{
		ClearCostumEffect();
	}

	private void ClearCostumEffect()
	{
		if (effectCostume != null)
		{
			Destroy(effectCostume);
			effectCostume = null;
		}
	}
}
