/*
 * Adds a target icon to the base effect that shows the drawn item bundle. HideCard blanks that
 * icon by setting item index 0.
 */
using UnityEngine;




using ION.Rule;

public class Unit_RandomBoxEffect_One : Unit_RandomBoxEffect
{
	public Unit_IconItem_WithName TargetItemIcon;

	public override void SetItem( uint idxGacha, CItemBundle itemTarget )
	{
		base.SetItem( idxGacha, itemTarget );

		TargetItemIcon.SetBundleItem( itemTarget );
	}

	public override void HideCard()
	{
		base.HideCard();

		TargetItemIcon.SetItem( 0 );
	}
}
