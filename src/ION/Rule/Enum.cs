/*
 * Defines enums and plain record structs in ION.Rule. The enums cover exit reasons, gender, goals,
 * grades, inventories, items, language, logging, markets, materials, missions, money, movement,
 * music and offense. The LIST_* structs hold account, address, avatar, friend, goal, item,
 * mission, note, rank, skill, unit and work records. No type here has methods; the structs only
 * group fields. Records nest through arrays: an avatar carries item and skill entries, a mission
 * carries goal entries and a note carries item entries.
 */
using System;



///////////////////////////////////////////////////////////////////////////////////////////////////
// Rule
namespace ION.Rule
{
    /// <summary>
    /// Members are numbered implicitly from 0 in declaration order, so UNKOWN is the default value
    /// and inserting a member shifts every later value.
    /// </summary>
    public enum GAME_EXIT_REASON
    {
        UNKOWN
        , EXIT_BUTTON
        , NOTICE_FAIL
        , PATCH_SERVER_WORKING
        , DOWNLOAD_NOT_AGREE
    }

    /// <summary>
    /// Values are explicit, so GENDER_ALL stays 4 even if members are reordered.
    /// </summary>
    public enum GENDER_TYPE
    {
        GENDER_UNKNOWN = 0
        ,GENDER_COMMON = 1
        ,GENDER_FEMALE = 2
        ,GENDER_MALE = 3
        ,GENDER_ALL = 4
    }

    /// <summary>
    /// Each category starts on its own hundred, and members without an initializer count up from
    /// the one before: GOAL_UNIT_UPGRADE is 102 and GOAL_WORK_UPGRADE is 206.
    /// </summary>
    public enum GOAL_TYPE
    {
        GOAL_UNKNOWN = 0,

        // Unit
        GOAL_UNIT_SETUP = 101,
        GOAL_UNIT_UPGRADE,
        GOAL_UNIT_GAIN,

        // Work
        GOAL_WORK_START = 201,
        GOAL_WORK_END,
        GOAL_WORK_ACCELERATE,
        GOAL_WORK_HARVEST,
        GOAL_WORK_EXTRACT,
        GOAL_WORK_UPGRADE,

        // Item
        GOAL_ITEM_GAIN = 301,
        GOAL_ITEM_BUY,
        GOAL_ITEM_SELL,
        GOAL_ITEM_LEVEL,
        GOAL_ITEM_ENCHANT,
        GOAL_ITEM_EQUIP,
        GOAL_ITEM_UNSEAL,

        // Avatar
        GOAL_AVATAR_GAIN = 401,
        /// <summary>
        /// GOAL_AVATAR_GROW takes 402, directly below the explicit 403 of GOAL_SKILL_GROW; another
        /// avatar member added after it would also get 403.
        /// </summary>
        GOAL_AVATAR_GROW,

        // Skill
        GOAL_SKILL_GROW = 403,

        // Region
        GOAL_AVATAR_TRAVEL = 501,
        GOAL_DUNGEON_CLEAR,
        GOAL_MOB_HUNTING,
        GOAL_MOB_HITTING,
        GOAL_AREA_HUNTING,

        // Battle
        GOAL_BLOCK_CHECK = 601,
        GOAL_STATUS_CHECK,
        GOAL_SKILL_CHECK,
        GOAL_SKILL_USE,
        GOAL_AVATAR_TALK,
        GOAL_AVATAR_HUNTING,
        GOAL_MOB_TARGETING,

        // Friend
        GOAL_FRIEND_INVITE = 701,
        GOAL_FRIEND_ADD,
        GOAL_FRIEND_VISIT,
        GOAL_GUEST_BOOK,
        GOAL_GUEST_VISIT,

        /// <summary>
        /// GOAL_ALL follows GOAL_GUEST_VISIT (705), so it equals 706 rather than starting a new
        /// hundred.
        /// </summary>
        GOAL_ALL
    }

    /// <summary>
    /// Values are explicit and not consecutive; casting an integer such as 3 gives a GRADE_TYPE
    /// with no named member, and Enum.IsDefined returns false for it.
    /// </summary>
    public enum GRADE_TYPE
    {
        GRADE_UNKNOWN       = 0,
        GRADE_D             = 2,
        GRADE_C             = 4,
        GRADE_B             = 10,
        GRADE_A             = 14,
        GRADE_ALL           = 15
    }

    /// <summary>
    /// Members count up from UNKNOWN = 0 to GROUP = 22, so ALL is 23; reordering changes every
    /// later value.
    /// </summary>
    public enum INVENTORY_TYPE
    {
       UNKNOWN
      ,CELL
      ,UNIT
      ,WORK
      ,NOTE
      ,FRIEND
      ,FOLLOWER
      ,AVATAR
      ,COOLTIME
      ,DYNASHOT
      ,ITEM
      ,SKILL
      ,UNION
      ,CHEST
      ,MISSION
      ,GOAL
      ,GIFT
      ,COMPETITOR
      ,ENEMY
      ,SLOT
      ,GACHA
      ,SOCKET
      ,GROUP
      ,ALL
    }

    /// <summary>
    /// With no access modifier this enum is internal, visible only inside its own assembly, unlike
    /// its public neighbours.
    /// </summary>
    enum ITEM_GAIN_TYPE
    {
        ITEM_GAIN_UNKNOWN = 0,
        ITEM_GAIN_DAILY,
        ITEM_GAIN_MISSION_REWARD,
        ITEM_GAIN_SHOP,
        ITEM_GAIN_GACHA,
        ITEM_GAIN_PRODUCT,
        ITEM_GAIN_WORK,
        ITEM_GAIN_SWITCH
    }

    /// <summary>
    /// IRT_ALL is 7, one past IRT_IMMORTAL, the last named rank.
    /// </summary>
    public enum ITEM_RANK_TYPE
    {
        IRT_UNKNOWN = 0,
        IRT_NORMAL,
        IRT_RARE,
        IRT_UNIQUE,
        IRT_SPECIAL,
        IRT_ETERNAL,
        IRT_IMMORTAL,
        IRT_ALL
    }

    /// <summary>
    /// IST_ALL is 9, one past IST_GACHA.
    /// </summary>
    public enum ITEM_SORT_TYPE
    {
        IST_UNKNOWN = 0,
        IST_EQUIPMENT,
        IST_MATERIAL,
        IST_UTILITY,
        IST_BLOCK,
        IST_UNIT,
        IST_MONEY,
        IST_SLOT,
        IST_GACHA,
        IST_ALL
    }

    /// <summary>
    /// Implicit values 0 to 7 follow the same order as the explicit 0 to 7 of LOCALIZATION_TYPE, so
    /// KOR and KR both hold 1 and ZHO and ZH both hold 7; a numeric cast between the two matches
    /// languages only while the orders stay aligned.
    /// </summary>
    public enum LANGUAGE_FOR_GAME
    {
        UNKNOWN
        , KOR
        , ENG
        , FRE
        , GER
        , JPN
        , CHI
        , ZHO
    }

    public struct LIST_ACCOUNT_DATA
    {
        public string strUser;
        public UInt16 pkShard;
        public UInt32 pkAccount;
    }

    public struct LIST_ADDRESS_DATA
    {
        public string strHost;
        public int nPort;
    } 

    /// <summary>
    /// As a struct, copying a LIST_AVATAR_DATA copies the array references, so both copies share
    /// the same aItem and aSkill arrays; in a default value both are null.
    /// </summary>
    public struct LIST_AVATAR_DATA
    {
        public UInt32 pkAvatar;
        public UInt32 idxKind;
        public CONDITION_TYPE eConditionType;
        public int nLevel;
        public LIMIT_POINT sXp;
        public LIMIT_POINT sHp;
        public LIMIT_POINT sMp;
        public LIMIT_POINT sLp;
        public AVATAR_UPGRADE sUpgrade;
        public int nCountdown; // 다음 이동시점.
        public LIST_ITEM_DATA[] aItem;
        public LIST_SKILL_DATA[] aSkill;
    }

    public struct LIST_FOLLOWER_DATA
    {
        public UInt32 pkAccount;
        public string strUser;
        public string strNickname;
        public string strCountry;
        public string strMacAddress;
        public int nLevel;
        public int nCp;
        public char cPlatform;
        public char cGender;
        public bool bGuest;
    }

    /// <summary>
    /// Repeats the identity fields of LIST_FOLLOWER_DATA and adds a state plus the nGift and nVisit
    /// counters; cPlatform and cGender are single chars, not GENDER_TYPE values.
    /// </summary>
    public struct LIST_FRIEND_DATA
    {
        public UInt32 pkAccount;
        public string strUser;
        public string strNickname;
        public string strCountry;
        public string strMacAddress;
        public FRIEND_STATE_TYPE eStateType;
        public int nLevel;
        public int nCp;
        public int nGift;
        public int nVisit;
        public char cPlatform;
        public char cGender;
        public bool bGuest;
    }

    public struct LIST_GOAL_DATA
    {
        public UInt32 idxGoal;
        public int nStep;
        public bool bComplete;
    }

    public struct LIST_ITEM_DATA
    {
        public UInt32 pkItem;
        public UInt32 idxItem;
        public CAUSE_TYPE eCauseType;
        public int nLevel;
        /// <summary>
        /// aSocket is null in a default LIST_ITEM_DATA, so check it before indexing.
        /// </summary>
        public UInt32[] aSocket;
        public int nNumber;
    }

    /// <summary>
    /// Keeps only the item key and nNumber out of the LIST_ITEM_DATA fields.
    /// </summary>
    public struct LIST_ITEM_FORM
    {
        public UInt32 pkItem;
        public int nNumber;
    }

    public struct LIST_MISSION_DATA
    {
        public UInt32 pkMission;
        public UInt32 pkAvatar;
        public UInt32 idxMission;
        /// <summary>
        /// Like the other array fields, aGoal is shared between struct copies and null until
        /// assigned.
        /// </summary>
        public LIST_GOAL_DATA[] aGoal;
    }

    public struct LIST_NOTE_DATA
    {
        public UInt32 pkNote;
        public string strUser;
        public string strWriter;
        public string strMessage;
        public int nCountdown; // 소멸 시점.
        public LIST_ITEM_DATA[] aItem;
    }

    public struct LIST_RANK_DATA
    {
        public UInt32 pkAccount;
        public string strUser;
        public string strNickname;
        public string strImageLink;
        public string strCountry;
        public int nLevel;
        public int nCp;
        public int nRank;
    }

    public struct LIST_SKILL_DATA
    {
        public UInt32 pkSkill;
        public UInt32 idxSkill;
        public int nLevel;
    }

    public struct LIST_SKILL_FORM
    {
        public UInt32 idxSkill;     /// Kind Index.    
        public int nLevel;
    }

    public struct LIST_UNIT_DATA
    {
        public UInt32 pkUnit;
        public UInt32 idxItem;
        public UNIT_STATE_TYPE eStateType;
        public int nLevel;
        public int nCountdown;
        public POINT_3D<float> pt3dLocation;
        public UNIT_ROTATE_TYPE eRotateType;
    }

    public struct LIST_WORK_DATA
    {
        public UInt32 pkWork;
        public UInt32 pkUnit;
        public UInt32 pkAvatar;
        public UInt32 idxWork;
        public int nCountdown;
    }

    /// <summary>
    /// Values are explicit; ALL is 8, one past ZH.
    /// </summary>
    public enum LOCALIZATION_TYPE
    {
        UNKNOWN = 0
        , KR = 1
        , EN = 2
        , FR = 3
        , DE = 4
        , JP = 5
        , CH = 6
        , ZH = 7
        , ALL = 8
    }

    /// <summary>
    /// Implicit values run from UNKNOWN = 0 to ALL = 8.
    /// </summary>
    public enum LOG_TYPE
	{
		UNKNOWN
		, ASSERT
		, EXCEPTION
		, TRACE
		, DEBUG
		, INFORMATION
		, ERROR
		, WARNING
		, ALL
	}

    public enum MARKET_TYPE
    {
        UNKNOWN
        , IOS_KAKAO
        , IOS_GLOBAL
        , AND_KAKAO
        , AND_GLOBAL_GOOGLE
        , AND_GLOBAL_GOOGLE_CN
        , AND_OLLEH
        , AND_TSTORE
        , IOS_CN
        , ALL
    }

    /// <summary>
    /// MATERIAL_ALL is the explicit 8, one past MATERIAL_ACCESSARY_SWITCH.
    /// </summary>
    public enum MATERIAL_TYPE
    {
        MATERIAL_UNKNOWN    = 0, 
        MATERIAL_CRYSTAL    = 1,
        MATERIAL_CROP       = 2,
        MATERIAL_ENCHANT_STONE = 3,
        MATERIAL_ENCHANT_CARD = 4,
        MATERIAL_ENCHANT_SAFETY = 5,
        MATERIAL_ACCESSARY_ADD = 6,
        MATERIAL_ACCESSARY_SWITCH = 7,
        MATERIAL_ALL        = 8
    }

    /// <summary>
    /// MISSION_ALL is 6 by implicit numbering from MISSION_UNKNOWN = 0.
    /// </summary>
    public enum MISSION_TYPE
    {
          MISSION_UNKNOWN
         ,MISSION_PRODUCE
         ,MISSION_HUNTING
         ,MISSION_CHARACTER
         ,MISSION_DUNGEON
         ,MISSION_EXTRA
         ,MISSION_ALL
    }

    /// <summary>
    /// MONEY_ALL is the explicit 6, one past MONEY_OFFER.
    /// </summary>
    public enum MONEY_TYPE
    {
        MONEY_UNKNOWN       = 0
        ,MONEY_GOLD         = 1
        ,MONEY_GEM          = 2
        ,MONEY_CASH         = 3
        ,MONEY_LEBI         = 4
        ,MONEY_OFFER        = 5
        ,MONEY_ALL          = 6
    }

    /// <summary>
    /// Unlike most enums here, this one has no ALL member; MT_POINT_BLINK is the highest at 9.
    /// </summary>
    public enum MOVE_TYPE
    {
        MT_UNKNOWN
       ,MT_POINT
       ,MT_COMBAT
       ,MT_SKILL
       ,MT_NPC_TALK
       ,MT_PICK_ITEM
       ,MT_NPC_WORK
       ,MT_NPC_WORK_CANCEL
       ,MT_POINT_WALK
       ,MT_POINT_BLINK
    }

    /// <summary>
    /// There is no unknown member, so the default value 0 is MUSIC_AM, a real entry; MUSIC_ALL is
    /// 2.
    /// </summary>
    public enum MUSIC_TYPE
    {
        MUSIC_AM = 0
        , MUSIC_BG
        , MUSIC_ALL
    }

    /// <summary>
    /// OFFENSE_ALL is 4 by implicit numbering from OFFENSE_UNKNOWN = 0.
    /// </summary>
    public enum OFFENSE_TYPE
    {
        OFFENSE_UNKNOWN
        , OFFENSE_MELEE
        , OFFENSE_RANGE
        , OFFENSE_MAGIC
        , OFFENSE_ALL
    }
}
