/*
 * Reads per-union ability values out of the shared data tables. Each Calc method first maps a
 * union index to an ability index with AbilityIndex, which scans the union's link row for the
 * first bundle of the wanted sort. It then reads one field from that row of the equipment or
 * mastery ability table. The K-prefixed methods read CEquipmentAbility rows through the
 * BST_EQUIPMENT bundle, and the others read CMasteryAbility rows through BST_MASTERY. Every member
 * is static and looks up its tables through the client share component on each call, so nothing is
 * kept between calls. A missing table goes through CDebugRule.ErrorReturn with zero, while a
 * missing row returns zero directly.
 */
using System;
using ION.Rule;
using ION.Share;

namespace ION.Simulation
{
public class CUnionFactor
{
    /// <summary>
    /// Fetched from CClientShareComponent.Instance on every access rather than stored in a field.
    /// </summary>
    protected static CClientShareComponent ShareComponent
    {
        get { return CClientShareComponent.Instance; }
    }

    /// <summary>
    /// Example: if union 5's link row lists an equipment bundle with index 40, row 40 of
    /// EQUIPMENT_ABILITY supplies nKAP; if that row is absent, the method returns 0 without going
    /// through ErrorReturn.
    /// </summary>
    public static int CalcKAP(UInt32 idxUnion)
    {
        // equipment item type
        CEquipmentAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0);
        CEquipmentAbility rAbilityEquipment = null;
        // AbilityIndex gives 0 when the union has no link row or no equipment bundle, and 0 is
        // then looked up like any other index, so the outcome depends on what the table holds at
        // that index.
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref rAbilityEquipment))
            return 0;

        // result
        CEquipmentItemTable rTable2 = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ITEM, ref rTable2))
            return CDebugRule.ErrorReturn(0);

        return rAbilityEquipment.nKAP;
    }

    /// <summary>
    /// Reads nKMP from the same equipment row that CalcKAP reads, since both ask AbilityIndex for
    /// BST_EQUIPMENT with the same union index.
    /// </summary>
    public static int CalcKMP(UInt32 idxUnion)
    {
        // equipment item type
        CEquipmentAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0);
        CEquipmentAbility rAbilityEquipment = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref rAbilityEquipment))
            return 0;

        // result
        CEquipmentItemTable rTable2 = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ITEM, ref rTable2))
            return CDebugRule.ErrorReturn(0);

        return rAbilityEquipment.nKMP;
    }

    /// <summary>
    /// Returns nKDP; a missing row and a stored nKDP of zero both come back as 0, so the value
    /// alone does not tell them apart.
    /// </summary>
    public static int CalcKDP(UInt32 idxUnion)
    {
        // equipment item type
        CEquipmentAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0);
        CEquipmentAbility rAbilityEquipment = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref rAbilityEquipment))
            return 0;

        // result
        CEquipmentItemTable rTable2 = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ITEM, ref rTable2))
            return CDebugRule.ErrorReturn(0);

        return rAbilityEquipment.nKDP;
    }

    /// <summary>
    /// Returns nKH from the equipment row picked through the union's first BST_EQUIPMENT bundle.
    /// </summary>
    public static int CalcKH(UInt32 idxUnion)
    {
        // equipment item type
        CEquipmentAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0);
        CEquipmentAbility rAbilityEquipment = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref rAbilityEquipment))
            return 0;

        // result
        return rAbilityEquipment.nKH;
    }

    /// <summary>
    /// Returns nKAR; a missing EQUIPMENT_ABILITY table goes through ErrorReturn with 0, while a
    /// missing row returns 0 directly.
    /// </summary>
    public static int CalcKAR(UInt32 idxUnion)
    {
        // equipment item type
        CEquipmentAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0);
        CEquipmentAbility rAbilityEquipment = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref rAbilityEquipment))
            return 0;

        // result
        return rAbilityEquipment.nKAR;
    }

    /// <summary>
    /// Returns nKER through the same union-to-equipment-row path as the readers above.
    /// </summary>
    public static int CalcKER(UInt32 idxUnion)
    {
        // equipment item type
        CEquipmentAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0);
        CEquipmentAbility rAbilityEquipment = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref rAbilityEquipment))
            return 0;

        // result
        return rAbilityEquipment.nKER;
    }

    /// <summary>
    /// Returns nKCR; the union link table and the ability table are looked up again on this call,
    /// even when another reader just ran for the same union.
    /// </summary>
    public static int CalcKCR(UInt32 idxUnion)
    {
        // equipment item type
        CEquipmentAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0);
        CEquipmentAbility rAbilityEquipment = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref rAbilityEquipment))
            return 0;

        // result
        return rAbilityEquipment.nKCR;
    }

    /// <summary>
    /// Returns nKIR from the equipment row chosen through AbilityIndex.
    /// </summary>
    public static int CalcKIR(UInt32 idxUnion)
    {
        // equipment item type
        CEquipmentAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0);
        CEquipmentAbility rAbilityEquipment = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref rAbilityEquipment))
            return 0;

        // result
        return rAbilityEquipment.nKIR;
    }

    /// <summary>
    /// Returns nKFR from the chosen equipment row, with the same zero results on failure.
    /// </summary>
    public static int CalcKFR(UInt32 idxUnion)
    {
        // equipment item type
        CEquipmentAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0);
        CEquipmentAbility rAbilityEquipment = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref rAbilityEquipment))
            return 0;

        // result
        return rAbilityEquipment.nKFR;
    }

    /// <summary>
    /// Returns nKMR from the chosen equipment row.
    /// </summary>
    public static int CalcKMR(UInt32 idxUnion)
    {
        // equipment item type
        CEquipmentAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0);
        CEquipmentAbility rAbilityEquipment = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref rAbilityEquipment))
            return 0;

        // result
        return rAbilityEquipment.nKMR;
    }

    /// <summary>
    /// Returns nKB from the chosen equipment row.
    /// </summary>
    public static int CalcKB(UInt32 idxUnion)
    {
        // equipment item type
        CEquipmentAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0);
        CEquipmentAbility rAbilityEquipment = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref rAbilityEquipment))
            return 0;

        // result
        return rAbilityEquipment.nKB;
    }

    /// <summary>
    /// Returns nKSD from the chosen equipment row.
    /// </summary>
    public static int CalcKSD(UInt32 idxUnion)
    {
        // equipment item type
        CEquipmentAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0);
        CEquipmentAbility rAbilityEquipment = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref rAbilityEquipment))
            return 0;

        // result
        return rAbilityEquipment.nKSD;
    }

    /// <summary>
    /// First float reader on the equipment side: returns fKOS, and both failure paths give 0.0F
    /// instead of integer 0.
    /// </summary>
    public static float CalcKOS(UInt32 idxUnion)
    {
        // equipment item type
        CEquipmentAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0.0F);
        CEquipmentAbility rAbilityEquipment = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref rAbilityEquipment))
            return 0.0F;

        // result
        return rAbilityEquipment.fKOS;
    }

    /// <summary>
    /// Returns fKDS as a float; failures give 0.0F.
    /// </summary>
    public static float CalcKDS(UInt32 idxUnion)
    {
        // equipment item type
        CEquipmentAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0.0F);
        CEquipmentAbility rAbilityEquipment = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref rAbilityEquipment))
            return 0.0F;

        // result
        return rAbilityEquipment.fKDS;
    }

    /// <summary>
    /// Returns fKAS as a float; failures give 0.0F.
    /// </summary>
    public static float CalcKAS(UInt32 idxUnion)
    {
        // equipment item type
        CEquipmentAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0.0F);
        CEquipmentAbility rAbilityEquipment = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref rAbilityEquipment))
            return 0.0F;

        // result
        return rAbilityEquipment.fKAS;
    }

    /// <summary>
    /// Returns nKLP from the chosen equipment row.
    /// </summary>
    public static int CalcKLP(UInt32 idxUnion)
    {
        // equipment item type
        CEquipmentAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0);
        CEquipmentAbility rAbilityEquipment = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref rAbilityEquipment))
            return 0;

        // result
        return rAbilityEquipment.nKLP;
    }

    /// <summary>
    /// Returns the row's nKP field, with the same lookup path and zero results as the other
    /// equipment readers.
    /// </summary>
    public static int CalcKPR(UInt32 idxUnion)
    {
        // equipment item type
        CEquipmentAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0);
        CEquipmentAbility rAbilityEquipment = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref rAbilityEquipment))
            return 0;

        // result
        return rAbilityEquipment.nKP;
    }

    /// <summary>
    /// Returns nKPF from the chosen equipment row.
    /// </summary>
    public static int CalcKPF(UInt32 idxUnion)
    {
        // equipment item type
        CEquipmentAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0);
        CEquipmentAbility rAbilityEquipment = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref rAbilityEquipment))
            return 0;

        // result
        return rAbilityEquipment.nKPF;
    }

    /// <summary>
    /// Returns nKCC from the chosen equipment row.
    /// </summary>
    public static int CalcKCC(UInt32 idxUnion)
    {
        // equipment item type
        CEquipmentAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0);
        CEquipmentAbility rAbilityEquipment = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref rAbilityEquipment))
            return 0;

        // result
        return rAbilityEquipment.nKCC;
    }

    /// <summary>
    /// Returns nKCD from the chosen equipment row.
    /// </summary>
    public static int CalcKCD(UInt32 idxUnion)
    {
        // equipment item type
        CEquipmentAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0);
        CEquipmentAbility rAbilityEquipment = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref rAbilityEquipment))
            return 0;

        // result
        return rAbilityEquipment.nKCD;
    }

    /// <summary>
    /// The mastery readers start here: AbilityIndex is asked for the BST_MASTERY bundle, and its
    /// index selects a MASTERY_ABILITY row. Example: a union whose link lists [EQUIPMENT 7, MASTERY
    /// 12] reads row 12 here but row 7 in the K-prefixed readers.
    /// </summary>
    public static float CalcAPM(UInt32 idxUnion)
    {
        // mastery ability
        CMasteryAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0.0F);
        CMasteryAbility rAbilityMastery = null;
        // A union with no mastery bundle gets index 0 from AbilityIndex; if no row is found for
        // that index, the result is 0.0F without ErrorReturn.
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_MASTERY), ref rAbilityMastery))
            return 0.0F;

        // result
        return rAbilityMastery.fAPM;
    }

    /// <summary>
    /// Returns fMPM from the same mastery row that CalcAPM reads for this union.
    /// </summary>
    public static float CalcMPM(UInt32 idxUnion)
    {
        // mastery ability
        CMasteryAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0.0F);
        CMasteryAbility rAbilityMastery = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_MASTERY), ref rAbilityMastery))
            return 0.0F;

        // result
        return rAbilityMastery.fMPM;
    }

    /// <summary>
    /// Returns fDPM from the chosen mastery row.
    /// </summary>
    public static float CalcDPM(UInt32 idxUnion)
    {
        // mastery ability
        CMasteryAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0.0F);
        CMasteryAbility rAbilityMastery = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_MASTERY), ref rAbilityMastery))
            return 0.0F;

        // result
        return rAbilityMastery.fDPM;
    }

    /// <summary>
    /// Returns fHM; like every mastery reader it is float-valued, so both failure paths give 0.0F.
    /// </summary>
    public static float CalcHM(UInt32 idxUnion)
    {
        // mastery ability
        CMasteryAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0.0F);
        CMasteryAbility rAbilityMastery = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_MASTERY), ref rAbilityMastery))
            return 0.0F;

        // result
        return rAbilityMastery.fHM;
    }

    /// <summary>
    /// Returns fARM from the chosen mastery row.
    /// </summary>
    public static float CalcARM(UInt32 idxUnion)
    {
        // mastery ability
        CMasteryAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0.0F);
        CMasteryAbility rAbilityMastery = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_MASTERY), ref rAbilityMastery))
            return 0.0F;

        // result
        return rAbilityMastery.fARM;
    }

    /// <summary>
    /// Returns fERM from the chosen mastery row.
    /// </summary>
    public static float CalcERM(UInt32 idxUnion)
    {
        // mastery ability
        CMasteryAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0.0F);
        CMasteryAbility rAbilityMastery = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_MASTERY), ref rAbilityMastery))
            return 0.0F;

        // result
        return rAbilityMastery.fERM;
    }

    /// <summary>
    /// Returns fCRM from the chosen mastery row.
    /// </summary>
    public static float CalcCRM(UInt32 idxUnion)
    {
        // mastery ability
        CMasteryAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0.0F);
        CMasteryAbility rAbilityMastery = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_MASTERY), ref rAbilityMastery))
            return 0.0F;

        // result
        return rAbilityMastery.fCRM;
    }

    /// <summary>
    /// Returns fIRM from the chosen mastery row.
    /// </summary>
    public static float CalcIRM(UInt32 idxUnion)
    {
        // mastery ability
        CMasteryAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0.0F);
        CMasteryAbility rAbilityMastery = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_MASTERY), ref rAbilityMastery))
            return 0.0F;

        // result
        return rAbilityMastery.fIRM;
    }

    /// <summary>
    /// Returns fFRM from the chosen mastery row.
    /// </summary>
    public static float CalcFRM(UInt32 idxUnion)
    {
        // mastery ability
        CMasteryAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0.0F);
        CMasteryAbility rAbilityMastery = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_MASTERY), ref rAbilityMastery))
            return 0.0F;

        // result
        return rAbilityMastery.fFRM;
    }

    /// <summary>
    /// Returns fMRM from the chosen mastery row.
    /// </summary>
    public static float CalcMRM(UInt32 idxUnion)
    {
        // mastery ability
        CMasteryAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0.0F);
        CMasteryAbility rAbilityMastery = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_MASTERY), ref rAbilityMastery))
            return 0.0F;

        // result
        return rAbilityMastery.fMRM;
    }

    /// <summary>
    /// Returns fBM; a missing MASTERY_ABILITY table goes through ErrorReturn with 0.0F, while a
    /// missing row returns 0.0F directly.
    /// </summary>
    public static float CalcBM(UInt32 idxUnion)
    {
        // mastery ability
        CMasteryAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0.0F);
        CMasteryAbility rAbilityMastery = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_MASTERY), ref rAbilityMastery))
            return 0.0F;

        // result
        return rAbilityMastery.fBM;
    }

    /// <summary>
    /// Returns fSDM from the chosen mastery row.
    /// </summary>
    public static float CalcSDM(UInt32 idxUnion)
    {
        // mastery ability
        CMasteryAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0.0F);
        CMasteryAbility rAbilityMastery = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_MASTERY), ref rAbilityMastery))
            return 0.0F;

        // result
        return rAbilityMastery.fSDM;
    }

    /// <summary>
    /// Returns fOSM from the chosen mastery row.
    /// </summary>
    public static float CalcOSM(UInt32 idxUnion)
    {
        // mastery ability
        CMasteryAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0.0F);
        CMasteryAbility rAbilityMastery = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_MASTERY), ref rAbilityMastery))
            return 0.0F;

        // result
        return rAbilityMastery.fOSM;
    }

    /// <summary>
    /// Returns fASM from the chosen mastery row.
    /// </summary>
    public static float CalcASM(UInt32 idxUnion)
    {
        // mastery ability
        CMasteryAbilityTable rTable = null;
        if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref rTable))
            return CDebugRule.ErrorReturn(0.0F);
        CMasteryAbility rAbilityMastery = null;
        if (!rTable.LookupData(AbilityIndex(idxUnion, ABILITY_SORT_TYPE.BST_MASTERY), ref rAbilityMastery))
            return 0.0F;

        // result
        return rAbilityMastery.fASM;
    }

    /// <summary>
    /// Finds which ability row a union uses for one sort: the union's link row lists bundles, and
    /// the first bundle whose SortType matches wins. Example: bundles [MASTERY 12, EQUIPMENT 7,
    /// EQUIPMENT 9] with BST_EQUIPMENT give 7, and the later 9 is never reached.
    /// </summary>
    public static UInt32 AbilityIndex(UInt32 idxUnion, ABILITY_SORT_TYPE eSortType)
    {
        CUnionLinkTable rTable = null;
        // A missing UNION_LINK table and a missing link row for idxUnion both go through
        // ErrorReturn with 0.
        if (!ShareComponent.LookupTable(TABLE_TYPE.UNION_LINK, ref rTable))
            return CDebugRule.ErrorReturn<UInt32>(0);
        CUnionLink rLink = null;
        if (!rTable.LookupData(idxUnion, ref rLink))
            return CDebugRule.ErrorReturn<UInt32>(0);

        foreach (CAbilityBundle rBundle in rLink.AbilityList)
        {
            if (rBundle.SortType != eSortType)
                continue;
            return rBundle.AbilityIndex;
        }
        // No bundle of the wanted sort gives 0 with no error report; callers receive the same 0 in
        // all three failure cases and look it up as an ordinary index.
        return 0;
    }
}
}
