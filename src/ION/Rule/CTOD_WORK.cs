/*
 * Work structs encode combinations of land, unit, avatar, work and equipment indexes, mostly with
 * the scalar-only Encode used in the other files. FORGE, GIFT, EXTRACT and UPGRADE also carry a
 * uint array. For these, Encode builds a second JsonDocument, adds each element to it without a
 * key in array order, and then adds that document under the array's key after the scalar fields. A
 * null array throws at the Length read, before rOperand is assigned, so the caller's string is
 * left as it was. An empty array yields an empty nested document.
 */
using ION.Engine;

namespace ION.Rule
{
	internal struct CTOD_WORK_LOAD				// 불러오기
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

	/// <summary>
	/// COST and PRODUCE share the same three keys in the same order, so their texts differ only by
	/// the values supplied.
	/// </summary>
	internal struct CTOD_WORK_COST				// 구인비용
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkUnit;				// 건물 인덱스
		public uint			idxWork;			// 작업 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkUnit"			, pkUnit);
			JD.AddField ("idxWork"			, idxWork);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_WORK_PRODUCE			// 상품제작
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkUnit;				// 건물 인덱스
		public uint			idxWork;			// 작업 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkUnit"			, pkUnit);
			JD.AddField ("idxWork"			, idxWork);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_WORK_LINK				// 작업연결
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
	/// RECYCLE, RESULT and ERASE send pkWork under its own key, while COST, PRODUCE, JOIN, TRAIN
	/// and REVIVAL send idxWork. Both are uint, so only the key keeps them apart.
	/// </summary>
	internal struct CTOD_WORK_RECYCLE			// 작업재생
	{
		public uint			pkUnit;				// 건물 인덱스
		public uint			pkWork;				// 작업 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkUnit"			, pkUnit);
			JD.AddField ("pkWork"			, pkWork);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// JOIN and TRAIN share four keys in identical order, so equal values encode to identical text.
	/// </summary>
	internal struct CTOD_WORK_JOIN				// 탑승하기
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkUnit;				// 건물 인덱스
		public uint			pkAvatar;			// 직원 인덱스
		public uint			idxWork;			// 작업 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkUnit"			, pkUnit);
			JD.AddField ("pkAvatar"			, pkAvatar);
			JD.AddField ("idxWork"			, idxWork);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_WORK_TRAIN				// 훈련시키기
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkUnit;				// 건물 인덱스
		public uint			pkAvatar;			// 직원 인덱스
		public uint			idxWork;			// 작업 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkUnit"			, pkUnit);
			JD.AddField ("pkAvatar"			, pkAvatar);
			JD.AddField ("idxWork"			, idxWork);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_WORK_RESULT			// 작업결과
	{
		public uint			pkUnit;				// 건물 인덱스
		public uint			pkWork;				// 작업 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkUnit"			, pkUnit);
			JD.AddField ("pkWork"			, pkWork);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// The two item indexes go under separate keys, equipment first and enchant item second.
	/// </summary>
	internal struct CTOD_WORK_ENCHANT			// 인챈트
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkEquipmentItem;	// 방어구 인덱스
		public uint			pkEnchantItem;		// 마석 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkEquipmentItem"	, pkEquipmentItem);
			JD.AddField ("pkEnchantItem"	, pkEnchantItem);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_WORK_REINFORCE			// 강철
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkEquipmentItem;	// 방어구 인덱스
		/// <summary>
		/// eMoneyType is a plain int forwarded unchanged, with no mapping done here.
		/// </summary>
		public int			eMoneyType;			// 강철자금

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkEquipmentItem"	, pkEquipmentItem);
			JD.AddField ("eMoneyType"		, eMoneyType);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_WORK_FORGE				// 방어구 연구
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkEquipmentItem;	// 방어구 인덱스
		/// <summary>
		/// Must be non-null before Encode is called. Its length is not limited here.
		/// </summary>
		public uint[]		aMaterialItem;		// 소재 인덱스
		public bool			bAccelerate;		// 가속여부

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkEquipmentItem"	, pkEquipmentItem);
			// bAccelerate is added before the material list, so the nested document is the last
			// field added.
			JD.AddField ("bAccelerate"		, bAccelerate);

			JsonDocument	JDMaterial		= new JsonDocument ();
			CDebugRule.Assert (null != JDMaterial);

			// Example: {5, 9, 5} adds three unnamed entries 5, 9 and 5 in that order. Duplicates
			// are kept and nothing is sorted.
			for (int i = 0 ; i < aMaterialItem.Length ; ++i) {
				JDMaterial.AddField (aMaterialItem [i]);
			}

			// The nested document becomes the value of the aMaterialItem key on the outer
			// document.
			JD.AddField ("aMaterialItem"	, JDMaterial);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// Matches FORGE without pkEquipmentItem, and its material array takes the same nested-document
	/// path.
	/// </summary>
	internal struct CTOD_WORK_GIFT				// 마법템 연구
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint[]		aMaterialItem;		// 소재 인덱스
		public bool			bAccelerate;		// 가속여부

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"					, pkLand);
			JD.AddField ("bAccelerate"				, bAccelerate);

			JsonDocument	JDMaterial				= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			for (int i = 0 ; i < aMaterialItem.Length ; ++i) {
				JDMaterial.AddField (aMaterialItem [i]);
			}

			JD.AddField ("aMaterialItem"			, JDMaterial);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_WORK_EXTRACT			// 장신구 제작
	{
		public uint			pkLand;				// 대륙 인덱스
		/// <summary>
		/// eExtractType is added before the array as a plain int.
		/// </summary>
		public int			eExtractType;		// 장신구 타입
		public uint[]		aAccessaryItem;		// 소재 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("eExtractType"		, eExtractType);

			JsonDocument	JDAccessary		= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			// Each accessory index becomes an unnamed entry in array order. With an empty array
			// the body never runs and the key holds an empty document.
			for (int i = 0 ; i < aAccessaryItem.Length ; ++i) {
				JDAccessary.AddField (aAccessaryItem [i]);
			}

			JD.AddField ("aAccessaryItem"			, JDAccessary);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// Uses the same aAccessaryItem key as EXTRACT, but pairs it with pkEquipmentItem instead of a
	/// type.
	/// </summary>
	internal struct CTOD_WORK_UPGRADE			// 장신구 강화
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkEquipmentItem;	// 장비 인덱스
		public uint[]		aAccessaryItem;		// 장신구 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkEquipmentItem"	, pkEquipmentItem);

			JsonDocument	JDAccessary		= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			for (int i = 0 ; i < aAccessaryItem.Length ; ++i) {
				JDAccessary.AddField (aAccessaryItem [i]);
			}

			JD.AddField ("aAccessaryItem", JDAccessary);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_WORK_NAVIGATE			// 항해
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkAvatar;			// 직원 인덱스
		public uint			idxArea;			// 지역 인덱스
		/// <summary>
		/// bSecret is added after the area index, and Encode derives nothing from it.
		/// </summary>
		public bool			bSecret;			// 숨겨진 지역여부

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"						, pkLand);
			JD.AddField ("pkAvatar"					, pkAvatar);
			JD.AddField ("idxArea"					, idxArea);
			JD.AddField ("bSecret"					, bSecret);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// Sends land, avatar and idxWork, but no unit index.
	/// </summary>
	internal struct CTOD_WORK_REVIVAL			// 부활
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkAvatar;			// 직원 인덱스
		public uint			idxWork;			// 작업 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"						, pkLand);
			JD.AddField ("pkAvatar"					, pkAvatar);
			JD.AddField ("idxWork"					, idxWork);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// Matches RESULT and RECYCLE in keys and order, so equal values produce equal text.
	/// </summary>
	internal struct CTOD_WORK_ERASE				// 취소
	{
		public uint			pkUnit;				// 건물 인덱스
		public uint			pkWork;				// 작업 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkUnit"			, pkUnit);
			JD.AddField ("pkWork"			, pkWork);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// The only ACCELERATE struct here with three indexes. nGem comes last and is signed and
	/// unchecked.
	/// </summary>
	internal struct CTOD_WORK_ACCELERATE		// 가속
	{
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkUnit;				// 건물 인덱스
		public uint			pkWork;				// 작업 인덱스
		public int			nGem;				// 보석

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkUnit"			, pkUnit);
			JD.AddField ("pkWork"			, pkWork);
			JD.AddField ("nGem"				, nGem);

			rOperand	= JD.ToString ();

			return true;
		}
	}
}
