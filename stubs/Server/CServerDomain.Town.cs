// Stand-in for the game's servers: the web daemon's answers for the town jobs (build, upgrade, reward, extend, works).
using System;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;
using ION.Share;

namespace Server
{
    public partial class CServerDomain
    {
        protected bool ExecuteTown(CServerAccount rAccount, OPCODE_TYPE eOpcode, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            CServerUnit rUnit = null;
            rAccount.mapUnit.TryGetValue(CServerJson.U(rOperand, "pkUnit"), out rUnit);

            switch (eOpcode)
            {
                case OPCODE_TYPE.CTOD_UNIT_BUILD:
                    {
                        uint idxItem = CServerJson.U(rOperand, "idxItem");
                        int eMoneyType = CServerJson.I(rOperand, "eMoneyType");
                        if (!Pay(rAccount, eMoneyType, m_rTables.Price(idxItem, eMoneyType), ref eReply, ref rReply)) { return true; }

                        rUnit = new CServerUnit();
                        rUnit.pkUnit = m_rWorld.NextKey();
                        rUnit.idxItem = idxItem;
                        rUnit.eStateType = (int)UNIT_STATE_TYPE.UST_BUILDING;
                        rUnit.fX = CServerJson.F(rOperand, "fX");
                        rUnit.fY = CServerJson.F(rOperand, "fY");
                        rUnit.fZ = CServerJson.F(rOperand, "fZ");
                        rUnit.eRotateType = CServerJson.I(rOperand, "eRotateType");
                        rUnit.dtState = m_rTables.IsBuilding(idxItem) ? DateTime.Now.Add(m_rTables.InstallSpan(idxItem)) : DateTime.Now;
                        rAccount.mapUnit[rUnit.pkUnit] = rUnit;

                        eReply = OPCODE_TYPE.DTOC_UNIT_BUILD;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkUnit", rUnit.pkUnit);
                        rReply.AddField("idxItem", rUnit.idxItem);
                        rReply.AddField("nLevel", rUnit.nLevel);
                        rReply.AddField("fX", rUnit.fX);
                        rReply.AddField("fY", rUnit.fY);
                        rReply.AddField("fZ", rUnit.fZ);
                        rReply.AddField("eRotateType", rUnit.eRotateType);
                        rReply.AddField("nKey", CServerJson.I(rOperand, "nKey"));
                        rReply.AddField("Money", CServerJson.Money(rAccount));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_UNIT_DEMOLISH:
                    {
                        if (rUnit == null) { return Message(SYSTEM_MESSAGE_TYPE.UNIT_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        // The client's sell box offers the item's sell price.
                        rAccount.mapUnit.Remove(rUnit.pkUnit);
                        rAccount.nGold += SellPrice(rUnit.idxItem);
                        eReply = OPCODE_TYPE.DTOC_UNIT_DEMOLISH;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkUnit", rUnit.pkUnit);
                        rReply.AddField("Money", CServerJson.Money(rAccount));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_UNIT_REPAIR:
                    {
                        // The upgrade starts: the client's gauge bar (GUIController_TownPage.GaugeBarDel_Upgrade)
                        // sends this, and CClientUnit.Repair times the upgrade by the next unit's install span.
                        if (rUnit == null) { return Message(SYSTEM_MESSAGE_TYPE.UNIT_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        uint idxNext = m_rTables.NextUnit(rUnit.idxItem, rUnit.nLevel);
                        if (idxNext == 0) { return Message(SYSTEM_MESSAGE_TYPE.UNIT_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        int eMoneyType = CServerJson.I(rOperand, "eMoneyType");
                        if (!Pay(rAccount, eMoneyType, m_rTables.Price(idxNext, eMoneyType), ref eReply, ref rReply)) { return true; }
                        rUnit.idxNext = idxNext;
                        rUnit.eStateType = (int)UNIT_STATE_TYPE.UST_UPGRADE;
                        rUnit.dtState = DateTime.Now.Add(m_rTables.InstallSpan(idxNext));
                        eReply = OPCODE_TYPE.DTOC_UNIT_REPAIR;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkUnit", rUnit.pkUnit);
                        rReply.AddField("idxItem", idxNext);
                        rReply.AddField("Money", CServerJson.Money(rAccount));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_UNIT_UPGRADE:
                    {
                        // The upgrade ends (Mgr_UnitPopupMenu.GaugeBarDel_UnitUpgrade, once it is finished):
                        // the unit becomes the next one, a level up, complete.
                        if (rUnit == null || rUnit.eStateType != (int)UNIT_STATE_TYPE.UST_UPGRADE) { return Message(SYSTEM_MESSAGE_TYPE.UNIT_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        if (DateTime.Now < rUnit.dtState) { return Message(SYSTEM_MESSAGE_TYPE.UNIT_RUN, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        rUnit.idxItem = rUnit.idxNext;
                        rUnit.nLevel++;
                        rUnit.eStateType = (int)UNIT_STATE_TYPE.UST_COMPLETE;
                        eReply = OPCODE_TYPE.DTOC_UNIT_UPGRADE;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkUnit", rUnit.pkUnit);
                        rReply.AddField("idxItem", rUnit.idxItem);
                        rReply.AddField("nLevel", rUnit.nLevel);
                        return true;
                    }

                case OPCODE_TYPE.CTOD_UNIT_RELOCATE:
                    {
                        if (rUnit == null) { return Message(SYSTEM_MESSAGE_TYPE.UNIT_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        rUnit.fX = CServerJson.F(rOperand, "fX");
                        rUnit.fY = CServerJson.F(rOperand, "fY");
                        rUnit.fZ = CServerJson.F(rOperand, "fZ");
                        rUnit.eRotateType = CServerJson.I(rOperand, "eRotateType");
                        eReply = OPCODE_TYPE.DTOC_UNIT_RELOCATE;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkUnit", rUnit.pkUnit);
                        rReply.AddField("fX", rUnit.fX);
                        rReply.AddField("fY", rUnit.fY);
                        rReply.AddField("fZ", rUnit.fZ);
                        rReply.AddField("eRotateType", rUnit.eRotateType);
                        return true;
                    }

                case OPCODE_TYPE.CTOD_UNIT_CHARGE:
                    {
                        if (rUnit == null) { return Message(SYSTEM_MESSAGE_TYPE.UNIT_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        // The charge price of the hall's mastery work (what its status bar shows).
                        CMasteryWorkTable rMasteryTable = m_rTables.Lookup<CMasteryWorkTable>(TABLE_TYPE.MASTERY_WORK);
                        CMasteryWork rMastery = null;
                        if (rMasteryTable != null && rMasteryTable.LookupData(rUnit.idxItem, ref rMastery) && rMastery.ChargePrice != null)
                        {
                            bool bGem = rMastery.ChargePrice.Gem != 0;
                            if (!Pay(rAccount, bGem ? CServerTables.MONEY_GEM : CServerTables.MONEY_GOLD, bGem ? rMastery.ChargePrice.Gem : rMastery.ChargePrice.Gold, ref eReply, ref rReply)) { return true; }
                        }
                        rUnit.eStateType = (int)UNIT_STATE_TYPE.UST_RUN;
                        rUnit.dtState = DateTime.Now.Add(m_rTables.PeriodSpan(rUnit.idxItem));
                        eReply = OPCODE_TYPE.DTOC_UNIT_CHARGE;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkUnit", rUnit.pkUnit);
                        rReply.AddField("eStateType", rUnit.eStateType);
                        rReply.AddField("nCountdown", CServerJson.Countdown(rUnit.dtState));
                        rReply.AddField("Money", CServerJson.Money(rAccount));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_UNIT_REWARD:
                    {
                        if (rUnit == null) { return Message(SYSTEM_MESSAGE_TYPE.UNIT_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        if (DateTime.Now < rUnit.dtState) { return Message(SYSTEM_MESSAGE_TYPE.UNIT_RUN, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }

                        CBuildReward rReward = m_rTables.BuildReward(rUnit.idxItem);
                        rAccount.nGold += rReward.Gold;
                        rAccount.nGem += rReward.Gem;
                        bool bGrow = GainLandXp(rAccount, rReward.Xp);
                        // A facility with a run period (a mastery hall) stands idle, waiting for its charge.
                        rUnit.eStateType = (int)(m_rTables.PeriodSpan(rUnit.idxItem) > TimeSpan.Zero ? UNIT_STATE_TYPE.UST_RUN : UNIT_STATE_TYPE.UST_COMPLETE);
                        rUnit.dtState = DateTime.Now;

                        eReply = OPCODE_TYPE.DTOC_UNIT_REWARD;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkUnit", rUnit.pkUnit);
                        rReply.AddField("eStateType", rUnit.eStateType);
                        rReply.AddField("nLevel", rAccount.nLevel);
                        rReply.AddField("Xp", CServerJson.Limit(rAccount.nXpMaximum, rAccount.nXp));
                        rReply.AddField("Ep", CServerJson.Limit(rAccount.nEpMaximum, rAccount.nEp));
                        rReply.AddField("Money", CServerJson.Money(rAccount));
                        rReply.AddField("aMission", CServerJson.Array());
                        rReply.AddField("nXp", rReward.Xp);
                        rReply.AddField("nCountdown", 0);
                        rReply.AddField("bResult", bGrow);
                        return true;
                    }

                case OPCODE_TYPE.CTOD_UNIT_ACCELERATE:
                    {
                        if (rUnit == null) { return Message(SYSTEM_MESSAGE_TYPE.UNIT_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        if (!Pay(rAccount, CServerTables.MONEY_GEM, CServerJson.I(rOperand, "nGem"), ref eReply, ref rReply)) { return true; }
                        // The client takes nCountdown off the unit's state time (CClientUnit.Accelerate):
                        // the seconds skipped, not the seconds left.
                        int nSkip = CServerJson.Countdown(rUnit.dtState);
                        rUnit.dtState = DateTime.Now;
                        eReply = OPCODE_TYPE.DTOC_UNIT_ACCELERATE;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkUnit", rUnit.pkUnit);
                        rReply.AddField("nCountdown", nSkip);
                        rReply.AddField("Money", CServerJson.Money(rAccount));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_UNIT_RECALL:
                    {
                        // The unit goes back to the storage as an item of the same index.
                        if (rUnit == null) { return Message(SYSTEM_MESSAGE_TYPE.UNIT_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        rAccount.mapUnit.Remove(rUnit.pkUnit);
                        CServerItem rItem = AddItem(rAccount, rUnit.idxItem, rUnit.nLevel, 1);
                        eReply = OPCODE_TYPE.DTOC_UNIT_RECALL;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkUnit", rUnit.pkUnit);
                        rReply.AddField("pkItem", rItem.pkItem);
                        rReply.AddField("idxItem", rItem.idxItem);
                        rReply.AddField("eCauseType", rItem.eCauseType);
                        rReply.AddField("nLevel", rItem.nLevel);
                        rReply.AddField("nNumber", rItem.nNumber);
                        return true;
                    }

                case OPCODE_TYPE.CTOD_UNIT_REBUILD:
                    {
                        CServerItem rItem = null;
                        uint pkItem = CServerJson.U(rOperand, "pkItem");
                        if (!rAccount.mapItem.TryGetValue(pkItem, out rItem)) { return Message(SYSTEM_MESSAGE_TYPE.LACK_ITEM, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        TakeItem(rAccount, rItem, 1);

                        rUnit = new CServerUnit();
                        rUnit.pkUnit = m_rWorld.NextKey();
                        rUnit.idxItem = rItem.idxItem;
                        rUnit.nLevel = rItem.nLevel;
                        rUnit.eStateType = (int)UNIT_STATE_TYPE.UST_COMPLETE;
                        rUnit.fX = CServerJson.F(rOperand, "fX");
                        rUnit.fY = CServerJson.F(rOperand, "fY");
                        rUnit.fZ = CServerJson.F(rOperand, "fZ");
                        rUnit.eRotateType = CServerJson.I(rOperand, "eRotateType");
                        rAccount.mapUnit[rUnit.pkUnit] = rUnit;

                        eReply = OPCODE_TYPE.DTOC_UNIT_REBUILD;
                        rReply = Unit(rUnit);
                        rReply.AddField("pkItem", pkItem);
                        rReply.AddField("nKey", CServerJson.I(rOperand, "nKey"));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_LAND_CHARGE:
                    {
                        // The client asks each time its change time passes: a point of energy, and the
                        // next in five minutes (the info bar's count).
                        rAccount.nEp = Math.Min(rAccount.nEpMaximum, rAccount.nEp + 1);
                        rAccount.dtChange = DateTime.Now.AddMinutes(5);
                        eReply = OPCODE_TYPE.DTOC_LAND_CHARGE;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkLand", rAccount.pkLand);
                        rReply.AddField("nEp", rAccount.nEp);
                        rReply.AddField("nCountdown", CServerJson.Countdown(rAccount.dtChange));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_LAND_EXTEND:
                    {
                        uint idxBlock = CServerJson.U(rOperand, "idxBlock");
                        int eMoneyType = CServerJson.I(rOperand, "eMoneyType");
                        if (!Pay(rAccount, eMoneyType, m_rTables.Price(CServerJson.U(rOperand, "idxItem"), eMoneyType), ref eReply, ref rReply)) { return true; }
                        if (!rAccount.ltBlock.Contains(idxBlock)) { rAccount.ltBlock.Add(idxBlock); }
                        eReply = OPCODE_TYPE.DTOC_LAND_EXTEND;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkLand", rAccount.pkLand);
                        rReply.AddField("idxBlock", idxBlock);
                        rReply.AddField("Money", CServerJson.Money(rAccount));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_LAND_REWARD:
                    {
                        // The day's bonus: its row of the daily reward table, once; the next day's comes
                        // with the next day's first login.
                        CDailyRewardTable rDailyTable = m_rTables.Lookup<CDailyRewardTable>(TABLE_TYPE.DAILY_REWARD);
                        CDailyReward rDaily = null;
                        if (rAccount.idxDaily == 0 || rDailyTable == null || !rDailyTable.LookupData(rAccount.idxDaily, ref rDaily)) { return Message(SYSTEM_MESSAGE_TYPE.AUTHORITY_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        rAccount.idxDaily = 0;
                        rAccount.nDaily++;
                        rAccount.nGold += rDaily.Gold;
                        rAccount.nGem += rDaily.Gem;
                        JsonDocument rItems = CServerJson.Array();
                        if (rDaily.ItemBundle != null && rDaily.ItemBundle.ItemIndex != 0)
                        {
                            rItems.AddField(CServerJson.Item(GainItem(rAccount, rDaily.ItemBundle.ItemIndex, rDaily.ItemBundle.Level, rDaily.ItemBundle.Number)));
                        }
                        eReply = OPCODE_TYPE.DTOC_LAND_REWARD;
                        rReply = CServerJson.Object();
                        rReply.AddField("idxDaily", rAccount.idxDaily);
                        rReply.AddField("Money", CServerJson.Money(rAccount));
                        rReply.AddField("aItem", rItems);
                        return true;
                    }

                case OPCODE_TYPE.CTOD_LAND_GROW:
                    {
                        rAccount.nLevel = System.Math.Max(rAccount.nLevel, CServerJson.I(rOperand, "nLevel"));
                        eReply = OPCODE_TYPE.DTOC_LAND_GROW;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkLand", rAccount.pkLand);
                        rReply.AddField("aMission", CServerJson.Array());
                        return true;
                    }
            }

            return ExecuteWork(rAccount, eOpcode, rOperand, ref eReply, ref rReply);
        }

        /// <summary>
        /// Adds land experience; a full bar raises the level (true) and starts the next bar.
        /// </summary>
        public static bool GainLandXp(CServerAccount rAccount, int nXp)
        {
            return GainXp(ref rAccount.nLevel, ref rAccount.nXp, ref rAccount.nXpMaximum, nXp);
        }

        /// <summary>
        /// Adds a hero's experience by the same rule (its training's); a hero that grows has full points again.
        /// </summary>
        public static bool GainAvatarXp(CServerAvatar rAvatar, int nXp)
        {
            if (!GainXp(ref rAvatar.nLevel, ref rAvatar.nXp, ref rAvatar.nXpMaximum, nXp)) { return false; }
            rAvatar.nHp = rAvatar.nHpMaximum;
            rAvatar.nMp = rAvatar.nMpMaximum;
            return true;
        }

        /// <summary>
        /// The land's rule for any bar: a full bar raises the level (true) and the next bar is 100 longer.
        /// </summary>
        protected static bool GainXp(ref int nLevel, ref int nXp, ref int nXpMaximum, int nGain)
        {
            nXp += nGain;
            if (nXp < nXpMaximum) { return false; }
            nXp -= nXpMaximum;
            nLevel++;
            nXpMaximum += 100;
            return true;
        }

        /// <summary>
        /// Puts items in the land's storage: a stack of the same index and level grows, else a new
        /// item is made.
        /// </summary>
        protected CServerItem AddItem(CServerAccount rAccount, uint idxItem, int nLevel, int nNumber)
        {
            foreach (CServerItem rStack in rAccount.mapItem.Values)
            {
                if (rStack.pkAvatar == 0 && rStack.idxItem == idxItem && rStack.nLevel == nLevel && !IsEquipment(idxItem))
                {
                    rStack.nNumber += nNumber;
                    return rStack;
                }
            }

            CServerItem rItem = new CServerItem();
            rItem.pkItem = m_rWorld.NextKey();
            rItem.idxItem = idxItem;
            rItem.nLevel = System.Math.Max(1, nLevel);
            rItem.nNumber = nNumber;
            rAccount.mapItem[rItem.pkItem] = rItem;
            return rItem;
        }

        protected void TakeItem(CServerAccount rAccount, CServerItem rItem, int nNumber)
        {
            rItem.nNumber -= nNumber;
            if (rItem.nNumber <= 0) { rAccount.mapItem.Remove(rItem.pkItem); }
        }

        protected bool ExecuteWork(CServerAccount rAccount, OPCODE_TYPE eOpcode, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            CServerWork rWork = null;
            rAccount.mapWork.TryGetValue(CServerJson.U(rOperand, "pkWork"), out rWork);

            switch (eOpcode)
            {
                case OPCODE_TYPE.CTOD_WORK_TRAIN:
                case OPCODE_TYPE.CTOD_WORK_JOIN:
                    {
                        if (eOpcode == OPCODE_TYPE.CTOD_WORK_JOIN) { return OnWorkJoin(rAccount, rOperand, ref eReply, ref rReply); }
                        // A hero's training was paid by the join before it.
                        if (eOpcode == OPCODE_TYPE.CTOD_WORK_PRODUCE)
                        {
                            if (rAccount.nEp < 1) { return Message(SYSTEM_MESSAGE_TYPE.LACK_EP, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                            rAccount.nEp -= 1;
                        }

                        rWork = new CServerWork();
                        rWork.pkWork = m_rWorld.NextKey();
                        rWork.pkUnit = CServerJson.U(rOperand, "pkUnit");
                        rWork.pkAvatar = CServerJson.U(rOperand, "pkAvatar");
                        rWork.idxWork = CServerJson.U(rOperand, "idxWork");
                        rWork.dtTarget = DateTime.Now.Add(WorkSpan(rWork.idxWork));
                        rAccount.mapWork[rWork.pkWork] = rWork;

                        rReply = CServerJson.Object();
                        eReply = eOpcode == OPCODE_TYPE.CTOD_WORK_TRAIN ? OPCODE_TYPE.DTOC_WORK_TRAIN : OPCODE_TYPE.DTOC_WORK_PRODUCE;
                        rReply.AddField("pkWork", rWork.pkWork);
                        rReply.AddField("pkUnit", rWork.pkUnit);
                        if (eOpcode == OPCODE_TYPE.CTOD_WORK_TRAIN) { rReply.AddField("pkAvatar", rWork.pkAvatar); }
                        rReply.AddField("idxWork", rWork.idxWork);
                        return true;
                    }

                case OPCODE_TYPE.CTOD_WORK_LINK:
                    {
                        // A profits unit, once built, runs its work by itself; each harvest's recycle starts it again.
                        CServerUnit rUnit = null;
                        uint idxWork = rAccount.mapUnit.TryGetValue(CServerJson.U(rOperand, "pkUnit"), out rUnit) ? m_rTables.ProfitsWork(rUnit.idxItem) : 0;
                        if (idxWork == 0) { return Message(SYSTEM_MESSAGE_TYPE.WORK_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        return OnWorkProduce(rAccount, rUnit.pkUnit, idxWork, ref eReply, ref rReply);
                    }

                case OPCODE_TYPE.CTOD_WORK_RESULT:
                    {
                        if (rWork == null) { return Message(SYSTEM_MESSAGE_TYPE.WORK_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        if (DateTime.Now < rWork.dtTarget) { return Message(SYSTEM_MESSAGE_TYPE.WORK_BLOOIE, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        rAccount.mapWork.Remove(rWork.pkWork);
                        // The land's experience is the work reward table's (what the crop list tells).
                        CWorkReward rWorkReward = new CWorkReward();
                        CWorkRewardTable rWorkRewardTable = m_rTables.Lookup<CWorkRewardTable>(TABLE_TYPE.WORK_REWARD);
                        if (rWorkRewardTable != null) { rWorkRewardTable.LookupData(rWork.idxWork, ref rWorkReward); }
                        bool bGrow = GainLandXp(rAccount, rWorkReward.Xp);

                        CServerAvatar rAvatar = null;
                        bool bAvatar = rWork.pkAvatar != 0 && rAccount.mapAvatar.TryGetValue(rWork.pkAvatar, out rAvatar);
                        rReply = CServerJson.Object();
                        rReply.AddField("pkWork", rWork.pkWork);
                        // A hero's training reply carries the hero's level and experience (DTOC_WORK_WITHDRAW): the grow
                        // reward table's experience for the work; bResult then says whether the hero grew, and a hero that grows
                        // comes back with full points (the client fills them).
                        CGrowReward rGrowReward = new CGrowReward();
                        CGrowRewardTable rGrowTable = m_rTables.Lookup<CGrowRewardTable>(TABLE_TYPE.GROW_REWARD);
                        if (rGrowTable != null) { rGrowTable.LookupData(rWork.idxWork, ref rGrowReward); }
                        if (bAvatar) { bGrow = GainAvatarXp(rAvatar, rGrowReward.Xp); }
                        // A recovery work (the recovery building's) gives the hero back its full health.
                        CRecoveryWork rRecovery = null;
                        if (bAvatar && IsRecovery(rWork.idxWork, ref rRecovery)) { rAvatar.nHp = rAvatar.nHpMaximum; }
                        rReply.AddField("nLevel", bAvatar ? rAvatar.nLevel : rAccount.nLevel);
                        rReply.AddField("Xp", bAvatar ? CServerJson.Limit(rAvatar.nXpMaximum, rAvatar.nXp) : CServerJson.Limit(rAccount.nXpMaximum, rAccount.nXp));
                        rReply.AddField("Ep", CServerJson.Limit(rAccount.nEpMaximum, rAccount.nEp));
                        rReply.AddField("aMission", CServerJson.Array());
                        rReply.AddField("nXp", rWorkReward.Xp);
                        rReply.AddField("bResult", bGrow);

                        if (bAvatar)
                        {
                            // A hero's training ends: it comes back with the experience.
                            eReply = OPCODE_TYPE.DTOC_WORK_WITHDRAW;
                            RaiseSkill(rAvatar, rWork.idxWork);
                            rReply.AddField("pkAvatar", rAvatar.pkAvatar);
                            rReply.AddField("Hp", CServerJson.Limit(rAvatar.nHpMaximum, rAvatar.nHp));
                            rReply.AddField("Mp", CServerJson.Limit(rAvatar.nMpMaximum, rAvatar.nMp));
                            rReply.AddField("aSkill", CServerJson.Skills(rAvatar.ltSkill));
                            return true;
                        }

                        eReply = OPCODE_TYPE.DTOC_WORK_HARVEST;
                        Harvested(rWork);
                        rReply.AddField("aItem", CServerJson.Items(WorkReward(rAccount, rWork.idxWork)));
                        rReply.AddField("Money", CServerJson.Money(rAccount));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_WORK_ACCELERATE:
                    {
                        if (rWork == null) { return Message(SYSTEM_MESSAGE_TYPE.WORK_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        if (!Pay(rAccount, CServerTables.MONEY_GEM, CServerJson.I(rOperand, "nGem"), ref eReply, ref rReply)) { return true; }
                        // As for units, the client takes nCountdown off the target time (CClientWork.Accelerate).
                        int nSkip = CServerJson.Countdown(rWork.dtTarget);
                        rWork.dtTarget = DateTime.Now;
                        eReply = OPCODE_TYPE.DTOC_WORK_ACCELERATE;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkWork", rWork.pkWork);
                        rReply.AddField("nCountdown", nSkip);
                        rReply.AddField("Money", CServerJson.Money(rAccount));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_WORK_ERASE:
                    {
                        uint pkWork = CServerJson.U(rOperand, "pkWork");
                        rAccount.mapWork.Remove(pkWork);
                        eReply = OPCODE_TYPE.DTOC_WORK_ERASE;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkWork", pkWork);
                        return true;
                    }

                case OPCODE_TYPE.CTOD_WORK_NAVIGATE:
                    {
                        // Sending a hero out to an area: the client goes on through the lobby.
                        eReply = OPCODE_TYPE.DTOC_WORK_NAVIGATE;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkAvatar", CServerJson.U(rOperand, "pkAvatar"));
                        rReply.AddField("idxArea", CServerJson.U(rOperand, "idxArea"));
                        rReply.AddField("bSecret", CServerJson.B(rOperand, "bSecret"));
                        rReply.AddField("Address", CServerJson.Address(m_rOption.Host, m_rOption.LobbyPort));
                        return true;
                    }
            }

            return false;
        }
    }
}
