/*
 * Loads the client's data and text tables from JSON manifests into the registry held by the base
 * share component, and reports how far that loading has got. Each manifest maps TABLE_TYPE names
 * to file names. For each entry the code asks one of three factory switches for an empty table,
 * loads it from a path built by CPathRule, and registers it with AddTable. The three loaders are
 * iterators meant to be stepped as coroutines: they yield between entries and set a completion
 * flag only when every entry succeeds. The reload methods and DeleteTableByFile read the same
 * manifest format but run to completion in a single call.
 */
using System.Collections;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
    /// <summary>
    /// Lazily created singleton that owns the completion flags and progress counters for the
    /// loaders. Tables themselves are stored and looked up through the inherited IsExistTable,
    /// AddTable and DeleteTable.
    /// </summary>
    public class CClientShareComponent : CBaseShareComponent
    {
        //보유 속성
        int m_nMaxTable = 0;
        /// <summary>
        /// Together with m_nMaxTable this counts the entries LoadTableAsync has reached out of the
        /// entries in its manifest. Only LoadTableAsync writes these two fields; the language
        /// loaders leave them alone.
        /// </summary>
        int m_nCurrentLoad = 0;

        /// <summary>
        /// Set to true only at the end of a LoadTableAsync run in which no entry failed. Inside
        /// this class only the public setter can put it back to false.
        /// </summary>
        bool m_bTableLoadEnd = false;
        /// <summary>
        /// Set to true only at the end of a LoadLanguageAsync run in which no entry failed.
        /// </summary>
        bool m_bLanguageLoadEnd = false;
        /// <summary>
        /// Set to true only at the end of a LoadPreLanguageAsync run in which no entry failed.
        /// </summary>
        bool m_bPreLanguageLoadEnd = false;

        //생성/소멸 메서드
        private CClientShareComponent() { }

        /** 인자들
          * 반환값 : 인스턴스
          * 역  할 : 인스턴스 초기화
          */
        static CClientShareComponent s_kInstance = null;
        /// <summary>
        /// Creates the instance on first access and returns that same object afterwards. The
        /// constructor is private, so every caller shares one set of tables, flags and counters.
        /// </summary>
        public static CClientShareComponent Instance
        {
            get
            {
                if (s_kInstance == null)
                {
                    s_kInstance = new CClientShareComponent();
                }

                return s_kInstance;
            }
        }

        //인터페이스 접근 메서드
        public bool LanguageLoadEnd
        {
            get
            {
                return m_bLanguageLoadEnd;
            }
            set
            {
                // The loader only ever sets this to true, so a caller that wants to wait for a
                // second language load has to clear it through this setter first.
                m_bLanguageLoadEnd = value;
            }
        }

        /// <summary>
        /// Mirrors LanguageLoadEnd for the earlier language pass that LoadPreLanguageAsync
        /// performs.
        /// </summary>
        public bool PreLanguageLoadEnd
        {
            get
            {
                return m_bPreLanguageLoadEnd;
            }
            set
            {
                m_bPreLanguageLoadEnd = value;
            }
        }

        #region Table 로딩
        /// <summary>
        /// Can be polled while LoadTableAsync is being stepped; it turns true only after the last
        /// entry is handled without error.
        /// </summary>
        public bool TableLoadEnd
        {
            get
            {
                return m_bTableLoadEnd;
            }
            set
            {
                m_bTableLoadEnd = value;
            }
        }

        /// <summary>
        /// Fraction from 0 to 1 of LoadTableAsync's manifest entries that have been reached, for
        /// progress display.
        /// </summary>
        public float LoadTablePercent
        {
            get
            {
                // The zero test covers the state before any table load and an empty manifest,
                // where float 0/0 would give NaN. For example, 3 of 4 entries reached reads 0.75.
                // An empty manifest leaves both counters at 0, so this reads 0 even after
                // TableLoadEnd is true.
                return (m_nMaxTable == 0) ? 0f : (float)m_nCurrentLoad / (float)m_nMaxTable;
            }
        }
        #endregion Table 로딩

        #region 커맨드 서버
        /// <summary>
        /// Fetched afresh on each use, so language paths follow whatever LocalizationType holds at
        /// the moment a path is built.
        /// </summary>
        protected CClientOption ClientOption
        {
            get
            {
                return CClientOption.Instance;
            }
        }
        #endregion 커맨드 서버

        //핵심 처리
        #region Enter
        public override bool StartUp()
        {
            // No client-specific setup; startup success is whatever the base component reports.
            return base.StartUp();
        }
        #endregion Enter

        #region Exit
        public override void ShutDown()
        {
            // No client-specific teardown; the flags and counters are not reset here.
            base.ShutDown();
        }
        #endregion Exit

        #region Command Process
        public override bool Execute(CInstruction rInstruction)
        {
            // Every instruction is reported as handled without being examined.
            return true;
        }
        #endregion Command Process

        #region Language 로딩
        /// <summary>
        /// Coroutine that loads the early language tables listed in the manifest strFileName.
        /// Because it is an iterator, nothing runs until the first MoveNext, and that includes
        /// reading the file. It accepts only the types that CreatePreLanguage knows about.
        /// </summary>
        public IEnumerator LoadPreLanguageAsync(string strFileName)
        {
            // The manifest is a JSON object whose keys are TABLE_TYPE member names and whose
            // values are table file names; the value is cast to string further down.
            string strBuffer = CPathRule.ReadText(strFileName);
            JsonData rDocument = JsonMapper.ToObject(strBuffer);

            TABLE_TYPE eTableType = TABLE_TYPE.UNKNOWN;
            ITable rTreeTable = null;
            string strValue = null;

            foreach (KeyValuePair<string, JsonData> rEntry in rDocument.ObjectList)
            {
                // A key that names no TABLE_TYPE member makes Enum.Parse throw. That exception
                // leaves the iterator directly and does not go through CDebugRule.
                eTableType = (TABLE_TYPE)System.Enum.Parse(typeof(TABLE_TYPE), rEntry.Key);

                // Types that are already registered are skipped and not reloaded. Running the same
                // manifest a second time therefore adds nothing, but still yields once per entry
                // and then sets the flag.
                if (IsExistTable(eTableType) == false)
                {
                    // Only MESSAGE_TEXT and UI_TEXT pass here; any other type ends the load at
                    // this entry.
                    if (CreatePreLanguage(eTableType, ref rTreeTable) == false)
                    {
                        string strError = string.Format("CClientShareComponent::LoadPreLanguageAsync(eTableType : {0}) - 0", eTableType);
                        CDebugRule.Error(strError);
                        // Leaving here keeps PreLanguageLoadEnd false. Tables added for earlier
                        // entries stay registered.
                        yield break;
                    }

                    // The file is looked up under the folder for the current LocalizationType, so
                    // the same manifest serves every language.
                    strValue = CPathRule.PathLanguage(ClientOption.LocalizationType, (string)rEntry.Value);

                    // A table that fails to load is dropped without being registered.
                    if (rTreeTable.Load(strValue) == false)
                    {
                        string strError = string.Format("CClientShareComponent::LoadPreLanguageAsync({0}) - 1", strValue);
                        CDebugRule.Error(strError);
                        yield break;
                    }

                    if (AddTable(eTableType, rTreeTable) == false)
                    {
                        string strError = string.Format("CClientShareComponent::LoadPreLanguageAsync(eTableType : {0}) - 2", eTableType);
                        CDebugRule.Error(strError);
                        yield break;
                    }
                }

                // Yields once per entry, skipped ones included, so a manifest with N entries takes
                // N steps before the flag is set.
                yield return null;
            }

            // Reached only when every entry was either already present or was created, loaded and
            // added.
            m_bPreLanguageLoadEnd = true;
        }

        /// <summary>
        /// Same flow as LoadPreLanguageAsync, but it builds tables through CreateLanguage and sets
        /// LanguageLoadEnd when it finishes.
        /// </summary>
        public IEnumerator LoadLanguageAsync(string strFileName)
        {
            string strBuffer = CPathRule.ReadText(strFileName);
            JsonData rDocument = JsonMapper.ToObject(strBuffer);
            TABLE_TYPE eTableType = TABLE_TYPE.UNKNOWN;
            ITable rTreeTable = null;
            string strValue = null;

            foreach (KeyValuePair<string, JsonData> rEntry in rDocument.ObjectList)
            {
                eTableType = (TABLE_TYPE)System.Enum.Parse(typeof(TABLE_TYPE), rEntry.Key);

                if (IsExistTable(eTableType) == false)
                {
                    // Only the text types listed in CreateLanguage pass here; a pre-language or
                    // data type ends the load at this entry.
                    if (CreateLanguage(eTableType, ref rTreeTable) == false)
                    {
                        string strError = string.Format("CClientShareComponent::LoadLanguageAsync(eTableType : {0}) - 0", eTableType);
                        CDebugRule.Error(strError);
                        yield break;
                    }

                    // Language files are resolved under the current LocalizationType, the same way
                    // as in the pre-language pass.
                    strValue = CPathRule.PathLanguage(ClientOption.LocalizationType, (string)rEntry.Value);

                    if (rTreeTable.Load(strValue) == false)
                    {
                        string strError = string.Format("CClientShareComponent::LoadLanguageAsync({0}) - 1", strValue);
                        CDebugRule.Error(strError);
                        yield break;
                    }

                    if (AddTable(eTableType, rTreeTable) == false)
                    {
                        string strError = string.Format("CClientShareComponent::LoadLanguageAsync(eTableType : {0}) - 2", eTableType);
                        CDebugRule.Error(strError);
                        // Leaving here keeps LanguageLoadEnd false, and earlier entries stay
                        // registered.
                        yield break;
                    }
                }

                // One step per manifest entry, whether or not that entry was loaded.
                yield return null;
            }

            m_bLanguageLoadEnd = true;
        }

        /// <summary>
        /// Unregisters every type listed in a manifest, all in one call. DeleteTable's result is
        /// ignored, so types that are not registered are passed over silently. None of the load
        /// flags or counters are reset.
        /// </summary>
        public void DeleteTableByFile(string strFileName)
        {
            string strBuffer                    = CPathRule.ReadText(strFileName);
            JsonData rDocument                  = JsonMapper.ToObject(strBuffer);
            TABLE_TYPE eTableType               = TABLE_TYPE.UNKNOWN;
            foreach (KeyValuePair<string, JsonData> rEntry in rDocument.ObjectList)
            {
                // An unknown key throws from Enum.Parse and stops the loop, leaving the deletions
                // already made in place.
                eTableType = (TABLE_TYPE)System.Enum.Parse(typeof(TABLE_TYPE), rEntry.Key);
                DeleteTable(eTableType);
            }
        }

        /// <summary>
        /// Coroutine that loads the data tables listed in the manifest strFileName and tracks
        /// progress for LoadTablePercent. It accepts only types that CreateTable knows about, and
        /// files are resolved without localization.
        /// </summary>
        public IEnumerator LoadTableAsync(string strFileName)
        {
            // This is set on the first MoveNext, before the manifest is read, so the UI sees
            // loading as active while the file is parsed.
            NGUI_Main.Instance.IsTableLoading           = true;
            string strBuffer                            = CPathRule.ReadText(strFileName);
            JsonData rDocument                          = JsonMapper.ToObject(strBuffer);
            TABLE_TYPE eTableType                       = TABLE_TYPE.UNKNOWN;
            ITable rTreeTable                           = null;
            string strValue                             = null;

            m_nCurrentLoad                              = 0;
            // The total counts every entry, including ones already registered. Skipped entries
            // therefore still move the percentage forward.
            m_nMaxTable                                 = rDocument.ObjectList.Count;

            foreach (KeyValuePair<string, JsonData> rEntry in rDocument.ObjectList)
            {
                // The count goes up before the entry is handled. With 4 entries, the first pause
                // happens with 1/4 = 0.25 reported while the first table has already been added.
                ++m_nCurrentLoad;

                eTableType = (TABLE_TYPE)System.Enum.Parse(typeof(TABLE_TYPE), rEntry.Key);

                if (IsExistTable(eTableType) == false)
                {
                    // A type that CreateTable does not map, such as a text type, stops the whole
                    // table load here.
                    if (CreateTable(eTableType, ref rTreeTable) == false)
                    {
                        string strError = string.Format("CClientShareComponent::LoadTableAsync(eTableType : {0}) - 0", eTableType);
                        CDebugRule.Error(strError);
                        // Leaving here skips the end of the method, so IsTableLoading stays true,
                        // TableLoadEnd stays false, and the percentage stays at the failing entry.
                        yield break;
                    }

                    // Data tables always come from the fixed "Table" location and ignore
                    // LocalizationType.
                    strValue = CPathRule.PathTable("Table", (string)rEntry.Value);

                    if (rTreeTable.Load(strValue) == false)
                    {
                        string strError = string.Format("CClientShareComponent::LoadTableAsync({0}) - 1", strValue);
                        CDebugRule.Error(strError);
                        yield break;
                    }

                    if (AddTable(eTableType, rTreeTable) == false)
                    {
                        string strError = string.Format("CClientShareComponent::LoadTableAsync(eTableType : {0}) - 2", eTableType);
                        CDebugRule.Error(strError);
                        yield break;
                    }

                    
                    // The yield sits inside the not-registered branch, so already-registered
                    // entries are passed over in the same step. A manifest whose tables are all
                    // present finishes on the first MoveNext.
                    yield return null;
                }

            }

            // Snaps progress to full in case the loop ended without a later read, so
            // LoadTablePercent reports 1 at completion whenever the manifest had entries.
            m_nCurrentLoad = m_nMaxTable;
            m_bTableLoadEnd = true;

            // Cleared only on this success path, after TableLoadEnd is set.
            NGUI_Main.Instance.IsTableLoading = false;
        }
        #endregion Language 로딩

        #region Table 로딩

        /// <summary>
        /// Runs to completion in one call and returns a bool; it is not an iterator. Each listed
        /// type is force-replaced: any registered table is deleted, then a new one is created,
        /// loaded from the current localization folder, and added. This is the way to pick up texts
        /// after LocalizationType changes. PreLanguageLoadEnd is not touched.
        /// </summary>
        public bool ReloadPreLanguageAsync(string strFileName)
        {
            string strBuffer = CPathRule.ReadText(strFileName);
            JsonData rDocument = JsonMapper.ToObject(strBuffer);

            TABLE_TYPE eTableType = TABLE_TYPE.UNKNOWN;
            ITable rTreeTable = null;
            string strValue = null;

            foreach (KeyValuePair<string, JsonData> rEntry in rDocument.ObjectList)
            {
                eTableType = (TABLE_TYPE)System.Enum.Parse(typeof(TABLE_TYPE), rEntry.Key);

                // Removing the registered table first lets the freshly loaded one be added under
                // the same type.
                if (IsExistTable(eTableType) == true)
                {
                    if (DeleteTable(eTableType) == false)
                    {
                        // Each failure returns straight away. Entries before it stay replaced, and
                        // the current type may already have been deleted with nothing added back.
                        return CDebugRule.ErrorReturn(false);
                    }
                }

                if (CreatePreLanguage(eTableType, ref rTreeTable) == false)
                {
                    return CDebugRule.ErrorReturn(false);
                }

                // The path is rebuilt from the current LocalizationType, so this load reads the
                // newly selected language.
                strValue = CPathRule.PathLanguage(ClientOption.LocalizationType, (string)rEntry.Value);

                if (rTreeTable.Load(strValue) == false)
                {
                    return CDebugRule.ErrorReturn(false);
                }

                if (AddTable(eTableType, rTreeTable) == false)
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }

            return true;
        }

        /// <summary>
        /// Same replace-in-place sequence as ReloadPreLanguageAsync, using CreateLanguage for the
        /// text types. LanguageLoadEnd is not changed.
        /// </summary>
        public bool ReloadLanguageAsync(string strFileName)
        {
            string strBuffer = CPathRule.ReadText(strFileName);
            JsonData rDocument = JsonMapper.ToObject(strBuffer);
            TABLE_TYPE eTableType = TABLE_TYPE.UNKNOWN;
            ITable rTreeTable = null;
            string strValue = null;

            foreach (KeyValuePair<string, JsonData> rEntry in rDocument.ObjectList)
            {
                eTableType = (TABLE_TYPE)System.Enum.Parse(typeof(TABLE_TYPE), rEntry.Key);

                // A registered table has to be removed before its replacement is added under the
                // same type.
                if (IsExistTable(eTableType) == true)
                {
                    if (DeleteTable(eTableType) == false)
                    {
                        // On any failure here or below, the entries before it stay reloaded and
                        // the rest of the manifest is not visited.
                        return CDebugRule.ErrorReturn(false);
                    }
                }

                if (CreateLanguage(eTableType, ref rTreeTable) == false)
                {
                    return CDebugRule.ErrorReturn(false);
                }

                strValue = CPathRule.PathLanguage(ClientOption.LocalizationType, (string)rEntry.Value);

                if (rTreeTable.Load(strValue) == false)
                {
                    return CDebugRule.ErrorReturn(false);
                }

                if (AddTable(eTableType, rTreeTable) == false)
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }

            return true;
        }
        #endregion Table 로딩

        #region Language
        /// <summary>
        /// Factory for the pre-language pass. It writes rTreeTable only on a matching case. In the
        /// default case the caller's variable keeps whatever it held, which in the loaders is the
        /// previous entry's table, so callers must check the return value before using it.
        /// </summary>
        protected bool CreatePreLanguage(TABLE_TYPE eTableType, ref ITable rTreeTable)
        {
            switch (eTableType)
            {
                // MESSAGE_TEXT and UI_TEXT share the CMessageTextTable class but are registered as
                // separate tables under their own types.
                case TABLE_TYPE.MESSAGE_TEXT:{ rTreeTable = new CMessageTextTable(); CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.UI_TEXT:{ rTreeTable = new CMessageTextTable(); CDebugRule.Assert(rTreeTable != null); } break;

                // For an unmapped type, the type name and false are handed to
                // CDebugRule.ErrorReturn and its result is returned. The loaders treat false as
                // failure.
                default: return CDebugRule.ErrorReturn(eTableType.ToString(), false);
            }
            
            return true;
        }

        /// <summary>
        /// Factory for the main language pass, with one table class per text type. BAD_WORD and
        /// INVITE_MESSAGE are mapped here as well, so their files are resolved per localization
        /// like the other texts.
        /// </summary>
        protected bool CreateLanguage(TABLE_TYPE eTableType, ref ITable rTreeTable)
        {
            switch (eTableType)
            {
                case TABLE_TYPE.STATIC_TEXT:                 { rTreeTable = new CStaticTextTable();                 CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.MISSION_TEXT:                { rTreeTable = new CMissionTextTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.GOAL_TEXT:                   { rTreeTable = new CGoalTextTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.WORK_TEXT:                   { rTreeTable = new CWorkTextTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.ACTOR_TEXT:                  { rTreeTable = new CActorTextTable();                  CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.ITEM_TEXT:                   { rTreeTable = new CItemTextTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.SOCKET_TEXT:                 { rTreeTable = new CSocketTextTable();                 CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.SKILL_TEXT:                  { rTreeTable = new CSkillTextTable();                  CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.AREA_TEXT:                   { rTreeTable = new CAreaTextTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.DUNGEON_TEXT:                { rTreeTable = new CDungeonTextTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.TIP_TEXT:                    { rTreeTable = new CTipTextTable();                    CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.JASO_TEXT:                   { rTreeTable = new CJasoTextTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.RECRUIT_TEXT:                { rTreeTable = new CRecruitTextTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.BAD_WORD:                    { rTreeTable = new CBadWordTable();                    CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.AD_DATA_TEXT:                { rTreeTable = new CADDataTextTable();                 CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.SERIES_TEXT:                 { rTreeTable = new CSeriesTextTable();                 CDebugRule.Assert(rTreeTable != null); } break;
                // MONSTER_TALK_TEXT is the localized text table. The separate MONSTER_TALK_DATA
                // and MONSTER_TALK_DATA_FOR_SKILL types are built by CreateTable and come from the
                // table manifest.
                case TABLE_TYPE.MONSTER_TALK_TEXT:           { rTreeTable = new CMonsterTalkTextTable();            CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.INVITE_MESSAGE:              { rTreeTable = new CInviteMessageTable();              CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.NOTICE_TEXT:                 { rTreeTable = new CNoticeTextTable();                 CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.ABILITY_TEXT:                { rTreeTable = new CAbilityTextTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.SCENARIO_TEXT:               { rTreeTable = new CScenarioTextTable();               CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.PUSH_TEXT:                   { rTreeTable = new CPushTextTable();                   CDebugRule.Assert(rTreeTable != null); } break;

                // Any type not listed above, including MESSAGE_TEXT and UI_TEXT, fails here, so a
                // manifest must send each type to the loader whose factory maps it.
                default: return CDebugRule.ErrorReturn(eTableType.ToString(), false);
            }

            return true;
        }

        #endregion Language

        /// <summary>
        /// Factory for non-localized data tables used by LoadTableAsync. Adding a new data table
        /// needs both a TABLE_TYPE member and a case here; otherwise a manifest listing it stops
        /// loading at that entry. As in the other factories, rTreeTable is left unchanged when
        /// false is returned.
        /// </summary>
        protected bool CreateTable(TABLE_TYPE eTableType, ref ITable rTreeTable)
        {
            switch (eTableType)
            {
                case TABLE_TYPE.ICON_LIST:                   { rTreeTable = new CIconListTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.GACHA_ICON:                  { rTreeTable = new CGachaIconTable();                  CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.GOAL_ICON:                   { rTreeTable = new CGoalIconTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.TICKET_ICON:                 { rTreeTable = new CTicketIconTable();                 CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.DOMAIN_SERVER:               { rTreeTable = new CDomainServerTable();               CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.CRYPTO_DATA:                 { rTreeTable = new CCryptoDataTable();                 CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.AREA_DATA:                   { rTreeTable = new CAreaDataTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.SHOP_DATA:                   { rTreeTable = new CShopDataTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.MISSION_DATA:                { rTreeTable = new CMissionDataTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.GOAL_DATA:                   { rTreeTable = new CGoalDataTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.WORK_DATA:                   { rTreeTable = new CWorkDataTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.AVATAR_DATA:                 { rTreeTable = new CAvatarDataTable();                 CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.MOB_DATA:                    { rTreeTable = new CMobDataTable();                    CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.AI_DATA:                     { rTreeTable = new CAIDataTable();                     CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.SERIES_DATA:                 { rTreeTable = new CSeriesDataTable();                 CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.PRODUCT_DATA:                { rTreeTable = new CProductDataTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.ITEM_DATA:                   { rTreeTable = new CItemDataTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.SKILL_DATA:                  { rTreeTable = new CSkillDataTable();                  CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.COOLTIME_DATA:               { rTreeTable = new CCooltimeDataTable();               CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.LAND_FORM:                   { rTreeTable = new CLandFormTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.LAND_LEVEL:                  { rTreeTable = new CLandLevelTable();                  CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.ITEM_SET:                    { rTreeTable = new CItemSetTable();                    CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.DUNGEON_AREA:                { rTreeTable = new CDungeonAreaTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.EXTRACT_MENU:                { rTreeTable = new CExtractMenuTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.UPGRADE_MENU:                { rTreeTable = new CUpgradeMenuTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.TOWN_UNIT:                   { rTreeTable = new CTownUnitTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.HOUSE_UNIT:                  { rTreeTable = new CHouseUnitTable();                  CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.FIELD_UNIT:                  { rTreeTable = new CFieldUnitTable();                  CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.DUNGEON_UNIT:                { rTreeTable = new CDungeonUnitTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.ARENA_UNIT:                  { rTreeTable = new CArenaUnitTable();                  CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.FARMING_UNIT:                { rTreeTable = new CFarmingUnitTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.PRODUCE_UNIT:                { rTreeTable = new CProduceUnitTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.EXCHANGE_UNIT:               { rTreeTable = new CExchangeUnitTable();               CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.FORGE_UNIT:                  { rTreeTable = new CForgeUnitTable();                  CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.GIFT_UNIT:                   { rTreeTable = new CGiftUnitTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.RECRUIT_UNIT:                { rTreeTable = new CRecruitUnitTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.MASTERY_UNIT:                { rTreeTable = new CMasteryUnitTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.SKILL_UNIT:                  { rTreeTable = new CSkillUnitTable();                  CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.TRAINING_UNIT:               { rTreeTable = new CTrainingUnitTable();               CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.RECOVERY_UNIT:               { rTreeTable = new CRecoveryUnitTable();               CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.FIELD_WORK:                  { rTreeTable = new CFieldWorkTable();                  CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.DUNGEON_WORK:                { rTreeTable = new CDungeonWorkTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.ARENA_WORK:                  { rTreeTable = new CArenaWorkTable();                  CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.FARMING_WORK:                { rTreeTable = new CFarmingWorkTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.PRODUCE_WORK:                { rTreeTable = new CProduceWorkTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.ENCHANT_WORK:                { rTreeTable = new CEnchantWorkTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.EXCHANGE_WORK:               { rTreeTable = new CExchangeWorkTable();               CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.FORGE_WORK:                  { rTreeTable = new CForgeWorkTable();                  CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.GIFT_WORK:                   { rTreeTable = new CGiftWorkTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.EXTRACT_WORK:                { rTreeTable = new CExtractWorkTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.UPGRADE_WORK:                { rTreeTable = new CUpgradeWorkTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.MASTERY_WORK:                { rTreeTable = new CMasteryWorkTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.SKILL_WORK:                  { rTreeTable = new CSkillWorkTable();                  CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.TRAINING_WORK:               { rTreeTable = new CTrainingWorkTable();               CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.RECOVERY_WORK:               { rTreeTable = new CRecoveryWorkTable();               CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.REVIVAL_WORK:                { rTreeTable = new CRevivalWorkTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.COMMUNITY_GOAL:              { rTreeTable = new CCommunityGoalTable();              CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.UNIT_GOAL:                   { rTreeTable = new CUnitGoalTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.WORK_GOAL:                   { rTreeTable = new CWorkGoalTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.ITEM_GOAL:                   { rTreeTable = new CItemGoalTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.GROW_GOAL:                   { rTreeTable = new CGrowGoalTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.DUTY_GOAL:                   { rTreeTable = new CDutyGoalTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.ETC_GOAL:                    { rTreeTable = new CEtcGoalTable();                    CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.BUILD_REWARD:                { rTreeTable = new CBuildRewardTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.DAILY_REWARD:                { rTreeTable = new CDailyRewardTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.DUNGEON_REWARD:              { rTreeTable = new CDungeonRewardTable();              CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.GROW_REWARD:                 { rTreeTable = new CGrowRewardTable();                 CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.MISSION_REWARD:              { rTreeTable = new CMissionRewardTable();              CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.PRODUCT_REWARD:              { rTreeTable = new CProductRewardTable();              CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.UPGRADE_REWARD:              { rTreeTable = new CUpgradeRewardTable();              CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.WORK_REWARD:                 { rTreeTable = new CWorkRewardTable();                 CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.AVATAR_UPGRADE:              { rTreeTable = new CAvatarUpgradeTable();              CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.AVATAR_ABILITY:              { rTreeTable = new CAvatarAbilityTable();              CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.EQUIPMENT_ABILITY:           { rTreeTable = new CEquipmentAbilityTable();           CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.MASTERY_ABILITY:             { rTreeTable = new CMasteryAbilityTable();             CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.EQUIPMENT_ITEM:              { rTreeTable = new CEquipmentItemTable();              CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.MATERIAL_ITEM:               { rTreeTable = new CMaterialItemTable();               CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.UTILITY_ITEM:                { rTreeTable = new CUtilityItemTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.UNIT_ITEM:                   { rTreeTable = new CUnitItemTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.MONEY_ITEM:                  { rTreeTable = new CMoneyItemTable();                  CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.SLOT_ITEM:                   { rTreeTable = new CSlotItemTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.GACHA_ITEM:                  { rTreeTable = new CGachaItemTable();                  CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.GOLD_PRICE:                  { rTreeTable = new CGoldPriceTable();                  CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.GEM_PRICE:                   { rTreeTable = new CGemPriceTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.CASH_PRICE:                  { rTreeTable = new CCashPriceTable();                  CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.ITEM_LINK:                   { rTreeTable = new CItemLinkTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.SOCKET_LINK:                 { rTreeTable = new CSocketLinkTable();                 CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.UNION_LINK:                  { rTreeTable = new CUnionLinkTable();                  CDebugRule.Assert(rTreeTable != null); } break;
                // The class names in this range do not all follow the C prefix used above; each
                // case constructs exactly the class named, so any rename has to be made in the
                // matching case.
                case TABLE_TYPE.SKILL_ACTIVE_CONDITION:      { rTreeTable = new CSkillActiveConditionTable();       CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.SKILL_BAG:                   { rTreeTable = new CSkillBagTable();                   CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.WEAPON_ENCHANT_EFFECT:       { rTreeTable = new CWeaponEnChantEffectTable();        CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.STAGE_DATA:                  { rTreeTable = new CStageDataTable();                  CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.FIGURE:                      { rTreeTable = new CFigureTable();                     CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.UNIT_DIRECTION_FIGURE:       { rTreeTable = new CUnitDirectionFigureTable();        CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.TUTORIAL_DATA:               { rTreeTable = new CTutorialDataTable();               CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.EMOTION_DATA:                { rTreeTable = new EmotionDataTable();                 CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.WORK_SOUND_DATA:             { rTreeTable = new CWorkSoundDataTable();              CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.SKILL_ANI_DATA:              { rTreeTable = new CSkillAniDataTable();               CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.SKILL_FX_DATA:               { rTreeTable = new CSkillFxDataTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.ITEM_FIGURE_DATA:            { rTreeTable = new CItemFigureDataTable();             CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.CHARATER_COMBINE_DATA:       { rTreeTable = new CCharacterCombineDataTable();       CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.BUILD_STATE_DATA:            { rTreeTable = new BuildStateDataTable();              CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.WORK_STATE_DATA:             { rTreeTable = new WorkStateDataTable();               CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.BULLET_DATA:                 { rTreeTable = new BulletDataTable();                  CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.PROJECTTILE_BY_KIND:         { rTreeTable = new ProjectTileDataTable();             CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.ABILITY_EFFECT_DATA:         { rTreeTable = new AbilityEffectDataTable();           CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.AUTO_POSITION_UNIT_DATA:     { rTreeTable = new AutoPositionUnitDataTable();        CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.TEAM_MARK_DATA:              { rTreeTable = new TeamMarkDataTable();                CDebugRule.Assert(rTreeTable != null); } break;
                // Each of these talk tables has its own type, class and registry slot, separate
                // from the MONSTER_TALK_TEXT language table.
                case TABLE_TYPE.MONSTER_TALK_DATA:           { rTreeTable = new CMonsterTalkTable();                CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.MONSTER_TALK_DATA_FOR_SKILL: { rTreeTable = new MonsterTalkForSkillTable();         CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.DUNGEON_MISSION:             { rTreeTable = new CDungeonMissionTable();             CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.WORLDMAP_POSITION:           { rTreeTable = new CWorldmapPositionTable();           CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.DUNGEON_SCENARIO:            { rTreeTable = new CDungeonScenarioTable();            CDebugRule.Assert(rTreeTable != null); } break;
                case TABLE_TYPE.ITEM_RANDOM:                 { rTreeTable = new CItemRandomTable();                 CDebugRule.Assert(rTreeTable != null); } break;

                // Text types and unmapped types end here and are reported through
                // CDebugRule.ErrorReturn with the type name.
                default: return CDebugRule.ErrorReturn(eTableType.ToString(), false);
            }

            // Reached only after one of the cases above has stored a new table in rTreeTable.
            return true;
        }
    }
}
