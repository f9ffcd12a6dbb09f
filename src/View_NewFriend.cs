using UnityEngine;
using ION.Rule;
using ION.Simulation;
using ION;

public class View_NewFriend : View_MultiViewBase
{
	/// <summary>
	/// Tab IDs of this window (the Dlg_New_Friend unit), 1-based as View_MultiViewBase numbers its
	/// tabs; UIHelper.ShortcutData_TabIndex takes one to open the window on that tab.
	/// </summary>
	public enum eTAB
	{
		FRIEND_CALL = 3,
	}

	void OnClick_Hub()
	{
		UIOpenHelper.OpenHubWeb();
	}

	void OnClick_SMS()
	{
		string Message = UIHelper.STR(414000005, UIHelper.GetNickName());
		// An empty recipient leaves the choice of who to send to for the SMS composer.
		CNetworkRule.SendSMS(string.Empty, Message);
	}

	void OnClick_EMail()
	{
		string Message = UIHelper.STR(414000005, UIHelper.GetNickName());
		CNetworkRule.SendEMail( string.Empty, UIHelper.STR(414000017), Message);
	}
}
