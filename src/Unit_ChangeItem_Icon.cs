/*
 * One icon slot that holds an optional source item and an optional target bundle. Whichever of the
 * two was set last drives Icon.ItemIndex, which becomes 0 when it is cleared. IsEquiped is reset
 * by SetTarget.
 */
using UnityEngine;

using ION.Rule;

public class Unit_ChangeItem_Icon : MonoBehaviour 
{
	public Unit_IconItem 			Icon;
	
	public ION.Simulation.CClientItem	SourceItem 				{ get; set; }
	
	private CItemBundle 			m_Target_ItemBundle;
	public CItemBundle 				Target { get { return m_Target_ItemBundle; } }
	
	public bool						IsEquiped				{ get; set; }
		
	
	// Methods _____________________________________________________________________________________
	void Start() { }
	void Update() { }
	
	// Public(Delegation) __________________________________________________________________________
	public void SetTarget( CItemBundle rItemBundle )
	{
		IsEquiped = false;
		
		if( rItemBundle == null )
		{
			m_Target_ItemBundle = null;
			Icon.ItemIndex = 0u;
		}
		else
		{
			m_Target_ItemBundle = rItemBundle;
			Icon.ItemIndex = rItemBundle.ItemIndex;
		}
	}
	
	public void SetSource( ION.Simulation.CClientItem rItem )
	{
		// The one-argument overload treats the source as equipped.
		SetSource( rItem, true );
	}
	
	public void SetSource( ION.Simulation.CClientItem rItem, bool bEquip )
	{
		IsEquiped = bEquip;
		
		if( rItem == null )
		{
			SourceItem = null;
			Icon.ItemIndex = 0u;
		}
		else if( SourceItem != rItem )
		{
			SourceItem = rItem;
			Icon.ItemIndex = rItem.ItemIndex;
		}
	}
}
