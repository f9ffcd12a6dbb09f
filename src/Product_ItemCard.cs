/*
 * The large card for the selected work, showing the reward item's icon, name and description.
 * Assigning WorkIndex only raises a flag, and the next Update does the table lookups. Several
 * changes within one frame therefore cost one refresh, and the card shows the last value. Start
 * blanks the card before any refresh.
 */
using UnityEngine;

using ION.Share;
using ION.Rule;

public class Product_ItemCard : MonoBehaviour
{
	#region Inspector
	
	public Unit_IconItem ItemIcon;
	public UILabel Text_Title;
	public UILabel Text_Description;
	
	#endregion
	
	#region Member
	
	bool m_bRefresh = false;
	
	uint m_idxWork = 0;
	public uint WorkIndex {
		get {
			return m_idxWork;
		}
		set {
			// Only a real change raises the flag, so repeatedly selecting the same work triggers
			// no lookup.
			if(m_idxWork != value) {
				m_idxWork = value;
				
				m_bRefresh = true;
			}
		}
	}
	
	#endregion
	
	#region MonoBehaviour
	
	void Start() {
		// Clear
		Clear();
	}
	
	/// <summary>
	/// Icon index 0 and empty labels make up the blank state the card starts in.
	/// </summary>
	void Clear() {
		ItemIcon.ItemIndex = 0;
		Text_Title.text = string.Empty;
		Text_Description.text = string.Empty;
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
		UITableHelper tableHelper = UITableHelper.instance;
		
		CWorkReward tbWorkReward = null;
		// On a failed lookup the card keeps whatever it showed, because Refresh does not clear
		// first.
		if(false == tableHelper.WorkRewardTable.LookupData(WorkIndex, ref tbWorkReward)) {
			CDebugRule.Error("WorkRewardTable : " + WorkIndex);
			return;
		}
		
		ItemIcon.ItemIndex = tbWorkReward.ItemBundle.ItemIndex;
		Text_Title.text = UITableHelper.instance.GetItemName(tbWorkReward.ItemBundle);
		Text_Description.text = UITableHelper.instance.GetItemDescription2(tbWorkReward.ItemBundle.ItemIndex);
	}
	
	#endregion
}
