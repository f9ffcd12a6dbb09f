/*
 * Fills one material row with the item's icon, its name, and a description of the count held
 * against the count needed. When the player is short, the held count turns red and the optional
 * lock object is shown.
 */
using UnityEngine;

using ION.Rule;

public class MaterialList_Item : MonoBehaviour {
	public int DescriptionFormatStrIndex = 147;
	
	public UILabel Text_MaterialName;
	
	public UILabel Text_Description;
	
	public Unit_IconItem MaterialIcon;
	
	public GameObject lockObject;
	
	public void SetMaterial(uint idxMaterial, int nCurrent, int nMax) {
		{
			MaterialIcon.SetItem(idxMaterial);
			
			Text_MaterialName.text = UITableHelper.instance.GetItemName(idxMaterial);
			
			string strCurrent;
			// Only a count below nMax is short. For 2 of 5, the 2 is wrapped in the ff8080 color
			// tag and the lock is shown. For 5 of 5, it gets 8080ff and the lock is hidden.
			if(nCurrent < nMax) {
				strCurrent = string.Format("[ff8080]{0}[-]", nCurrent);
				if(lockObject != null) {
					NGUITools.SetActive(lockObject, true);
				}
			}
			else {
				strCurrent = string.Format("[8080ff]{0}[-]", nCurrent);
				if(lockObject != null) {
					NGUITools.SetActive(lockObject, false);
				}
			}
			
			// DescriptionFormatStrIndex is set in the inspector and picks the format, which
			// receives the colored current count and the plain maximum.
			Text_Description.text = UIHelper.STR((uint)DescriptionFormatStrIndex, strCurrent, nMax);
		}
	}
}
