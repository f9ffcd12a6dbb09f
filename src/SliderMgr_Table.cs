/*
 * Uses the table's transform as the scroll target and recalculates the slider whenever the table
 * repositions, hiding it when the table has no children.
 */
using UnityEngine;
using ION.Rule;

public class SliderMgr_Table : SliderMgr_Base 
{
	public UITable		targetTable;

	// Use this for initialization
	protected override void Start() 
	{
		targetTrans = targetTable.transform;
		base.Start();
	}

	void OnTableReposition()
	{
		CDebugRule.Log(LOG_TYPE.DEBUG, "OnTableReposition()");
		SetSize();
	}

	public override void SetSize ()
	{
		int count = targetTable.transform.childCount;
		if ( count == 0 )
		{
			NGUITools.SetActive(slider.gameObject, false);
			return ;
		}

		base.SetSize();
	}


}
