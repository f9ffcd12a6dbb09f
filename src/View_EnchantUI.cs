/*
 * Outside the tutorial, sets the shortcut tab index to 2 when a target is configured or the dialog
 * was opened before, then shows it and records it as opened.
 */
using UnityEngine;


public class View_EnchantUI : View_MultiViewBase
{
	public class Config
	{
		public ION.Simulation.CSimulationIdentity	idTarget;
	}

	public override void Show()
	{
		var pConfig = UserData as Config;
		if(IsOnTutorial == false)
		{
			if(pConfig.idTarget != null || UISavedValue.SavedList_OpenUI.IsExist(UI_UNIT_ID.Dlg_EnchantUI) == true)
			{
				UIHelper.ShortcutData_TabIndex = 2;
			}
		}

		base.Show();

		UISavedValue.SavedList_OpenUI.Add(UI_UNIT_ID.Dlg_EnchantUI);
	}
}
