/*
 * Confirmation box for deleting the current account: the user must type a fixed key into the
 * input, which Start clears.
 */
using UnityEngine;

public class View_MB_DeleteUser : View_PrefabBase
{
	#region 个人常量
	const string		c_strDeleteKey = "LittleLegends";
	#endregion
	
	#region 组件
	public UIInput		inputText;
	#endregion
	
	#region 页面显示/隐藏的函数
	protected override void Start()
	{
		if (IsStarted) {
			return;
		}
		base.Start();
		
		inputText.text	= string.Empty;
	}
	#endregion
	
	#region UI事件函数
	void	OnClick_DeleteUser()
	{
		ION.Rule.CDebugRule.Log( ION.Rule.LOG_TYPE.DEBUG, "OnClick_DeleteUser()" );
		string strText = inputText.text;
		// Only an exact, case-sensitive match closes the box and deletes the account. Empty input
		// and any other text each show a different system message.
		if (strText == c_strDeleteKey) {
			Close();
			NGUI_Main.Instance.PageController.DeleteCurrentAccount();
		}
		else if (string.IsNullOrEmpty(strText)) {
			Mgr_SystemMessage.SM( 410010031u );
		}
		else {
			Mgr_SystemMessage.SM( 410010032u );
		}
	}
	
	void	OnClick_Cancel()
	{
		Close();
	}
	#endregion

	public class Config : MBConfig
	{
		public override View_MessageBox.MB_Type	GetMBType()
		{
			return View_MessageBox.MB_Type.DeleteUser;
		}
		public override string	Message{  get{ return string.Empty; } }
	}	
}
