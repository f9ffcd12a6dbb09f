/*
 * A grid cell for one produce work that shows only its reward item's icon. Assigning a new
 * WorkIndex refreshes at once through the WorkRewardTable. View_ProduceList reads WorkIndex back
 * to select the work and reads the icon's ItemIndex to pick a sound.
 */
using UnityEngine;

using ION.Share;
using ION.Rule;

public class Product_Item : MonoBehaviour
{
	#region Inspector
	
	public Unit_IconItem ItemIcon;
	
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
				
				// Refresh
				Refresh();
			}
		}
	}
	
	#endregion

	#region MonoBehaviour
	
	void Update() {
		if(m_bRefresh == true) {
			m_bRefresh = false;
			
			Refresh();
		}	
	}
	
	#endregion
	
	#region Member
	
	public void Refresh() {
		UITableHelper tableHelper = UITableHelper.instance;
		
		CWorkReward tbWorkReward = null;
		// A failed lookup logs the index and leaves the icon showing the previous item.
		if(false == tableHelper.WorkRewardTable.LookupData(WorkIndex, ref tbWorkReward)) {
			CDebugRule.Error("WorkRewardTable : " + WorkIndex);
			return;
		}
		
		ItemIcon.ItemIndex = tbWorkReward.ItemBundle.ItemIndex;
	}
	
	#endregion
}
