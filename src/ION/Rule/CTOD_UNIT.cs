/*
 * Building structs encode land and unit indexes and, for placement, a position and a rotation, all
 * through the fresh-document Encode that writes rOperand. BUILD and REBUILD both send fX, fY, fZ,
 * eRotateType and nKey, but in different orders and under different item keys, idxItem and pkItem.
 * RELOCATE sends position and rotation without a land index. Numeric fields are forwarded without
 * validation, and every Encode returns true.
 */
using ION.Engine;

namespace ION.Rule
{
	internal struct CTOD_UNIT_BUILD				// 신규건설
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			idxItem;			// 건물 인덱스 GetIdx
		/// <summary>
		/// eMoneyType and eRotateType are plain ints, and nothing here maps or checks them.
		/// </summary>
		public int			eMoneyType;			// 건설자금
		public int			eRotateType;		// 회전 방향
		public float		fX;					// 초기 X
		public float		fY;					// 초기 Y
		public float		fZ;					// 초기 Z
		public int			nKey;				// 재건설 여부

		public bool			Encode		(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("idxItem"			, idxItem);
			JD.AddField ("eMoneyType"		, eMoneyType);
			JD.AddField ("eRotateType"		, eRotateType);
			// Coordinates are added in X, Y, Z order. For example, fX 1.5, fY 0 and fZ -2 are sent
			// under their own keys with those values.
			JD.AddField ("fX"				, fX);
			JD.AddField ("fY"				, fY);
			JD.AddField ("fZ"				, fZ);
			// nKey is an int, not a bool, so any integer passes through unchanged.
			JD.AddField ("nKey"				, nKey);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// DEMOLISH, UPGRADE and RECALL share the keys pkLand and pkUnit in the same order, so equal
	/// values give equal text.
	/// </summary>
	internal struct CTOD_UNIT_DEMOLISH			// 철거
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkUnit;				// 건물 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkUnit"			, pkUnit);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// Identical to DEMOLISH except that eMoneyType is added as a third key.
	/// </summary>
	internal struct CTOD_UNIT_REPAIR			// 보수
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkUnit;				// 건물 인덱스
		public int			eMoneyType;			// 보수자금

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkUnit"			, pkUnit);
			JD.AddField ("eMoneyType"		, eMoneyType);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_UNIT_UPGRADE			// 업그레이드
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkUnit;				// 건물 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkUnit"			, pkUnit);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// Adds the coordinates before eRotateType, whereas BUILD adds its money and rotation types
	/// ahead of the coordinates.
	/// </summary>
	internal struct CTOD_UNIT_REBUILD			// 재건
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkItem;				// 건물 인덱스
		public float		fX;					// 초기 X
		public float		fY;					// 초기 Y
		public float		fZ;					// 초기 Z
		public int			eRotateType;		// 회전 방향
		public int			nKey;				// 재건설 여부

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkItem"			, pkItem);
			JD.AddField ("fX"				, fX);
			JD.AddField ("fY"				, fY);
			JD.AddField ("fZ"				, fZ);
			JD.AddField ("eRotateType"		, eRotateType);
			JD.AddField ("nKey"				, nKey);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_UNIT_RECALL			// 회수
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkUnit;				// 건물 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkUnit"			, pkUnit);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// Identifies the building only by pkUnit, with no land index.
	/// </summary>
	internal struct CTOD_UNIT_RELOCATE			// 재배치
	{
		public uint			pkUnit;				// 건물 인덱스
		public float		fX;					// 초기 X
		public float		fY;					// 초기 Y
		public float		fZ;					// 초기 Z
		public int			eRotateType;		// 회전 방향

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkUnit"			, pkUnit);
			JD.AddField ("fX"				, fX);
			JD.AddField ("fY"				, fY);
			JD.AddField ("fZ"				, fZ);
			JD.AddField ("eRotateType"		, eRotateType);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// CHARGE and REWARD both send only pkUnit, so they encode the same text for the same unit.
	/// </summary>
	internal struct CTOD_UNIT_CHARGE			// 수거
	{
		public uint			pkUnit;				// 건물 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkUnit"			, pkUnit);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_UNIT_REWARD			// 보상
	{
		public uint			pkUnit;				// 건물 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkUnit"			, pkUnit);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// nGem is signed and sent unchanged after the land and unit indexes.
	/// </summary>
	internal struct CTOD_UNIT_ACCELERATE		// 가속
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkUnit;				// 건물 인덱스
		public int			nGem;				// 보석

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkUnit"			, pkUnit);
			JD.AddField ("nGem"				, nGem);

			rOperand	= JD.ToString ();

			return true;
		}
	}
}
