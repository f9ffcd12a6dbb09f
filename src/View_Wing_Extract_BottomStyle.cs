/*
 * Drives a bottom-panel extraction screen: the player fills a fixed row of slot icons with wing
 * items picked from a WingUI_ExtractListPart, then pays gems or gold to send an extract request.
 * Init reads both prices from the extract table and empties the selection. The list part reports
 * each check through OnSelct_MaterialItem, which keeps m_TargetItems and the slot icons in step.
 * Unchecking a slot calls back into the list part to uncheck the matching icon. Both extract
 * buttons do nothing until every slot is filled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class View_Wing_Extract_BottomStyle : MyUIUnit_MultiViewBase
{
	public WingUI_ExtractListPart itemListPart;
	public UILabel textGem;
	public UILabel textGold;

    public UILabel textDescription;
	/// <summary>
	/// The slot count is the selection capacity: list clicks stop once this many items are chosen,
	/// and extraction needs at least this many.
	/// </summary>
	public ItemUnit_Simulation[] TargetItemIcons = new ItemUnit_Simulation[0];

    /// <summary>
    /// Holds both prices: Gold comes from the common extract entry and Gem from the premium entry.
    /// </summary>
    private CMoneyProxy m_ExtractPrice = new CMoneyProxy();
	private List<CClientItem>	m_TargetItems = new List<CClientItem>();

	protected CClientSimulationComponent SimulationComponent		{ get { return CClientSimulationComponent.Instance; } }

	public override void Init()
	{
		base.Init();
		Clear();

		uint idxOption = 0;
		CExtractWork extract = null;
		if( !UITableHelper.instance.ExtractWorkTable.LookupData( EXTRACT_TYPE.EXTRACT_COMMON, idxOption, ref extract ))
		{
			CDebugRule.Error();
			return;
		}

		m_ExtractPrice.Gold = extract.ExpensePrice.Gold;
		textGold.text = UIHelper.GetString_PriceGold( m_ExtractPrice.Gold );

		// idxOption becomes the highest StepIndex among the selected items, or stays 0 for an
		// empty list, and that value picks the premium price row.
		foreach( CClientItem item in m_TargetItems )
		{
			if( idxOption < item.StepIndex )
				idxOption = item.StepIndex;
		}

		if( !UITableHelper.instance.ExtractWorkTable.LookupData( EXTRACT_TYPE.EXTRACT_PREMIUM, idxOption, ref extract ))
		{
			CDebugRule.Error();
			return;
		}

		m_ExtractPrice.Gem = extract.ExpensePrice.Gem;
		textGem.text = UIHelper.GetString_PriceGem( m_ExtractPrice.Gem );

		SetDescription();
	}

	private void OnClick_OpenListPart()
	{
		itemListPart.ShowMaterialWing( m_TargetItems );
		itemListPart.Open();
	}

	private void OnSelect_TargetItem( bool isSelect )
	{
        // Only the unchecked state matters, because ResetTargetItem forces every filled slot to be
        // checked. Unchecking a slot asks the list part to uncheck that item's icon and turn its
        // clicks back on.
        if (!isSelect)
        {
            UICheckbox checkBox = UICheckbox.current;
            ItemUnit_Simulation iconItem = checkBox.GetComponent<ItemUnit_Simulation>();

            CClientLand land = SimulationComponent.Land;

            CClientItem targetItem = null;
            if (iconItem.ItemID == null)
                return;

            if (!land.ItemInventory.LookupContent(iconItem.ItemID, out targetItem))
            {
                CDebugRule.Error();
                return;
            }

            itemListPart.ResetIcon(targetItem);
        }
	}

    private void Clear()
    {
		m_TargetItems.Clear();
		ResetTargetItem();
		SetDescription();
    }

	private void ResetTargetItem()
	{
		// Every selected item needs a slot. All slots are hidden and emptied first, then the first
		// Count slots are refilled in list order, so removing an item shifts later ones left:
		// dropping the second of three leaves slots 0 and 1 showing items one and three.
		CDebugRule.Assert( string.Empty, TargetItemIcons.Length >= m_TargetItems.Count );

		foreach( var icon in TargetItemIcons )
		{
			icon.SetItem( null );
			NGUITools.SetActive( icon.gameObject, false );
		}

		for( int i = 0; i < m_TargetItems.Count; ++i )
		{
			var icon = TargetItemIcons[i];
			NGUITools.SetActive( icon.gameObject, true );

			icon.SetItem( m_TargetItems[i] );

			UICheckbox checkbox = icon.GetComponent<UICheckbox>();
			checkbox.isChecked = true;
		}
	}

	private void OnSelct_MaterialItem( bool isSelected )
	{
		UICheckbox checkBox = UICheckbox.current;
		ItemUnit_Simulation iconItem = checkBox.GetComponent<ItemUnit_Simulation>();

		CClientLand land = SimulationComponent.Land;

		CClientItem targetItem = null;
		if( !land.ItemInventory.LookupContent( iconItem.ItemID, out targetItem ))
		{
			CDebugRule.Error();
			return;
		}

		if( isSelected )
		{
			// Duplicates are ignored. Once the count reaches the slot count, every list icon loses
			// its collider, so further changes go through the slot checkboxes.
			if( !m_TargetItems.Contains( targetItem ))
			{
				m_TargetItems.Add( targetItem );

				if( m_TargetItems.Count == TargetItemIcons.Length )
				{
					itemListPart.SetEnableIconClick( false );
				}
			}
		}
		else
		{
			m_TargetItems.Remove( targetItem );
		}

		ResetTargetItem();
		SetDescription();
	}

	private void OnClick_CloseWingItemList()
	{
		itemListPart.Close();
	}

	private void OnClick_ExtractByGem()
	{
		CDebugRule.Log( LOG_TYPE.DEBUG, "OnClick_ExtractByGem()" );

		// Nothing is sent until every slot is filled; for example, with 3 slots and 2 items the
		// click is ignored.
		if( TargetItemIcons.Length > m_TargetItems.Count )
			return;

		CClientLand land = SimulationComponent.Land;
		if( !land.Money.IsEnoughGem( m_ExtractPrice.Gem ))
		{
			MessageBoxMgr.MB_NoEnoughGem( View_MB_Shortcut.CALL_TYPE.ExtractWing );
            return;
        }

		// The request carries each item's Self.Object id in selection order, then the dialog
		// closes.
		List< uint > listTargetID = new List<uint>();
		foreach( CClientItem item in m_TargetItems )
		{
			listTargetID.Add( item.Self.Object );
		}

		SimulationComponent.SendWorkExtract( EXTRACT_TYPE.EXTRACT_PREMIUM, listTargetID );
		FindDlgThenClose();
	}

	private void OnClick_ExtractByGold()
	{
		CDebugRule.Log( LOG_TYPE.DEBUG, "OnClick_ExtractByGold()" );

		if( TargetItemIcons.Length > m_TargetItems.Count )
			return;

		CClientLand land = SimulationComponent.Land;
		if( !land.Money.IsEnoughGold( m_ExtractPrice.Gold ))
		{
			MessageBoxMgr.MB_NoEnoughGem( View_MB_Shortcut.CALL_TYPE.ExtractWing );
			return;
		}

		List< uint > listTargetID = new List<uint>();
		foreach( CClientItem item in m_TargetItems )
		{
			listTargetID.Add( item.Self.Object );
		}

		SimulationComponent.SendWorkExtract( EXTRACT_TYPE.EXTRACT_COMMON, listTargetID );
		FindDlgThenClose();
	}

	private void SetDescription()
	{
        // The string receives the selected count and the slot count, for example 2 and 3.
        textDescription.text = UIHelper.UI_STR( 206000012u, m_TargetItems.Count, TargetItemIcons.Length );
	}
}
