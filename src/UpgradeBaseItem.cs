/*
 * Shows the icon and name of the land's unit item for a given role type.
 */
using UnityEngine;
using ION.Rule;

public class UpgradeBaseItem : MonoBehaviour {
    public  Unit_IconItem   Icon;
    public  UILabel         TextItemName;
	
	void Start () {
	}
	
	void Update () {
	}

    public void SetItem(UNIT_ROLE_TYPE eRoleType)
    {
        // 101 is the item shown in test mode or when the land has no unit of this role.
        uint itemIndex = 101;
        ION.Simulation.CClientUnit rClientUnit = null;
        if(NGUI_Main.IsTest == false  && ION.Simulation.CClientSimulationComponent.Instance.Land.LookupUnit(eRoleType, ref rClientUnit))
        {
            itemIndex = rClientUnit.ItemIndex;
        }
        Icon.ItemIndex = itemIndex;
        TextItemName.text = UITableHelper.instance.GetItemName(itemIndex);
    }
}
