/*
 * Turns an item index into the ability numbers shown in the UI. Each Calc method first asks
 * AbilityIndex to map the item, through the item-link table, to a key in the equipment-ability or
 * mastery-ability table. It then reads one field from that table's row. CalcKAP, CalcKMP and
 * CalcKDP also read the equipment-item table and add a bonus scaled by the level passed in when
 * the slot and apply type match. No state is kept between calls: every table is fetched again from
 * the shared component on each call.
 */
using System;
using UnityEngine;

using ION.Rule;
using ION.Share;

namespace ION.Simulation
{
	/// <summary>装备工具ABILITY计算相联系元素类, 用于格式化界面上各种显示服务 </summary>
	public class CItemFactor
	{
		#region mother data
         /// <summary>
         /// Every table lookup in this class goes through this property. It reads
         /// CClientShareComponent.Instance on each access and never caches it, so each call uses
         /// whatever instance is current at that moment.
         /// </summary>
         protected static CClientShareComponent ShareComponent
        { 
            get { return CClientShareComponent.Instance; } 
        }
		#endregion
		#region equipment property
		/// <summary>
		/// Returns the base nKAP from the item's equipment ability row. A level bonus is added only
		/// for weapon-slot items whose apply type is neither marble nor stick. For example, uLevel
		/// 7 gives 7 * 1.8 = 12.6, which the cast truncates to 12; uLevel 10 adds 18.
		/// </summary>
		public static Int32 CalcKAP(UInt32 idxItem, Int32 uLevel)
		{
			// The ability table is checked first, so an item without an ability row returns 0
			// before the equipment-item table is ever consulted.
			CEquipmentAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Int32>(0);

			CEquipmentAbility dataAbility = null;
            // A missing ability row returns a plain 0 without going through
            // CDebugRule.ErrorReturn. A missing table, by contrast, is routed through ErrorReturn.
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref dataAbility))
				return 0;

			CEquipmentItemTable tableItem = null;
			// The item table is needed only to decide whether the level bonus applies; the base
			// value already comes from dataAbility.
			if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ITEM, ref tableItem))
				return CDebugRule.ErrorReturn<Int32>(0);

			CEquipmentItem dataItem = null;
			// If the item has an ability row but no equipment-item row, the base value is returned
			// with no level bonus. The bonus check below needs SlotType and ApplyType from that
			// row.
			if (!tableItem.LookupData(idxItem, ref dataItem))
				return dataAbility.nKAP;

			// The bonus here covers weapons whose apply type is anything except marble or stick.
			// CalcKMP uses the complementary test, so for any weapon-slot item exactly one of the
			// two methods adds the level bonus.
			if (EQUIP_TYPE.EQUIP_WEAPON == dataItem.SlotType
				&& APPLY_TYPE.APPLY_MARBLE != dataItem.ApplyType
				&& APPLY_TYPE.APPLY_STICK != dataItem.ApplyType)
				return dataAbility.nKAP + (Int32)(uLevel * 1.8);

			return dataAbility.nKAP;
		}
		/// <summary>
		/// Same lookup path as CalcKAP, but it reads nKMP. The level bonus applies to the opposite
		/// set of weapons: only those whose apply type is marble or stick.
		/// </summary>
		public static Int32 CalcKMP(UInt32 idxItem, Int32 uLevel)
		{
			CEquipmentAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Int32>(0);

			CEquipmentAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref dataAbility))
				return 0;

			CEquipmentItemTable tableItem = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ITEM, ref tableItem))
				return CDebugRule.ErrorReturn<Int32>(0);

			CEquipmentItem dataItem = null;
			// As in CalcKAP, a missing item row yields the unboosted base value rather than 0.
			if (!tableItem.LookupData(idxItem, ref dataItem))
				return dataAbility.nKMP;
			// The parentheses group the two apply-type tests, so the bonus requires a weapon slot
			// and either apply type. For uLevel 7 on a stick weapon, the result is nKMP + 12.
			if (EQUIP_TYPE.EQUIP_WEAPON == dataItem.SlotType
				&& (APPLY_TYPE.APPLY_MARBLE == dataItem.ApplyType
				|| APPLY_TYPE.APPLY_STICK == dataItem.ApplyType))
				return dataAbility.nKMP + (Int32)(uLevel * 1.8);

			return dataAbility.nKMP;
		}
		/// <summary>
		/// Reads nKDP and adds the level bonus only when the item's slot is armor. Apply type plays
		/// no part here, unlike the two weapon checks above.
		/// </summary>
		public static Int32 CalcKDP(UInt32 idxItem, Int32 uLevel)
		{
			CEquipmentAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Int32>(0);

			CEquipmentAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref dataAbility))
				return 0;

			CEquipmentItemTable tableItem = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ITEM, ref tableItem))
				return CDebugRule.ErrorReturn<Int32>(0);

			CEquipmentItem dataItem = null;
			if (!tableItem.LookupData(idxItem, ref dataItem))
				return dataAbility.nKDP;

			// Any slot other than armor, including weapons, returns the raw nKDP. For armor with
			// uLevel 10, the result is nKDP + 18.
			if (EQUIP_TYPE.EQUIP_ARMOR == dataItem.SlotType)
				return dataAbility.nKDP + (Int32)(uLevel * 1.8);

			return dataAbility.nKDP;
		}
		/// <summary>
		/// From here to the end of the equipment region, each method takes no level and reads one
		/// field unchanged from the equipment ability row. A missing table goes through ErrorReturn
		/// with 0; an item with no ability row gives 0.
		/// </summary>
		public static Int32 CalcKH(UInt32 idxItem)
		{
			CEquipmentAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Int32>(0);

			CEquipmentAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref dataAbility))
				return 0;

			// No equipment-item lookup is made, so slot and apply type never change this value.
			return dataAbility.nKH;
		}
		public static Int32 CalcKAR(UInt32 idxItem)
		{
			CEquipmentAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Int32>(0);

			CEquipmentAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref dataAbility))
				return 0;

			return dataAbility.nKAR;
		}
		public static Int32 CalcKER(UInt32 idxItem)
		{
			CEquipmentAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Int32>(0);

			CEquipmentAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref dataAbility))
				return 0;

			return dataAbility.nKER;
		}
		public static Int32 CalcKCR(UInt32 idxItem)
		{
			CEquipmentAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Int32>(0);

			CEquipmentAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref dataAbility))
				return 0;

			return dataAbility.nKCR;
		}
		/// <summary>
		/// Same pattern as CalcKH. Only the field read differs, so adding a new stat means copying
		/// this shape and swapping the field.
		/// </summary>
		public static Int32 CalcKIR(UInt32 idxItem)
		{
			CEquipmentAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Int32>(0);

			CEquipmentAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref dataAbility))
				return 0;

			return dataAbility.nKIR;
		}
		public static Int32 CalcKFR(UInt32 idxItem)
		{
			CEquipmentAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Int32>(0);

			CEquipmentAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref dataAbility))
				return 0;

			return dataAbility.nKFR;
		}
		public static Int32 CalcKMR(UInt32 idxItem)
		{
			CEquipmentAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Int32>(0);

			CEquipmentAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref dataAbility))
				return 0;

			return dataAbility.nKMR;
		}
		/// <summary>
		/// Returns nKB as stored in the table. Like every method in this region, it uses the
		/// BST_EQUIPMENT bundle of the item link.
		/// </summary>
		public static Int32 CalcKB(UInt32 idxItem)
		{
			CEquipmentAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Int32>(0);

			CEquipmentAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref dataAbility))
				return 0;

			return dataAbility.nKB;
		}
		public static Int32 CalcKSD(UInt32 idxItem)
		{
			CEquipmentAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Int32>(0);

			CEquipmentAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref dataAbility))
				return 0;

			return dataAbility.nKSD;
		}
		/// <summary>
		/// Float-valued equipment stats use ErrorReturn&lt;Single&gt; for a missing table. The
		/// literal 0 returned for a missing row converts implicitly to 0f.
		/// </summary>
		public static Single CalcKOS(UInt32 idxItem)
		{
			CEquipmentAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Single>(0);

			CEquipmentAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref dataAbility))
				return 0;

			// fKOS is returned as stored, with no rounding or level scaling.
			return dataAbility.fKOS;
		}
		public static Single CalcKDS(UInt32 idxItem)
		{
			CEquipmentAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Single>(0);

			CEquipmentAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref dataAbility))
				return 0;

			return dataAbility.fKDS;
		}
		public static Single CalcKAS(UInt32 idxItem)
		{
			CEquipmentAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Single>(0);

			CEquipmentAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref dataAbility))
				return 0;

			return dataAbility.fKAS;
		}
		/// <summary>
		/// Int32 again: reads nKLP from the same equipment ability row as the methods above.
		/// </summary>
		public static Int32 CalcKLP(UInt32 idxItem)
		{
			CEquipmentAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Int32>(0);

			CEquipmentAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref dataAbility))
				return 0;

			return dataAbility.nKLP;
		}
		public static Int32 CalcKPR(UInt32 idxItem)
		{
			CEquipmentAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Int32>(0);

			CEquipmentAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref dataAbility))
				return 0;

			// The value returned is the row's nKP field.
			return dataAbility.nKP;
		}
		/// <summary>
		/// Follows the same two-step lookup and 0 fallbacks as the other single-field readers.
		/// </summary>
		public static Int32 CalcKPF(UInt32 idxItem)
		{
			CEquipmentAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Int32>(0);

			CEquipmentAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref dataAbility))
				return 0;

			return dataAbility.nKPF;
		}
		public static Int32 CalcKCC(UInt32 idxItem)
		{
			CEquipmentAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Int32>(0);

			CEquipmentAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref dataAbility))
				return 0;

			return dataAbility.nKCC;
		}
		public static Int32 CalcKCD(UInt32 idxItem)
		{
			CEquipmentAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.EQUIPMENT_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Int32>(0);

			CEquipmentAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_EQUIPMENT), ref dataAbility))
				return 0;

			return dataAbility.nKCD;
		}
		#endregion
		#region mastery property
		/// <summary>
		/// Mastery stats follow the same path as the equipment ones but resolve the item's
		/// BST_MASTERY bundle and read CMasteryAbilityTable. An item can therefore point to
		/// different rows for its equipment and mastery values. Every mastery value is a Single,
		/// and none takes a level.
		/// </summary>
		public static Single CalcAPM(UInt32 idxItem)
		{
			CMasteryAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Single>(0);

			CMasteryAbility dataAbility = null;
            // AbilityIndex is called with BST_MASTERY here. Passing BST_EQUIPMENT would read a
            // mastery row under the equipment key instead.
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_MASTERY), ref dataAbility))
				return 0;

			return dataAbility.fAPM;
		}
		public static Single CalcMPM(UInt32 idxItem)
		{
			CMasteryAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Single>(0);

			CMasteryAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_MASTERY), ref dataAbility))
				return 0;

			return dataAbility.fMPM;
		}
		public static Single CalcDPM(UInt32 idxItem)
		{
			CMasteryAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Single>(0);

			CMasteryAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_MASTERY), ref dataAbility))
				return 0;

			return dataAbility.fDPM;
		}
		/// <summary>
		/// Same mastery pattern; it returns fHM, or 0 when the item has no mastery ability row.
		/// </summary>
		public static Single CalcHM(UInt32 idxItem)
		{
			CMasteryAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Single>(0);

			CMasteryAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_MASTERY), ref dataAbility))
				return 0;

			return dataAbility.fHM;
		}
		public static Single CalcARM(UInt32 idxItem)
		{
			CMasteryAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Single>(0);

			CMasteryAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_MASTERY), ref dataAbility))
				return 0;

			return dataAbility.fARM;
		}
		public static Single CalcERM(UInt32 idxItem)
		{
			CMasteryAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Single>(0);

			CMasteryAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_MASTERY), ref dataAbility))
				return 0;

			return dataAbility.fERM;
		}
		public static Single CalcCRM(UInt32 idxItem)
		{
			CMasteryAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Single>(0);

			CMasteryAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_MASTERY), ref dataAbility))
				return 0;

			return dataAbility.fCRM;
		}
		/// <summary>
		/// Reads fIRM unchanged. A missing mastery table goes through ErrorReturn&lt;Single&gt;
		/// with 0.
		/// </summary>
		public static Single CalcIRM(UInt32 idxItem)
		{
			CMasteryAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Single>(0);

			CMasteryAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_MASTERY), ref dataAbility))
				return 0;

			return dataAbility.fIRM;
		}
		public static Single CalcFRM(UInt32 idxItem)
		{
			CMasteryAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Single>(0);

			CMasteryAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_MASTERY), ref dataAbility))
				return 0;

			return dataAbility.fFRM;
		}
		public static Single CalcMRM(UInt32 idxItem)
		{
			CMasteryAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Single>(0);

			CMasteryAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_MASTERY), ref dataAbility))
				return 0;

			return dataAbility.fMRM;
		}
		/// <summary>
		/// Reads fBM from the item's mastery ability row, using the same fallbacks as the other
		/// mastery readers.
		/// </summary>
		public static Single CalcBM(UInt32 idxItem)
		{
			CMasteryAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Single>(0);

			CMasteryAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_MASTERY), ref dataAbility))
				return 0;

			return dataAbility.fBM;
		}
		public static Single CalcSDM(UInt32 idxItem)
		{
			CMasteryAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Single>(0);

			CMasteryAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_MASTERY), ref dataAbility))
				return 0;

			return dataAbility.fSDM;
		}
		public static Single CalcOSM(UInt32 idxItem)
		{
			CMasteryAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Single>(0);

			CMasteryAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_MASTERY), ref dataAbility))
				return 0;

			return dataAbility.fOSM;
		}
		/// <summary>
		/// Last of the mastery readers; it returns fASM under the same rules.
		/// </summary>
		public static Single CalcASM(UInt32 idxItem)
		{
			CMasteryAbilityTable tableAbility = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.MASTERY_ABILITY, ref tableAbility))
				return CDebugRule.ErrorReturn<Single>(0);

			CMasteryAbility dataAbility = null;
            if (!tableAbility.LookupData(AbilityIndex(idxItem, ABILITY_SORT_TYPE.BST_MASTERY), ref dataAbility))
				return 0;

			return dataAbility.fASM;
		}
		#endregion

		#region support function

		//		---		ability table
        public static UInt32 AbilityIndex(UInt32 idxItem, ABILITY_SORT_TYPE eSortType)
		{
			// Resolves which ability row an item uses. It fetches the item's link row, then scans
			// its AbilityList for a bundle of the requested sort type and returns that bundle's
			// AbilityIndex. Every Calc method calls this before touching its own ability table.
			CItemLinkTable tableLink = null;
			if (!ShareComponent.LookupTable(TABLE_TYPE.ITEM_LINK, ref tableLink))
				return CDebugRule.ErrorReturn<UInt32>(0);

			CItemLink dataLink = null;
			// An item with no link row goes through ErrorReturn with 0. Whatever that call yields
			// is passed back to the Calc caller as the ability key.
			if (!tableLink.LookupData(idxItem, ref dataLink))
				return CDebugRule.ErrorReturn<UInt32>(0);

			// The scan stops at the first bundle whose SortType matches. Any later bundle of the
			// same sort in the list is ignored.
			foreach (CAbilityBundle bundle in dataLink.AbilityList)
				if (bundle.SortType == eSortType)
					return bundle.AbilityIndex;

			// When no bundle of the requested sort exists, 0 is returned directly, without
			// ErrorReturn. The caller then looks up ability key 0, so its result depends on
			// whether the ability table holds a row under that key.
			return 0;
		}
		#endregion
	}


}
