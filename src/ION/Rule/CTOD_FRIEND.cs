/*
 * Friend structs use the same pattern: set the public fields, call Encode, and read the document
 * text from rOperand. SEARCH and POST pass some strings through CUtilityRule.EncodeString before
 * adding them. They also write the result back into the struct's own field, so after the call the
 * struct holds the converted text rather than the original. Every strUser field in this file is
 * added exactly as given and is never converted.
 */
using ION.Engine;

namespace ION.Rule
{
	internal struct CTOD_FRIEND_LOAD			// 불러오기
	{
		public uint			pkLand;				// 대륙 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_FRIEND_SEARCH			// 검색
	{
		public string		strNickname;		// 닉네임

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			// Because the field itself is reassigned, a second Encode on the same variable runs
			// EncodeString over text it has already converted.
			strNickname	= CUtilityRule.EncodeString (strNickname);
			JD.AddField ("strNickname"		, strNickname);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_FRIEND_RECOMMEND		// 추천 리스트
	{
		public uint			pkAccount;			// 계정 인덱스
		public int			nLevel;				// 레벨

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkAccount"		, pkAccount);
			JD.AddField ("nLevel"			, nLevel);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// PROFILE and REQUEST have identical fields and keys, so equal values encode to identical
	/// text. Only the struct chosen tells them apart.
	/// </summary>
	internal struct CTOD_FRIEND_PROFILE			// 프로필
	{
		public uint			pkLand;				// 대륙 인덱스
		public string		strUser;			// 사용자

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("strUser"			, strUser);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_FRIEND_REQUEST			// 친구신청
	{
		public uint			pkLand;				// 대륙 인덱스
		public string		strUser;			// 사용자

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("strUser"			, strUser);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// Puts pkAccount ahead of pkLand, while PROFILE and REQUEST lead with the land index.
	/// </summary>
	internal struct CTOD_FRIEND_DISOWN			// 친구끊기
	{
		public uint			pkAccount;			// 계정 인덱스
		public uint			pkLand;				// 대륙 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkAccount"		, pkAccount);
			JD.AddField ("pkLand"			, pkLand);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_FRIEND_IMAGE			// 친구 상세보기
	{
		public string		strUser;			// 사용자

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("strUser"			, strUser);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_FRIEND_POST			// 게시글 쓰기
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkAccount;			// 계정 인덱스
		public string		strUser;			// 사용자
		public string		strWriter;			// 작성자
		public string		strMessage;			// 메세지
		public uint			idxItem;			// 아이템 인덱스
		public int			nNumber;			// 수량

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkAccount"		, pkAccount);
			// strUser goes in unconverted, unlike the writer and message fields that follow.
			JD.AddField ("strUser"			, strUser);
			// Both text fields are converted in place before they are added. The converted values
			// stay in the struct after Encode returns.
			strWriter	= CUtilityRule.EncodeString (strWriter);
			JD.AddField ("strWriter"		, strWriter);
			strMessage	= CUtilityRule.EncodeString (strMessage);
			JD.AddField ("strMessage"		, strMessage);
			// idxItem and nNumber are forwarded untouched, so for example item 12 with count 3 is
			// encoded as 12 and 3.
			JD.AddField ("idxItem"			, idxItem);
			JD.AddField ("nNumber"			, nNumber);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_FRIEND_VISIT			// 방문
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkAccount;			// 계정 인덱스
		/// <summary>
		/// eSortType is a plain int with no range check here; any integer is sent as is.
		/// </summary>
		public int			eSortType;			// 정렬타입

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"					, pkLand);
			JD.AddField ("pkAccount"				, pkAccount);
			JD.AddField ("eSortType"				, eSortType);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// Has the same two keys in the same order as DISOWN, so only the struct type differs.
	/// </summary>
	internal struct CTOD_FRIEND_REWARD			// 오늘의 주인공
	{
		public uint			pkAccount;			// 계정 인덱스
		public uint			pkLand;				// 대륙 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkAccount"				, pkAccount);
			JD.AddField ("pkLand"					, pkLand);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// Keyed by the avatar index alone, with no land or account index.
	/// </summary>
	internal struct CTOD_FRIEND_NAVIGATE		// 친구의 항해지도
	{
		public uint			pkAvatar;			// 직원 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkAvatar"					, pkAvatar);

			rOperand	= JD.ToString ();

			return true;
		}
	}
}
