/*
 * Builds the numbered step list for one dungeon area, with one radio checkbox per mission in the
 * area's mission list, each marked cleared or not and showing its step number. SetData rebuilds
 * the list and compares each mission with the player's current mission in that area. It pre-checks
 * the current mission, or the first step if nothing was checked. Selecting a step sends
 * OnSelect_Mission to parentView, with the mission index as the checkbox ID.
 */
using ION.Rule;
using ION.Share;
using ION.Simulation;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DungeonMissionStepMgr : MonoBehaviour
{
    public UIGrid grid_MissionStep;
    public GameObject prefab_CheckboxMissionStep;

    ArrayList m_DungeonMissionList = new ArrayList();

    public void SetData(GameObject parentView, uint idxArea)
    {
        Clear();

        CDungeonMissionTable rTable = null;
        if (false == CClientShareComponent.Instance.LookupTable<CDungeonMissionTable>(TABLE_TYPE.DUNGEON_MISSION, ref rTable))
        {
            CDebugRule.Error();
            return;
        }

        CDungeonMission rMission = null;
        if (false == rTable.LookupData(idxArea, ref rMission))
            return;
        
        // Stays 0 when the player has no current mission in this area.
        uint MissionIndex_Current = 0;
        
        CClientMission rMission_Current = null;
        if (UIHelper.LookupCurrentMission(idxArea, ref rMission_Current))
        {
            MissionIndex_Current = rMission_Current.MissionIndex;
        }

        int idxStep = 1;
        List<uint>.Enumerator iter = rMission.MissionEnumer;
        bool bExistCurrentChecked = false;
        while (iter.MoveNext())
        {
            uint idxMission = iter.Current;

            GameObject obj = NGUITools.AddChild(grid_MissionStep.gameObject, prefab_CheckboxMissionStep);
            UICheckbox checkbox = obj.GetComponent<UICheckbox>();
            if (null != checkbox)
            {
                checkbox.ForceReset();
                checkbox.eventReceiver = parentView;
                // Sharing the grid as radio root makes the steps mutually exclusive.
                checkbox.radioButtonRoot = grid_MissionStep.transform;
                checkbox.activeMessage = "OnSelect_Mission";
                checkbox.ID = (int)idxMission;
            }
            
            bool bResult = false;
            // With no current mission, every step counts as cleared. Example: list 101, 102, 103
            // with current mission 102, where the table reports only 101 completed: 101 is
            // cleared, 102 is not cleared and starts checked, and 103 is not cleared.
            if ((0 == MissionIndex_Current) || rTable.IsCompletedMission(idxArea, MissionIndex_Current, idxMission))
            {
                bResult = true;
            }
            else if ((idxMission == MissionIndex_Current) && null != checkbox)
            {
                checkbox.startsChecked = true;
                bExistCurrentChecked = true;
            }
            
            Unit_DungeonMissionStep unit = obj.GetComponent<Unit_DungeonMissionStep>();
            unit.SetData(bResult, idxStep);

            m_DungeonMissionList.Add(obj);
            idxStep++;
        }

        // Applies whenever no step was pre-checked above, for example when there is no current
        // mission at all.
        if ((false == bExistCurrentChecked) && m_DungeonMissionList.Count > 0)
        {
            GameObject obj = m_DungeonMissionList[0] as GameObject;
            UICheckbox checkbox = obj.GetComponent<UICheckbox>();
            if (null != checkbox)
            {
                checkbox.startsChecked = true;
            }
        }

        grid_MissionStep.repositionNow = true;
    }

    void Clear()
    {
        foreach (GameObject go in m_DungeonMissionList)
        {
            DestroyImmediate(go);
        }
        m_DungeonMissionList.Clear();
    }
}
