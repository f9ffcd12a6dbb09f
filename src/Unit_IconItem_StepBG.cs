/*
 * Shows a background layer by equipment step. Steps 4 and 5 show Step2, and step 6 shows Step3.
 * Any other step, a zero item or an item not in EquipmentItemTable hides the whole object.
 */
using UnityEngine;
using ION.Share;

public class Unit_IconItem_StepBG : MonoBehaviour
{
    public GameObject Step2;
    public GameObject Step3;

    public void SetItemIndex(uint idxItem)
    {
        CEquipmentItem Data = null;
        if(idxItem != 0 && UITableHelper.instance.EquipmentItemTable.LookupData(idxItem, ref Data))
        {
            switch(Data.StepIndex)
            {
            case 4:
            case 5:
                NGUITools.SetActive(gameObject, true);
                NGUITools.SetActive(Step2, true);
                NGUITools.SetActive(Step3, false);
                break;
            case 6:
                NGUITools.SetActive(gameObject, true);
                NGUITools.SetActive(Step2, false);
                NGUITools.SetActive(Step3, true);
                break;
            // Only the root is hidden here, and the children keep their last state; the step 4–6
            // cases set both children before showing.
            default:
                NGUITools.SetActive(gameObject, false);
                break;
            }
        }
        else
        {
            NGUITools.SetActive(gameObject, false);
        }
    }
}
