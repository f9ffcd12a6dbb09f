/*
 * Static entry points that route text to the system-message unit registered with DlgMgr. Each call
 * does nothing unless NGUI_Main.IsLive, and nothing when DlgMgr has no unit under that id. SM
 * shows text at once, AddQueue queues it, and Accelerate forwards to the unit's own handling.
 */
using UnityEngine;

public class Mgr_SystemMessage : SystemMessageBase {
	//==================================================================================
	// 일반적인 Static Function
	//==================================================================================
	static public void Accelerate() {
		if ( NGUI_Main.IsLive ) {
			MyUIUnitBase BaseMgr = null;
			if(true == DlgMgr.instance.LookupUnit(UI_UNIT_ID.Mgr_SystemMessage, ref BaseMgr)) {
				Mgr_SystemMessage ThisMgr = BaseMgr as Mgr_SystemMessage;
				ThisMgr.Accelerate_impl();
			}
		}
	}
	
	static public void AddQueue(string message) {
		if ( NGUI_Main.IsLive ) {
			MyUIUnitBase BaseMgr = null;
			if(true == DlgMgr.instance.LookupUnit(UI_UNIT_ID.Mgr_SystemMessage, ref BaseMgr)) {
				Mgr_SystemMessage ThisMgr = BaseMgr as Mgr_SystemMessage;
				ThisMgr.AddQueue_impl(message);
			}
		}
	}
	
	static public void SM(string message) {
		// 로딩 완료 전가지 호출되던가, 씬변경에 문제가 생김.
		// 로딩화면에서 에러메시지가 출력됨.
		// 그래서 임시 처리..
		if ( NGUI_Main.IsLive ) {
			MyUIUnitBase BaseMgr = null;
			
			if(true == DlgMgr.instance.LookupUnit(UI_UNIT_ID.Mgr_SystemMessage, ref BaseMgr)) {
				Mgr_SystemMessage ThisMgr = BaseMgr as Mgr_SystemMessage;
				ThisMgr.SetMessage(message);
			}
		}
	}
    /// <summary>
    /// Resolves the string id through UIHelper.STR before showing it; the IsLive check repeats the
    /// one in SM(string).
    /// </summary>
    static public void SM(uint nStringID) {
        if (NGUI_Main.IsLive) {
			SM(UIHelper.STR(nStringID));
        }
    }

    /// <summary>
    /// Same as above, with the format arguments passed on to UIHelper.STR.
    /// </summary>
    static public void SM(uint nStringID, params object[] param) {
        if (NGUI_Main.IsLive) {
			SM(UIHelper.STR(nStringID, param));
        }
    }
	
	/// <summary>
	/// While the popup dialog is open the message goes to the popup itself; otherwise it is queued
	/// rather than shown at once.
	/// </summary>
	static public void SM_AfterPopup(string message) {
		if ( NGUI_Main.IsLive ) {
			MyUIUnitBase BaseMgr = null;
			
			if(true == DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_Popup, ref BaseMgr)) {
				Dlg_Popup PopupDlg = BaseMgr as Dlg_Popup;
				PopupDlg.SM(message);
				
			} else {
				Mgr_SystemMessage.AddQueue(message);
			}
		}
	}
}
