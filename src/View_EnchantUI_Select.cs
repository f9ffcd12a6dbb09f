/*
 * The gem and gold buttons set View_EnchantUI_Main.s_SelectedTabID to 1 or 2 before opening that
 * view, which checks the matching tab.
 */
using UnityEngine;


public class View_EnchantUI_Select : MyUIUnit_MultiViewBase
{
	void OnClick_Gem()
	{
		View_EnchantUI_Main.s_SelectedTabID		= 1;
		Parent.OpenView(UI_UNIT_ID.View_EnchantUI_Main);
	}

	void OnClick_Gold()
	{
		View_EnchantUI_Main.s_SelectedTabID		= 2;
		Parent.OpenView(UI_UNIT_ID.View_EnchantUI_Main);
	}
}
