using UnityEngine;
using ION.Rule;
using ION.Simulation;
using ION;

public class View_NewFriend : View_MultiViewBase
{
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
