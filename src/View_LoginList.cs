/*
 * Lists login IDs as clickable icons. Show builds the list through CreateList, and Clear destroys
 * every icon GameObject stored in m_list. Clicking an entry parses its label text as an unsigned
 * account number and starts a PC login with it unless in test mode, then closes the view.
 */
using UnityEngine;
using System.Collections;

public partial class View_LoginList : View_PrefabBase {

	public GameObject	prefabListIcon;
    public UIGrid       Grid_ID;
	public UIDragObject sampleDragObject;

	System.Collections.ArrayList	m_list = new System.Collections.ArrayList();

	public struct ID_Info
	{
		public	string		strUser;		//	계정
		public	string		strNickname;	//	닉네임
		public	ushort		pkShard;
		public	uint		pkAccount;
	}

	/// <summary>
    /// 页面显示/隐藏的函数
    /// </summary>
	#region 页面显示/隐藏的函数

    public override void Show() {
        base.Show();
        CreateList();
    }

	#endregion

	void		Clear()
	{
		foreach(GameObject go in m_list)
		{
			GameObject.DestroyImmediate(go);
		}
		m_list.Clear();
	}
	
	void		OnClick_ID(GameObject go)
	{
		if(NGUI_Main.IsTest == false)
		{
			NGUI_PageController_Login page = NGUI_Main.Instance.PageController as NGUI_PageController_Login;
            ION.Rule.CDebugRule.Assert(string.Empty, page != null);

			Icon_LoginList icon = go.GetComponent<Icon_LoginList>();
			string strID = icon.textLoginID.text;
			// Convert.ToUInt32 throws on text that is not a number within the uint range.
			uint	pkAccount = System.Convert.ToUInt32(strID);
			LoginPageForPC.This.DoLogin(pkAccount);
		}

		Close();
	}

	void		OnClick_Close()
	{
		Close();
	}
}
