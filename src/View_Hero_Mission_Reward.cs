/*
 * Shows a mission reward panel: the hero's name line, the mission's second description, and the
 * rewards for the given mission index.
 */
using UnityEngine;

using ION.Simulation;
using ION.Share;
using ION.Rule;

public class View_Hero_Mission_Reward : MonoBehaviour
{
    public UILabel Text_HeroName;
    public UILabel Text_Talk;
    public MissionRewardMgr rewardMgr;

    public void SetData(CClientAvatar rAvatar, uint idxMission)
    {
        Clear();

        // The name line formats string 410090001 with the player's nickname and the hero's name. A
        // failed actor lookup returns before the talk text and rewards are set.
        if (rAvatar != null)
        {
            CActorText hero = null;
            if (UITableHelper.instance.ActorTextTable.LookupData(rAvatar.KindIndex, ref hero) == false)
            {
                CDebugRule.Error();
                return;
            }
            Text_HeroName.text = UIHelper.STR(410090001, UIHelper.GetNickName(), hero.Name);
        }
        // Index 0 skips the text, but rewardMgr is still given 0.
        if (idxMission != 0)
        {
            CMissionText mission = null;
            if (UITableHelper.instance.MissionTextTable.LookupData(idxMission, ref mission))
            {
                Text_Talk.text = mission.Description2;
            }
        }
        rewardMgr.SetMission(idxMission);
    }
    private void Clear()
    {
        Text_HeroName.text = string.Empty;
        Text_Talk.text = string.Empty;
    }
    
}
