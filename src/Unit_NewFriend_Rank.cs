/*
 * Shows one row of the friend ranking: rank number with a gold, silver or bronze background for
 * places 1 to 3, CP, level, face, nickname, and the friend-toggle and energy-gift buttons.
 * SetFriend fills the row. If the hero type is 0, the row stands for the local player and sets
 * m_bHero. Otherwise it keeps the friend's identity, and RefreshCard, the click handlers and
 * IsValid use that identity to look the friend up again in the land's friend inventory. The
 * energy-gift button and the friend toggle each open a send path that sets a shared UISavedValue
 * flag. Once set, that flag blocks further clicks of the same kind.
 */
using UnityEngine;
using ION.Simulation;
using ION;

public class Unit_NewFriend_Rank : UnityEngine.MonoBehaviour
{
	public UILabel textRankNumber;			//랭크
	public UISprite FaceSprite;				//캐릭터 Face
	public UILabel textNickname;			//닉네임
	public UILabel textLevel;				//레벨
	public UILabel textCP;					//CP
	public GameObject HeroBackground;		//본인 배경
	public GameObject FriendBackground;		//친구 배경
	public GameObject RankBackground_Gold;	//금 배경
	public GameObject RankBackground_Silver;//은 배경
	public GameObject RankBackground_Blonze;//동 배경
	public FriendEnergyButtonMgr energyButtonMgr;		//조약돌 주는 버튼
	public GameObject helpButtonMgr;				//star버튼
	public GameObject realFriendOn;						//친구 버튼
	public GameObject realFriendOff;							

	private ION.Simulation.CSimulationIdentity m_idFriend;			// Friend Identity

	/// <summary>
	/// True once SetFriend has shown the player's own row. The player's own row has no friend
	/// identity, so RefreshCard skips it and IsValid accepts it.
	/// </summary>
	private bool m_bHero;											// Hero Flag

	void Start()
	{
	}

	void Update()
	{
	}

	void Clear()
	{

	}

	/// <summary>
	/// Card를 Refresh 한다.
	/// </summary>
	public void RefreshCard()
	{
		// The player's own row has nothing to refresh.
		if(m_bHero) {return;}

		CClientFriend Friend = null;
		if (LookupFriend(ref Friend) == false)
		{
			return;
		}

		// Only avatar friends get the help button, the friend toggle and the gift-time check.
		// Other sort types have those buttons hidden.
		bool isState = Friend.SortType == ION.Rule.FRIEND_SORT_TYPE.FST_AVATAR;

		energyButtonMgr.SetShow(UISavedValue.IsShowKakaoEnergy);
		if(UISavedValue.IsShowKakaoEnergy && isState)
			SetEnergyButton_impl(Friend);

		if(isState)
		{
			NGUITools.SetActive(helpButtonMgr, true);
			bool is_admit = Friend.StateType == ION.Rule.FRIEND_STATE_TYPE.FS_ADMIT;
			NGUITools.SetActive(realFriendOn, is_admit);
			NGUITools.SetActive(realFriendOff, !is_admit);
		}
		else
		{
			NGUITools.SetActive(helpButtonMgr, false);
			NGUITools.SetActive(realFriendOn, false);
			NGUITools.SetActive(realFriendOff, false);
		}
	}

	public void SetFriend(View_New_Friend_Rank.FriendInfo friendInfo, int nRank)
	{
		// Ranks 1 to 3 each turn on one medal background. Any other rank turns all three off.
		switch(nRank)
		{
		case 1:
			NGUITools.SetActive(RankBackground_Gold, true);
			NGUITools.SetActive(RankBackground_Silver, false);
			NGUITools.SetActive(RankBackground_Blonze, false);
			break;
		case 2:
			NGUITools.SetActive(RankBackground_Gold, false);
			NGUITools.SetActive(RankBackground_Silver, true);
			NGUITools.SetActive(RankBackground_Blonze, false);
			break;
		case 3:
			NGUITools.SetActive(RankBackground_Gold, false);
			NGUITools.SetActive(RankBackground_Silver, false);
			NGUITools.SetActive(RankBackground_Blonze, true);
			break;
		default:
			NGUITools.SetActive(RankBackground_Gold, false);
			NGUITools.SetActive(RankBackground_Silver, false);
			NGUITools.SetActive(RankBackground_Blonze, false);
			// Only ranks outside 1 to 3 set the label color. The top three keep whatever color the
			// label already has.
			textRankNumber.color = UnityEngine.Color.white;
			break;
		}

		textRankNumber.text = nRank.ToString();

		int nCP = friendInfo.uCp;
		textCP.text = UIHelper.UI_STR(180000002, UIHelper.MoneyNumber(nCP));

		textLevel.text = friendInfo.uLevel.ToString();

		//1차 용사(히어로)
		if((int)friendInfo.eHeroType == 0)
		{
			// Own row: the face comes from the logged-in user's id, and all friend-only buttons
			// are hidden.
			m_bHero = true;
			string User = ION.CClientOption.Instance.User;
			UIAtlas friendFaceAtlas	= UIHelper.GetFriendFaceAtlas(User, true);
			FaceSprite.atlas			= friendFaceAtlas;
			textNickname.text = UIHelper.GetNickName();
			NGUITools.SetActive(HeroBackground, true);
			NGUITools.SetActive(FriendBackground, false);
			NGUITools.SetActive(helpButtonMgr, false);
			NGUITools.SetActive(realFriendOn, false);
			NGUITools.SetActive(realFriendOff, false);
		}
		else
		{
			// The cast assumes rAvatar is a CClientFriend. The next line reads it with no null
			// check.
			CClientFriend Friend = friendInfo.rAvatar as CClientFriend;

			bool isState = Friend.SortType == ION.Rule.FRIEND_SORT_TYPE.FST_AVATAR;

			m_idFriend = Friend.Self;

			textNickname.text = UIHelper.NickName(Friend);
			// Avatar friends get their face atlas. Other sort types keep the sprite's current
			// atlas and use the friend background.
			if(isState) {
				UIAtlas friendFaceAtlas = UIHelper.GetFriendFaceAtlas(Friend.User, true);
				FaceSprite.atlas		= friendFaceAtlas;
			}

			NGUITools.SetActive(HeroBackground, isState);
			NGUITools.SetActive(FriendBackground, !isState);

			if(isState)
			{
				bool is_admit = Friend.StateType == ION.Rule.FRIEND_STATE_TYPE.FS_ADMIT;
				NGUITools.SetActive(helpButtonMgr, true);
				NGUITools.SetActive(realFriendOn, is_admit);
				NGUITools.SetActive(realFriendOff, !is_admit);
			}
			else
			{
				NGUITools.SetActive(helpButtonMgr, false);
				NGUITools.SetActive(realFriendOn, false);
				NGUITools.SetActive(realFriendOff, false);
			}
		}

		// The gift button's visibility follows the saved setting for every row, including the
		// player's own row.
		energyButtonMgr.SetShow(UISavedValue.IsShowKakaoEnergy);
		if(UISavedValue.IsShowKakaoEnergy) 
			SetEnergyButton(friendInfo);
	}

	
	/// <summary>
	/// 캐릭터 얼굴 이미지를 설정한다.
	/// </summary>
	public void SetFaceSprite(string strUser)
	{
		// Spaces are removed before comparing with the player's own UID. For example, "ab c"
		// matches a UID "abc" and shows the player's own image.
		strUser = strUser.Replace(" ", string.Empty);
		if(UIHelper.GetUID() == strUser) // 본인이면.
		{
			UIAtlas galrarexFaceAtlas = UIHelper.GetGalrarexImage();
			FaceSprite.atlas = galrarexFaceAtlas;
		}
		else
		{
			UIAtlas friendFaceAtlas	= UIHelper.GetFriendFaceAtlas(strUser, true);
			FaceSprite.atlas = friendFaceAtlas;
		}
	}

	private void SetEnergyButton(View_New_Friend_Rank.FriendInfo friendInfo)
	{
		// Picks the button state in order: own row gives Hero_On, an NPC friend gives Npc, and
		// anything else goes on to the time check.
		if((int)friendInfo.eHeroType == 0)
		{
			FriendEnergyButtonMgr.KAKAO_BUTTON_TYPE type = FriendEnergyButtonMgr.KAKAO_BUTTON_TYPE.Hero_On;
			energyButtonMgr.SetType(type);
			return;
		}

		CClientFriend Friend = friendInfo.rAvatar as CClientFriend;
		if(Friend.SortType == ION.Rule.FRIEND_SORT_TYPE.FST_NPC)
		{
			energyButtonMgr.SetType(FriendEnergyButtonMgr.KAKAO_BUTTON_TYPE.Npc);
			return;
		}

		SetEnergyButton_impl(Friend);
	}

	private void SetEnergyButton_impl(CClientFriend rFriend)
	{
		if(UISavedValue.IsShowKakaoEnergy)
		{
			FriendEnergyButtonMgr.KAKAO_BUTTON_TYPE type = FriendEnergyButtonMgr.KAKAO_BUTTON_TYPE.Normal;

			int time = UIHelper.GetEnergyGiveRemainTime(rFriend.AccountKey.ToString());
			// Any remaining time of zero or more counts as already sent. Only a negative value
			// leaves the button as Normal.
			if(time >= 0)
				type = FriendEnergyButtonMgr.KAKAO_BUTTON_TYPE.Already;

			energyButtonMgr.SetType(type);
		}
	}
	
	public void OnClick_Energy()
	{
		// After a gift has been sent, further clicks are ignored.
		if(UISavedValue.IsSended_EnergyGift) return;

		CClientFriend Friend = null;
		if (LookupFriend(ref Friend) == false)
		{
			return;
		}

		if(energyButtonMgr.IsCanSendKakaoMessage)
		{
			SendEnergyToFriend();
		}
		else
		{
			int time = UIHelper.GetEnergyGiveRemainTime(Friend.AccountKey.ToString());
			// When no time is left, the button is refreshed and the message shows 0. Otherwise it
			// shows how long until the next gift is allowed.
			if(time <= 0)
			{

				time = 0;
				SetEnergyButton_impl(Friend);
			}

			string timeString		= UIHelper.GetGiveTimeString(time);
			string timeStringMsg	= UIHelper.STR(500010021, timeString);
			MessageBoxMgr.MB_Error(timeStringMsg);
		}
	}

	private void SendEnergyToFriend()
	{
		CClientFriend Friend = null;
		if (LookupFriend(ref Friend) == false)
		{
			return;
		}

		string strFromAccountKey			= string.Empty;
		string strFromID					= string.Empty;
		string strGift						= string.Empty;

		strFromAccountKey					= CClientOption.Instance.User;
		strFromID							= CClientOption.Instance.Nickname;

		strGift = UIHelper.STR(414000003, UIHelper.NickName(CClientOption.Instance.Nickname));

		// Sends the gift post to the friend's account key, with this player as sender, a localized
		// message, and the fixed item code and count.
		if(CClientSimulationComponent.Instance.SendFriendPost(Friend.AccountKey,
				//	 보낸사람ID		 보낸사람 이름		메세지(내용)
				strFromAccountKey, strFromID,			strGift,
				// 아이템 코드, 개수. 1 고정
				90019, 1) == false)
		{
			ION.Rule.CDebugRule.Error();
			return;
		}

		// The send time is saved per account key, so GetEnergyGiveRemainTime can later report the
		// cool-down for this friend.
		UIHelper.SaveEnergyGiveTime(Friend.AccountKey.ToString());
		UISavedValue.IsSended_EnergyGift = true;
	}

	public bool LookupFriend(ref CClientFriend rFriend)
	{
		if (m_idFriend != null && !m_idFriend.IsEmpty())
		{
			var rLand = CClientSimulationComponent.Instance.Land;
			return rLand.FriendInventory.LookupContent<CClientFriend>(m_idFriend, ref rFriend);
		}

		return false;
	}

	// is friend 토글
	void OnClick_ToggleFriend()
	{
		// Clicks are ignored while a friend request or removal is pending.
		if(UISavedValue.IsSended_FriendRequest) return;

		CClientFriend Friend = null;
		if (LookupFriend(ref Friend) == true)
		{
			if (Friend.StateType == ION.Rule.FRIEND_STATE_TYPE.FS_ADMIT)
			{
				string Message = UIHelper.STR(410020013, UIHelper.NickName(Friend));
				MessageBoxMgr.MB_OkCancel(Message, this.gameObject, "DoSendFriendDisown", Friend);
			}
			else
			{
				// New requests are refused once the player already has 30 admitted friends.
				if (UIHelper.GetAdmitFriendCount() >= 30)
				{
					MessageBoxMgr.MB_Error(ION.Rule.MS_EVENT_TYPE.MSET_OVER_30_FRIEND_EVENT);
					return;
				}

				string Message = UIHelper.STR(410020012, UIHelper.NickName(Friend));
				// The confirm box calls the handler by its string name, so DoSendFriendRequest and
				// DoSendFriendDisown must keep those names.
				MessageBoxMgr.MB_OkCancel(Message, this.gameObject, "DoSendFriendRequest", Friend);
			}
		}
	}

	void DoSendFriendRequest(CClientFriend rFriend)
	{
		if ( ION.CClientOption.Instance.IsGuest)
		{
			MessageBoxMgr.MB_Error(ION.Rule.MS_EVENT_TYPE.MSET_GUEST_DISABLED_EVENT);
            return;
		}

        // A request is addressed by the friend's user id, while a removal uses the simulation
        // identity.
        if (!CClientSimulationComponent.Instance.SendFriendRequest(rFriend.User))
        {
            ION.Rule.CDebugRule.Error();
            return;
        }

		UISavedValue.IsSended_FriendRequest = true;
    }

    void DoSendFriendDisown(CClientFriend rFriend)
    {
		if ( ION.CClientOption.Instance.IsGuest)
		{
			MessageBoxMgr.MB_Error(ION.Rule.MS_EVENT_TYPE.MSET_GUEST_DISABLED_EVENT);
            return;
		}

        if (!CClientSimulationComponent.Instance.SendFriendDisown(rFriend.Self))
        {
            ION.Rule.CDebugRule.Error();
            return;
        }

		UISavedValue.IsSended_FriendRequest = true;
    }

    public bool IsValid()
    {
        // The player's own row is always valid. A friend row is valid only while the friend can
        // still be found in the inventory.
        if (m_bHero)
            return true;
		
        CClientFriend Friend = null;
        if (LookupFriend(ref Friend) ==true)
        {
            UnityEngine.Debug.Log("IsValid : name : " + Friend.Nickname );
            return true;
        }

        return false;        
    }
}
