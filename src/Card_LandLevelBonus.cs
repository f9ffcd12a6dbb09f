/*
 * Passes either an item index, or an icon index and a name, to the attached named icon.
 */
using UnityEngine;
using ION.Share;

public class Card_LandLevelBonus : MonoBehaviour
{
	public Unit_IconItem_WithName Icon;
		
	public void SetData_Item(CItemData itemData)
	{
		Icon.ItemIndex = itemData.ItemIndex;
	}
	public void SetData_Unit(uint idxIcon, string name)
	{
		Icon.SetData(idxIcon, name);
	}
}
