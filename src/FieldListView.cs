/*
 * Builds the list of areas open at the current field level. Refresh destroys old rows, looks up
 * the field unit for the field's level and adds one radio-checkbox row per area index. The row
 * whose area matches UISavedValue.FieldAreaIndex starts checked, otherwise the first row does.
 * Selecting a row stores its area back into that saved value, and a double-click is forwarded to
 * CheckboxEventTarget.
 */
using UnityEngine;
using System.Collections;

using ION.Rule;
using ION.Share;
using ION.Simulation;

public class FieldListView : MonoBehaviour
{
	public GameObject PrefabFieldListItem;
	public UIDragObject SampleDragObject;	
	public UIGrid Grid_Field;
	
	public GameObject CheckboxEventTarget;
	public string CheckboxEventFunction;

	private ArrayList m_FieldListItemArray = new ArrayList();
	

	public void Init()
	{
		Refresh();
	}

	public void Refresh()
	{
		Clear();
		
		bool hasChecked = false;

		// Level 5 is used when NGUI_Main.IsTest is set, in place of the field unit's level.
		int fieldLevel = 5;
		if(NGUI_Main.IsTest == false)
		{
			CClientUnit unitField = null;
			if(!CClientSimulationComponent.Instance.Land.LookupUnit(UNIT_ROLE_TYPE.URT_FIELD, ref unitField))
			{
				CDebugRule.Error();
			}
			fieldLevel = unitField.Level;
		}
		
		
		CFieldUnit field = null;
		// If the level has no field unit entry, the list stays empty.
		if(!UITableHelper.instance.FieldUnitTable.LookupData(fieldLevel, ref field))
			return;
		
		int index = 0;
		foreach(uint AreaIndex in field.AreaList)
		{
			// index is incremented before use, so FocusItemIndex is 1-based: the third area gives
			// 3.
			index++;
			GameObject go = NGUITools.AddChild(Grid_Field.gameObject, PrefabFieldListItem);
			FieldListItem item = go.GetComponent<FieldListItem>();
			item.AreaIndex = AreaIndex;
			
			
			UICheckbox checkbox = go.GetComponent<UICheckbox>();
			checkbox.radioButtonRoot = Grid_Field.transform;
			checkbox.eventReceiver = this.gameObject;
			checkbox.activeMessage = "OnSelect_Field";
			checkbox.clickMessage = "OnDoubleCheck_Field";
			
			UIDragObject drag = go.AddComponent<UIDragObject>();
			drag.Copy(SampleDragObject);

			if(UISavedValue.FieldAreaIndex == AreaIndex) 
			{
				checkbox.startsChecked = true;
				hasChecked = true;
				if( ! Grid_Field.IsSmallEntry )
					Grid_Field.FocusItemIndex = index;
			}
			else
				checkbox.startsChecked = false;
			
			m_FieldListItemArray.Add(go);
		}
		
		if(hasChecked == false && m_FieldListItemArray.Count > 0) 
		{
			GameObject checkedGO = m_FieldListItemArray[0] as GameObject;
			UICheckbox checkbox = checkedGO.GetComponent<UICheckbox>();
			checkbox.startsChecked = true;
			if(! Grid_Field.IsSmallEntry )
				Grid_Field.FocusItemIndex = 1;
		}
		
		Grid_Field.repositionNow = true;
		// The saved index is cleared after building; OnSelect_Field sets it again when a row
		// becomes checked.
		UISavedValue.FieldAreaIndex = 0;
	}

	private void Clear()
	{
		foreach(GameObject go in m_FieldListItemArray)
		{
			GameObject.DestroyImmediate(go);
		}
		m_FieldListItemArray.Clear();
	}
	
	private void OnSelect_Field(bool isChecked)
	{
		if(isChecked)
		{
			UICheckbox current = UICheckbox.current;
			FieldListItem item = current.GetComponent<FieldListItem>();
			UISavedValue.FieldAreaIndex = item.AreaIndex;
		}
	}
	
	private void OnDoubleCheck_Field(GameObject go)
	{
		CheckboxEventTarget.SendMessage(CheckboxEventFunction, go, SendMessageOptions.DontRequireReceiver);
	}
}
