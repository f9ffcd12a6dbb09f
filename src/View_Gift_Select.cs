using UnityEngine;

/// <summary>
/// 선물 : 젬, 아이템 선택 뷰.
/// </summary>
public class View_Gift_Select : MyUIUnit_MultiViewBase
{
	#region MonoBehaviour Methods

	private void OnClick_ByGem()
	{
		Debug.Log("OnClick_ByGem()");
		// Tab 2 must match IsByGem in View_Gift_Main; tab 3 is the material gift tab.
		Parent.ForceSelectTab( 2 );
	}

	private void OnClick_ByItem()
	{
		Debug.Log("OnClick_ByItem()");
		Parent.ForceSelectTab( 3 );
	}
	
	#endregion
}
