/*
 * Black-screen message box, without the white background, that shows the Config's message and can
 * notify a target when closed. Start reads the Config from UserData only once, guarded by
 * IsStarted.
 */
using UnityEngine;

public class View_MB_BlackScreen : View_PrefabBase {
	public UILabel Text_Message;

	/********************************************************
	 *	Config
	 * ******************************************************/
	public class Config : MBConfig
	{
		public override View_MessageBox.MB_Type GetMBType () { return View_MessageBox.MB_Type.BlackScreen; }
		public override bool UseWhiteBG () { return false; }
		public override string Message { get{return message;} }

		public string	message;
		public GameObject	Event_Target;
		public string		Event_FunctionName;
		public object		UserData;
	}


	/********************************************************
	 *	초기화와 관련.
	 * ******************************************************/
	protected override void 	Start ()
	{
		if(IsStarted == true)
			return;
		base.Start();

		Config config = (Config)UserData;
		if(Text_Message != null)
		{
			Text_Message.text = config.message;
		}
	}

	void OnClick_Close()
	{
		// Closes first, then notifies.
		Close();
		
		Config config = (Config)UserData;
		if(config.Event_Target != null && !string.IsNullOrEmpty(config.Event_FunctionName))
		{
			// Sends the Config's own UserData to Event_FunctionName; the send is skipped when the
			// target or the name is missing, and a target without that method causes no error.
			config.Event_Target.SendMessage(config.Event_FunctionName, config.UserData, SendMessageOptions.DontRequireReceiver);
		}
	}
}
