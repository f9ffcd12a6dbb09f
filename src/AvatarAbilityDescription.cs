/*
 * Turns an avatar kind or an equipment item into four numbers and writes them to four labels.
 * SetAvatar computes each value from the kind through CAvatarFactor, while SetItemAbility looks up
 * the item's equipment ability in the table. Both end in SetValues, except that a failed lookup
 * clears the labels instead.
 */
using UnityEngine;

using ION.Rule;
using ION.Share;
using ION.Simulation;

/// <summary>
/// Attack, magic, defence and health values: those of an avatar kind, or the ones an equipment
/// item adds.
/// </summary>
public class AvatarAbilityDescription : MonoBehaviour
{
    public UILabel textAP;
    public UILabel textMP;
    public UILabel textDP;
    public UILabel textHP;

    public void SetAvatar(uint idxKind)
    {
        SetValues(CAvatarFactor.CalcCAP(idxKind), CAvatarFactor.CalcCMP(idxKind), CAvatarFactor.CalcCDP(idxKind), CAvatarFactor.CalcCH(idxKind));
    }

    /// <summary>
    /// Items without an equipment ability show nothing.
    /// </summary>
    public void SetItemAbility(uint idxItem)
    {
        uint idxAbility = CItemFactor.AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_EQUIPMENT);
        CEquipmentAbility rEquipmentAbility = null;
        // Clearing on a failed lookup keeps numbers shown for an earlier avatar or item from
        // staying on screen.
        if (UITableHelper.instance.EquipmentAbilityTable.LookupData(idxAbility, ref rEquipmentAbility) == false)
        {
            UIHelper.ClearLabel(textAP);
            UIHelper.ClearLabel(textMP);
            UIHelper.ClearLabel(textDP);
            UIHelper.ClearLabel(textHP);
            return;
        }

        SetValues(rEquipmentAbility.nKAP, rEquipmentAbility.nKMP, rEquipmentAbility.nKDP, rEquipmentAbility.nKH);
    }

    /// <summary>
    /// A label left unassigned is skipped, so a view may show only some of the four values.
    /// </summary>
    private void SetValues(int nAP, int nMP, int nDP, int nHP)
    {
        if (textAP != null) textAP.text = nAP.ToString();
        if (textMP != null) textMP.text = nMP.ToString();
        if (textDP != null) textDP.text = nDP.ToString();
        if (textHP != null) textHP.text = nHP.ToString();
    }
}
