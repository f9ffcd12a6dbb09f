/*
 * Object kinds with explicit values 0 to 27, where ALL (27) follows the last real kind, plus a
 * block of alias names that reuse earlier values. Converting a value back to text may give either
 * spelling of an aliased value.
 */
namespace ION.Rule
{
    /// <summary>
    /// The ushort base gives the enum a two-byte underlying size, so values above 65535 cannot be
    /// declared.
    /// </summary>
    public enum SOB_TYPE : ushort
    {
		UNKNOWN							= 0,
        LAND							= 1, 
        AREA							= 2, 
        UNIT							= 3, 
        WORK							= 4, 
        NOTE							= 5, 
        FRIEND							= 6, 
        FOLLOWER						= 7, 
        AVATAR							= 8, 
        MOB								= 9, 
        NPC								= 10, 
        INANIMATION						= 11, 
        COOLTIME						= 12, 
        DYNASHOT						= 13, 
        ITEM							= 14, 
        SKILL							= 15, 
        UNION							= 16, 
        CHEST							= 17, 
        MISSION							= 18,
        GOAL							= 19,
        INVENTORY						= 20,
        CELL							= 21,
        COMPETITOR						= 22,
        ENEMY							= 23,
        GACHA							= 24,
        GROUP							= 25,
        SOCKET							= 26,
        ALL								= 27,

        // Other spellings the handlers use for the same members.
        SOB_AVATAR						= AVATAR,
        SOB_ITEM						= ITEM,
        SOB_SKILL						= SKILL,
        SOB_MISSION						= MISSION,
        SOB_GOAL						= GOAL,
        SOT_UNIT						= UNIT,
        SOT_ITEM						= ITEM,
        SOT_AVATAR						= AVATAR,
        ST_NOTE							= NOTE,
        ST_ITEM							= ITEM,
        T_FRIEND						= FRIEND,
        T_AVATAR						= AVATAR,
        T_UNION							= UNION,
        T_MISSION						= MISSION,
        T_GOAL							= GOAL,
        CLIENT_LAND						= LAND,
        CLIENT_FRIEND					= FRIEND,
        CLIENT_MISSION					= MISSION,
        CLIENT_GOAL						= GOAL,
	}
}
