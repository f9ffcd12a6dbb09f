/*
 * Fills a grid with one icon per completed mission among the current dungeon missions. Each icon
 * sends OnClick_GotoMission to eventObject and is made draggable like SampleDragObject. Every call
 * rebuilds the grid from scratch, and in test mode it does nothing.
 */
using ION.Rule;
using ION.Share;
using ION.Simulation;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DungeonMissionClearIconMgr : MonoBehaviour
{
    public GameObject prefabIcon;
    public UIGrid gridIcon;
    public UIDragObject SampleDragObject;

    public GameObject eventObject;

    ArrayList m_arrayIcons = new ArrayList();

    public void SetCurrentDungeonClearMission()
    {
        if (NGUI_Main.IsTest)
            return;

        Clear();

        List<CClientMission> arrayRet = new List<CClientMission>();
        UIHelper.LookupCurrentMission(MISSION_TYPE.MISSION_DUNGEON, ref arrayRet);

        foreach (CClientMission rMission in arrayRet)
        {
            // Missions still in progress get no icon.
            if (false == rMission.IsComplete())
                continue;

            GameObject obj = NGUITools.AddChild(gridIcon.gameObject, prefabIcon);
            Unit_IconDungeonMission icon = obj.GetComponent<Unit_IconDungeonMission>();
            icon.SetDungeonMission(rMission.MissionIndex, true);

            UIButtonMessage button = obj.GetComponent<UIButtonMessage>();
            button.target = eventObject;
            button.functionName = "OnClick_GotoMission";

            UIDragObject d = obj.AddComponent<UIDragObject>();
            d.Copy(SampleDragObject);

            m_arrayIcons.Add(obj);
        }
        // Asks the grid to lay out the new icons.
        gridIcon.repositionNow = true;
    }

    void Clear()
    {
        foreach (GameObject go in m_arrayIcons)
        {
            // DestroyImmediate removes the old icons at once, so the grid's repositioning does not
            // still count them as it would after a deferred Destroy.
            DestroyImmediate(go);
        }
        m_arrayIcons.Clear();
    }
}
