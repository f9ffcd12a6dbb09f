/*
 * Base exit box with three buttons: exit the game after recording a Flurry event, cancel, or send
 * a Flurry event and open the hub's game page.
 */
using UnityEngine;

public class View_MB_ExitGameSimple : View_PrefabBase
{
	#region UI事件函数
	void	OnClick_ExitGame()
	{
		UIFlurryHelper.Record_Hunting();
		GameMain.ExitGame(ION.Rule.GAME_EXIT_REASON.EXIT_BUTTON);
	}
	
	void	OnClick_Cancel()
	{
		Close();
	}

	void	OnClick_MoreGame()
	{
		// Flurry 중복킬 방지(클라이언트를 죽이는게 아니라 다른 브라우저에서 포탈로 이동하는거라)
		GameMain.This.SendFlurry(C2SFlurryScript.Event_ID.Advertising.ToString(), C2SFlurryScript.ParamName.Count.ToString(), C2SFlurryScript.ParamValue.MoreGame_Click.ToString());
		DRATADEXHub2Script.This.OpenHubPage_Game();
	}
	#endregion

	/// <summary>
	/// Selects the ExitGameSimple type; the derived exit box uses its own Config, which selects
	/// ExitGame.
	/// </summary>
	public class Config_Simple : MBConfig
	{
		public override View_MessageBox.MB_Type	GetMBType()
		{
			return View_MessageBox.MB_Type.ExitGameSimple;
		}
		
		public override string	Message{  get{ return string.Empty; } }
	}	
}
