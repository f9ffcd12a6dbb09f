/*
 * MBConfig is the base for every message-box configuration. Its GetMBType tells which box type to
 * show, and its virtual members give the defaults: not a mission, can be escaped, empty message,
 * white background. View_MessageBox is the single-button default box. Its Config carries the
 * message, the button title, an optional callback, and bExitGame. With bExitGame set, the button
 * exits the game.
 */
using UnityEngine;


public abstract class MBConfig
{
	public abstract View_MessageBox.MB_Type GetMBType();
	
	public virtual bool IsMission()     { return false; }
	
	public virtual bool IsCanEscape()	{ return true; }
	public virtual string Message 		{ get { return string.Empty; } }
	
	public virtual bool UseWhiteBG() 	{ return true; }
}


public class View_MessageBox : View_PrefabBase
{
	public enum MB_Type
	{
		Unknown = 0,
		Default,
		Shotcut,
		TwoButton,
		CountGauge,
		ThreeButton,
		RevivalType1,
		OkCancel_Price,
		HeroSelect,
		BlackScreen,
		ForceReturn,
		EnergyEmpty,
		Note_Item,
		Note_Messgae,
		DeleteUser,
		ExitGame,
		ExitGameSimple,
		EnchantSuccess,
		ItemInfo,
	};
	
	public UILabel Text_Message;
	public UILabel Text_Button;
	
	public class Config : MBConfig
	{
		public string message;//비필수
		public string strButton;//비필수
		public GameObject Event_Target;
		public string Event_FunctionName;
		public object UserData = null;
		public bool	bExitGame = false;

		public override View_MessageBox.MB_Type GetMBType()	{ return View_MessageBox.MB_Type.Default; }
		public override string Message						{ get { return message; } }
	}
	
	protected override void Start()
	{
		if (IsStarted)
		{
			return;		
		}
		base.Start();
		
		Config config = (Config)UserData;
		
		Text_Message.text = config.message;
		if(string.IsNullOrEmpty(config.strButton) == false)
		{
			Text_Button.text = config.strButton;
		}

		if(config.bExitGame)
		{
			// Setting the pressed scale to 1 on all axes stops the exit button from shrinking when
			// pressed.
			UIButtonScale buttonScale = NGUITools.FindInParents<UIButtonScale>(Text_Button.gameObject);
			buttonScale.pressed.x = 1;
			buttonScale.pressed.y = 1;
			buttonScale.pressed.z = 1;
		}
	}
	
	void OnClick_Close()
	{
		Config config = (Config)UserData;

		if(config.bExitGame)
		{
			GameMain.ExitGame(ION.Rule.GAME_EXIT_REASON.EXIT_BUTTON);
		}
		else
		{
			// Here the box closes before the callback is sent, unlike the two- and three-button
			// boxes, which send first and then close.
			Close();

			if(config.Event_Target != null
			&& string.IsNullOrEmpty(config.Event_FunctionName) == false)
			{
				config.Event_Target.SendMessage(config.Event_FunctionName, config.UserData, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public override bool Escape()
	{
		// Escape acts exactly like the button, so on an exit-game box the back key also exits the
		// game.
		OnClick_Close();
		return true;
	}
}
