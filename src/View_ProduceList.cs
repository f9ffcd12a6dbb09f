/*
 * The produce view of a facility. A left grid holds one Product_Item cell per work of the
 * facility's produce unit, and cards on the right describe the selected work. CreateLeftPosition
 * builds the grid on Show and selects the first work. If the shortcut tab index matches a work, it
 * also focuses and selects that work. Grid focus reaches DoSelectItem through OnGridLerpFinish,
 * and SetTarget then updates the item card, the material card, the work button, the level lock and
 * the reward. The produce button re-checks the level, energy and materials before handing the work
 * to the town page controller.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ION.Share;
using ION.Rule;
using ION.Simulation;

public class View_ProduceList : View_PrefabBase
{
	#region Inspector
	
	public UILabel TextTitle;
	
	public GameObject PrefabProduct;
	public UIGrid Grid_Product;
	
	public GameObject LockObject;
	public UILabel Text_LockLevel;
	
	public Product_ItemCard targetItemCard;
	public Product_MaterialCard materialCard;
	public CSetButtonDescription workButtonDescription;
	
	public CSetReward rewardDescription;
	
	public UIDragObject SampleDragObject;
	
	#endregion
	
	#region Member - Reference
	
	/// <summary>
	/// The selected work is read back from the item card, which holds it; 0 means nothing is
	/// selected.
	/// </summary>
	public uint TargetWorkIndex {
		get {
			return targetItemCard.WorkIndex;
		}
	}
	
	/// <summary>
	/// Set by SetTarget when the land level is below the work's level, and checked first by
	/// CanWork_Produce. It is only updated outside test mode.
	/// </summary>
	bool m_bLock = false;
	
	/// <summary>
	/// A 1-based grid position to focus on the next reposition, or 0 for none; OnGridReposition
	/// consumes it and resets it to 0.
	/// </summary>
	int m_nFocusIndex = 0;
	Vector3 m_gridResetPos;
	
	/// <summary>
	/// The 1-based position of the selected cell in m_ProduceList, or 0 when none is selected;
	/// Refresh reselects it.
	/// </summary>
	int m_currentIndex = 0;

	/// <summary>
	/// Holds the created cell GameObjects in grid order, so list entry i-1 matches focus ID i.
	/// </summary>
	ArrayList m_ProduceList = new ArrayList();
	#endregion
	
	#region MonoBehaviour
	
	protected override void Start ()
	{
		if(IsStarted) return; 
		
		base.Start();
		
		CDebugRule.Assert(string.Empty, (Grid_Product != null));
		// The grid's starting position is saved so Clear_ProduceList can put the grid back there.
		m_gridResetPos = Grid_Product.transform.localPosition;
		
		m_currentIndex = 0;
	}
	
	public override void Show ()
	{
		base.Show ();
		
		m_currentIndex = 0;
		CreateLeftPosition();
	}
	
	public override void Refresh ()
	{
		base.Refresh ();
		
		// Replaying the current selection lets the cards, lock and reward reflect the latest land
		// state; an index of 0 clears the selection.
		DoSelectItem(m_currentIndex);
	}
	
	#endregion
	
	#region Member
	
	void CreateLeftPosition() {
		// Old cells are destroyed immediately, not at the end of the frame, so the child count
		// seen by OnGridReposition includes only the new cells.
		Clear_ProduceList();
		
		// Product Work
		uint idxUnit = 40003;
		
		// Get Provide Unit
		if(!NGUI_Main.IsTest) {
			GameObject rTargetObject = (GameObject)UserData;
			GameFacility rFacility = null;
			
			if(rTargetObject == null) {
				CDebugRule.Error();
				return;	
			}
			
			rFacility = rTargetObject.GetComponent<GameFacility>();
			idxUnit = rFacility.UnitIndex;
		}
		
		TextTitle.text = UITableHelper.instance.GetItemName(idxUnit);
		
		// Get Provide Unit Table
		CProduceUnit tbProduceUnit = null;
		if(false == UITableHelper.instance.ProduceUnitTable.LookupData(idxUnit, ref tbProduceUnit)) {
			CDebugRule.Error();
			return;
		}

		// The shortcut's work index arrives through ShortcutData_TabIndex. It is reset to 0 at the
		// end, so it applies to one opening only.
		uint ShortcutWorkIndex = (uint)UIHelper.ShortcutData_TabIndex;
		m_nFocusIndex = 0;		
		
		// Work List
		int nFocusIndex = 0;
		CDebugRule.Log(LOG_TYPE.DEBUG, " Poduce[idxUnit] Work Count : " + tbProduceUnit.WorkList.Count);
		foreach(uint idxWork in tbProduceUnit.WorkList) {
			// Create
			GameObject rObject = NGUITools.AddChild(Grid_Product.gameObject, this.PrefabProduct);
			Product_Item itemProdue = rObject.GetComponent<Product_Item>();
			{
				itemProdue.WorkIndex = idxWork;

				UIDragObject dragObject = rObject.AddComponent<UIDragObject>();
				dragObject.Copy(this.SampleDragObject);
				
				UIButton_GridFocus buttonFocusGrid = rObject.GetComponent<UIButton_GridFocus>();
				buttonFocusGrid.targetGrid = Grid_Product;
				// Focus IDs are 1-based, so the third work gets ID 3, which matches
				// m_ProduceList[2].
				buttonFocusGrid.ID = nFocusIndex+1;
			}
			
			// Focus
			if(ShortcutWorkIndex == idxWork) {
				m_nFocusIndex = nFocusIndex+1;
				m_currentIndex = m_nFocusIndex;
			}

			m_ProduceList.Add(rObject);
			
			// Select First Item
			if(nFocusIndex == 0) {
				// The first cell is selected as soon as it exists, so the cards are never empty
				// when no shortcut matches.
				SetTarget(itemProdue);
			}
			
			++nFocusIndex;
		}
		
		// Select Focused Item
		if(m_currentIndex != 0) {
			// Without a match m_currentIndex stays 0, because Show reset it, and the first-cell
			// selection stands.
			DoSelectItem(m_currentIndex);
		}
		
		Grid_Product.repositionNow = true;
		
		// Init Info
		UIHelper.ShortcutData_TabIndex = 0;
	}

	void Clear_ProduceList() {
		foreach(GameObject eachItem in m_ProduceList) {
			DestroyImmediate(eachItem);	
		}
		m_ProduceList.Clear();
		
		// init child position
		Grid_Product.transform.localPosition = m_gridResetPos;
	}
	#endregion
	
	#region Callback
	
	void OnClick_Close() {
		ParentDlg.Close();
	}
	
	void OnClick_Produce() {
		// With nothing selected, only a system message is shown.
		if(TargetWorkIndex == 0) {
			Mgr_SystemMessage.SM(142);
			return ;
		}
		
		uint idxWork = TargetWorkIndex;
		GameObject targetObject = (GameObject)UserData;
		GameFacility targetFacility = targetObject.GetComponent<GameFacility>();
		// A missing facility, or one without a live simulation object, makes the button do
		// nothing.
		if(targetFacility == null || targetFacility.SimulObject == null || targetFacility.SimulObject.Self.IsEmpty()) {
			return;	
		}
		
		CClientUnit rUnit = (CClientUnit)targetFacility.SimulObject;
		// Both checks must pass, and CanWork_Produce shows its own message on failure. The dialog
		// closes only when work has been started.
		if(CanWork_Produce(idxWork, rUnit) && UIHelper.IsCanWork(targetObject)) {
			GUIController_TownPage controller = GUIController_TownPage.This;
			controller.DoWork(idxWork, targetObject, Mgr_Gaugebar.Type.workingProduce);
				
			ParentDlg.Close();
		}
	}
	
	bool CanWork_Produce(uint idxWork, CClientUnit rUnit) {
		// The checks run in this order: lock, existing work, level, energy, materials. The first
		// failure reports its message and returns false.
		if(m_bLock) return false;
		
		// Exist Work
		if(UIHelper.IsExistWork(rUnit)) { return false; }
		
		// 생산가능 재료 확인
		CProduceWorkTable tbProduceWork = null;
		if(false == CClientShareComponent.Instance.LookupTable(TABLE_TYPE.PRODUCE_WORK, ref tbProduceWork)) {
			CDebugRule.Error();
			return false;
		}
		
		CProduceWork rProduceWork = null;
		if(false == tbProduceWork.LookupData(idxWork, ref rProduceWork)) {
			CDebugRule.Error();
			return false;
		}
		
		CClientLand rLand = CClientSimulationComponent.Instance.Land;
		CDebugRule.Assert(string.Empty, (rLand != null));
		{
			if(rLand.Level < rProduceWork.Level) {
				MessageBoxMgr.MB_Error(21);
				return false;
			}
		}
		
		if(false == rLand.Ep.IsEnoughPoint(rProduceWork.Ep)) {
			// Shortcut
			MessageBoxMgr.MB_NoEnoughEnergy(View_MB_Shortcut.CALL_TYPE.MakePotion);
			
			return false;
		}
		
		// Every material bundle must be in the inventory. The first missing one is named in the
		// error, falling back to its item index as text when no name row exists.
		foreach(CItemBundle mergeItemBundle in rProduceWork.ItemList) {
			if(!rLand.ItemInventory.IsEnoughItem(mergeItemBundle)) {
				// 재료가 없습니다.
				CItemText tb_ItemText = null;
				string strItemName;
				if(UITableHelper.instance.ItemTextTable.LookupData(mergeItemBundle.ItemIndex, ref tb_ItemText)) {
					strItemName = tb_ItemText.Name;	
				}
				else {
					strItemName = mergeItemBundle.ItemIndex.ToString();	
				}
				
				string strMsg = UIHelper.STR(100039, strItemName);
				CDebugRule.Log(LOG_TYPE.DEBUG, strMsg);
				MessageBoxMgr.MB_Error(strMsg);
				
				return false;
			}
		}
		
		return true;
	}
	
	
	void OnGridLerpFinish(int nFocusIndex) {
		DoSelectItem(nFocusIndex); 
	}

	void DoSelectItem(int index) {
		// Valid indices run from 1 to Count. With four cells, index 4 selects m_ProduceList[3],
		// while index 5 or 0 clears the selection by setting the card's WorkIndex to 0.
		if((index > 0) && (m_ProduceList.Count >= index)) {
			m_currentIndex = index;
			
			// Description
			GameObject targetObject = (GameObject)m_ProduceList[index-1];
			Product_Item itemProducer = targetObject.GetComponent<Product_Item>();
			SetTarget(itemProducer);

			// Sound Play
			if(!NGUI_Main.IsTest) {
				// The sound is picked by the icon's item index, which Product_Item set from the
				// work's reward.
				string soundName = UITableHelper.instance.GetItemSound(itemProducer.ItemIcon.ItemIndex);
				ION_GameSoundManager.PlaySoundOneshot_ForUI(soundName);
			}
		}
		// Empty
		else {
			targetItemCard.WorkIndex = 0;
			
			// Init
			m_currentIndex = 0;
		}
	}
	
	void SetTarget(Product_Item icon) {
		uint idWork = icon.WorkIndex;
		// The item card and the material card update on their next Update, while the work button
		// is set immediately.
		targetItemCard.WorkIndex = idWork;
		workButtonDescription.SetProductWork(idWork);
		
		materialCard.WorkIndex = idWork;
		
		// Lock
		{
			// In test mode the lock object is always hidden and m_bLock is left untouched.
			if(NGUI_Main.IsTest) {
				NGUITools.SetActive(this.LockObject, false);
			}
		}
		
		// Level Lock
		CProduceWorkTable tbProduceWork = null;
		// A failed lookup returns before the reward section, so the reward display keeps its
		// previous values.
		if(false == CClientShareComponent.Instance.LookupTable(TABLE_TYPE.PRODUCE_WORK, ref tbProduceWork)) {
			CDebugRule.Error();
			return;
		}
		
		CProduceWork rProduceWork = null;
		if(false == tbProduceWork.LookupData(idWork, ref rProduceWork)) {
			CDebugRule.Error();
			return;	
		}
		
		if(!NGUI_Main.IsTest) {
			CClientLand rLand = CClientSimulationComponent.Instance.Land;
			
			if(rLand.Level < rProduceWork.Level) {
				NGUITools.SetActive(this.LockObject, true);
				
				// "Need Level [{0}]"
				this.Text_LockLevel.text = UIHelper.STR(400010004, rProduceWork.Level);
				
				m_bLock = true;
			}
			else {
				NGUITools.SetActive(this.LockObject, false);
				
				m_bLock = false;
			}
		}
		
		// Reward
		CWorkReward rWorkReward = null;
		if(false == UITableHelper.instance.WorkRewardTable.LookupData(idWork, ref rWorkReward)) {
			CDebugRule.Error();
			return;	
		}
 
		// The reward shows the item count and XP from the work's WorkReward row.
		rewardDescription.SetCount(rWorkReward.ItemBundle.Number);
		rewardDescription.SetExp(rWorkReward.Xp);
	}

	// Reposition
	void OnGridReposition() {
		// A pending focus from the shortcut wins once and is then cleared. Otherwise the grid
		// focuses the second cell when there are at least two, or the first when there is one.
		if(m_nFocusIndex != 0) {
			Grid_Product.SetFocusIndex(m_nFocusIndex);
			m_nFocusIndex = 0;
		}
		else {
			// first position
			if(Grid_Product.transform.childCount >= 2) {
				Grid_Product.SetFocusIndex(2);
			}
			else if(Grid_Product.transform.childCount >= 1) {
				Grid_Product.SetFocusIndex(1);
			}
		}
	}
	
	#endregion	
}
