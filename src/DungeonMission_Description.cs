/*
 * Fills a mission's name and description labels from the UI tables by its mission index. A mission
 * without a text row gets a blank description instead of keeping the previous one, and a missing
 * label is skipped.
 */
using UnityEngine;

using ION.Share;
using ION.Simulation;

/// <summary>
/// The name and description of the mission chosen in the dungeon's mission list.
/// </summary>
public class DungeonMission_Description : MonoBehaviour
{
    public UILabel textName;
    public UILabel textDescription;

    public void SetData(CClientMission rMission)
    {
        // rMission is read before any label check, so it must not be null.
        uint idxMission = rMission.MissionIndex;

        if (textName != null)
        {
            textName.text = UITableHelper.instance.GetMissionName(idxMission);
        }

        if (textDescription != null)
        {
            CMissionText rMissionText = null;
            if (UITableHelper.instance.MissionTextTable.LookupData(idxMission, ref rMissionText) == true)
            {
                textDescription.text = rMissionText.Description;
            }
            else
            {
                UIHelper.ClearLabel(textDescription);
            }
        }
    }
}
