/*
 * Item icon with name, description, ability text and an optional count. Each public setter goes
 * through SetItem_impl, which sets the icon and fills the description and abilities. For item 0 it
 * clears the labels and returns false. Otherwise the caller then sets the name, and the count
 * where it has one. Subclasses can override SetItem_impl to add their own display.
 */
using UnityEngine;
using System;
using ION.Share;
using ION.Rule;
using ION.Simulation;

public class Unit_IconItem_WithName : Unit_IconItem
{
    public UILabel Text_Name;
    public UILabel Text_Description;
    public AvatarAbilityDescription abilityDescription;
    public GameObject NumberGroup;
    public UILabel Text_Number;

    public void SetItem(UInt32 idxItem, ITEM_RANK_TYPE eRankType)
    {
        if(SetItem_impl(idxItem) == true)
        {
            SetName(UITableHelper.instance.GetItemName(idxItem, 0, eRankType));
        }
    }

    public override void SetItem(UInt32 idxItem)
    {
        if(SetItem_impl(idxItem) == true)
        {
            SetName(UITableHelper.instance.GetItemName(idxItem));
        }
    }
    
    // 유니폼의 경우 타이틀이 있었다가 없었다가 하다보니 타이틀이 나오지 않더라도 대응되는 UnitDescription프리팹의 별도 수치등을 조절할 수 있고 안할수있도록...
    protected virtual bool SetItem_impl(UInt32 idxItem)
    {
        // base here is Unit_IconItem.SetItem, not this class's override, so the call does not
        // recurse.
        base.SetItem(idxItem);
        if(idxItem == 0)
        {
            UIHelper.ClearLabel(Text_Name);
            UIHelper.ClearLabel(Text_Description);
            // Returning false stops callers from setting a name or a count, and NumberGroup keeps
            // its last visibility.
            return false;
        }
        if(abilityDescription != null)
        {
            abilityDescription.SetItemAbility(idxItem);
        }
        if(Text_Description != null)
        {
            Text_Description.text = UITableHelper.instance.GetItemDescription(idxItem);
        }
		return true;
    }

    public void SetItem(UInt32 idxItem, int nNumber)
    {
        if(SetItem_impl(idxItem) == true)
        {
            SetName(UITableHelper.instance.GetItemName(idxItem));
            SetNumber(idxItem, nNumber);
        }
    }

    public void SetSimulItem(CClientItem rItem)
    {
        if(SetItem_impl(rItem.ItemIndex) == true)
        {
            SetName(UITableHelper.instance.GetItemName(rItem));
            SetNumber(rItem.ItemIndex, rItem.Number);
        }
    }

    public void SetBundleItem(CItemBundle rItem)
    {
        if(SetItem_impl(rItem.ItemIndex) == true)
        {
            SetName(UITableHelper.instance.GetItemName(rItem));
            SetNumber(rItem.ItemIndex, rItem.Number);
        }
    }

    /// <summary>
    /// ItemIndex calls the virtual SetItem, so the table name is set first and then replaced by the
    /// given name. The argument is used as an item index.
    /// </summary>
    public void SetData(UInt32 idxIcon, string name)
    {
        ItemIndex = idxIcon;
        SetName(name);
    }

    public void SetName(string name)
    {
        if(Text_Name != null)
        {
            Text_Name.text = name;
        }
    }

    /// <summary>
    /// The count shows only for items that IsNumberItem accepts. For other items the group is
    /// hidden and the label is left as it is.
    /// </summary>
    public void SetNumber(UInt32 idxItem, int nNumber)
    {
        if(UITableHelper.instance.IsNumberItem(idxItem) == false)
        {
            if(NumberGroup != null)
            {
                NGUITools.SetActive(NumberGroup, false);
            }
        }
        else
        {
            if(NumberGroup != null)
            {
                NGUITools.SetActive(NumberGroup, true);
            }
            if(Text_Number != null)
            {
                Text_Number.text = nNumber.ToString();
            }
        }
    }
}
