/*
 * Message box for a note that carries items: Start shows the sender and fills the single item icon
 * from the note's gift inventory. OK notifies the event target with a null argument before
 * closing, while Close only closes.
 */
using UnityEngine;

public class View_MB_Note_Item : View_PrefabBase
{
	/********************************************************
	 *	Config
	 * ******************************************************/
	public class Config : MBConfig
	{
		public override View_MessageBox.MB_Type GetMBType () { return View_MessageBox.MB_Type.Note_Item; }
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
		// A direct cast, so UserData that is not a CClientNote throws; a null note leaves the
		// labels unset.
		ION.Simulation.CClientNote pkNote = (ION.Simulation.CClientNote)config.UserData;
		if(pkNote == null)
			return;

		// 보낸 사람
		text_Writer.text = string.Format("From. {0}", pkNote.Writer);
		
		if(pkNote.GiftInventory != null)
		{
			// Each item overwrites the same icon, so when there are several gifts only the last
			// one stays shown.
			foreach(ION.Simulation.CClientItem d in pkNote.GiftInventory.IterateContent())
			{
				itemIcon.SetSimulItem(d);
			}
		}
	}

	#region UI事件函数

	void OnClick_OK()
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
	public Unit_IconItem_WithName	itemIcon;

	#endregion
}
