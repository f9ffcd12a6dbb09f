/*
 * A card showing the first material a produce work needs: its icon, the required count, a
 * description with the item name and count, and how many the player holds. As with the item card,
 * a WorkIndex change is deferred to the next Update. Refresh clears first, so any failed lookup
 * leaves the card blank and MaterialItem null.
 */
using UnityEngine;
using System;

using ION.Share;
using ION.Rule;

public class Product_MaterialCard : MonoBehaviour
{
	#region Inspector
	
	public Unit_IconItem ItemIcon;
	public UILabel Text_NeedCount;
	public UILabel Text_NeedCountDescription;
	public UILabel Text_CurrentCountDescription;
		
	#endregion
	
	#region Member
	
	bool m_bRefresh = false;
	
	uint m_idxWork = 0;
	public uint WorkIndex {
		get {
			return m_idxWork;
		}
		set {
			if(m_idxWork != value) {
				m_idxWork = value;
				
				m_bRefresh = true;
			}
		}
	}
	
	/// <summary>
	/// Holds the bundle the last Refresh picked. It is null after Clear, before the first refresh,
	/// and whenever no material was found.
	/// </summary>
	CItemBundle m_MaterialItem = null;
	public CItemBundle MaterialItem {
		get {
			return m_MaterialItem;
		}
	}
	
	#endregion
	
	#region MonoBehaviour
	
	void Start() {
		// Clear
		Clear();
	}
	
	void Clear() {
		m_MaterialItem = null;
		
		// View Init
		ItemIcon.ItemIndex = 0;
		Text_NeedCount.text = string.Empty;
		Text_NeedCountDescription.text = string.Empty;
		Text_CurrentCountDescription.text = string.Empty;
	}
	
	void Update() {
		if(m_bRefresh == true) {
			m_bRefresh = false;

			Refresh();
		}	
	}
	
	#endregion
	
	#region Function
	
	public void Refresh() {
		// Clearing first keeps a failed refresh from showing the previous work's material.
		Clear();
		
		CProduceWork tbProduceWork = null;
		if(UITableHelper.instance.ProduceWorkTable.LookupData(WorkIndex, ref tbProduceWork)) {
			// Only the first bundle in ItemList is used, because the loop breaks after one pass;
			// any further materials are not shown on this card.
			foreach(CItemBundle bundle in tbProduceWork.ItemList) {
				m_MaterialItem = bundle;
				break;
			}
		}
		
		// This covers both a missing work row and a work with an empty item list.
		if(m_MaterialItem == null) {
			CDebugRule.Error();
			return;
		}
		
		// Max Item
		ItemIcon.ItemIndex = m_MaterialItem.ItemIndex;
		
		// Need Item
		if(m_MaterialItem != null) {
			// For a bundle with Number 3 the label reads "x 3".
			Text_NeedCount.text = string.Format("x {0}", m_MaterialItem.Number);
			
			string itemName = UITableHelper.instance.GetItemName(m_MaterialItem);
			int itemCount = m_MaterialItem.Number;
			Text_NeedCountDescription.text = UIHelper.STR(410200001, itemName, itemCount);
		
			// Each Current Count
			int iCount = 0;
			// The live count is the total of this item across the land inventory.
			if(!NGUI_Main.IsTest) {
				iCount = UIHelper.GetItemTotalNumberFromLandInventory(m_MaterialItem.ItemIndex);
			}
			else {
				// In test mode the count is random from 0 to 998, since the int Range excludes its
				// maximum. Values above 500 are forced to 0, so the zero case shows up about half
				// the time.
				iCount = UnityEngine.Random.Range(0, 999);
				if(iCount > 500) iCount = 0;
			}

			Text_CurrentCountDescription.text = UIHelper.STR(410200002, iCount);
		}
	}
	
	#endregion
}
