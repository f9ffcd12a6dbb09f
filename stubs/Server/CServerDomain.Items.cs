// Stand-in for the game's servers: the web daemon's answers for the item jobs (produce cost, enchant, reinforce, forge, extract, switch, unseal, recycle).
using System;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;
using ION.Share;

namespace Server
{
    public partial class CServerDomain
    {
        private Random m_rRandom = new Random();

        protected bool ExecuteItems(CServerAccount rAccount, OPCODE_TYPE eOpcode, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            switch (eOpcode)
            {
                case OPCODE_TYPE.CTOD_WORK_COST:        return OnWorkCost(rAccount, rOperand, ref eReply, ref rReply);
                case OPCODE_TYPE.CTOD_WORK_PRODUCE:     return OnWorkProduce(rAccount, CServerJson.U(rOperand, "pkUnit"), CServerJson.U(rOperand, "idxWork"), ref eReply, ref rReply);
                case OPCODE_TYPE.CTOD_WORK_RECYCLE:     return OnWorkRecycle(rAccount, rOperand, ref eReply, ref rReply);
                case OPCODE_TYPE.CTOD_WORK_ENCHANT:     return OnWorkEnchant(rAccount, rOperand, ref eReply, ref rReply);
                case OPCODE_TYPE.CTOD_WORK_REINFORCE:   return OnWorkReinforce(rAccount, rOperand, ref eReply, ref rReply);
                case OPCODE_TYPE.CTOD_WORK_FORGE:       return OnWorkForge(rAccount, rOperand, ref eReply, ref rReply);
                case OPCODE_TYPE.CTOD_WORK_EXTRACT:     return OnWorkExtract(rAccount, rOperand, ref eReply, ref rReply);
                case OPCODE_TYPE.CTOD_ITEM_SWITCH:      return OnItemSwitch(rAccount, rOperand, ref eReply, ref rReply);
                case OPCODE_TYPE.CTOD_ITEM_UNSEAL:      return OnItemUnseal(rAccount, rOperand, ref eReply, ref rReply);
            }
            return false;
        }

        #region Tables
        protected ITEM_SORT_TYPE SortType(uint idxItem)
        {
            CItemDataTable rTable = m_rTables.Lookup<CItemDataTable>(TABLE_TYPE.ITEM_DATA);
            CItemData rData = null;
            if (rTable != null && rTable.LookupData(idxItem, ref rData)) { return rData.SortType; }
            return ITEM_SORT_TYPE.IST_UNKNOWN;
        }

        /// <summary>
        /// What one of an item sells for, in gold: the item table's sell price, as the client shows it.
        /// </summary>
        protected int SellPrice(uint idxItem)
        {
            return CServerTables.SellPrice(m_rTables, idxItem);
        }

        /// <summary>
        /// An item's forge points (FP), as the forge view adds them up: the item table's.
        /// </summary>
        protected int ItemFP(uint idxItem)
        {
            CItemDataTable rTable = m_rTables.Lookup<CItemDataTable>(TABLE_TYPE.ITEM_DATA);
            CItemData rData = null;
            if (rTable != null && rTable.LookupData(idxItem, ref rData)) { return rData.FP; }
            return 0;
        }

        protected CEquipmentItem Equipment(uint idxItem)
        {
            CEquipmentItemTable rTable = m_rTables.Lookup<CEquipmentItemTable>(TABLE_TYPE.EQUIPMENT_ITEM);
            CEquipmentItem rEquipment = null;
            if (rTable != null && rTable.LookupData(idxItem, ref rEquipment)) { return rEquipment; }
            return null;
        }

        /// <summary>
        /// Takes a price from a money bundle (gem where it asks gem, else gold); a missing bundle costs nothing.
        /// </summary>
        protected bool Pay(CServerAccount rAccount, CMoneyBundle rPrice, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            if (rPrice == null) { return true; }
            if (rPrice.Gem > 0) { return Pay(rAccount, CServerTables.MONEY_GEM, rPrice.Gem, ref eReply, ref rReply); }
            return Pay(rAccount, CServerTables.MONEY_GOLD, rPrice.Gold, ref eReply, ref rReply);
        }
        #endregion

        #region Storage
        /// <summary>
        /// Puts a gained item in the storage: material and utility items join a stack of the same
        /// index (the client's handlers stack only those), any other item is a new one.
        /// </summary>
        protected CServerItem GainItem(CServerAccount rAccount, uint idxItem, int nLevel, int nNumber)
        {
            ITEM_SORT_TYPE eSortType = SortType(idxItem);
            if (eSortType == ITEM_SORT_TYPE.IST_MATERIAL || eSortType == ITEM_SORT_TYPE.IST_UTILITY)
            {
                return AddItem(rAccount, idxItem, nLevel, nNumber);
            }

            CServerItem rItem = new CServerItem();
            rItem.pkItem = m_rWorld.NextKey();
            rItem.idxItem = idxItem;
            rItem.nLevel = System.Math.Max(1, nLevel);
            rItem.nNumber = nNumber;
            rAccount.mapItem[rItem.pkItem] = rItem;
            return rItem;
        }

        protected int CountItem(CServerAccount rAccount, uint idxItem)
        {
            int nNumber = 0;
            foreach (CServerItem rItem in rAccount.mapItem.Values)
            {
                if (rItem.pkAvatar == 0 && rItem.idxItem == idxItem) { nNumber += rItem.nNumber; }
            }
            return nNumber;
        }

        /// <summary>
        /// Takes a number of an index from the storage's stacks and lists each stack touched with
        /// the number it has left.
        /// </summary>
        protected void SpendItem(CServerAccount rAccount, uint idxItem, int nNumber, JsonDocument rSpent)
        {
            foreach (CServerItem rItem in new List<CServerItem>(rAccount.mapItem.Values))
            {
                if (nNumber <= 0) { break; }
                if (rItem.pkAvatar != 0 || rItem.idxItem != idxItem) { continue; }
                int nTake = System.Math.Min(nNumber, rItem.nNumber);
                TakeItem(rAccount, rItem, nTake);
                nNumber -= nTake;
                rSpent.AddField(CServerJson.ItemForm(rItem.pkItem, rItem.nNumber));
            }
        }

        /// <summary>
        /// The stored items the keys name, or null when one is missing (then the lack is answered).
        /// </summary>
        protected List<CServerItem> StoredItems(CServerAccount rAccount, List<uint> ltKey, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            List<CServerItem> ltItem = new List<CServerItem>();
            foreach (uint pkItem in ltKey)
            {
                CServerItem rItem = null;
                if (!rAccount.mapItem.TryGetValue(pkItem, out rItem) || rItem.pkAvatar != 0)
                {
                    Message(SYSTEM_MESSAGE_TYPE.LACK_ITEM, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply);
                    return null;
                }
                ltItem.Add(rItem);
            }
            return ltItem;
        }

        /// <summary>
        /// One of each listed item is used up; the reply lists each with the number used (1), as
        /// the forge, extract and upgrade handlers read it.
        /// </summary>
        protected JsonDocument UseOne(CServerAccount rAccount, List<CServerItem> ltItem)
        {
            JsonDocument rUsed = CServerJson.Array();
            foreach (CServerItem rItem in ltItem)
            {
                TakeItem(rAccount, rItem, 1);
                rUsed.AddField(CServerJson.ItemForm(rItem.pkItem, 1));
            }
            return rUsed;
        }

        /// <summary>
        /// The target of an item job: in the storage or worn by a hero.
        /// </summary>
        protected CServerItem TargetItem(CServerAccount rAccount, JsonDocument rOperand, string strName)
        {
            CServerItem rItem = null;
            rAccount.mapItem.TryGetValue(CServerJson.U(rOperand, strName), out rItem);
            return rItem;
        }

        /// <summary>
        /// What a finished work gives (the work reward table): its items go to the storage, its
        /// gold and gems to the account.
        /// </summary>
        protected List<CServerItem> WorkReward(CServerAccount rAccount, uint idxWork)
        {
            List<CServerItem> ltItem = new List<CServerItem>();
            CWorkRewardTable rTable = m_rTables.Lookup<CWorkRewardTable>(TABLE_TYPE.WORK_REWARD);
            CWorkReward rReward = null;
            if (rTable == null || !rTable.LookupData(idxWork, ref rReward)) { return ltItem; }

            rAccount.nGold += rReward.Gold;
            rAccount.nGem += rReward.Gem;
            if (rReward.ItemBundle != null && rReward.ItemBundle.ItemIndex != 0 && rReward.ItemBundle.Number > 0)
            {
                ltItem.Add(GainItem(rAccount, rReward.ItemBundle.ItemIndex, System.Math.Max(1, rReward.ItemBundle.Level), rReward.ItemBundle.Number));
            }
            return ltItem;
        }
        #endregion

        #region Works
        /// <summary>
        /// The price of a work: the energy (the produce or farming table's, else 1), the materials the
        /// produce table lists, which are used up here, and a crop's gold (the farming table's buy
        /// price, as its row in the crop list shows). The reply carries what is left.
        /// </summary>
        protected bool OnWorkCost(CServerAccount rAccount, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            uint idxWork = CServerJson.U(rOperand, "idxWork");
            int nEp = 1;
            CMoneyBundle rPrice = null;
            List<CItemBundle> ltMaterial = new List<CItemBundle>();
            CProduceWorkTable rTable = m_rTables.Lookup<CProduceWorkTable>(TABLE_TYPE.PRODUCE_WORK);
            CProduceWork rProduce = null;
            if (rTable != null && rTable.LookupData(idxWork, ref rProduce))
            {
                nEp = rProduce.Ep;
                ltMaterial.AddRange(rProduce.ItemList);
            }
            CFarmingWorkTable rFarmingTable = m_rTables.Lookup<CFarmingWorkTable>(TABLE_TYPE.FARMING_WORK);
            CFarmingWork rFarming = null;
            if (rFarmingTable != null && rFarmingTable.LookupData(idxWork, ref rFarming))
            {
                nEp = rFarming.Ep;
                rPrice = rFarming.BuyPrice;
            }

            if (rAccount.nEp < nEp) { return Message(SYSTEM_MESSAGE_TYPE.LACK_EP, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
            foreach (CItemBundle rMaterial in ltMaterial)
            {
                if (CountItem(rAccount, rMaterial.ItemIndex) < rMaterial.Number) { return Message(SYSTEM_MESSAGE_TYPE.LACK_ITEM, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
            }

            if (!Pay(rAccount, rPrice, ref eReply, ref rReply)) { return true; }

            rAccount.nEp -= nEp;
            JsonDocument rSpent = CServerJson.Array();
            foreach (CItemBundle rMaterial in ltMaterial) { SpendItem(rAccount, rMaterial.ItemIndex, rMaterial.Number, rSpent); }

            eReply = OPCODE_TYPE.DTOC_WORK_COST;
            rReply = CServerJson.Object();
            rReply.AddField("pkUnit", CServerJson.U(rOperand, "pkUnit"));
            rReply.AddField("idxWork", idxWork);
            rReply.AddField("nEp", rAccount.nEp);
            rReply.AddField("Money", CServerJson.Money(rAccount));
            rReply.AddField("aItem", rSpent);
            return true;
        }

        /// <summary>
        /// Starts a work the cost already paid for; it ends after the work table's span.
        /// </summary>
        protected bool OnWorkProduce(CServerAccount rAccount, uint pkUnit, uint idxWork, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            CServerWork rWork = new CServerWork();
            rWork.pkWork = m_rWorld.NextKey();
            rWork.pkUnit = pkUnit;
            rWork.idxWork = idxWork;
            rWork.dtTarget = DateTime.Now.Add(WorkSpan(idxWork));
            rAccount.mapWork[rWork.pkWork] = rWork;

            eReply = OPCODE_TYPE.DTOC_WORK_PRODUCE;
            rReply = CServerJson.Object();
            rReply.AddField("pkWork", rWork.pkWork);
            rReply.AddField("pkUnit", rWork.pkUnit);
            rReply.AddField("idxWork", rWork.idxWork);
            return true;
        }

        protected TimeSpan WorkSpan(uint idxWork)
        {
            CWorkDataTable rTable = m_rTables.Lookup<CWorkDataTable>(TABLE_TYPE.WORK_DATA);
            CWorkData rData = null;
            if (rTable != null && rTable.LookupData(idxWork, ref rData)) { return rData.InvestmentSpan; }
            return TimeSpan.FromSeconds(60);
        }

        /// <summary>
        /// A repeating work (crop, profits) starts again on its unit once harvested.
        /// </summary>
        protected bool OnWorkRecycle(CServerAccount rAccount, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            CServerWork rOld = null;
            uint pkWork = CServerJson.U(rOperand, "pkWork");
            if (!m_mapHarvest.TryGetValue(pkWork, out rOld)) { return Message(SYSTEM_MESSAGE_TYPE.WORK_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
            m_mapHarvest.Remove(pkWork);
            return OnWorkProduce(rAccount, rOld.pkUnit, rOld.idxWork, ref eReply, ref rReply);
        }

        /// <summary>
        /// Works harvested and not yet recycled (the recycle request names only the old work).
        /// </summary>
        private Dictionary<uint, CServerWork> m_mapHarvest = new Dictionary<uint, CServerWork>();

        protected void Harvested(CServerWork rWork)
        {
            m_mapHarvest[rWork.pkWork] = rWork;
        }
        #endregion

        #region Equipment jobs
        /// <summary>
        /// An enchant stone raises an equipment's level by one; the stone is its whole price (the
        /// client asks no money for it).
        /// </summary>
        protected bool OnWorkEnchant(CServerAccount rAccount, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            CServerItem rItem = TargetItem(rAccount, rOperand, "pkEquipmentItem");
            CServerItem rStone = TargetItem(rAccount, rOperand, "pkEnchantItem");
            if (rItem == null || rStone == null || rStone.pkAvatar != 0) { return Message(SYSTEM_MESSAGE_TYPE.LACK_ITEM, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
            if (SortType(rItem.idxItem) != ITEM_SORT_TYPE.IST_EQUIPMENT) { return Message(SYSTEM_MESSAGE_TYPE.ITEM_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }

            TakeItem(rAccount, rStone, 1);
            rItem.nLevel++;

            eReply = OPCODE_TYPE.DTOC_WORK_ENCHANT;
            rReply = CServerJson.Object();
            rReply.AddField("pkItem", rItem.pkItem);
            rReply.AddField("nLevel", rItem.nLevel);
            rReply.AddField("aSocket", CServerJson.Sockets(rItem.aSocket));
            rReply.AddField("Money", CServerJson.Money(rAccount));
            JsonDocument rUsed = CServerJson.Array();
            rUsed.AddField(CServerJson.ItemForm(rStone.pkItem, rStone.nNumber));
            rReply.AddField("aItem", rUsed);
            return true;
        }

        /// <summary>
        /// The reinforce price as the client works it out (CClientItem.PriceEnchant): the enchant
        /// table's row for the next level, times the equipment's enchant revision, times one more
        /// than the filled sockets; gems divided by three first. Null past the table's last level.
        /// </summary>
        protected CMoneyBundle EnchantPrice(CServerItem rItem)
        {
            CEnchantWorkTable rTable = m_rTables.Lookup<CEnchantWorkTable>(TABLE_TYPE.ENCHANT_WORK);
            CEnchantWork rWork = null;
            CEquipmentItem rEquipment = Equipment(rItem.idxItem);
            if (rTable == null || rEquipment == null || !rTable.LookupData(rItem.nLevel + 1, ref rWork)) { return null; }
            int nSocket = 0;
            foreach (uint idxSocket in rItem.aSocket) { if (idxSocket != 0) { ++nSocket; } }
            return new CMoneyBundle(((rWork.EnchantPrice.Gem * rEquipment.EnchantRevision) / 3) * (1 + nSocket),
                                    (rWork.EnchantPrice.Gold * rEquipment.EnchantRevision) * (1 + nSocket));
        }

        /// <summary>
        /// Reinforce: the same level step as enchant, paid in the money the client chose, no stone.
        /// </summary>
        protected bool OnWorkReinforce(CServerAccount rAccount, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            CServerItem rItem = TargetItem(rAccount, rOperand, "pkEquipmentItem");
            if (rItem == null) { return Message(SYSTEM_MESSAGE_TYPE.LACK_ITEM, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
            if (SortType(rItem.idxItem) != ITEM_SORT_TYPE.IST_EQUIPMENT) { return Message(SYSTEM_MESSAGE_TYPE.ITEM_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
            CMoneyBundle rPrice = EnchantPrice(rItem);
            if (rPrice == null) { return Message(SYSTEM_MESSAGE_TYPE.ITEM_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
            int eMoneyType = CServerJson.I(rOperand, "eMoneyType");
            int nPrice = eMoneyType == CServerTables.MONEY_GEM ? rPrice.Gem : rPrice.Gold;
            if (!Pay(rAccount, eMoneyType, nPrice, ref eReply, ref rReply)) { return true; }

            rItem.nLevel++;

            eReply = OPCODE_TYPE.DTOC_WORK_REINFORCE;
            rReply = CServerJson.Object();
            rReply.AddField("pkItem", rItem.pkItem);
            rReply.AddField("nLevel", rItem.nLevel);
            rReply.AddField("aSocket", CServerJson.Sockets(rItem.aSocket));
            rReply.AddField("Money", CServerJson.Money(rAccount));
            return true;
        }

        /// <summary>
        /// Forge: the next empty socket opens with an ability from the equipment ability table, at
        /// the rate the forge view shows: the materials' FP (each item's, and FP*Level/6 more) over
        /// the forge unit table's FP for the item's grade at step 1; the forge for gems (no
        /// materials) always opens it. A failed forge uses the materials and the price and opens
        /// nothing. The price is the forge table's for the item's grade at step 1, as the forge
        /// view shows it: gold with materials, gems without.
        /// </summary>
        protected bool OnWorkForge(CServerAccount rAccount, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            CServerItem rItem = TargetItem(rAccount, rOperand, "pkEquipmentItem");
            if (rItem == null) { return Message(SYSTEM_MESSAGE_TYPE.LACK_ITEM, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
            List<CServerItem> ltMaterial = StoredItems(rAccount, CServerJson.UList(rOperand, "aMaterialItem"), ref eReply, ref rReply);
            if (ltMaterial == null) { return true; }
            bool bAccelerate = CServerJson.B(rOperand, "bAccelerate");

            int nOpen = System.Array.IndexOf(rItem.aSocket, 0u);
            if (nOpen < 0) { return Message(SYSTEM_MESSAGE_TYPE.ITEM_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }

            CEquipmentItem rEquipment = Equipment(rItem.idxItem);
            CForgeWorkTable rTable = m_rTables.Lookup<CForgeWorkTable>(TABLE_TYPE.FORGE_WORK);
            CForgeWork rForge = null;
            if (rEquipment != null && rTable != null && rTable.LookupData(rEquipment.GradeType, 1u, ref rForge) && rForge.ExpensePrice != null)
            {
                int nPrice = bAccelerate ? rForge.ExpensePrice.Gem : rForge.ExpensePrice.Gold;
                if (!Pay(rAccount, bAccelerate ? CServerTables.MONEY_GEM : CServerTables.MONEY_GOLD, nPrice, ref eReply, ref rReply)) { return true; }
            }

            float fRate = 1f;
            CForgeUnitTable rUnitTable = m_rTables.Lookup<CForgeUnitTable>(TABLE_TYPE.FORGE_UNIT);
            CForgeUnit rUnit = null;
            if (!bAccelerate && rEquipment != null && rUnitTable != null && rUnitTable.LookupData(rEquipment.GradeType, 1u, ref rUnit) && rUnit.Fp > 0)
            {
                float fFP = 0f;
                foreach (CServerItem rMaterial in ltMaterial)
                {
                    int nFP = ItemFP(rMaterial.idxItem);
                    fFP += nFP + nFP * (rMaterial.nLevel / 6.0f);
                }
                fRate = fFP / rUnit.Fp;
            }

            List<uint> ltAbility = m_rTables.Keys(TABLE_TYPE.EQUIPMENT_ABILITY);
            int nSocket = m_rRandom.NextDouble() < fRate ? 1 : 0;
            for (int i = nOpen; i < rItem.aSocket.Length && nSocket > 0 && ltAbility.Count > 0; ++i, --nSocket)
            {
                rItem.aSocket[i] = ltAbility[m_rRandom.Next(ltAbility.Count)];
            }

            eReply = OPCODE_TYPE.DTOC_WORK_FORGE;
            rReply = CServerJson.Object();
            rReply.AddField("pkItem", rItem.pkItem);
            rReply.AddField("aSocket", CServerJson.Sockets(rItem.aSocket));
            rReply.AddField("aItem", UseOne(rAccount, ltMaterial));
            rReply.AddField("Money", CServerJson.Money(rAccount));
            return true;
        }

        /// <summary>
        /// Extract: the accessories given are used up, one each, for one equipment drawn from the
        /// extract menu's group at the step their number reaches; the price is the extract
        /// table's for the type at the accessories' highest step.
        /// </summary>
        protected bool OnWorkExtract(CServerAccount rAccount, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            List<CServerItem> ltAccessary = StoredItems(rAccount, CServerJson.UList(rOperand, "aAccessaryItem"), ref eReply, ref rReply);
            if (ltAccessary == null) { return true; }
            EXTRACT_TYPE eExtractType = (EXTRACT_TYPE)CServerJson.I(rOperand, "eExtractType");

            CExtractMenuTable rMenuTable = m_rTables.Lookup<CExtractMenuTable>(TABLE_TYPE.EXTRACT_MENU);
            CExtractMenu rMenu = null;
            uint idxStep = 0;
            for (uint i = 1; rMenuTable != null && rMenuTable.LookupData(i, ref rMenu); ++i)
            {
                if (ltAccessary.Count >= rMenu.Number) { idxStep = i; }
            }
            if (idxStep == 0 || !rMenuTable.LookupData(idxStep, ref rMenu)) { return Message(SYSTEM_MESSAGE_TYPE.LACK_ITEM, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }

            // What comes out is an equipment (the client's handler reads its slot).
            CItemRandomTable rRandomTable = m_rTables.Lookup<CItemRandomTable>(TABLE_TYPE.ITEM_RANDOM);
            CItemRandom rRandom = null;
            List<uint> ltResult = new List<uint>();
            if (rRandomTable != null && rRandomTable.LookupData(rMenu.GroupIndex, ref rRandom))
            {
                foreach (uint idxItem in rRandom.ItemList) { if (SortType(idxItem) == ITEM_SORT_TYPE.IST_EQUIPMENT) { ltResult.Add(idxItem); } }
            }
            if (ltResult.Count == 0) { return Message(SYSTEM_MESSAGE_TYPE.ITEM_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }

            // The price row as the extract view reads it: a premium extract at the highest step among
            // the accessories, a common one at row 0.
            uint idxPrice = 0;
            foreach (CServerItem rAccessary in eExtractType == EXTRACT_TYPE.EXTRACT_PREMIUM ? ltAccessary : new List<CServerItem>())
            {
                CEquipmentItem rEquipment = Equipment(rAccessary.idxItem);
                if (rEquipment != null) { idxPrice = System.Math.Max(idxPrice, rEquipment.StepIndex); }
            }
            CExtractWorkTable rWorkTable = m_rTables.Lookup<CExtractWorkTable>(TABLE_TYPE.EXTRACT_WORK);
            CExtractWork rWork = null;
            if (rWorkTable != null && rWorkTable.LookupData(eExtractType, idxPrice, ref rWork))
            {
                if (!Pay(rAccount, rWork.ExpensePrice, ref eReply, ref rReply)) { return true; }
            }

            JsonDocument rUsed = UseOne(rAccount, ltAccessary);
            CServerItem rExtract = GainItem(rAccount, ltResult[m_rRandom.Next(ltResult.Count)], 1, 1);

            eReply = OPCODE_TYPE.DTOC_WORK_EXTRACT;
            rReply = CServerJson.Object();
            rReply.AddField("Extract", CServerJson.Item(rExtract));
            rReply.AddField("Money", CServerJson.Money(rAccount));
            rReply.AddField("aItem", rUsed);
            return true;
        }
        #endregion

        #region Items
        /// <summary>
        /// A stored equipment goes on a hero in place of the one it wears in the same slot.
        /// </summary>
        protected bool OnItemSwitch(CServerAccount rAccount, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            CServerItem rItem = TargetItem(rAccount, rOperand, "pkItem");
            CServerAvatar rAvatar = null;
            rAccount.mapAvatar.TryGetValue(CServerJson.U(rOperand, "pkAvatar"), out rAvatar);
            if (rItem == null || rAvatar == null || rItem.pkAvatar != 0) { return Message(SYSTEM_MESSAGE_TYPE.LACK_ITEM, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }

            CEquipmentItem rEquipment = Equipment(rItem.idxItem);
            CServerItem rStrip = null;
            foreach (CServerItem rWorn in WornItems(rAccount, rAvatar.pkAvatar))
            {
                CEquipmentItem rWornEquipment = Equipment(rWorn.idxItem);
                if (rEquipment != null && rWornEquipment != null && rWornEquipment.SlotType == rEquipment.SlotType) { rStrip = rWorn; break; }
            }
            if (rStrip == null) { return Message(SYSTEM_MESSAGE_TYPE.ITEM_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }

            rStrip.pkAvatar = 0;
            rItem.pkAvatar = rAvatar.pkAvatar;

            eReply = OPCODE_TYPE.DTOC_ITEM_SWITCH;
            rReply = CServerJson.Object();
            rReply.AddField("pkEquipItem", rItem.pkItem);
            rReply.AddField("pkStripItem", rStrip.pkItem);
            rReply.AddField("pkAvatar", rAvatar.pkAvatar);
            return true;
        }

        /// <summary>
        /// A random box (the gacha table names its group) opens into one item of the group's
        /// random list; the box is used up.
        /// </summary>
        protected bool OnItemUnseal(CServerAccount rAccount, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            CServerItem rItem = TargetItem(rAccount, rOperand, "pkItem");
            if (rItem == null || rItem.pkAvatar != 0) { return Message(SYSTEM_MESSAGE_TYPE.LACK_ITEM, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }

            CGachaItemTable rGachaTable = m_rTables.Lookup<CGachaItemTable>(TABLE_TYPE.GACHA_ITEM);
            CGachaItem rGacha = null;
            CItemRandomTable rRandomTable = m_rTables.Lookup<CItemRandomTable>(TABLE_TYPE.ITEM_RANDOM);
            CItemRandom rRandom = null;
            if (rGachaTable == null || !rGachaTable.LookupData(rItem.idxItem, ref rGacha)
                || rRandomTable == null || !rRandomTable.LookupData(rGacha.GroupIndex, ref rRandom) || rRandom.ItemList.Count == 0)
            {
                return Message(SYSTEM_MESSAGE_TYPE.ITEM_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply);
            }

            TakeItem(rAccount, rItem, 1);
            CServerItem rGain = GainItem(rAccount, rRandom.ItemList[m_rRandom.Next(rRandom.ItemList.Count)], 1, 1);

            eReply = OPCODE_TYPE.DTOC_ITEM_UNSEAL;
            rReply = CServerJson.Object();
            rReply.AddField("pkItem", rItem.pkItem);
            JsonDocument rItems = CServerJson.Array();
            rItems.AddField(CServerJson.Item(rGain));
            rReply.AddField("aItem", rItems);
            return true;
        }
        #endregion
    }
}
