/*
 * Holds one item for an enchant grid cell or slot. SetItem stores the item, its identity and an
 * equipped flag, and passes the item's index and count to ItemIcon.
 */
using UnityEngine;


public class Unit_Enchant_Icon : MonoBehaviour
{
	public Unit_IconItem_WithName		ItemIcon;

	ION.Simulation.CClientItem			m_TargetItem;
	ION.Simulation.CSimulationIdentity	m_idItem;

	public ION.Simulation.CClientItem			TargetItem		{ get { return m_TargetItem; } }
	public ION.Simulation.CSimulationIdentity	ItemID			{ get { return m_idItem; } }
	public bool									IsEquiped		{ get; set; }

	void Start()
	{
	}
	
	void Update()
	{
	}

	public void SetItem(ION.Simulation.CClientItem rItem)
	{
		SetItem(rItem, false);
	}
	
	public void SetItem(ION.Simulation.CClientItem rItem, bool bEquip)
	{
		m_TargetItem		= rItem;
		IsEquiped			= bEquip;

		// A null item clears the identity and sets the icon index to 0, so a null ItemID is how
		// callers spot an empty slot.
		if(rItem == null)
		{
			m_idItem				= null;
			ItemIcon.ItemIndex		= 0;
		}
		else
		{
			m_idItem				= rItem.Self;
			ItemIcon.SetItem(rItem.ItemIndex, rItem.Number);
		}
	}
}
