/*
 * Item structs encode an item index with the land index and, for most of them, an avatar index,
 * using the same fresh-document Encode that writes rOperand. EQUIP, REEQUIP, STRIP, ATTACH and
 * SWITCH share one field set and the key order pkItem, pkLand, pkAvatar, so equal values give
 * identical text from any of them. UNSEAL drops the avatar, and LOAD sends only the land.
 */
using ION.Engine;

namespace ION.Rule
{
	internal struct CTOD_ITEM_LOAD				// 불러오기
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
	/// pkItem comes first here, while most structs in the other files lead with pkLand.
	/// </summary>
	internal struct CTOD_ITEM_EQUIP				// 장착
	{
		public uint			pkItem;				// 아이템 인덱스
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkAvatar;			// 직원 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkItem"			, pkItem);
			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkAvatar"			, pkAvatar);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_ITEM_REEQUIP			// 착용
	{
		public uint			pkItem;				// 아이템 인덱스
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkAvatar;			// 직원 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkItem"			, pkItem);
			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkAvatar"			, pkAvatar);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// Example: pkItem 40, pkLand 1 and pkAvatar 9 give keys pkItem, pkLand and pkAvatar with 40, 1
	/// and 9, the same text EQUIP would give.
	/// </summary>
	internal struct CTOD_ITEM_STRIP				// 착용해제
	{
		public uint			pkItem;				// 아이템 인덱스
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkAvatar;			// 직원 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkItem"			, pkItem);
			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkAvatar"			, pkAvatar);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_ITEM_ATTACH			// 부착
	{
		public uint			pkItem;				// 아이템 인덱스
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkAvatar;			// 직원 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkItem"			, pkItem);
			JD.AddField ("pkLand"			, pkLand);
			JD.AddField ("pkAvatar"			, pkAvatar);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	internal struct CTOD_ITEM_SWITCH			// 분리
	{
		public uint			pkItem;				// 아이템 인덱스
		public uint			pkLand;				// 대륙 인덱스
		public uint			pkAvatar;			// 직원 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkItem"					, pkItem);
			JD.AddField ("pkLand"					, pkLand);
			JD.AddField ("pkAvatar"					, pkAvatar);

			rOperand	= JD.ToString ();

			return true;
		}
	}

	/// <summary>
	/// Carries only the item and land indexes, so nothing encoded here ties the item to an avatar.
	/// </summary>
	internal struct CTOD_ITEM_UNSEAL			// 봉인해제
	{
		public uint			pkItem;				// 아이템 인덱스
		public uint			pkLand;				// 대륙 인덱스

		public bool			Encode	(ref string rOperand)
		{
			JsonDocument JD			= new JsonDocument ();
			CDebugRule.Assert (null != JD);

			JD.AddField ("pkItem"			, pkItem);
			JD.AddField ("pkLand"			, pkLand);

			rOperand	= JD.ToString ();

			return true;
		}
	}
}
