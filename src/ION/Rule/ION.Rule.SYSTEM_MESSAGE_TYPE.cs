namespace ION.Rule
{
	/// <summary>
	/// Codes grouped in ranges: each group opens with an explicit value and later names count up by
	/// one, so SERVER_INVALID is 31 and SERVER_DELAY is 37.
	/// </summary>
	public enum SYSTEM_MESSAGE_TYPE
	{
		//
		// System
		//
		DONT_WORRY = 0,
		INVALID_RANGE = 2,
		/// <summary>
		/// INVALID_LETTER takes 3, the step after INVALID_RANGE, so values 1, 4 and 5 carry no
		/// name.
		/// </summary>
		INVALID_LETTER,
		VERSION_INVAILD = 6,
		OPCODE_INVALID = 7,
		MAGIC_INVALID = 8,

		// Session
		SESSION_INVALID = 21,
		SESSION_EXPIRE = 22,

		// Server
		SERVER_INVALID = 31,
		SERVER_UPDATE,
		SERVER_DISCONNECT,
		SERVER_ERROR,
		SERVER_EXCEPT,
		SERVER_FULL,
		SERVER_DELAY,

		// Account
		ACCOUNT_OCCUPIED = 41,
		ACCOUNT_DUPLICATED,
		ACCOUNT_BLOCKING,
		ACCOUNT_EXCEED,
		AUTHORITY_INVALID,
		ACCOUNT_EXIST,
		ACCOUNT_REFUSAL,
		ACCOUNT_INVALID,
		GUEST_INVALID,
		USER_UNAVAILIABLE,

		// Resource
		LACK_LEVEL = 91,
		LACK_GEM,
		LACK_GOLD,
		LACK_ITEM,
		LACK_MP,
		LACK_EP,


		// Land
		LAND_INVALID = 201,

		// Unit
		UNIT_INVALID = 301,
		/// <summary>
		/// Inserting a name inside an implicit run renumbers every later name in that group, for
		/// example pushing DONT_EXTEND off 304.
		/// </summary>
		UNIT_BLOOIE,
		UNIT_RUN,
		DONT_EXTEND,

		// Work
		WORK_INVALID = 401,
		WORK_BLOOIE,
		FORGE_UNUSE,
		WORK_UNFIT,
		WORK_EMPTY,

		// Mission
		MISSION_INVALID = 501,

		// Area
		AREA_INVALID = 601,
		AREA_EXCEED,
		AREA_MISPOSITION,
		AREA_CLOSE,
		AREA_OTHER,
		AREA_MISMATCH,

		// Avatar
		AVATAR_INVALID = 701,
		AVATAR_EXCEED,
		AVATAR_BLOOIE,
		CLASS_MISMATCH,
		DONT_CASTING,
		SLOT_EXCEED,
		AVATAR_PAUSE,
		AVATAR_GHOST,

		// Friend
		FRIEND_EXIST = 801,
		FRIEND_GUEST,
		FRIEND_EXCEED,
		FRIEND_OVER,
		FRIEND_LEAVE,
		FRIEND_REFUSE,
		FRIEND_INVAILD,

		// Item
		ITEM_INVALID = 901,
		DONT_KEEP,
		DONT_WEAR,
		DONT_SALE,
		SORT_MISMATCH,
		GRADE_MISMATCH,
		SLOT_MISMATCH,
		ENCHANT_MISMATCH,
		NUMBER_MISMATCH,
		NUMBER_WRONG,
		/// <summary>
		/// SLOT_BLOOIE ends the item group at 911.
		/// </summary>
		SLOT_BLOOIE,

		//DC
		MARKET_INVALID = 1001,
		PURCHASE_FAIL,
		RECEIPT_DUPLICATED,
		CONNECTION_FAIL,
		LACK_MATERIAL,

		/// <summary>
		/// ALL is fixed at 1006, one past LACK_MATERIAL (1005), and stays one past only while the
		/// market group keeps exactly five names.
		/// </summary>
		ALL = 1006,
	}
}
