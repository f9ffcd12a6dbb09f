/*
 * Lets the player swap an equipment item for another item of the same exchange group. SetStep1
 * clears everything, fills the source grid from the land's item inventory and then calls SetStep2,
 * which builds the target grid from the exchange-unit entry matching the selected source and
 * stores that entry's work index. Grid focus callbacks map a 1-based focus index to a stored icon,
 * update the selected icon and its description, and a new source rebuilds the targets.
 * OnClick_ChangeItem checks both selections, starts a gauge bar on the facility held in UserData
 * with a WorkConfig attached, and closes the view. When the bar finishes, GaugeBarDel_Work queues
 * the unit's work unless work for that unit was already sent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ION;
using ION.Rule;
using ION.Simulation;

/// <summary>
/// Exchange view: pick an equipment item, pick another item of the same exchange group, and start a
/// timed exchange job.
/// </summary>
public class View_ChangeItem : View_PrefabBase
{
	// Inspector __________________________________________________________________________________
	//
	public UIGrid					Grid_SourceItem;
	public UIGrid					Grid_TargetItem;
	
	public UIDragObject				SampleDragObject_Source;
	public UIDragObject				SampleDragObject_Target;

	public GameObject				prefabItemIcon;
	
	//
	public Unit_ChangeItem_Icon 	SelectedSourceItem;	
	public Unit_ChangeItem_Icon 	SelectedTargetItem;				
	
	public ItemDescriptionMgr 		TextMgr_SourceItem;	
	public ItemDescriptionMgr		TextMgr_TargetItem;
	
	public UILabel					TextMoney;
	public UILabel					TextEnergy;
	public UILabel					TextTime;
	
	// Private _______________________________________________________________________________________
	//
	private ArrayList 				m_ScrollItems_Source = new ArrayList();
	private ArrayList				m_ScrollItems_Target = new ArrayList();
	
	private bool					m_bResult = false;
	
	private bool					m_bSetStep2 = false;
	
	private uint					WorkIndex = 0;
	
	private CSimulationIdentity m_SaveItemID;
	
	public class CSourceItemConfig
	{
		public CSimulationIdentity idTarget_Avatar;
		public CSimulationIdentity idTarget_Item;
	}
	
	public class WorkConfig 
	{
		public CSimulationIdentity idUnit;
		public CSimulationIdentity idSource;
		public uint	idxWork;	
		public uint idxItem;
	}

	// Methods _____________________________________________________________________________________
	protected override void Start()
	{		
		// The IsStarted guard skips a repeated start, so the base start-up and the first grid
		// build run once per view.
		if ( IsStarted )
			return;
		
		base.Start();
		
		SetStep1();
	}
	
	protected override void Update()
	{
		base.Update();
		
		if ( m_bSetStep2 ) {
			m_bSetStep2 = false;
		}
	}
	
	// Private ________________________________________________________________________________
	//
	private void SetStep1()
	{
		// ClearAll resets both grids, both selections and the cost labels before rebuilding; in
		// test mode the view is left empty.
		ClearAll();
		
		// Enchant Target Item
		if (!NGUI_Main.IsTest)
		{
			CClientLand pClientLand = CClientSimulationComponent.Instance.Land;		
			AddSourceItemIcon( pClientLand.ItemInventory.IterateContent() );								
			// SetStep2 runs after the source grid so it can read the default source chosen for the
			// first eligible item; with no eligible item the source is null and SetStep2 builds no
			// targets.
			SetStep2();
		}
	}
	
	/// <summary>
	/// Each eligible item gets an icon under Grid_SourceItem with grid focus and a drag behaviour
	/// copied from the sample, and its GameObject goes into m_ScrollItems_Source so ClearSource can
	/// destroy it later.
	/// </summary>
	private void AddSourceItemIcon( System.Collections.Generic.IEnumerable<CSimulationObject> rContent )
	{
		// nLoop counts only eligible items, so it is both the focus ID and the first-item test;
		// for a weapon, a non-equipment item, then a helmet, the IDs are 1 and 2.
		int nLoop = 1;
		foreach ( ION.Simulation.CClientItem pItem in rContent )
		{
			// Only helmets, armour and weapons can be exchanged.
			if ( pItem.SortType != ITEM_SORT_TYPE.IST_EQUIPMENT )
				continue;
			
			switch ( pItem.SlotType )
			{
				case EQUIP_TYPE.EQUIP_HELMET:
				case EQUIP_TYPE.EQUIP_ARMOR:
				case EQUIP_TYPE.EQUIP_WEAPON:
					
					// Create Unit 
					GameObject pObject                      = NGUITools.AddChild( Grid_SourceItem.gameObject, prefabItemIcon );
					Unit_ChangeItem_Icon pScrollItem        = pObject.GetComponent<Unit_ChangeItem_Icon>();					
					pScrollItem.SetSource(pItem);
					
					UIButton_GridFocus pFocus = pObject.GetComponent<UIButton_GridFocus>();
					pFocus.targetGrid = Grid_SourceItem;
					// Focus IDs start at 1, matching nFocusIndex - 1 in the lerp handlers.
					pFocus.ID = nLoop;
					
					UIDragObject dragObject = pObject.AddComponent<UIDragObject>();
					dragObject.Copy(SampleDragObject_Source);
					
					m_ScrollItems_Source.Add( pObject );
					
					// The first eligible item becomes the default selection.
					if ( nLoop == 1 )
					{
						SelectedSourceItem.SetSource( pItem );						
						TextMgr_SourceItem.SetItem( null, pItem );						
					}
					
					++nLoop;
					break;
			}
		}
		
		// repositionNow lets the grid lay out the newly added icons on its next update.
		Grid_SourceItem.repositionNow = true;		
	}	
	
	/// <summary>
	/// Any failed table lookup returns with the target grid already cleared and WorkIndex left at
	/// its previous value.
	/// </summary>
	private void SetStep2()
	{
		CDebugRule.Log( LOG_TYPE.DEBUG, Time.fixedTime.ToString() + "  ============> View_Enchant::Refresh()" );
		
		if ( NGUI_Main.IsTest )
		{
			return;
		}
		
		// Targets depend on the selected source, so they are rebuilt on every source change.
		ClearTarget();
		
		// dataset
		CClientItem pItem = SelectedSourceItem.SourceItem;
		if ( pItem == null )
		{
			return;
		}

		ION.Share.CEquipmentItemTable pTable = null;
		if ( !ION.Share.CClientShareComponent.Instance.LookupTable<ION.Share.CEquipmentItemTable>( TABLE_TYPE.EQUIPMENT_ITEM, ref pTable ) ) {
			CDebugRule.Error();
			return;
		}
		
		ION.Share.CEquipmentItem pEquipItem = null;
		if ( !pTable.LookupData( pItem.ItemIndex, ref pEquipItem ) ) {
			CDebugRule.Error( "EquipmenuItemTable error : idxItem :" + pItem.ItemIndex );
			return;
		}
		
	
		ION.Share.CExchangeUnitTable pTable3 = null;
		if ( !ION.Share.CClientShareComponent.Instance.LookupTable<ION.Share.CExchangeUnitTable>( TABLE_TYPE.EXCHANGE_UNIT, ref pTable3 ) ) {
			CDebugRule.Error();
			return;
		}
		
		ION.Share.CExchangeUnit pExchangeUnit = null;
		// The exchange group is found by slot, grade and step of the source item.
		if ( !pTable3.LookupData( pItem.SlotType, pEquipItem.GradeType, pEquipItem.StepIndex, ref pExchangeUnit ) ) {
			CDebugRule.Error( "TABLE_TYPE.EXCHANGE_UNIT error : idxItem : " + pItem.ItemIndex );
			return;
		}
		// WorkIndex is copied into the WorkConfig when the exchange starts, so it must match the
		// group of the current source.
		WorkIndex = pExchangeUnit.WorkIndex;
			
		
		//List불러올 Table 설정
		Grid_TargetItem.ResetPosition();			
		// Skipped source entries do not advance nLoop, so target focus IDs stay contiguous from 1.
		int nLoop = 1;						
		foreach ( var rItemBundle in pExchangeUnit.ItemList )
		{
			// The source item itself is left out of its own target list.
			if ( pItem.ItemIndex == rItemBundle.ItemIndex )
				continue;
			
			// Targets take the source's level; this writes into the table's bundle object.
			rItemBundle.Level = pItem.Level;


			GameObject pObject					= NGUITools.AddChild( Grid_TargetItem.gameObject, prefabItemIcon );
			Unit_ChangeItem_Icon pScrollItem	= pObject.GetComponent<Unit_ChangeItem_Icon>();
			pScrollItem.SetTarget( rItemBundle );
			
			UIButton_GridFocus pFocus			= pObject.GetComponent<UIButton_GridFocus>();
			pFocus.targetGrid 					= Grid_TargetItem;
			pFocus.ID 							= nLoop;
			
			UIDragObject dragObject				= pObject.AddComponent<UIDragObject>();
			dragObject.Copy(SampleDragObject_Target);
			
			m_ScrollItems_Target.Add( pObject );
			
			// The first listed target becomes the default target selection, as with the source
			// grid.
			if ( nLoop == 1 )
			{
				SelectedTargetItem.SetTarget( rItemBundle );				
				TextMgr_TargetItem.SetItemBundle( rItemBundle, false );		
			}
			
			++nLoop;
		}		

		Grid_TargetItem.repositionNow = true;
		
	}
	
	/// <summary>
	/// Order does not matter here; each clear resets its own list, selection and text.
	/// </summary>
	private void ClearAll()
	{
		ClearSource();
		ClearTarget();		
		ClearText();
	}
	
	private void ClearSource()
	{
		foreach( GameObject scrollitem in m_ScrollItems_Source )
		{
			// DestroyImmediate removes the icons at once rather than at frame end, so a rebuild in
			// the same frame lays out only the new children.
			GameObject.DestroyImmediate( scrollitem );			
		}
		
		m_ScrollItems_Source.Clear();
		
		SelectedSourceItem.SetSource( null );				
		TextMgr_SourceItem.Clear();		;				
	}
	
	private void ClearTarget()
	{
		foreach( GameObject scrollitem in m_ScrollItems_Target )
		{
			GameObject.DestroyImmediate( scrollitem );			
		}
		
		m_ScrollItems_Target.Clear();		
		
		SelectedTargetItem.SetTarget( null );			
		TextMgr_TargetItem.Clear();				
	}
	
	private void ClearText()
	{
		TextMoney.text = "0";
		TextEnergy.text = "0";
		TextTime.text = "0";
	}
	
	// Event _______________________________________________________________________________________
	private void OnClick_ChangeItem()
	{
		// A missing selection shows a message box with a beep and keeps the view open, so the
		// player can still choose.
		if( SelectedSourceItem.SourceItem == null ) {
			MessageBoxMgr.MB_NoSound( 400040003 );
			ION_GameSoundManager.PlaySoundOneshot_ForUI( "Sound/FX/UI/Beep" );
			return;
		}
		
		if( SelectedTargetItem.Target == null ) {
			MessageBoxMgr.MB_NoSound( 400040004 );
			ION_GameSoundManager.PlaySoundOneshot_ForUI( "Sound/FX/UI/Beep" );
			return;
		}
		
		// UserData is expected to be the facility GameObject that does the work.
		GameObject 	pUnitWork 	= (GameObject)UserData;
		GameFacility Script		= pUnitWork.GetComponent<GameFacility>();

		// Without a facility simulation object nothing is sent and the view stays open.
		if ( Script == null || Script.SimulObject == null || Script.SimulObject.Self.IsEmpty() ) {
			return;
		}
		
		CClientItem pItem = SelectedSourceItem.SourceItem;
		if ( pItem == null )
		{
			CDebugRule.Error();
			return;
		}
		
		// Costs are zero here, so these checks pass unless the money objects treat zero specially.
		int nGold		= 0;
		int nEnergy 	= 0;
		 
		 
		// Both checks run against the land's current money and energy before any gauge bar is
		// created.
		CClientLand Land 	= CClientSimulationComponent.Instance.Land;
		if( !Land.Money.IsEnoughGold( nGold ) )
		{
			MessageBoxMgr.MB_NoEnoughGold( View_MB_Shortcut.CALL_TYPE.ChangeItem );
			return;
		}
		
		if( !Land.Ep.IsEnoughPoint( nEnergy ) )
		{
			MessageBoxMgr.MB_NoEnoughEnergy( View_MB_Shortcut.CALL_TYPE.ChangeItem );
			return;
		}
		
		// 업무 Send
		if ( !Mgr_Gaugebar.instance.IsExistGaugebar( pUnitWork ) && pUnitWork != null && UIHelper.IsCanWork( pUnitWork ) ) {
			
			
			// The unit's identity becomes idUnit, which GaugeBarDel_Work later uses to detect work
			// already sent for this unit.
			CClientUnit pUnit = UIHelper.GetSimulUnit( pUnitWork );
			
			WorkConfig pWork = new WorkConfig();
			pWork.idUnit 	= pUnit.Self;
			pWork.idSource 	= pItem.Self;
			pWork.idxWork 	= WorkIndex;
			// The target is stored by item index only; the source is stored by its simulation
			// identity.
			pWork.idxItem   = SelectedTargetItem.Target.ItemIndex;
			
			// The work is sent when the gauge bar finishes, through GaugeBarDel_Work with
			// WorkConfig as user data.
			Unit_Gaugebar pUnit_Gaugebar = Mgr_Gaugebar.instance.CreateGaugeBar( Mgr_Gaugebar.Type.ExchangeItem, pUnitWork, this.GaugeBarDel_Work );
			pUnit_Gaugebar.UserData = pWork;					
			
			// The facility's popup menu is removed once the gauge bar has started.
			Mgr_UnitPopupMenu.instance.Remove( pUnitWork );	
		}
		
		
		// Close runs whether or not a gauge bar was created; if a bar already exists for the
		// facility, the click only closes the view.
		Close();		
	}
	
	/// <summary>
	/// Called when the gauge bar finishes; it checks again whether the facility can work, since its
	/// state may have changed while the bar ran.
	/// </summary>
	void GaugeBarDel_Work( GameObject targetObject, object userData )
	{
		if ( !UIHelper.IsCanWork( targetObject ) ) { return; }
		
		WorkConfig 	pConfig 	 = (WorkConfig)userData;
		
		// 이미 보낸 예약이 있다면,,
		if( UIHelper.IsExistWork( pConfig.idUnit ) )
		{
			return;
		}
		
		CClientUnit pUnit = UIHelper.GetSimulUnit( targetObject );
		if ( pUnit != null ) {			
			CSendedWorkListMgr.AddSendDoWork( pUnit );
		}
	}		
	
	/// <summary>
	/// Rebuilding from step 1 resets both selections to the first item of each list.
	/// </summary>
	private void OnClick_SourceItem()
	{
		SetStep1();
	}
	
	private void OnClick_TargetItem()
	{
	}
	
	private void OnClick_Close()
	{
		Close();
	}		
	
	// Private _____________________________________________________________________________________
	private bool LookupSourceItem( CSimulationIdentity idSource, out CClientItem rItem )
	{
		// Finds a source item by its simulation identity; the result is whatever the inventory
		// lookup returns, with the item in rItem.
		CClientLand pLand = CClientSimulationComponent.Instance.Land;						
		return pLand.ItemInventory.LookupContent<CClientItem>( idSource, out rItem );
	}
	
	private void OnGridLerpFinish_Source( int nFocusIndex )
	{
		// Focus indexes are 1-based; an index past the list clears the selection.
		int nAreaIndex = nFocusIndex - 1;
		if ( m_ScrollItems_Source.Count > nAreaIndex ) {
			
			GameObject pObject					= (GameObject)m_ScrollItems_Source[ nAreaIndex ];
			Unit_ChangeItem_Icon pScrollItem	= pObject.GetComponent<Unit_ChangeItem_Icon>();
			
			SelectedSourceItem.SetSource( pScrollItem.SourceItem );					
			TextMgr_SourceItem.SetItem( null, pScrollItem.SourceItem );						

			// A new source changes the exchange group, so the targets and WorkIndex are rebuilt
			// and the first target is selected.
			SetStep2();
			
			// The sound is chosen per item index, so each selection plays its own item's sound.
			string strSound = UITableHelper.instance.GetItemSound( pScrollItem.SourceItem.ItemIndex );
			ION_GameSoundManager.PlaySoundOneshot_ForUI( strSound );
		}
		
		else
		{
			SelectedSourceItem.SetSource( null );				
			TextMgr_SourceItem.Clear();		;	
		}
	}
	
	private void OnGridLerpFinish_Target( int nFocusIndex )
	{
		int nAreaIndex = nFocusIndex - 1;
		// Uses the same 1-based mapping as the source grid; no rebuild follows, because no other
		// list depends on the target.
		if ( m_ScrollItems_Target.Count > nAreaIndex ) {
			
			GameObject pObject					= (GameObject)m_ScrollItems_Target[ nAreaIndex ];
			Unit_ChangeItem_Icon pScrollItem	= pObject.GetComponent<Unit_ChangeItem_Icon>();
			
			SelectedTargetItem.SetTarget( pScrollItem.Target );					
			TextMgr_TargetItem.SetItemBundle( pScrollItem.Target, false );			
			
			string strSound = UITableHelper.instance.GetItemSound( pScrollItem.Target.ItemIndex );
			ION_GameSoundManager.PlaySoundOneshot_ForUI( strSound );
		}
		
		else
		{
			SelectedTargetItem.SetTarget( null );				
			TextMgr_TargetItem.Clear();		;											
		}
	}	
	
	private void OnGridReposition_Source()
	{
		// Focus index 2 selects the second cell after every reposition.
		Grid_SourceItem.SetFocusIndex( 2 );
	}
	
	private void OnGridReposition_Target()
	{
		// Matches the source grid, so both grids focus their second cell after every layout.
		Grid_TargetItem.SetFocusIndex( 2 );
	}
}
