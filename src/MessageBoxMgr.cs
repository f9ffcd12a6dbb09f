/*
 * Builds configuration objects for the different message-box views and queues them with
 * Mgr_EventBox under the single Dlg_MessageBox unit, with or without a sound path. Public
 * overloads mostly resolve string-table IDs or fill defaults and then funnel into a few builders
 * such as MB_impl, the five-argument MB_Shortcut and the price variant. Callbacks are method names
 * on a target GameObject plus an optional user-data object, all carried in the config. The revival
 * helpers first inspect the current area and target actor, then queue nothing, show an error, or
 * switch to the arena variants.
 */
using UnityEngine;
using ION.Simulation;
using ION.Share;
using ION.Rule;		//SHORT_CUT_TYPE

public class MessageBoxMgr {

	/// <summary>
	/// Shared one-button builder: copies the message, callback target, method name and user data
	/// into a View_MessageBox config, keeps bExitGame false unlike MB_Exit, and queues it with the
	/// given sound path.
	/// </summary>
	static private void MB_impl(string message, string strSound, GameObject eventGameObject, string eventFunctionName, object userData)
	{
		View_MessageBox.Config			rConfig				= new View_MessageBox.Config();
		
		rConfig.message											= message;
		rConfig.Event_Target									= eventGameObject;
		rConfig.Event_FunctionName								= eventFunctionName;
		rConfig.UserData										= userData;
		rConfig.bExitGame										= false;

		Mgr_EventBox.AddQueue_Sound(UI_UNIT_ID.Dlg_MessageBox, rConfig, strSound);
	}

	/// <summary>
	/// Logs the callback name only when one is given, then queues with the beep sound; MB_OK builds
	/// the same box and differs only in its alerts sound.
	/// </summary>
	static public void MB_Error(string message, GameObject eventGameObject, string eventFunctionName, object userData)
	{
		if (!string.IsNullOrEmpty(eventFunctionName))
		{
			Debug.Log("MB_Error functionName : " + eventFunctionName);
		}
		MB_impl (message, "Sound/FX/UI/Beep", eventGameObject, eventFunctionName, userData);
	}

	static public void MB_Exit()
	{
		// Resolves a fixed string-table ID through UIHelper.STR and forwards to the message
		// overload.
		MB_Exit(UIHelper.STR(16));
	}

	/// <summary>
	/// Same config as MB_impl but with every callback field null and bExitGame true; the message is
	/// also logged at debug level before queueing.
	/// </summary>
	static public void MB_Exit(string message)
	{
		CDebugRule.Log(LOG_TYPE.DEBUG, message);

		View_MessageBox.Config			rConfig				= new View_MessageBox.Config();

		rConfig.message											= message;
		rConfig.Event_Target									= null;
		rConfig.Event_FunctionName								= null;
		rConfig.UserData										= null;
		rConfig.bExitGame										= true;
		Mgr_EventBox.AddQueue_Sound(UI_UNIT_ID.Dlg_MessageBox, rConfig, "Sound/FX/UI/Beep");
	}

	static public void MB_OK(string message, GameObject eventGameObject, string eventFunctionName, object userData = null)
	{
		MB_impl (message, "Sound/FX/UI/Alerts", eventGameObject, eventFunctionName, userData);
	}

	static public void MB_OK(string message)
	{
		// Queues an OK box with no callback target, method name or user data.
		MB_OK(message, null, null, null);
	}

	static public void MB_OK(uint nStringID)
	{
		MB_OK(UIHelper.STR(nStringID));
	}

	static public void MB_OK(BRASANOR_Text_Table_Manager.TextName eText)
	{
		MB_OK(BRASANOR_Text_Table_Manager.GetText(eText));
	}

	static public void MB_Error (string message)
	{
		MB_Error(message, null, null, null);		
	}

	static public void MB_Error (uint nStringID)
	{
		MB_Error(UIHelper.STR(nStringID));		
	}

	/// <summary>
	/// Fills only the message, leaving callback fields at the config defaults, and queues without a
	/// sound.
	/// </summary>
	static public void MB_NoSound(string message)
	{
		View_MessageBox.Config			rConfig				= new View_MessageBox.Config();
		
		rConfig.message											= message;

		Mgr_EventBox.AddQueue_NoSound(UI_UNIT_ID.Dlg_MessageBox, rConfig);
	}

	/// <summary>
	/// Unlike the other ID overloads, text comes from UITableHelper's message table rather than
	/// UIHelper.STR.
	/// </summary>
	static public void MB_NoSound(uint nStringID)
	{
		MB_NoSound(UITableHelper.instance.GetMessageText(nStringID));
	}

	//바로가기 메시지창
	static public void MB_Shortcut(uint nStringID, SHORT_CUT_TYPE type, object ShortcutData)
	{
		MB_Shortcut(UIHelper.STR(nStringID), type, ShortcutData);
	}

	//바로가기 메시지창
	static public void MB_Shortcut(string strMessage, SHORT_CUT_TYPE type, object ShortcutData)
	{
		// Passes null as second data and false for isMission.
		MB_Shortcut(strMessage, type, ShortcutData, null,false);
	}

	//메인열때
	static public void MB_MissionShortcut(string strMessage)
	{
		// Mission shortcuts pass 0 as second data and set isMission; OPEN_MAIN carries no first
		// data.
		MB_Shortcut(strMessage, SHORT_CUT_TYPE.OPEN_MAIN, null, 0, true);
	}

	//특정 미션열때
	static public void MB_MissionReward(string strMessage, uint idxMission)
	{
		// idxMission travels boxed as the first shortcut data.
		MB_Shortcut(strMessage, SHORT_CUT_TYPE.OPEN_MISSION, idxMission, 0, true);
	}

	//다양한 열기
	static public void MB_Shortcut(string strMessage, SHORT_CUT_TYPE type, object ShortcutData, object ShortcutData2, bool isMission)
	{
		// Central builder for the shortcut overloads above: copies message, type, both data
		// objects and the mission flag into a View_MB_Shortcut config and queues it without sound.
		View_MB_Shortcut.Config			rConfig				= new View_MB_Shortcut.Config();
		
		rConfig.message											= strMessage;
		rConfig.ShortcutType									= type;
		rConfig.ShotcutData										= ShortcutData;
		rConfig.ShotcutData2									= ShortcutData2;
		rConfig.bMission										= isMission;

		Mgr_EventBox.AddQueue_NoSound(UI_UNIT_ID.Dlg_MessageBox, rConfig);
	}

	/// <summary>
	/// Same fields as the silent builder plus callType, queued with the caller's sound; the gem,
	/// gold and energy shortage helpers go through here with the beep path.
	/// </summary>
	static public void MB_Shortcut_Sound(View_MB_Shortcut.CALL_TYPE eCallType, string strMessage, SHORT_CUT_TYPE type, object ShortcutData, object ShortcutData2, bool isMission, string strSound)
	{
		View_MB_Shortcut.Config			rConfig				= new View_MB_Shortcut.Config();
		
		rConfig.message											= strMessage;
		rConfig.ShortcutType									= type;
		rConfig.ShotcutData										= ShortcutData;
		rConfig.ShotcutData2									= ShortcutData2;
		rConfig.bMission										= isMission;
		rConfig.callType										= eCallType;
		
		Mgr_EventBox.AddQueue_Sound(UI_UNIT_ID.Dlg_MessageBox, rConfig, strSound);
	}


	static public void MB_OkCancel_CancelMessage(string message, GameObject eventGameObject, string eventOKFunctionName, string eventCancelFunctionName, object userData)
	{
		// Forwards with fCloseTime 0.
		MB_OkCancel_CancelMessage_HaveSelfCancel(message,eventGameObject,eventOKFunctionName,eventCancelFunctionName,userData,0);
	}

	/// <summary>
	/// The cancel method name is wired to both the left button and the time-over event, so the same
	/// method receives a cancel press and the fCloseTime expiry; the OK method goes on the right
	/// button, and bEscapeLeft is set.
	/// </summary>
	static public void MB_OkCancel_CancelMessage_HaveSelfCancel(string message, GameObject eventGameObject, string eventOKFunctionName, string eventCancelFunctionName, object userData, float fCloseTime)
	{
		View_MB_TwoButton.Config				rConfig				= new View_MB_TwoButton.Config();
		
		rConfig.message												= message;
		rConfig.Event_Target										= eventGameObject;
		rConfig.Event_FunctionName_Right							= eventOKFunctionName;
		rConfig.Event_FunctionName_Left								= eventCancelFunctionName;
		rConfig.strButtonTitle_Left									= UIHelper.STR(510000009);
		rConfig.strButtonTitle_Right								= UIHelper.STR(510000008);
		rConfig.bEscapeLeft											= true;
		rConfig.Event_FunctionName_TimeOver							= eventCancelFunctionName;
		rConfig.fCloseTime											= fCloseTime;
		rConfig.UserData											= userData;
		
		Mgr_EventBox.AddQueue_Sound(UI_UNIT_ID.Dlg_MessageBox, rConfig, "Sound/FX/UI/Normal_PopUp");
	}

	//해당 메소드 삭제하지 마시오. 여러함수에서 사용중입니다.
	static public void MB_Warring(string message, GameObject eventGameObject, string eventFunctionName, object userData)
	{
		// Stores the beep path in Mgr_EventBox's shared mb_sound_for_addqueue field before
		// queueing through MB_OkCancel, which passes the popup sound itself; how the two combine
		// is decided inside Mgr_EventBox.
		Mgr_EventBox.mb_sound_for_addqueue = "Sound/FX/UI/Beep";
		MB_OkCancel(message, eventGameObject, eventFunctionName, userData);
	}

	static public void MB_OkCancel(string message, GameObject eventGameObject, string eventFunctionName, object userData = null)
	{
		// Only the right button gets a callback; the left has a title but no method name, and
		// bEscapeLeft stays at the config default.
		View_MB_TwoButton.Config				rConfig				= new View_MB_TwoButton.Config();
		
		rConfig.message												= message;
		rConfig.Event_Target										= eventGameObject;
		rConfig.Event_FunctionName_Right							= eventFunctionName;
		rConfig.strButtonTitle_Left									= UIHelper.STR(510000009);
		rConfig.strButtonTitle_Right								= UIHelper.STR(510000008);
		rConfig.UserData											= userData;
		
		Mgr_EventBox.AddQueue_Sound(UI_UNIT_ID.Dlg_MessageBox, rConfig, "Sound/FX/UI/Normal_PopUp");		
	}

	static public void MB_OkCancel_Reverse(string message, GameObject eventGameObject, string eventFunctionName, object userData)
	{
		// Mirror of MB_OkCancel: the two title IDs swap sides and the callback moves to the left
		// button.
		View_MB_TwoButton.Config				rConfig				= new View_MB_TwoButton.Config();
		
		rConfig.message												= message;
		rConfig.Event_Target										= eventGameObject;
		rConfig.Event_FunctionName_Left								= eventFunctionName;
		rConfig.strButtonTitle_Left									= UIHelper.STR(510000008);
		rConfig.strButtonTitle_Right								= UIHelper.STR(510000009);
		rConfig.UserData											= userData;
		
		Mgr_EventBox.AddQueue_Sound(UI_UNIT_ID.Dlg_MessageBox, rConfig, "Sound/FX/UI/Normal_PopUp");		
	}

	static public void MB_TwoButton(View_MB_TwoButton.Config config)
	{
		// Queues a caller-built two-button config as given, with the popup sound.
		Mgr_EventBox.AddQueue_Sound(UI_UNIT_ID.Dlg_MessageBox, config, "Sound/FX/UI/Normal_PopUp");
	}

	//수량을 고르는 창
	static public void MB_CountGaugeBox( GameObject eventGameObject, string eventFunctionName, object UserData, int nStartCount, int nMaxCount, MONEY_TYPE eMoneyType )
	{
		// nStartCount and nMaxCount are copied as given; no range check is done here.
		View_MB_CountGauge.Config				rConfig				= new View_MB_CountGauge.Config();
		
		rConfig.Event_Target										= eventGameObject;
		rConfig.Event_ButtonFunctionName							= eventFunctionName;
		rConfig.nStartCount											= nStartCount;
		rConfig.nMaxCount											= nMaxCount;
		rConfig.UserData											= UserData;
		rConfig.eMoneyType											= eMoneyType;
		
		Mgr_EventBox.AddQueue_Sound(UI_UNIT_ID.Dlg_MessageBox, rConfig, "Sound/FX/UI/Normal_PopUp");
	}

	//PVP 패배시 부활
	static public void MB_Revival_PvP_Type1()
	{
		// Needs the live Dlg_MessageBox unit as the callback target; if lookup fails an error is
		// logged and nothing is queued.
		MyUIUnitBase rUI															= null;
		if(DlgMgr.instance.LookupUnit(UI_UNIT_ID.Dlg_MessageBox, ref rUI) == false)
		{
			CDebugRule.Error();
			return;
		}
		
		View_MB_TwoButton.Config				rConfig				= new View_MB_TwoButton.Config();
		string																strTmp				= UIHelper.STR(410040013);

		rConfig.message												= strTmp;
		rConfig.Event_Target										= rUI.gameObject;
		// The left button calls OnClick_Return on the message-box unit and is also the escape
		// choice; the right button has a title but no callback. Titles come from UI_STR, not STR.
		rConfig.Event_FunctionName_Left								= "OnClick_Return";
		rConfig.strButtonTitle_Left									= UIHelper.UI_STR(201000002);
		rConfig.strButtonTitle_Right								= UIHelper.UI_STR(201000003);
		rConfig.bEscapeLeft											= true;
		
		Mgr_EventBox.AddQueue_Sound(UI_UNIT_ID.Dlg_MessageBox, rConfig, "Sound/FX/UI/Normal_PopUp");
	}

	//PVP 패배시 동료 부활 해주기
	static public void MB_Revival_PvP_Type2(CSimulationIdentity idTarget)
	{
		// Guards in order: the target must be found as a CClientAvatar and be published, the local
		// hero must exist, and both must share a team index; only the team mismatch shows a
		// message, the other failures return silently.
		CClientAvatar rTarget														= null;
		if(CClientSimulationComponent.Instance.ActorManager.LookupActor(idTarget, ref rTarget) == false) return;
		if(rTarget.IsPublish == false) return;

		CClientActor rMyHero														= CClientSimulationComponent.Instance.Hero;
		if(rMyHero == null) return;

		//다른 팀이면 못합니다
		if(rMyHero.TeamIndex != rTarget.TeamIndex)
		{
			//다른팀동료를 선택 할수 없습니다.
			MB_Error(410040014);
			return;
		}

		MyUIUnitBase rUI															= null;
		if(DlgMgr.instance.LookupUnit(UI_UNIT_ID.Dlg_MessageBox, ref rUI) == false)
		{
			CDebugRule.Error();
			return;
		}

		string																strTmp				= UIHelper.STR(410040015, UIHelper.NickName(rTarget));
		// OnClick_RevivalTypeType2 on the message-box unit is set as the right-button callback,
		// with idTarget as user data.
		MB_OkCancel(strTmp, rUI.gameObject, "OnClick_RevivalTypeType2", idTarget);
	}




	//일반 던젼에서 죽었을때
	static public void MB_Revival_Type1()
	{
		// In an arena area (SortType RST_ARENA) the PvP variant is used instead; a null area falls
		// through to the dungeon revival box, queued with a default config.
		CClientArea																rArea														= CClientSimulationComponent.Instance.Area;
		if(rArea != null && rArea.SortType == AREA_SORT_TYPE.RST_ARENA)
		{
			//PvP에서 패배 했을시 부활 카드 사용
			MB_Revival_PvP_Type1();
			return;
		}

		
		View_MB_Revival_Type1.Config			rConfig				= new View_MB_Revival_Type1.Config();
	
		Mgr_EventBox.AddQueue_Sound(UI_UNIT_ID.Dlg_MessageBox, rConfig, "Sound/FX/UI/Normal_PopUp");
	}

	//던전에서 동료를 선택해서 죽었을때
	static public void MB_Revival_Type2(CSimulationIdentity idTarget)
	{
		CClientArea																rArea														= CClientSimulationComponent.Instance.Area;
		if(rArea != null && rArea.SortType == AREA_SORT_TYPE.RST_ARENA)
		{
			//PvP에서 패배 했을시 부활 카드 사용
			MB_Revival_PvP_Type2(idTarget);
			return;
		}

		// Unlike the arena path, a failed unit lookup here is silent. The target must be a
		// published avatar in CONDITION_DEATH, otherwise nothing is shown.
		MyUIUnitBase rUI															= null;
		if(DlgMgr.instance.LookupUnit(UI_UNIT_ID.Dlg_MessageBox, ref rUI) == true)
		{
			CClientAvatar rTarget													= null;
			if(CClientSimulationComponent.Instance.ActorManager.LookupActor<CClientAvatar>(idTarget, ref rTarget) == false) return;
			if(rTarget.IsPublish == false) return;
			//쓰러진 동료만 선택해야 합니다
			if(rTarget.ConditionType != CONDITION_TYPE.CONDITION_DEATH) return;


			// Starts at 0 and is filled by PriceHelp through ref before being copied into the
			// config with isGem false.
			int																	nGemPrice				= 0;
			rTarget.PriceHelp(ref nGemPrice);

			View_MB_OkCancel_Price.Config			rConfig				= new View_MB_OkCancel_Price.Config();
			string																strTmp				= UIHelper.STR(410040008, UIHelper.NickName(rTarget));
			rConfig.UserData											= idTarget;
			rConfig.message												= strTmp;
			rConfig.Event_Target										= rUI.gameObject;
			// A second method name, Refresh_RevivalType2, is registered on the same unit next to
			// the click handler.
			rConfig.Event_RefreshName									= "Refresh_RevivalType2";
			rConfig.Event_FunctionName									= "OnClick_RevivalTypeType2";
			rConfig.price												= nGemPrice;
			rConfig.isGem												= false;

			Mgr_EventBox.AddQueue_Sound(UI_UNIT_ID.Dlg_MessageBox, rConfig, "Sound/FX/UI/Normal_PopUp");
		}

	}

	static public void MB_OkCancel_Price_Reverse(string message, GameObject eventGameObject, string eventFunctionName, object userData, int price, bool isGem)
	{
		View_MB_OkCancel_Price.Config				rConfig				= MB_OkCancel_Price(message, eventGameObject, eventFunctionName, userData, price, isGem, true);
		rConfig.bReverse							= true;
	}
	static public void MB_OkCancel_Price(string message, GameObject eventGameObject, string eventFunctionName, object userData, int price, bool isGem = false)
	{
		// Discards the returned config; bEnough is passed as true.
		MB_OkCancel_Price(message, eventGameObject, eventFunctionName, userData, price, isGem, true);
	}

	static public void MB_Warring_Price(string message, GameObject eventGameObject, string eventFunctionName, object userData, int price, bool isGem)
	{
		// Same shared-sound step as MB_Warring, then the price box with bEnough true.
		Mgr_EventBox.mb_sound_for_addqueue = "Sound/FX/UI/Beep";
		MB_OkCancel_Price(message, eventGameObject, eventFunctionName, userData, price, isGem, true);
	}

	//가격이 포함된 취소확인창
	static public View_MB_OkCancel_Price.Config MB_OkCancel_Price(string message, GameObject eventGameObject, string eventFunctionName, object userData, int price, bool isGem, bool bEnough)
	{
		// The only price builder that returns its config, the same object it handed to the queue;
		// every price overload in this class passes bEnough true.
		View_MB_OkCancel_Price.Config			rConfig				= new View_MB_OkCancel_Price.Config();
		
		rConfig.message											= message;
		rConfig.Event_Target									= eventGameObject;
		rConfig.Event_FunctionName								= eventFunctionName;
		rConfig.UserData										= userData;
		rConfig.price											= price;
		rConfig.isGem											= isGem;
		rConfig.bEnough											= bEnough;

		Mgr_EventBox.AddQueue_Sound(UI_UNIT_ID.Dlg_MessageBox, rConfig, "Sound/FX/UI/Normal_PopUp");

		return rConfig;
	}


	static public string GetLevelupMessage(CClientAvatar rHero)
	{
		string													strMessage		= string.Empty;
		CActorText												rActorText		= null;
		// Returns an empty string when the hero's KindIndex has no actor-text row; otherwise
		// formats a string-table entry with the actor name and hero level.
		if(UITableHelper.instance.ActorTextTable.LookupData(rHero.KindIndex, ref rActorText) == true)
		{
			strMessage											= UIHelper.STR(123, rActorText.Name, rHero.Level);
		}
		return strMessage;
	}

	//화면 전체가 까맣게
	static public void MB_BlackScreen(GameObject eventGameObject, string eventFunctionName, object userData)
	{
		// Carries only the callback and user data, no message, and queues silently.
		View_MB_BlackScreen.Config			rConfig				= new View_MB_BlackScreen.Config();
		rConfig.Event_Target									= eventGameObject;
		rConfig.Event_FunctionName								= eventFunctionName;
		rConfig.UserData										= userData;
		Mgr_EventBox.AddQueue_NoSound(UI_UNIT_ID.Dlg_MessageBox, rConfig);
	}

	//젬 부족
	static public void MB_NoEnoughGem(uint idxMessage, View_MB_Shortcut.CALL_TYPE eCallType)
	{
		// Runs the tutorial check for the GEM shop type first, then queues a shortcut opening
		// Dlg_CashShop; the shop tab travels as the enum cast to int in the second data slot.
		Dlg_Tutorial.CheckTutorial_CachPopup(Dlg_CashShop.Type.GEM);

		MB_Shortcut_Sound(eCallType, UIHelper.STR(idxMessage),
			SHORT_CUT_TYPE.OPEN_MENU, UI_UNIT_ID.Dlg_CashShop, (int)Dlg_CashShop.Type.GEM, false, "Sound/FX/UI/Beep");
	}
	static public void MB_NoEnoughGem(View_MB_Shortcut.CALL_TYPE eCallType)
	{
		// Default-message overload; the gold and energy helpers below follow the same pattern with
		// their own shop type.
		MB_NoEnoughGem(410010014, eCallType);
	}


	//골드 부족
	static public void MB_NoEnoughGold(uint idxMessage, View_MB_Shortcut.CALL_TYPE eCallType)
	{
		Dlg_Tutorial.CheckTutorial_CachPopup(Dlg_CashShop.Type.GOLD);

		MB_Shortcut_Sound(eCallType, UIHelper.STR(idxMessage),
			SHORT_CUT_TYPE.OPEN_MENU, UI_UNIT_ID.Dlg_CashShop, (int)Dlg_CashShop.Type.GOLD, false, "Sound/FX/UI/Beep");
	}
	static public void MB_NoEnoughGold(View_MB_Shortcut.CALL_TYPE eCallType)
	{
		MB_NoEnoughGold(410010015, eCallType);
	}

	static public void MB_NoEnoughEnergy(string str, View_MB_Shortcut.CALL_TYPE eCallType)
	{
		// Takes ready text instead of a string ID, unlike the gem and gold helpers.
		Dlg_Tutorial.CheckTutorial_CachPopup(Dlg_CashShop.Type.ENERGY);

		MB_Shortcut_Sound(eCallType, str, 
			SHORT_CUT_TYPE.OPEN_MENU, UI_UNIT_ID.Dlg_CashShop, (int)Dlg_CashShop.Type.ENERGY, false, "Sound/FX/UI/Beep");
	}
	static public void MB_NoEnoughEnergy(View_MB_Shortcut.CALL_TYPE eCallType)
	{
		MB_NoEnoughEnergy(UIHelper.STR(410010022), eCallType);
	}

	//기력이 없어서 더이상 던전에 못들어갈때
	static public void MB_EmptyEnergy()
	{
		// Uses a dedicated View_MB_EnergyEmpty config with a string-table message, queued without
		// sound.
		View_MB_EnergyEmpty.Config						rConfig							= new View_MB_EnergyEmpty.Config();
		rConfig.message																	= UIHelper.STR(148);
		Mgr_EventBox.AddQueue_NoSound(UI_UNIT_ID.Dlg_MessageBox, rConfig);
	}

	static public void MB_Note_ItemType(CClientNote rNote, GameObject eventGameObject, string eventFunctionName)
	{
		// Note boxes pass the note itself as user data; the item and message variants differ only
		// in config type.
		View_MB_Note_Item.Config			rConfig				= new View_MB_Note_Item.Config();
		rConfig.UserData										= rNote;
		rConfig.Event_ButtonFunctionName						= eventFunctionName;
		rConfig.Event_Target									= eventGameObject;
		Mgr_EventBox.AddQueue_Sound(UI_UNIT_ID.Dlg_MessageBox, rConfig, "Sound/FX/UI/Normal_PopUp");
	}
	static public void MB_Note_MessageType(CClientNote rNote, GameObject eventGameObject, string eventFunctionName)
	{
		View_MB_Note_Message.Config			rConfig				= new View_MB_Note_Message.Config();
		rConfig.UserData										= rNote;
		rConfig.Event_ButtonFunctionName						= eventFunctionName;
		rConfig.Event_Target									= eventGameObject;
		Mgr_EventBox.AddQueue_Sound(UI_UNIT_ID.Dlg_MessageBox, rConfig, "Sound/FX/UI/Normal_PopUp");
	}

	//본인 확인을 위한 유저 이름을 확인창으로 하라네요.
	static public void MB_DeleteUser()
	{
		// Queues an empty config with the popup sound; no callback or message is set here.
		View_MB_DeleteUser.Config			rConfig				= new View_MB_DeleteUser.Config();
		Mgr_EventBox.AddQueue_Sound(UI_UNIT_ID.Dlg_MessageBox, rConfig, "Sound/FX/UI/Normal_PopUp");
	}
}
