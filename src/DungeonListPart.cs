/*
 * Builds the dungeon list for the land's current exploration level. Each area of that level's
 * dungeon unit becomes one checkbox icon, with at most one icon per dungeon, filtered by event
 * availability and the requested dungeon types. A saved area index, or else the last selected
 * area, chooses the initially checked icon, and otherwise the first icon is checked. A click on an
 * icon is forwarded by SendMessage to CheckboxEventTarget. Init can be called repeatedly because
 * it destroys the previous icons first.
 */
using UnityEngine;
using System.Collections;
using ION.Share;
using ION.Rule;
using ION.Simulation;

public class DungeonListPart : MonoBehaviour
{
	public GameObject		PrefabFieldListItem;
	public UIDragObject	SampleDragObject;
	public UIGrid			Grid_Dungeon;

	public GameObject CheckboxEventTarget;
	public string	CheckboxEventFunction;

	
	private uint	m_lastSelectArea;
	private ArrayList	m_DungeonListIconArray = new ArrayList();


	protected CClientShareComponent ShareComponent
	{
		get { return CClientShareComponent.Instance; }
	}
	protected CClientSimulationComponent SimulationComponent
	{
		get { return CClientSimulationComponent.Instance; }
	}

	public void Init(DUNGEON_TYPE[] eDungeonTypes)
	{
		Clear();

		bool isChecked = false;
		// Test runs use exploration index 7 instead of the land's own index.
		uint idxExploration = 7;
		if (!NGUI_Main.IsTest)
		{
			CClientLand land = SimulationComponent.Land; 
			CDebugRule.Assert(string.Empty, land != null);

			idxExploration = land.ExplorationIndex;
		}

		int uiIndex = 1;

		// 던전 리스트를 만든다.
		CDungeonUnitTable DungeonUnitTable = null;
		if (!ShareComponent.LookupTable(TABLE_TYPE.DUNGEON_UNIT, ref DungeonUnitTable))
		{
			CDebugRule.Error();
			return;
		}

		CDungeonUnit DungeonUnit = null;
		if (!DungeonUnitTable.LookupData(idxExploration, ref DungeonUnit))
		{
			CDebugRule.Error();
			return;
		}

		
		CDungeonTextTable DungeonTextTable = null;
		if (!ShareComponent.LookupTable(TABLE_TYPE.DUNGEON_TEXT, ref DungeonTextTable))
		{
			CDebugRule.Error();
			return;
		}
		
		
		
		ArrayList addedDungeonIDs = new ArrayList();
		
		
		// A saved area index overrides the remembered selection. It is reset to 0 at the end of
		// Init, so it applies to one build only.
		if (UISavedValue.DungeonAreaIndex != 0)
		{
			m_lastSelectArea = UISavedValue.DungeonAreaIndex;
		}
		
		uint lastOpenedDungeon = 0;
		if (m_lastSelectArea != 0)
		{
			CDungeonArea DungeonArea = null;
			if (UITableHelper.instance.DungeonAreaTable.LookupData(m_lastSelectArea, ref DungeonArea))
			{
				lastOpenedDungeon = DungeonArea.DungeonIndex;
			}
		}

		
		foreach (uint idxArea in DungeonUnit.AreaList)
		{
			uint idxDungeon = 0;
			
			CDungeonArea DungeonArea = null;
			if (!UITableHelper.instance.DungeonAreaTable.LookupData(idxArea, ref DungeonArea))
			{
				CDebugRule.Error();
				continue;
			}
			
			idxDungeon = DungeonArea.DungeonIndex;
			
			// Several areas can belong to one dungeon, and only the first such area gets an icon.
			// For areas a1 and a2 in dungeon 5 and a3 in dungeon 6, two icons appear, and the
			// first is bound to a1.
			if (addedDungeonIDs.IndexOf(idxDungeon) != -1)
			{
				continue;
			}
		
			CDungeonText dungeonText = null;
			if (!DungeonTextTable.LookupData(idxDungeon, ref dungeonText))
			{
				CDebugRule.Error("DungeonTextTable Error : idxDungeon : " + idxDungeon);
				continue;
			}
			
			if (dungeonText.IsEventDungeon)
			{
				if (!DownLoadOptionTable.This.IsOpenEventDungeon(idxDungeon))
				{
					continue;
				}
			}
			
			if (System.Array.IndexOf(eDungeonTypes, dungeonText.DungeonType) == -1)
				continue;
			
			addedDungeonIDs.Add(idxDungeon);
			
			GameObject obj = NGUITools.AddChild(this.Grid_Dungeon.gameObject, PrefabFieldListItem);
			
			DungeonList_Icon dungeonListItem = obj.GetComponent<DungeonList_Icon>();
			
			dungeonListItem.SetAreaIndex(DungeonArea.DungeonIndex,
			                             DungeonArea.RoomIndex,
			                             idxArea);
			
			UICheckbox uic = obj.GetComponent<UICheckbox>();
			uic.radioButtonRoot = this.Grid_Dungeon.transform;
			uic.eventReceiver = gameObject;
			uic.activeMessage = "OnSelect_Dungeon";
			uic.clickMessage = "OnDoubleCheck_Dungeon";
			// The comparison is by dungeon, not area, so a remembered area selects its dungeon's
			// icon. uiIndex is 1-based for FocusItemIndex.
			if (lastOpenedDungeon == DungeonArea.DungeonIndex)
			{
				uic.startsChecked = true;
				
				isChecked = true;
				
				Grid_Dungeon.FocusItemIndex = uiIndex;
			}
			
			
			UIDragObject drag = obj.AddComponent<UIDragObject>();
			drag.Copy(SampleDragObject);
			
			m_DungeonListIconArray.Add(obj);
			
			uiIndex++;
		}
		
		
		if (m_DungeonListIconArray.Count > 0)
		{
			// Only the last icon is checked for an open event.
			GameObject lastObj = m_DungeonListIconArray[m_DungeonListIconArray.Count - 1] as GameObject;
			DungeonList_Icon Icon = lastObj.GetComponent<DungeonList_Icon>();
			if (DownLoadOptionTable.This.IsOpenEventDungeon(Icon.DungeonIndex))
			{
				Icon.SetEvent();
			}			
			
			// Without a matching saved selection, the first icon is checked and focused.
			if (!isChecked)
			{
			
				GameObject obj = m_DungeonListIconArray[0] as GameObject;
				UICheckbox uic = obj.GetComponent<UICheckbox>();
				uic.startsChecked = true;
				
				Grid_Dungeon.FocusItemIndex = 1;
			}

		}
		
		Grid_Dungeon.repositionNow = true;
		
		UISavedValue.DungeonAreaIndex = 0;
	}

	public void Refresh()
	{
	}

	private void Clear()
	{
		foreach (GameObject obj in m_DungeonListIconArray)
		{
			DestroyImmediate(obj);
		}
		
		m_DungeonListIconArray.Clear();
	}

	private void OnSelect_Dungeon(bool isChecked)
	{
		if (isChecked)
		{
			UICheckbox uic = UICheckbox.current;
			DungeonList_Icon Icon = uic.GetComponent<DungeonList_Icon>();
			// This value is kept across Init calls, so rebuilding the list reselects this area's
			// dungeon.
			m_lastSelectArea = Icon.AreaIndex;
		}
	}
	
	private void OnDoubleCheck_Dungeon(GameObject go)
	{
		CheckboxEventTarget.SendMessage(CheckboxEventFunction, go, SendMessageOptions.DontRequireReceiver);
	}
}
