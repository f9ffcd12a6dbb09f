/*
 * Runs a bottom-panel upgrade screen where one wing is selected and material wings are checked in
 * a WingUI_ExtractListPart until the upgrade table's count is met. SetSelectedItem fills the
 * source and result icons, shows the result's gold price and lists candidate materials.
 * OnSelct_MaterialItem, the list part's default message, keeps m_MaterialList in step with the
 * checks. CheckCanUpgrade then sets the flag, list clicks and button state, and SetDescription
 * reports the counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class View_Wing_Upgrade_BottomStyle : MyUIUnit_MultiViewBase
{
	public WingUI_SelectPart selectItemPart;
	public Unit_IconItem_Star sourceIcon;
	public Unit_IconItem_Star upgradeIcon;
	public WingUI_ExtractListPart materialPart;

	public UILabel textMaterialDescription;

	public UIButtonDisableColor btnDisableMgr_Upgrade;

	public UILabel textPrice;

	bool m_bCanUpgrade = false;
	int m_nNeedMaterialCount;
	CClientItem m_TargetItem;

	List< CClientItem >	m_MaterialList = new List<CClientItem>();

	public override void Init()
	{
		base.Init();
		Refresh();
	}

	public override void Refresh()
	{
		base.Refresh();

		Clear();
		selectItemPart.Init();
		materialPart.Clear();
	}

	/// <summary>
	/// Resets icons and target state but leaves m_MaterialList alone; ClearMaterial empties it when
	/// a new target is chosen.
	/// </summary>
	private void Clear()
	{
		sourceIcon.Clear();
		upgradeIcon.Clear();
		materialPart.Clear();

		m_TargetItem = null;
		m_nNeedMaterialCount = 0;
		m_bCanUpgrade = false;
	}

	private void ClearMaterial()
	{
		m_MaterialList.Clear();
	}

	private void SetSelectedItem( CClientItem rItem )
	{
		Debug.Log("SetSelectedItem()");
		ClearMaterial();

		m_TargetItem = rItem;

		sourceIcon.SetSimulItem( rItem );

		uint idCompleteItem = 0;
		// If no upgraded item is found, the error is logged, and the result icon, price and
		// material list are left as they were.
		if( !UITableHelper.instance.LookupUpgradeTargetItem( rItem.ItemIndex, ref idCompleteItem ))
		{
			CDebugRule.Error();
			return;
		}

		upgradeIcon.SetItem( idCompleteItem );
		textPrice.text = UITableHelper.instance.GetItemGoldPrice( idCompleteItem ).ToString();

		materialPart.ShowMaterialWingForUpgrade( rItem );

		CheckCanUpgrade();
		SetDescription();
	}

	private void SetDescription()
	{
		if( m_bCanUpgrade )
		{
			textMaterialDescription.text = UIHelper.UI_STR( 206000009u, m_MaterialList.Count, m_nNeedMaterialCount );
		}
		else
		{
			textMaterialDescription.text = UIHelper.UI_STR( 206000010u, m_MaterialList.Count, m_nNeedMaterialCount );
		}
	}

	private void OnSelct_MaterialItem( bool isSelected )
	{
		UICheckbox checkBox = UICheckbox.current;
		ItemUnit_Simulation iconItem = checkBox.GetComponent<ItemUnit_Simulation>();

		CClientLand land = CClientSimulationComponent.Instance.Land;

		CClientItem targetItem = null;
		if( !land.ItemInventory.LookupContent( iconItem.ItemID, out targetItem ))
		{
			CDebugRule.Error();
			return;
		}

		// Duplicates are ignored, so rechecking an item does not count it twice.
		if( isSelected )
		{
			if( !m_MaterialList.Contains( targetItem ))
			{
				m_MaterialList.Add( targetItem );
			}
		}
		else
		{
			m_MaterialList.Remove( targetItem );
		}

		CheckCanUpgrade();
		SetDescription();
	}

	/// <summary>
	/// Reads m_TargetItem without a null check, so it must only run after SetSelectedItem.
	/// </summary>
	private void CheckCanUpgrade()
	{
		m_bCanUpgrade = false;

		CUpgradeMenu upgradeMenu = null; 
		if( !UITableHelper.instance.UpgradeMenuTable.LookupData( m_TargetItem.ItemIndex, ref upgradeMenu ))
		{
			CDebugRule.Error( "UpgradeMenuTable error!!! itemIndex : " + m_TargetItem.ItemIndex );
			
			return;
		}
		
		m_nNeedMaterialCount = upgradeMenu.Number;
		
		int nMaterialCount = m_MaterialList.Count;
		m_bCanUpgrade = ( nMaterialCount >= m_nNeedMaterialCount );

		// With enough materials chosen, unchecked list icons stop taking clicks while checked ones
		// can still be unchecked. Below the count, all icons are clickable.
		materialPart.SetEnableIconClick_CaseNoChecked( !m_bCanUpgrade );

		btnDisableMgr_Upgrade.SetEnable( m_bCanUpgrade );
	}

	private void OnClick_UpgradeItem()
	{
		if( m_bCanUpgrade )
		{
			CDebugRule.Log( LOG_TYPE.DEBUG, "View_Wing_Upgrade_BottomStyle::OnClick_UpgradeItem() materialCount : " + m_MaterialList.Count );

			// Items are turned into their Self.Object ids before sending, then the screen closes.
			List< uint > listMaterial = new List<uint>();
			foreach( CClientItem item in m_MaterialList )
			{
				listMaterial.Add( item.Self.Object );
			}

			CClientSimulationComponent.Instance.SendWorkUpgrade( m_TargetItem.Self, listMaterial );
			Close();
		}
	}
}
