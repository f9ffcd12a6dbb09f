/*
 * Fills an item description that uses two labels: the first holds the possibly truncated text, the
 * second holds the grade line and equip notes. Each entry point clears everything before filling.
 * The bEquip flag works in reverse of its name: the note from string 400010007 is added only when
 * it is false. SetItem with an avatar passes true, so it never gets that note, then adds the grade
 * note when the avatar's grade is below the item's.
 */
using ION.Rule;
using ION.Share;
using ION.Simulation;
using UnityEngine;

public class ItemNewDescriptionMgr : MonoBehaviour
{
	public UILabel Text_ItemName;
	public UILabel Text_ItemDescription1;
	public UILabel Text_ItemDescription2;
	public UILabel Text_Price;
	public bool UseDescription2;
	/// <summary>
	/// Zero turns truncation off; a positive value keeps that many characters and adds "...".
	/// </summary>
	public int MaxDescriptionLenth;

	public GameObject btnSocketDescription;
	public ItemSocketDescriptionMgr socketMgr;
	public ItemSocketIconMgr socketIconMgr;

	private CClientItem m_targetItem = null;

	public void SetItem_IncludeTextToName(CClientItem rItem, bool bEqiup)
	{
		if (rItem == null)
		{
			this.Clear();
			return;
		}
		this.Clear();
		this.SetTargetItem(rItem);
		string description = (!this.UseDescription2) ? UITableHelper.instance.GetItemDescription(rItem) : UITableHelper.instance.GetItemDescription2(rItem.ItemIndex);
		this.SetItem(UITableHelper.instance.GetItemName(rItem), description, rItem.ItemIndex, rItem.Number);
		// The name note is added only when bEqiup is false.
		this.SetEquipTextToName(bEqiup);
	}

	public void SetItem(CClientAvatar rAvatar, CClientItem rItem)
	{
		// Passing true here means the 400010007 note is not added for the avatar overload.
		this.SetItem(rItem, true);
		this.SetEquipTextToDescription(rAvatar, rItem);
	}

	public void SetItem(CClientItem rItem, bool bEquip)
	{
		if (rItem == null)
		{
			this.Clear();
			return;
		}
		this.Clear();
		this.SetTargetItem(rItem);
		string description = (!this.UseDescription2) ? UITableHelper.instance.GetItemDescription(rItem) : UITableHelper.instance.GetItemDescription2(rItem.ItemIndex);
		this.SetItem(UITableHelper.instance.GetItemName(rItem), description, rItem.ItemIndex, rItem.Number);
		this.SetEquipTextToDescription(bEquip);
	}

	public void SetItemBundle(CItemBundle rItem, bool bEquip)
	{
		// Bundles never set a target, so socket buttons and icons stay cleared.
		this.Clear();
		if (rItem == null)
		{
			return;
		}
		string description = (!this.UseDescription2) ? UITableHelper.instance.GetItemDescription(rItem) : UITableHelper.instance.GetItemDescription2(rItem.ItemIndex);
		this.SetItem(UITableHelper.instance.GetItemName(rItem), description, rItem.ItemIndex, rItem.Number);
		this.SetEquipTextToDescription(bEquip);
	}

	private void SetItem(string strName, string strDescription, uint idxItem, int nNumber)
	{
		this.Text_ItemName.text = strName;
		if (this.MaxDescriptionLenth != 0 && strDescription.Length > this.MaxDescriptionLenth)
		{
			string text = strDescription.Substring(0, this.MaxDescriptionLenth) + "...";
			this.Text_ItemDescription1.text = text;
		}
		else
		{
			this.Text_ItemDescription1.text = strDescription;
		}
		if (UITableHelper.instance.IsEquipmentItem(idxItem))
		{
			// Appends to the second label, which Clear emptied at the start of every entry point.
			this.Text_ItemDescription2.text += UITableHelper.instance.GetItemGradeDescription(idxItem);
		}
		if (this.Text_Price != null)
		{
			CItemData citemData = null;
			// The price is set only for items found in ItemDataTable; otherwise the label stays
			// cleared.
			if ((UITableHelper.instance.ItemDataTable.LookupData(idxItem, ref citemData)))
			{
				this.Text_Price.text = UITableHelper.instance.GetItemPrice(idxItem, nNumber).ToString();
			}
		}
	}

	public void Clear()
	{
		UIHelper.ClearLabel(this.Text_ItemName, false);
		UIHelper.ClearLabel(this.Text_ItemDescription1, false);
		UIHelper.ClearLabel(this.Text_ItemDescription2, false);
		UIHelper.ClearLabel(this.Text_Price, true);
		this.SetTargetItem(null);
	}

	private void SetEquipTextToDescription(bool bEquip)
	{
		// Adds the note only when bEquip is false, matching SetEquipTextToName.
		if (!bEquip && this.Text_ItemDescription2 != null)
		{
			this.Text_ItemDescription2.text += "\\n";
			this.Text_ItemDescription2.text += UIHelper.STR(400010007u);
		}
	}

	private void SetEquipTextToDescription(CClientAvatar rAvatar, CClientItem rItem)
	{
		// Returns on a null item (SetItem has already cleared the panel) or when the avatar's
		// grade is at least the item's.
		if (rItem == null || rAvatar.GradeType >= rItem.GradeType)
		{
			return;
		}
		if (this.Text_ItemDescription2 != null)
		{
			// Appended straight after the grade text, with no line break before it.
			this.Text_ItemDescription2.text += UIHelper.STR(400010020u);
		}
	}

	private void SetEquipTextToName(bool bEquip)
	{
		if (!bEquip && this.Text_ItemName != null)
		{
			this.Text_ItemName.text += "\\n";
			this.Text_ItemName.text += UIHelper.STR(400010007u);
		}
	}

	private void SetTargetItem(CClientItem rItem)
	{
		if (this.socketMgr != null)
		{
			this.socketMgr.Close();
		}
		this.m_targetItem = rItem;
		if (this.btnSocketDescription != null)
		{
			if (this.m_targetItem != null && UIHelper.IsHaveSocket(this.m_targetItem))
			{
				NGUITools.SetActive(this.btnSocketDescription, true);
			}
			else
			{
				NGUITools.SetActive(this.btnSocketDescription, false);
			}
		}
		// Unlike ItemDescriptionMgr, icons update whenever the icon manager is set, receiving null
		// from Clear.
		if (this.socketIconMgr != null)
		{
			this.socketIconMgr.SetItem(rItem);
		}
	}

	private void OnClick_SocketDescription()
	{
		// Deactivates the socket panel first, then reactivates and refills it only if the stored
		// item has sockets.
		NGUITools.SetActive(this.socketMgr.gameObject, false);
		if (this.m_targetItem != null && UIHelper.IsHaveSocket(this.m_targetItem))
		{
			NGUITools.SetActive(this.socketMgr.gameObject, true);
			this.socketMgr.SetItem(this.m_targetItem);
		}
	}
}
