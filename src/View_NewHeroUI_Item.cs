/*
 * Drives the item tab of a hero screen. Selecting an item from the land inventory grid opens a
 * description popup, shows the price, and enables the Use and Sell buttons according to the item's
 * sort type. Use dispatches by sort type: it rebuilds a unit, opens a gacha unseal confirmation,
 * or falls back to the sell path. Sell opens a count gauge for stackable items or a one-unit
 * confirmation, and either ends in a shop sale request. m_bSendSell and m_bSendServer block repeat
 * requests until RefreshInventory resets them. GetItemKind is a static helper that maps an item to
 * a UI category.
 */
using UnityEngine;

public class View_NewHeroUI_Item : MyUIUnit_MultiViewBase
{
	public LandEquipItems LandItems;
	public GameObject prefabItemPopup;
	public GameObject posItemPopup;
	public UILabel Text_Price;
	public UIButtonDisableColor disableBtn_Use;
	public UIButtonDisableColor disableBtn_Sell;
	public UILabel Text_InvenCount;
	private ItemPopupDescriptionMgr m_ItemPopupMgr;
	private ION.Simulation.CClientItem m_rTargetItem;
	private bool m_bSendSell;
	private bool m_bSendServer;
	
	protected ION.Simulation.CClientSimulationComponent SimulationComponent
	{
		get
		{
			return ION.Simulation.CClientSimulationComponent.Instance;
		}
	}
	
	protected override void Start()
	{
		if (base.IsStarted)
		{
			return;
		}
		base.Start();
		GameObject gameObject = NGUITools.AddChild(this.posItemPopup, this.prefabItemPopup);
		this.m_ItemPopupMgr = gameObject.GetComponentInChildren<ItemPopupDescriptionMgr>();
		this.m_ItemPopupMgr.Close();
		this.LandItems.isEquipCheck = false;
	}
	
	public override void Init()
	{
		// The first Init builds the grid; later calls drop the old selection and close the popup
		// created in Start.
		if (!base.IsAlreadyInit)
		{
			this.LandItems.Init();
		}
		else
		{
			this.LandItems.ResetSelected();
			this.m_ItemPopupMgr.Close();
		}
		base.Init();
		UIHelper.ClearLabel(this.Text_Price, true);
		this.SetInventoryCount();
	}
	
	public override void Refresh()
	{
		base.Refresh();
		this.RefreshInventory();
	}
	
	public override void RefreshInventory()
	{
		base.RefreshInventory();
		this.LandItems.RefreshInventory();
		this.m_bSendSell = false;
		this.SetInventoryCount();
		// Both send flags are cleared only here, so Use and Sell stay blocked after a request
		// until the inventory is refreshed.
		this.m_bSendServer = false;
		this.ClearTargetItem();
	}
	
	private void OnSelect_LandItem(bool isSelcted)
	{
		if (isSelcted)
		{
			UICheckbox current = UICheckbox.current;
			ItemUnit_Simulation component = current.GetComponent<ItemUnit_Simulation>();
			this.m_rTargetItem = UIHelper.FindItemByID(component.ItemID);
			if (this.m_rTargetItem != null)
			{
				// The popup is filled and then opened next to the selected checkbox; if the item
				// lookup misses, the selection is cleared instead.
				this.m_ItemPopupMgr.SetItem(null, this.m_rTargetItem);
				this.m_ItemPopupMgr.Open(current.transform);
				this.SelectTargetItem(this.m_rTargetItem, false, component.IsLock);
			}
			else
			{
				this.ClearTargetItem();
			}
		}
	}
	
	public void OnSelect_ActorItem(ION.Simulation.CClientItem rEquipedItem)
	{
		this.SelectTargetItem(rEquipedItem, false, false);
	}
	
	private void SelectTargetItem(ION.Simulation.CClientItem rItem, bool bLand, bool bLock)
	{
		this.m_rTargetItem = rItem;
		if (rItem == null)
		{
			UIHelper.ClearLabel(this.Text_Price, true);
			this.disableBtn_Use.DoDisable();
			this.disableBtn_Sell.DoDisable();
		}
		else
		{
			this.Text_Price.text = UIHelper.MoneyNumber(UITableHelper.instance.GetItemPrice(this.m_rTargetItem));
			this.disableBtn_Sell.DoEnable();
			// Any selected item can be sold, but Use is enabled only for gacha and unit items.
			if (rItem.SortType == ION.Rule.ITEM_SORT_TYPE.IST_GACHA || rItem.SortType == ION.Rule.ITEM_SORT_TYPE.IST_UNIT)
			{
				this.disableBtn_Use.DoEnable();
			}
			else
			{
				this.disableBtn_Use.DoDisable();
			}
		}
	}
	
	private void OnDoubleCheck_LandItem(GameObject go)
	{
		if (this.m_ItemPopupMgr.IsOpened)
		{
			this.m_ItemPopupMgr.Close();
		}
		UICheckbox component = go.GetComponent<UICheckbox>();
		ItemUnit_Simulation component2 = component.GetComponent<ItemUnit_Simulation>();
		// A double tap on the current target acts like the popup's Use button; a double tap on any
		// other item only refreshes its checkbox.
		if (component2.TargetItem == this.m_rTargetItem)
		{
			this.OnPopupBtnClick_Use(this.m_rTargetItem);
		}
		else
		{
			component.Refresh();
		}
	}
	
	public void OnUIFocusChange(bool isSelcted)
	{
		if (UICamera.currentTouch != null && this.m_ItemPopupMgr.IsOpened && !this.m_ItemPopupMgr.IsHaveGameObject(UICamera.currentTouch.pressed))
		{
			this.m_ItemPopupMgr.Close();
		}
	}
	
	private void OnClick_Sell()
	{
		if (!NGUI_Main.Instance.PageController.IsTown())
		{
			return;
		}
		if (this.m_rTargetItem == null)
		{
			return;
		}
		ION.Simulation.CClientLand land = this.SimulationComponent.Land;
		ION.Simulation.CClientItem cClientItem = null;
		if (land.ItemInventory.LookupContent(this.m_rTargetItem.Self, ref cClientItem))
		{
			// Stackable items ask for a count between 1 and the stack size, answered in
			// Recall_CountGaugeBox. Other items go straight to a one-unit confirmation. Items
			// missing from the land inventory get an error box.
			if (UITableHelper.instance.IsNumberItem(this.m_rTargetItem.ItemIndex))
			{
				int number = this.m_rTargetItem.Number;
				MessageBoxMgr.MB_CountGaugeBox(base.gameObject, "Recall_CountGaugeBox", this.m_rTargetItem, 1, number, ION.Rule.MONEY_TYPE.MONEY_GOLD);
			}
			else
			{
				this.OpenOKCancelBox_Sell(this.m_rTargetItem, 1);
			}
		}
		else
		{
			MessageBoxMgr.MB_Error(141u);
		}
	}
	
	private void OpenOKCancelBox_Sell(ION.Simulation.CClientItem rItem, int nNumber)
	{
		// No confirmation opens while a sale request is pending.
		if (this.m_bSendSell)
		{
			return;
		}
		SellItemCallbackData sellItemCallbackData = new SellItemCallbackData();
		sellItemCallbackData.rItem = rItem;
		sellItemCallbackData.nNumber = nNumber;
		ION.Rule.CItemBundle cItemBundle = UIHelper.CreateItemBundle(rItem);
		cItemBundle.Number = nNumber;
		string itemName = UITableHelper.instance.GetItemName(cItemBundle);
		string message = UIHelper.STR(400051002u, new object[]
		{
			itemName
		});
		MessageBoxMgr.MB_OkCancel(message, base.gameObject, "DoSellItem", sellItemCallbackData);
	}
	
	private void DoSellItem(SellItemCallbackData data)
	{
		ION.Simulation.CClientItem rItem = data.rItem;
		int nNumber = data.nNumber;
		if (!this.SimulationComponent.SendShopSell(rItem.Self, rItem.Level, nNumber))
		{
			ION.Rule.CDebugRule.Error();
			return;
		}
		// Set only after the request is sent, and kept until RefreshInventory.
		this.m_bSendSell = true;
		this.ClearTargetItem();
	}
	
	private void OnPopupBtnClick_Use(ION.Simulation.CClientItem rItem)
	{
		this.OnClick_Use();
	}
	
	private void OnPopupBtnClick_Sell(ION.Simulation.CClientItem rItem)
	{
		this.OnClick_Sell();
	}
	
	private void OnClick_Use()
	{
		// Use is refused while an event box is open, while a gacha confirmation or unseal is
		// pending, outside the town page, or with nothing selected.
		if (Mgr_EventBox.IsOpenedEventBox())
		{
			return;
		}
		if (this.m_bSendServer)
		{
			return;
		}
		if (!NGUI_Main.Instance.PageController.IsTown())
		{
			return;
		}
		if (this.m_rTargetItem == null)
		{
			return;
		}
		ION.Simulation.CClientItem rTargetItem = this.m_rTargetItem;
		ION.Simulation.CClientLand land = ION.Simulation.CClientSimulationComponent.Instance.Land;
		if (rTargetItem.SortType == ION.Rule.ITEM_SORT_TYPE.IST_UNIT)
		{
			// A unit item is used by rebuilding through the town page, but only if the land can
			// build that unit; otherwise an error box appears.
			if (!land.IsBuildUnit(rTargetItem.ItemIndex, false))
			{
				MessageBoxMgr.MB_Error(410010017u);
				return;
			}
			GUIController_TownPage.This.OnClick_RebuildByItem(rTargetItem, rTargetItem.ItemIndex);
		}
		else
		{
			// Material, utility and any other sort types fall back to the sell flow; only gacha
			// items ask for confirmation to open.
			switch (rTargetItem.SortType)
			{
			case ION.Rule.ITEM_SORT_TYPE.IST_MATERIAL:
			case ION.Rule.ITEM_SORT_TYPE.IST_UTILITY:
				this.OnClick_Sell();
				return;
			case ION.Rule.ITEM_SORT_TYPE.IST_GACHA:
				this.OpenOKCancelBox_Use(rTargetItem);
				return;
			}
			this.OnClick_Sell();
		}
	}
	
	private void OpenOKCancelBox_Use(ION.Simulation.CClientItem rItem)
	{
		// m_bSendServer is set before the box opens, which blocks a second Use. The cancel button
		// clears it, while the confirm path leaves it set until RefreshInventory.
		this.m_bSendServer = true;
		MessageBoxMgr.MB_TwoButton(new View_MB_TwoButton.Config
		{
			message = UIHelper.STR(400051007u, new object[]
			{
				UITableHelper.instance.GetItemName(rItem)
			}),
			Event_Target = base.gameObject,
			Event_FunctionName_Right = "DoItemGacha",
			Event_FunctionName_Left = "DoItemGacha_Cancel",
			strButtonTitle_Left = UIHelper.STR(510000009u),
			strButtonTitle_Right = UIHelper.STR(510000008u),
			UserData = rItem
		});
	}
	
	private void DoItemGacha_Cancel(ION.Simulation.CClientItem rItem)
	{
		this.m_bSendServer = false;
	}
	
	private void DoItemGacha(ION.Simulation.CClientItem rItem)
	{
		// The unseal request goes out only if UISavedValue marks no earlier one, and the mark is
		// set only when the send succeeds. The selection is cleared either way.
		if (!UISavedValue.IsSended_ItemUnseal && ION.Simulation.CClientSimulationComponent.Instance.SendItemUnseal(rItem.Self))
		{
			UISavedValue.IsSended_ItemUnseal = true;
		}
		this.ClearTargetItem();
	}
	
	private void Recall_CountGaugeBox(View_MB_CountGauge.OutputData outputData)
	{
		// A count of 0 or less, missing user data, or a count larger than the stack does nothing.
		// For example, a stack of 10 with 3 chosen opens a confirmation for 3.
		if (0 < outputData.nCurrentCount)
		{
			ION.Simulation.CClientItem cClientItem = outputData.UserData as ION.Simulation.CClientItem;
			if (cClientItem != null)
			{
				if (cClientItem.Number >= outputData.nCurrentCount)
				{
					this.OpenOKCancelBox_Sell(cClientItem, outputData.nCurrentCount);
				}
			}
		}
	}
	
	public static ITEM_UI_KIND GetItemKind(ION.Simulation.CClientItem rItem)
	{
		// Material items become Special for accessory add or switch materials and Crop otherwise;
		// a material missing from the table returns None with a debug error. Utility maps to
		// Potion and unit to Ville. Equipment in the accessory slot is Wing, and other equipment
		// is Equipment. Gacha and any unlisted type map to Special.
		switch (rItem.SortType)
		{
		case ION.Rule.ITEM_SORT_TYPE.IST_MATERIAL:
		{
			ION.Share.CMaterialItem cMaterialItem = null;
			if (UITableHelper.instance.MaterialItemTable.LookupData(rItem.ItemIndex, ref cMaterialItem))
			{
				switch (cMaterialItem.MaterialType)
				{
				case ION.Rule.MATERIAL_TYPE.MATERIAL_ACCESSARY_ADD:
				case ION.Rule.MATERIAL_TYPE.MATERIAL_ACCESSARY_SWITCH:
					return ITEM_UI_KIND.Special;
				}
				return ITEM_UI_KIND.Crop;
			}
			ION.Rule.CDebugRule.Error();
			return ITEM_UI_KIND.None;
		}
		case ION.Rule.ITEM_SORT_TYPE.IST_UTILITY:
			return ITEM_UI_KIND.Potion;
		case ION.Rule.ITEM_SORT_TYPE.IST_UNIT:
			return ITEM_UI_KIND.Ville;
		case ION.Rule.ITEM_SORT_TYPE.IST_EQUIPMENT:
			if (rItem.SlotType == ION.Rule.EQUIP_TYPE.EQUIP_ACCESSARY)
			{
				return ITEM_UI_KIND.Wing;
			}
			return ITEM_UI_KIND.Equipment;
		case ION.Rule.ITEM_SORT_TYPE.IST_GACHA:
			return ITEM_UI_KIND.Special;
		}
		return ITEM_UI_KIND.Special;
	}
	
	private void SetInventoryCount()
	{
		// Works like the equip tab's counter: num receives the current count, and the count is
		// wrapped in an NGUI colour tag when the zero-item check fails.
		int num = 0;
		if (UIHelper.IsEnoughInventory(0, ref num))
		{
			this.Text_InvenCount.text = string.Format("{0}/{1}", num, NGUI_Main.Instance.InventoryMaxCount);
		}
		else
		{
			this.Text_InvenCount.text = string.Format("[E56565]{0}[-]/{1}", num, NGUI_Main.Instance.InventoryMaxCount);
		}
	}
	
	private void OnClick_House()
	{
		UIOpenHelper.OpenUI_House();
	}
	
	private void ClearTargetItem()
	{
		this.SelectTargetItem(null, false, true);
	}
}
