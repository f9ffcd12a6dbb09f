/*
 * Shows the story scene for a dungeon area: the area's NPC model in story animation, scaled by the
 * scenario's monster scale, and a talk box with the NPC's name and the scenario's text lines.
 * SetArea clears the model first, so any failed table lookup leaves the model empty after logging
 * an error. Hide only clears the model.
 */
using ION.Rule;
using ION.Share;
using UnityEngine;

public class DungeonScenarioMgr : MonoBehaviour
{
    public GameObject scaleNpc;
    public ClickableTalkBox groupTalkBox;
    public HeroModel_KindIndex modelView;

    public void SetArea(uint idxArea)
    {
        Clear();
        
        CDungeonScenario rDungeonScenario = null;
        if (false == UITableHelper.instance.LookupDungeonScenario(idxArea, ref rDungeonScenario))
        {
            CDebugRule.Error();
            return;
        }

        CScenarioTextTable rScenarioTextTable = null;
        if (false == CClientShareComponent.Instance.LookupTable<CScenarioTextTable>(TABLE_TYPE.SCENARIO_TEXT, ref rScenarioTextTable))
        {
            CDebugRule.Error();
            return;
        }

        CScenarioText rScenarioText = null;
        if (false == rScenarioTextTable.LookupData(rDungeonScenario.idxScenario, ref rScenarioText))
        {
            CDebugRule.Error();
            return;
        }

        Vector3 scale = scaleNpc.transform.localScale;
        float fScale = rDungeonScenario.fScaleMonster;
        // A scale of 0 in the table shows the NPC at scale 1; any other value is used on all three
        // axes.
        if (fScale != 0.0f)
        {
            scale.x = fScale;
            scale.y = fScale;
            scale.z = fScale;
        }
        else
        {
            scale = Vector3.one;
        }
        scaleNpc.transform.localScale = scale;

        modelView.aniType = AniType.STORY;
        modelView.SetNpc(rDungeonScenario.idxMonster);

        OpenTalkBox(rDungeonScenario.idxMonster, rScenarioText.TextList.ToArray());
    }

    public void Hide()
    {
        Clear();
    }

    void Clear()
    {
        modelView.Clear();
    }

    void OpenTalkBox(uint idxNpc, string[] texts)
    {
        groupTalkBox.SetData(UITableHelper.instance.GetActorName(idxNpc), texts);
    }
}
