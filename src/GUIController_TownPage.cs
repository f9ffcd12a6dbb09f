/*
 * Connects the town simulation to the town screen's UI. After OnConnect, its handlers listen to
 * SimulationComponent and GameMain events and turn each simulation result into scene objects,
 * popup menus, dialog refreshes and system messages. Results include built, upgraded, demolished
 * or rewarded units, work state changes, avatar changes, shop and item results, and area or zone
 * hand-offs. Player actions flow the other way: the Do* and OnClick_* methods open a gauge bar
 * over a target object, and when the bar finishes its callback checks state and prices and sends
 * the matching request. m_arrayHeroReadyAvatarWork records avatars with a pending action so
 * DoDeleteAvatar can refuse them. OnConnect must run before events arrive, and OnDisconnect undoes
 * every subscription and clears This.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class GUIController_TownPage : GUIControllerBase
{
	/// <summary>
	/// Set in Awake and set to null in OnDisconnect, so other code sees null between a disconnect
	/// and the next Awake.
	/// </summary>
	public static GUIController_TownPage This;

	/// <summary>
	/// Static, so one flag is shared by every instance rather than reset with each controller; it
	/// starts true and OnElpisLoadEnd sets it false.
	/// </summary>
	private static bool ms_bFirstTime = true;
	public static bool IsFirstTime { get{return ms_bFirstTime;} set{ms_bFirstTime = value;} }
	
	/// <summary>
	/// Returns null when NGUI_Main is not live; otherwise the explicit cast throws
	/// InvalidCastException if the active page controller is not the town page.
	/// </summary>
	public NGUI_PageController_Town TownPage { get { return NGUI_Main.IsLive ? (NGUI_PageController_Town)NGUI_Main.Instance.PageController : null; } }
	public Mgr_BuildMenu buildMenuMgr { get { return Mgr_BuildMenu.instance; } }
	/// <summary>
	/// Identities of avatars committed to a pending action: a training, skill or dismiss gauge bar,
	/// or a dungeon trip. Entries are compared with IsSame, not by reference, and the same avatar
	/// can be added more than once; the RemoveAll calls drop every copy.
	/// </summary>
	List<ION.Simulation.CSimulationIdentity> m_arrayHeroReadyAvatarWork = new List<ION.Simulation.CSimulationIdentity>();
	
	//////////////////////////////////////////////////////////////////////////////////////
	//   가상함수
	//////////////////////////////////////////////////////////////////////////////////////
	protected override void Awake() {
		base.Awake();
		
		This = this;
	}

	/// <summary>
	/// Runs on GameMain's load-end event, or directly from OnConnect in test mode. Saved UI values
	/// are reset first. Outside test mode it then enables quest auto-update on the land and
	/// rebuilds all popup menus, before the inventory cap and the dialogs are refreshed.
	/// </summary>
	void OnElpisLoadEnd() {
		CDebugRule.Log(LOG_TYPE.DEBUG, "============ OnElpisLoadEnd() =============");
	
		UISavedValue.ResetAll();
	
		if (!IsTest) {
			CClientLand rLand = SimulationComponent.Land;
			CDebugRule.Assert(string.Empty, rLand != null);

			rLand.IsUpdate = true;            // 퀘스트 자동 갱신 허가

			Refresh_UnitPopupMenuAll();	
		}
		
		NGUI_Main.Instance.SetInventoryMaxCount();
		
		// Set before RefreshDlg, so anything the refresh reads through IsFirstTime already sees
		// false.
		IsFirstTime = false;

		RefreshDlg();

		// 타운페이지의 렌더텍스쳐 카메라 sync
		if(NGUI_PageController_Town.This != null)
		{
			NGUI_PageController_Town.This.OnElpisLoadEnd();
		}
	}
	
	
	/// <summary>
	/// Rebuilds every unit popup menu; does nothing while the popup manager does not exist.
	/// </summary>
	public void Refresh_UnitPopupMenuAll() {
		if ( Mgr_UnitPopupMenu.instance != null ) {
			Mgr_UnitPopupMenu.instance.RemakeAll();
		}
	}
	/// <summary>
	/// Unlike Refresh_UnitPopupMenuAll, this requires Mgr_UnitPopupMenu.instance to exist.
	/// </summary>
	public void Refresh_UnitPopupMenu(CClientUnit rUnit) {
		Mgr_UnitPopupMenu.instance.RefreshPopupMenu(rUnit);
	}
	/// <summary>
	/// Resolves the unit that owns the work identity; if no unit is found, nothing is refreshed.
	/// </summary>
	public void Refresh_UnitPopupMenu(CSimulationIdentity rWorkIdentity) {
		CClientUnit unit = UIHelper.GetSimulUnitByWork(rWorkIdentity);
		if(unit!=null)
		{
			Refresh_UnitPopupMenu(unit);
		}
	}
	
	//////////////////////////////////////////////////////////////////////////////////////
	//   Virtual
	//////////////////////////////////////////////////////////////////////////////////////
	public override void OnConnect()
	{
		base.OnConnect();
		CDebugRule.Log(LOG_TYPE.DEBUG, "GUIController_TownPage::OnConnect() call!!");
		// Outside test mode every multicast event is joined with +=. OnAreaReady, OnAreaJoin and
		// OnZoneAccept are assigned with =, which replaces any handler already set, so only the
		// last connected controller receives the area and zone hand-off.
		if ( !IsTest ) {
			GameMain.This.OnElpisLoadEnd += OnElpisLoadEnd;
			SimulationComponent.OnLandExtend += OnLandExtend;
			SimulationComponent.OnUnitBuildByEdit += OnUnitBuildByEdit;
			SimulationComponent.OnUnitBuildByShop += OnUnitBuildByShop;
			SimulationComponent.OnUnitDemolish += OnUnitDemolish;
			SimulationComponent.OnUnitRecall += OnUnitRecall;
			SimulationComponent.OnUnitUpgrade += OnUnitUpgrade;
			SimulationComponent.OnUnitReward += OnUnitReward;
			SimulationComponent.OnUnitRelocate += OnUnitRelocate;
			SimulationComponent.OnUnitState += OnChangeUnitState_SnapShot;
			SimulationComponent.OnUnitState_ForUI += OnChangeUnitState_UI;
			SimulationComponent.OnUnitUpgradeStart += OnUnitUpgradeStart;
			SimulationComponent.OnUnitAccelerate += OnUnitAccelerate;
			SimulationComponent.OnWorkCost += OnWorkCost;
			SimulationComponent.OnWorkProduce += OnWorkProduce;
			SimulationComponent.OnWorkJoin += OnWorkJoin;
			SimulationComponent.OnWorkTrain += OnWorkTrain;
			SimulationComponent.OnWorkHarvest += OnWorkHarvest;
			SimulationComponent.OnWorkWithdraw += OnWorkWithdraw;
			SimulationComponent.OnWorkErase += OnWorkErase;
			SimulationComponent.OnWorkState += OnWorkState;
			SimulationComponent.OnWorkState_ForUI += OnWorkState_ForUI;
			SimulationComponent.OnAvatarSelect += OnAvatarSelect;
			SimulationComponent.OnAvatarRecruit += OnAvatarRecruit;
			SimulationComponent.OnAvatarDismiss += OnAvatarDismiss;
			SimulationComponent.OnAvatarGrow += OnAvatarGrow;
			SimulationComponent.OnAvatarBehavior += OnAvatarBehavior;
			SimulationComponent.OnAvatarChange += OnAvatarChange;
			SimulationComponent.OnShopBuy += OnShopBuy;
			SimulationComponent.OnShopSell += OnShopSell;
			SimulationComponent.OnShopCharge += OnShopCharge;
			SimulationComponent.OnItemEquip += OnItemEquip;
			SimulationComponent.OnItemStrip += OnItemStrip;
			SimulationComponent.OnAreaReady = OnAreaReady;
			SimulationComponent.OnAreaJoin = OnAreaJoin;			
			SimulationComponent.OnZoneAccept = OnZoneAccept;
			CDebugRule.Log(LOG_TYPE.DEBUG, "GUIController_TownPage::OnConnect() Delegate Regist OK!!");		
		}
		// In test mode no load-end event is hooked, so the load-end work runs here immediately.
		if ( NGUI_Main.IsTest ) {
			OnElpisLoadEnd();
		}
	}
	
	/// <summary>
	/// Mirrors OnConnect: each += there has a matching -= here, and the three assigned callbacks
	/// are set to null. Quest auto-update is switched off first, and a land that is already gone is
	/// tolerated.
	/// </summary>
	public override void OnDisconnect() {
		base.OnDisconnect();
		CDebugRule.Log(LOG_TYPE.DEBUG, "GUIController_TownPage::OnDisconnect() !!");
		if (!IsTest) {
			CClientLand rLand = SimulationComponent.Land;

			if (rLand != null)
			{
				rLand.IsUpdate = false;

			}

			GameMain.This.OnElpisLoadEnd -= OnElpisLoadEnd;
			SimulationComponent.OnLandExtend -= OnLandExtend;
			SimulationComponent.OnUnitBuildByEdit -= OnUnitBuildByEdit;
			SimulationComponent.OnUnitBuildByShop -= OnUnitBuildByShop;
			SimulationComponent.OnUnitDemolish -= OnUnitDemolish;
			SimulationComponent.OnUnitRecall -= OnUnitRecall;
			SimulationComponent.OnUnitUpgrade -= OnUnitUpgrade;
			SimulationComponent.OnUnitReward -= OnUnitReward;
			SimulationComponent.OnUnitRelocate -= OnUnitRelocate;
			SimulationComponent.OnUnitState -= OnChangeUnitState_SnapShot;
			SimulationComponent.OnUnitState_ForUI -= OnChangeUnitState_UI;
			SimulationComponent.OnUnitUpgradeStart -= OnUnitUpgradeStart;
			SimulationComponent.OnUnitAccelerate -= OnUnitAccelerate;
			SimulationComponent.OnWorkCost -= OnWorkCost;
			SimulationComponent.OnWorkProduce -= OnWorkProduce;
			SimulationComponent.OnWorkJoin -= OnWorkJoin;
			SimulationComponent.OnWorkTrain -= OnWorkTrain;
			SimulationComponent.OnWorkHarvest -= OnWorkHarvest;
			SimulationComponent.OnWorkWithdraw -= OnWorkWithdraw;
			SimulationComponent.OnWorkErase -= OnWorkErase;
			SimulationComponent.OnWorkState -= OnWorkState;
			SimulationComponent.OnWorkState_ForUI -= OnWorkState_ForUI;
			SimulationComponent.OnAvatarSelect -= OnAvatarSelect;
			SimulationComponent.OnAvatarRecruit -= OnAvatarRecruit;
			SimulationComponent.OnAvatarDismiss -= OnAvatarDismiss;
			SimulationComponent.OnAvatarGrow -= OnAvatarGrow;
			SimulationComponent.OnAvatarBehavior -= OnAvatarBehavior;
			SimulationComponent.OnAvatarChange -= OnAvatarChange;
			SimulationComponent.OnShopBuy -= OnShopBuy;
			SimulationComponent.OnShopSell -= OnShopSell;
			SimulationComponent.OnShopCharge -= OnShopCharge;
			SimulationComponent.OnItemEquip -= OnItemEquip;
			SimulationComponent.OnItemStrip -= OnItemStrip;
			SimulationComponent.OnAreaReady = null;
			SimulationComponent.OnAreaJoin = null;
			SimulationComponent.OnZoneAccept = null;
		}
		// Cleared in test mode too, even though no events were hooked there.
		This = null;
	}
	
	//////////////////////////////////////////////////////////////////////////////////////
	//   Regular Function
	//////////////////////////////////////////////////////////////////////////////////////
	public override void SetFadeOutTime()
	{
		
	}
	public override void ResetFadeOutTime()
	{	
		
	}
	/// <summary>
	/// Resets the fade timer and restarts it only when no dialog is open, so the page fades out
	/// only from the bare town view.
	/// </summary>
	public void RefreshFadeOutTime()
	{
		ResetFadeOutTime();
		
		if( CountOpenedDialog == 0 )
		{
			SetFadeOutTime();
		}
	}
	
	private void OnClick_WorldMap() 
	{
		CDebugRule.Log(LOG_TYPE.DEBUG, "OnClick_WorldMap()");
		Mgr_SystemMessage.SM(100033u);// 개발중입니다.
		RefreshFadeOutTime();
	}
	
	/// <summary>
	/// Closes every dialog, creates a placement command object for the unit index, and hands it to
	/// the build menu with the item's identity. Does nothing when no ElpisCommandController is
	/// present.
	/// </summary>
	public void OnClick_RebuildByItem(CClientItem rItem, uint UnitIndex) 
	{
		if ( ElpisCommandController.ElpisCommandControl != null )
		{
			DlgMgr.instance.CloseAllDlg();
			GameObject goCommand = ElpisCommandController.ElpisCommandControl.CreateBuyUnitObject(UnitIndex);
			CDebugRule.Assert(string.Empty, goCommand != null);
			buildMenuMgr.CreateBuildMenu_RebuildByItem(rItem.Self, goCommand);
		}
	}
	
	/// <summary>
	/// Buy-mode dialog is opened only if it is not already open, so repeated purchases reuse it;
	/// OnUnitBuildByShop closes it when the build result arrives.
	/// </summary>
	public void OnClick_BuyUnit(uint idxItem, MONEY_TYPE eMoneyType) 
	{
		if ( ElpisCommandController.ElpisCommandControl != null )
		{
			if (!DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_BuyMode))
			{
				DlgMgr.instance.OpenUnit(UI_UNIT_ID.Dlg_BuyMode);
			}
			
			uint idx = idxItem;
			GameObject goCommand = ElpisCommandController.ElpisCommandControl.CreateBuyUnitObject(idx);
			CDebugRule.Assert(string.Empty, goCommand != null);
			buildMenuMgr.CreateBuildMenu_BuyUnit(idxItem, eMoneyType, goCommand);
		}
	}
	
	
	/// <summary>
	/// Puts an upgrading gauge bar over the scene object of every unit with the given role. As each
	/// bar completes, GaugeBarDel_Upgrade sends a repair request paid in gold.
	/// </summary>
	public void OnClick_Upgrade(UNIT_ROLE_TYPE eRoleType) 
	{
		Debug.Log("OnClick_Upgrade()");
		if ( ElpisCommandController.ElpisCommandControl != null ) {
			DlgMgr.instance.OpenMainDlg();
			CDebugRule.Log(LOG_TYPE.DEBUG, "OnClick_Upgrade() : "+eRoleType);

			CUnitIterator rIterator = SimulationComponent.Land.UnitInventory.Iterator(eRoleType);
			foreach ( CClientUnit rUnit in rIterator.UnitList ) {
				GameObject goTarget = ION_ObjectManager.FindObject(rUnit.Snapshot);
				Mgr_Gaugebar.instance.CreateGaugeBar(Mgr_Gaugebar.Type.upgrading, goTarget, GaugeBarDel_Upgrade);
			}
		}
	}
	
	/// <summary>
	/// Runs the shared build handling first and returns false if that fails. On success, a farming,
	/// crop or decoration unit that the land can still build reopens the store for the same item
	/// and currency, and the buy flow stays open. Every other case falls through and closes the
	/// buy-mode dialog.
	/// </summary>
	protected bool OnUnitBuildByShop(CClientUnit rUnit, int nKey, int uGem, int uGold) {
		if ( OnUnitBuildByEdit( rUnit, nKey ) ) {
			CClientLand rClientLand = SimulationComponent.Land;
			if ( rClientLand.IsBuildUnit(rUnit.ItemIndex, true) ) {
				switch ( rUnit.RoleType ) {
				case UNIT_ROLE_TYPE.URT_FARMING:
				case UNIT_ROLE_TYPE.URT_CROP:
				case UNIT_ROLE_TYPE.URT_DECORATION:
					if ( Mgr_BuildMenu.instance != null ) {
						// Gem wins whenever any gem was spent: uGem 5 with uGold 0 gives
						// MONEY_GEM, and uGem 0 gives MONEY_GOLD whatever uGold is.
						MONEY_TYPE eType = ( uGem != 0 ) ? MONEY_TYPE.MONEY_GEM : MONEY_TYPE.MONEY_GOLD;
						Mgr_BuildMenu.instance.SetOpenStore(rUnit.ItemIndex, eType);
						return true;
					}
					// Reached only when Mgr_BuildMenu.instance is null; execution goes on to close
					// buy mode.
					break;
				}
			}
			DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_BuyMode);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Clears the build-sent flag first so a new build request can be sent. If a scene object
	/// already exists under nKey, it is linked to the new simulation unit and taken out of buy
	/// mode. Otherwise a facility is created from the unit and placed at the unit's location.
	/// </summary>
	protected bool OnUnitBuildByEdit(CClientUnit rUnit, int nKey) {
		UISavedValue.IsSended_UnitBuild = false;		
		GameObject goObject = ION_ObjectManager.FindObject(nKey);
		if(goObject!=null)
		{
			GameFacility rFacility = goObject.GetComponent<GameFacility>();
			// Keyed object without a GameFacility logs an error and returns false, so
			// OnUnitBuildByShop skips all of its work.
			if (rFacility == null) { return CDebugRule.ErrorReturn<bool>("OnUnitBuild() facility NotExist ", false); }
			rFacility.LinkSimulObject(rUnit);
			rFacility.IsBuyMode = false;
		}
		else
		{
			Vector3 rPostion = CUnityRule.ConvertVector(rUnit.Location);
			GameObject goInstance = GameMain.ObjectFactory.CreateFacility(rUnit);
			GameFacility rFacility = goInstance.GetComponent<GameFacility>();
	
			// Tiles are marked as used only when placement succeeds; link info is refreshed either
			// way.
			if (GameMain.TileMap.SetPlacement(rPostion, ref rFacility, ref rFacility.PlaceTileList, true))
			{
				GameMain.TileMap.AddUseTile(ref rFacility.PlaceTileList, rFacility.Walkable);
			}
	
			rFacility.RefreshLinkInfo();
		}

		// Both paths then refresh the popup menu and dialogs, play a build sound for facility or
		// farm sort types (no sound for others), and show a message naming the item.
		Refresh_UnitPopupMenu(rUnit);
		RefreshDlg();
		switch ( rUnit.SortType ) {
		case UNIT_SORT_TYPE.UST_FACILITY:
			ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/FX/Unit/Build_Structure");
			break;
		case UNIT_SORT_TYPE.UST_FARM:
			ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/FX/Unit/Build_Farm");
			break;
		}
		Mgr_SystemMessage.SM(100041u, UITableHelper.instance.GetItemName(rUnit.ItemIndex));
		return true;
	}
	
	/// <summary>
	/// Unknown identity returns false through ErrorReturn. The demolish message appears only when
	/// the item has a text row. The gold hit mark appears only for a positive uGold and only while
	/// the unit's scene object still exists.
	/// </summary>
	protected bool OnUnitDemolish(CSimulationIdentity rUnitIdentity, int uGold)
	{
		CClientLand rLand = SimulationComponent.Land;
		CClientUnit rCache = null;
		if(!rLand.UnitInventory.LookupContent<CClientUnit>(rUnitIdentity, ref rCache))
			return CDebugRule.ErrorReturn<bool>(false);

		CItemText csText = null;
		if(UITableHelper.instance.ItemTextTable.LookupData(rCache.ItemIndex, ref csText))
		{
			string message = UITableHelper.instance.GetMessageText(131);
			message = UIHelper.STR(message, new object[]{csText.Name});
			Mgr_SystemMessage.SM(message);
		}
		
		if(uGold > 0)
		{
			GameObject goTarget = ION_ObjectManager.FindObject(rCache.Snapshot);
			if ( goTarget != null ) {
				Mgr_HitMark.instance.OnGold(goTarget, uGold, true);
			}
		}
		return true;
	}
	
	/// <summary>
	/// Follows OnUnitDemolish's lookup and message pattern with a different message text and no
	/// gold display.
	/// </summary>
	protected bool OnUnitRecall(CSimulationIdentity rUnitIdentity) {
		CClientLand rLand = SimulationComponent.Land;
		CClientUnit rCache = null;
		
		if(!rLand.UnitInventory.LookupContent<CClientUnit>(rUnitIdentity, ref rCache))
			return CDebugRule.ErrorReturn(false);

		CItemText csText = null;
		if(UITableHelper.instance.ItemTextTable.LookupData(rCache.ItemIndex, ref csText)) {
			string message = UITableHelper.instance.GetMessageText(132);
			message = UIHelper.STR(message, new object[]{csText.Name});
			Mgr_SystemMessage.SM(message);
		}		
		return true;
	}
	
	/// <summary>
	/// Upgrades the facility visuals only when the unit has a scene object; house units also
	/// trigger a recompute of the inventory cap.
	/// </summary>
	protected bool OnUnitUpgrade(CClientUnit rUnit) {
		GameObject goSnap = null;
		if ( CSnapshotRule.LookUpGameObject(rUnit, ref goSnap) ) {
			GameFacility rFacility = goSnap.GetComponent<GameFacility>();
			rFacility.UpGradeFacility();
		}
		
		if(rUnit.RoleType == UNIT_ROLE_TYPE.URT_HOUSE)
		{
			NGUI_Main.Instance.SetInventoryMaxCount();
		}
		RefreshDlg();
		return true;
	}
	
	/// <summary>
	/// Main menu is refreshed before the scene-object check, so totals update even when false is
	/// returned. Each positive amount gets its own hit mark, and a gem reward also sends two
	/// analytics events, one for the source and one for the count.
	/// </summary>
	protected bool OnUnitReward(CClientUnit rUnit, int uXp, int uGem, int uGold) {
		CDebugRule.Log(LOG_TYPE.DEBUG, "OnUnitReward()");
		
		RefreshMainMenu();
		
		GameObject goTarget = ION_ObjectManager.FindObject(rUnit.Snapshot);
		if ( goTarget == null ) { return false; }
		if ( uXp > 0 ) {
			Mgr_HitMark.instance.OnExp(goTarget, uXp, true);
		}
		if ( uGem > 0 ) {
			Mgr_HitMark.instance.OnGem(goTarget, uGem, true);
			
			GameMain.This.SendFlurry(C2SFlurryScript.Event_ID.Game_Get_Gem_New.ToString(), C2SFlurryScript.ParamName.Position.ToString(), C2SFlurryScript.ParamValue.Reward_Unit.ToString());
			GameMain.This.SendFlurry(C2SFlurryScript.Event_ID.Game_Get_Gem_New.ToString(), C2SFlurryScript.ParamName.Count.ToString(), uGem.ToString());
		}
		if ( uGold > 0 ) {
			Mgr_HitMark.instance.OnGold(goTarget, uGold, true);
		}
		
		// Frees the unit for a new work request; this step is skipped on the early false return
		// above.
		CSendedWorkListMgr.RemoveSendDoWork(rUnit);
		return true;
	}
	
	protected bool OnUnitRelocate() {
		return true;
	}
	
	protected bool OnUnitAccelerate(CSimulationIdentity idUnit) {
		RefreshDlg();
		return true;
	}
	
	// 스냅샷에 Unit의 UI 상태를 변경 
	protected bool OnChangeUnitState_SnapShot(CClientUnit rUnit) {
		// Requires the unit to have a scene object with a GameFacility, which switches its build
		// visuals from the unit's figure, standard and state types.
		GameObject goObject = ION_ObjectManager.FindObject(rUnit.Snapshot);
		CDebugRule.Assert(string.Empty, goObject!=null);
		GameFacility rFacility = goObject.GetComponent<GameFacility>();
		rFacility.ChangeUnitBuildState(rUnit.FigureIndex, rUnit.StandardType, rUnit.StateType);
		
		return true;
	}
	
	/// <summary>
	/// Same lookup as the snapshot state handler, but it starts the facility's upgrade visuals.
	/// </summary>
	protected bool OnUnitUpgradeStart(CClientUnit rUnit) {
		GameObject goObject = ION_ObjectManager.FindObject(rUnit.Snapshot);
		CDebugRule.Assert(string.Empty, goObject!=null);
		GameFacility rFacility = goObject.GetComponent<GameFacility>();
		rFacility.UpGradeStart();
		
		return true;
	}
	
	/// <summary>
	/// UI counterpart of OnChangeUnitState_SnapShot; OnUnitState_ForUI is a separate event, and
	/// this handler only rebuilds the unit's popup menu.
	/// </summary>
	protected bool OnChangeUnitState_UI(CClientUnit rUnit) {
		CDebugRule.Log(LOG_TYPE.DEBUG, "OnChangeUnitState_UI() : rUnit : "+rUnit.ItemIndex);
		Refresh_UnitPopupMenu(rUnit);
	
		return true;
	}
	
	protected bool OnWorkCost(CSimulationIdentity rUnitIdentity) {
		CDebugRule.Log(LOG_TYPE.DEBUG, "OnWorkCost()");
		RefreshDlg();
		return true;
	}
	
	/// <summary>
	/// Resolves the unit from the work, frees it in the sent-work list so its next work can be
	/// requested, and refreshes the main menu.
	/// </summary>
	protected bool OnWorkProduce(CSimulationIdentity rWorkIdentity) {
		CDebugRule.Assert(string.Empty, rWorkIdentity != null);
		CDebugRule.Log(LOG_TYPE.DEBUG, "OnWorkProduce()");
		CClientUnit rUnit = UIHelper.GetSimulUnitByWork(rWorkIdentity);
		CSendedWorkListMgr.RemoveSendDoWork(rUnit);
		RefreshMainMenu();
		return true;
	}
	
	protected bool OnWorkJoin() {
		RefreshDlg();
	
		return true;
	}
	

	/// <summary>
	/// If the avatar has no scene object, a mission reward request for the avatar upgrade is sent
	/// and false is returned. Otherwise the actor is unhidden, its movement is paused with -1f, and
	/// a TrainControl moves it to the upgrade node for its seat.
	/// </summary>
	private bool OnAvatarChange(CClientAvatar rAvatar)
	{
		GameObject goObject = null;
		if ( !CSnapshotRule.LookUpGameObject(rAvatar, ref goObject) ) {
			UIHelper.RequestMissionReward_AvatarUpgrade(rAvatar.Self);
			return false;
		}
	
		GameActor rActor = goObject.GetComponent<GameActor>();
		if(rActor != null)
		{
			rActor.HideMode = false;
		}
		
		TileMapMoveAgent rMoveAgent = goObject.GetComponent<TileMapMoveAgent>();
		rMoveAgent.DoMovePause(-1f);
		
		// Seat numbers are 1-based: seat 1 uses ms_UpgradeNodes[0]. Seat 0 gives -1 and, like a
		// seat past the end of the list, starts no upgrade movement.
		int nSeat = rAvatar.UpgradeProxy.Seat-1;
		if(nSeat >= 0 && nSeat < GameMain.ms_UpgradeNodes.Count)
		{
			GameObject goTarget = GameMain.ms_UpgradeNodes[nSeat];
			TrainControl rConControl = CSnapshotRule.CheckAddControl<TrainControl>(goObject);
			rConControl.StartUpgrading(goTarget, goTarget.transform);
		}
		
		return true;
	}
    
	/// <summary>
	/// Handles a work that now has an avatar. The avatar leaves the pending list and the unit
	/// leaves the sent-work list. Then the work's sort decides where a TrainControl moves the
	/// avatar's scene object.
	/// </summary>
	protected bool OnWorkTrain(CSimulationIdentity rWorkIdentity) {
		CDebugRule.Assert(string.Empty, rWorkIdentity != null);
		CDebugRule.Log(LOG_TYPE.DEBUG, "OnWorkTrain()");
		CClientLand rClientLand = SimulationComponent.Land;
		CClientWork rClientWork = null;
		if (!rClientLand.WorkInventory.LookupContent<CClientWork>(rWorkIdentity, ref rClientWork) ) {
			CDebugRule.Error("OnWorkTrain() WorkIdentity : " + rWorkIdentity);
		}
		
		if ( rClientWork.AvatarIdentity != null && !rClientWork.AvatarIdentity.IsEmpty() ) {
		
			CDebugRule.Log(LOG_TYPE.DEBUG, "OnWorkTrain() : "+rClientWork.AvatarIdentity.Identity);
			
			// Removes every entry for this avatar, undoing the AddHeroReadyAvatarWork call made in
			// DoAvatarWork.
			m_arrayHeroReadyAvatarWork.RemoveAll( value => {return value.IsSame(rClientWork.AvatarIdentity);});
			
			CClientUnit rClientUnit = null;
			if (!SimulationComponent.Land.UnitInventory.LookupContent<CClientUnit>(rClientWork.UnitIdentity, ref rClientUnit) ) 
			{
				// 타운맵이 변환된 상황.	
				return true;
			}
			CSendedWorkListMgr.RemoveSendDoWork(rClientUnit);
			
			// Training unhides the actor and sends melee avatars to the facility node
			// "characterpoint" and all others to "characterpoint2". Skill and recovery works send
			// the avatar to the facility's own transform with the extra true argument and leave
			// HideMode alone.
			if ( rClientWork.SortType == WORK_SORT_TYPE.WST_TRAINING )
			{
				GameObject goWork = null;
				if ( CSnapshotRule.LookUpGameObject(rClientUnit, ref goWork) ) {
					GameFacility rFacility = goWork.GetComponent<GameFacility>();
	
					CClientAvatar rClientHero = null;
					if ( SimulationComponent.Land.AvatarInventory.LookupContent<CClientAvatar>(rClientWork.AvatarIdentity, ref rClientHero)) {
	
						GameObject goAvatar = null;
						if ( CSnapshotRule.LookUpGameObject(rClientHero, ref goAvatar) ) {

							GameActor rActor = goAvatar.GetComponent<GameActor>();
							if(rActor != null)
							{
								rActor.HideMode = false;
							}
							
							TileMapMoveAgent rMoveAgent = goAvatar.GetComponent<TileMapMoveAgent>();
							rMoveAgent.DoMovePause(-1f);
							
							// Offense type decides the node: OFFENSE_MELEE goes to
							// "characterpoint", and any other offense type goes to
							// "characterpoint2".
							if( goAvatar.GetComponent<GameActor>().SimulActor.OffenseType == OFFENSE_TYPE.OFFENSE_MELEE ) {
								TrainControl rConControl = CSnapshotRule.CheckAddControl<TrainControl>(goAvatar);
								rConControl.StartTrain(goWork, rFacility.FindNode("characterpoint"));
							}
							else
							{
								TrainControl rConControl = CSnapshotRule.CheckAddControl<TrainControl>(goAvatar);
								rConControl.StartTrain(goWork, rFacility.FindNode("characterpoint2"));
							}
						}
					}
				}
			} else if ( rClientWork.SortType == WORK_SORT_TYPE.WST_SKILL ) {
				GameObject goWork = null;
				if ( CSnapshotRule.LookUpGameObject(rClientUnit, ref goWork) ) {
					GameFacility rFacility = goWork.GetComponent<GameFacility>();
	
					CClientAvatar rClientHero = null;
					if ( SimulationComponent.Land.AvatarInventory.LookupContent<CClientAvatar>(rClientWork.AvatarIdentity, ref rClientHero)) {
	
						GameObject goAvatar = null;
						if ( CSnapshotRule.LookUpGameObject(rClientHero, ref goAvatar) ) {

							TileMapMoveAgent rMoveAgent = goAvatar.GetComponent<TileMapMoveAgent>();
							rMoveAgent.DoMovePause(-1f);
							
							TrainControl rConControl = CSnapshotRule.CheckAddControl<TrainControl>(goAvatar);
							rConControl.StartTrain(goWork, rFacility.transform, true);
						}
					}
				}
			} else if ( rClientWork.SortType == WORK_SORT_TYPE.WST_RECOVERY ) {
				GameObject goWork = null;
				if ( CSnapshotRule.LookUpGameObject(rClientUnit, ref goWork) ) {
					GameFacility rFacility = goWork.GetComponent<GameFacility>();
	
					CClientAvatar rClientHero = null;
					if ( SimulationComponent.Land.AvatarInventory.LookupContent<CClientAvatar>(rClientWork.AvatarIdentity, ref rClientHero)) {
	
						GameObject goAvatar = null;
						if ( CSnapshotRule.LookUpGameObject(rClientHero, ref goAvatar) ) {

							TileMapMoveAgent rMoveAgent = goAvatar.GetComponent<TileMapMoveAgent>();
							rMoveAgent.DoMovePause(-1f);							
							
							TrainControl rConControl = CSnapshotRule.CheckAddControl<TrainControl>(goAvatar);
							rConControl.StartTrain(goWork, rFacility.transform, true);
						}
					}
				}
			}
		}

		return true;
	}   
	
	/// <summary>
	/// Refreshes the main menu, then reads the reward row for the work's WorkIndex. A missing
	/// reward table or row returns false before any hit mark or list cleanup. A non-null ItemBundle
	/// in the row produces an unlock message.
	/// </summary>
	protected bool OnWorkHarvest(CSimulationIdentity rWorkIdentity, int uXp, int uGold, int uGem) {
		CDebugRule.Assert(string.Empty, rWorkIdentity != null);
		RefreshMainMenu();
	
		CClientLand rClientLand = SimulationComponent.Land;
		CClientWork rClientWork = null;
		if ( !rClientLand.WorkInventory.LookupContent<CClientWork>(rWorkIdentity, ref rClientWork) ) {
			CDebugRule.Error("OnWorkHarvest() WorkIdentity : "+rWorkIdentity);
		}
		CWorkRewardTable rWorkRewardTable = null;
		if ( !ShareComponent.LookupTable<CWorkRewardTable>(TABLE_TYPE.WORK_REWARD, ref rWorkRewardTable) ) {
			return CDebugRule.ErrorReturn<bool>(false);
		}
		CWorkReward rWorkReward =null;
		if( !rWorkRewardTable.LookupData(rClientWork.WorkIndex, ref rWorkReward) ) {
			return CDebugRule.ErrorReturn<bool>(false);
		}
		
		//unlock item message
		if(rWorkReward.ItemBundle != null)
		{
			string itemName= UITableHelper.instance.GetItemName(rWorkReward.ItemBundle);
			string sField= UITableHelper.instance.GetMessageText(100027);
			sField = UIHelper.STR(sField, new object[]{itemName});//unlock :{0}
			Mgr_SystemMessage.SM(sField);
		}
	
		CClientUnit rClientUnit = null;
		if ( !rClientLand.UnitInventory.LookupContent<CClientUnit>(rClientWork.UnitIdentity, ref rClientUnit) ) {
			CDebugRule.Error("OnWorkHarvest() UnitIdentity: "+rClientWork.UnitIdentity);
		}
		// Hit marks and gem analytics follow the same rules as OnUnitReward, and are skipped if
		// the unit has no scene object; the sent-work entry is removed either way.
		GameObject goTarget = ION_ObjectManager.FindObject(rClientUnit.Snapshot);
		if ( goTarget != null ) {
			if ( uXp > 0 ) {
				Mgr_HitMark.instance.OnExp(goTarget, uXp, true);
			}
			if ( uGold > 0 ) {
				Mgr_HitMark.instance.OnGold(goTarget, uGold, true);
			}
			if ( uGem > 0 ) {
				Mgr_HitMark.instance.OnGem(goTarget, uGem, true);
				
				GameMain.This.SendFlurry(C2SFlurryScript.Event_ID.Game_Get_Gem_New.ToString(), C2SFlurryScript.ParamName.Position.ToString(), C2SFlurryScript.ParamValue.Reward_Work.ToString());
				GameMain.This.SendFlurry(C2SFlurryScript.Event_ID.Game_Get_Gem_New.ToString(), C2SFlurryScript.ParamName.Count.ToString(), uGem.ToString());
			}
		}
		CSendedWorkListMgr.RemoveSendDoWork(rClientUnit);
		return true;
	}
	
	/// <summary>
	/// Acts only on works that had an avatar. It opens a hero talk with the work text's actor line,
	/// then clears the unit's sent flag so harvesting can be retried. A missing avatar or work text
	/// returns false before the talk opens and before the flag is reset.
	/// </summary>
	protected bool OnWorkWithdraw(CSimulationIdentity rWorkIdentity) {
		CDebugRule.Assert(string.Empty, rWorkIdentity != null);
		CDebugRule.Log(LOG_TYPE.DEBUG, "OnWorkWithdraw()");
				// HeroTalk 개체 생성
		CClientLand rClientLand = SimulationComponent.Land;
		CClientWork rClientWork = null;
		if ( !rClientLand.WorkInventory.LookupContent<CClientWork>(rWorkIdentity, ref rClientWork) ) {
			CDebugRule.Error("OnWorkWithdraw() WorkIdentity : "+rWorkIdentity);
		}
		
		if(rClientWork.AvatarIdentity.Object!=0 && !rClientWork.AvatarIdentity.IsEmpty())
		{
			CClientAvatar rClientHero = null;
			if (!rClientLand.AvatarInventory.LookupContent<CClientAvatar>(rClientWork.AvatarIdentity, ref rClientHero)) {
				CDebugRule.Error();
				return false;
			}
			CWorkText rWorkText = null;
			if (!UITableHelper.instance.WorkTextTable.LookupData(rClientWork.WorkIndex, ref rWorkText)) {
				CDebugRule.Error();
				return false;
			}
			UIOpenHelper.OpenHeroTalk(new View_HeroTalk.AvatarConfig {
				rActor = rClientHero, eType = View_HeroTalk.Type.WorkWithdraw, message = rWorkText.ActorTalk
			});
			
			// 수확 다시 시도 할 수 있게 플래그 재설정
			CClientUnit rClientUnit = null;
			if (rClientLand.UnitInventory.LookupContent<CClientUnit>(rClientWork.UnitIdentity, ref rClientUnit) )  {
				CSendedWorkListMgr.RemoveSendDoWork(rClientUnit);
			}			
		}
		return true;
	}
	
	protected bool OnWorkErase(CSimulationIdentity rWorkIdentity) {
		CDebugRule.Assert(string.Empty, rWorkIdentity != null);
		CDebugRule.Log(LOG_TYPE.DEBUG, "OnWorkErase()");
		return true;
	}
	
	/// <summary>
	/// Unlike most handlers, failures here throw CSimulationException instead of returning false.
	/// Code 1 means the unit has no scene object, and code 2 means the facility rejected the
	/// figure, work and state change.
	/// </summary>
	protected bool OnWorkState(CClientUnit rUnit, CClientWork rWork) {
		CDebugRule.Log(LOG_TYPE.DEBUG, "OnWorkState() workState : "+rWork.StateType.ToString());
		GameObject goTarget = ION_ObjectManager.FindObject(rUnit.Snapshot);
		if ( goTarget == null ) {
			CDebugRule.Error("GUIController_TownPage::OnWorkState() Snapshot : "+rUnit.Snapshot);
			throw new CSimulationException("GUIController_TownPage::OnWorkState",1);
		}
		if ( !goTarget.GetComponent<GameFacility>().ChangeWorkState(rUnit.FigureIndex, rWork.WorkIndex, rWork.StateType) ) {
			CDebugRule.Error("GUIController_TownPage::OnWorkState() FigureIndex : "+rUnit.FigureIndex);
			throw new CSimulationException("GUIController_TownPage::OnWorkState",2);
		}
		return true;
	}
	
	/// <summary>
	/// UI half of the work state change; it only rebuilds the unit's popup menu, and the scene half
	/// is OnWorkState.
	/// </summary>
	protected bool OnWorkState_ForUI(CClientUnit rUnit, CClientWork rWork) {
		CDebugRule.Log(LOG_TYPE.DEBUG, "OnWorkState_ForUI() workState : "+rWork.StateType.ToString());
		Refresh_UnitPopupMenu(rUnit);
		
		return true;
	}
	
	
	protected bool OnAvatarSelect() {
		RefreshDlg();
		return true;
	}
	
	/// <summary>
	/// Clears the recruit-sent flag that GaugeBarDel_Recruit set and shows the recruit effect. Only
	/// then does it check that the avatar exists, so a missing avatar returns false after the
	/// effect has opened.
	/// </summary>
	protected bool OnAvatarRecruit(CSimulationIdentity rAvatarIdentity) {
		UISavedValue.IsSended_Recruit = false;
		DlgMgr.instance.OpenMainDlg();
		UIOpenHelper.OpenHeroEffect_Recruit(rAvatarIdentity);
		
		CClientLand rClientLand = SimulationComponent.Land;
		CClientAvatar rCache = null;
		if ( !rClientLand.AvatarInventory.LookupContent<CClientAvatar>(rAvatarIdentity, ref rCache) ) {
			CDebugRule.Error();
			return false;
		}
		
		return true;
	}
	
	protected bool OnAvatarGrow(CClientAvatar rHero, bool bResult) {
		UIOpenHelper.OpenHeroEffect_Levelup(rHero.Self);
		return true;
	}
	
	/// <summary>
	/// Behavior type decides the avatar's scene presence. A wandering avatar is spawned if it has
	/// no scene object, or reset and unhidden if it has one. Standby, learning and hunting avatars
	/// have their scene object removed from the page and destroyed. Changing avatars only refresh
	/// their popup menu, and training or any other behavior does nothing.
	/// </summary>
	protected bool OnAvatarBehavior(CClientAvatar rAvatar)
	{
		if(rAvatar.BehaviorType == BEHAVIOR_TYPE.BEHAVIOR_WANDER)
		{
			GameObject goObj = null;
			if (!CSnapshotRule.LookUpGameObject(rAvatar, ref goObj)) 
			{
				GameMain.TileMap.SpawnAvatar(rAvatar);
			}
			else
			{			
				TrainControl rConControl = CSnapshotRule.CheckAddControl<TrainControl>(goObj);
				// Clears any train or upgrade movement before wandering resumes; random movement
				// restarts only when the move agent's ShowCharactorMode is on.
				rConControl.SetState(TrainControl.STATE.STATE_UNKOWN);
				
				goObj.GetComponent<GameActor>().SetSnapShotShow(true);
				TileMapMoveAgent rMoveAgent = goObj.GetComponent<TileMapMoveAgent>();
				
				if(rMoveAgent.ShowCharactorMode)
				{
					GameMain.TileMap.RandomMoveStartAvatar(rAvatar, goObj);
				}
			}
		}
		else if(rAvatar.BehaviorType == BEHAVIOR_TYPE.BEHAVIOR_STANDBY || 
			rAvatar.BehaviorType == BEHAVIOR_TYPE.BEHAVIOR_LEARNING ||
			rAvatar.BehaviorType == BEHAVIOR_TYPE.BEHAVIOR_HUNTING)
		{
			GameObject goObj = null;
			if (CSnapshotRule.LookUpGameObject(rAvatar, ref goObj)) 
			{
				// Page controller is told first, while the GameActor is still taken from the
				// object about to be destroyed.
				NGUI_Main.Instance.PageController.OnRemoveAvatar(goObj.GetComponent<GameActor>());

				UnityEngine.Object.Destroy(goObj);
			}
		}
		else if(rAvatar.BehaviorType == BEHAVIOR_TYPE.BEHAVIOR_CHANGING)
		{
			// 캐릭터 변하는 중
			Mgr_UnitPopupMenu.instance.RefreshPopupMenu(rAvatar);
		}
		else if(rAvatar.BehaviorType == BEHAVIOR_TYPE.BEHAVIOR_TRAINING)
		{
			// 트레이닝 중
		}
		return true;
	}
	
	protected bool OnLandPurchase(uint idxItem) {
		return true;
	}

	/// <summary>
	/// Clears the expand cursor's block by passing -100 and null, opens the new block for
	/// placement, then resets IsSending so another extension can be requested.
	/// </summary>
	protected bool OnLandExtend(uint idxBlock) {
		ElpisBaseLoad.ExpandCusor.SetExpandBlock(-100, null);
		GameMain.TileMap.AddPlaceableBlock(idxBlock);
		ElpisBaseLoad.ExpandCusor.IsSending = false;
		
		RefreshMainMenu();
		return true;
	}
	
	/// <summary>
	/// Shows a message box and drops the avatar from the pending list filled by DoDeleteAvatar. It
	/// then removes the avatar's popup menu if a scene object still exists, and clears
	/// HeroFaceView's selection when it pointed at this avatar.
	/// </summary>
	protected bool OnAvatarDismiss(CSimulationIdentity rAvatarIdentity) 
	{
		MessageBoxMgr.MB_OK(410090003u);
		
		CDebugRule.Log(LOG_TYPE.DEBUG, "OnAvatarDismiss() : "+rAvatarIdentity.Identity);

		RemoveHeroReadyAvatarWork(rAvatarIdentity);
		
		CClientAvatar rClientAvatar = null;
		CClientLand rClientLand = SimulationComponent.Land;
		if ( rClientLand.AvatarInventory.LookupContent<CClientAvatar>(rAvatarIdentity, ref rClientAvatar) ) {
			GameObject goTarget = ION_ObjectManager.FindObject(rClientAvatar.Snapshot);
			if ( goTarget != null ) {
				Mgr_UnitPopupMenu.instance.Remove(goTarget);
			}
		}
		DlgMgr.instance.OpenMainDlg();
		if(HeroFaceView.IsSelected && HeroFaceView.HeroID.IsSame(rAvatarIdentity))
			HeroFaceView.HeroID = null;
		
		return true;
	}
	
	/// <summary>
	/// Unseal request goes out for a gacha item only while IsSended_ItemUnseal is false, and the
	/// flag is set only if sending succeeds. Any other item, and a gacha bought while an unseal is
	/// pending, shows the bought message and refreshes dialogs.
	/// </summary>
	protected bool OnShopBuy(CClientItem rItem) {
		DlgMgr.instance.RefreshMainDlg();
		if(rItem.SortType == ITEM_SORT_TYPE.IST_GACHA && UISavedValue.IsSended_ItemUnseal == false)
		{
			if(CClientSimulationComponent.Instance.SendItemUnseal(rItem.Self))
				UISavedValue.IsSended_ItemUnseal = true;
		}
		else
		{
			string rName = UITableHelper.instance.GetItemName(rItem);
			Mgr_SystemMessage.SM(100030u, rName);
			DlgMgr.instance.Refresh();
		}

		return true;
	}
	
	protected bool OnShopSell(uint idxItem, int nNumber)
	{
		// Temporary bundle built from the index and count only to look up the item name for the
		// sold message.
		CItemBundle rItem = new CItemBundle(idxItem, nNumber);
		
		string rName = UITableHelper.instance.GetItemName(rItem);
		
		string message = UITableHelper.instance.GetMessageText(100029);
		message = UIHelper.STR(message, new object[]{rName});//Sold
		Mgr_SystemMessage.SM(message);
		
		DlgMgr.instance.RefreshInventory();
		return true;
	}
	 
	protected bool OnShopCharge(int nEp)
	{
		Mgr_SystemMessage.SM(UIHelper.STR(400010008u, nEp));
		NGUI_Main.Instance.PageController.Refresh();
		return true;
	}
	
	/// <summary>
	/// Accessories skip the refresh and equip message. Armor, costume and helmet trigger the
	/// costume effect when the new hero view is open.
	/// </summary>
	protected bool OnItemEquip(CClientAvatar rAvatar, CClientItem rItem)
	{
		if(rItem.SlotType != EQUIP_TYPE.EQUIP_ACCESSARY )
		{
			DlgMgr.instance.Refresh();
			
			string itemName = UITableHelper.instance.GetItemName(rItem);
			string message = UIHelper.STR(400050501u, new object[]{itemName});
			Mgr_SystemMessage.SM(message);		
		}

		View_PrefabBase view = null;
		if (DlgMgr.instance.Lookup_PrefabbaseView(UI_UNIT_ID.Dlg_NewHeroUI, ref view))
		{
			View_NewHeroUI hero = view as View_NewHeroUI;
			if(rItem.SlotType == EQUIP_TYPE.EQUIP_ARMOR || rItem.SlotType == EQUIP_TYPE.EQUIP_COSTUME || rItem.SlotType == EQUIP_TYPE.EQUIP_HELMET)
			{
				hero.CreateCostumEffect();
			}
		}
		// 옷 두벌 문구
		if (rItem.SlotType == EQUIP_TYPE.EQUIP_ARMOR || rItem.SlotType == EQUIP_TYPE.EQUIP_ACCESSARY || rItem.SlotType == EQUIP_TYPE.EQUIP_COSTUME || rItem.SlotType == EQUIP_TYPE.EQUIP_HELMET)
		{
			// Only the costume slot is checked: any item in it fires these messages, even when the
			// item just equipped is the costume itself. Armor or helmet shows one message, and
			// costume or accessory shows the other.
			CClientSlotIterator rClientSlotIterator = rAvatar.SlotInventory.Iterator(EQUIP_TYPE.EQUIP_COSTUME);
			if (rClientSlotIterator.SlotList.Count > 0)
			{
				if (rItem.SlotType == EQUIP_TYPE.EQUIP_ARMOR || rItem.SlotType == EQUIP_TYPE.EQUIP_HELMET)
				{
					// 갑옷 addedNessage 출력
					Mgr_SystemMessage.SM(410200003u);
				}
				else
				{
					// 악세서리 addedNessage 출력
					Mgr_SystemMessage.SM(410200004u);
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Works like OnItemEquip but without the accessory exception or the costume-slot messages;
	/// every strip refreshes and shows a message.
	/// </summary>
	protected bool OnItemStrip(CClientAvatar rAvatar, CClientItem rItem)
	{
		DlgMgr.instance.Refresh();

		string itemName = UITableHelper.instance.GetItemName(rItem);
		string message = UIHelper.STR(400050502u, new object[]{itemName});
		Mgr_SystemMessage.SM(message);
				
		View_PrefabBase view = null;
		if (DlgMgr.instance.Lookup_PrefabbaseView(UI_UNIT_ID.Dlg_NewHeroUI, ref view))
		{
			View_NewHeroUI hero = view as View_NewHeroUI;
			if(rItem.SlotType == EQUIP_TYPE.EQUIP_ARMOR || rItem.SlotType == EQUIP_TYPE.EQUIP_COSTUME || rItem.SlotType == EQUIP_TYPE.EQUIP_HELMET)
			{
				hero.CreateCostumEffect();
			}
		}
		
		return true;
	}

	/// <summary>
	/// Leaves the lobby with the zone's address, port, area and channel, then connects to the zone;
	/// JoinZone follows later in OnZoneAccept. A failed lobby disconnect returns false. A failed
	/// zone connect shows an error box and hides the loading image but still returns true.
	/// </summary>
	protected bool OnAreaReady(CSimulationIdentity rAvatarIdentity, UInt32 idxArea, UInt32 idxChannel, int nAddress, UInt16 idxPort, bool bSecret) {
		if ( !TaskComponent.DisconnectLobby(nAddress, idxPort, rAvatarIdentity, idxArea, idxChannel, bSecret) ) {
			return CDebugRule.ErrorReturn<bool>(false);
		}
		if ( !TaskComponent.ConnectZone() ) // 서버IP PORT 및 지역번호, 지역내 채널번호 교신
		{
			MessageBoxMgr.MB_Error(31);
			NGUI_Main.Instance.ShowLoadingImage(false);
			return true;
		}
		return true;
	}
	/// <summary>
	/// Same hand-off as OnAreaReady, but keyed by an area identity instead of area and channel
	/// indexes.
	/// </summary>
	protected bool OnAreaJoin(CSimulationIdentity rAvatarIdentity, CSimulationIdentity rAreaIdentity, int nAddress, UInt16 idxPort) {
		if ( !TaskComponent.DisconnectLobby(nAddress, idxPort, rAvatarIdentity, rAreaIdentity) ) {
			return CDebugRule.ErrorReturn<bool>(false);
		}
		if ( !TaskComponent.ConnectZone() ) {
			MessageBoxMgr.MB_Error(31);
			NGUI_Main.Instance.ShowLoadingImage(false);
			return true;
		}
		return true;
	}
	protected bool OnZoneAccept() {
		if ( !TaskComponent.JoinZone() ) {
			return CDebugRule.ErrorReturn<bool>(false);
		}
		return true;
	}
	
	/// <summary>
	/// Enters place-edit mode together with the redesign dialog; OnClick_RedesignOk leaves it
	/// again.
	/// </summary>
	public void OpenRedesignDlg()
	{
		OpenDlg(DialogBase.ENUM_DIALOG_ID.DLG_REDESIGN_DLG);
		if (!IsTest) {
			GameMain.This.PlaceEditMode = true;
		}
	}
	
	public void OnClick_RedesignOk() {
		//해머 마우스를 제거.
		buildMenuMgr.CloseBuildMenu();
		// Place-edit mode is left before the main dialog reopens; in test mode the flag is not
		// touched.
		if (!IsTest) {
			GameMain.This.PlaceEditMode = false;
		}
		DlgMgr.instance.OpenMainDlg();
	}

	/// <summary>
	/// In test mode nothing opens. Otherwise it sets ExtendMode and passes the item and currency to
	/// the extent dialog; OnLandExtend later clears the cursor's sending flag.
	/// </summary>
	public void StartExtendMode(uint idxItem, ION.Rule.MONEY_TYPE eMoneyType)
	{
		CDebugRule.Log(LOG_TYPE.DEBUG, "StartExtendMode()");
		if ( IsTest ) {
			return;
		}
		GameMain.This.ExtendMode = true;
		
		Dlg_Extent.Config rConfig = new Dlg_Extent.Config();
		rConfig.idxItem		= idxItem;
		rConfig.eMoneyType	= eMoneyType;
		DlgMgr.instance.OpenUnit(UI_UNIT_ID.Dlg_Extent, rConfig);
	}
	
	/// <summary>
	/// Opens a recruiting gauge bar over targetObject that carries the avatar kind index;
	/// GaugeBarDel_Recruit receives it as userData when the bar finishes.
	/// </summary>
	public void DoRecruit(uint idxKind, GameObject targetObject) {
		DlgMgr.instance.OpenMainDlg();
		
		CDebugRule.Log(LOG_TYPE.DEBUG, "DoRecruit() : "+idxKind);
		if ( !Mgr_Gaugebar.instance.IsExistGaugebar(gameObject) ) {
			Unit_Gaugebar rBar = Mgr_Gaugebar.instance.CreateGaugeBar(Mgr_Gaugebar.Type.recruiting, targetObject, GaugeBarDel_Recruit);
			// Stored as a boxed uint, which GaugeBarDel_Recruit unboxes with (uint).
			rBar.UserData = idxKind;
		}
	}
	
	/// <summary>
	/// Checks before sending: the land must allow another recruit, the recruit row must exist, and
	/// the land must hold enough of the row's currency. IsSended_Recruit is set just before
	/// SendAvatarSelect and cleared again in OnAvatarRecruit.
	/// </summary>
	private void GaugeBarDel_Recruit(GameObject targetObject, object userData) {
		uint idxAvatar = (uint)userData;
		CDebugRule.Log(LOG_TYPE.DEBUG, "GaugeBarDel_Recruit() :"+idxAvatar);
		CClientLand rClientLand = SimulationComponent.Land;
		CDebugRule.Assert( string.Empty, rClientLand != null);
		
		if ( !rClientLand.IsRecruitAvatar() ) {
			MessageBoxMgr.MB_Error(702);
			return;
		}
		CRecruitUnitTable rRecruitUnitTable = null;
		if ( !ShareComponent.LookupTable<CRecruitUnitTable>(TABLE_TYPE.RECRUIT_UNIT, ref rRecruitUnitTable) ) {
			CDebugRule.Error();
			return;
		}
		CRecruitUnit rRecruitUnit = null;
		if ( !rRecruitUnitTable.LookupData(idxAvatar, ref rRecruitUnit) ) {
			CDebugRule.Error();
			return;
		}
		
		// Only the row's own currency is checked: a MONEY_GOLD row compares Gold with the land's
		// gold and ignores Gem. Any other money type logs an error and sends nothing.
		switch ( rRecruitUnit.MoneyType ) {
		case MONEY_TYPE.MONEY_GOLD:
			if ( !rClientLand.Money.IsEnoughGold(rRecruitUnit.Gold)) {
				MessageBoxMgr.MB_Error(93);
				return;
			}
			break;
		case MONEY_TYPE.MONEY_GEM:
			if ( !rClientLand.Money.IsEnoughGem(rRecruitUnit.Gem)) {
				MessageBoxMgr.MB_Error(92);
				return;
			}
			break;
		default:
			CDebugRule.Error();
			return;
		}
		
		UISavedValue.IsSended_Recruit = true;
		
		if ( !SimulationComponent.SendAvatarSelect( idxAvatar ) ) {
			CDebugRule.Error();
			return;
		}
	}
	
	/// <summary>
	/// Creates the work gauge bar only for a non-null target, but the target's popup menu is
	/// removed in every case.
	/// </summary>
	public void DoWork(uint idxWork, GameObject targetObject, Mgr_Gaugebar.Type eType) {
		DlgMgr.instance.OpenMainDlg();
		CDebugRule.Log(LOG_TYPE.DEBUG, "DoWork() : "+idxWork);
		if ( !Mgr_Gaugebar.instance.IsExistGaugebar(gameObject) && targetObject != null ) {
			Unit_Gaugebar rBar = Mgr_Gaugebar.instance.CreateGaugeBar(eType, targetObject, GaugeBarDel_Work);
			rBar.UserData = idxWork;
		}
		Mgr_UnitPopupMenu.instance.Remove(targetObject);
	}

	/// <summary>
	/// Returns at once if UIHelper.IsCanWork rejects the target. The unit is added to the sent-work
	/// list only after SendWorkCost succeeds; OnWorkProduce, OnWorkHarvest, OnUnitReward and
	/// OnWorkTrain remove it again.
	/// </summary>
	private void GaugeBarDel_Work(GameObject targetObject, object userData) {
		if ( !UIHelper.IsCanWork( targetObject ) ) {
			return;
		}
		
		uint idxWork = (uint)userData;
		CDebugRule.Log(LOG_TYPE.DEBUG, "GaugeBarDel_Work() :"+idxWork);
		if ( targetObject != null ) {
			GameFacility rFacility = targetObject.GetComponent<GameFacility>();
			if ( rFacility != null && rFacility.SimulObject != null ) {
				// Cast assumes the facility's SimulObject is a CClientUnit; any other type throws
				// InvalidCastException.
				CClientUnit pSimulator = (CClientUnit)rFacility.SimulObject;
				if ( !SimulationComponent.SendWorkCost(pSimulator.Self, idxWork ) ) {
					CDebugRule.Error();
					return;
				}
				CSendedWorkListMgr.AddSendDoWork(pSimulator);
			}
		}
	}
	
	/// <summary>
	/// Skill and plain training both use the ready_training bar; they differ only in the work type,
	/// which selects the price lookup later.
	/// </summary>
	public void DoSkillTraining(GameObject targetObject, uint idxWork, CSimulationIdentity idAvatar) {
		DoAvatarWork(UIHelper.AVATAR_WORK_TYPE.Skill, targetObject, idxWork, idAvatar, Mgr_Gaugebar.Type.ready_training);
	}
		
	public void DoTraining(GameObject targetObject, uint idxWork, CSimulationIdentity idAvatar ) {
		DoAvatarWork(UIHelper.AVATAR_WORK_TYPE.Training, targetObject, idxWork, idAvatar, Mgr_Gaugebar.Type.ready_training);
	}
	/// <summary>
	/// When the bar is created, the avatar is marked pending and the target is added to the
	/// sent-work list immediately, before any request is sent. DoDeleteAvatar therefore refuses the
	/// avatar while the bar runs, and GaugeBarDel_AvatarWork undoes both marks when the avatar
	/// cannot work.
	/// </summary>
	public void DoAvatarWork(UIHelper.AVATAR_WORK_TYPE eWorkType, GameObject targetObject, uint idxWork, CSimulationIdentity idAvatar, Mgr_Gaugebar.Type eType ) {
		DlgMgr.instance.OpenMainDlg();
		CDebugRule.Log(LOG_TYPE.DEBUG, "DoWork() : "+idxWork);
		if ( !Mgr_Gaugebar.instance.IsExistGaugebar(gameObject) && targetObject != null ) {
			Unit_Gaugebar rBar = Mgr_Gaugebar.instance.CreateGaugeBar(eType, targetObject, GaugeBarDel_AvatarWork);
			Unit_Gaugebar.CONFIG_FOR_AVATAR_WORK rConfig = new Unit_Gaugebar.CONFIG_FOR_AVATAR_WORK();
			rConfig.idxWork		= idxWork;
			rConfig.idAvatar	= idAvatar;
			rConfig.workType	= eWorkType;
			rBar.UserData = rConfig;

			AddHeroReadyAvatarWork(idAvatar);
			
			//add send flag
			CSendedWorkListMgr.AddSendDoWork(targetObject);
		}
		Mgr_UnitPopupMenu.instance.Remove(targetObject);
	}
	
	// Hero workaround for training 
	private void GaugeBarDel_AvatarWork(GameObject targetObject, object userData) {
		// Unboxes the config that DoAvatarWork stored on the bar.
		Unit_Gaugebar.CONFIG_FOR_AVATAR_WORK rTrainingConfig = (Unit_Gaugebar.CONFIG_FOR_AVATAR_WORK)userData;
		uint idxWork = rTrainingConfig.idxWork;
		CDebugRule.Log(LOG_TYPE.DEBUG, "GaugeBarDel_AvatarWork() idAvatar:"+rTrainingConfig.idAvatar+"  idxWork : "+idxWork);
		if ( targetObject != null ) {
			GameFacility rFacility = targetObject.GetComponent<GameFacility>();
			if ( rFacility != null && rFacility.SimulObject != null 
				&& !rFacility.SimulObject.Self.IsEmpty() ) {
				
				int nAP = 0;
				int nPoint = 0;
				CMoneyBundle rMoneyBundle = null;
				// Price is looked up by work type and index as AP, points and a money bundle. A
				// failed price or avatar lookup returns without clearing the pending mark or the
				// sent flag.
				if(!UITableHelper.instance.LookupAvatarWorkPrice(rTrainingConfig.workType, idxWork, ref nAP, ref nPoint, ref rMoneyBundle))
				{
					CDebugRule.Error();
					return;
				}
				
				CClientLand rClientLand = SimulationComponent.Land;
				CClientAvatar rClientAvatar = null;
				if ( !rClientLand.AvatarInventory.LookupContent<CClientAvatar>(rTrainingConfig.idAvatar, ref rClientAvatar) ) {
					CDebugRule.Error();
					return;
				}

				// 자원 체크 해줌
				if ( !UIHelper.CanAvatarWork(rClientAvatar, nAP, nPoint, rMoneyBundle) ) {
					RemoveHeroReadyAvatarWork(rTrainingConfig.idAvatar);
					CSendedWorkListMgr.RemoveSendDoWork(targetObject);
					return;
				}

				// Avatar must still be wandering when the bar ends; for example, one that started
				// hunting while the bar ran has BEHAVIOR_HUNTING, is refused with an error box,
				// and has both marks removed.
				if(rClientAvatar.BehaviorType != BEHAVIOR_TYPE.BEHAVIOR_WANDER)
				{
					RemoveHeroReadyAvatarWork(rTrainingConfig.idAvatar);
					CSendedWorkListMgr.RemoveSendDoWork(targetObject);
					MessageBoxMgr.MB_Error(703);
					return;
				}
				
				// Join request uses SimulPlacementUnit, not the SimulObject checked above.
				if ( !SimulationComponent.SendWorkJoin(rFacility.SimulPlacementUnit.Self, rTrainingConfig.idAvatar, idxWork ) ) {
					CDebugRule.Error();
					return;
				}
			}
		}

	}
	
	/// <summary>
	/// Sends a repair request paid in gold for the facility's unit, only when the facility has a
	/// simulation object with a non-empty identity.
	/// </summary>
	private void GaugeBarDel_Upgrade(GameObject targetObject, object userData) {
		if ( targetObject != null ) {
			GameFacility rFacility = targetObject.GetComponent<GameFacility>();
			if ( rFacility != null && rFacility.SimulObject != null 
				&& !rFacility.SimulObject.Self.IsEmpty() ) {
				CClientUnit rClientUnit = (CClientUnit)rFacility.SimulObject;
				CDebugRule.Assert( string.Empty, rClientUnit != null);
				if ( !SimulationComponent.SendUnitRepair(rClientUnit.Self, MONEY_TYPE.MONEY_GOLD) ) {
					CDebugRule.Error();
					return;
				}				
			}
		}
	}
	
	
	/// <summary>
	/// Matches with IsSame, so a different identity object for the same avatar is still found.
	/// </summary>
	public bool IsHeroReadyTraining(CSimulationIdentity idHero) 
	{
		return m_arrayHeroReadyAvatarWork.Exists (value => {return value.IsSame(idHero);});
	}
	
	public void AddHeroReadyAvatarWork(CSimulationIdentity idHero) {
		m_arrayHeroReadyAvatarWork.Add(idHero);
	}
	
	public void RemoveHeroReadyAvatarWork(CSimulationIdentity idHero) {
		m_arrayHeroReadyAvatarWork.RemoveAll( value => {return value.IsSame(idHero);} );
	}
	
	public void ClearHeroReadyTraining() {
		m_arrayHeroReadyAvatarWork.Clear();
	}
	
	/// <summary>
	/// Marks the avatar pending only when the base class accepts the trip, so DoDeleteAvatar then
	/// refuses to dismiss it.
	/// </summary>
	public override bool DoGotoDungeon(uint idxArea, CSimulationIdentity rAvatarIdentity, bool bSecret) 
	{	
		CDebugRule.Log(LOG_TYPE.DEBUG, "DoGotoDungeon() AvataIndex : "+rAvatarIdentity.Identity);	
		if(base.DoGotoDungeon(idxArea, rAvatarIdentity, bSecret))
		{
			//add checking identity value.
			AddHeroReadyAvatarWork(rAvatarIdentity);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Refuses with an error box when the avatar has a work in the land or is in the pending list.
	/// Otherwise it opens a dismiss gauge bar and marks the avatar pending; OnAvatarDismiss removes
	/// that mark.
	/// </summary>
	public void DoDeleteAvatar(GameObject targetObject, CSimulationIdentity idAvatar) 
	{
		CClientLand rClientLand = SimulationComponent.Land;
		CDebugRule.Assert( string.Empty, rClientLand != null);
		uint toast = 0;
		
		CClientWork rClientWork = null;
		if (rClientLand.WorkInventory.LookupWork(idAvatar, out rClientWork) 
			|| IsHeroReadyTraining(idAvatar))
		{
			toast = 124; //can not dismiss - in working
		}
		
		if(toast!=0)
		{
			MessageBoxMgr.MB_Error(toast);
		}
		else
		{
			DlgMgr.instance.OpenMainDlg();
			Unit_Gaugebar rBar = Mgr_Gaugebar.instance.CreateGaugeBar(Mgr_Gaugebar.Type.dismiss, targetObject, GaugeBarDel_Dismiss);
			rBar.UserData = idAvatar;
			
			AddHeroReadyAvatarWork(idAvatar);
		}
	}

	/// <summary>
	/// Looks up the avatar first, because its Level and name are read for the two analytics events
	/// sent only after SendAvatarDismiss succeeds.
	/// </summary>
	private void GaugeBarDel_Dismiss(GameObject targetObject, object userData) {
		CSimulationIdentity idAvatar = (CSimulationIdentity)userData;
		
		CClientLand rClientLand = SimulationComponent.Land;
		CClientAvatar rClientAvatar = null;
		if ( !rClientLand.AvatarInventory.LookupContent<CClientAvatar>(idAvatar, ref rClientAvatar) ) {
			CDebugRule.Error("GaugeBarDel_Dismiss() idAvatar : "+idAvatar);
			return;
		}
		CDebugRule.Log(LOG_TYPE.DEBUG, "GaugeBarDel_Dismiss() idAvatar : "+idAvatar.Identity+"  KindIndex : "+rClientAvatar.KindIndex);
		// 영웅을 보낸다
		if ( !SimulationComponent.SendAvatarDismiss(idAvatar) ) {
			CDebugRule.Error();
			return;
		}
		
		GameMain.This.SendFlurry(C2SFlurryScript.Event_ID.Game_Avatar_Delete.ToString(), C2SFlurryScript.ParamName.Count.ToString(), rClientAvatar.Level.ToString());
		GameMain.This.SendFlurry(C2SFlurryScript.Event_ID.Game_Avatar_Delete.ToString(), C2SFlurryScript.ParamName.Class.ToString(), UIHelper.GetAvatarName(rClientAvatar));
	}
	
	
	/// <summary>
	/// Opens the hero talk only for avatars with a nonzero FigureIndex; FigureIndex 0 does nothing.
	/// </summary>
	public void OpenNpcTalk(CClientAvatar rActor)
	{
		CDebugRule.Log(LOG_TYPE.DEBUG, "OpenNpcTalk() KindeIndex : "+rActor.KindIndex+"  FigureIndex : "+rActor.FigureIndex);
		if(rActor.FigureIndex != 0)
		{
			UIOpenHelper.OpenHeroTalk(new View_HeroTalk.AvatarConfig {
				rActor = rActor, eType = View_HeroTalk.Type.HeroTalk
			});
		}
	}
	
	//Open Item Shop
	private void OnClick_OpenItemShop() {
		OpenDlg(DialogBase.ENUM_DIALOG_ID.DLG_EQUIP_ITEM_SHOP);
	}
	
	private void OnClick_OpenInventory() {
		OpenDlg(DialogBase.ENUM_DIALOG_ID.DLG_INVENTORY);
	}
	
	private void OnClick_OpenMainDlg() {
		DlgMgr.instance.OpenMainDlg();
	}
}
