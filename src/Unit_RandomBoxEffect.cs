/*
 * Base box-effect component that shows the source gacha item. HideCard does nothing here, and
 * subclasses override it.
 */
using UnityEngine;




using ION.Rule;

public class Unit_RandomBoxEffect : MonoBehaviour
{
	public Unit_IconItem_WithName SourceItemIcon;

	public virtual void SetItem( uint idxGacha, CItemBundle itemTarget )
	{
		SourceItemIcon.SetItem( idxGacha );
	}

	public virtual void HideCard()
	{

	}
}
