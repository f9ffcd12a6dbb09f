/*
 * Fills a mission goal panel. SetData destroys the previous goal icons, then adds one Icon_Goal
 * per mission goal under the grid. It sets the mission name and rewards from the mission index and
 * shows a gem complete button when the mission table allows it outside dungeons. Without a
 * mission, testMissionID supplies the index and no goals are listed. The button's handler re-reads
 * the mission and table, then opens a priced confirm box that calls back on Mgr_CallBack.
 */
using UnityEngine;
using System.Collections;

using ION.Simulation;
using ION.Share;
using ION.Rule;

public class View_Hero_Mission_Goal : MonoBehaviour
{

    public UILabel Text_MissionName;
    public GameObject prefabGoalItem;
    public UIGrid gridGoal;
    public MissionRewardMgr rewardMgr;

    public GameObject Button_Complete;
    public UILabel Text_GemCount;

    
    private CSimulationIdentity m_idMission;
    /// <summary>
    /// Holds only icons created by SetData, and Clear destroys and forgets all of them.
    /// </summary>
    private ArrayList m_GoalList = new ArrayList();

    public int testMissionID
    {
        set;
        get;
    }

    public void SetData(CClientMission rMission)
    {
        Clear();

        // With a null mission no identity is kept, so OnClick_ClearByGem finds nothing and
        // returns.
        m_idMission = (rMission != null) ? rMission.Self : null;

        uint missionIdx = (uint)testMissionID;
        if (rMission != null)
        {
            missionIdx = rMission.MissionIndex;
            foreach (CClientGoal item in rMission.GoalInventory.IterateContent())
            {
                GameObject obj = NGUITools.AddChild(gridGoal.gameObject, prefabGoalItem);
                Icon_Goal goal = obj.GetComponent<Icon_Goal>();
                goal.TargetGoal = item;
                goal.SetMisison(rMission);
                m_GoalList.Add(goal);
            }
            // Asks the grid to lay out the icons just added.
            gridGoal.repositionNow = true;
        }
        Text_MissionName.text = UITableHelper.instance.GetMissionName(missionIdx);
        rewardMgr.SetMission(missionIdx);
        SetGem(missionIdx);
    }
    private void Clear()
    {
        Text_MissionName.text = string.Empty;

        foreach (Icon_Goal item in m_GoalList)
        {
            // DestroyImmediate removes the old icons at once, so they are gone before SetData adds
            // new ones and the grid repositions.
            DestroyImmediate(item.gameObject);
        }
        m_GoalList.Clear();
    }


    private void SetGem(uint idxMission)
    {
        // Hidden first, so every early return, and every dungeon page, leaves the button hidden.
        NGUITools.SetActive(Button_Complete, false);

        if (NGUI_Main.Instance.PageController.IsDungeon() == false)
        {
            CClientLand objLand = CClientSimulationComponent.Instance.Land;
            CDebugRule.Assert(string.Empty, objLand != null);

            CMissionDataTable dtMissionData = null;
            if (CClientShareComponent.Instance.LookupTable<CMissionDataTable>(TABLE_TYPE.MISSION_DATA, ref dtMissionData) == false)
            {
                CDebugRule.Error();
                return;
            }
            CMissionData data = null;
            if (dtMissionData.LookupData((uint)idxMission, ref data) == false)
            {
                CDebugRule.Error();
                return;
            }
            if (data.IsEnableComplete)
            {
                NGUITools.SetActive(Button_Complete, true);
                Text_GemCount.text = data.Gem.ToString();
            }
        }
    }

    private void OnClick_ClearByGem()
    {
        // Skipped while the mission-complete flag in UISavedValue is set.
        if (UISavedValue.IsSended_MissionComplete == false)
        {
            CClientLand objLand = CClientSimulationComponent.Instance.Land;
            CDebugRule.Assert(string.Empty, objLand != null);

            CClientMission mission = null;
            if (objLand.MissionInventory.LookupContent<CClientMission>(m_idMission, ref mission) == false)
                return;

            CMissionDataTable dtMissionData = null;
            if (CClientShareComponent.Instance.LookupTable<CMissionDataTable>(TABLE_TYPE.MISSION_DATA, ref dtMissionData) == false)
            {
                CDebugRule.Error();
                return;
            }
            CMissionData data = null;
            if (dtMissionData.LookupData(mission.MissionIndex, ref data) == false)
            {
                CDebugRule.Error();
                return;
            }
            if (data.IsEnableComplete)
            {
                // The confirm box names CB_MissionAccelerate as a string callback on Mgr_CallBack,
                // passing the mission identity and the table's gem cost.
                MessageBoxMgr.MB_OkCancel_Price(UIHelper.STR(200019), Mgr_CallBack.This.gameObject, "CB_MissionAccelerate", m_idMission, data.Gem, true);
            }
        }
    }
}
