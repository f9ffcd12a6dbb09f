/*
 * Lists the crop works a selected farm facility offers, one CropList_Item per work, and starts the
 * work chosen by a click. The last chosen work index is kept in UISavedValue and the grid's scroll
 * position in a static field. Reopening the view therefore rechecks that work, and
 * OnGridReposition restores the position. When the view is opened through a shortcut, the
 * shortcut's index is used and the grid focuses that item instead.
 */
using UnityEngine;
using System.Collections;
using ION.Rule;
using ION.Share;

public class View_CropList : View_PrefabBase
{
	public UILabel		TextTitle;
	public LabelMover	TextDescription;
	public GameObject	PrefabCropListIcon;
	public UIGrid	Grid_List;
	
	public UIDragObject SampleDragObject;
	
	/// <summary>
	/// Static, so the remembered scroll position is shared by every instance of this view.
	/// </summary>
	private static Vector3 LastPosition;
	
	
	private bool m_bFromShortCut;
	
	private ArrayList m_CropList = new ArrayList();
	
	/// <summary>
	/// Start this instance.
	/// UI가 생성되고 최초의 Update 함수 호출 직전에 호출됩니다.
	/// </summary>
	protected override void Start ()
	{
		if (IsStarted)	return;

		base.Start ();
	}
	
	
	
	/// <summary>
	/// Show this instance.
	/// </summary>
	public override void Show()
	{
		base.Show();
		
		uint tabIndex = (uint)UIHelper.ShortcutData_TabIndex;
		if (tabIndex != 0)
		{
			UISavedValue.CropList_LastWorkIndex = tabIndex;
			UIHelper.ShortcutData_TabIndex = 0;
			m_bFromShortCut = true;
		}
		
		m_bRefresh = true;
	}
	
	/// <summary>
	/// Hide this instance.
	/// </summary>
	public override void Hide()
	{
		base.Hide();
		
		if (UISavedValue.CropList_LastWorkIndex != 0)
		{
			LastPosition = this.Grid_List.transform.localPosition;
		}
	}
	
	
	
	/// <summary>
	/// Refresh this instance.
	/// Update에서 m_bRefresh 가 true 일때 호출됩니다.
	/// </summary>
	public override void Refresh()
	{
		base.Refresh();
		
		Clear();
		
		// UserData is the facility's grid object. In test mode, facility kind 40008 is used
		// regardless of it.
		GameObject selectedGridObject = (GameObject)UserData;
		GameFacility facility = null;
		
		if (selectedGridObject != null)
		{
			facility = selectedGridObject.GetComponent<GameFacility>();
			
			if (TextTitle != null)
			{
				CItemText itemText = null;
				if (UITableHelper.instance.ItemTextTable.LookupData(facility.UnitIndex, ref itemText))
				{
					TextTitle.text = itemText.Name;
				}
			}
		}
		
		
		uint facilityKind = 40008;
		if (!NGUI_Main.IsTest)
		{
			facilityKind = facility.UnitIndex;
		}
		
		CFarmingUnit unit = null;
		if (!UITableHelper.instance.FarmingUnitTable.LookupData(facilityKind, ref unit))
		{
			CDebugRule.Error();
			return;
		}
		

		int uiIndex = 1;
		
		bool isFound = false;
		foreach (uint idxWork in unit.WorkList)
		{
			GameObject obj = NGUITools.AddChild_FarAway(this.Grid_List.gameObject, PrefabCropListIcon);
			CropList_Item item = obj.GetComponent<CropList_Item>();
			
			// Setting WorkIndex makes the item fill its own labels and lock flags from the tables.
			item.WorkIndex = idxWork;
			
			UICheckbox uic = obj.GetComponent<UICheckbox>();
			uic.radioButtonRoot = this.Grid_List.transform;
			uic.eventReceiver = gameObject;
			

			if (UISavedValue.CropList_LastWorkIndex == idxWork)
			{
				isFound = true;
				uic.startsChecked = true;
				
				if (m_bFromShortCut)
				{
					Grid_List.FocusItemIndex = uiIndex;
				}
			}
			else
			{
				uic.startsChecked = false;
			}
			
			UIDragObject drag = obj.AddComponent<UIDragObject>();
			drag.Copy(SampleDragObject);
			
			UIButtonMessage button = obj.AddComponent<UIButtonMessage>();
			button.target = gameObject;
			button.functionName = "OnClick_Crop";
			
			m_CropList.Add(obj);
			
			uiIndex++;
		}
		
		
		// If the saved work is not in this facility's list, the saved index is reset, so Hide and
		// OnGridReposition stop restoring the old position.
		if (!isFound)
		{
			UISavedValue.CropList_LastWorkIndex = 0;
		}
		
		Grid_List.repositionNow = true;

	}
	
	
	private void Clear()
	{
		foreach (GameObject go in m_CropList)
		{
			DestroyImmediate(go);
		}
		
		m_CropList.Clear();
	}
	
	private void OnSelect_Crop(bool bChecked)
	{
		if (bChecked)
		{
			UICheckbox cbx = UICheckbox.current;
			
			CropList_Item item = cbx.GetComponent<CropList_Item>();
			
			TextDescription.text = item.WorkDescription;
		}
	}
	
	
	private void OnClick_Crop(GameObject go)
	{
		CropList_Item item = go.GetComponent<CropList_Item>();
		
		// Energy is checked before gold, so a work short of both reports only the energy error.
		if (item.IsLockByEnergy)
		{
			MessageBoxMgr.MB_Error(96);
			return;
		}
		
		if (item.IsLockByMoney)
		{
			MessageBoxMgr.MB_Error(93);
			return;
		}

		// The index and position are saved before the work starts, so the next open returns to
		// this item.
		UISavedValue.CropList_LastWorkIndex = item.WorkIndex;
		LastPosition = this.Grid_List.transform.localPosition;
		
		if (!NGUI_Main.IsTest)
		{
			GameObject objGaugebarAnchor = (GameObject)UserData;
			if (UIHelper.IsCanWork(objGaugebarAnchor))
			{
				// ACTION
				GUIController_TownPage controller = GUIController_TownPage.This;
				if (controller != null)
				{
					controller.DoWork(item.WorkIndex, objGaugebarAnchor, Mgr_Gaugebar.Type.working);
				}
			}

		}
		
	}

	
	private void OnClick_Close()
	{
		ParentDlg.Close();
	}
	
	private void OnGridReposition()
	{
		// Skipped after a shortcut open, where FocusItemIndex positions the grid instead.
		if (UISavedValue.CropList_LastWorkIndex != 0 && !m_bFromShortCut)
		{
			this.Grid_List.transform.localPosition = LastPosition;
		}
	}
}
