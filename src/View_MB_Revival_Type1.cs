/*
 * Revival choice box shown while the hero is dead. Start fills in the wait-time message and the
 * gem price from the hero. Refresh closes the box once there is no hero or the hero is no longer
 * dead. Revive and return each open an OK/Cancel confirmation whose OK calls a Mgr_CallBack
 * method, then close; wait just closes.
 */
using UnityEngine;

public class View_MB_Revival_Type1 : View_PrefabBase {

	public UILabel Text_Message;		//	"클릭해서 즉시 부활하기\n{0}분 후에 아래에서 부활"
	public UILabel Text_Gem;
	/********************************************************
	 *	Config
	 * ******************************************************/
	public class Config : MBConfig
	{
		public override View_MessageBox.MB_Type GetMBType () { return View_MessageBox.MB_Type.RevivalType1; }
		public override string Message { get{return string.Empty;} }
	}


	/********************************************************
	 *	초기화와 관련.
	 * ******************************************************/
	protected override void 	Start ()
	{
		if(IsStarted == true)
			return;
		base.Start();

		ION.Simulation.CClientAvatar	rHero = ION.Simulation.CClientSimulationComponent.Instance.Hero;
		// Without a hero, both labels keep whatever text they already had.
		if(rHero != null)
		{
			string strMessage = UIHelper.STR( 410040007, UIHelper.GetTimeString( rHero.MinuteRevival() ) );
			Text_Message.text = strMessage;
			// PriceRevival writes the price through ref; starting at 0 means the label shows 0 if
			// the call leaves it unchanged.
			int nPrice = 0;
			rHero.PriceRevival( ref nPrice );
			Text_Gem.text = nPrice.ToString();
		}
	}
	
	public override void Refresh()
	{
		base.Refresh();
		
		ION.Simulation.CClientAvatar	rHero = ION.Simulation.CClientSimulationComponent.Instance.Hero;
		if( rHero == null || rHero.ConditionType != ION.Rule.CONDITION_TYPE.CONDITION_DEATH )
		{
			Close();
		}
	}

	void OnClick_Revival()
	{
		// 边센活하시겠습니까?
		string strMessage = UIHelper.STR( 200028 );
		// The confirmation is opened before this box closes, and only its OK has a callback.
		MessageBoxMgr.MB_OkCancel(strMessage, Mgr_CallBack.This.gameObject, "CB_Revival", null);		
		Close();
	}
	
	void OnClick_Wait()
	{
		Close();
	}

	void OnClick_Return()
	{
		// 환さ가시겠습니까?
		string strMessage = UIHelper.STR( 200021 );
		// Same pattern as revival: the confirmation's OK goes to CB_ReturnToTown, with no cancel
		// callback.
		MessageBoxMgr.MB_OkCancel(strMessage, Mgr_CallBack.This.gameObject, "CB_ReturnToTown",null);
		
		Close();
	}
}
