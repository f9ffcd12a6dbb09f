/*
 * Fills one row of the friend-area list from a FriendAreaConfig. Set stores the config and lock
 * flag, finds the friend by account key, and writes the friend's name, face and full-or-joinable
 * label. It then looks up the area's name and entry cost and shows one cost widget, picking gem,
 * then gold, then a ticket item, then energy. View_Field_Find reads the stored config back through
 * FrindAreaConfig when the row is double-clicked.
 */
using UnityEngine;

using ION.Rule;
using ION.Share;
using ION.Simulation;

public class FieldFriendFindListItem : MonoBehaviour 
{
	public UILabel Text_FieldName;
	public UILabel Text_FriendName;
	public UISprite FaceSprite;
	public UILabel Text_Energy;
	public UILabel Text_Gold;
	public UILabel Text_Gem;
	public UILabel Text_Ticket;
	public UILabel Text_IsFull;
	public GameObject Energy;
	public GameObject Gold;
	public GameObject Gem;
	public GameObject Ticket;
	public GameObject LockObj;

	public Unit_IconTicket ticketIcon;


	
	/// <summary>
	/// One friend's area as listed. idArea, nAddress and idxPort are what View_Field_Find passes
	/// when switching from the lobby to that zone; IsFull picks the status label and bLock seeds
	/// IsLock.
	/// </summary>
	public class FriendAreaConfig
	{
		public CSimulationIdentity idArea;
		public uint idxArea;
		public uint pkAccount;

		public uint idxKind;
		public	int uLevel;
		public	int nAddress;
		public ushort idxPort;

		public bool IsFull;
		public bool bLock;
	}

	private bool m_bLock = false;
	public bool IsLock
	{
		get{ return m_bLock; }
		set{ m_bLock = value;}
	}
	
	private FriendAreaConfig m_FriendAreaConfig = null;
	public FriendAreaConfig FrindAreaConfig
	{
		get{ return m_FriendAreaConfig;}
	}

	// Use this for initialization
	void Start () {
	}
	
	void ClearText() 
	{
	}	
	
	
	
	public void Set(FriendAreaConfig data)
	{
		m_FriendAreaConfig = data;
		m_bLock = data.bLock;
		
		// Each failed lookup below returns early, so labels from a previous Set and the LockObj
		// state stay as they were; only the stored config and lock flag have been updated by then.
		CClientLand land = CClientSimulationComponent.Instance.Land;
		CClientFriend friend = null;
		CSimulationIdentity id = new CSimulationIdentity(SOB_TYPE.FRIEND, m_FriendAreaConfig.pkAccount);
		CDebugRule.Assert(string.Empty, id != null);
		
		// The lookup is by account key wrapped as a friend identity.
		if(!land.FriendInventory.LookupContent(id, out friend))
			return;
		
		Text_FriendName.text = UIHelper.NickName(friend);
		if(data.IsFull)
			Text_IsFull.text = UIHelper.UI_STR(150000002);//已满
		else
			Text_IsFull.text = UIHelper.UI_STR(150000001);//可加入
			
		UIAtlas face = UIHelper.GetFriendFaceAtlas(friend.User, true);
		FaceSprite.atlas = face;
		
		uint idxArea = m_FriendAreaConfig.idxArea;
		
		CAreaText areaText = null;
		if(!UITableHelper.instance.AreaTextTable.LookupData(idxArea, ref areaText))
		{
			CDebugRule.Error("idxArea : " + idxArea);
			return;
		}
		
		//Find
		CAreaDataTable areaDataTable = null;
		// areaData is fetched only as a check that the area exists; the costs come from
		// LookupEnergyForGotoArea.
		if(!CClientShareComponent.Instance.LookupTable<CAreaDataTable>(TABLE_TYPE.AREA_DATA, ref areaDataTable))
		{
			CDebugRule.Error();
			return;
		}
		
		CAreaData areaData = null;
		if(!areaDataTable.LookupData(idxArea, ref areaData))
		{
			CDebugRule.Error();
			return;
		}
		
		
		AREA_SORT_TYPE areaType = AREA_SORT_TYPE.RST_UNKNOWN;
		int ep = 0;		//进入需要耗费的体力
		int gold = 0;	//花费多少钱才能进入
		int gem = 0;
		CItemBundle item = null;//道具花费
		
		if(!UITableHelper.instance.LookupEnergyForGotoArea(idxArea, ref areaType, ref ep, ref gold, ref gem, ref item))
		{
			CDebugRule.Error();
			return;
		}
		
		Text_FieldName.text = areaText.Name;
		
		// Only one cost is shown: gem wins over gold, either wins over a ticket item, and energy
		// is the fallback. For example, gem 5 and gold 200 shows just the gem widget with 5.
		if(gem != 0 || gold != 0)
		{
			if(gem != 0)
			{
				NGUITools.SetActive(Energy, false);
				NGUITools.SetActive(Gold, false);
				NGUITools.SetActive(Gem, true);	
				NGUITools.SetActive(Ticket, false);
				Text_Gem.text = gem.ToString();
			}
			else if(gold != 0)
			{
				NGUITools.SetActive(Energy, false);
				NGUITools.SetActive(Gold, true);
				NGUITools.SetActive(Gem, false);	
				NGUITools.SetActive(Ticket, false);
				Text_Gold.text = gold.ToString();
			}
			
			
		}
		else if(item != null && item.ItemIndex != 0)
		{
			NGUITools.SetActive(Energy, false);
			NGUITools.SetActive(Gold, false);
			NGUITools.SetActive(Gem, false);	
			NGUITools.SetActive(Ticket, true);
			uint itemIdx = item.ItemIndex;
			ticketIcon.SetItem( itemIdx, false );
			Text_Ticket.text = item.Number.ToString();
		}
		else
		{
			NGUITools.SetActive(Energy, true);
			NGUITools.SetActive(Gold, false);
			NGUITools.SetActive(Gem, false);	
			NGUITools.SetActive(Ticket, false);
			Text_Energy.text = ep.ToString();
		}
		
		NGUITools.SetActive(LockObj, IsLock);
	}
}
