/*
 * FriendCard_KaKao_Help fills one friend card from a CClientFriend and can reload that friend
 * later by identity. View_Friend is a container screen that gathers its child multi-views by
 * UnitID and hides them all. It then shows the one chosen by UserData and initialises it at once,
 * or, while the screen is still moving in, when the move finishes.
 */
using System.Collections;

using UnityEngine;

using ION.Rule;
using ION.Share;
using ION.Simulation;


public class FriendCard_KaKao_Help : MonoBehaviour
{
	public UILabel TextLevel;
	public UILabel TextName;
	public UILabel TextDungeonName;
	public UILabel TextOnOff;
	public UISprite FaceSprite;
	public KaKaOButton btnKaKaoMessage;
	
	public GameObject kakaoFriendBG;
	public GameObject dungeonNameObj;

	/// <summary>
	/// Name prefixes: a friend in an area gets 0, others get 1, followed by the four-digit count,
	/// so card 3 is named 00003 or 10003. With the grid sorting by name, friends in areas come
	/// first, in level order.
	/// </summary>
	const string strOn = "0";
	const string strOff = "1";

	bool m_bConnect = false;

	CSimulationIdentity m_idFriend;
    /// <summary>
    /// Set through SetCount before Init, which builds the object name from it.
    /// </summary>
    int m_nCount;
	
	public bool IsCanSendKakaoMessage
	{
		get
		{
			return btnKaKaoMessage.IsCanSendKakaoMessage;
		}
	}
	
	public void SetCount(int nCount)
	{
		m_nCount = nCount;
	}

    public void Init(CClientFriend rFriend)
	{
        m_idFriend = rFriend.Self;

        m_bConnect = rFriend.IsStayArea;
        // The background is shown only when the hub script exists and reports this user as a
        // friend.
        if (DRATADEXHub2Script.This == null || DRATADEXHub2Script.This.IsExsitFriend(rFriend.User) == false)
        {
            NGUITools.SetActive(kakaoFriendBG, false);
        }
        else
        {
            NGUITools.SetActive(kakaoFriendBG, true);
        }
		
		NGUITools.SetActive( gameObject, true );
		// A friend in an area gets the dungeon name and no message button; any other friend gets
		// the button set to the Cant type.
		if(m_bConnect)
		{
			NGUITools.SetActive( btnKaKaoMessage.gameObject, false );
			if( dungeonNameObj != null )
			{
				NGUITools.SetActive( dungeonNameObj, true );
				TextDungeonName.text = UITableHelper.instance.GetAreaName( rFriend.AreaIndex );
			}
		}
		else
		{
			if( dungeonNameObj != null )
			{
				NGUITools.SetActive( dungeonNameObj, false );
			}
			SetKaKaoButton(rFriend);
		}
		CheckConnectedFriend( m_bConnect );

		string strCount = string.Format("{0:D4}", m_nCount );

        bool bConnect = rFriend.IsStayArea;
        gameObject.name = ( bConnect == true? strOn : strOff ) + strCount;
		
		UIAtlas friendFaceAtlas =  UIHelper.GetFriendFaceAtlas( rFriend.User, true );

		FaceSprite.atlas = friendFaceAtlas;

        TextLevel.text = rFriend.Level.ToString();
        TextName.text = UIHelper.NickName(rFriend.Nickname);
        TextOnOff.text = m_bConnect == true ? "On" : "Off";
	}
	
	public void RefreshPanel() 
	{
		FaceSprite.SetChanged = true;
	}

	public void OnClick_Message()
	{
		MessageBoxMgr.MB_Error(UIHelper.STR(410020037));
	}
	
	public void CheckConnectedFriend(bool bConnect)
	{
	}

	void SetKaKaoButton(CClientFriend rFriend)
	{
		KaKaOButton.KAKAO_BUTTON_TYPE type = KaKaOButton.KAKAO_BUTTON_TYPE.Cant;
		btnKaKaoMessage.SetType(type);
	}
	
	/// <summary>
	/// Looks the friend up again by stored identity in the current land's inventory; returns false
	/// when the friend is gone.
	/// </summary>
	public bool LookupFriend(ref CClientFriend rFriend)
	{
		CClientLand _rLand = CClientSimulationComponent.Instance.Land;
        return _rLand.FriendInventory.LookupContent<CClientFriend>(m_idFriend, ref rFriend);
	}

	public void RefreshName()
	{
		CClientFriend rFriend = null;
		if (LookupFriend(ref rFriend) == true)
		{
			Init(rFriend);
		}
	}
}


public class View_Friend : View_PrefabBase
{
	public enum OpenType
	{
		FriendHelp = 0,
	};

	MyUIUnit_MultiViewBase m_currentView;
	
	/// <summary>
	/// Keyed by UnitID; Hashtable.Add throws if two child views share one.
	/// </summary>
	System.Collections.Hashtable m_Views = new System.Collections.Hashtable();
	
	protected override void Awake()
	{
		if(IsAwaked) return;

		base.Awake();

		UIViewport[] viewPorts = GetComponentsInChildren<UIViewport>();
		foreach(UIViewport view in viewPorts)
		{
			view.sourceCamera = NGUI_Main.Instance.NGUIMainCamera.camera;
		}
	}

	protected override void Start()
	{
		if(IsStarted) return;

		base.Start();

		// While this is true, OpenView leaves Init to OnFinish_Move.
		IsMovingNow = true;

		if(NGUI_Main.IsTest == false)
		{
			CClientAvatar heroAvatar = CClientSimulationComponent.Instance.Hero;
			if(heroAvatar != null)
			{
				CClientSimulationComponent.Instance.SendFriendState(heroAvatar);
			}
		}

		MyUIUnit_MultiViewBase[] views = GetComponentsInChildren<MyUIUnit_MultiViewBase>();
		foreach(MyUIUnit_MultiViewBase view in views)
		{
			m_Views.Add(view.UnitID, view);
		}

		ClearViews();
	}

	public override void Show()
	{
		base.Show();
		
		UIOpenHelper.VisibleTownMenuBar( false );
		
		OpenType eOpenType = OpenType.FriendHelp;
		if(UserData != null)
		{
			// Null UserData opens the help view; otherwise it must be a boxed int, or the unboxing
			// cast throws.
			eOpenType = (OpenType)(int)UserData;
		}

		switch(eOpenType)
		{
		case OpenType.FriendHelp:
			OpenView(UI_UNIT_ID.View_Friend_Help);
			break;
		}
		
		UISavedValue.IsSended_FriendRecommend = false;
		UISavedValue.IsSended_FriendRequest = false;
		
	}

	/// <summary>
	/// Other active multi-views are marked uninitialised so they init again when opened; the
	/// current one refreshes only if it was already initialised.
	/// </summary>
	public override void Refresh()
	{
		if(IsStarted == false) Start();

		foreach( MyUIUnitBase item in m_childView )
		{
			if( false == item.IsObjectActive() ) continue;

			MyUIUnit_MultiViewBase view = item as MyUIUnit_MultiViewBase;

			if( view == null ) continue;
			if( view == m_currentView ) continue;

			view.IsAlreadyInit = false;
		}

		if(m_currentView != null && m_currentView.IsAlreadyInit == true)
		{
			m_currentView.Refresh();
		}
	}

	public override void Hide()
	{
		base.Hide();

        UIOpenHelper.VisibleTownMenuBar(true);
	}

	public void RefreshCard()
	{
        if (m_currentView != null)
		{
			m_currentView.Refresh_JustData();
		}
	}

	void OnClick_Close()
	{
		Close();
	}

	void ClearViews()
	{
		foreach(System.Collections.DictionaryEntry item in m_Views )
		{
			MyUIUnit_MultiViewBase view = item.Value as MyUIUnit_MultiViewBase;
			view.Hide_MoveWithActive();
		}
	}

	void OpenView(UI_UNIT_ID eType)
	{
		// All views are hidden first, so only the requested one stays shown.
		ClearViews();

		m_currentView = m_Views[eType] as MyUIUnit_MultiViewBase;
		m_currentView.Show_MoveWithActive();

		if(IsMovingNow == false)
		{
			m_currentView.Init();
		}
	}
	
	public override void OnFinish_Move()
	{
		base.OnFinish_Move();

		if(m_currentView)
		{	
			m_currentView.Init();
		}
		
	}

	void OpenHub_MBCB()
	{
		UIOpenHelper.OpenGuestToHubID();
	}
	
}
