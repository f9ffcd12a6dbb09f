/*
 * Shows a dungeon mission as the icon of the area it belongs to, with an episode label and a clear
 * marker. The mission index is looked up in the dungeon mission table to get its area and step,
 * and the area is then passed to Unit_IconArea.
 */
using UnityEngine;
using System;

using ION.Share;
using ION.Rule;
using ION.Simulation;

public class Unit_IconDungeonMission : Unit_IconArea
{
	public UILabel  textEpisode;
    public GameObject clearObject;
	
	CSimulationIdentity m_idMisison		= null;
	UInt32			m_idxMission		= 0;
	
	public CSimulationIdentity MissionID { get { return m_idMisison; } set { m_idMisison = value; } }
	public UInt32 MissionIndex { get { return m_idxMission; } }
	
	
	public void SetDungeonMission(CClientMission rMission)
	{
        SetDungeonMission(rMission.MissionIndex, true);

        if(clearObject != null)
        {
            // The clear marker follows rMission.IsComplete() after the icon is set.
            NGUITools.SetActive(clearObject, rMission.IsComplete());
        }
	}
	
	public void SetDungeonMission(UInt32 idxMission, bool bMakePixelPerfect)
	{
		// 던전 미션 번호를 던전 지역 번호로 변경..
		CDungeonMissionTable dungeonMissionTable = null;
		// Each failed lookup logs an error and returns before the label or m_idxMission changes.
		if(!CClientShareComponent.Instance.LookupTable<CDungeonMissionTable>(TABLE_TYPE.DUNGEON_MISSION, ref dungeonMissionTable))
		{ 
			CDebugRule.Error();
			return;
		}
		
		CDungeonMission dungeonMission = null;
		if(!dungeonMissionTable.LookupDataByMission(idxMission, ref dungeonMission))
		{
			CDebugRule.Error();
			return;
		}
		
		UInt32 idxArea = dungeonMission.AreaIndex;

        if(textEpisode != null)
        {
            int nStep = dungeonMission.GetMissionStep(idxMission);
            // For example, mission step 3 shows EP3.
            textEpisode.text = string.Format("EP{0}", nStep);
        }
		
		m_idxMission = idxMission;
		// If the area has no icon, SetAreaIndex fails, but m_idxMission already holds the new
		// mission.
		SetAreaIndex(idxArea, bMakePixelPerfect);
	}
}
