/*
 * Displays one area in the field list. Setting AreaIndex to a new value marks the row dirty, and
 * the next Update calls Refresh. Refresh reads the area's name, description and icon, then uses
 * the area's sort type to pick the dungeon, field or arena work table. Each of those hands its
 * price, item and energy cost to SetData_impl, which turns on one cost widget.
 */
using UnityEngine;

using ION.Rule;
using ION.Share;
using ION.Simulation;

public class FieldListItem : MonoBehaviour {

	public UILabel Text_FieldName;
	public UILabel Text_FieldDesription;
	public Unit_IconBase areaIcon;
	public UILabel Text_Energy;
	public UILabel Text_Gold;
	public UILabel Text_Gem;
	public UILabel Text_Ticket;
	public GameObject Energy;
	public GameObject Gold;
	public GameObject Gem;
	public GameObject Ticket;

	public Unit_IconTicket ticketIcon;
	
	public GameObject Lock;
	
	public bool IsLock { get; set; }
	
	private bool m_bRefresh = false;

	private uint m_idxArea = 0;
	/// <summary>
	/// Assigning the same index again does not trigger another refresh.
	/// </summary>
	public uint AreaIndex { 
		get{ return m_idxArea; }
		set
		{
			if(m_idxArea != value)
			{
				m_idxArea = value;
				m_bRefresh = true;
			}
		}
	}

	// Use this for initialization
	void Start () {
		ClearText();
	}
	
	void ClearText() 
	{
		Text_FieldName.text = string.Empty;
		Text_FieldDesription.text = string.Empty;
		Text_Energy.text = "0";
		Text_Gold.text = "0";
		UIHelper.ClearLabel(Text_Gem, true);
		UIHelper.ClearLabel(Text_Ticket, true);
		NGUITools.SetActive(Energy, false);
		NGUITools.SetActive(Gold, false);
		NGUITools.SetActive(Ticket, false);
	}	
	
	/// <summary>
	/// Deferring Refresh to Update means it runs after Start's ClearText when AreaIndex is set
	/// right after the row is created, so the cleared defaults do not overwrite the looked-up
	/// values.
	/// </summary>
	void Update()
	  {
	  	if(m_bRefresh)
		{
			this.Refresh();
			m_bRefresh = false;
		}
	  }
	
	
	public void Refresh()
	{
		// Index 0 means no area, so nothing is shown beyond the cleared text.
		if(m_idxArea == 0) return ;

		CAreaText areaText = null;
		if(!UITableHelper.instance.AreaTextTable.LookupData(m_idxArea, ref areaText))
		{
			CDebugRule.Error("m_idxArea : " + m_idxArea);
			return ;
		}
		
		Text_FieldName.text = areaText.Name;
		Text_FieldDesription.text = areaText.Description;
		areaIcon.SetIconIndex(areaText.idxIcon, true);
		//Find
		CAreaDataTable areaDataTable = null;
		if(!CClientShareComponent.Instance.LookupTable<CAreaDataTable>(TABLE_TYPE.AREA_DATA, ref areaDataTable))
		{
			CDebugRule.Error(); 
			return;
		}
		
		CAreaData areaData = null;
		if(!areaDataTable.LookupData(m_idxArea, ref areaData))
		{
			CDebugRule.Error();
			return;
		}


		// Sort types other than dungeon, field and arena leave the cost widgets untouched.
		switch(areaData.SortType)
		{
			case AREA_SORT_TYPE.RST_DUNGEON:
			{
				SetData_Dungeon();
				break;
			}
			case AREA_SORT_TYPE.RST_FIELD:
			{
				SetData_Field();
				break;
			}
			case AREA_SORT_TYPE.RST_ARENA:
			{
				SetData_Arena();
				break;
			}
			default:
				break;

		}

		
	}

	/// <summary>
	/// The three SetData_ methods differ only in which work table they read; each looks the area up
	/// by its own index and returns after logging an error if the table or entry is missing.
	/// </summary>
	private void SetData_Dungeon()
	{
		CDungeonWorkTable table = null;
		if(!CClientShareComponent.Instance.LookupTable<CDungeonWorkTable>(TABLE_TYPE.DUNGEON_WORK, ref table))
		{
			CDebugRule.Error();
			return ;
		}
		
		CDungeonWork work = null;
		if(!table.LookupData(m_idxArea, ref work))  
		{
			CDebugRule.Error();
			return ;
		}

		SetData_impl(work.NavigatePrice, work.ItemBundle,  work.Ep);

	}
	
	private void SetData_Field()
	{
		CFieldWorkTable table = null;
		if(!CClientShareComponent.Instance.LookupTable<CFieldWorkTable>(TABLE_TYPE.FIELD_WORK, ref table))
		{
			CDebugRule.Error();
			return ;
		}
		
		CFieldWork work = null;
		if(!table.LookupData(m_idxArea, ref work))  
		{
			CDebugRule.Error();
			return ;
		}
		
		
		SetData_impl(work.NavigatePrice, work.ItemBundle,  work.Ep);
	}
	
	private void SetData_Arena()
	{
		CArenaWorkTable table = null;
		if(!CClientShareComponent.Instance.LookupTable<CArenaWorkTable>(TABLE_TYPE.ARENA_WORK, ref table))
		{
			CDebugRule.Error();
			return ;
		}
		
		CArenaWork work = null;
		if(!table.LookupData(m_idxArea, ref work))  
		{
			CDebugRule.Error();
			return ;
		}

		SetData_impl(work.NavigatePrice, work.ItemBundle,  work.Ep);
		
	}

	private void SetData_impl(CMoneyBundle moneyBundle, CItemBundle itemBundle, int energy)
	{
	
		
		// Priority is gem, then gold, then a ticket item, then energy. A null money bundle, or one
		// with both amounts zero, falls through to the item check; an item index of 0 counts as no
		// item. For example, Gem 0 and Gold 300 shows the gold widget with "300".
		if(moneyBundle != null && (moneyBundle.Gem != 0 || moneyBundle.Gold != 0))
		{
			if(moneyBundle.Gem != 0)
			{
				NGUITools.SetActive(Energy, false);
				NGUITools.SetActive(Gold, false);
				NGUITools.SetActive(Gem, true);	
				NGUITools.SetActive(Ticket, false);
				Text_Gem.text = moneyBundle.Gem.ToString();
			}
			else if(moneyBundle.Gold != 0)
			{
				NGUITools.SetActive(Energy, false);
				NGUITools.SetActive(Gold, true);
				NGUITools.SetActive(Gem, false);	
				NGUITools.SetActive(Ticket, false);
				Text_Gold.text = moneyBundle.Gold.ToString();
			}
			
		}
		else if(itemBundle != null && itemBundle.ItemIndex != 0)
		{
	
			NGUITools.SetActive(Energy, false);
			NGUITools.SetActive(Gold, false);
			NGUITools.SetActive(Gem, false);	
			NGUITools.SetActive(Ticket, true);
			uint itemIdx = itemBundle.ItemIndex;
			ticketIcon.SetItem( itemIdx, false );
			Text_Ticket.text = itemBundle.Number.ToString();
		}
		else
		{
			NGUITools.SetActive(Energy, true);
			NGUITools.SetActive(Gold, false);
			NGUITools.SetActive(Gem, false);	
			NGUITools.SetActive(Ticket, false);
			Text_Energy.text = energy.ToString();
			
		}
	}
}
