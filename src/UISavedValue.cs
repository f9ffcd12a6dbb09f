using UnityEngine;
using System;
using System.Collections;

using ION.Simulation;
using ION.Rule;
using ION.Share;

/// <summary>
/// Static session state shared by all dialogs; nothing here resets itself, so every flag stays set
/// until code clears it.
/// </summary>
public class UISavedValue
{
	public static UInt32	DungeonIndex;
	public static UInt32	DungeonAreaIndex;
	public static UInt32	FieldAreaIndex;
	public static UInt32	ExplorationIndex;

	/// <summary>
	/// Starts true for a fresh process; nothing shown here sets it back after a later login.
	/// </summary>
	public static bool			IsNewLogin			= true;		// 서버에게 Login후 처음 메시지인가 여부
	public static bool			IsMissionFirstTime	= true;
	/// <summary>
	/// Holds LIST_FRIEND_DATA entries, kept unique by pkAccount through AddFriendRecommend.
	/// </summary>
	public static ArrayList	FriendRecommendList	= new ArrayList();//친구 추천 리스트
	/// <summary>
	/// Holds friend names as strings, kept unique through AddFriendRequest.
	/// </summary>
	public static ArrayList		FriendRequestList	= new ArrayList();//신청한 친구들 리스트

	public static uint	ShortCutData_SeriesIndex	= 0;		// Skill에서 단축메뉴 등록시,  System_Dlg에 등록한 ShortCut 버튼의 SeriesIndex
	public static UInt32	CropList_LastWorkIndex	= 0;		// 최근 작업 리스트를 만들때 사용할 수 있는 Work_Index

	public static UInt32	TrainingWorkIndex		= 0;		// 수련관 팝업창 들어갔을때 체크할 작업번호

	public static bool		IsSended_FriendSearch = false;
	public static string	StrFriendSearch_Target;

	public static bool		IsLogoutByGameOption = false;					// 게임 옵션 창에서 로그아웃 버튼으로 로그아웃한 경우. OnGameOver을 처리하기 위함.

	public static bool		IsSended_FriendRecommend	= false;
	public static bool		IsSended_InAppBuy = false;
	public static bool		IsSended_MissionComplete = false;
	public static bool		IsSended_NoteList = false;//알림 리스트
	public static bool		IsSended_DeleteNote = false;//알림 삭제
	public static bool		IsSended_RevivalHero = false;
	public static bool		IsSended_MissionReward = false;
	public static bool		IsSended_FriendRequest = false;

	public static UI_UNIT_ID CurrentDlg_UseBG;

	/// <summary>
	/// Holds CSimulationIdentity values; entries are removed only by RemoveSellItemID, so an item
	/// whose sale never gets a reply stays listed.
	/// </summary>
	private static ArrayList	m_ArraySendSellItemID	= new ArrayList();		// 아이템 판매시 판매 리턴이 오지 않을 수 있으므로 검수용

	public static bool		IsNeedDungeonClearReturnPopup 	= false;                 // 츨버노티에서 리턴한경우 성벽으로 돌아갈때 팝업을 띄울것인가
	public static bool		IsDungeonClear 					= false;
	public static bool		IsDungeonClear_Master 					= false;
	public static uint		DungeonClearAreaIndex 			= 0;
	public static bool		IsMoveDungeonByFriendCall 		= false;			// 친구찾기로 입장한 상태

	public static bool		IsDeungeonTimeStop				= false;			// 던전 끝나고 결과창에 진입하면 던전 시간 멈추기.

	public static bool        IsSended_EnergyGift              = false;         // 게임에너지 쪽지를 받으러 보냈는지
    /// <summary>
    /// DateTime(0) is the minimum DateTime, so any real check time compares later than it.
    /// </summary>
    public static DateTime    NoteBoxCheckTime                = new DateTime(0);  // 쪽지함 체크하는 타임
    public static bool        IsSended_NoteBoxList          = false;                      // 쪽지함 실정보 받았는지, 게임내에서 알림 받을때 쓰인다.
    public static bool        IsSended_AvatarAbility        = false;                       // 물품 판매, 구입하면 바로 에이드 갱신 패킷보냄. 그  리턴 체크
    public static bool        IsSended_AreaReflect      = false;                        // OrderInfo_Request의 Return을 기다리고 있는지
    public static bool		IsSended_Recruit			= false;
    public static bool		IsSended_UnitBuild	= false;
	public static bool		IsShowKakaoEnergy	= false;
    public static int		IsRefreshFaceImage	= 0;

    public static ION.Simulation.CClientActor TalkMissionAvatar = null;                     // 대화미션할떄의 영웅
    public static bool		IsSended_AreaFriend			= false;						// 수색대 명령 수행시 간단정보 갱신 막자.
    public static bool		IsSended_ItemForge			= false;						// 제조 패킷보냈는지
    public static bool		IsSended_UnitCharge			= false;						// 조련 패킷보냈는지

	// [2012.08.28] 2012/09 아이패드3 패치..Retina겨냥해서..UIAtlas Com2US텍스쳐에 대한 편리?!성을 위해...
	public static UIAtlas Atlas_GalrarexImage = null;

    public static bool IsSetViewSize = false;                       // 게임 실행후 해상도 값을 바꾸었는지 여부.

	public static bool IsSended_ItemUnseal		= false;			// 아이템 개봉 명령 패킷을 보냈는지..

	public static bool IsLoading_ClientOption	= false;
	public static bool IsSended_WorkUpgrade		= false;
	public static bool IsSended_WorkExtract		= false;
	public static bool IsSended_WorkGift		= false;

	/// <summary>
	/// Clears every IsSended_ pending-request flag so a new request can be sent. IsShowKakaoEnergy,
	/// IsLoading_ClientOption and IsSended_FacebookFriendList are not covered.
	/// </summary>
	public static void Clear_IsSendedValue()
	{
		IsSended_FriendSearch		= false;
		IsSended_FriendRecommend	= false;
		IsSended_InAppBuy			= false;
		IsSended_MissionComplete	= false;
		IsSended_NoteList			= false;
		IsSended_DeleteNote			= false;
		IsSended_RevivalHero		= false;
		IsSended_MissionReward		= false;
		IsSended_FriendRequest		= false;

		IsSended_EnergyGift			= false;
        IsSended_NoteBoxList      = false;
        IsSended_AvatarAbility    = false;
        IsSended_AreaReflect      = false;
        IsSended_Recruit          = false;
        IsSended_UnitBuild        = false;
        IsSended_AreaFriend       = false;
        IsSended_ItemForge        = false;
        IsSended_UnitCharge       = false;
        IsSended_ItemUnseal			= false;
		
		IsSended_WorkUpgrade		= false;
		IsSended_WorkExtract		= false;
		IsSended_WorkGift			= false;
    }

	/// <summary>
	/// Resets only the friend search and the sent-profile list; the other saved lists and flags are
	/// left as they are.
	/// </summary>
	public static void ResetAll()
	{
		Reset_FriendSearch();
		SavedList_SendedFriendProfile.Clear();
	}

	public static void Reset_FriendSearch()
	{
		IsSended_FriendSearch		= false;
		StrFriendSearch_Target		= string.Empty;
	}

	public static bool IsNewAccountForMission	= false;			// [2011.10.31]Mission Ani를 어떻게 보여줄것인가 여부 체크

	public static void ResetNewLogin()
	{
		IsSended_FacebookFriendList = false;
	}

	/// <summary>
	/// Returns false and adds nothing if an entry with the same pkAccount is already listed.
	/// </summary>
	public static bool AddFriendRecommend(LIST_FRIEND_DATA sFriendData)
	{
		foreach(LIST_FRIEND_DATA db in FriendRecommendList)
		{
			if(db.pkAccount == sFriendData.pkAccount) return false;
		}

		FriendRecommendList.Add(sFriendData);
		return true;
	}

	public static void ClearFriendRecommendList()
	{
		FriendRecommendList.Clear();
	}

	public static bool IsExistRequestFriend(string name)
	{
		// Compares names with ordinal string equality, so a name that differs only in case counts
		// as a new entry.
		return (FriendRequestList.IndexOf(name) != -1);
	}

	/// <summary>
	/// Always returns true, even when the name was already listed and nothing was added.
	/// </summary>
	public static bool AddFriendRequest(string name)
	{
		if(IsExistRequestFriend(name) == false)
		{
			FriendRequestList.Add(name);
		}
		return true;
	}

	public static void ClearFriendRequestList()
	{
		FriendRequestList.Clear();
	}

	/// <summary>
	/// Removes only the first match and does nothing if the name is absent.
	/// </summary>
	public static void RemoveFriendRequestList(string name)
	{
		FriendRequestList.Remove(name);
	}

	public static void AddSellItemID(CSimulationIdentity idItem)
	{
		m_ArraySendSellItemID.Add(idItem);
	}

	public static bool IsExistSellItemID(CSimulationIdentity idItem)
	{
		return (m_ArraySendSellItemID.IndexOf(idItem) != -1);
	}

	public static void RemoveSellItemID(CSimulationIdentity idItem)
	{
		m_ArraySendSellItemID.Remove(idItem);
	}

	public static CExistCheckList SavedList_SendedHelpMessage 	= new CExistCheckList();
	public static Int32 KaKaoMessageCountMax					= 30;//사용되지 않는데 혹시 이부분 변경산항이 있을수 있기에 변수는 놔둔다.

	//kakao 
	public static Int32 KaKaoInviteMessageCountMax 				= 20;//사용되지 않는데 혹시 이부분 변경산항이 있을수 있기에 변수는 놔둔다.
	public static CExistCheckList SavedList_OpenUI				= new CExistCheckList();
	public static CExistCheckList SavedList_SendedFriendProfile	= new CExistCheckList();
	public static CExistCheckList SavedList_FriendLeave			= new CExistCheckList();
	public static bool IsSended_FacebookFriendList				= false;
	public static bool IsDebugPopupActive 						= false;

	/// <summary>
	/// Clears the friend request flag only while a friend dialog is open, so the player can retry
	/// from that dialog after a server error.
	/// </summary>
	public static void ClearValueByServerError()
	{
		// DlgMgr.instance can be null before the dialog manager exists; in that case nothing is
		// reset.
		if(DlgMgr.instance != null)
		{
			if(DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_Friend) ||
				DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_DungeonFriend))
			{
				IsSended_FriendRequest = false;
			}
		}
	}
}
