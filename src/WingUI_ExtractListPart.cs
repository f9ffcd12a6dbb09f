/*
 * Builds the scrolling list of wing icons that the extract and bottom-style upgrade screens pick
 * items from. Each Show method first destroys the previous icons, then adds one checkbox icon per
 * matching item and asks the table to reposition. Every icon is wired to send Event_IconSelect to
 * EventObject_ClickIcon. The owning screen limits picking through the collider methods and undoes
 * a pick with ResetIcon.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ION.Rule;
using ION.Share;
using ION.Simulation;


public class WingUI_ExtractListPart : RemoteOpenClose
{
    public UITable table_WingItem;
    public GameObject prefabWingItem;
    public UIDragObject SampleDragObject;

    public GameObject EventObject_ClickIcon;
    /// <summary>
    /// This default message name matches the OnSelct_MaterialItem handlers of both bottom-style
    /// screens.
    /// </summary>
    public string Event_IconSelect = "OnSelct_MaterialItem";

    ArrayList m_WingItemList = new ArrayList();

	public void ShowMaterialWingForUpgrade( CClientItem rTargetWing )
	{
		Clear();

		// If the lookup fails, the error is logged and no material wing is listed.
		CUpgradeMenu upgradeMenu = null; 
		if( !UITableHelper.instance.UpgradeMenuTable.LookupData( rTargetWing.ItemIndex, ref upgradeMenu ))
		{
			CDebugRule.Error();
			return;
		}

		CClientLand land = CClientSimulationComponent.Instance.Land;
		// Lists every inventory item except the target whose ItemIndex appears in the menu's
		// ItemList, all unchecked and unlocked.
		foreach (CClientItem item in land.ItemInventory.IterateContent())
		{
			if( item.Self.IsSame( rTargetWing.Self ))
				continue;
			
			if( upgradeMenu.ItemList.IndexOf( item.ItemIndex ) == -1 )
				continue;

			AddMaterialWingItem( item, false, false );
		}

		table_WingItem.repositionNow = true;
	}

	public void ShowMaterialWing( List< CClientItem > targetItems )
	{
		Clear();

		CClientLand land = CClientSimulationComponent.Instance.Land;

		// Equipped accessory items of every avatar come first; they are locked and never
		// pre-checked.
		foreach (CClientAvatar avatar in land.AvatarInventory.IterateContent())
		{
			CClientSlotIterator iter = avatar.SlotInventory.Iterator( EQUIP_TYPE.EQUIP_ACCESSARY );

			foreach (CClientItem item in iter.SlotList)
			{
				AddMaterialWingItem( item, false, true );
			}
		}

		// Next come the unequipped accessory equipment items from the inventory, pre-checked when
		// already in targetItems.
		foreach (CClientItem item in land.ItemInventory.IterateContent())
		{
			if( item.SortType != ITEM_SORT_TYPE.IST_EQUIPMENT )
				continue;

			if( item.SlotType != EQUIP_TYPE.EQUIP_ACCESSARY )
				continue;

			bool isSelected = (targetItems.IndexOf(item) != -1);
			AddMaterialWingItem( item, isSelected, false );
		}

		table_WingItem.repositionNow = true;
	}

    private void AddMaterialWingItem( CClientItem rItem, bool isChecked, bool bLock )
    {
        GameObject iconObj = NGUITools.AddChild_FarAway(table_WingItem.gameObject, prefabWingItem);
        ItemUnit_Simulation icon = iconObj.GetComponent<ItemUnit_Simulation>();
		icon.SetItem( rItem, bLock );
		// IsEquiped follows the lock flag, so in this list only locked items show as equipped.
		icon.IsEquiped = bLock;

        UICheckbox checkbox = iconObj.GetComponent<UICheckbox>();
        checkbox.eventReceiver = EventObject_ClickIcon;
        checkbox.activeMessage = Event_IconSelect;
        checkbox.startsChecked = isChecked;

        UIDragObject newDrag = iconObj.AddComponent<UIDragObject>();
        newDrag.Copy( SampleDragObject );

        m_WingItemList.Add(iconObj);
    }

	public void SetEnableIconClick( bool bEnable )
	{
		foreach( GameObject iconObj in m_WingItemList )
		{
			BoxCollider collider = iconObj.GetComponent<BoxCollider>();
			collider.enabled = bEnable;
		}
	}

	/// <summary>
	/// False disables only unchecked icons, so picked ones can still be unpicked; true turns clicks
	/// back on for every icon.
	/// </summary>
	public void SetEnableIconClick_CaseNoChecked( bool bEnable )
	{
		if( bEnable )
		{
			SetEnableIconClick( true );
		}
		else
		{
			foreach( GameObject iconObj in m_WingItemList )
			{
				UICheckbox checkbox = iconObj.GetComponent<UICheckbox>();
				if( checkbox.isChecked )
					continue;

				BoxCollider collider = iconObj.GetComponent<BoxCollider>();
				collider.enabled = false;
			}
		}
	}

    public void ResetIcon( CClientItem rItem )
    {
        foreach (GameObject iconObj in m_WingItemList)
        {
            ItemUnit_Simulation icon = iconObj.GetComponent<ItemUnit_Simulation>();
            // Unchecks the first icon showing this item and re-enables clicks on all icons,
            // including those disabled because the selection was full.
            if (icon.ItemID.IsSame(rItem.Self))
            {
                UICheckbox checkbox = iconObj.GetComponent<UICheckbox>();
                checkbox.isChecked = false;

				SetEnableIconClick( true );
                break;
            }
        }
    }

    public void Clear()
    {
        foreach (GameObject item in m_WingItemList)
        {
            DestroyImmediate(item);
        }

        m_WingItemList.Clear();
    }
}
