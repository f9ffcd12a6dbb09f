/*
 * Item information box, without the white background, that shows an item bundle. Start takes the
 * bundle from the Config's UserData and gives it to the description manager with false as the
 * second argument. On close, it sends the same bundle to the event target when both a target and a
 * method name are set, then closes.
 */
using UnityEngine;

public class View_MB_ItemInfo : View_PrefabBase {

	public ItemPopupDescriptionMgr itemMgr;

	/********************************************************
	 *	Config
	 * ******************************************************/
	public class Config : MBConfig
	{
		public override View_MessageBox.MB_Type GetMBType () { return View_MessageBox.MB_Type.ItemInfo; }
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

		// The as cast yields null for anything that is not a CItemBundle, and that null is then
		// passed on both here and on close.
		ION.Rule.CItemBundle pkItemBundle = config.UserData as ION.Rule.CItemBundle;
		itemMgr.SetItemBundle( pkItemBundle, false );
		itemMgr.Show();
	}
	
	void OnClick_Close()
	{		
		Config config = (Config)UserData;
		if(config.Event_Target != null && !string.IsNullOrEmpty(config.Event_ButtonFunctionName))
		{
			ION.Rule.CItemBundle pkItemBundle = config.UserData as ION.Rule.CItemBundle;
			config.Event_Target.SendMessage(config.Event_ButtonFunctionName, pkItemBundle, SendMessageOptions.DontRequireReceiver);
		}

		Close();
	}
}
