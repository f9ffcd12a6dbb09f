/*
 * Static helpers that, while the UI is live, look up the unit registered under the Mgr_Tip id in
 * DlgMgr and forward a clear or a message to it.
 */
using UnityEngine;

public class Mgr_Tip : SystemMessageBase {
	static public void ClearTip() {
		if ( NGUI_Main.IsLive ) {
			MyUIUnitBase BaseMgr = null;
			if(true == DlgMgr.instance.LookupUnit(UI_UNIT_ID.Mgr_Tip, ref BaseMgr)) {
				Mgr_SystemMessage ThisMgr = BaseMgr as Mgr_SystemMessage;
				ThisMgr.ClearText();
			}
		}
	}

	static public void Tip(string message) {
		if ( NGUI_Main.IsLive ) {
			MyUIUnitBase BaseMgr = null;
			
			if(true == DlgMgr.instance.LookupUnit(UI_UNIT_ID.Mgr_Tip, ref BaseMgr)) {
				Mgr_SystemMessage ThisMgr = BaseMgr as Mgr_SystemMessage;
				ThisMgr.SetMessage(message);
			}
		}
	}
}
