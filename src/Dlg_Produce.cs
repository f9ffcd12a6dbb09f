/*
 * Chooses which view prefab the produce dialog shows, then lets the base class show it. The unit
 * index comes from the GameFacility on the GameObject passed as UserData. In test mode it stays at
 * the built-in default. The produce unit row for that index then picks the potion or equip-item
 * prefab by its style.
 */
using UnityEngine;

using ION;
using ION.Rule;

public class Dlg_Produce : Dlg_PrefabBase
{
	#region Inspector
	
	public enum VIEW_TYPE {
		VIEW_TYPE_POSION,
		VIEW_TYPE_EQUIPITEM,
	}
	
	public GameObject PrefabView_Posion;
	public GameObject PrefabView_EquipItem;
	
	#endregion
	
	#region MyUIUnitBase
	
	public override void Show () {
		uint idxUnit = 40003;
		
		// Test mode has no facility object, so the default index is kept and the cast of UserData
		// is skipped.
		if(!NGUI_Main.IsTest) {
			GameObject rTargetObject = (GameObject)UserData;
			GameFacility rFacility = null;
			
			if(rTargetObject == null) {
				CDebugRule.Error();
				return;	
			}
			
			rFacility = rTargetObject.GetComponent<GameFacility>();
			idxUnit = rFacility.UnitIndex;
		}
		
		ION.Share.CProduceUnit tbProduceUnit = null;
		if(false == UITableHelper.instance.ProduceUnitTable.LookupData(idxUnit, ref tbProduceUnit)) {
			CDebugRule.Error();
			return;
		}
		
		// A style other than these two leaves PrefabView as it was before base.Show runs.
		switch(tbProduceUnit.ProduceStyle) {
		case ION.Share.CProduceUnit.STYLE.POSION:
			PrefabView = PrefabView_Posion;
			break;
		case ION.Share.CProduceUnit.STYLE.EQUIP_ITEM:
			PrefabView = PrefabView_EquipItem;
			break;
		}
		
		base.Show ();
	}
	
	#endregion
}
