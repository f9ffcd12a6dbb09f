/*
 * Builds a full item description: name and base description on the left label; grade, level and
 * equip notes on the right; a formatted price; and socket and set-item sub-panels. SetItem always
 * clears first, because the right label is built by appending. It ends by asking the option table
 * to reposition so the resized sub-panels are laid out again. The set panel opens only for items
 * with a nonzero union index and is closed otherwise.
 */
using ION.Rule;
using ION.Share;
using ION.Simulation;
using UnityEngine;

public class ItemFullDescriptionMgr : MonoBehaviour
{
	public UILabel Text_ItemName;
	public UILabel Text_ItemDescription_Left;
	public UILabel Text_ItemDescription_Right;
	public UILabel Text_Price;
	public UITable tableOptionDescription;

	public ItemSocketDescriptionMgr socketMgr;

	public ItemSetDescriptionMgr SetItemMgr;

	public void SetItem(CClientAvatar rAvatar, CClientItem rItem)
	{
		if (rItem == null)
		{
			this.Clear();
			return;
		}
		this.Clear();
		this.Text_ItemName.text = UITableHelper.instance.GetItemName(rItem);
		this.Text_ItemDescription_Left.text = UITableHelper.instance.GetItemDescription(rItem);
		uint itemIndex = rItem.ItemIndex;
		if (UITableHelper.instance.IsEquipmentItem(rItem.ItemIndex))
		{
			UILabel text_ItemDescription_Right = this.Text_ItemDescription_Right;
			// Grade comes before level here, the reverse of ItemDescriptionMgr.
			text_ItemDescription_Right.text += UITableHelper.instance.GetItemGradeDescription(itemIndex);
			this.Text_ItemDescription_Right.text += "\\n";
			UILabel text_ItemDescription_Right2 = this.Text_ItemDescription_Right;
			text_ItemDescription_Right2.text += string.Format("Lv. {0}", UITableHelper.instance.GetItemLevel(itemIndex));
		}
		this.SetEquipTextToDescription(rAvatar, rItem);
		if (this.Text_Price != null)
		{
			// Uses the price for the whole item with MoneyNumber formatting, not the per-index and
			// count lookup of the other managers.
			this.Text_Price.text = UIHelper.MoneyNumber(UITableHelper.instance.GetItemPrice(rItem));
		}
		this.SetOptionDescription(rAvatar, rItem);
		this.tableOptionDescription.repositionNow = true;
	}

	public void Clear()
	{
		UIHelper.ClearLabel(this.Text_ItemName, false);
		UIHelper.ClearLabel(this.Text_ItemDescription_Left, false);
		UIHelper.ClearLabel(this.Text_ItemDescription_Right, false);
		UIHelper.ClearLabel(this.Text_Price, true);
		this.SetOptionDescription(null, null);
	}

	private void SetOptionDescription(CClientAvatar rAvatar, CClientItem rItem)
	{
		// Called with null from Clear, so the socket manager also receives null.
		this.socketMgr.SetItem(rItem);
		uint num = 0u;
		if (rItem != null)
		{
			num = UIHelper.GetUnionIndex(rItem.ItemIndex);
		}
		if (num != 0u)
		{
			// Zero means the item belongs to no set; the flag tells the set panel whether an
			// avatar was given.
			this.SetItemMgr.SetUnionIndex(num, rAvatar != null);
		}
		else
		{
			this.SetItemMgr.Close();
		}
	}

	private void SetEquipTextToDescription()
	{
		this.Text_ItemDescription_Right.text += "\\n";
		this.Text_ItemDescription_Right.text += UIHelper.STR(400010007u);
	}

	private void SetEquipTextToDescription(CClientAvatar rAvatar, CClientItem rItem)
	{
		if (rAvatar == null)
		{
			return;
		}
		this.SetEquipTextToDescription();
		// The grade note is added only when the avatar's grade is lower than the item's.
		if (rAvatar.GradeType >= rItem.GradeType)
		{
			return;
		}
		if (this.Text_ItemDescription_Right != null)
		{
			this.Text_ItemDescription_Right.text += "\\n";
			this.Text_ItemDescription_Right.text += UIHelper.STR(400010020u);
		}
	}
}
