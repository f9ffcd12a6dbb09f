/*
 * OK/Cancel box that shows a message and a price in gold or gems. Start fills the labels from the
 * Config in UserData and marks the price with the money-lock colour when bEnough is false. It
 * shows only the matching currency sprite and can swap the two buttons. Refresh and OK each send
 * the Config's UserData to their own named method on the event target, while Cancel only closes.
 */
using UnityEngine;

public class View_MB_OkCancel_Price : View_PrefabBase {

	public UILabel Text_Message;
	public UILabel Text_Price;
	public GameObject Sprite_Gold;
	public GameObject Sprite_Gem;
	public Transform trans_BtnOK;
	public Transform trans_BtnCancel;

	/********************************************************
	 *	Config
	 * ******************************************************/
	public class Config : MBConfig
	{
		public override View_MessageBox.MB_Type GetMBType () { return View_MessageBox.MB_Type.OkCancel_Price; }
		public override string Message { get{return message;} }

		public string		message;
		public bool			isGem;
		public int			price;
		/// <summary>
		/// Defaults to true, so the price shows plainly unless the caller says funds are short.
		/// </summary>
		public bool			bEnough = true;
		public GameObject	Event_Target;
		public string		strButtonTitle;
		public string		Event_FunctionName;
		public string		Event_RefreshName = null;
		public object		UserData;

		/// <summary>
		/// When true, Start swaps the positions of the OK and Cancel buttons once.
		/// </summary>
		public bool			bReverse;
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
		Text_Message.text = config.message;
		if(!config.bEnough)
			Text_Price.text = UIString.Color.Func_MoneyLock( config.price );
		else
			Text_Price.text = config.price.ToString();
		NGUITools.SetActive( Sprite_Gold, !config.isGem);
		NGUITools.SetActive( Sprite_Gem, config.isGem);

		if( config.bReverse )
		{
			NGUITools.SwapPosition( trans_BtnOK, trans_BtnCancel );
		}
	}

	public override void	Refresh()
	{
		base.Refresh();

		Config config = (Config)UserData;
		if(config.Event_Target != null && !string.IsNullOrEmpty(config.Event_RefreshName))
		{
			// Skipped when Event_RefreshName is left at its null default, so only callers that set
			// it are notified on refresh.
			config.Event_Target.SendMessage(config.Event_RefreshName, config.UserData, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	#region UI事件函数


	void OnClick_Ok()
	{
		Config config = (Config)UserData;
		if(config.Event_Target != null && !string.IsNullOrEmpty(config.Event_FunctionName))
		{
			config.Event_Target.SendMessage(config.Event_FunctionName, config.UserData, SendMessageOptions.DontRequireReceiver);
		}

		Close();
	}
	
	void		OnClick_Cancel()
	{
		Close();
	}
	#endregion
}
