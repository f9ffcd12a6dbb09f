using UnityEngine;
using System.Runtime.InteropServices;

namespace ION.Rule
{
#region DATA_PACK
	#region DATA_TYPE
        /// <summary>
        /// Pack = 1 removes all padding, so with float fields this struct is 12 bytes: x at offset
        /// 0, y at 4, z at 8. The field order is the byte order, so do not reorder the fields.
        /// </summary>
        [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
        public struct POINT_3D<T>
        {
            /// <summary>
            /// R4 sets a 4-byte float as the unmanaged form of each field. It only lines up with
            /// the managed value when T is float.
            /// </summary>
            [MarshalAs( UnmanagedType.R4 )]
            public T x;
            [MarshalAs( UnmanagedType.R4 )]
            public T y;
            [MarshalAs( UnmanagedType.R4 )]
            public T z;
        }

        /// <summary>
        /// Pack = 1 with float fields gives 8 bytes: x at offset 0, y at 4. The field order is the
        /// byte order.
        /// </summary>
        [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
        public struct POINT_2D<T>
        {
            [MarshalAs( UnmanagedType.R4 )]
            public T x;
            [MarshalAs( UnmanagedType.R4 )]
            public T y;
        }

        /// <summary>
        /// This struct is two 4-byte signed ints with no padding, 8 bytes in all: uGem at offset 0,
        /// uGold at 4. Swapping the fields swaps the two currencies in the byte layout.
        /// </summary>
        [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
        public struct PRICE_MONEY
        {
            [MarshalAs( UnmanagedType.I4 )]
            public int uGem;
            [MarshalAs( UnmanagedType.I4 )]
            public int uGold;
        }
	#endregion
	#region PACKET_TYPE
	/// <summary>
	/// Message codes sent on the wire. The underlying ushort caps every value at 65535. The
	/// thousands digit gives the direction: 1xxx is CTOD, 2xxx DTOC, 3xxx CTOL, 4xxx LTOC, 5xxx
	/// CTOZ and 6xxx ZTOC. The numbers are the contract, so never renumber an existing member, only
	/// add new ones.
	/// </summary>
	public enum OPCODE_TYPE : ushort
	{
		/// <summary>
		/// Zero is the default of an uninitialised OPCODE_TYPE, so an unset code reads as UNKNOWN.
		/// </summary>
		UNKNOWN = 0,

		CTOD_ACCOUNT_KAKAO = 1001,		// 계정/카카오 인증
		CTOD_ACCOUNT_HUB = 1002,		// 계정/계정 버전
		CTOD_ACCOUNT_LOAD = 1003,		// 계정/계정 로드
		CTOD_ACCOUNT_LOGIN = 1004,		// 계정/계정 입력
		CTOD_ACCOUNT_LOGOUT = 1005,		// 계정/계정 출력
		CTOD_ACCOUNT_CHANGE = 1006,		// 계정/계정 변경
		CTOD_ACCOUNT_BIND = 1007,		// 계정/계정 묶기
		CTOD_ACCOUNT_DELETE = 1008,		// 계정/계정 퇴출
		CTOD_ACCOUNT_EXTENSION = 1009,	// 계정/계정 연장
		CTOD_ACCOUNT_RENEWAL = 1010,	// 계정/계정 갱신
		CTOD_ACCOUNT_MESSAGE = 1011,	// 계정/계정 조각

		CTOD_LAND_ENTER = 1012,			// 랜드/랜드 입장
		CTOD_LAND_READY = 1013,			// 랜드/랜드 준비
		CTOD_LAND_CHARGE = 1014,		// 랜드/랜드 충전
		CTOD_LAND_EXTEND = 1015,		// 랜드/랜드 확장
		CTOD_LAND_GROW = 1016,			// 랜드/랜드 성장
		CTOD_LAND_REWARD = 1017,		// 랜드/랜드 이득
		CTOD_LAND_RETURN = 1018,		// 랜드/랜드 복귀

		CTOD_UNIT_LOAD = 1021,			// 유닛/유닛 정보
		CTOD_UNIT_BUILD = 1022,			// 유닛/유닛 건설
		CTOD_UNIT_DEMOLISH = 1023,		// 유닛/유닛 철거
		CTOD_UNIT_REPAIR = 1024,		// 유닛/유닛 수리
		CTOD_UNIT_UPGRADE = 1025,		// 유닛/유닛 승격
		CTOD_UNIT_REBUILD = 1026,		// 유닛/유닛 신축
		CTOD_UNIT_RECALL = 1027,		// 유닛/유닛 소환
		CTOD_UNIT_RELOCATE = 1028,		// 유닛/유닛 이동
        CTOD_UNIT_CHARGE = 1029,        // 유닛/유닛 충전
        CTOD_UNIT_REWARD = 1030,        // 유닛/유닛 보상
        CTOD_UNIT_ACCELERATE = 1031,    // 유닛/유닛 가속

		CTOD_WORK_LOAD = 1041,			// 작업/작업 목록 정보
		CTOD_WORK_COST = 1042,			// 작업/작업 비용 정보
		CTOD_WORK_PRODUCE = 1043,		// 작업/작업 생성
        CTOD_WORK_LINK = 1044,          // 작업/작업 연결
        CTOD_WORK_RECYCLE = 1045,       // 작업/작업 회수
		CTOD_WORK_JOIN = 1046,			// 작업/작업 건설
		CTOD_WORK_TRAIN = 1047,			// 작업/작업 훈련
		CTOD_WORK_RESULT = 1048,		// 작업/작업 완료

		CTOD_WORK_ENCHANT = 1049,		// 작업/작업 부드럽게
		CTOD_WORK_REINFORCE = 1051,		// 작업/작업 단단하게

		CTOD_WORK_FORGE = 1052,			// 작업/작업 단조
		CTOD_WORK_GIFT = 1053,			// 작업/작업 세공
		CTOD_WORK_EXTRACT = 1054,		// 작업/작업 보석
		CTOD_WORK_UPGRADE = 1055,		// 작업/작업 용해
		CTOD_WORK_NAVIGATE = 1056,		// 작업/작업 항해

		CTOD_WORK_REVIVAL = 1057,		// 작업/작업 출현
		CTOD_WORK_ERASE = 1058,			// 작업/작업 소멸
		CTOD_WORK_ACCELERATE = 1059,	// 작업/작업 단축

		CTOD_AVATAR_LOAD = 1061,		// 아바타/아바타 로드
		CTOD_AVATAR_SELECT = 1062,		// 아바타/아바타 선택
		CTOD_AVATAR_RECRUIT = 1063,		// 아바타/아바타 모집
		CTOD_AVATAR_DISMISS = 1064,		// 아바타/아바타 퇴직

		CTOD_AVATAR_CHANGE = 1065,		// 아바타/아바타 그룹

		CTOD_AVATAR_UPGRADE = 1066,		// 아바타/아바타 승진
		CTOD_AVATAR_REVIVAL = 1067,		// 아바타/아바타 부활
		CTOD_AVATAR_UPDATE = 1068,		// 아바타/아바타 갱신
		CTOD_AVATAR_MISSION = 1069,		// 아바타/아바타 임무
		CTOD_AVATAR_REWARD = 1070,		// 아바타/아바타 이득
		CTOD_AVATAR_ACCELERATE = 1071,	// 아바타/아바타 참여
		CTOD_AVATAR_RETURN = 1072,		// 아바타/아바타 복귀

		CTOD_AVATAR_RANK = 1073,		// 아바타/아바타 계급
		CTOD_AVATAR_ARENA = 1074,		// 아바타/아바타 대전
        CTOD_AVATAR_VISIT = 1075,       // 아바타/아바타 방문

		CTOD_ITEM_LOAD = 1081,			// 아이템/아이템 로드
		CTOD_ITEM_EQUIP = 1082,			// 아이템/아이템 장착
		CTOD_ITEM_REEQUIP = 1083,		// 아이템/아이템 비우기

		CTOD_ITEM_STRIP = 1084,			// 아이템/아이템 탈착
		CTOD_ITEM_ATTACH = 1085,		// 아이템/아이템 봉인
		CTOD_ITEM_SWITCH = 1086,		// 아이템/아이템 일괄

		CTOD_ITEM_UNSEAL = 1087,		// 아이템/아이템 비봉
        
		CTOD_FRIEND_LOAD = 1091,		// 이웃/이웃 로드
		CTOD_FRIEND_SEARCH = 1092,		// 이웃/이웃 검색
		CTOD_FRIEND_RECOMMEND = 1093,	// 이웃/이웃 추천
		CTOD_FRIEND_PROFILE = 1094,		// 이웃/이웃 프로필
		CTOD_FRIEND_REQUEST = 1095,		// 이웃/이웃 초대
		CTOD_FRIEND_DISOWN = 1096,		// 이웃/이웃 절교

		CTOD_FRIEND_IMAGE = 1097,		// 이웃/이웃 상태
		CTOD_FRIEND_POST = 1098,		// 이웃/이웃 소식
		CTOD_FRIEND_VISIT = 1099,		// 이웃/이웃 방문
		CTOD_FRIEND_REWARD = 1100,		// 이웃/이웃 선물
		CTOD_FRIEND_NAVIGATE = 1101,	// 이웃/이웃 초대

		CTOD_FOLLOWER_LIST = 1102,		// 이웃/추종 목록

		CTOD_MISSION_LOAD = 1111,		// 임무/임무 로드
		CTOD_MISSION_ACQUIRE = 1112,	// 임무/임무 수행
		CTOD_MISSION_DISCARD = 1113,	// 임무/임무 포기
        CTOD_MISSION_GOAL = 1114,       // 임무/임무 달성
		CTOD_MISSION_ACCELERATE = 1115,	// 임무/임무 촉진
		CTOD_MISSION_RESULT = 1117,		// 임무/임무 완료
		CTOD_MISSION_REWARD = 1118,		// 임무/임무 보상

		CTOD_NOTE_LOAD = 1121,			// 쪽지/쪽지 로드
		CTOD_NOTE_LIST = 1122,			// 쪽지/쪽지 목록

		CTOD_NOTE_MAIL = 1123,			// 쪽지/쪽지 읽기
		CTOD_NOTE_POST = 1124,			// 쪽지/쪽지 보내기
		CTOD_NOTE_TEAR = 1125,			// 쪽지/쪽지 지우기

		CTOD_NOTE_ITEM = 1126,			// 쪽지/쪽지 받기
        
		CTOD_SHOP_BUY = 1131,			// 상점/상점 구매
		CTOD_SHOP_SELL = 1132,			// 상점/상점 판매

		CTOD_SHOP_APPLE = 1133,			// 상점/상점 애플
		CTOD_SHOP_GOOGLE = 1134,		// 상점/상점 구글
		CTOD_SHOP_OLLEH = 1135,			// 상점/상점 드림
		CTOD_SHOP_TSTORE = 1136,		// 상점/상점 티스
		CTOD_SHOP_LEBI = 1137,			// 상점/상점 레비

		/// <summary>
		/// The key in brackets on each cheat code is the key its comment names for it.
		/// </summary>
		CTOD_CHEAT_LAND = 1901,			// 치트/영역 확장 (F1)
		CTOD_CHEAT_ENERGY = 1902,		// 치트/에너지 충전 (F2)
		CTOD_CHEAT_MONEY = 1903,		// 치트/소비자금 충전 (F3)

		CTOD_CHEAT_AVATAR = 1911,		// 치트/아바타 모집 (F5)
		CTOD_CHEAT_CLASS = 1912,		// 치트/아바타 승진 (F6)
		CTOD_CHEAT_ITEM = 1913,			// 치트/아바타 아이템 (F7)
		CTOD_CHEAT_SOCKET = 1914,		// 치트/아바타 잠금 해제 (F8)


		/// <summary>
		/// A request and its reply do not always sit exactly 1000 apart. For example,
		/// CTOD_UNIT_RELOCATE is 1028 but DTOC_UNIT_RELOCATE is 2026. Match pairs by name, never by
		/// adding 1000.
		/// </summary>
		DTOC_ACCOUNT_MESSAGE = 2001,	// 계정/계정 조각

		DTOC_ACCOUNT_LOAD = 2002,		// 계정/계정 로드
		DTOC_ACCOUNT_LOGIN = 2003,		// 계정/계정 입력
		DTOC_ACCOUNT_CHANGE = 2004,		// 계정/계정 변경
		DTOC_ACCOUNT_BIND = 2005,		// 계정/계정 묶기
		DTOC_ACCOUNT_DELETE = 2006,		// 계정/계정 퇴출
		DTOC_ACCOUNT_EXTENSION = 2007,	// 계정/계정 연장
		DTOC_ACCOUNT_RENEWAL = 2008,	// 계정/계정 갱신

		DTOC_LAND_ENTER = 2011,			// 랜드/랜드 입장
		DTOC_LAND_READY = 2012,			// 랜드/랜드 준비
		DTOC_LAND_CHARGE = 2013,		// 랜드/랜드 충전
		DTOC_LAND_EXTEND = 2014,		// 랜드/랜드 확장
		DTOC_LAND_REWARD = 2015,		// 랜드/랜드 이득
		DTOC_LAND_RETURN = 2016,		// 랜드/랜드 복귀
        DTOC_LAND_GROW = 2017,          // 랜드/랜드 성장

		DTOC_UNIT_LOAD = 2021,			// 유닛/유닛 정보
		DTOC_UNIT_BUILD = 2022,			// 유닛/유닛 건설
		DTOC_UNIT_DEMOLISH = 2023,		// 유닛/유닛 철거
		DTOC_UNIT_REPAIR = 2024,		// 유닛/유닛 수리
		DTOC_UNIT_UPGRADE = 2025,		// 유닛/유닛 승격

		/// <summary>
		/// RELOCATE, REBUILD and RECALL come in a different order here than in the CTOD block, so
		/// the offsets within the 202x group differ from the 102x group.
		/// </summary>
		DTOC_UNIT_RELOCATE = 2026,		// 유닛/유닛 이동
		DTOC_UNIT_REBUILD = 2027,		// 유닛/유닛 신축
		DTOC_UNIT_RECALL = 2028,		// 유닛/유닛 소환

        DTOC_UNIT_CHARGE = 2029,        // 유닛/유닛 충전
        DTOC_UNIT_REWARD = 2030,        // 유닛/유닛 보상
        DTOC_UNIT_ACCELERATE = 2031,    // 유닛/유닛 가속

		DTOC_WORK_LOAD = 2041,			// 작업/작업 목록 정보
		DTOC_WORK_COST = 2042,			// 작업/작업 비용 정보
		DTOC_WORK_PRODUCE = 2043,		// 작업/작업 생성
		DTOC_WORK_HARVEST = 2044,		// 작업/작업 회수
		DTOC_WORK_JOIN = 2045,			// 작업/작업 건설
		DTOC_WORK_TRAIN = 2046,			// 작업/작업 훈련
		DTOC_WORK_WITHDRAW = 2047,		// 작업/작업 정산

		DTOC_WORK_ENCHANT = 2048,		// 작업/작업 부드럽게
		DTOC_WORK_INTENSIFY = 2049,		// 작업/작업 견고하게
		DTOC_WORK_REINFORCE = 2050,		// 작업/작업 단단하게

		DTOC_WORK_FORGE = 2051,			// 작업/작업 단조
		DTOC_WORK_GIFT = 2052,			// 작업/작업 세공
		DTOC_WORK_EXTRACT = 2053,		// 작업/작업 보석
		DTOC_WORK_UPGRADE = 2054,		// 작업/작업 용해
		DTOC_WORK_NAVIGATE = 2055,		// 작업/작업 항해

		DTOC_WORK_REVIVAL = 2056,		// 작업/작업 출현
		DTOC_WORK_ERASE = 2057,			// 작업/작업 소멸
		DTOC_WORK_ACCELERATE = 2058,	// 작업/작업 단축

		DTOC_AVATAR_LOAD = 2061,		// 아바타/아바타 로드
		DTOC_AVATAR_SELECT = 2062,		// 아바타/아바타 선택
		DTOC_AVATAR_RANDOM = 2063,		// 아바타/아바타 무작위
		DTOC_AVATAR_RECRUIT = 2064,		// 아바타/아바타 모집
		DTOC_AVATAR_DISMISS = 2065,		// 아바타/아바타 퇴직

		DTOC_AVATAR_CHANGE = 2066,		// 아바타/아바타 그룹

		DTOC_AVATAR_UPGRADE = 2067,		// 아바타/아바타 승진
		DTOC_AVATAR_REVIVAL = 2068,		// 아바타/아바타 부활
		DTOC_AVATAR_UPDATE = 2069,		// 아바타/아바타 갱신
		DTOC_AVATAR_MISSION = 2070,		// 아바타/아바타 임무
		DTOC_AVATAR_REWARD = 2071,		// 아바타/아바타 이득
		DTOC_AVATAR_ACCELERATE = 2072,	// 아바타/아바타 참여
		DTOC_AVATAR_RETURN = 2073,		// 아바타/아바타 복귀

		DTOC_AVATAR_RANK = 2074,		// 아바타/아바타 계급
		DTOC_AVATAR_ARENA = 2075,		// 아바타/아바타 대전
        DTOC_AVATAR_VISIT = 2076,       // 아바타/아바타 방문

		DTOC_NPC_VISIT = 2080,			// NPC 방문

		DTOC_ITEM_LOAD = 2081,			// 아이템/아이템 로드
		/// <summary>
		/// REEQUIP and EQUIP are swapped relative to CTOD: CTOD_ITEM_EQUIP is 1082, but
		/// DTOC_ITEM_EQUIP is 2083.
		/// </summary>
		DTOC_ITEM_REEQUIP = 2082,		// 아이템/아이템 비우기
		DTOC_ITEM_EQUIP = 2083,			// 아이템/아이템 장착
		DTOC_ITEM_STRIP = 2084,			// 아이템/아이템 탈착

		DTOC_ITEM_ATTACH = 2085,		// 아이템/아이템 봉인
		DTOC_ITEM_SWITCH = 2086,		// 아이템/아이템 일괄

		DTOC_ITEM_UNSEAL = 2087,		// 아이템/아이템 비봉

		/// <summary>
		/// These two values sit in the 218x range, not next to the other 208x item codes. They are
		/// declared here, but the number is what goes on the wire.
		/// </summary>
		DTOC_ITEM_ENERGY = 2188,		// 아이템/에너지 알림
		DTOC_ITEM_MONEY = 2189,			// 아이템/소비자금 알림

		DTOC_FRIEND_LOAD = 2091,		// 이웃/이웃 로드
		DTOC_FRIEND_SEARCH = 2092,		// 이웃/이웃 검색
		DTOC_FRIEND_RECOMMEND = 2093,	// 이웃/이웃 추천
		DTOC_FRIEND_PROFILE = 2094,		// 이웃/이웃 프로필
		DTOC_FRIEND_REQUEST = 2095,		// 이웃/이웃 초대

		DTOC_FRIEND_DISOWN = 2096,		// 이웃/이웃 절교

		DTOC_FRIEND_POST = 2098,		// 이웃/이웃 소식
		DTOC_FRIEND_VISIT = 2099,		// 이웃/이웃 방문
		DTOC_FRIEND_REWARD = 2100,		// 이웃/이웃 보상
		DTOC_FRIEND_NAVIGATE = 2101,	// 이웃/이웃 항해

		DTOC_FRIEND_IMAGE = 2102,		// 이웃/이웃 상태
		DTOC_FOLLOWER_LIST = 2103,		// 이웃/추종 목록

		DTOC_MISSION_LOAD = 2111,		// 임무/임무 로드
		DTOC_MISSION_ACQUIRE = 2112,	// 임무/임무 수행
		DTOC_MISSION_DISCARD = 2113,	// 임무/임무 포기
        DTOC_MISSION_GOAL = 2114,       // 임무/임무 달성
		DTOC_MISSION_ACCELERATE = 2115,	// 임무/임무 촉진

		DTOC_MISSION_RESULT = 2117,		// 임무/임무 완료
		DTOC_MISSION_REWARD = 2118,		// 임무/임무 보상

		DTOC_NOTE_LOAD = 2121,			// 쪽지/쪽지 로드
		DTOC_NOTE_LIST = 2122,			// 쪽지/쪽지 목록

		DTOC_NOTE_MAIL = 2123,			// 쪽지/쪽지 읽기
		DTOC_NOTE_POST = 2124,			// 쪽지/쪽지 보내기
		DTOC_NOTE_TEAR = 2125,			// 쪽지/쪽지 지우기

		DTOC_NOTE_ITEM = 2126,			// 쪽지/쪽지 받기
		DTOC_NOTE_ENERGY = 2127,		// 쪽지/에너지 받기
		DTOC_NOTE_MONEY = 2128,			// 쪽지/소비자금 받기

		DTOC_SHOP_BUY = 2131,			// 상점/상점 구매
		DTOC_SHOP_SELL = 2132,			// 상점/상점 판매
		DTOC_SHOP_AUTH = 2133,			// 상점/상점 이익
		DTOC_SHOP_CHARGE = 2134,		// 상점/상점 충전
		DTOC_SHOP_SLOT = 2135,			// 상점/상점 확장
		DTOC_SHOP_MONEY = 2136,			// 상점/상점 비용
		DTOC_SHOP_PASS = 2137,			// 상점/상점 통행

		DTOC_CHEAT_LAND = 2901,			// 치트/영역 확장 (F1)
		DTOC_CHEAT_MONEY = 2902,		// 치트/소비자금 충전 (F2)

		DTOC_CHEAT_AVATAR = 2911,		// 치트/아바타 계급 (F5)
		DTOC_CHEAT_CLASS = 2912,		// 치트/아바타 승진 (F6)
		DTOC_CHEAT_ITEM = 2913,			// 치트/아바타 아이템 (F7)
		DTOC_CHEAT_SOCKET = 2914,		// 치트/아바타 장비 (F8)

		CTOL_CLIENT_PING = 3001,		// 클라이언트/서버 핑

		CTOL_AREA_VERIFY = 3011,		// 영역/영역 인증
		CTOL_AREA_FRIEND = 3012,		// 영역/영역 이웃

		CTOL_AREA_SEARCH = 3013,		// 영역/영역 검색
		CTOL_AREA_EXPLORE = 3014,		// 영역/영역 탐색

		LTOC_CLIENT_ACCEPT = 4031,		// 클라이언트/서버 수락
		LTOC_CLIENT_PING = 4032,		// 클라이언트/서버 핑
		LTOC_CLIENT_MESSAGE = 4033,		// 클라이언트/서버 메세지

		LTOC_AREA_VERIFY = 4041,		// 영역/영역 인증
		LTOC_AREA_CHANNEL = 4042,		// 영역/영역 채널
		LTOC_AREA_FRIEND = 4043,		// 영역/영역 이웃

		LTOC_AREA_SEARCH = 4044,		// 영역/영역 검색
		LTOC_AREA_READY = 4046,			// 영역/영역 준비

		LTOC_AREA_JOIN = 4047,			// 영역/영역 접속

		CTOZ_CLIENT_PING = 5001,		// 클라이언트/서버 핑

		CTOZ_AREA_ENTER = 5051,			// 영역/영역 입장
		CTOZ_AREA_LEAVE = 5052,			// 영역/영역 퇴장
		CTOZ_AREA_OPEN = 5053,			// 영역/영역 생성
		CTOZ_AREA_CLOSE = 5054,			// 영역/영역 파괴

		CTOZ_AREA_REPOSITION = 5056,	// 영역/영역 재소환
		CTOZ_AREA_START = 5057,			// 영역/영역 시작
		CTOZ_AREA_NEXT = 5058,			// 영역/영역 진행
		CTOZ_AREA_REFLECT = 5059,		// 영역/영역 반영

		CTOZ_AREA_COMPLETE = 5060,		// 영역/영역 완성
		CTOZ_AREA_REWARD = 5061,		// 영역/영역 보상
		CTOZ_AREA_CHEST = 5062,			// 영역/영역 상자

		CTOZ_ABILITY_WEAPON = 5111,		// 공력/공력 무기
		CTOZ_ABILITY_ARMOR = 5112,		// 공력/공력 방어
		CTOZ_ABILITY_MASTERY = 5113,	// 공력/공력 숙련
		CTOZ_ABILITY_DURATION = 5114,	// 공력/공력 내구
		CTOZ_ABILITY_HP = 5115,			// 공력/공력 HP
		CTOZ_ABILITY_MP = 5116,			// 공력/공력 MP
		CTOZ_ABILITY_ACCESSARIES = 5117,	// ability/accessories

		CTOZ_ITEM_LOAD = 5121,			// 아이템/아이템 로드
		CTOZ_ITEM_LOOK = 5122,			// 아이템/아이템 조회

		CTOZ_ITEM_AUTH = 5123,			// 아이템/아이템 인증

		CTOZ_ITEM_BUY = 5124,			// 아이템/아이템 구매
		CTOZ_ITEM_SELL = 5125,			// 아이템/아이템 판매
		CTOZ_ITEM_MERGE = 5126,			// 아이템/아이템 조합
		CTOZ_ITEM_EQUIP = 5127,			// 아이템/아이템 장착
		CTOZ_ITEM_STRIP = 5128,			// 아이템/아이템 탈착

		CTOZ_ITEM_DROP = 5129,			// 아이템/아이템 버림
		CTOZ_ITEM_PICKUP = 5130,		// 아이템/아이템 주움
		CTOZ_ITEM_USE = 5131,			// 아이템/아이템 사용
		CTOZ_ITEM_CALL = 5132,			// 아이템/아이템 호출

		CTOZ_SKILL_LOAD = 5141,			// 슬킬/슬킬 로드
		CTOZ_SKILL_STATE = 5142,		// 슬킬/슬킬 상태
		CTOZ_SKILL_EFFECT = 5143,		// 슬킬/슬킬 효과

		CTOZ_COOLTIME_LOAD = 5151,		// 쿨다운/쿨다운 로드
		CTOZ_COOLTIME_RELOAD = 5152,	// 쿨다운/쿨다운 갱신
		CTOZ_DYNASHOT_LOAD = 5161,		// 동적표적/동적표적 로드
		CTOZ_DYNASHOT_RELOAD = 5162,	// 동적표적/동적표적 갱신

		CTOZ_UNIT_LOAD = 5170,			// 유닛/유닛 정보
		CTOZ_PVP_INFO_REQ = 5177,		// 대전/대전 정보 요청

		CTOZ_CHEST_LOAD = 5181,			// 상자/상자 로드
		CTOZ_CHEST_RELOAD = 5182,		// 상자/상자 갱신

		CTOZ_MISSION_LOAD = 5191,		// 임무/임무 로드
		CTOZ_MISSION_RELOAD = 5192,		// 임무/임무 갱신
		CTOZ_MISSION_REWARD = 5193,		// 임무/임무 수령
		CTOZ_MISSION_ITEM = 5194,		// 임무/임무 습득

		CTOZ_FRIEND_LOAD = 5201,		// 이웃/이웃 로드
		CTOZ_FRIEND_ATTACH = 5202,		// 이웃/이웃 접속
		CTOZ_FRIEND_DETACH = 5203,		// 이웃/이웃 접속
		CTOZ_FRIEND_STATE = 5204,		// 이웃/이웃 상태
		CTOZ_FRIEND_PROFILE = 5205,		// 이웃/이웃 프로필
		CTOZ_FRIEND_REQUEST = 5206,		// 이웃/이웃 초대
		CTOZ_FRIEND_DISOWN = 5207,		// 이웃/이웃 절교
		CTOZ_FRIEND_CALL = 5208,		// 이웃/이웃 초대
		CTOZ_FRIEND_AGREE = 5209,		// 이웃/이웃 수락
		/// <summary>
		/// REJECT (5211) is declared before JOIN (5210). Declaration order has no effect on the
		/// values, so do not sort members on the assumption that the numbers follow the order of
		/// the lines.
		/// </summary>
		CTOZ_FRIEND_REJECT = 5211,		// 이웃/이웃 거절
		CTOZ_FRIEND_JOIN = 5210,		// 이웃/이웃 접속

		CTOZ_AVATAR_SPAWN = 5301,		// 아바타/아바타 생성
		CTOZ_AVATAR_PUBLISH = 5302,		// 아바타/아바타 공개
		CTOZ_AVATAR_SUSPEND = 5303,		// 아바타/아바타 떠남
		CTOZ_AVATAR_RESUME = 5304,		// 아바타/아바타 만남

		CTOZ_AVATAR_ATTACH = 5305,		// 아바타/아바타 접속

		CTOZ_AVATAR_LOOK = 5306,		// 아바타/아바타 무장
		CTOZ_AVATAR_DYNASHOT = 5307,	// 아바타/아바타 조준
		CTOZ_AVATAR_ABILITY = 5308,		// 아바타/아바타 공력
		CTOZ_AVATAR_CHARGE = 5309,		// 아바타/아바타 충전
		CTOZ_AVATAR_MONEY = 5310,		// 아바타/아바타 갤드
		CTOZ_AVATAR_FIGHT = 5311,		// 아바타/아바타 전투
		CTOZ_AVATAR_SKILL = 5312,		// 아바타/아바타 기술
		CTOZ_AVATAR_HELP = 5313,		// 아바타/아바타 도움
		CTOZ_AVATAR_REVIVAL = 5314,		// 아바타/아바타 부활
		CTOZ_AVATAR_TELEPORT = 5315,	// 아바타/아바타 마법
		CTOZ_AVATAR_CHAT = 5316,		// 아바타/아바타 대화
		CTOZ_AVATAR_EMOTION = 5317,		// 아바타/아바타 감정
		CTOZ_AVATAR_IMAGE = 5318,		// 아바타/아바타 상태

		CTOZ_MOB_ATTACH = 5401,			// 몬스터/몬스터 접속
		CTOZ_MOB_AGRO = 5402,			// 몬스터/몬스터 비조
		CTOZ_MOB_DYNASHOT = 5403,		// 몬스터/몬스터 조준
		CTOZ_MOB_RETARGET = 5404,		// 몬스터/몬스터 대상

        CTOZ_MOB_AGGRESSIVE = 5405,     // 몬스터/몬스터 선공

		CTOZ_MOB_WANDER = 5502,			// 몬스터/몬스터 배회
		CTOZ_MOB_TALK = 5505,			// 몬스터/몬스터 대화

		CTOZ_MOVE_POINT = 5511,			// 이동/이동 목표
		CTOZ_MOVE_STOP = 5512,			// 이동/이동 무장
		CTOZ_MOVE_TARGET = 5513,		// 이동/이동 대상
		CTOZ_MOVE_UPDATE = 5514,		// 이동/이동 갱신

		CTOZ_COMBAT_ATTACK = 5521,		// 전투/전투 공격
		CTOZ_COMBAT_DAMAGE = 5522,		// 전투/전투 피해

		CTOZ_CHEAT_MSG = 5999,			// 치트/치트 메시지 테스트용 메세지

		ZTOC_CLIENT_ACCEPT = 6071,		// 클라이언트/서버 수락
		ZTOC_CLIENT_PING = 6072,		// 클라이언트/서버 핑
		ZTOC_CLIENT_MESSAGE = 6073,		// 클라이언트/서버 메세지
		ZTOC_CLIENT_NOTICE = 6074,		// 클라이언트/서버 안내

		ZTOC_AREA_ENTER = 6101,			// 영역/영역 입장
		ZTOC_AREA_LEAVE = 6102,			// 영역/영역 퇴장
		ZTOC_AREA_START = 6103,			// 영역/영역 시작
		ZTOC_AREA_CLEAR = 6104,			// 영역/영역 클리어
		ZTOC_AREA_NEXT = 6105,			// 영역/영역 진행
		ZTOC_AREA_REFLECT = 6106,		// 영역/영역 반영
		ZTOC_AREA_RESULT = 6107,		// 영역/영역 결과
		ZTOC_AREA_CALL = 6108,			// 영역/영역 소환

		ZTOC_ABILITY_WEAPON = 6111,		// 공력/공력 무기
		ZTOC_ABILITY_ARMOR = 6112,		// 공력/공력 방어
		ZTOC_ABILITY_MASTERY = 6113,	// 공력/공력 숙련
		ZTOC_ABILITY_DURATION = 6114,	// 공력/공력 내구
		ZTOC_ABILITY_HP = 6115,			// 공력/공력 HP
		ZTOC_ABILITY_MP = 6116,			// 공력/공력 MP

		ZTOC_ABILITY_LP = 6117,			// 공력/공력 LP
		ZTOC_ABILITY_EP = 6118,			// 공력/공력 EP
		ZTOC_ABILITY_CP = 6119,			// 공력/공력 CP

		ZTOC_ABILITY_SPEED = 6120,		// 공력/공력 이속

		ZTOC_ITEM_LOAD = 6121,			// 아이템/아이템 로드
		ZTOC_ITEM_LOOK = 6122,			// 아이템/아이템 조회

		ZTOC_ITEM_NOTIFY = 6123,		// 아이템/아이템 공지
		ZTOC_ITEM_CREATE = 6124,		// 아이템/아이템 생성
		ZTOC_ITEM_DELETE = 6125,		// 아이템/아이템 삭제
		ZTOC_ITEM_NUMBER = 6126,		// 아이템/아이템 개수

		ZTOC_ITEM_ATTACH = 6127,		// 아이템/아이템 접촉
		ZTOC_ITEM_DETACH = 6128,		// 아이템/아이템 단절

		ZTOC_ITEM_EQUIP = 6129,			// 아이템/아이템 장착
		ZTOC_ITEM_STRIP = 6130,			// 아이템/아이템 탈착
		ZTOC_ITEM_DROP = 6131,			// 아이템/아이템 버림
		ZTOC_ITEM_PICKUP = 6132,		// 아이템/아이템 주움

		ZTOC_ITEM_CALL = 6133,			// 아이템/아이템 호출
		ZTOC_ITEM_KEEP = 6134,			// 아이템/아이템 보존
		ZTOC_ITEM_PULL = 6135,			// 아이템/아이템 포획

		ZTOC_ITEM_AUTH = 6136,			// 아이템/아이템 인증

		ZTOC_SKILL_LOAD = 6141,			// 슬킬/슬킬 로드
		ZTOC_SKILL_STATE = 6142,		// 슬킬/슬킬 상태

		ZTOC_COOLTIME_LOAD = 6151,		// 쿨다운/쿨다운 로드
		ZTOC_COOLTIME_RELOAD = 6152,	// 쿨다운/쿨다운 갱신
		ZTOC_COOLTIME_ACTIVE = 6153,	// 쿨다운/쿨다운 활성
		ZTOC_COOLTIME_REACTIVE = 6154,	// 쿨다운/쿨다운 재개
		ZTOC_COOLTIME_INACTIVE = 6155,	// 쿨다운/쿨다운 중지

		ZTOC_DYNASHOT_LOAD = 6161,		// 동적표적/동적표적 로드
		ZTOC_DYNASHOT_RELOAD = 6162,	// 동적표적/동적표적 갱신
		ZTOC_DYNASHOT_ACTIVE = 6163,	// 동적표적/동적표적 활성
		ZTOC_DYNASHOT_REACTIVE = 6164,	// 동적표적/동적표적 재개
		ZTOC_DYNASHOT_INACTIVE = 6165,	// 동적표적/동적표적 중지

		ZTOC_UNIT_LOAD = 6170,			// 유닛/유닛 정보

		ZTOC_AGRO_ATTACH = 6171,		// 비조/비조 접촉
		ZTOC_AGRO_DETACH = 6172,		// 비조/비조 단절
		ZTOC_AGRO_UPDATE = 6173,		// 비조/비조 대상

		ZTOC_PVP_INFO = 6177,			// 대전/대전 정보

		ZTOC_CHEST_LOAD = 6181,			// 상자/상자 로드
		ZTOC_CHEST_GAIN = 6182,			// 상자/상자 획득
		ZTOC_CHEST_TEAR = 6183,			// 상자/상자 개봉

		ZTOC_MISSION_LOAD = 6191,		// 임무/임무 로드
		ZTOC_MISSION_ITEM = 6192,		// 임무/임무 습득

		ZTOC_FRIEND_LOAD = 6201,		// 이웃/이웃 로드
		ZTOC_FRIEND_ATTACH = 6202,		// 이웃/이웃 접촉
		ZTOC_FRIEND_DETACH = 6203,		// 이웃/이웃 단절
		ZTOC_FRIEND_NOTIFY = 6204,		// 이웃/이웃 공지
		ZTOC_FRIEND_STATE = 6205,		// 이웃/이웃 상태
		ZTOC_FRIEND_PROFILE = 6206,		// 이웃/이웃 프로필
		ZTOC_FRIEND_REQUEST = 6207,		// 이웃/이웃 초대
		ZTOC_FRIEND_DISOWN = 6208,		// 이웃/이웃 절교
		ZTOC_FRIEND_CALL = 6209,		// 이웃/이웃 호출
		ZTOC_FRIEND_AGREE = 6210,		// 이웃/이웃 수락
		ZTOC_FRIEND_REJECT = 6211,		// 이웃/이웃 거절
		ZTOC_FRIEND_JOIN = 6212,		// 이웃/이웃 접속
		ZTOC_FRIEND_RESULT = 6213,		// 이웃/이웃 결과

		ZTOC_AVATAR_SPAWN = 6301,		// 아바타/아바타 생성
		ZTOC_AVATAR_PUBLISH = 6302,		// 아바타/아바타 공개
		ZTOC_AVATAR_SUSPEND = 6303,		// 아바타/아바타 떠남
		ZTOC_AVATAR_RESUME = 6304,		// 아바타/아바타 만남

		ZTOC_AVATAR_ATTACH = 6305,		// 아바타/아바타 접촉
		ZTOC_AVATAR_DETACH = 6306,		// 아바타/아바타 단절

		ZTOC_AVATAR_LOOK = 6307,		// 아바타/아바타 무장
		ZTOC_AVATAR_DYNASHOT = 6308,	// 아바타/아바타 조준
		ZTOC_AVATAR_ABILITY = 6309,		// 아바타/아바타 공력
		ZTOC_AVATAR_GAIN = 6310,		// 아바타/아바타 계급
		ZTOC_AVATAR_GROW = 6311,		// 아바타/아바타 성장
		ZTOC_AVATAR_PROMOTION = 6312,	// 아바타/아바타 승진
		ZTOC_AVATAR_LAND = 6313,		// 아바타/아바타 소속
		ZTOC_AVATAR_DISCHARGE = 6314,	// 아바타/아바타 퇴소
		ZTOC_AVATAR_MONEY = 6315,		// 아바타/아바타 갤드
		ZTOC_AVATAR_EXPLORE = 6316,		// 아바타/아바타 탐색
		ZTOC_AVATAR_REVIVAL = 6317,		// 아바타/아바타 부활
		ZTOC_AVATAR_TELEPORT = 6318,	// 아바타/아바타 마법
		ZTOC_AVATAR_KILL = 6319,		// 아바타/아바타 살해

		ZTOC_AVATAR_CHAT = 6321,		// 아바타/아바타 대화
		ZTOC_AVATAR_EMOTION = 6322,		// 아바타/아바타 감정
		ZTOC_AVATAR_IMAGE = 6323,		// 아바타/아바타 상태

		ZTOC_MOB_ATTACH = 6401,			// 몬스터/몬스터 접촉
		ZTOC_MOB_DETACH = 6402,			// 몬스터/몬스터 이탈
		ZTOC_MOB_AGRO = 6403,			// 몬스터/몬스터 비조
		ZTOC_MOB_DYNASHOT = 6404,		// 몬스터/몬스터 조준
		ZTOC_MOB_RETARGET = 6405,		// 몬스터/몬스터 대상

		ZTOC_MOB_MANAGER = 6501,		// 몬스터/몬스터 관리

		ZTOC_MOB_WANDER = 6502,			// 몬스터/몬스터 배회
		ZTOC_MOB_TALK = 6505,			// 몬스터/몬스터 대화

		ZTOC_MOVE_POINT = 6511,			// 이동/이동 목표
		ZTOC_MOVE_STOP = 6512,			// 이동/이동 무장
		ZTOC_MOVE_TARGET = 6513,		// 이동/이동 대상
		ZTOC_MOVE_UPDATE = 6514,		// 이동/이동 갱신
		ZTOC_MOVE_ERROR = 6515,			// 이동/이동 확인

		ZTOC_COMBAT_ATTACK = 6521,		// 전투/전투 공격
		ZTOC_COMBAT_DEFENCE = 6523,		// 전투/전투 방어
		ZTOC_COMBAT_DAMAGE = 6524,		// 전투/전투 피해
		ZTOC_COMBAT_DEATH = 6525,		// 전투/전투 사망

		/// <summary>
		/// This value, 6503, is declared after the 652x combat codes but falls in the 650x range,
		/// between MOB_MANAGER and MOB_WANDER.
		/// </summary>
		ZTOC_COMBAT_TARGET = 6503,		// 전투/전투 참조

		ZTOC_COMBAT_ERROR = 6526,		// 전투/전투 확인
        /// <summary>
        /// ALL is one past the highest code, ZTOC_COMBAT_ERROR (6526). It can serve as an upper
        /// bound, but the codes have many gaps, so an array sized by ALL is mostly unused. Move ALL
        /// up whenever a higher code is added.
        /// </summary>
        ALL = 6527,
    }
	#endregion
	#region PROPERTY_TYPE
	/// <summary>
	/// Property kinds numbered densely from 0 to 114 with no gaps, so PROP_ALL (114) equals the
	/// count of real kinds plus PROP_UNKNOWN. That lets it size an array indexed by kind. New kinds
	/// must go before PROP_ALL, and PROP_ALL must be bumped to keep it equal to the count.
	/// </summary>
	public enum PROPERTY_TYPE : int
	{
		/// <summary>
		/// Zero is the default, so an unset property reads as unknown.
		/// </summary>
		PROP_UNKNOWN = 0,
		PROP_ICON = 1,						// 프로퍼티/아이콘
		PROP_CHANNEL = 2,						// 프로퍼티/채널
		PROP_ADDRESS = 3,						// 프로퍼티/주소
		PROP_AREA = 4,						// 프로퍼티/영역
		PROP_DUNGEON = 5,						// 프로퍼티/던전
		PROP_STAGE = 6,						// 프로퍼티/스테이지
		PROP_BLOCK = 7,						// 프로퍼티/블럭
		PROP_CELL = 8,						// 프로퍼티/셀
		PROP_UNIT = 9,						// 프로퍼티/유닛
		PROP_WORK = 10,						// 프로퍼티/작업
		PROP_AVATAR = 11,						// 프로퍼티/아바타
		PROP_FRIEND = 12,						// 프로퍼티/이웃
		PROP_GUEST = 13,						// 프로퍼티/방문
		PROP_SLOT = 14,						// 프로퍼티/창구
		PROP_ITEM = 15,						// 프로퍼티/아이템
		PROP_SKILL = 16,						// 프로퍼티/기술
		PROP_ABILITY = 17,						// 프로퍼티/공력
		PROP_COOLTIME = 18,						// 프로퍼티/쿨다운
		PROP_DURATION = 19,						// 프로퍼티/지속
		PROP_MISSION = 20,						// 프로퍼티/임무
		PROP_GOAL = 21,						// 프로퍼티/목표
		PROP_MATERIAL = 22,						// 프로퍼티/자료
		PROP_UTILITY = 23,						// 프로퍼티/도구
		PROP_GACHA = 24,						// 프로퍼티/뽑기
		PROP_EVENT = 25,						// 프로퍼티/이벤트
		PROP_FEEDBACK = 26,						// 프로퍼티/반영
		PROP_TARGET = 27,						// 프로퍼티/대상
		PROP_PROBABILITY = 28,						// 프로퍼티/확률
		PROP_KIND = 29,						// 프로퍼티/종류
		PROP_EXPLORATION = 30,						// 프로퍼티/탐색
		PROP_SERIES = 31,						// 프로퍼티/연속
		PROP_GROUP = 32,						// 프로퍼티/단체
		PROP_FIGURE = 33,						// 프로퍼티/형상
		PROP_STEP = 34,						// 프로퍼티/단계
		PROP_LEVEL = 35,						// 프로퍼티/레벨
		PROP_ENCHANT = 36,						// 프로퍼티/강화
		PROP_UNION = 37,						// 프로퍼티/결합
		PROP_MONEY = 38,						// 프로퍼티/갤드
		PROP_XP = 39,						// 프로퍼티/경험
		PROP_HP = 40,						// 프로퍼티/HP
		PROP_MP = 41,						// 프로퍼티/MP
		PROP_LP = 42,						// 프로퍼티/LP
		PROP_CP = 43,						// 프로퍼티/CP
		PROP_EP = 44,						// 프로퍼티/EP
		PROP_FP = 45,						// 프로퍼티/FP
		PROP_SORT_TYPE = 46,						// 프로퍼티/정렬

		/// <summary>
		/// Both PROP_KIND and PROP_ROLE_TYPE carry the comment 종류. They are still separate values,
		/// 29 and 47.
		/// </summary>
		PROP_ROLE_TYPE = 47,						// 프로퍼티/종류
		PROP_ROTATE_TYPE = 48,						// 프로퍼티/회전
		PROP_STANDARD_TYPE = 49,						// 프로퍼티/기준
		PROP_UTILIZATION_TYPE = 50,						// 프로퍼티/용도

		PROP_RACE_TYPE = 51,						// 프로퍼티/종족

		PROP_GENDER_TYPE = 52,						// 프로퍼티/성별
		PROP_CLASS_TYPE = 53,						// 프로퍼티/클래스
		PROP_RANK_TYPE = 54,						// 프로퍼티/계급
		PROP_PATTERN_TYPE = 55,						// 프로퍼티/패턴
		PROP_OFFENSE_TYPE = 56,						// 프로퍼티/공격

		PROP_GRADE_TYPE = 57,						// 프로퍼티/등급
		PROP_USE_TYPE = 58,						// 프로퍼티/상용
		PROP_APPLY_TYPE = 59,						// 프로퍼티/적용
		PROP_OPTION_LIMIT = 60,						// 프로퍼티/제한
		PROP_OPTION_SALE = 61,						// 프로퍼티/판매
		PROP_OPTION_PK = 62,						// 프로퍼티/피케이
		PROP_OPTION_REVIVAL = 63,						// 프로퍼티/부활
		PROP_OPTION_SECRET = 64,						// 프로퍼티/비밀
		PROP_SHAPE_TYPE = 65,						// 프로퍼티/형태
		PROP_SHAPE_RADIUS = 66,						// 프로퍼티/반지름
		PROP_SHAPE_HEIGHT = 67,						// 프로퍼티/높이
		PROP_SHAPE_SCALE = 68,						// 프로퍼티/비율
		PROP_SHAPE_ANISPEED = 69,						// 프로퍼티/에니속도
		PROP_PRICE_BUY = 70,						// 프로퍼티/구매가
		PROP_PRICE_SELL = 71,						// 프로퍼티/판매가
		PROP_PRICE_NAVIGATE = 72,						// 프로퍼티/항해가
		PROP_PRICE_CLEAR = 73,						// 프로퍼티/클리어
		PROP_PRICE_CHARGE = 74,						// 프로퍼티/충전가
		PROP_PRICE_ENCHANT = 75,						// 프로퍼티/강화가
		PROP_APPLY_RADIUS = 76,						// 프로퍼티/적용반경
		PROP_APPLY_COUNT = 77,						// 프로퍼티/적용횟수
		PROP_TIME_INSTALL = 78,						// 프로퍼티/설치시간
		PROP_TIME_INVESTMENT = 79,						// 프로퍼티/재투자시간
		PROP_TIME_PERIOD = 80,						// 프로퍼티/지속시간
		PROP_TIME_INTERVAL = 81,						// 프로퍼티/간격시간
		PROP_TIME_DECAY = 82,						// 프로퍼티/감소시간
		PROP_BAG_ITEM = 83,						// 프로퍼티/아이템가방
		PROP_BAG_SKILL = 84,						// 프로퍼티/기술가방

		PROP_ATTACK_COUNT = 85,						// 프로퍼티/공격횟수
		PROP_DELAY_TIME = 86,						// 프로퍼티/지연시간
		PROP_CASTING_TIME = 87,						// 프로퍼티/캐스팅시간

		PROP_USE_CONDITION = 88,						// 프로퍼티/사용조건
		PROP_TARGET_CONDITION = 89,						// 프로퍼티/타겟조건
		PROP_APPLY_TARGET_CONDITION = 90,						// 프로퍼티/적용타겟조건
		PROP_EQUIP_ITEM = 91,						// 프로퍼티/장착아템

		PROP_STATE = 92,						// 프로퍼티/상태

		PROP_ACTOR_TYPE = 93,						// 프로퍼티/주체종류
		PROP_CHECK_MP = 94,						// 프로퍼티/체크MP
		PROP_TARGET_LOCATION = 95,						// 프로퍼티/타겟위치

		PROP_EXCEPT_CASTER = 96,						// 프로퍼티/제외시전자
		PROP_RELATION = 97,						// 프로퍼티/관계
		PROP_DISTANCE = 98,						// 프로퍼티/거리

		PROP_EFFECT = 99,						// 프로퍼티/효과

		PROP_AUTO_SELF_TARGET = 100,						// 프로퍼티/오토셀프타겟

		PROP_WEAPON_RANGE = 101,						// 프로퍼티/무기사거리

		PROP_SCENE = 102,						// 프로퍼티/장면

		PROP_BULLET_INDEX = 103,						// 프로퍼티/총알순서

		PROP_SEARCH_RANGE = 104,						// 프로퍼티/검출영역

		PROP_SKILL_PROP = 105,						// 프로퍼티/기술속성
		PROP_DEFAULT_SKILL = 106,						// 프로퍼티/단축스킬
		PROP_WEAPON_ANI_TYPE = 107,						// 프로퍼티/무기에니종류
		PROP_TENDENCY_TYPE = 108,						// 프로퍼티/성향
		PROP_TARGET_CHANGE = 109,						// 프로퍼티/타겟교체
		PROP_OPTION_PVP_TEAM_LIMIT = 110,						// 프로퍼티/대전팀제한
		PROP_OPTION_PVP_TARGET_UNIT = 111,						// 프로퍼티/연출유형
		PROP_PVP_TEAM_NUMBER = 112,						// 프로퍼티/대전팀숫자
		PROP_OPEN = 113,						// 프로퍼티/공개
		/// <summary>
		/// This is the count sentinel and not a real property kind.
		/// </summary>
		PROP_ALL = 114,						// 프로퍼티/모두
	}
	#endregion
	#region RULE_TYPE
	/// <summary>
	/// Every enum in this region uses the same pattern: 0 means none, the real values run densely
	/// from 1, and *_ALL is one past the last. For this enum, the four tags 1 to 4 give
	/// SHOP_TAG_ALL = 5.
	/// </summary>
	public enum SHOP_TAG_TYPE : int
	{
		SHOP_TAG_UNKNOWN = 0,						// 상품태그/없음

		SHOP_TAG_EVENT = 1,						// 상품태그/이벤트
		SHOP_TAG_BEST = 2,						// 상품태그/베스트
		SHOP_TAG_SALE = 3,						// 상품태그/세일
		SHOP_TAG_BONUS = 4,						// 상품태그/보너스

		/// <summary>
		/// Sentinel equal to the number of members including UNKNOWN. Keep it last when adding
		/// tags.
		/// </summary>
		SHOP_TAG_ALL = 5,  // 상품태그/전체
	}
	/// <summary>
	/// The stages run in ascending order from developer (1) to release (5). A numeric comparison
	/// such as &gt;= SERVICE_BETA therefore follows that order.
	/// </summary>
	public enum SERVICE_TYPE : int
	{
		SERVICE_UNKNOWN = 0,						// 서비스종류/없음

		SERVICE_DEVELOPER = 1,						// 서비스종류/개발자
		SERVICE_TEST = 2,						// 서비스종류/테스트
		SERVICE_ALPHA = 3,						// 서비스종류/알파
		SERVICE_BETA = 4,						// 서비스종류/베타
		SERVICE_RELEASE = 5,						// 서비스종류/방출

		/// <summary>
		/// Sentinel, one past SERVICE_RELEASE.
		/// </summary>
		SERVICE_ALL = 6,  // 서비스종류/전체
	}
	/// <summary>
	/// Races run densely from 1 to 6, so RACE_ALL = 7 can size a table indexed by race.
	/// </summary>
	public enum RACE_TYPE : int
	{
		RACE_UNKNOWN = 0,						// 종족종류/없음

		RACE_HUMAN = 1,						// 종족종류/인간
		RACE_ANIMAL = 2,						// 종족종류/동물
		RACE_PLANT = 3,						// 종족종류/식물
		RACE_EVIL = 4,						// 종족종류/악령
		RACE_TOWER = 5,						// 종족종류/지킴이
		RACE_KEEPER = 6,						// 종족종류/파수꾼

		RACE_ALL = 7,  // 종족종류/모두

		RT_NONE = RACE_UNKNOWN,				// the AI's spelling of no race
	}
	/// <summary>
	/// Only two behaviour patterns exist, 1 and 2. PATTERN_ALL = 3 is the sentinel.
	/// </summary>
	public enum PATTERN_TYPE : int
	{
		PATTERN_UNKNOWN = 0,						// 패턴종류/없음
		
		PATTERN_INDIFFERENCE = 1,						// 패턴종류/무관심
		PATTERN_VIOLENCE = 2,						// 패턴종류/폭력성

		PATTERN_ALL = 3,  // 패턴종류/모두
	}
	/// <summary>
	/// Ranks increase in strength as the value rises, from 1 (normal) to 4 (boss). A numeric
	/// comparison between ranks therefore follows this order. Adding a rank in the middle would
	/// change the meaning of such comparisons.
	/// </summary>
	public enum RANK_TYPE : int
	{
		RANK_UNKNOWN = 0,						// 계급종류/없음
		  
		RANK_NORMAL = 1,						// 계급종류/보통
		RANK_STRONG = 2,						// 계급종류/고급
		RANK_ELITE = 3,						// 계급종류/특급
		/// <summary>
		/// The comment 정예 is paired with the name BOSS. The value 4 is what counts, as the highest
		/// real rank.
		/// </summary>
		RANK_BOSS = 4,						// 계급종류/정예

		/// <summary>
		/// Sentinel, one past RANK_BOSS.
		/// </summary>
		RANK_ALL = 5,  // 계급종류/모두
	}
	#endregion
#endregion
}
