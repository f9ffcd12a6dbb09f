/*
 * Message box with three buttons. Start fills the message and any button titles given in Config.
 * Each button sends its own callback name, with its own user data, to Event_Target, then closes
 * the box. A button with no target or no name just closes the box.
 */
using UnityEngine;


public class View_MB_ThreeButton : View_PrefabBase
{
	public UILabel Text_Message;
	public UILabel Text_Button1;
	public UILabel Text_Button2;
	public UILabel Text_Button3;
	
	public class Config : MBConfig
	{
		public string				message;
		public GameObject 			Event_Target;
		public string				strButtonTitle1;
		public string				strButtonTitle2;
		public string				strButtonTitle3;
		public string 				Event_FunctionName1;
		public string 				Event_FunctionName2;
		public string 				Event_FunctionName3;

		public object 				UserData1 = null;
		public object 				UserData2 = null;
		public object 				UserData3 = null;
		
		public override View_MessageBox.MB_Type GetMBType()	{ return View_MessageBox.MB_Type.ThreeButton; }
		public override string Message						{ get { return message; } }
	}

	protected override void Start()
	{
		if (IsStarted)
			return;		
		base.Start();
		
		Config config = (Config)UserData;
		
		Text_Message.text = config.message;
		// An empty or null title leaves the label text set in the prefab.
		if(string.IsNullOrEmpty(config.strButtonTitle1) == false)
		{
			Text_Button1.text = config.strButtonTitle1;
		}
		if(string.IsNullOrEmpty(config.strButtonTitle2) == false)
		{
			Text_Button2.text = config.strButtonTitle2;
		}
		if(string.IsNullOrEmpty(config.strButtonTitle3) == false)
		{
			Text_Button3.text = config.strButtonTitle3;
		}
	}
	
	void OnClick_Btn1()
	{
		Config config = (Config)UserData;
		if(config.Event_Target != null
		&& string.IsNullOrEmpty(config.Event_FunctionName1) == false)
		{
			// DontRequireReceiver means a target without that method raises no error, and the box
			// still closes.
			config.Event_Target.SendMessage(config.Event_FunctionName1, config.UserData1, SendMessageOptions.DontRequireReceiver);
		}
		Close();
	}
	
	void OnClick_Btn2()
	{
		Config config = (Config)UserData;
		if(config.Event_Target != null
		&& string.IsNullOrEmpty(config.Event_FunctionName2) == false)
		{
			config.Event_Target.SendMessage(config.Event_FunctionName2, config.UserData2, SendMessageOptions.DontRequireReceiver);
		}
		Close();
	}

	void OnClick_Btn3()
	{
		Config config = (Config)UserData;
		if(config.Event_Target != null
		&& string.IsNullOrEmpty(config.Event_FunctionName3) == false)
		{
			config.Event_Target.SendMessage(config.Event_FunctionName3, config.UserData3, SendMessageOptions.DontRequireReceiver);
		}
		Close();
	}
};
