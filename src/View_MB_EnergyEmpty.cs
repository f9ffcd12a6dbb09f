/*
 * Energy-empty message box that cannot be escaped; it shows the Config's message and beeps on
 * start. One button closes it and opens the gem tab of the cash shop. The other asks to return to
 * town through an OK/Cancel box whose callbacks are on Mgr_CallBack.
 */
using UnityEngine;

public class View_MB_EnergyEmpty : View_PrefabBase {
	public UILabel Text_Message;

	/********************************************************
	 *	Config
	 * ******************************************************/
	public class Config : MBConfig
	{
		public override View_MessageBox.MB_Type GetMBType () { return View_MessageBox.MB_Type.EnergyEmpty; }
		public override string Message { get{return message;} }
		public override bool IsCanEscape() { return false; }

		public string	message;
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

		ION_GameSoundManager.PlaySoundOneshot("Sound/FX/UI/Beep");
	}

	void OnClick_ShotCut()
	{
		Close();

		//	상점으로..
		UIHelper.OnClick_Shotcut(ION.Rule.SHORT_CUT_TYPE.OPEN_MENU, UI_UNIT_ID.Dlg_CashShop, (int)Dlg_CashShop.Type.GEM, true);
	}

	void OnClick_ReturnTown()
	{
		// The confirmation box is opened before this one closes; its OK goes to CB_ReturnToTown
		// and its Cancel goes to CB_ReturnToTown_Cancel.
		MessageBoxMgr.MB_OkCancel_CancelMessage( UIHelper.STR( 200021 ), Mgr_CallBack.This.gameObject, "CB_ReturnToTown", "CB_ReturnToTown_Cancel", null );
		Close();
	}
	
	/// <summary>
	/// Static check: true only when the message box dialog is found, is shown and currently holds
	/// the EnergyEmpty type.
	/// </summary>
	public static bool IsShowEnergyEmpty()
	{
		MyUIUnitBase rUnit = null;
        if (DlgMgr.instance.LookupUnit(UI_UNIT_ID.Dlg_MessageBox, ref rUnit))
        {
            Dlg_MessageBox rDlgMessageBox = rUnit as Dlg_MessageBox;
			return ( rDlgMessageBox.IsShow && rDlgMessageBox.GetMBType() == View_MessageBox.MB_Type.EnergyEmpty );
		}
		return false;
	}
}
