/*
 * Fills one dungeon list icon from the dungeon, room and area indices: name, boss icon, map,
 * description, a single cost display and a status mark. Event dungeons take their description from
 * the download option table and show the event mark. For other dungeons, the mark compares the
 * dungeon's rooms with the areas of the previous exploration level: all found gives the clear
 * mark, none found the new mark, and a mix no mark. The list and its view read AreaIndex and
 * DungeonIndex back when an icon is selected or opened.
 */
using UnityEngine;
using ION.Share;
using ION.Rule;
using ION.Simulation;

public class DungeonList_Icon : MonoBehaviour
{
	public UILabel	Text_DungeonName;
	public UILabel	Text_DungeonDescription;
	
	public Unit_IconBase bossIcon;

	public UILabel Text_Energy;
	public UILabel Text_Gold;
	public UILabel Text_Gem;
	public UILabel Text_Ticket;

	public GameObject Energy;
	public GameObject Gold;
	public GameObject Gem;
	public GameObject Ticket;

	public Unit_IconTicket	ticketIcon;
	
	public Unit_IconBase	Sprite_DungeonMap;
	
	public GameObject objClearMark;
	public GameObject objNewMark;
	public GameObject objEventDungeonMark;
	
	public GameObject Lock;
	
	public bool IsLock { get; set; }
	
	private uint m_idxDungeon;
	private uint m_idxArea;
	
	
	public uint AreaIndex
	{
	    get { return m_idxArea; }
	}

    public uint DungeonIndex
    {
        get { return m_idxDungeon; }
    }

	
	protected CClientShareComponent ShareComponent
	{
		get { return CClientShareComponent.Instance; }
	}
	protected CClientSimulationComponent SimulationComponent
	{
		get { return CClientSimulationComponent.Instance; }
	}

	private void ClearText()
	{
		UIHelper.ClearLabel(Text_DungeonName);
		UIHelper.ClearLabel(Text_DungeonDescription);
		
		UIHelper.ClearLabel(Text_Energy, true);
		UIHelper.ClearLabel(Text_Gold, true);
		UIHelper.ClearLabel(Text_Gem, true);
		UIHelper.ClearLabel(Text_Ticket, true);
	}

	public void SetAreaIndex(uint idxDungeon,
	                         uint idxRoom,
	                         uint idxArea)
	{
		string textNotice = null;
		bool isEvent = DownLoadOptionTable.This.LookupEventDungeonText(idxDungeon, ref textNotice);
		
		// The indices are stored before any lookup, so AreaIndex and DungeonIndex are set even
		// when a lookup below fails and leaves the icon partly filled.
		m_idxDungeon = idxDungeon;
		m_idxArea = idxArea;

		CDungeonTextTable DungeonTextTable = null;
		if (!ShareComponent.LookupTable(TABLE_TYPE.DUNGEON_TEXT, ref DungeonTextTable))
		{
			CDebugRule.Error();
			return;
		}
		
		CDungeonText dungeonText = null;
		if (!DungeonTextTable.LookupData(idxDungeon, ref dungeonText))
		{
			CDebugRule.Error("DungeonTextTable Error : idxDungeon : " + idxDungeon);
			return;
		}

		CDungeonRoomText dungeonRoomText = null;
		if (!dungeonText.LookupData(idxRoom, ref dungeonRoomText))
		{
			CDebugRule.Error();
			return;
		}


		// 던전 보스 아이콘
		bossIcon.SetIconIndex(dungeonRoomText.BossIcon, true);

		
		// 던전 이름
		Text_DungeonName.text = dungeonText.Name;
		
		
		// 던전 설명
		if (isEvent)
		{
			if (Text_DungeonDescription != null)
			{
				// The event notice replaces the table description, and the description label is
				// null-checked in both branches.
				Text_DungeonDescription.text = textNotice;
			}
		}
		else if (Text_DungeonDescription)
		{
			Text_DungeonDescription.text = dungeonText.Description;

		}
		
		
		
		// 던전 맵
		if (Sprite_DungeonMap != null)
		{
			Sprite_DungeonMap.IconIndex = dungeonText.SmallMapIcon;
		}

		
		CDungeonWorkTable DungeonWorkTable = null;
		if (!ShareComponent.LookupTable(TABLE_TYPE.DUNGEON_WORK, ref DungeonWorkTable))
		{
			CDebugRule.Error();
			return;
		}
		
		CDungeonWork dungeonWork = null;
		if (!DungeonWorkTable.LookupData(m_idxArea, ref dungeonWork))
		{
			CDebugRule.Error();
			return;
		}
		
		
		// Exactly one cost object is shown, in the priority gem, then gold, then ticket item, then
		// energy. For example, a gem price of 3 with a gold price of 100 shows only the gem label,
		// reading 3.
		if (dungeonWork.NavigatePrice != null &&
			(dungeonWork.NavigatePrice.Gem != 0 || dungeonWork.NavigatePrice.Gold != 0))
		{
			if (dungeonWork.NavigatePrice.Gem != 0)
			{
				NGUITools.SetActive(Energy, false);
				NGUITools.SetActive(Gold, false);
				NGUITools.SetActive(Gem, true);
				NGUITools.SetActive(Ticket, false);
				
				Text_Gem.text = dungeonWork.NavigatePrice.Gem.ToString();
			}
			else if (dungeonWork.NavigatePrice.Gold != 0)
			{
				NGUITools.SetActive(Energy, false);
				NGUITools.SetActive(Gold, true);
				NGUITools.SetActive(Gem, false);
				NGUITools.SetActive(Ticket, false);
				
				Text_Gold.text = dungeonWork.NavigatePrice.Gold.ToString();
			}
		}
		else if (dungeonWork.ItemBundle != null &&
				 dungeonWork.ItemBundle.ItemIndex != 0)
		{
			NGUITools.SetActive(Energy, false);
			NGUITools.SetActive(Gold, false);
			NGUITools.SetActive(Gem, false);
			NGUITools.SetActive(Ticket, true);
			
			uint idx = dungeonWork.ItemBundle.ItemIndex;
			ticketIcon.SetItem(idx, false);
			
			Text_Ticket.text = dungeonWork.ItemBundle.Number.ToString();
		}
		else
		{
			NGUITools.SetActive(Energy, true);
			NGUITools.SetActive(Gold, false);
			NGUITools.SetActive(Gem, false);
			NGUITools.SetActive(Ticket, false);
			
			Text_Energy.text = dungeonWork.Ep.ToString();
		}
		
		// 던전 클리어 마크
		if (isEvent)
		{
			SetEvent();
			return;
		}
		
		
		// Random.Range with int bounds excludes the maximum, so test runs pick a level from 2 to
		// 7.
		uint idxMaxExploration = (uint)UnityEngine.Random.Range(2, 8); 	// 최고 탐험수준이 1(잠김)일수는 없다.
		if (!NGUI_Main.IsTest)
		{
			CClientLand land = SimulationComponent.Land; 
			idxMaxExploration = land.ExplorationIndex;
			
		}
		
		
		if (idxMaxExploration == 1)		// 탐험수준이 1인건 잠김뿐임.  이때는 무조건 "New Mark"
		{
			SetNew();
			
            return;
		}
		
		
		CDungeonUnitTable DungeonUnitTable = null;
		if (!ShareComponent.LookupTable(TABLE_TYPE.DUNGEON_UNIT, ref DungeonUnitTable))
		{
			CDebugRule.Error();
			return;
		}
		
		// The unit of the exploration level just below the current one supplies the list of areas
		// that count as old rooms.
		uint i = idxMaxExploration - 1;
		CDungeonUnit DungeonUnit = null;
		if (!DungeonUnitTable.LookupData(i, ref DungeonUnit))
		{
			CDebugRule.Error();
			return;
		}
		

		
		// A room whose area is missing from that list sets isClear to false, and a room that is
		// found sets isEmpty to false. For rooms in areas 11 and 12 with only 11 in the list, both
		// flags end false, so no mark is shown. A dungeon with no rooms keeps isClear true and
		// gets the clear mark.
		bool isEmpty = true;
		bool isClear = true;
		
		foreach (CDungeonRoomText _roomText in dungeonText.Values)
		{
			// 이건 old room 이 아님.
			// 이것도 이전 탐험수준에 포함안되면 new roon 이다.
			if (DungeonUnit.AreaList.IndexOf(_roomText.idxArea) == -1)
			{
				isClear = false;
				continue;
			}
			
			// 방이 관측 되면서 new room 표시 기회를 잃는다.
			isEmpty = false;
		}
		
		if (isClear)
		{
			SetClear();
		}
		else if (isEmpty)
		{
			SetNew();
		}
		else
		{
			SetEmpty();
		}
	}

	/// <summary>
	/// SetClear, SetNew and SetEvent each show one mark and hide the other two, while SetEmpty
	/// hides all three.
	/// </summary>
	public void SetClear()
	{
		NGUITools.SetActive_NullCheck(objClearMark, true);
		NGUITools.SetActive_NullCheck(objNewMark, false);
		NGUITools.SetActive_NullCheck(objEventDungeonMark, false);
	}
	public void SetNew()
	{
		NGUITools.SetActive_NullCheck(objClearMark, false);
		NGUITools.SetActive_NullCheck(objNewMark, true);
		NGUITools.SetActive_NullCheck(objEventDungeonMark, false);
	}
	public void SetEvent()
	{
		NGUITools.SetActive_NullCheck(objClearMark, false);
		NGUITools.SetActive_NullCheck(objNewMark, false);
		NGUITools.SetActive_NullCheck(objEventDungeonMark, true);
	}
	
	public void SetEmpty()
	{
		NGUITools.SetActive_NullCheck(objClearMark, false);
		NGUITools.SetActive_NullCheck(objNewMark, false);
		NGUITools.SetActive_NullCheck(objEventDungeonMark, false);
	}
}
