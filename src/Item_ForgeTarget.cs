/*
 * Holds the item chosen for forging: SetItem stores it for TargetItem, hands it to the named icon
 * and the socket description, and always returns true.
 */
using ION.Rule;
using ION.Share;
using ION.Simulation;
using UnityEngine;

public class Item_ForgeTarget : MonoBehaviour
{
    public Unit_IconItem_WithName IconItem;
    public ItemSocketDescriptionMgr socketMgr;

    private CClientItem m_Item;
    public CClientItem TargetItem { get { return m_Item; } }

	// Use this for initialization
	void Start () 
    {
	}

    public bool SetItem(CClientItem rItem, bool bEquip)
    {
        m_Item = rItem;
        IconItem.SetSimulItem(rItem);
        socketMgr.SetItem( rItem );

        return true;
    }
}
