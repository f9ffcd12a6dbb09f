/*
 * Keeps the item index a name row stands for and shows that item's name in its label.
 */
using UnityEngine;

public class ProduceList_Item_Name : MonoBehaviour {
	
	public UILabel Text_ProduceName;
	
	public uint TargetItemIndex;
	
	public void SetProduceItem(uint idxItem) {
		TargetItemIndex = idxItem;
		Text_ProduceName.text = UITableHelper.instance.GetItemName(idxItem);
	}
}
