/*
 * Shows one entry in the invite list: nickname, face, and a mark telling a hub user apart from a
 * Facebook user. CheckLock runs from both Init and Refresh. It reads the day of the last invite to
 * this user from the account options and locks the row while the cool-down since that invite is
 * still running. The face atlas loads lazily, once, when the sprite first becomes visible in a
 * panel.
 */
using UnityEngine;
using ION;

public class Unit_NewFriend_Invite : MonoBehaviour
{
	public UILabel				TextLevel;
	public UILabel				TextName;
	public UISprite				FaceSprite;

	public GameObject			LockObj;
	public GameObject			CanObj;
	public UILabel				textLock;

	public UIButtonScale buttonScale;
	public GameObject objHubMark;
	public GameObject objFacebookMark;

	public string NickName				{ get { return m_User.NickName; } }
	public string UID					{ get { return m_User.UID; } }
	public bool   IsFacebook			{ get { return m_User.IsFacebook; } }
	public bool   IsLock 				{ get { return m_bLock; } }

	public int NextDay 					{ get { return m_NextDay; } }

	bool m_bLoadAtlas = false;

	private DRATADEXHub2Script.iFriend m_User = null;

	private bool m_bLock;
	/// <summary>
	/// Whole days left before this user can be invited again. It is only written when an earlier
	/// invite was found.
	/// </summary>
	private int  m_NextDay;


	public void Init(DRATADEXHub2Script.iFriend user)
	{
		m_User                  = user;

		UIHelper.ClearLabel(TextLevel);
		TextName.text			= UIHelper.NickName(m_User.NickName);

		CheckLock();

		NGUITools.SetActive(objHubMark, !user.IsFacebook);
		NGUITools.SetActive(objFacebookMark, user.IsFacebook);
	}

	public void Refresh()
	{
		CheckLock();
	}

	public void CheckFaceImage(UIPanel panel)
	{
		if(m_bLoadAtlas == false)
		{
			if(panel.IsVisible(FaceSprite))
			{
				UIAtlas friendFaceAtlas	= UIHelper.GetFriendFaceAtlas(m_User.UID, true);
				FaceSprite.atlas		= friendFaceAtlas;

				m_bLoadAtlas			= true;
			}
		}
	}

	public void RefreshPanel()
	{
		FaceSprite.SetChanged = true;
	}

	public void CheckLock()
	{
		m_bLock = false;
		string timeTextt = string.Empty;

		if(NGUI_Main.IsTest == false)
		{
			// The per-user key holds the day of the last invite, counted from UIHelper.BagicTime.
			// A value of zero or less means no invite is on record, and the row stays unlocked.
			string keyName	= string.Format(View_New_Friend_Invite.FriendInviteTimeKey, m_User.UID);
			int lastData	= ION.CClientOption.Instance.GetAccountOption(ION.CClientOption.Instance.User, keyName);
			if(lastData > 0)
			{
				System.DateTime inviteTime		= UIHelper.BagicTime.AddDays(lastData + View_New_Friend_Invite.NextCanMessageDay);
				System.TimeSpan diffDay			= inviteTime - System.DateTime.Now;
				// The cast truncates. With 2.7 days left this is 2 and the row locks. With 0.5
				// days left it is 0 and the row stays open.
				m_NextDay						= (int)diffDay.TotalDays;
				if(m_NextDay > 0)
				{
					m_bLock = true;
					timeTextt = UIHelper.STR(414000008, m_NextDay);
				}
			}
		}

		if(m_bLock)
		{
			if(LockObj != null) NGUITools.SetActive(LockObj, true);
			if(textLock != null) textLock.text = timeTextt;
			if(CanObj != null) NGUITools.SetActive(CanObj, false);

			// A locked row still accepts clicks, but its button plays the error sound instead.
			buttonScale.IsErrorSound = true;
		}
		else
		{
			if(LockObj != null) NGUITools.SetActive(LockObj, false);
			if(CanObj != null) NGUITools.SetActive(CanObj, true);

			buttonScale.IsErrorSound = false;
		}
	}
}
