/*
 * Message box, without the white background, that shows an enchanted item's details. Start takes
 * the item from the Config's UserData and passes it to the description manager. On close, it sends
 * that item to the event target when both a target and a method name are set, then closes.
 */
using UnityEngine;

public class View_MB_EnchantSuccess : View_PrefabBase {

	public ItemPopupDescriptionMgr itemMgr;

	/********************************************************
	 *	Config
	 * ******************************************************/
	public class Config : MBConfig
	{
		public override View_MessageBox.MB_Type GetMBType () { return View_MessageBox.MB_Type.EnchantSuccess; }
		public override bool UseWhiteBG () { return false; }
		public override string Message { get{return message;} }

		public string	message;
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
		// The as cast yields null when UserData is not a CClientItem, and that null is what
		// SetItem and the close callback receive.
		ION.Simulation.CClientItem pkItem = config.UserData as ION.Simulation.CClientItem;
		itemMgr.SetItem( null, pkItem );
		itemMgr.Show();
	}
	
	void OnClick_Close()
	{		
		Config config = (Config)UserData;
		if(config.Event_Target != null && !string.IsNullOrEmpty(config.Event_ButtonFunctionName))
		{
			ION.Simulation.CClientItem pkItem = config.UserData as ION.Simulation.CClientItem;
			config.Event_Target.SendMessage(config.Event_ButtonFunctionName, pkItem, SendMessageOptions.DontRequireReceiver);
		}

		Close();
	}
}
