/*
 * Message box with two buttons and an optional timeout. The left, right and timeout paths each
 * send their own callback name to Event_Target, all with the same UserData, then close the box.
 * Escape goes through the right button if bEscapeRight is set, otherwise through the left button
 * if bEscapeLeft is set, otherwise it closes with no callback.
 */
using UnityEngine;


public class View_MB_TwoButton : View_PrefabBase
{
	public UILabel Text_Message;
	public UILabel Text_Button_Left;
	public UILabel Text_Button_Right;
	
	public class Config : MBConfig
	{
		public string				message;
		public GameObject 			Event_Target;
		public string				strButtonTitle_Left;
		public string				strButtonTitle_Right;
		public string 				Event_FunctionName_Left;
		public string 				Event_FunctionName_Right;
		public string 				Event_FunctionName_TimeOver;
		public float 				fCloseTime;
		public bool					bEscapeRight;
		public bool					bEscapeLeft;

		public object 				UserData = null;
		
		public override View_MessageBox.MB_Type GetMBType()	{ return View_MessageBox.MB_Type.TwoButton; }
		public override string Message						{ get { return message; } }
	}

	/// <summary>
	/// Seconds left before the timeout fires. Zero or less means the box never times out.
	/// </summary>
	private float m_fCloseTime;

	protected override void Start()
	{
		if (IsStarted)
		{
			return;		
		}
		base.Start();
		
		Config config = (Config)UserData;
		
		Text_Message.text = config.message;
		if(string.IsNullOrEmpty(config.strButtonTitle_Left) == false)
		{
			Text_Button_Left.text = config.strButtonTitle_Left;
		}
		if(string.IsNullOrEmpty(config.strButtonTitle_Right) == false)
		{
			Text_Button_Right.text = config.strButtonTitle_Right;
		}

		m_fCloseTime = config.fCloseTime;
	}

	protected override void Update()
	{
		base.Update();

		// Counts down once per frame. For example, 3.0 reaches zero after about three seconds of
		// frames, fires OnTimeOver once, and then stops because the value is no longer positive.
		if(m_fCloseTime > 0.0f)
		{
			m_fCloseTime -= Time.deltaTime;
			if(m_fCloseTime <= 0.0f)
			{
				OnTimeOver();
			}
		}
	}

	void OnTimeOver()
	{
		Config config = (Config)UserData;
		if(config.Event_Target != null
		&& string.IsNullOrEmpty(config.Event_FunctionName_TimeOver) == false)
		{
			config.Event_Target.SendMessage(config.Event_FunctionName_TimeOver, config.UserData, SendMessageOptions.DontRequireReceiver);
		}

		Close();
	}

	void OnClick_Left()
	{
		Config config = (Config)UserData;
		if(config.Event_Target != null
		&& string.IsNullOrEmpty(config.Event_FunctionName_Left) == false)
		{
			config.Event_Target.SendMessage(config.Event_FunctionName_Left, config.UserData, SendMessageOptions.DontRequireReceiver);
		}
		
		Close();
	}
	
	void OnClick_Right()
	{
		Config config = (Config)UserData;
		if(config.Event_Target != null
		&& string.IsNullOrEmpty(config.Event_FunctionName_Right) == false)
		{
			config.Event_Target.SendMessage(config.Event_FunctionName_Right, config.UserData, SendMessageOptions.DontRequireReceiver);
		}
		
		Close();
	}

	public override bool Escape()
	{
		Config config = (Config)UserData;
		
		// If both escape flags are set, the right button wins.
		if(config.bEscapeRight)
		{
			OnClick_Right();
			return true;
		}
		else if(config.bEscapeLeft)
		{
			OnClick_Left();
			return true;
		}
		else
		{
			// With neither flag set, escape closes the box without sending any callback.
			Close();
			return true;
		}
	}
	
	/// <summary>
	/// Closing this way sends no callback at all.
	/// </summary>
	void OnClick_Close()
	{
		Close();
	}
};
