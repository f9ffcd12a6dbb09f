/*
 * Turns dragging on or off for every UIDragObject under the nearest parent UIPanel, depending on
 * whether this object fits inside the panel's clip area. Start finds the panel and runs the check
 * once; SetDragObjectCheck can be called again when the content size changes.
 */
using UnityEngine;

public class DragObjectBoundChecker : MonoBehaviour {

	UIPanel mPanel;

	// Use this for initialization
	void Start () 
	{
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		SetDragObjectCheck();
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	public void SetDragObjectCheck()
	{
		// With no UIPanel in the parents, drag components are left as they are.
		if(mPanel == null)
			return;

		Vector2 objectSize = UIHelper.GetObjectSize(transform);

		// Both sizes must be strictly smaller than the clip width and height: 300x200 inside
		// 400x400 disables dragging, while a width of exactly 400 keeps it enabled.
		if(objectSize.x < mPanel.clipRange.z &&
			objectSize.y < mPanel.clipRange.w)
		{
			UIDragObject[] acDragObj = mPanel.GetComponentsInChildren<UIDragObject>();
			foreach(UIDragObject dragObj in acDragObj)
			{
				dragObj.enabled = false;
			}
		}
		else
		{
			UIDragObject[] acDragObj = mPanel.GetComponentsInChildren<UIDragObject>();
			foreach(UIDragObject dragObj in acDragObj)
			{
				dragObj.enabled = true;
			}
		}
	}
}
