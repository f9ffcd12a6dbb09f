/*
 * Uses the grid's transform as the scroll target and recalculates the slider whenever the grid
 * repositions, hiding it when the grid has no children.
 */
using UnityEngine;
using ION.Rule;

public class SliderMgr_Grid : SliderMgr_Base 
{
	public UIGrid		targetGrid;

	// Use this for initialization
	protected override void Start() 
	{
		targetTrans = targetGrid.transform;
		base.Start();
	}

	void OnGridReposition()
	{
		SetSize();
	}

	public override void SetSize ()
	{
		int count = targetGrid.transform.childCount;
		if ( count == 0 )
		{
			NGUITools.SetActive(slider.gameObject, false);
			return ;
		}

		base.SetSize();
	}


}
