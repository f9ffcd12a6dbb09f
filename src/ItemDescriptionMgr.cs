/*
 * Fills an item tooltip from a client item or an item bundle: name, description optionally cut to
 * MaxDescriptionLenth, level and grade lines for equipment, and price. Client items also store the
 * item and avatar, which decide whether the socket and set-option buttons show; clicking those
 * opens the matching sub-panel for that item. Equip notes go after the name or after the
 * description depending on the entry point, with a second note when the avatar's grade is below
 * the item's. Description, price and sub-panel references may be left unset.
 */
using ION.Rule;
using ION.Share;
using ION.Simulation;
using UnityEngine;

public class ItemDescriptionMgr : MonoBehaviour
{
	public UILabel Text_ItemName;
	public UILabel Text_ItemDescription;
	public UILabel Text_Price;
	/// <summary>
	/// When set, the description comes from GetItemDescription2 by item index instead of from the
	/// item itself.
	/// </summary>
	public bool UseDescription2;
	/// <summary>
	/// Zero turns truncation off.
	/// </summary>
	public int MaxDescriptionLenth;

	public GameObject btnSocketDescription;
	public ItemSocketDescriptionMgr socketDescriptionMgr;
	public ItemSocketIconMgr_GridType socketIconMgr;

	public GameObject btnSetOption;
	public ItemSetDescriptionMgr itemSetDescriptionMgr;

	private CClientItem m_targetItem = null;
	private CClientAvatar m_rAvatar = null;

	public void SetItem_IncludeTextToName(CClientAvatar rAvatar, CClientItem rItem)
	{
		if (rItem == null)
		{
			this.Clear();
			return;
		}
		this.SetTargetItem(rAvatar, rItem);
		string description = (!this.UseDescription2) ? UITableHelper.instance.GetItemDescription(rItem) : UITableHelper.instance.GetItemDescription2(rItem.ItemIndex);
		this.SetItem(UITableHelper.instance.GetItemName(rItem), description, rItem.ItemIndex, rItem.Number);
		// The equip note is added to the name whenever an avatar is passed.
		this.SetEquipTextToName(rAvatar != null);
	}

	public void SetItem(CClientAvatar rAvatar, CClientItem rItem)
	{
		if (rItem == null)
		{
			this.Clear();
			return;
		}
		this.SetTargetItem(rAvatar, rItem);
		string description = (!this.UseDescription2) ? UITableHelper.instance.GetItemDescription(rItem) : UITableHelper.instance.GetItemDescription2(rItem.ItemIndex);
		this.SetItem(UITableHelper.instance.GetItemName(rItem), description, rItem.ItemIndex, rItem.Number);
		this.SetEquipTextToDescription(rAvatar, rItem);
	}

	public void SetItemBundle(CItemBundle rItem, bool bEquip)
	{
		// Clearing first also resets the stored target, so socket and set buttons stay hidden for
		// bundles.
		this.Clear();
		if (rItem == null)
		{
			return;
		}
		string description = (!this.UseDescription2) ? UITableHelper.instance.GetItemDescription(rItem) : UITableHelper.instance.GetItemDescription2(rItem.ItemIndex);
		this.SetItem(UITableHelper.instance.GetItemName(rItem), description, rItem.ItemIndex, rItem.Number);
		if (bEquip)
		{
			this.SetEquipTextToDescription();
		}
	}

	private void SetItem(string strName, string strDescription, uint idxItem, int nNumber)
	{
		this.Text_ItemName.text = strName;
		if (this.Text_ItemDescription != null)
		{
			// With a limit of 10, a 25-character description becomes its first 10 characters plus
			// "...", 13 in all.
			if (this.MaxDescriptionLenth != 0 && strDescription.Length > this.MaxDescriptionLenth)
			{
				string text = strDescription.Substring(0, this.MaxDescriptionLenth) + "...";
				this.Text_ItemDescription.text = text;
			}
			else
			{
				this.Text_ItemDescription.text = strDescription;
			}
			if (UITableHelper.instance.IsEquipmentItem(idxItem))
			{
				// The literal holds a backslash and an n as two characters, not a newline
				// character.
				this.Text_ItemDescription.text += "\\n";
				UILabel text_ItemDescription = this.Text_ItemDescription;
				text_ItemDescription.text += string.Format("Lv. {0}", UITableHelper.instance.GetItemLevel(idxItem));
				this.Text_ItemDescription.text += "\\n";
				UILabel text_ItemDescription2 = this.Text_ItemDescription;
				text_ItemDescription2.text += UITableHelper.instance.GetItemGradeDescription(idxItem);
			}
		}
		if (this.Text_Price != null)
		{
			CItemData citemData = null;
			// The price is set only for items found in ItemDataTable; otherwise the label keeps
			// its earlier text.
			if ((UITableHelper.instance.ItemDataTable.LookupData(idxItem, ref citemData)))
			{
				this.Text_Price.text = UITableHelper.instance.GetItemPrice(idxItem, nNumber).ToString();
			}
		}
	}

	public void Clear()
	{
		UIHelper.ClearLabel(this.Text_ItemName, false);
		UIHelper.ClearLabel(this.Text_ItemDescription, false);
		UIHelper.ClearLabel(this.Text_Price, true);
		this.SetTargetItem(null, null);
	}

	private void SetEquipTextToDescription()
	{
		if (this.Text_ItemDescription != null)
		{
			this.Text_ItemDescription.text += "\\n";
			this.Text_ItemDescription.text += "\\n";
			this.Text_ItemDescription.text += UIHelper.STR(400010007u);
		}
	}

	private void SetEquipTextToDescription(CClientAvatar rAvatar, CClientItem rItem)
	{
		if (rAvatar == null)
		{
			return;
		}
		this.SetEquipTextToDescription();
		// The second note is added only when the avatar's grade is lower than the item's.
		if (rAvatar.GradeType >= rItem.GradeType)
		{
			return;
		}
		if (this.Text_ItemDescription != null)
		{
			this.Text_ItemDescription.text += "\\n";
			this.Text_ItemDescription.text += UIHelper.STR(400010020u);
		}
	}

	private void SetEquipTextToName(bool bEquip)
	{
		if (bEquip && this.Text_ItemName != null)
		{
			this.Text_ItemName.text += "\\n";
			this.Text_ItemName.text += UIHelper.STR(400010007u);
		}
	}

	private void SetTargetItem(CClientAvatar rAvatar, CClientItem rItem)
	{
		// Sub-panels are closed on every target change so they never show details of an earlier
		// item.
		if (this.socketDescriptionMgr != null)
		{
			this.socketDescriptionMgr.Close();
		}
		if (this.itemSetDescriptionMgr != null)
		{
			this.itemSetDescriptionMgr.Close();
		}
		this.m_rAvatar = rAvatar;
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
		// Socket icons are updated only when both the socket description manager and the icon
		// manager are set.
		if (this.socketDescriptionMgr != null && this.socketIconMgr != null)
		{
			this.socketIconMgr.SetItem(rItem);
		}
		if (this.btnSetOption != null)
		{
			if (this.m_rAvatar != null && this.m_targetItem != null && UIHelper.IsActiveUnion(this.m_rAvatar, this.m_targetItem))
			{
				NGUITools.SetActive(this.btnSetOption, true);
			}
			else
			{
				NGUITools.SetActive(this.btnSetOption, false);
			}
		}
	}

	private void OnClick_SocketDescription()
	{
		// The panel is deactivated first, then reactivated and refilled only if the stored item
		// still has sockets.
		NGUITools.SetActive(this.socketDescriptionMgr.gameObject, false);
		if (this.m_targetItem != null && UIHelper.IsHaveSocket(this.m_targetItem))
		{
			NGUITools.SetActive(this.socketDescriptionMgr.gameObject, true);
			this.socketDescriptionMgr.SetItem(this.m_targetItem);
		}
	}

	private void OnClick_ItemSetDescription()
	{
		NGUITools.SetActive(this.itemSetDescriptionMgr.gameObject, false);
		if (this.m_rAvatar != null && this.m_targetItem != null && UIHelper.IsActiveUnion(this.m_rAvatar, this.m_targetItem))
		{
			// The set's union index is derived from the item index and passed to the set panel
			// along with true.
			uint unionIndex = UIHelper.GetUnionIndex(this.m_targetItem.ItemIndex);
			NGUITools.SetActive(this.itemSetDescriptionMgr.gameObject, true);
			this.itemSetDescriptionMgr.SetUnionIndex(unionIndex, true);
		}
	}
}
