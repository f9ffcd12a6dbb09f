/*
 * Builds the wing picker used by View_Wing_Upgrade in two modes. Target mode lists every accessory
 * wing and locks ones the upgrade table cannot upgrade; material mode lists inventory items the
 * target's upgrade menu accepts. Each Show call destroys the previous icons before adding new ones
 * and repositioning the table. Icon checkboxes send the configured message names to
 * EventObject_ClickIcon, and the owning screen narrows the choices with SetCheckboxEnable and
 * clears single checks with ResetChecked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class WingUI_ListPart : RemoteOpenClose
{
    public UITable table_WingItem;
    public GameObject prefabWingItem;
    public UIDragObject SampleDragObject;

    public GameObject EventObject_ClickIcon;
    /// <summary>
    /// Default message names sent to EventObject_ClickIcon, one pair for target icons and one for
    /// material icons.
    /// </summary>
    public string Event_TargetIconSelect = "OnSelect_TargetItem";
    public string Event_TargetIconClick = "OnClick_TargetItem";

    public string Event_MaterialIconSelect = "OnSelect_MaterialItem";
    public string Event_MaterialIconClick = "OnClick_MaterialItem";

    protected CClientSimulationComponent SimulationComponent		{ get { return CClientSimulationComponent.Instance; } }

    ArrayList m_WingItemList = new ArrayList();

    public void ShowTargetWing()
    {
        Clear();

        CClientLand land = SimulationComponent.Land;

        // Equipped accessories of every avatar are listed first and marked equipped; an item is
        // locked when IsCanUpgradeItem returns false.
        foreach (CClientAvatar avatar in land.AvatarInventory.IterateContent())
        {
            CClientSlotIterator iter = avatar.SlotInventory.Iterator(EQUIP_TYPE.EQUIP_ACCESSARY);

            foreach (CClientItem item in iter.SlotList)
            {
                bool bLock = false;
                if (!UITableHelper.instance.IsCanUpgradeItem(item.ItemIndex))
                {
                    bLock = true;
                }

                AddTargetWingItem(item, true, bLock);
            }
        }

        // Unequipped accessory equipment from the inventory follows, with the same lock rule.
        foreach (CClientItem item in land.ItemInventory.IterateContent())
        {
            if (item.SortType != ITEM_SORT_TYPE.IST_EQUIPMENT)
                continue;

            if (item.SlotType != EQUIP_TYPE.EQUIP_ACCESSARY)
                continue;

            bool bLock = false;
            if (!UITableHelper.instance.IsCanUpgradeItem(item.ItemIndex))
            {
                bLock = true;
            }

            AddTargetWingItem(item, false, bLock);
        }

        table_WingItem.repositionNow = true;
    }

    private void AddTargetWingItem(CClientItem rItem, bool bEquip, bool bLock)
    {
        GameObject iconObj = NGUITools.AddChild_FarAway(table_WingItem.gameObject, prefabWingItem);
        ItemUnit_Simulation icon = iconObj.GetComponent<ItemUnit_Simulation>();
        icon.SetItem(rItem, bLock);
        icon.IsEquiped = bEquip;

        UICheckbox checkbox = iconObj.GetComponent<UICheckbox>();
        checkbox.eventReceiver = EventObject_ClickIcon;
        checkbox.activeMessage = Event_TargetIconSelect;
        checkbox.clickMessage = Event_TargetIconClick;
        checkbox.ForceReset();
        // Rooting every target checkbox at this transform makes them one radio group, so only one
        // target can be checked at a time.
        checkbox.radioButtonRoot = transform;

        UIDragObject newDrag = iconObj.AddComponent<UIDragObject>();
        newDrag.Copy(SampleDragObject);

        m_WingItemList.Add(iconObj);
    }

    public void ShowMaterialWing(CClientItem rTargetWing, List< uint > materials)
    {
        Clear();

        CUpgradeMenu upgradeMenu = null;
        // On a failed lookup, the error is logged and no material wing is listed.
        if (!UITableHelper.instance.UpgradeMenuTable.LookupData(rTargetWing.ItemIndex, ref upgradeMenu))
        {
            CDebugRule.Error();
            return;
        }

        CClientLand land = SimulationComponent.Land;
        foreach (CClientItem item in land.ItemInventory.IterateContent())
        {
            // The target itself never appears as its own material.
            if (item.Self.IsSame(rTargetWing.Self))
                continue;

            if (upgradeMenu.ItemList.IndexOf(item.ItemIndex) == -1)
                continue;

			// Materials already chosen, matched by Self.Object id, start checked; for example, if
			// materials holds one id, only that item's icon is pre-checked.
			bool isSelected =  ( materials.IndexOf( item.Self.Object ) != - 1 );

			AddMaterialWingItem( item, isSelected , false );
        }

        table_WingItem.repositionNow = true;
    }

	public int GetIconCount()
	{
		return m_WingItemList.Count;
	}


    private void AddMaterialWingItem(CClientItem rItem, bool isChecked, bool bEquip)
    {
        // Unlike target icons, material icons are never locked and are placed with AddChild.
        GameObject iconObj = NGUITools.AddChild(table_WingItem.gameObject, prefabWingItem);
        ItemUnit_Simulation icon = iconObj.GetComponent<ItemUnit_Simulation>();
        icon.SetItem(rItem, false);
        icon.IsEquiped = bEquip;

        UICheckbox checkbox = iconObj.GetComponent<UICheckbox>();
        checkbox.ForceReset();
        checkbox.eventReceiver = EventObject_ClickIcon;
        checkbox.activeMessage = Event_MaterialIconSelect;
        checkbox.clickMessage = Event_MaterialIconClick;
        checkbox.startsChecked = isChecked;

        UIDragObject newDrag = iconObj.AddComponent<UIDragObject>();
        newDrag.Copy(SampleDragObject);

        m_WingItemList.Add(iconObj);
    }

    private void Clear()
    {
        foreach (GameObject item in m_WingItemList)
        {
            DestroyImmediate(item);
        }

        m_WingItemList.Clear();
    }

	public void SetCheckboxEnable( bool bEnable )
	{
		foreach( GameObject icon in m_WingItemList )
		{
			UICheckbox checkBox = icon.GetComponent<UICheckbox>();
			// When disabling, checked checkboxes are skipped so chosen materials can still be
			// unchecked; enabling reaches every checkbox.
			if( !bEnable && checkBox.isChecked )
				continue;

			checkBox.enabled = bEnable;
		}
	}

	public void ResetChecked( CSimulationIdentity idMaterial )
	{
		foreach( GameObject iconObj in m_WingItemList )
		{
			ItemUnit_Simulation icon = iconObj.GetComponent<ItemUnit_Simulation>();
			// Only the first icon with this identity is reset.
			if( icon.ItemID.IsSame(idMaterial))
			{
				UICheckbox checkbox = iconObj.GetComponent<UICheckbox>();
				checkbox.ForceReset_NoAction();

				break;
			}
		}
	}
}
