/*
 * Adds an advertisement to the simple exit box's buttons. Start picks a random ad, sets it to exit
 * the game when clicked, and shows a message naming the ad's game.
 */
using UnityEngine;

public class View_MB_ExitGame : View_MB_ExitGameSimple {

	public Mgr_AD		adMgr;
	public UILabel		textMessage;

	/********************************************************
	 *	Config
	 * ******************************************************/

	public class Config : MBConfig
	{
		public override View_MessageBox.MB_Type	GetMBType()
		{
			return View_MessageBox.MB_Type.ExitGame;
		}
		
		public override string	Message{  get{ return string.Empty; } }
	}
	
	/// <summary>
	/// 초기화 처리(Update 바로 전에 호출)
	/// </summary>
	protected override void 	Start ()
	{
		if(IsStarted == true)
			return;
		base.Start();

		adMgr.IsClickThenExitGame = true;
		
		adMgr.SetAD_Random();
		textMessage.text = UIHelper.UI_STR(130001002, adMgr.CurrentGameName);
	}
}
