/*
 * Options screen. Show writes the version and user id labels, swaps the logout button for a guest
 * variant when the client is a guest, and sets each toggle slider from the stored options. The
 * sliders act as on/off switches in which 0 means enabled and 1 means disabled. The change
 * handlers store a value of 0.5 or below as true, and the release handler snaps the slider to 0 or
 * 1. The other handlers open confirm boxes whose callbacks delete the user or log out, or they
 * open links and popups.
 */
using UnityEngine;

using ION;
using ION.Rule;
using ION.Share;

public class View_Option : View_PrefabBase
{
	public UILabel Text_VersionCode;
	public UILabel Text_Kakao_UserID;

	public UISlider sliderBGM;
	public UISlider sliderSound;
	public UISlider sliderAddFriend;
	public UISlider sliderGraphicQuality;
	public UISlider sliderInvite;
	public UISlider sliderPush;

	public GameObject obj_Logout_Normal;
	public GameObject obj_Logout_Guest;

	private bool m_bInited;
	/// <summary>
	/// Limits the guest label to a single shift, because Show can run many times and Translate
	/// moves the label relative to where it already is.
	/// </summary>
	private bool m_bGuestLabelShifted;


	public override void Show()
	{
		base.Show();

		Text_VersionCode.text = UIHelper.GetVersionString();
		Text_Kakao_UserID.text = UIHelper.UI_STR(413000008, UIHelper.GetUID());

		if ( CClientOption.Instance.IsGuest )
		{
			NGUITools.SetActive(obj_Logout_Normal, false);
			NGUITools.SetActive(obj_Logout_Guest, true);

			obj_Logout_Guest.GetComponentInChildren<UISlicedSprite>().color = Color.white;
			obj_Logout_Guest.GetComponentInChildren<UILabel>().color = new Color(0.3f, 0.25f, 0.2f, 1f);
			if ( false == m_bGuestLabelShifted )
			{
				obj_Logout_Guest.GetComponentInChildren<UILabel>().transform.Translate(-0.05f, 0f, 0f);
				m_bGuestLabelShifted = true;
			}
			// Disables the second UISprite found under the guest object, so the object needs at
			// least two sprites.
			obj_Logout_Guest.GetComponentsInChildren<UISprite>()[1].enabled = false;
		}
		else
		{
			NGUITools.SetActive(obj_Logout_Normal, true);
			NGUITools.SetActive(obj_Logout_Guest, false);
		}

		InitValue();
	}

	public override void Refresh()
	{
		base.Refresh();

		InitValue();
	}

	private void InitValue()
	{
		// Set before the sliders are moved, so any change events raised here are accepted; they
		// write back the values that were just read.
		m_bInited = true;
		CDebugRule.Log(LOG_TYPE.DEBUG, "InitValue()");
		if ( sliderBGM )
		{
			// Inverted mapping: an enabled option puts the slider at 0, a disabled one at 1.
			sliderBGM.sliderValue = NGUI_Main.ClientOption.BGM ? 0f : 1f;
			sliderBGM.ForceUpdate();
		}
		if ( sliderSound )
		{
			CDebugRule.Log(LOG_TYPE.DEBUG, "Sound : " + NGUI_Main.ClientOption.SOUND);
			sliderSound.sliderValue = NGUI_Main.ClientOption.SOUND ? 0f : 1f;
			sliderSound.ForceUpdate();
		}
		if ( sliderAddFriend )
		{
			sliderAddFriend.sliderValue = NGUI_Main.ClientOption.AddFriendMessage ? 0f : 1f;
			sliderAddFriend.ForceUpdate();
		}
		if ( sliderGraphicQuality )
		{
			sliderGraphicQuality.sliderValue = GameMain.ms_bUseReduceEffect ? 0f : 1f;
			sliderGraphicQuality.ForceUpdate();
		}
		if ( sliderInvite )
		{
			sliderInvite.sliderValue = NGUI_Main.ClientOption.InviteMessage ? 0f : 1f;
			sliderInvite.ForceUpdate();
		}
		if ( sliderPush )
		{
			sliderPush.sliderValue = NGUI_Main.ClientOption.Push ? 0f : 1f;
			sliderPush.ForceUpdate();
		}
	}

	private void OnClick_Close()
	{
		Close();
	}

	private void OnClick_Remove()	{	CheckDeleteUserID();	}
	private void CheckDeleteUserID()
	{
		// The message box calls ReCheckDeleteUserID by name on this object, which opens the
		// delete-user box as a second step.
		MessageBoxMgr.MB_OkCancel(UIHelper.STR(410060001), gameObject, "ReCheckDeleteUserID");
	}
	private void ReCheckDeleteUserID() { MessageBoxMgr.MB_DeleteUser(); }

	private void OnClick_LoginPage()
	{
		MessageBoxMgr.MB_OkCancel(UIHelper.STR(200023), gameObject, "DoGotoLoginPage");
	}
	private void DoGotoLoginPage()
	{
		NGUI_Main.Instance.PageController.LogOut();
	}

	private void OnSliderChange_AddFriend(float fValue)
	{
		// Each handler ignores events until NGUI_Main is live, the view is shown and InitValue has
		// run, so slider events before that do not change the stored options.
		if ( NGUI_Main.IsLive == false )		return;
		if ( IsShow == false )		return;
		if ( false == m_bInited )		return;
		// Example: a slider at 0.3 or at exactly 0.5 stores true; at 0.7 it stores false.
		NGUI_Main.ClientOption.AddFriendMessage = (fValue <= 0.5f);
	}
	private void OnSliderChange_Invite(float fValue)
	{
		if ( NGUI_Main.IsLive == false )		return;
		if ( IsShow == false )		return;
		if ( false == m_bInited )		return;
		NGUI_Main.ClientOption.InviteMessage = (fValue <= 0.5f);
	}
	private void OnSliderChange_Sound(float fValue)
	{
		if ( NGUI_Main.IsLive == false )		return;
		if ( IsShow == false )		return;
		if ( false == m_bInited )		return;
		CDebugRule.Log(LOG_TYPE.DEBUG, "Set Slider Sound : " + fValue);
		NGUI_Main.ClientOption.SOUND = (fValue <= 0.5f);
		CDebugRule.Log(LOG_TYPE.DEBUG, "Sound : " + NGUI_Main.ClientOption.SOUND);
	}
	private void OnSliderChange_BGM(float fValue)
	{
		if ( NGUI_Main.IsLive == false )		return;
		if ( IsShow == false )		return;
		if ( false == m_bInited )		return;
		NGUI_Main.ClientOption.BGM = (fValue <= 0.5f);
	}
	private void OnSliderChange_Push(float fValue)
	{
		if ( NGUI_Main.IsLive == false )		return;
		if ( IsShow == false )		return;
		if ( false == m_bInited )		return;
		NGUI_Main.ClientOption.Push = (fValue <= 0.5f);
	}
	private void OnSliderChange_GraphicQuality(float fValue)
	{
		if ( NGUI_Main.IsLive == false )		return;
		if ( IsShow == false )		return;
		if ( false == m_bInited )		return;
		GameMain.UseReduceEffect = (fValue <= 0.5f);
	}
	private void OnSliderRelease(GameObject go)
	{
		UISlider uiSlider = UISlider.current;
		// Snaps to the nearer end: 0.49 becomes 0 and 0.5 becomes 1, then ForceUpdate applies the
		// new value.
		if ( uiSlider.sliderValue < 0.5f )		uiSlider.sliderValue = 0f;
		else	uiSlider.sliderValue = 1f;
		uiSlider.ForceUpdate();
	}

	private void OnClick_LinkAgreePage()
	{
		CDebugRule.Log(LOG_TYPE.DEBUG, "OnClick_LinkAgreePage()");
		
		// A build flagged as a shopping test version opens the download link instead of the user
		// agreement.
		if ( VersionSetting.ms_bShppingTestVersion )
		{
			Application.OpenURL(URLs.DOWNLOAD);
		}
		else
		{
			Application.OpenURL(URLs.USER_AGREEMENT);
		}
	}

	private void OnClick_Language()	{	UIOpenHelper.OpenPopup_Localize();	}

	private void OnClick_Hub() { UIOpenHelper.OpenGuestToHubID(); }

}
