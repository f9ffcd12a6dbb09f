/*
 * A produce list row that shows the name and icon of a work's reward item. Assigning a new
 * WorkIndex looks up that work's WorkReward row and updates the label and icon at once. Assigning
 * the same value does nothing.
 */
using UnityEngine;

using ION.Share;
using ION.Rule;

public class ProduceList_Item : MonoBehaviour
{
	#region Inspector
	
	public UILabel Text_ProduceName;
	public Unit_IconItem ItemIcon;
	
	#endregion
	
	#region Member
	
	/// <summary>
	/// IsLock reads this flag, and every Refresh resets it to false before the lookup.
	/// </summary>
	bool m_bLockByMoney = false;
	public bool IsLock {
		get {
			return m_bLockByMoney;
		}
	}
	
	bool m_bRefresh = false;
	
	uint m_idxWork = 0;
	public uint WorkIndex {
		get {
			return m_idxWork;
		}
		set {
			// Reassigning the current index skips the table lookup and the label rewrite.
			if(m_idxWork != value) {
				m_idxWork = value;
				
				// Refresh
				Refresh();
			}
		}
	}
	
	#endregion
		
	#region MonoBehaviour
	
	/// <summary>
	/// Runs Refresh once, on the first frame the flag is set, and clears it so it does not run
	/// every frame.
	/// </summary>
	void Update() {
		if(m_bRefresh == true) {
			m_bRefresh = false;
			
			Refresh();
		}	
	}
	
	#endregion
	
	#region Member
	
	public void Refresh() {
		m_bLockByMoney = false;
		
		UITableHelper tableHelper = UITableHelper.instance;
		
		CWorkReward tbWorkReward = null;
		// On a failed lookup the index is logged, and the label and icon keep what they showed
		// before.
		if(false == tableHelper.WorkRewardTable.LookupData(WorkIndex, ref tbWorkReward)) {
			CDebugRule.Error("WorkRewardTable : " + WorkIndex);
			return;
		}
		
		Text_ProduceName.text = tableHelper.GetItemName(tbWorkReward.ItemBundle);
		ItemIcon.ItemIndex = tbWorkReward.ItemBundle.ItemIndex;
	}
	
	#endregion

}
