/*
 * Holds the client's settings and session account values in one lazily created instance, and
 * stores most settings in PlayerPrefs. Each persisted property setter writes its own key and calls
 * PlayerPrefs.Save at once. The BGM and SOUND setters also mute or unmute through
 * ION_GameSoundManager. Load reads stored values back, with a default for any missing key, and
 * Save writes the full set in one pass. Per-account integer options are kept in memory under
 * "account_option" keys, and their option names are stored as a count plus
 * "CustomKey_1".."CustomKey_n" so LoadAccountData can rebuild them.
 */
using ION;
using UnityEngine;
using System.Collections.Generic;
using ION.Rule;
using ION.Engine;

namespace ION
{
    /// <summary>
    /// Backing store for SaveAccountID, Nickname and PlayMinute. The CClientOption constructor
    /// creates one instance, and this class reaches its fields only through those properties.
    /// </summary>
    public class COptionData
    {
        public string		strSaveAccountID			= string.Empty;
        public string		strNickname					= string.Empty;
    	public int				nPlayMinute				= 0;
    }
    /// <summary>
    /// The constructor is private, so code gets the one shared object through Instance.
    /// </summary>
    public class CClientOption : CBaseObject
    {
        #region ////////// < Field > //////////
         
        /// <summary>
        /// Set on the first read of Instance. Nothing in this class resets it.
        /// </summary>
        private static CClientOption 		s_kInstance 				= null;
        #endregion

        #region ////////// < Property > //////////
        /// <summary>
        /// Writes "EditLanguage" only when the value changes, so assigning the current value again
        /// costs no disk write.
        /// </summary>
        public LANGUAGE_FOR_GAME    EditLanguage
        {
            get{ return m_eEditLanguage; }
            set
            {
                if (m_eEditLanguage != value)
                {
                    PlayerPrefs.SetInt("EditLanguage", (int)value);
                    PlayerPrefs.Save();
                }
                m_eEditLanguage = value;
            }
        }
        /// <summary>
        /// Writes on every assignment, even when the value is unchanged. Load assigns the backing
        /// field directly, so loading does not rewrite this key.
        /// </summary>
        public LOCALIZATION_TYPE    LocalizationType
        { 
            get{ return m_eLocalizationType; }
            set
            {
                m_eLocalizationType = value;
                PlayerPrefs.SetInt("eLocalizationType", (int)m_eLocalizationType);
                PlayerPrefs.Save();
            }
        }
        /// <summary>
        /// Load assigns through this setter. Each load therefore writes back the value it read, or
        /// the derived default, and saves.
        /// </summary>
        public string   GameLanguage
        {
            get { return m_strGameLanguage; }
            set
            {
                m_strGameLanguage = value;
                PlayerPrefs.SetString("strGameLanguage", m_strGameLanguage);
                PlayerPrefs.Save();
            }
        }
        /// <summary>
        /// Passes the inverted flag to MuteBGM, so true means music plays. Load also goes through
        /// this setter, which applies the stored mute state at startup.
        /// </summary>
        public bool     BGM
        {
            get { return m_bBGM; }
            set
            {
                m_bBGM = value;
                ION_GameSoundManager.MuteBGM(!m_bBGM);
                PlayerPrefs.SetInt("BGM", m_bBGM ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
        /// <summary>
        /// Setting this false calls MuteAll(true). It is stored apart from BGM, under its own
        /// "SOUND" key.
        /// </summary>
        public bool     SOUND
        {
            get { return m_bSound; }
            set
            {
                m_bSound = value;
                ION_GameSoundManager.MuteAll(!m_bSound);
                PlayerPrefs.SetInt("SOUND", m_bSound ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
        /// <summary>
        /// Like the flags below it, stored as 1 or 0 and saved on every assignment. Load sets the
        /// field directly, so loading triggers no write.
        /// </summary>
        public bool     Push
        {
            get { return m_bPush; }
            set
            {
                m_bPush = value;
                PlayerPrefs.SetInt("Push", m_bPush ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
        public bool     Review
        {
            get { return m_bReview; }
            set
            {
                m_bReview = value;
                PlayerPrefs.SetInt("Review", m_bReview ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
        
        public bool     AddFriendMessage
        {
            get { return m_bAddFriendMessage; }
            set
            {
                m_bAddFriendMessage = value;
                PlayerPrefs.SetInt("AddFriendMessage", m_bAddFriendMessage ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
        public bool     InviteMessage
        {
            get { return m_bInviteMessage; }
            set
            {
                m_bInviteMessage = value;
                PlayerPrefs.SetInt("InviteMessage", m_bInviteMessage ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
        

        /// <summary>
        /// Stored under "NewAccount". It is true both from the constructor and when Load finds no
        /// stored key.
        /// </summary>
        public bool     IsNewAccount
        {
            get { return m_bNewAccount; }
            set
            {
                m_bNewAccount = value;
                PlayerPrefs.SetInt("NewAccount", m_bNewAccount ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
        

        // 이펙트 사용량을 줄일것인가 true 면 이펙트량을 줄인다.
        public bool     IsUseReduceEffect
        {
            get { return m_bUseReduceEffect; }
            set
            {
                // Only a change triggers a write. Load reads "ReduceEffect" back at startup.
                if (m_bUseReduceEffect != value)
                {
                    PlayerPrefs.SetInt("ReduceEffect", value ? 1 : 0);
                    PlayerPrefs.Save();
                }
                m_bUseReduceEffect = value;
            }
        }



        /// <summary>
        /// Keyed by account and option name joined with "_"; for example, account "user1" and
        /// option "Hint" give "user1_Hint". Values are ints, and 0 stands for unset.
        /// </summary>
        private Dictionary<string, int> m_AccountOption = new Dictionary<string, int>();
        /// <summary>
        /// Option names in first-seen order, without duplicates. The name at zero-based position i
        /// is stored under "CustomKey_(i+1)".
        /// </summary>
        private List<string> m_CustomOptionTypes = new List<string>();
        /// <summary>
        /// Matches the list size after LoadAccountData, and after SetAccountOption adds a name.
        /// Save writes it back.
        /// </summary>
        private int m_nCustomOptionTypeCount = 0;

        /// <summary>
        /// Rebuilds the option-name list from CustomKey_1..CustomKey_count, skipping empty and
        /// repeated names, then loads each "account_option" value with a default of 0. For example,
        /// a count of 2 with CustomKey_1="Hint" and CustomKey_2="" gives the list ["Hint"] and a
        /// count of 1, and loads "acc_Hint".
        /// </summary>
        public void LoadAccountData(string strAccount)
        {
            m_nCustomOptionTypeCount = PlayerPrefs.GetInt("m_nCustomOptionTypeCount", 0);

            // Runs 1-based and inclusive, matching the numbering SetAccountOption and Save use for
            // the keys.
            for (int i = 1; i <= m_nCustomOptionTypeCount; ++i)
            {
                string strType = "CustomKey_" + i;

                string strOption = PlayerPrefs.GetString(strType, string.Empty);

                if (string.IsNullOrEmpty(strOption))
                {
                    continue;
                }

                if (m_CustomOptionTypes.Contains(strOption) == false)
                {
                    m_CustomOptionTypes.Add(strOption);
                }
            }

            // The count can shrink here when stored entries were empty or repeated. It is
            // persisted again only by Save or SetAccountOption.
            m_nCustomOptionTypeCount = m_CustomOptionTypes.Count;

            foreach (var strOption in m_CustomOptionTypes)
            {
                string strKey = strAccount + "_" + strOption;

                // A value already in memory, for example one set by SetAccountOption before this
                // call, is kept instead of the stored one.
                if (m_AccountOption.ContainsKey(strKey) == false)
                {
                    m_AccountOption.Add(strKey, PlayerPrefs.GetInt(strKey, 0));
                }
            }
        }

        /// <summary>
        /// Updates the in-memory value, registers a new option name as the next CustomKey, then
        /// writes the value and saves. For example, if the list holds ["Hint"], adding "Tutorial"
        /// sets the count to 2 and writes CustomKey_2="Tutorial".
        /// </summary>
        public void SetAccountOption(string strAccount, string strOptionName, int nOption)
        {
            string strKey = strAccount + "_" + strOptionName;

            if(m_AccountOption.ContainsKey(strKey))
            {
                m_AccountOption[strKey] = nOption;
            }
            else
            {
                m_AccountOption.Add(strKey, nOption);
            }

            if (m_CustomOptionTypes.Contains(strOptionName) == false)
            {
                m_CustomOptionTypes.Add(strOptionName);
                m_nCustomOptionTypeCount = m_CustomOptionTypes.Count;

                PlayerPrefs.SetInt("m_nCustomOptionTypeCount", m_nCustomOptionTypeCount);

                // The index equals the new count, so stored names stay numbered from 1 with no
                // gaps.
                string strTypeKey = "CustomKey_" + m_nCustomOptionTypeCount;
                PlayerPrefs.SetString(strTypeKey, strOptionName);

            }
            PlayerPrefs.SetInt(strKey, nOption);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Reads memory only, so persisted values appear only after LoadAccountData has run for
        /// that account. An unknown key returns 0, which cannot be told apart from a stored 0.
        /// </summary>
        public int GetAccountOption(string strAccount, string strOptionName)
        {
            string strKey = strAccount + "_" + strOptionName;

            if (m_AccountOption.ContainsKey(strKey))
            {
                return m_AccountOption[strKey];
            }

            return 0;
        }

        #endregion

        #region ////////// < Accessor > //////////
        /// <summary>
        /// 인스턴스를 반환하는 접근자
        /// </summary>
        public static CClientOption Instance
        {
        // Creates the instance on first access with constructor defaults. Load must be called
        // separately to pull in stored settings.
        get
        {
            if (s_kInstance == null) { s_kInstance = new CClientOption(); }

            return s_kInstance;
        }
        }

        /// <summary>
        /// These three delegate to m_rOptionData, which the constructor creates, so they work from
        /// the first access.
        /// </summary>
        public string   SaveAccountID                       { get{ return m_rOptionData.strSaveAccountID; } set{ m_rOptionData.strSaveAccountID = value; } }
        /// <summary>
        /// Every assignment is logged at DEBUG, including the one made by Load.
        /// </summary>
        public string   Nickname                            { get{ return m_rOptionData.strNickname; } set{ CDebugRule.Log(LOG_TYPE.DEBUG, "============================= NickName : " + value); m_rOptionData.strNickname = value; } }
        public int      PlayMinute                          { get{ return m_rOptionData.nPlayMinute; } set{ m_rOptionData.nPlayMinute = value; } }
        /// <summary>
        /// This property and those below it are kept in memory only; neither Load nor Save touches
        /// them.
        /// </summary>
        public ushort   ShardKey                            { get{ return m_pkShard; } set{ m_pkShard = value; } }
        public uint     AccountKey                          { get{ return m_pkAccount; } set{ m_pkAccount = value; } }
        public uint     DailyIndex                          { get{ return m_idxDaily; } set{ m_idxDaily = value; } }
        public MARKET_TYPE MarketType                           { get{ return m_eMarketType; } set{ m_eMarketType = value; } }
        public string   User                                { get{ return m_strUser; } set{ m_strUser = value; } }
        
        public string   Country                             { get{ return m_strCountry; } set{ m_strCountry = value; } }
        public string   ImageLink                           { get{ return m_strImageLink; } set{ m_strImageLink = value; } }
        public string   MacAddress                          { get{ return m_strMacAddress; } set{ m_strMacAddress = value; } }
        public char     Platform                            { get{ return m_cPlatform; } set{ m_cPlatform = value; } }
        public char     Gender                              { get{ return m_cGender; } set{ m_cGender = value; } }
        public bool     IsGuest                             { get{ return m_bGuest; } set { m_bGuest = value; } }
        /// <summary>
        /// Derived from DailyIndex and has no setter: any nonzero index counts as daily.
        /// </summary>
        public bool     IsDaily                             { get{ return m_idxDaily == 0u ? false : true; } }
        public bool     IsAccount                           { get{ return m_bAccount; } set { m_bAccount = value; } }
        public bool     IsSocket                            { get{ return m_bSocket; } set { m_bSocket = value; } }

        #endregion
        #region ////////// < Method > //////////
        /// <summary>
        /// Sets default values on the fields directly. Constructing the object therefore writes
        /// nothing to PlayerPrefs and makes no sound-manager calls.
        /// </summary>
        private CClientOption()
        {
            m_rOptionData				= new COptionData();

            m_cPlatform				= 'U';
            m_cGender				= 'U';

            m_bSocket				= true;

            m_bBGM						= true;
            m_bSound					= true;
            m_bPush						= true;
            m_bAddFriendMessage			= true;
            m_bInviteMessage			= true;
            m_bNewAccount				= true;
        }

        /// <summary>
        /// Reads every stored setting, using a default for each missing key. The localization
        /// default comes from CSystemRule applied to the device's system language. This version
        /// always returns true.
        /// </summary>
        public bool Load(string strFileName)
        {
            // Assigned to the field directly so the value just read is not written back.
            m_eLocalizationType = (LOCALIZATION_TYPE)PlayerPrefs.GetInt("eLocalizationType", (int)CSystemRule.GetLocalizationType(Application.systemLanguage));
            Nickname = PlayerPrefs.GetString("strNickname", string.Empty);
            GameLanguage = PlayerPrefs.GetString("strGameLanguage", string.Empty);
            SaveAccountID = PlayerPrefs.GetString("strAccountID", string.Empty);

            // An empty stored language, as on a first run, is replaced by one derived from the
            // localization type. The setter then stores it.
            if (string.IsNullOrEmpty(GameLanguage))
            {
                GameLanguage = CSystemRule.GetGameLanguage_Wiki(m_eLocalizationType);
            }

            PlayMinute = PlayerPrefs.GetInt("nPlayMinute", 0);

            // BGM and SOUND go through their properties, so the stored mute state is applied as
            // well as read. Missing keys default to 1, which means on.
            BGM = PlayerPrefs.GetInt("BGM", 1) == 0 ? false : true;
            SOUND = PlayerPrefs.GetInt("SOUND", 1) == 0 ? false : true;
            // The remaining flags are set on their fields, so loading causes no writes. Review
            // defaults to off, and the others default to on.
            m_bPush = PlayerPrefs.GetInt("Push", 1) == 0 ? false : true;
            m_bReview = PlayerPrefs.GetInt("Review", 0) == 0 ? false : true;            
            m_bAddFriendMessage = PlayerPrefs.GetInt("AddFriendMessage", 1) == 0 ? false : true;
            m_bInviteMessage = PlayerPrefs.GetInt("InviteMessage", 1) == 0 ? false : true;
            
            m_bNewAccount = PlayerPrefs.GetInt("NewAccount", 1) == 0 ? false : true;
            m_bUseReduceEffect = PlayerPrefs.GetInt("ReduceEffect", 0) == 0 ? false : true;
            // Only the count is read here. Option names and per-account values are loaded by
            // LoadAccountData.
            m_nCustomOptionTypeCount = PlayerPrefs.GetInt("m_nCustomOptionTypeCount", 0);


            return true;
        }

        /// <summary>
        /// Writes settings, the saved account ID, option names and every in-memory account value,
        /// then flushes once with PlayerPrefs.Save.
        /// </summary>
        public void Save(string strFileName)
        {
            PlayerPrefs.SetInt("eLocalizationType", (int)LocalizationType);
            PlayerPrefs.SetString("strNickname", Nickname);
            PlayerPrefs.SetString("strGameLanguage", GameLanguage);
            PlayerPrefs.SetInt("nPlayMinute", PlayMinute);

            PlayerPrefs.SetInt("BGM", m_bBGM ? 1 : 0);
            PlayerPrefs.SetInt("SOUND", m_bSound ? 1 : 0);
            PlayerPrefs.SetInt("Push", m_bPush ? 1 : 0);
            PlayerPrefs.SetInt("Review", m_bReview ? 1 : 0);
            PlayerPrefs.SetInt("AddFriendMessage", m_bAddFriendMessage ? 1 : 0);
            PlayerPrefs.SetInt("InviteMessage", m_bInviteMessage ? 1 : 0);
            PlayerPrefs.SetInt("NewAccount", m_bNewAccount ? 1 : 0);

            PlayerPrefs.SetString("strAccountID", SaveAccountID);

            PlayerPrefs.SetInt("m_nCustomOptionTypeCount", m_nCustomOptionTypeCount);

            // Starts at 1 so the keys match the ones LoadAccountData reads.
            int nCounter = 1;
            foreach (var strOption in m_CustomOptionTypes)
            {
                string strKey = "CustomKey_" + nCounter;
                PlayerPrefs.SetString(strKey, strOption);
                nCounter++;
            }

            // Writes the values of every account held in memory, not only the current one.
            foreach(var kvPair in m_AccountOption)
            {
                PlayerPrefs.SetInt(kvPair.Key, kvPair.Value);
            }
        
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Resets only the account key and login flag. Nickname, shard, daily index and the other
        /// session values stay as they were.
        /// </summary>
        public void ClearAccount()
        {
            AccountKey = 0u;
            IsAccount = false;
        }
        
        /// <summary>
        /// Checks run in this order: length from 2 to 21 inclusive, then whether the name matches
        /// the nickname of the logged-in account, then character classes. The first failed check
        /// decides the result, and DONT_WORRY means the name passed.
        /// </summary>
        public SYSTEM_MESSAGE_TYPE CheckValidAccount(string strNickname)
        {
            if(strNickname.Length < 2 || strNickname.Length > 21)
            { return SYSTEM_MESSAGE_TYPE.INVALID_RANGE; }

            // Uses C# string ==, an exact, case-sensitive comparison with the current Nickname.
            if(IsAccount && this.Nickname == strNickname)
            { return SYSTEM_MESSAGE_TYPE.ACCOUNT_OCCUPIED; }

            for(int i = 0; i < strNickname.Length; ++i)
            {
                char c = strNickname[i];

                // A character is rejected only when none of the four CUtilityRule tests accepts
                // it. The first such character ends the scan.
                if(	!CUtilityRule.IsEnglish(c) &&
                    !CUtilityRule.IsHangul(c) &&
                    !CUtilityRule.IsNumber(c) &&
                    !CUtilityRule.IsSpecial(c)
                    )
                { return SYSTEM_MESSAGE_TYPE.INVALID_LETTER; }
            }

            return SYSTEM_MESSAGE_TYPE.DONT_WORRY;
        }

        /// <summary>
        /// Only the length is checked, from 1 to 12 inclusive. The content of the password is not
        /// examined.
        /// </summary>
        public SYSTEM_MESSAGE_TYPE CheckValidPassword(string strPassword)
        {
            if(strPassword.Length < 1 || strPassword.Length > 12)
            { return SYSTEM_MESSAGE_TYPE.INVALID_RANGE; }

            return SYSTEM_MESSAGE_TYPE.DONT_WORRY;
        }
        #endregion
        # region ////////// < Field > //////////
        
        /// <summary>
        /// Stays UNKNOWN until EditLanguage is assigned.
        /// </summary>
        private LANGUAGE_FOR_GAME        	m_eEditLanguage             = LANGUAGE_FOR_GAME.UNKNOWN;
        private LOCALIZATION_TYPE           m_eLocalizationType		    = LOCALIZATION_TYPE.UNKNOWN;

        // 이펙트 갯수 관련 변수
        private bool                  		m_bUseReduceEffect          = false;

        
        /// <summary>
        /// Most of these start false here, but the constructor sets BGM, sound, push and both
        /// message flags to true before any use.
        /// </summary>
        private bool                  		m_bBGM						= false;
		private bool						m_bSound					= false;
		private bool						m_bPush 					= false;
        private bool                  		m_bReview					= false;
        private bool                  		m_bAddFriendMessage			= false;
        private bool                  		m_bInviteMessage			= false;
        
        private bool                  		m_bNewAccount				= false;

        /// <summary>
        /// Null only until the constructor runs.
        /// </summary>
        private COptionData                 m_rOptionData               = null;

        /// <summary>
        /// These hold 0 until session code assigns them through ShardKey, AccountKey and
        /// DailyIndex.
        /// </summary>
        private ushort                      m_pkShard                   = 0;
        private uint                        m_pkAccount                 = 0u;
        private uint                        m_idxDaily                  = 0u;

        private MARKET_TYPE                 m_eMarketType               = MARKET_TYPE.UNKNOWN;
        private string						m_strUser					= string.Empty;
        private string                      m_strGameLanguage           = string.Empty;
        private string                      m_strCountry                = string.Empty;
        private string                      m_strImageLink              = string.Empty;
        private string                      m_strMacAddress             = string.Empty;

        private char                        m_cPlatform                 = 'U';
        private char                        m_cGender                   = 'U';
        
        private bool                        m_bGuest                    = false;
        private bool                        m_bAccount                  = false;
        private bool                        m_bSocket                   = true;
        #endregion
    }
}
