/*
 * Each struct holds a few indexes and counters and turns them into a text operand through Encode.
 * Encode fills a new JsonDocument with one keyed field per struct field and writes its ToString
 * result into rOperand, replacing whatever the caller passed in. The structs share no state. The
 * only order needed is to set the public fields first and then call Encode. A field left unset is
 * encoded with its default, so an untouched uint index is sent as 0. Every Encode here returns
 * true, so the return value never reports a failure.
 */
using ION.Engine;

namespace ION.Rule
{
	/// <summary>
	/// Sends only the land index. The LOAD structs in the other files use the same one-field shape.
	/// </summary>
	internal struct CTOD_AVATAR_LOAD			// 불러오기
	{
		public uint			pkLand;				// 대륙 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			// The key literal, not the C# field name, is what reaches the output, so renaming one
			// without the other changes how the two match up.
			JD.AddField ("pkLand"			, pkLand);

			// rOperand is overwritten rather than appended to, so a string reused for several
			// calls keeps only the last encoding.
			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// Pairs the land index with a kind index, but carries none of RECRUIT's item index or level.
	/// </summary>
	internal struct CTOD_AVATAR_SELECT			// 고용리스트
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			idxKind;			// 종족 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("idxKind"			, idxKind);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// nLevel is signed and is forwarded with no range check, so a negative level is encoded as
	/// given.
	/// </summary>
	internal struct CTOD_AVATAR_RECRUIT			// 고용
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			idxKind;			// 종족 인덱스
		public uint			idxItem;			// 캐릭터 인덱스
		public int			nLevel;				// 캐릭터 레벨

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("idxKind"			, idxKind);
			JD.AddField ("idxItem"			, idxItem);
			JD.AddField ("nLevel"			, nLevel);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// Names an existing avatar by pkAvatar instead of by kind, as do CHANGE, UPGRADE and most
	/// structs after it.
	/// </summary>
	internal struct CTOD_AVATAR_DISMISS			// 퇴직
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkAvatar;			// 직원 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkAvatar"			, pkAvatar);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// Example: pkLand 2, pkAvatar 7, idxKind 1 and nSeat 0 give four keys holding exactly those
	/// values, because nothing is computed.
	/// </summary>
	internal struct CTOD_AVATAR_CHANGE			// 교체
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkAvatar;			// 직원 인덱스
		public uint			idxKind;			// 종족 인덱스
		public int			nSeat;				// 좌석 번호

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkAvatar"			, pkAvatar);
			JD.AddField ("idxKind"			, idxKind);
			JD.AddField ("nSeat"			, nSeat);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_AVATAR_UPGRADE			// 업그레이드
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkAvatar;			// 직원 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkAvatar"			, pkAvatar);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// RETURN below has the same two fields and keys, so for equal values the two structs produce
	/// identical text.
	/// </summary>
	internal struct CTOD_AVATAR_REVIVAL			// 긴급부활
	{
		public uint			pkAvatar;			// 직원 인덱스
		public int			nTH;				// 시도 횟수

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkAvatar"			, pkAvatar);
			JD.AddField ("nTH"				, nTH);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// nLimit and nHp are supplied by the caller and passed through unchanged, with no clamping.
	/// </summary>
	internal struct CTOD_AVATAR_UPDATE			// 갱신
	{
		public uint			pkAvatar;			// 직원 인덱스
		public int			nLimit;				// 행동력
		public int			nHp;				// 생명력

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkAvatar"			, pkAvatar);
			JD.AddField ("nLimit"			, nLimit);
			JD.AddField ("nHp"				, nHp);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_AVATAR_MISSION			// 미션
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkAvatar;			// 직원 인덱스
		public int			nLevel;				// 난이도

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkAvatar"			, pkAvatar);
			JD.AddField ("nLevel"			, nLevel);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// Adds pkAvatar before pkLand, the reverse of the order used in MISSION and ACCELERATE.
	/// </summary>
	internal struct CTOD_AVATAR_REWARD			// 차감
	{
		public uint			pkAvatar;			// 직원 인덱스
		public uint			pkLand;				// 대륙 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkAvatar"			, pkAvatar);
			JD.AddField ("pkLand"			, pkLand);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_AVATAR_ACCELERATE		// 가속
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkAvatar;			// 직원 인덱스
		public int			nGem;				// 보석

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkAvatar"			, pkAvatar);
			JD.AddField ("nGem"				, nGem);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_AVATAR_RETURN			// 직원 소환
	{
		public uint			pkAvatar;			// 직원 인덱스
		public int			nTH;				// 시도 횟수

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkAvatar"			, pkAvatar);
			JD.AddField ("nTH"				, nTH);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// The only struct in this file keyed by a rank alone, with no land, avatar or account index.
	/// </summary>
	internal struct CTOD_AVATAR_ARENA			// 결투정보
	{
		public int			nRank;				// 순위

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("nRank"			, nRank);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_AVATAR_RANK			// 직원 랭킹
	{
		public uint			pkAccount;			// 계정 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkAccount"		, pkAccount);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_AVATAR_VISIT			// 방문
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkAccount;			// 계정 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkAccount"		, pkAccount);

			rOperand	= JD.ToString ();

			return true;
		}
	}
}
