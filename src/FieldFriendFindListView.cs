/*
 * Holds the scrollable list of friend areas. Init destroys existing rows, and each AddFriendArea
 * call appends one prefab row, wires its checkbox as a radio button in the grid and asks the grid
 * to reposition. A double-click on a row is forwarded as a message to CheckboxEventTarget.
 */
using UnityEngine;
using System.Collections;
using ION.Rule;
using ION.Share;
using ION.Simulation;


public class FieldFriendFindListView : MonoBehaviour 
{

	
	public GameObject PrefabFieldListItem;
	public UIDragObject SampleDragObject;	
	public UIGrid Grid_Field;
	
	public GameObject CheckboxEventTarget;
	public string CheckboxEventFunction;
	
	private ArrayList m_FieldListItemArray = new ArrayList();
	
	public void Init()
	{
		Clear();
	}

	public void AddFriendArea(FieldFriendFindListItem.FriendAreaConfig configFriendArea)
	{
		
		GameObject go = NGUITools.AddChild(Grid_Field.gameObject, PrefabFieldListItem);
		FieldFriendFindListItem item = go.GetComponent<FieldFriendFindListItem>();
		item.Set(configFriendArea);
		
		
		UICheckbox checkbox = go.GetComponent<UICheckbox>();
		checkbox.radioButtonRoot = Grid_Field.transform;
		checkbox.eventReceiver = this.gameObject;
		checkbox.activeMessage = "OnSelect_Field";
		checkbox.clickMessage = "OnDoubleCheck_Field";
		
		UIDragObject drag = go.AddComponent<UIDragObject>();
		drag.Copy(SampleDragObject);
		
		m_FieldListItemArray.Add(go);
		
		Grid_Field.repositionNow = true;
	}
	
	private void Clear()
	{
		foreach(GameObject go in m_FieldListItemArray)
		{
			// DestroyImmediate removes rows at once rather than at frame end, so they are gone
			// before new rows are added.
			GameObject.DestroyImmediate(go);
		}
		m_FieldListItemArray.Clear();
	}
	
	private void OnSelect_Field(bool isChecked)
	{
		if(isChecked)
		{
			
		}
	}
	
	private void OnDoubleCheck_Field(GameObject go)
	{
		CheckboxEventTarget.SendMessage(CheckboxEventFunction, go, SendMessageOptions.DontRequireReceiver);
	}
}
