/*
 * Shows a hero's name line and a talk line. The talk is the mission's description when a mission
 * index is given, or else the hero's own line for having no mission.
 */
using UnityEngine;

using ION.Simulation;
using ION.Share;
using ION.Rule;

public class View_Hero_Mission_Talk : MonoBehaviour
{
    public UILabel Text_HeroName;
    public UILabel Text_Talk;

    public void SetData(CClientAvatar rAvatar, uint idxMission)
    {
        Clear();

        if (rAvatar != null)
        {
            CActorText hero = null;
            if (UITableHelper.instance.ActorTextTable.LookupData(rAvatar.KindIndex, ref hero) == false)
            {
                // A failed actor lookup leaves both labels empty.
                CDebugRule.Error();
                return;
            }
            Text_HeroName.text = UIHelper.STR(410090001, UIHelper.GetNickName(), hero.Name);
        }

        // Index 0 means no mission. In that case the hero's EmptyMission text is used, or an empty
        // string when it is null.
        if (idxMission != 0)
        {
            CMissionText mission = null;
            if ( UITableHelper.instance.MissionTextTable.LookupData(idxMission, ref mission) )
            {
                Text_Talk.text  = mission.Description;
            }
        }
        else if (rAvatar != null)
        {
            CActorText hero = null;
            if ( UITableHelper.instance.ActorTextTable.LookupData(rAvatar.KindIndex, ref hero))
            {
                Text_Talk.text = (hero.EmptyMission != null) ? hero.EmptyMission : string.Empty;
            }
        }
    }

    private void Clear()
    {
        Text_HeroName.text = string.Empty;
        Text_Talk.text = string.Empty;
    }
}
