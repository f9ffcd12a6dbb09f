/*
 * Displays one boss room on a dungeon map and reports clicks on it to another object. SetData
 * stores the area index and looks up the dungeon area. It takes the name and boss icon either from
 * the supplied area text or from the area's room text, then toggles the clear mark and the enter
 * button. The click handler sends functionName to eventTarget with the stored area index.
 */
using UnityEngine;
using ION.Share;
using ION.Simulation;
using ION.Rule;

public class DungeonMap_Boss : MonoBehaviour 
{
	public UILabel Text_RoomName;
	public GameObject objClearMark;
	public GameObject objButton;
	public Unit_IconBase iconBoss;

	public GameObject eventTarget;

	public string functionName = "Event_EnterDungeon";

	private uint m_idxArea;

	public uint AreaIndex { get { return m_idxArea; } }

	protected CClientShareComponent ShareComponent	{	get { return CClientShareComponent.Instance; }	}
	protected CClientSimulationComponent SimulationComponent	{	get { return CClientSimulationComponent.Instance; }	}

	/// <summary>
	/// If rAreaText is null, the name and icon come from the area's room text.
	/// </summary>
	public void SetData(CAreaText rAreaText, uint idxArea, bool bActive, bool bClear)
	{
		// Stored before any lookup, so AreaIndex holds the latest value even when a lookup below
		// fails and returns early.
		m_idxArea = idxArea;

		CDungeonAreaTable rDungeonAreaTable = UITableHelper.instance.DungeonAreaTable;

		CDungeonArea rDungeonArea = null;
		if ( rDungeonAreaTable.LookupData(AreaIndex, ref rDungeonArea) == false )
		{
			CDebugRule.Error();
			return;
		}

		if (rAreaText == null)
		{
			CDungeonRoomText rDungeonRoomText = null;
			CDungeonTextTable rDungeonTextTable = UITableHelper.instance.DungeonTextTable;
			if (rDungeonTextTable.LookupData(rDungeonArea.DungeonIndex, rDungeonArea.RoomIndex, ref rDungeonRoomText) == false)
			{
				CDebugRule.Error("DungeonTextTable Error : dungeonData : " + rDungeonArea);
				return;
			}
			Text_RoomName.text = rDungeonRoomText.Name;
			iconBoss.IconIndex = rDungeonRoomText.BossIcon;
		}
		else
		{
			Text_RoomName.text = rAreaText.Name;
		    iconBoss.IconIndex = rAreaText.idxIcon;
		}
		SetClear(bClear);
		SetActive(bActive);
	}

	public void SetClear(bool bClear)
	{
		NGUITools.SetActive(objClearMark, bClear);
	}

	public void SetActive(bool bActive)
	{
		NGUITools.SetActive(objButton, bActive);
	}

	private void OnClick_EnterDungeon()
	{
		// SendMessage invokes the method named by functionName on eventTarget's components and
		// passes the area index as its single argument.
		eventTarget.SendMessage(functionName, AreaIndex);
	}
}
