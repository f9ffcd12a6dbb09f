/*
 * Keeps at most one build menu view alive under MainPanel and wires its buttons to placement
 * actions on a facility GameObject. CreateBuildMenu clones the prefab and decides from the item
 * and unit tables whether selling and rotating are offered. The mode-specific creators then attach
 * button delegates. Those delegates remove the menu and forward to the command controller,
 * sometimes after a confirmation box or a gauge bar whose completion callback does the sale, the
 * recall or the dialog reopen. Update keeps calling Init on the view until its follow script
 * loads, and runs the short buy-or-shop countdown that SetOpenStore arms.
 */
using UnityEngine;

using ION.Share;
using ION.Simulation;
using ION.Rule;

using static ElpisCommandController;



public class Mgr_BuildMenu : MyUIUnitBase {
	/// <summary>
	/// Every placement action below goes through this static controller; the property reads it on
	/// each access rather than caching it.
	/// </summary>
	static ElpisCommandController Handler { get { return ElpisCommandController.ElpisCommandControl; } }

	// 세고사 선언.
	protected static Mgr_BuildMenu s_instance	= null;
	
	/// <summary>
	/// CreateBuildMenu clones this under MainPanel and uses its View_BuildMenu component without a
	/// null check, so the prefab must carry one.
	/// </summary>
	public GameObject PrefabBuildMenu;
	public Transform MainPanel;
	
	/// <summary>
	/// The single live menu, or null when none is open; CreateBuildMenu replaces it and the private
	/// RemoveBuildMenu destroys and clears it.
	/// </summary>
	View_BuildMenu CurrentMenu = null;

	/// <summary>
	/// Seconds left before Update runs the deferred buy or shop action; zero or less means nothing
	/// is pending.
	/// </summary>
	float m_fOpenStore;
	/// <summary>
	/// Item and money type captured by SetOpenStore and consumed when the countdown expires.
	/// </summary>
	uint m_CurrentBuyItem;
	ION.Rule.MONEY_TYPE m_currentBuyItemMoneyType;

	/// <summary>
	/// Null before Start runs and again after OnDestroy, so callers must check it.
	/// </summary>
	public static Mgr_BuildMenu instance { 
		get{
			return s_instance;
		}
	}

	public GUIController_TownPage GUIController { 
		get {  return GUIController_TownPage.This; }
	} 

	#region initialize
	/// <summary>
	/// The instance is assigned before base.Start runs.
	/// </summary>
	protected override void Start() {
		s_instance = this;

		base.Start();
	}

	void OnDestroy() {
		s_instance= null;
	}
	#endregion initialize

	#region MonoBehaviour
	protected override void Update() {
		base.Update();

		// Init is repeated every frame until the view's follow script reports it has loaded.
		if ( ( CurrentMenu != null ) && ( CurrentMenu.FollowScript.IsLoaded == false ) ) {
			CurrentMenu.Init();
		}

		// For example, SetOpenStore sets 0.2, so at 60 frames per second (deltaTime about 0.0167)
		// the action fires after about 12 frames.
		if ( m_fOpenStore > 0.0f ) {
			m_fOpenStore -= Time.deltaTime;
			if ( m_fOpenStore <= 0.0f ) {
				// With enough money the unit is bought through the town GUI controller; otherwise
				// the shop opens from the town menu bar, or the main dialog opens if there is no
				// menu bar.
				if ( UIHelper.IsEnoughMoneyForBuyItem(m_CurrentBuyItem, m_currentBuyItemMoneyType, false) ) {
					GUIController.OnClick_BuyUnit( m_CurrentBuyItem, m_currentBuyItemMoneyType );
				} else {
					if ( View_TownMenuBar.instance != null ) { 
						View_TownMenuBar.instance.OnClick_OpenShop();
					} else {
						DlgMgr.instance.OpenMainDlg();						
					}

				}
				// Resetting to zero makes the action fire only once per SetOpenStore call.
				m_fOpenStore = 0.0f;
			}
		}
	}
	#endregion MonoBehaviour

	#region Control Build Menu
	/// <summary>
	/// Returns false, and mode-specific callers then skip wiring delegates, when the same target
	/// already has a menu (that menu stays open) or when a table lookup fails; in the lookup case
	/// the new view has already been created and stored in CurrentMenu.
	/// </summary>
	public	bool CreateBuildMenu( View_BuildMenu.BUILD_MENU_TYPE eMenu, GameObject targetObject, object Data ) {

		CDebugRule.Log( LOG_TYPE.DEBUG, "BuildMenuMgr::CreateBuildMenu() eMenu : " + eMenu );

		// A menu for a different target is closed through its OnClose, and its reference is then
		// overwritten by the new view.
		if( CurrentMenu != null ) {
			if( CurrentMenu.TargetObject == targetObject ) {
				return false;
			}
			this.CloseBuildMenu();
		}

		// The clone starts inactive and at zero scale; nothing in this class activates or rescales
		// it afterwards.
		GameObject newMenu = NGUITools.AddChild(MainPanel.gameObject,PrefabBuildMenu);
		NGUITools.SetActive( newMenu, false );
		newMenu.transform.localScale = Vector3.zero;

		CurrentMenu = newMenu.GetComponent<View_BuildMenu>();


		CurrentMenu.SetData( eMenu, targetObject, Data );

		// The target must carry a GameFacility; the next lines dereference it even if the assert
		// fails.
		GameFacility facility = targetObject.GetComponent< GameFacility >();
		CDebugRule.Assert( string.Empty, facility != null );

		CDebugRule.Log( LOG_TYPE.DEBUG, "facility.UnitIndex : " + facility.UnitIndex );

		CItemData itemData = null;
		if (UITableHelper.instance.ItemDataTable.LookupData(facility.UnitIndex, ref itemData) == false) {
			return CDebugRule.ErrorReturn(false);
		}


		CClientUnit simulUnit = (CClientUnit)facility.SimulObject;
		// Selling starts as allowed only in edit mode, for a completed or running unit whose item
		// data is marked for sale.
		CurrentMenu.IsSale = ( simulUnit != null && ( simulUnit.StateType == UNIT_STATE_TYPE.UST_COMPLETE ||
		                                              simulUnit.StateType == UNIT_STATE_TYPE.UST_RUN ) &&
		                       eMenu == View_BuildMenu.BUILD_MENU_TYPE.EditMode &&
		                       itemData.IsSale == true );

		/*
		 * 건설완료건물에 한하여 수확가능한 작물 또는 재화건물 일 경우만 판매버튼 활성화 추가
		 */
		if( CurrentMenu.IsSale )
		{
			// This role check is keyed by the placement unit's ItemIndex, not facility.UnitIndex.
			// If that lookup fails, IsSale stays true.
			uint itemIndex = facility.SimulPlacementUnit.ItemIndex;
			CUnitItem unitItem = null;
			if ( UITableHelper.instance.UnitItemTable.LookupData( itemIndex, ref unitItem ) ) {
				// Crops and profit buildings always keep the sell button; any other role loses it
				// while a work entry exists for the unit.
				switch ( unitItem.RoleType )
				{
				case ION.Rule.UNIT_ROLE_TYPE.URT_CROP:
				case ION.Rule.UNIT_ROLE_TYPE.URT_PROFITS:
					// 수확가능한 작물, 재화건물은 판매버튼 활성화
					CurrentMenu.IsSale = true;
					break;
				default:                                              
					//기타 건물은 작업이 진행중 또는 가동중일경우 판매버튼 비활성화
					if ( UIHelper.IsExistWork(facility.SimulPlacementUnit) )
					{
						CurrentMenu.IsSale = false;
					}
					break;
				}
			}
		}

		//
		// 회전여부는 건물의 뛰우기 여부에 기반한다.
		//
		CUnitItem unit = null;
		// Rotation is keyed by UnitIndex; any nonzero RotateType enables the rotate button.
		if (UITableHelper.instance.UnitItemTable.LookupData(facility.UnitIndex, ref unit) == false) {
			return CDebugRule.ErrorReturn(false);
		}
		CurrentMenu.IsRotate = (int)unit.RotateType != 0;

		return true;
	}

	/// <summary>
	/// These setters do nothing when no menu exists, so they only take effect after a successful
	/// CreateBuildMenu.
	/// </summary>
	public	void SetButtonDelegate_Ok( View_BuildMenu.BuildMenuBtnDelegateWithUserData del ) {
		if( CurrentMenu != null ) {
			CurrentMenu.DelegateOk = del;
		}
	}

	public	void SetButtonDelegate_Sell( View_BuildMenu.BuildMenuBtnDelegate del ) {
		if( CurrentMenu != null ) {
			CurrentMenu.DelegateSell = del;
		}
	}

	public	void SetButtonDelegate_Recall( View_BuildMenu.BuildMenuBtnDelegate del ) {
		if( CurrentMenu != null ) {
			CurrentMenu.DelegateRecall = del;
		}
	}

	public	void SetButtonDelegate_Rotate( View_BuildMenu.BuildMenuBtnDelegate del ) {
		if( CurrentMenu != null ) {
			CurrentMenu.DelegateRotate = del;
		}
	}

	public	void SetButtonDelegate_Cancel( View_BuildMenu.BuildMenuBtnDelegate del ) {
		if( CurrentMenu != null ) {
			CurrentMenu.DelegateCancel = del;
		}
	}

	/// <summary>
	/// Removes the menu only if it belongs to this target. The private overload below destroys
	/// whatever menu is open.
	/// </summary>
	public	void RemoveBuildMenu ( GameObject targetObject ) {
		if ( ( CurrentMenu != null ) && ( CurrentMenu.TargetObject == targetObject ) ) {
			RemoveBuildMenu();
		}
	}

	void	RemoveBuildMenu ( ) {
		if( CurrentMenu != null ) {
			Destroy( CurrentMenu.gameObject );
			CurrentMenu = null;
		}
	}

	/// <summary>
	/// Unlike RemoveBuildMenu, this leaves CurrentMenu set and leaves teardown to the view's
	/// OnClose.
	/// </summary>
	public	void CloseBuildMenu() {
		if( CurrentMenu != null ) {
			CurrentMenu.OnClose();
		}
	}

	public	void ChangeBuildMenuSet( bool bOk ) {
		if ( CurrentMenu != null ) {
			CurrentMenu.OnEvent_Enable( bOk );
		}
	}
	#endregion Control Build Menu

	#region Control Specific Build Menu
	/// <summary>
	/// Edit mode is the only mode that wires sell and recall; buy and rebuild modes set only ok,
	/// cancel and rotate.
	/// </summary>
	public	void CreateBuildMenu_EditMode( GameObject targetObject ) {
		if( CreateBuildMenu( View_BuildMenu.BUILD_MENU_TYPE.EditMode, targetObject, null ) == false ) {
			return;
		}

		this.SetButtonDelegate_Ok( OnClick_EditUnit_Ok );
		this.SetButtonDelegate_Cancel( OnClick_EditUnit_Cancel );
		this.SetButtonDelegate_Rotate( OnClick_EditUnit_Rotate );
		this.SetButtonDelegate_Sell( OnClick_EditUnit_Sell );
		this.SetButtonDelegate_Recall( OnClick_EditUnit_Recall );
	}

	/// <summary>
	/// The BuyUnitData passed as menu data is what OnClick_BuyUnit_Ok casts userData back to.
	/// </summary>
	public	void CreateBuildMenu_BuyUnit( uint idxItem, MONEY_TYPE eMoneyType, GameObject targetObject ) {
		
		BuyUnitData data = new BuyUnitData();
		data.idxItem = idxItem;
		data.eMoneyType = eMoneyType;

		if( CreateBuildMenu ( View_BuildMenu.BUILD_MENU_TYPE.BuyMode, targetObject, data ) == false ) {
			return;
		}

		this.SetButtonDelegate_Ok( OnClick_BuyUnit_Ok );
		this.SetButtonDelegate_Cancel( OnClick_BuyUnit_Cancel );
		this.SetButtonDelegate_Rotate( OnClick_BuyUnit_Rotate );
	}

	/// <summary>
	/// The item identity is the menu data, and OnClick_RebuildByItem_Ok casts userData back to
	/// CSimulationIdentity.
	/// </summary>
	public	void CreateBuildMenu_RebuildByItem ( CSimulationIdentity idItem, GameObject targetObject ) {

		if( CreateBuildMenu ( View_BuildMenu.BUILD_MENU_TYPE.RebuildMode, targetObject, idItem ) == false ) {
			return;
		}

		SetButtonDelegate_Ok( OnClick_RebuildByItem_Ok );
		SetButtonDelegate_Cancel( OnClick_RebuildByItem_Cancel );
		SetButtonDelegate_Rotate( OnClick_RebuildByItem_Rotate );
	}
	#endregion Control Specific Build Menu

	#region callback function
	void OnClick_BuyUnit_Ok( GameObject targetObject, object userData ) {
		CDebugRule.Log( LOG_TYPE.DEBUG, "OnClick_BuyUnit_Ok()" );

		// The menu is destroyed before placement is confirmed, and the sent flag is set only when
		// UnitPlacing_OK returns true.
		this.RemoveBuildMenu();

		// SetSaved만 해주는 곳. 타운에서는 조건을 걸어뒀음.
		BuyUnitData data = userData as BuyUnitData;
		if(Handler.UnitPlacing_OK( targetObject, data.idxItem, data.eMoneyType ) == true) {
			UISavedValue.IsSended_UnitBuild = true;
		}
	}

	/// <summary>
	/// Cancelling undoes the pending placement and returns to the main dialog.
	/// </summary>
	void OnClick_BuyUnit_Cancel( GameObject targetObject ) {
		CDebugRule.Log( LOG_TYPE.DEBUG, "OnClick_BuyUnit_Cancel()" );

		this.RemoveBuildMenu();

		Handler.UnitPlacing_CANCEL( targetObject );

		DlgMgr.instance.OpenMainDlg();
	}

	void OnClick_BuyUnit_Rotate( GameObject targetObject ) {
		CDebugRule.Log( LOG_TYPE.DEBUG, "OnClick_BuyUnit_Rotate()" );

		Handler.UnitPlacing_ROTATE( targetObject );
	}

	void OnClick_RebuildByItem_Ok( GameObject targetObject, object userData ) {
		CDebugRule.Log( LOG_TYPE.DEBUG, "OnClick_RebuildByItem_Ok()" );

		this.RemoveBuildMenu();

		// After placement, a setting gauge bar carries the same identity; when it completes,
		// GaugeBarDel_RebuildByItem reopens the main dialog.
		Handler.UnitPlacingFromItem_OK( targetObject, (CSimulationIdentity)userData );

		Unit_Gaugebar gaugebar = Mgr_Gaugebar.instance.CreateGaugeBar( Mgr_Gaugebar.Type.setting, targetObject, GaugeBarDel_RebuildByItem );
		gaugebar.UserData = userData;
	}

	void OnClick_RebuildByItem_Cancel( GameObject targetObject ) {
		CDebugRule.Log( LOG_TYPE.DEBUG, "OnClick_BuyUnit_Cancel()" );

		this.RemoveBuildMenu();

		Handler.UnitPlacing_CANCEL( targetObject );

		DlgMgr.instance.OpenMainDlg();
	}

	void OnClick_RebuildByItem_Rotate( GameObject targetObject ) {
		CDebugRule.Log( LOG_TYPE.DEBUG, "OnClick_BuyUnit_Rotate()" );

		Handler.UnitPlacing_ROTATE( targetObject );
	}

	void OnClick_EditUnit_Ok( GameObject targetObject, object userData ) {
		CDebugRule.Log( LOG_TYPE.DEBUG, "OnClick_EditUnit_Ok()" );

		this.RemoveBuildMenu();

		// Nothing is bought when confirming an edit, so item 0 and MONEY_UNKNOWN are passed.
		Handler.UnitPlacing_OK( targetObject, 0, MONEY_TYPE.MONEY_UNKNOWN );
	}

	void OnClick_EditUnit_Cancel( GameObject targetObject ) {
		CDebugRule.Log( LOG_TYPE.DEBUG, "OnClick_EditUnit_Cancel()" );

		this.RemoveBuildMenu();

		Handler.UnitPlacing_CANCEL( targetObject );
	}

	void OnClick_EditUnit_Rotate( GameObject targetObject ) {
		CDebugRule.Log( LOG_TYPE.DEBUG, "OnClick_EditUnit_Rotate()" );

		Handler.UnitPlacing_ROTATE( targetObject );
	}

	/// <summary>
	/// The message gets a warning line when the unit is running below 100 percent, followed by the
	/// sale text with the item name and gold sell price.
	/// </summary>
	void OnClick_EditUnit_Sell( GameObject targetObject ) {

		CDebugRule.Log( LOG_TYPE.DEBUG, "OnClick_EditUnit_Sell()" );

		GameFacility facility = targetObject.GetComponent< GameFacility >();
		CDebugRule.Assert( string.Empty, facility != null );

		string warningMsg = string.Empty;

		CClientUnit simulUnit = (CClientUnit)facility.SimulObject;
		if( simulUnit != null && simulUnit.StateType == UNIT_STATE_TYPE.UST_RUN && simulUnit.StatePercent < 100.0f ) {
			warningMsg = UIHelper.STR( 200031 );
			// The doubled backslash puts the two characters backslash and n into the string, not a
			// newline character.
			warningMsg += "\\n";
		}
		CItemData itemData = null;
		if( UITableHelper.instance.ItemDataTable.LookupData( facility.UnitIndex, ref itemData) == false )
		{
			CDebugRule.Error();
			return;
		}
		string itemName = UITableHelper.instance.GetItemName( itemData.ItemIndex );
		warningMsg += UIHelper.STR( 400051003, itemName, itemData.SellPrice.Gold );

		// DoSellUnit is named as a string here, so renaming that method would break the
		// confirmation.
		MessageBoxMgr.MB_OkCancel( warningMsg, this.gameObject, "DoSellUnit", targetObject );
	}

	/// <summary>
	/// The sale itself happens only when the sell gauge bar finishes and calls
	/// GaugeBarDel_SellItem.
	/// </summary>
	void DoSellUnit( GameObject targetObject )
	{
		this.RemoveBuildMenu();

		Mgr_Gaugebar.instance.CreateGaugeBar( Mgr_Gaugebar.Type.sell_building, targetObject, GaugeBarDel_SellItem );
	}

	/// <summary>
	/// Asks for confirmation only when the unit is running below 100 percent; otherwise the recall
	/// proceeds at once.
	/// </summary>
	void OnClick_EditUnit_Recall( GameObject targetObject ) {	

		GameFacility facility = targetObject.GetComponent< GameFacility >();
		CDebugRule.Assert( string.Empty, facility != null );

		CClientUnit simulUnit = (CClientUnit)facility.SimulObject;
		if( simulUnit != null && simulUnit.StateType == UNIT_STATE_TYPE.UST_RUN && simulUnit.StatePercent < 100.0f ) {
			MessageBoxMgr.MB_OkCancel( UIHelper.STR( 200032 ), this.gameObject, "DoRecallUnit", targetObject );
		} else {
			DoRecallUnit( targetObject );
		}
	}

	/// <summary>
	/// Recall needs one free inventory slot. Without it an error box shows and the menu stays open;
	/// with it the recall runs when the gauge bar completes.
	/// </summary>
	void DoRecallUnit( GameObject targetObject ) {
		int InvenRoom = 0;
		if( UIHelper.IsEnoughInventory( 1, ref InvenRoom ) == false ) {
			MessageBoxMgr.MB_Error( UIHelper.STR( 410010010, InvenRoom, NGUI_Main.Instance.InventoryMaxCount, 1 ) );
			return;
		}

		CDebugRule.Log( LOG_TYPE.DEBUG, "OnClick_EditUnit_Recall()" );

		this.RemoveBuildMenu();

		Mgr_Gaugebar.instance.CreateGaugeBar( Mgr_Gaugebar.Type.Recall_building, targetObject, GaugeBarDel_RecallItem );
	}

	void GaugeBarDel_BuyItem( GameObject targetObject, object userData ) {
	}

	void GaugeBarDel_SellItem( GameObject targetObject, object userData ) {
		CDebugRule.Log( LOG_TYPE.DEBUG, "GaugeBarDel_SellItem()" );

		Handler.UnitPlacing_SELL( targetObject );
	}

	void GaugeBarDel_RecallItem( GameObject targetObject, object userData ) {
		CDebugRule.Log( LOG_TYPE.DEBUG, "GaugeBarDel_RecallItem()" );

		Handler.UnitPlacing_Recall( targetObject );
	}

	void GaugeBarDel_RebuildByItem( GameObject targetObject, object userData ) {

		DlgMgr.instance.OpenMainDlg();
	}
	#endregion callback function

	#region Etc MonoBehaviour Functions
	/// <summary>
	/// Carries the buy choice through the menu's Data object.
	/// </summary>
	public class BuyUnitData {
		public uint idxItem;
		public MONEY_TYPE eMoneyType;
	}

	/// <summary>
	/// Arms the 0.2 second countdown that Update checks; calling this again before it fires
	/// replaces the item and restarts the timer.
	/// </summary>
	public void SetOpenStore( uint idxItem, MONEY_TYPE eMoneyType ) {
		m_CurrentBuyItem = idxItem;
		m_currentBuyItemMoneyType = eMoneyType;
		m_fOpenStore = 0.2f;
	}
	#endregion Etc MonoBehaviour Functions
}
