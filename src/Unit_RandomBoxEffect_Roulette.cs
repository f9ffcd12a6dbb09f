/*
 * Extends the single-item effect with a row of roulette icons filled from an item-random group.
 * The gacha path finds the group through the gacha item table. The wing path shows the simulated
 * item and finds the group through the extract menu table. Both paths end in SetItem_GroupIndex,
 * and any failed table lookup stops there with the icons left as they were.
 */
using UnityEngine;



using ION.Rule;
using ION.Share;
using ION.Simulation;

public class Unit_RandomBoxEffect_Roulette : Unit_RandomBoxEffect_One
{
	/// <summary>
	/// The default is an empty array, so no roulette icons are filled unless some are assigned.
	/// </summary>
	public Unit_IconItem_WithName[] rouletteItems = new Unit_IconItem_WithName[0];

	protected CClientShareComponent ShareComponent { get { return CClientShareComponent.Instance; } }

	public override void SetItem( uint idxGacha, CItemBundle itemTarget )
	{
		base.SetItem( idxGacha, itemTarget );


		CGachaItemTable rGachaItemTable = null;
		if( ShareComponent.LookupTable<CGachaItemTable>( TABLE_TYPE.GACHA_ITEM, ref rGachaItemTable ) == false )
		{
			CDebugRule.Error();
			return;
		}

		CGachaItem rGachaItem = null;
		if( rGachaItemTable.LookupData( idxGacha, ref rGachaItem ) == false )
		{
			CDebugRule.Error();
			return;
		}

		SetItem_GroupIndex( rGachaItem.GroupIndex );
	}

	/// <summary>
	/// Does not call the base SetItem, so SourceItemIcon is not set on this path.
	/// </summary>
	public void SetItem( CClientItem rItem, bool bPremium )
	{
		TargetItemIcon.SetSimulItem( rItem );


		CExtractMenuTable rExtractMenuTable = null;
		if( ShareComponent.LookupTable<CExtractMenuTable>( TABLE_TYPE.EXTRACT_MENU, ref rExtractMenuTable ) == false )
		{
			CDebugRule.Error();
			return;
		}

		uint idxOption = 0;
		if( bPremium )
		{
			// A non-premium item uses extract menu row 0, and a premium item uses its StepIndex as
			// the row key.
			idxOption = rItem.StepIndex;
		}

		CExtractMenu rExtractMenu = null;
		if( rExtractMenuTable.LookupData( idxOption, ref rExtractMenu ) == false )
		{
			CDebugRule.Error();
			return;
		}

		SetItem_GroupIndex( rExtractMenu.GroupIndex );
	}


	void SetItem_GroupIndex( uint idxGroup )
	{
		CItemRandomTable rItemRamdomTable = null;
		if( ShareComponent.LookupTable<CItemRandomTable>( TABLE_TYPE.ITEM_RANDOM, ref rItemRamdomTable ) == false )
		{
			CDebugRule.Error();
			return;
		}

		CItemRandom rItemRandom = null;
		if( rItemRamdomTable.LookupData( idxGroup, ref rItemRandom ) == false )
		{
			CDebugRule.Error();
			return;
		}

		foreach( Unit_IconItem_WithName iter in rouletteItems )
		{
			// RandomIndex is read again for each icon, and that same read value drives the socket
			// check.
			uint idxItem = rItemRandom.RandomIndex;
			ITEM_RANK_TYPE eRank = ITEM_RANK_TYPE.IRT_NORMAL;
			if( UITableHelper.instance.IsCanHaveSocketOption( idxItem ) )
			{
				// Random.Range with integers excludes the upper bound, so the rank cast is from 1
				// to 6. Items that cannot hold socket options stay IRT_NORMAL.
				eRank = (ITEM_RANK_TYPE)Random.Range( 1, 7 );
			}

			iter.SetItem( rItemRandom.RandomIndex, eRank );
		}
	}
}
