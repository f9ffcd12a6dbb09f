/*
 * Extends the item popup with equip, use and sell buttons for inventory items. OnSetItem shows
 * equip for equipment items, use for the gacha and unit sort types, and sell always, each only
 * while in town. Each click handler passes TargetItem to its delegate, if one is assigned, then
 * closes the popup; with no item set it just closes. Bundle and index displays never reach
 * OnSetItem, so Clear leaves the buttons hidden for them.
 */
using UnityEngine;
using ION.Rule;
using ION.Simulation;

public class ItemPopupDescriptionMgr_Inventory : ItemPopupDescriptionMgr
{
	public delegate void OnClickItem(CClientItem rItem);

	public GameObject btn_Equip;
	public GameObject btn_Use;
	public GameObject btn_Sell;

	public OnClickItem onEquip;
	public OnClickItem onUse;
	public OnClickItem onSell;

	protected override void OnSetItem(CClientItem rItem)
	{
		base.OnSetItem(rItem);

		bool canEquipment = UITableHelper.instance.IsEquipmentItem(rItem);
		SetActiveButton(btn_Equip, canEquipment);

		// Use 버튼 처리
		if (rItem.SortType == ITEM_SORT_TYPE.IST_GACHA ||
			rItem.SortType == ITEM_SORT_TYPE.IST_UNIT )
		{
			SetActiveButton(btn_Use, true);
		}
		else
		{
			SetActiveButton(btn_Use, false);
		}

		SetActiveButton(btn_Sell, true);
	}

	/// <summary>
	/// 버튼 비활성화.
	/// </summary>
	public override void Clear()
	{
		base.Clear();

		SetActiveButton(btn_Equip, false);
		SetActiveButton(btn_Use, false);
		SetActiveButton(btn_Sell, false);
	}

	private void OnClick_Equip()
	{
		if (TargetItem == null)
		{
			Close();
			return;
		}

		if (onEquip != null)
		{
			onEquip(TargetItem);
		}

		Close();
	}

	private void OnClick_Use()
	{
		if (TargetItem == null)
		{
			Close();
			return;
		}

		if (onUse != null)
		{
			onUse(TargetItem);
		}

		Close();
	}

	private void OnClick_Sell()
	{
		if (TargetItem == null)
		{
			Close();
			return;
		}

		if (onSell != null)
		{
			onSell(TargetItem);
		}

		Close();
	}

    /// <summary>
    /// Unlike the base check, a null go returns false before any comparison.
    /// </summary>
    public override bool IsHaveGameObject(GameObject go)
	{
		if( go == null )
		{
			return false;
		}
		if( base.IsHaveGameObject(go) == true ) return true;

		return ( btn_Equip == go )
			|| ( btn_Use == go )
			|| ( btn_Sell == go );
	}

	/// <summary>
	/// 버튼 활성화/비활성화.
	/// </summary>
	private void SetActiveButton(GameObject btn, bool bActive)
	{
		if (bActive)
		{
			if (NGUI_Main.Instance.PageController.IsTown())
			{
				NGUITools.SetActive(btn, true);
			}
		}
		else
		{
			NGUITools.SetActive(btn, false);
		}
	}
}
