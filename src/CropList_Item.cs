/*
 * Shows one crop work entry in a list. Assigning WorkIndex looks the work up in four tables and
 * fills the name, energy cost, gold cost and duration labels. It also records whether energy or
 * gold is short. The owning list reads the lock flags and WorkDescription when the entry is
 * clicked or checked.
 */
using UnityEngine;
using ION.Share;
using ION.Rule;

public class CropList_Item : MonoBehaviour
{
	public UILabel	Text_CropName;
	public UILabel	Text_Time;
	public UILabel	Text_Money;
	public UILabel	Text_Energy;
	
	public Unit_IconWork CropIcon;
	
	public GameObject	LockObject;
	
	
	private bool m_bLockByMoney;
	private bool m_bLockByEnergy;
	
	private bool m_bRefresh;
	
	private uint m_idxWork;
	
	public string WorkDescription{get; set;}
	public bool IsLockByMoney{get{return m_bLockByMoney;}}
	public bool IsLockByEnergy{get{return m_bLockByEnergy;}}
	/// <summary>
	/// Refresh runs only when the index changes, so assigning the current value, including 0 to a
	/// fresh item, leaves the labels unset.
	/// </summary>
	public uint WorkIndex
	{
		get{return m_idxWork;}
		set
		{
			if (m_idxWork != value)
			{
				m_idxWork = value;
				Refresh();
			}
		}
	}
	private void Update()
	{
		if (m_bRefresh)
		{
			m_bRefresh = false;
			Refresh();
		}
	}
	
	public void Refresh()
	{
		// The flags are cleared first so that a failed table lookup below leaves the entry
		// unlocked instead of keeping the previous work's locks.
		m_bLockByMoney = false;
		m_bLockByEnergy = false;
		
		CropIcon.WorkIndex = WorkIndex;

		UITableHelper TableHelper = UITableHelper.instance;
		
		CWorkText textData = null;
		if (!TableHelper.WorkTextTable.LookupData(WorkIndex, ref textData))
		{
			CDebugRule.Error("WorkTextTable : " + WorkIndex);
			return;
		}
		
		CFarmingWork farmingData = null;
		if (!TableHelper.FarmingWorkTable.LookupData(WorkIndex, ref farmingData))
		{
			CDebugRule.Error("FarmingWorkTable : " + WorkIndex);
			return;
		}
		
		
		CWorkData workData = null;
		if (!TableHelper.WorkDataTable.LookupData(WorkIndex, ref workData))
		{
			CDebugRule.Error("WorkDataTable : " + WorkIndex);
			return;
		}
		
		CWorkReward workReward = null;
		if (!TableHelper.WorkRewardTable.LookupData(WorkIndex, ref workReward))
		{
			CDebugRule.Error("WorkRewardTable : " + WorkIndex);
			return;
		}
		
		
		Text_CropName.text = textData.Name;
		
		bool isEnoughPoint = false;
		Text_Energy.text = UIHelper.GetString_PriceEp(farmingData.Ep, ref isEnoughPoint);
		m_bLockByEnergy = !isEnoughPoint;
		
		// The helper reports through the ref whether the gold is enough, and the next line turns
		// that into the lock flag, the same way energy is handled above.
		Text_Money.text = UIHelper.GetString_PriceGold(farmingData.BuyPrice.Gold,ref m_bLockByMoney);
		m_bLockByMoney = !m_bLockByMoney;
		
		string time = UIHelper.GetTimeString(workData.InvestmentSpan);
		Text_Time.text = time;
		
		WorkDescription = UIHelper.STR(500010010, workReward.Gold, workReward.Xp, time);
		
		if (LockObject)
		{
			NGUITools.SetActive(LockObject, false);
		}
	}
	
}
