using UnityEngine;


/// <summary>
/// Dialog that offers one shortcut button; when the shortcut opens the cash shop, both the accept
/// and the close paths report the choice to Flurry.
/// </summary>
public class View_MB_Shortcut : View_PrefabBase
{
	public UILabel Text_Message;
	public UILabel Text_Shotcut;

	public class Config : MBConfig
	{
		public string				message;
		public ION.Rule.SHORT_CUT_TYPE	ShortcutType;
		public object				ShotcutData;
		public object				ShotcutData2;

		public bool bMission = false;

		public CALL_TYPE callType = CALL_TYPE.Unknown;

		public override View_MessageBox.MB_Type GetMBType()	{ return View_MessageBox.MB_Type.Shotcut; }
		public override bool IsMission() 					{ return bMission; }
		public override string Message						{ get { return message; } }
	}
	
	// 강제 결제 유도 타입
	public enum CALL_TYPE
	{
		Unknown = 0,
		BuyItem = 1,		// 조약돌이 필요합니다
		HeroAccelerate,		// 용사 긴급 치료 버튼
		UnitAccelerate,		// 전사 긴급 치료 버튼
		WorkAccelerate,		// 작업 긴급 처리 버튼
		WorkPay,			// 작업 50% 감소 버튼
		MissionClear,		// 미션 원정 클리어 버튼
		Revival,			// 전사 전체 지금 부활 버튼
		Recruit,			// 전사 모집 조약돌 버튼
		RadomRecruit,		// 랜덤 영입 전사 모집 조약돌 버튼 - 클라이언트  체크
		StatusAccelerate,	// 전사 상태 원터치 버튼
		EnterFiled,			// 원정 1~4개 입장 시 조약돌 버튼
		EnterDungeon,		// 계곡 난이도 1~4번 입장시 조약돌 버튼
		ChangeItem,			// 아이템 교환소 버튼
		AvatarUpgrade,		// 전사 승급 버튼
		MakePotion,			// 회복 포션 탭 버튼
		SkillTraining,		// 스킬 라이브러리 단축 버튼
		Training,			// 훈련소 긴급 훈련 버튼
		Prayer,				// 기과 단축 버튼
		UnitUpgrade,		// 전사 승급 시 - 클라이언트  체크
		ItemEnchant,		// 장착 장비 강화 시 - 클라이언트  체크
		ExtractWing,		// 장착 장비 골드 문양 추출 시 - 클라이언트  체크
		WorkGift,
		WorkCharge,
		WingUpgrade,
	};

	protected override void Start()
	{
		// Start may run more than once, so the labels and the beep only fire on the first run.
		if (IsStarted)
			return;		
		base.Start();
		
		Config config = (Config)UserData;
		
		Text_Message.text = config.message;
		UIHelper.SetText_ShortCut(Text_Shotcut, config.ShortcutType, config.ShotcutData);
		
		ION_GameSoundManager.PlaySoundOneshot( "Sound/FX/UI/Beep");
	}
	
	void OnClick_ShotCut()
	{
		// The dialog closes before the shortcut runs, so any view the shortcut opens is not closed
		// along with it.
		Close();

		Config config = (Config)UserData;
		UIHelper.OnClick_Shotcut(config.ShortcutType, config.ShotcutData, config.ShotcutData2);

		if(IsCashShop())
		{
			// ShotcutData2 must hold a boxed int whenever the target is the cash shop, or this
			// unboxing throws. A value of 3 picks the item-prompt event and any other value picks
			// the IAP-prompt event.
			int shortcutData = (int)config.ShotcutData2;
			if(shortcutData == 3)
				GameMain.This.SendFlurry(C2SFlurryScript.Event_ID.Game_ItemInducePopup_New.ToString(), config.callType.ToString(), C2SFlurryScript.ParamName.Yes.ToString());
			else
				GameMain.This.SendFlurry(C2SFlurryScript.Event_ID.Game_IAPInducePopup_New.ToString(), config.callType.ToString(), C2SFlurryScript.ParamName.Yes.ToString());
		}
	}

	void OnClick_Close()
	{
		if(IsCashShop())
		{
			Config config = (Config)UserData;
			// Same boxed-int rule as the accept path, so a "No" is logged under the same event as
			// a "Yes" would be.
			int shortcutData = (int)config.ShotcutData2;
			if(shortcutData == 3)
				GameMain.This.SendFlurry(C2SFlurryScript.Event_ID.Game_ItemInducePopup_New.ToString(), config.callType.ToString(), C2SFlurryScript.ParamName.No.ToString());
			else
				GameMain.This.SendFlurry(C2SFlurryScript.Event_ID.Game_IAPInducePopup_New.ToString(), config.callType.ToString(), C2SFlurryScript.ParamName.No.ToString());
		}
		Close();
	}

	/// <summary>
	/// True only for an OPEN_MENU shortcut whose ShotcutData unboxes to the cash-shop dialog id.
	/// </summary>
	private bool IsCashShop()
	{
		Config config = (Config)UserData;

		if(config.ShortcutType == ION.Rule.SHORT_CUT_TYPE.OPEN_MENU)
		{
			// Unboxing goes through int first, so ShotcutData must be a boxed int and not a boxed
			// UI_UNIT_ID.
			UI_UNIT_ID uiUnitID = (UI_UNIT_ID)(int)config.ShotcutData;
			if(uiUnitID == UI_UNIT_ID.Dlg_CashShop)
				return true;
		}

		return false;
	}

};
