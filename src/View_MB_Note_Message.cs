/*
 * Message box that reads a note: Start shows its sender and message text from the Config's
 * UserData. Delete calls the event target's method with a null argument when both a target and a
 * name are set, then closes; Close closes without notifying.
 */
using UnityEngine;

public class View_MB_Note_Message : View_PrefabBase
{
	/********************************************************
	 *	Config
	 * ******************************************************/
	public class Config : MBConfig
	{
		public override View_MessageBox.MB_Type GetMBType () { return View_MessageBox.MB_Type.Note_Messgae; }
		public override string Message { get{return message;} }

		public string		message;
		public GameObject	Event_Target;
		public string		Event_ButtonFunctionName;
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
		// A direct cast, so UserData of another type throws, while a null note returns early and
		// leaves both labels unchanged.
		ION.Simulation.CClientNote pkNote = (ION.Simulation.CClientNote)config.UserData;
		if(pkNote == null)
			return;

		// 보낸 사람
		text_Writer.text = string.Format("From. {0}", pkNote.Writer);
		
		// 쪽지 내용
		text_Message.text = pkNote.Message;
	}

	#region UI事件函数

	void OnClick_Delete()
	{
		Config config = (Config)UserData;
		if(config.Event_Target != null && !string.IsNullOrEmpty(config.Event_ButtonFunctionName))
		{
			config.Event_Target.SendMessage(config.Event_ButtonFunctionName, null, SendMessageOptions.DontRequireReceiver);
		}
		
		Close();
	}

	void OnClick_Close()
	{
		Close();
	}

	#endregion

	#region 内部组件

	public UILabel	text_Writer;
	public UILabel	text_Message;

	#endregion
}
