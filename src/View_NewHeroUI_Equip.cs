/*
 * Drives the equip tab of a hero screen. The player picks an item from the land's inventory grid
 * (LandItems) or from the hero's equipped slots. The view stores that item in m_rTargetItem and
 * sets the equip button's caption, mode and enabled state, along with the price label.
 * OnClick_Equip then sends a strip, equip or reequip request, or for accessory-slot items opens a
 * confirmation that leads to an attach or switch. OnClick_Sell confirms and sends a one-unit sale.
 * The m_bSendEquip and m_bSendSell flags block repeat requests until RefreshInventory clears them
 * and the selection.
 */
using UnityEngine;

public class View_NewHeroUI_Equip : MyUIUnit_MultiViewBase
{
	public enum EQUIP_BUTTON_TYPE : int
	{
		None = 0,
		Strip = 1,
		Equip = 2
	}
	public LandEquipItems LandItems;
	public GameObject prefabPopupEquip;
	public GameObject posPopupEquip;
	public UILabel Text_EquipButton;
	public UILabel Text_Price;
	public UIButtonDisableColor disableBtn_Equip;
	public UIButtonDisableColor disableBtn_Sell;
	public UILabel Text_InvenCount;
	private ItemPopupInfo_Equip InventoryItemDescriptionMgr;
	/// <summary>
	/// Mode set by SelectTargetItem: Equip for land items, Strip for equipped items, None when
	/// nothing is selected. OnClick_Equip switches on it.
	/// </summary>
	private View_NewHeroUI_Equip.EQUIP_BUTTON_TYPE m_eEquipButtonType;
	private ION.Simulation.CClientItem m_rTargetItem;
	/// <summary>
	/// Set once an equip, reequip or strip request is sent, and cleared only in RefreshInventory,
	/// so OnClick_Equip ignores clicks in between.
	/// </summary>
	private bool m_bSendEquip;
	private bool m_bSendSell;
	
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
		// The popup is created once under posPopupEquip and starts closed. Init's else branch and
		// the selection handlers reuse this instance, so Start must have run before them.
		GameObject gameObject = NGUITools.AddChild(this.posPopupEquip, this.prefabPopupEquip);
		this.InventoryItemDescriptionMgr = gameObject.GetComponentInChildren<ItemPopupInfo_Equip>();
		this.InventoryItemDescriptionMgr.Close();
	}
	
	public override void Init()
	{
		// The first Init builds the item grid; later calls only drop the previous selection and
		// hide the popup.
		if (!base.IsAlreadyInit)
		{
			this.LandItems.Init();
		}
		else
		{
			this.LandItems.ResetSelected();
			this.InventoryItemDescriptionMgr.Close();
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
		// Clearing both send flags here is what lets Equip and Sell work again after a request,
		// since nothing else in this class resets them.
		this.m_bSendEquip = false;
		this.m_bSendSell = false;
		this.SetInventoryCount();
		this.ClearTargetItem();
	}
	
	private void OnSelect_LandItem(bool isSelcted)
	{
		// Deselection events are ignored; only a checkbox turning on changes the target.
		if (isSelcted)
		{
			UICheckbox current = UICheckbox.current;
			ItemUnit_Simulation component = current.GetComponent<ItemUnit_Simulation>();
			this.m_rTargetItem = UIHelper.FindItemByID(component.ItemID);
			if (this.m_rTargetItem != null)
			{
				NGUITools.SetActive(this.InventoryItemDescriptionMgr.gameObject, true);
				this.InventoryItemDescriptionMgr.SetItem(current.transform, this.m_rTargetItem);
				// Land items are offered for equipping, and a locked grid item disables the equip
				// button.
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
		// Items already worn put the view into Strip mode and are never treated as locked.
		this.SelectTargetItem(rEquipedItem, true, false);
	}
	
	private void SelectTargetItem(ION.Simulation.CClientItem rItem, bool bEquip, bool bLock)
	{
		this.m_rTargetItem = rItem;
		// ClearTargetItem passes bLock true, so the equip button is disabled whenever nothing is
		// selected.
		this.disableBtn_Equip.SetEnable(!bLock);
		this.Text_EquipButton.text = ((!bEquip) ? UIHelper.UI_STR(300002004u) : UIHelper.UI_STR(300002005u));
		if (rItem == null)
		{
			this.m_eEquipButtonType = View_NewHeroUI_Equip.EQUIP_BUTTON_TYPE.None;
			UIHelper.ClearLabel(this.Text_Price, true);
		}
		else
		{
			// bEquip true means the item is already worn, so the button strips it; otherwise it
			// equips it.
			this.m_eEquipButtonType = ((!bEquip) ? View_NewHeroUI_Equip.EQUIP_BUTTON_TYPE.Equip : View_NewHeroUI_Equip.EQUIP_BUTTON_TYPE.Strip);
			this.Text_Price.text = UIHelper.MoneyNumber(UITableHelper.instance.GetItemPrice(this.m_rTargetItem));
		}
	}
	
	private void ClearTargetItem()
	{
		this.SelectTargetItem(null, false, true);
	}
	
	private void OnDoubleCheck_LandItem(GameObject go)
	{
		// A double tap on the item that is already the target acts like pressing the equip button;
		// a double tap on any other item only refreshes that checkbox.
		if (this.InventoryItemDescriptionMgr.IsOpened)
		{
			this.InventoryItemDescriptionMgr.Close();
		}
		UICheckbox component = go.GetComponent<UICheckbox>();
		ItemUnit_Simulation component2 = component.GetComponent<ItemUnit_Simulation>();
		if (component2.TargetItem == this.m_rTargetItem)
		{
			this.OnClick_Equip();
		}
		else
		{
			component.Refresh();
		}
	}
	
	public void OnUIFocusChange(bool isSelcted)
	{
		// Closes the popup when a press lands on an object that the popup does not contain.
		if (UICamera.currentTouch != null && this.InventoryItemDescriptionMgr.IsOpened && !this.InventoryItemDescriptionMgr.IsHaveGameObject(UICamera.currentTouch.pressed))
		{
			this.InventoryItemDescriptionMgr.Close();
		}
	}
	
	private void OnClick_Equip()
	{
		// Equip actions are accepted only on the town page, only while no earlier request is
		// pending, and only with a selected item.
		if (!NGUI_Main.Instance.PageController.IsTown())
		{
			return;
		}
		if (this.m_bSendEquip)
		{
			return;
		}
		if (this.m_rTargetItem == null)
		{
			return;
		}
		ION.Simulation.CClientAvatar hero = HeroFaceView.Hero;
		switch (this.m_eEquipButtonType)
		{
		case View_NewHeroUI_Equip.EQUIP_BUTTON_TYPE.Strip:
		{
			int num = 0;
			// Stripping needs room for one item. num receives the current count for the message,
			// which shows the current count, the maximum and the 1 needed, e.g. 50, 50 and 1.
			if (!UIHelper.IsEnoughInventory(1, ref num))
			{
				Mgr_SystemMessage.SM(UIHelper.STR(410010010u, new object[]
				{
					num,
					NGUI_Main.Instance.InventoryMaxCount,
					1
				}));
			}
			else
			{
				ION.Simulation.CClientItem cClientItem = this.m_rTargetItem;
				// Accessory-slot items cannot be stripped here; the method returns without
				// clearing the selection.
				if (cClientItem.SlotType == ION.Rule.EQUIP_TYPE.EQUIP_ACCESSARY)
				{
					Mgr_SystemMessage.SM(UIHelper.STR(410010037u, new object[]
					{
						num,
						NGUI_Main.Instance.InventoryMaxCount,
						1
					}));
					return;
				}
				// If the request cannot be sent, a debug error is logged and the selection is
				// kept.
				if (!this.SimulationComponent.SendItemStrip(hero.Self, this.m_rTargetItem.Self))
				{
					ION.Rule.CDebugRule.Error();
					return;
				}
				this.m_bSendEquip = true;
			}
			break;
		}
		case View_NewHeroUI_Equip.EQUIP_BUTTON_TYPE.Equip:
		{
			ION.Simulation.CClientLand cClientLand = this.SimulationComponent.Land;
			ION.Simulation.CClientItem cClientItem2 = this.m_rTargetItem;
			// When the hero cannot use the item, the message explains why: grade is checked first,
			// then level, and a generic error covers any other cause.
			if (!cClientLand.ItemInventory.IsRightItem(cClientItem2.Self, hero.KindIndex, hero.GradeType, hero.Level))
			{
				if (!UIHelper.IsRightGrade(hero, cClientItem2))
				{
					MessageBoxMgr.MB_Error(UIHelper.STR(200027u, new object[]
					{
						UITableHelper.instance.GetItemName(cClientItem2)
					}));
				}
				else if (!UIHelper.IsRightLevel(hero, cClientItem2))
				{
					MessageBoxMgr.MB_Error(UIHelper.STR(91u, new object[]
					{
						UITableHelper.instance.GetItemName(cClientItem2)
					}));
				}
				else
				{
					MessageBoxMgr.MB_Error(138u);
				}
				return;
			}
			if (cClientItem2.SlotType == ION.Rule.EQUIP_TYPE.EQUIP_ACCESSARY)
			{
				// Accessories go through a confirmation box. Its OK button calls DoItemSwitch when
				// the hero already has a wing item, or DoItemAttach otherwise. m_bSendEquip is not
				// set on this path.
				bool flag = UIHelper.IsHaveAvatarWingItem(hero);
				if (flag)
				{
					MessageBoxMgr.MB_OkCancel(UIHelper.STR(410700003u, new object[]
					{
						UITableHelper.instance.GetItemName(cClientItem2)
					}), base.gameObject, "DoItemSwitch", cClientItem2);
				}
				else
				{
					MessageBoxMgr.MB_OkCancel(UIHelper.STR(410700002u, new object[]
					{
						UITableHelper.instance.GetItemName(cClientItem2)
					}), base.gameObject, "DoItemAttach", cClientItem2);
				}
			}
			else
			{
				if (!NGUI_Main.IsTest)
				{
					string itemSound = UITableHelper.instance.GetItemSound(cClientItem2.ItemIndex);
					ION_GameSoundManager.PlaySoundOneshot_ForUI(itemSound);
				}
				// If the hero has an occupied slot of the item's type, a reequip request is sent;
				// otherwise a plain equip request is sent.
				ION.Simulation.CClientSlotIterator cClientSlotIterator = hero.SlotInventory.Iterator(cClientItem2.SlotType);
				if (cClientSlotIterator.SlotList.Count > 0)
				{
					if (!this.SimulationComponent.SendItemReequip(hero.Self, cClientItem2.Self))
					{
						ION.Rule.CDebugRule.Error();
						return;
					}
				}
				else if (!this.SimulationComponent.SendItemEquip(hero.Self, cClientItem2.Self))
				{
					ION.Rule.CDebugRule.Error();
					return;
				}
				this.m_bSendEquip = true;
			}
			break;
		}
		}
		// Reached after a sent request, after a failed inventory-space check, or in None mode; the
		// selection and the button are reset in each case.
		this.ClearTargetItem();
	}
	
	private void DoItemSwitch(ION.Simulation.CClientItem rItem)
	{
		ION.Simulation.CClientAvatar hero = HeroFaceView.Hero;
		if (rItem != null)
		{
			if (!this.SimulationComponent.SendItemSwitch(hero.Self, rItem.Self))
			{
				ION.Rule.CDebugRule.Error();
				return;
			}
			this.Close();
		}
	}
	
	private void DoItemAttach(ION.Simulation.CClientItem rItem)
	{
		ION.Simulation.CClientAvatar hero = HeroFaceView.Hero;
		if (rItem != null)
		{
			if (!this.SimulationComponent.SendItemAttach(hero.Self, rItem.Self))
			{
				ION.Rule.CDebugRule.Error();
				return;
			}
			this.Close();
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
		// Only items found in the land inventory can be sold. An equipped item chosen through
		// OnSelect_ActorItem gets an error box instead. Exactly one unit is offered.
		ION.Simulation.CClientLand land = this.SimulationComponent.Land;
		ION.Simulation.CClientItem cClientItem = null;
		if (land.ItemInventory.LookupContent(this.m_rTargetItem.Self, ref cClientItem))
		{
			this.OpenOKCancelBox(cClientItem, 1);
		}
		else
		{
			MessageBoxMgr.MB_Error(141u);
		}
	}
	
	private void OpenOKCancelBox(ION.Simulation.CClientItem rItem, int nNumber)
	{
		// No confirmation opens while a sale request is pending.
		if (this.m_bSendSell)
		{
			return;
		}
		SellItemCallbackData sellItemCallbackData = new SellItemCallbackData();
		sellItemCallbackData.rItem = rItem;
		sellItemCallbackData.nNumber = nNumber;
		// The bundle carries the count so that the item name in the message reflects it.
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
		// The flag stays set until RefreshInventory, blocking another sale in the meantime.
		this.m_bSendSell = true;
		this.ClearTargetItem();
	}
	
	private void SetInventoryCount()
	{
		int num = 0;
		// Passing 0 checks for room for zero more items and fills num with the current count. For
		// example, num 48 and max 50 give "48/50" on the passing branch; when the check fails, the
		// count is wrapped in an NGUI colour tag.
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
}
