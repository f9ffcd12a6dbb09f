// Stand-in for the game's servers: the data tables they read (prices, land forms, heroes, mobs), loaded from src/Resources through the project's own table classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

using ION.Engine;

using ION.Rule;
using ION.Share;

namespace Server
{
    /// <summary>
    /// Loads the tables named in the client's manifests (Table/ConfigTree; Table/LanguageTree for the
    /// dungeon text's stages) that the server's answers rest on. A table that is missing or fails to load is left out; the answers that need it then
    /// fall back as noted where they are used.
    /// </summary>
    public class CServerTables
    {
        public const int MONEY_GOLD = 1;
        public const int MONEY_GEM = 2;

        private Dictionary<TABLE_TYPE, ITable> m_mapTable = new Dictionary<TABLE_TYPE, ITable>();
        private Dictionary<TABLE_TYPE, string> m_mapFile = new Dictionary<TABLE_TYPE, string>();

        public bool Load(string strManifest, bool bLanguage = false)
        {
            string strText = null;
            try { strText = CPathRule.ReadText(strManifest); }
            catch (Exception rException) { Console.WriteLine("tables: " + strManifest + ": " + rException.Message); return false; }
            if (string.IsNullOrEmpty(strText)) { Console.WriteLine("tables: " + strManifest + " is empty or missing"); return false; }

            using (System.Text.Json.JsonDocument rManifest = System.Text.Json.JsonDocument.Parse(strText))
            {
                foreach (JsonProperty rEntry in rManifest.RootElement.EnumerateObject())
                {
                    TABLE_TYPE eTableType;
                    if (!Enum.TryParse(rEntry.Name, out eTableType)) { continue; }

                    ITable rTable = Create(eTableType);
                    if (rTable == null) { continue; }

                    // A text table's stages and bosses are the same in each language: its English file.
                    string strFile = bLanguage ? CPathRule.PathLanguage(LOCALIZATION_TYPE.EN, rEntry.Value.GetString()) : CPathRule.PathTable("Table", rEntry.Value.GetString());
                    m_mapFile[eTableType] = strFile;
                    try
                    {
                        if (rTable.Load(strFile))
                        {
                            m_mapTable[eTableType] = rTable;
                        }
                    }
                    catch (Exception rException)
                    {
                        Console.WriteLine("tables: " + eTableType + ": " + rException.Message);
                    }
                }
            }
            return true;
        }

        private static ITable Create(TABLE_TYPE eTableType)
        {
            switch (eTableType)
            {
                case TABLE_TYPE.DOMAIN_SERVER:  return new CDomainServerTable();
                case TABLE_TYPE.CRYPTO_DATA:    return new CCryptoDataTable();
                case TABLE_TYPE.LAND_FORM:      return new CLandFormTable();
                case TABLE_TYPE.AVATAR_DATA:    return new CAvatarDataTable();
                case TABLE_TYPE.AVATAR_ABILITY: return new CAvatarAbilityTable();
                case TABLE_TYPE.UNIT_ITEM:      return new CUnitItemTable();
                case TABLE_TYPE.GOLD_PRICE:     return new CGoldPriceTable();
                case TABLE_TYPE.GEM_PRICE:      return new CGemPriceTable();
                case TABLE_TYPE.MOB_DATA:       return new CMobDataTable();
                case TABLE_TYPE.HOUSE_UNIT:     return new CHouseUnitTable();
                case TABLE_TYPE.FIELD_UNIT:     return new CFieldUnitTable();
                case TABLE_TYPE.AREA_DATA:      return new CAreaDataTable();
                case TABLE_TYPE.DUNGEON_AREA:   return new CDungeonAreaTable();
                case TABLE_TYPE.DUNGEON_WORK:   return new CDungeonWorkTable();
                case TABLE_TYPE.DUNGEON_UNIT:   return new CDungeonUnitTable();
                case TABLE_TYPE.DUNGEON_REWARD: return new CDungeonRewardTable();
                case TABLE_TYPE.DUNGEON_SCENARIO: return new CDungeonScenarioTable();
                case TABLE_TYPE.DUNGEON_TEXT:   return new CDungeonTextTable();
                case TABLE_TYPE.MISSION_DATA:   return new CMissionDataTable();
                case TABLE_TYPE.MISSION_REWARD: return new CMissionRewardTable();
                case TABLE_TYPE.DUTY_GOAL:      return new CDutyGoalTable();
                case TABLE_TYPE.PRODUCT_DATA:   return new CProductDataTable();
                case TABLE_TYPE.UTILITY_ITEM:   return new CUtilityItemTable();
                case TABLE_TYPE.ITEM_DATA:      return new CItemDataTable();
                case TABLE_TYPE.EQUIPMENT_ITEM: return new CEquipmentItemTable();
                case TABLE_TYPE.WORK_DATA:      return new CWorkDataTable();
                case TABLE_TYPE.WORK_REWARD:    return new CWorkRewardTable();
                case TABLE_TYPE.PRODUCE_WORK:   return new CProduceWorkTable();
                case TABLE_TYPE.FARMING_WORK:   return new CFarmingWorkTable();
                case TABLE_TYPE.ENCHANT_WORK:   return new CEnchantWorkTable();
                case TABLE_TYPE.FORGE_WORK:     return new CForgeWorkTable();
                case TABLE_TYPE.FORGE_UNIT:     return new CForgeUnitTable();
                case TABLE_TYPE.EXTRACT_MENU:   return new CExtractMenuTable();
                case TABLE_TYPE.EXTRACT_WORK:   return new CExtractWorkTable();
                case TABLE_TYPE.GACHA_ITEM:     return new CGachaItemTable();
                case TABLE_TYPE.ITEM_RANDOM:    return new CItemRandomTable();
                case TABLE_TYPE.EQUIPMENT_ABILITY: return new CEquipmentAbilityTable();
                case TABLE_TYPE.ITEM_LINK:      return new CItemLinkTable();
                case TABLE_TYPE.SKILL_DATA:     return new CSkillDataTable();
                case TABLE_TYPE.COOLTIME_DATA:  return new CCooltimeDataTable();
                case TABLE_TYPE.RECRUIT_UNIT:   return new CRecruitUnitTable();
                case TABLE_TYPE.SERIES_DATA:    return new CSeriesDataTable();
                case TABLE_TYPE.DAILY_REWARD:   return new CDailyRewardTable();
                case TABLE_TYPE.AVATAR_UPGRADE: return new CAvatarUpgradeTable();
                case TABLE_TYPE.UPGRADE_REWARD: return new CUpgradeRewardTable();
                case TABLE_TYPE.UPGRADE_WORK:   return new CUpgradeWorkTable();
                case TABLE_TYPE.TRAINING_WORK:  return new CTrainingWorkTable();
                case TABLE_TYPE.SKILL_WORK:     return new CSkillWorkTable();
                case TABLE_TYPE.SKILL_UNIT:     return new CSkillUnitTable();
                case TABLE_TYPE.RECOVERY_WORK:  return new CRecoveryWorkTable();
                case TABLE_TYPE.REVIVAL_WORK:   return new CRevivalWorkTable();
                case TABLE_TYPE.MATERIAL_ITEM:  return new CMaterialItemTable();
                case TABLE_TYPE.GIFT_WORK:      return new CGiftWorkTable();
                case TABLE_TYPE.GIFT_UNIT:      return new CGiftUnitTable();
                case TABLE_TYPE.MASTERY_WORK:   return new CMasteryWorkTable();
                case TABLE_TYPE.ARENA_WORK:     return new CArenaWorkTable();
                case TABLE_TYPE.GROW_REWARD:    return new CGrowRewardTable();
                case TABLE_TYPE.BUILD_REWARD:   return new CBuildRewardTable();
                default:                        return null;
            }
        }

        public T Lookup<T>(TABLE_TYPE eTableType) where T : class, ITable
        {
            ITable rTable = null;
            m_mapTable.TryGetValue(eTableType, out rTable);
            return rTable as T;
        }

        /// <summary>
        /// The INDEX keys of a table's entries, lowest first, read from its file with the engine's
        /// XML parser (the tables themselves offer lookups by key only).
        /// </summary>
        public List<uint> Keys(TABLE_TYPE eTableType)
        {
            List<uint> ltKey = new List<uint>();
            string strFile = null;
            if (!m_mapFile.TryGetValue(eTableType, out strFile)) { return ltKey; }

            XMLNode rRoot = new XMLParser().Parse(CPathRule.ReadText(strFile));
            foreach (XMLNode rTree in (XMLNodeList)rRoot[eTableType.ToString() + "_TREE"])
            {
                foreach (DictionaryEntry rChildren in rTree)
                {
                    XMLNodeList ltChild = rChildren.Value as XMLNodeList;
                    if (ltChild == null) { continue; }
                    foreach (object rChild in ltChild)
                    {
                        XMLNode rNode = rChild as XMLNode;
                        uint idxKey = 0;
                        if (rNode != null && uint.TryParse(rNode["@INDEX"] as string, out idxKey)) { ltKey.Add(idxKey); }
                    }
                }
            }
            ltKey.Sort();
            return ltKey;
        }

        /// <summary>
        /// The URL the client's domain table names for its service, or null.
        /// </summary>
        public string DomainUrl()
        {
            CDomainServerTable rTable = Lookup<CDomainServerTable>(TABLE_TYPE.DOMAIN_SERVER);
            if (rTable == null) { return null; }
            CDomainServer rServer = null;
            if (!rTable.LookupData(CClientRule.ServiceType, ref rServer)) { return null; }
            return rServer.Url;
        }

        public string License(ushort idxMagic)
        {
            CCryptoDataTable rTable = Lookup<CCryptoDataTable>(TABLE_TYPE.CRYPTO_DATA);
            if (rTable == null) { return string.Empty; }
            string strLicense = string.Empty;
            if (!rTable.LookupLicenseCode(idxMagic, ref strLicense)) { return string.Empty; }
            return strLicense;
        }

        /// <summary>
        /// The energy an energy item gives (the utility table's UTILITY_ENERGY entries), else 0.
        /// </summary>
        public int Energy(uint idxItem)
        {
            CUtilityItemTable rTable = Lookup<CUtilityItemTable>(TABLE_TYPE.UTILITY_ITEM);
            CUtilityItem rItem = null;
            if (rTable == null || !rTable.LookupData(idxItem, ref rItem) || rItem.UtilityType != UTILITY_TYPE.UTILITY_ENERGY) { return 0; }
            return rItem.Ep;
        }

        /// <summary>
        /// The price of an item in the given money (the client's MONEY_TYPE: 1 gold, 2 gem), or -1 when the tables don't list
        /// one (then no check is made).
        /// </summary>
        public int Price(uint idxItem, int eMoneyType)
        {
            if (eMoneyType == MONEY_GOLD)
            {
                CGoldPriceTable rTable = Lookup<CGoldPriceTable>(TABLE_TYPE.GOLD_PRICE);
                CGoldPrice rPrice = null;
                if (rTable != null && rTable.LookupData(idxItem, ref rPrice)) { return rPrice.Gold; }
            }
            else if (eMoneyType == MONEY_GEM)
            {
                CGemPriceTable rTable = Lookup<CGemPriceTable>(TABLE_TYPE.GEM_PRICE);
                CGemPrice rPrice = null;
                if (rTable != null && rTable.LookupData(idxItem, ref rPrice)) { return rPrice.Gem; }
            }
            return -1;
        }

        /// <summary>
        /// What one of an item sells for, in gold: the item table's sell price (the client's
        /// UITableHelper shows the same), zero when not listed.
        /// </summary>
        public static int SellPrice(CServerTables rTables, uint idxItem)
        {
            CItemDataTable rTable = rTables.Lookup<CItemDataTable>(TABLE_TYPE.ITEM_DATA);
            CItemData rData = null;
            if (rTable != null && rTable.LookupData(idxItem, ref rData) && rData.SellPrice != null) { return rData.SellPrice.Gold; }
            return 0;
        }

        /// <summary>
        /// The goals a mission starts with, from the mission table (none when not listed).
        /// </summary>
        public List<uint> MissionGoals(uint idxMission)
        {
            CMissionDataTable rTable = Lookup<CMissionDataTable>(TABLE_TYPE.MISSION_DATA);
            CMissionData rMission = null;
            if (rTable != null && rTable.LookupData(idxMission, ref rMission) && rMission.GoalList != null) { return rMission.GoalList; }
            return new List<uint>();
        }

        /// <summary>
        /// The step at which a goal is met, from the duty goal table: the count of a hunt, the first step of a
        /// dungeon's clear; a goal of another table is not judged here (never met).
        /// </summary>
        public int GoalNumber(uint idxGoal)
        {
            CDutyGoalTable rTable = Lookup<CDutyGoalTable>(TABLE_TYPE.DUTY_GOAL);
            CMobHuntingGoal rHunting = null;
            CDungeonClearGoal rClear = null;
            if (rTable != null && rTable.LookupMobHunting(idxGoal, ref rHunting)) { return rHunting.Number; }
            return rTable != null && rTable.LookupDungeonClear(idxGoal, ref rClear) ? 1 : int.MaxValue;
        }

        /// <summary>
        /// What a finished unit gives (the build reward table's row: exp, gold and gems), nothing when not listed.
        /// </summary>
        public CBuildReward BuildReward(uint idxItem)
        {
            CBuildRewardTable rTable = Lookup<CBuildRewardTable>(TABLE_TYPE.BUILD_REWARD);
            CBuildReward rReward = null;
            if (rTable != null && rTable.LookupData(idxItem, ref rReward)) { return rReward; }
            return new CBuildReward();
        }

        /// <summary>
        /// How long a unit takes to be installed, from the unit table (zero when not listed).
        /// </summary>
        public TimeSpan InstallSpan(uint idxItem)
        {
            CUnitItemTable rTable = Lookup<CUnitItemTable>(TABLE_TYPE.UNIT_ITEM);
            CUnitItem rUnit = null;
            if (rTable != null && rTable.LookupData(idxItem, ref rUnit)) { return rUnit.InstallSpan; }
            return TimeSpan.Zero;
        }

        /// <summary>
        /// Only facilities are built over time; the client takes any other unit as complete at
        /// once (CClientUnit.IsBuilding) and asks for its reward straight after the build.
        /// </summary>
        public bool IsBuilding(uint idxItem)
        {
            CUnitItemTable rTable = Lookup<CUnitItemTable>(TABLE_TYPE.UNIT_ITEM);
            CUnitItem rUnit = null;
            return rTable != null && rTable.LookupData(idxItem, ref rUnit) && rUnit.SortType == UNIT_SORT_TYPE.UST_FACILITY;
        }

        /// <summary>
        /// The unit a house or field becomes at the next level (the client's CClientUnit.GetNextUnit),
        /// or 0 when it can't be upgraded.
        /// </summary>
        public uint NextUnit(uint idxItem, int nLevel)
        {
            CUnitItemTable rTable = Lookup<CUnitItemTable>(TABLE_TYPE.UNIT_ITEM);
            CUnitItem rUnit = null;
            if (rTable == null || !rTable.LookupData(idxItem, ref rUnit)) { return 0; }
            switch (rUnit.RoleType)
            {
                case UNIT_ROLE_TYPE.URT_HOUSE:
                    {
                        CHouseUnitTable rHouseTable = Lookup<CHouseUnitTable>(TABLE_TYPE.HOUSE_UNIT);
                        CHouseUnit rHouse = null;
                        return rHouseTable != null && rHouseTable.LookupData(nLevel + 1, ref rHouse) ? rHouse.ItemIndex : 0;
                    }
                case UNIT_ROLE_TYPE.URT_FIELD:
                    {
                        CFieldUnitTable rFieldTable = Lookup<CFieldUnitTable>(TABLE_TYPE.FIELD_UNIT);
                        CFieldUnit rField = null;
                        return rFieldTable != null && rFieldTable.LookupData(nLevel + 1, ref rField) ? rField.ItemIndex : 0;
                    }
            }
            return 0;
        }

        /// <summary>
        /// The work a profits unit runs by itself (the work table's profits work), or 0 for a unit of another role.
        /// </summary>
        public uint ProfitsWork(uint idxItem)
        {
            CUnitItemTable rTable = Lookup<CUnitItemTable>(TABLE_TYPE.UNIT_ITEM);
            CWorkDataTable rWorkTable = Lookup<CWorkDataTable>(TABLE_TYPE.WORK_DATA);
            CUnitItem rUnit = null;
            if (rTable == null || rWorkTable == null || !rTable.LookupData(idxItem, ref rUnit) || rUnit.RoleType != UNIT_ROLE_TYPE.URT_PROFITS) { return 0; }
            foreach (uint idxWork in Keys(TABLE_TYPE.WORK_DATA))
            {
                CWorkData rWork = null;
                if (rWorkTable.LookupData(idxWork, ref rWork) && rWork.SortType == WORK_SORT_TYPE.WST_PROFITS) { return idxWork; }
            }
            return 0;
        }

        public TimeSpan PeriodSpan(uint idxItem)
        {
            CUnitItemTable rTable = Lookup<CUnitItemTable>(TABLE_TYPE.UNIT_ITEM);
            CUnitItem rUnit = null;
            if (rTable != null && rTable.LookupData(idxItem, ref rUnit)) { return rUnit.PeriodSpan; }
            return TimeSpan.Zero;
        }
    }
}
