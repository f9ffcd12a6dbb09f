// Stand-in for the game's servers: the web daemon's answers for heroes and their items.
using System;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;
using ION.Share;

namespace Server
{
    public partial class CServerDomain
    {
        protected bool ExecuteHero(CServerAccount rAccount, OPCODE_TYPE eOpcode, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            CServerAvatar rAvatar = null;
            rAccount.mapAvatar.TryGetValue(CServerJson.U(rOperand, "pkAvatar"), out rAvatar);
            CServerItem rItem = null;
            rAccount.mapItem.TryGetValue(CServerJson.U(rOperand, "pkItem"), out rItem);

            switch (eOpcode)
            {
                case OPCODE_TYPE.CTOD_AVATAR_SELECT:
                    {
                        // The recruit price of the kind (recruit unit table) is taken here; the recruit that follows is free.
                        CRecruitUnitTable rRecruitTable = m_rTables.Lookup<CRecruitUnitTable>(TABLE_TYPE.RECRUIT_UNIT);
                        CRecruitUnit rRecruit = null;
                        if (rRecruitTable == null || !rRecruitTable.LookupData(CServerJson.U(rOperand, "idxKind"), ref rRecruit)) { return Message(SYSTEM_MESSAGE_TYPE.AVATAR_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        bool bGem = rRecruit.MoneyType == MONEY_TYPE.MONEY_GEM;
                        if (!Pay(rAccount, bGem ? CServerTables.MONEY_GEM : CServerTables.MONEY_GOLD, bGem ? rRecruit.Gem : rRecruit.Gold, ref eReply, ref rReply)) { return true; }
                        if (CServerJson.U(rOperand, "idxKind") == 0)
                        {
                            // Kind 0 is the random recruit: a kind drawn from the recruit table, and an equipment
                            // drawn from the random-item table among those its series lets the kind wear; the
                            // draw goes to the client's confirm, which sends the recruit.
                            List<uint> ltKind = m_rTables.Keys(TABLE_TYPE.RECRUIT_UNIT);
                            ltKind.Remove(0);
                            uint idxKind = ltKind[m_rRandom.Next(ltKind.Count)];
                            List<uint> ltWearable = new List<uint>();
                            CItemRandomTable rRandomTable = m_rTables.Lookup<CItemRandomTable>(TABLE_TYPE.ITEM_RANDOM);
                            CSeriesDataTable rSeriesTable = m_rTables.Lookup<CSeriesDataTable>(TABLE_TYPE.SERIES_DATA);
                            foreach (uint idxGroup in m_rTables.Keys(TABLE_TYPE.ITEM_RANDOM))
                            {
                                CItemRandom rRandom = null;
                                if (rRandomTable == null || !rRandomTable.LookupData(idxGroup, ref rRandom)) { continue; }
                                foreach (uint idxItem in rRandom.ItemList)
                                {
                                    CEquipmentItem rEquipment = Equipment(idxItem);
                                    CSeriesData rSeries = null;
                                    if (rEquipment != null && rSeriesTable != null && rSeriesTable.LookupData(rEquipment.SeriesIndex, ref rSeries) && rSeries.KindList.Contains(idxKind)) { ltWearable.Add(idxItem); }
                                }
                            }
                            uint idxDrawn = ltWearable.Count > 0 ? ltWearable[m_rRandom.Next(ltWearable.Count)] : 0;
                            JsonDocument rDrawn = CServerJson.Object();
                            rDrawn.AddField("idxItem", idxDrawn);
                            rDrawn.AddField("eCauseType", (int)CAUSE_TYPE.CAUSE_GACHA);
                            rDrawn.AddField("nLevel", 1);
                            rDrawn.AddField("nNumber", 1);
                            rDrawn.AddField("aSocket", CServerJson.Sockets(null));
                            eReply = OPCODE_TYPE.DTOC_AVATAR_RANDOM;
                            rReply = CServerJson.Object();
                            rReply.AddField("idxKind", idxKind);
                            rReply.AddField("nLevel", 1);
                            rReply.AddField("Money", CServerJson.Money(rAccount));
                            JsonDocument rItems = CServerJson.Array();
                            rItems.AddField(rDrawn);
                            rReply.AddField("aItem", rItems);
                            rReply.AddField("aSkill", CServerJson.Array());
                            return true;
                        }
                        eReply = OPCODE_TYPE.DTOC_AVATAR_SELECT;
                        rReply = CServerJson.Object();
                        rReply.AddField("idxKind", CServerJson.U(rOperand, "idxKind"));
                        rReply.AddField("Money", CServerJson.Money(rAccount));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_AVATAR_RECRUIT:
                    {
                        // nLevel is the drawn item's level; the hero starts at its kind's recruit level.
                        CRecruitUnitTable rRecruitTable = m_rTables.Lookup<CRecruitUnitTable>(TABLE_TYPE.RECRUIT_UNIT);
                        CRecruitUnit rRecruit = null;
                        bool bListed = rRecruitTable != null && rRecruitTable.LookupData(CServerJson.U(rOperand, "idxKind"), ref rRecruit);
                        rAvatar = CreateAvatar(rAccount, CServerJson.U(rOperand, "idxKind"), bListed ? rRecruit.Level : 1);
                        uint idxItem = CServerJson.U(rOperand, "idxItem");
                        if (idxItem != 0)
                        {
                            // A hero drawn with an item comes wearing it.
                            CServerItem rWing = new CServerItem();
                            rWing.pkItem = m_rWorld.NextKey();
                            rWing.idxItem = idxItem;
                            rWing.nLevel = System.Math.Max(1, CServerJson.I(rOperand, "nLevel"));
                            rWing.pkAvatar = rAvatar.pkAvatar;
                            rAccount.mapItem[rWing.pkItem] = rWing;
                        }
                        eReply = OPCODE_TYPE.DTOC_AVATAR_RECRUIT;
                        rReply = Avatar(rAccount, rAvatar);
                        rReply.AddField("aMission", CServerJson.Missions(AvatarMissions(rAccount, rAvatar)));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_AVATAR_DISMISS:
                    {
                        if (rAvatar == null) { return Message(SYSTEM_MESSAGE_TYPE.AUTHORITY_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        foreach (CServerItem rWorn in WornItems(rAccount, rAvatar.pkAvatar)) { rWorn.pkAvatar = 0; }
                        rAccount.mapAvatar.Remove(rAvatar.pkAvatar);
                        foreach (CServerMission rMission in new List<CServerMission>(rAccount.mapMission.Values)) { if (rMission.pkAvatar == rAvatar.pkAvatar) { rAccount.mapMission.Remove(rMission.pkMission); } }
                        eReply = OPCODE_TYPE.DTOC_AVATAR_DISMISS;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkAvatar", rAvatar.pkAvatar);
                        rReply.AddField("Money", CServerJson.Money(rAccount));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_AVATAR_UPDATE:
                case OPCODE_TYPE.CTOD_AVATAR_REVIVAL:
                    {
                        if (rAvatar == null) { return Message(SYSTEM_MESSAGE_TYPE.AUTHORITY_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        if (eOpcode == OPCODE_TYPE.CTOD_AVATAR_UPDATE && rOperand.HasField("nHp")) { rAvatar.nHp = System.Math.Min(rAvatar.nHpMaximum, CServerJson.I(rOperand, "nHp")); }
                        else { rAvatar.nHp = rAvatar.nHpMaximum; rAvatar.nMp = rAvatar.nMpMaximum; }
                        // A fallen hero's wait is over (the client asks when its condition time runs out): it is alive again.
                        if (eOpcode == OPCODE_TYPE.CTOD_AVATAR_REVIVAL) { rAvatar.eConditionType = (int)CONDITION_TYPE.CONDITION_HEALTH; }
                        eReply = eOpcode == OPCODE_TYPE.CTOD_AVATAR_UPDATE ? OPCODE_TYPE.DTOC_AVATAR_UPDATE : OPCODE_TYPE.DTOC_AVATAR_REVIVAL;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkAvatar", rAvatar.pkAvatar);
                        rReply.AddField("Hp", CServerJson.Limit(rAvatar.nHpMaximum, rAvatar.nHp));
                        rReply.AddField("Mp", CServerJson.Limit(rAvatar.nMpMaximum, rAvatar.nMp));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_AVATAR_RETURN:
                    {
                        if (rAvatar == null) { return Message(SYSTEM_MESSAGE_TYPE.AUTHORITY_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        eReply = OPCODE_TYPE.DTOC_AVATAR_RETURN;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkAvatar", rAvatar.pkAvatar);
                        rReply.AddField("eConditionType", rAvatar.eConditionType);
                        rReply.AddField("nLevel", rAvatar.nLevel);
                        rReply.AddField("Xp", CServerJson.Limit(rAvatar.nXpMaximum, rAvatar.nXp));
                        rReply.AddField("Hp", CServerJson.Limit(rAvatar.nHpMaximum, rAvatar.nHp));
                        rReply.AddField("Mp", CServerJson.Limit(rAvatar.nMpMaximum, rAvatar.nMp));
                        rReply.AddField("Lp", CServerJson.Limit(rAvatar.nLpMaximum, rAvatar.nLp));
                        rReply.AddField("nCountdown", CServerJson.Countdown(rAvatar.dtCondition));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_AVATAR_ACCELERATE:
                    {
                        if (rAvatar == null) { return Message(SYSTEM_MESSAGE_TYPE.AUTHORITY_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        if (!Pay(rAccount, CServerTables.MONEY_GEM, CServerJson.I(rOperand, "nGem"), ref eReply, ref rReply)) { return true; }
                        // As for works, the client takes nCountdown off the hero's condition time (AccelerateAvatar).
                        int nSkip = CServerJson.Countdown(rAvatar.dtCondition);
                        rAvatar.dtCondition = DateTime.Now;
                        eReply = OPCODE_TYPE.DTOC_AVATAR_ACCELERATE;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkAvatar", rAvatar.pkAvatar);
                        rReply.AddField("nCountdown", nSkip);
                        rReply.AddField("Money", CServerJson.Money(rAccount));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_WORK_REVIVAL:
                    {
                        // The prayer (the revival building): the revival work's energy is taken and the fallen hero's wait
                        // ends; the client takes nCountdown off its condition time, whose end asks for the revival
                        // (CTOD_AVATAR_REVIVAL: alive, with full health).
                        CRevivalWorkTable rRevivalTable = m_rTables.Lookup<CRevivalWorkTable>(TABLE_TYPE.REVIVAL_WORK);
                        CRevivalWork rRevival = null;
                        if (rAvatar == null || rAvatar.eConditionType != (int)CONDITION_TYPE.CONDITION_SUSPENSION) { return Message(SYSTEM_MESSAGE_TYPE.AVATAR_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        if (rRevivalTable == null || !rRevivalTable.LookupData(CServerJson.U(rOperand, "idxWork"), ref rRevival)) { return Message(SYSTEM_MESSAGE_TYPE.WORK_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        if (rAccount.nEp < rRevival.Ep) { return Message(SYSTEM_MESSAGE_TYPE.LACK_EP, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        rAccount.nEp -= rRevival.Ep;
                        int nSkip = CServerJson.Countdown(rAvatar.dtCondition);
                        rAvatar.dtCondition = DateTime.Now;
                        eReply = OPCODE_TYPE.DTOC_WORK_REVIVAL;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkAvatar", rAvatar.pkAvatar);
                        rReply.AddField("nCountdown", nSkip);
                        rReply.AddField("nEp", rAccount.nEp);
                        rReply.AddField("Money", CServerJson.Money(rAccount));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_ITEM_EQUIP:
                case OPCODE_TYPE.CTOD_ITEM_STRIP:
                case OPCODE_TYPE.CTOD_ITEM_ATTACH:
                    {
                        if (rAvatar == null || rItem == null) { return Message(SYSTEM_MESSAGE_TYPE.LACK_ITEM, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        if (eOpcode == OPCODE_TYPE.CTOD_ITEM_STRIP && rItem.pkAvatar != rAvatar.pkAvatar) { return Message(SYSTEM_MESSAGE_TYPE.LACK_ITEM, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        if (eOpcode == OPCODE_TYPE.CTOD_ITEM_EQUIP)
                        {
                            // A plain equip goes to an empty slot; a taken slot is the client's re-equip.
                            if (rItem.pkAvatar != 0) { return Message(SYSTEM_MESSAGE_TYPE.DONT_WEAR, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                            if (WornInSlot(rAccount, rAvatar, rItem) != null) { return Message(SYSTEM_MESSAGE_TYPE.SLOT_EXCEED, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        }
                        rItem.pkAvatar = eOpcode == OPCODE_TYPE.CTOD_ITEM_STRIP ? 0u : rAvatar.pkAvatar;
                        eReply = eOpcode == OPCODE_TYPE.CTOD_ITEM_EQUIP ? OPCODE_TYPE.DTOC_ITEM_EQUIP
                               : eOpcode == OPCODE_TYPE.CTOD_ITEM_STRIP ? OPCODE_TYPE.DTOC_ITEM_STRIP : OPCODE_TYPE.DTOC_ITEM_ATTACH;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkItem", rItem.pkItem);
                        rReply.AddField("pkAvatar", rAvatar.pkAvatar);
                        return true;
                    }

                case OPCODE_TYPE.CTOD_ITEM_REEQUIP:
                    {
                        // The item put on takes the slot of the one the hero wears there, which goes back to storage.
                        if (rAvatar == null || rItem == null || rItem.pkAvatar != 0) { return Message(SYSTEM_MESSAGE_TYPE.LACK_ITEM, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        CServerItem rWorn = WornInSlot(rAccount, rAvatar, rItem);
                        if (rWorn == null) { return Message(SYSTEM_MESSAGE_TYPE.SLOT_MISMATCH, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        rWorn.pkAvatar = 0;
                        rItem.pkAvatar = rAvatar.pkAvatar;
                        eReply = OPCODE_TYPE.DTOC_ITEM_REEQUIP;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkEquipItem", rItem.pkItem);
                        rReply.AddField("pkStripItem", rWorn.pkItem);
                        rReply.AddField("pkAvatar", rAvatar.pkAvatar);
                        return true;
                    }

                case OPCODE_TYPE.CTOD_AVATAR_CHANGE:
                    {
                        // Class up starts: the hero changes into the chosen kind over the time its upgrade row gives.
                        if (rAvatar == null) { return Message(SYSTEM_MESSAGE_TYPE.AUTHORITY_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        CAvatarUpgradeTable rUpgradeTable = m_rTables.Lookup<CAvatarUpgradeTable>(TABLE_TYPE.AVATAR_UPGRADE);
                        CAvatarUpgrade rUpgrade = null;
                        if (rUpgradeTable == null || !rUpgradeTable.LookupData(rAvatar.idxKind, ref rUpgrade)) { return Message(SYSTEM_MESSAGE_TYPE.CLASS_MISMATCH, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        if (rAvatar.nLevel < rUpgrade.Level) { return Message(SYSTEM_MESSAGE_TYPE.LACK_LEVEL, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        if (rAccount.nEp < rUpgrade.Ep) { return Message(SYSTEM_MESSAGE_TYPE.LACK_EP, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        rAccount.nEp -= rUpgrade.Ep;
                        rAvatar.idxNext = CServerJson.U(rOperand, "idxKind");
                        rAvatar.nSeat = CServerJson.I(rOperand, "nSeat");
                        rAvatar.eConditionType = (int)CONDITION_TYPE.CONDITION_METAMORPHOSIS;
                        rAvatar.dtCondition = DateTime.Now.Add(rUpgrade.InvestmentSpan);
                        eReply = OPCODE_TYPE.DTOC_AVATAR_CHANGE;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkAvatar", rAvatar.pkAvatar);
                        rReply.AddField("nEp", rAccount.nEp);
                        rReply.AddField("nCountdown", CServerJson.Countdown(rAvatar.dtCondition));
                        rReply.AddField("Upgrade", UpgradeState(rAvatar));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_AVATAR_UPGRADE:
                    {
                        // The change is over: the hero takes its new kind and that kind's first skill.
                        if (rAvatar == null || rAvatar.idxNext == 0) { return Message(SYSTEM_MESSAGE_TYPE.AUTHORITY_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        if (DateTime.Now < rAvatar.dtCondition) { return Message(SYSTEM_MESSAGE_TYPE.AVATAR_BLOOIE, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        rAvatar.idxKind = rAvatar.idxNext;
                        rAvatar.idxNext = 0;
                        rAvatar.eConditionType = (int)CONDITION_TYPE.CONDITION_HEALTH;
                        // The reply lists only the skills the upgrade gives or raises (the handler takes a held one as raised).
                        List<CServerSkill> ltNew = new List<CServerSkill>();
                        CServerSkill rNew = AddDefaultSkill(rAvatar);
                        if (rNew != null) { ltNew.Add(rNew); }
                        eReply = OPCODE_TYPE.DTOC_AVATAR_UPGRADE;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkAvatar", rAvatar.pkAvatar);
                        rReply.AddField("idxKind", rAvatar.idxKind);
                        rReply.AddField("aSkill", CServerJson.Skills(ltNew));
                        rReply.AddField("aMission", CServerJson.Array());
                        return true;
                    }

                case OPCODE_TYPE.CTOD_AVATAR_REWARD:
                    {
                        // The reward of the kind the hero has become (upgrade reward table).
                        if (rAvatar == null) { return Message(SYSTEM_MESSAGE_TYPE.AUTHORITY_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        List<CServerItem> ltGot = new List<CServerItem>();
                        CUpgradeRewardTable rRewardTable = m_rTables.Lookup<CUpgradeRewardTable>(TABLE_TYPE.UPGRADE_REWARD);
                        CUpgradeReward rReward = null;
                        if (rRewardTable != null && rRewardTable.LookupData(rAvatar.idxKind, ref rReward) && rReward.ItemList != null)
                        {
                            foreach (CItemBundle rBundle in rReward.ItemList) { ltGot.Add(AddItem(rAccount, rBundle.ItemIndex, rBundle.Level, System.Math.Max(1, rBundle.Number))); }
                        }
                        eReply = OPCODE_TYPE.DTOC_AVATAR_REWARD;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkAvatar", rAvatar.pkAvatar);
                        rReply.AddField("aItem", CServerJson.Items(ltGot));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_AVATAR_MISSION:
                    {
                        // A hero grown in an area asks for its new level's missions (CCombatHandler.OnAvatarGrow); the
                        // mission table gives none by level, so the list is empty, as a grown hero's training reply's is.
                        if (rAvatar == null) { return Message(SYSTEM_MESSAGE_TYPE.AUTHORITY_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        eReply = OPCODE_TYPE.DTOC_AVATAR_MISSION;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkAvatar", rAvatar.pkAvatar);
                        rReply.AddField("aMission", CServerJson.Array());
                        return true;
                    }

                case OPCODE_TYPE.CTOD_WORK_UPGRADE:
                    {
                        // The equipment becomes the item its upgrade row names, at that item's gold price (as the
                        // upgrade view shows it); the accessories are spent.
                        CServerItem rTarget = null;
                        rAccount.mapItem.TryGetValue(CServerJson.U(rOperand, "pkEquipmentItem"), out rTarget);
                        CUpgradeWorkTable rWorkTable = m_rTables.Lookup<CUpgradeWorkTable>(TABLE_TYPE.UPGRADE_WORK);
                        CUpgradeWork rWork = null;
                        if (rTarget == null || rWorkTable == null || !rWorkTable.LookupData(rTarget.idxItem, ref rWork)) { return Message(SYSTEM_MESSAGE_TYPE.ITEM_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        List<CServerItem> ltSpent = null;
                        if (!Materials(rAccount, CServerJson.UList(rOperand, "aAccessaryItem"), ref ltSpent)) { return Message(SYSTEM_MESSAGE_TYPE.LACK_ITEM, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        if (!Pay(rAccount, CServerTables.MONEY_GOLD, m_rTables.Price(rWork.ItemIndex, CServerTables.MONEY_GOLD), ref eReply, ref rReply)) { return true; }
                        rTarget.idxItem = rWork.ItemIndex;
                        eReply = OPCODE_TYPE.DTOC_WORK_UPGRADE;
                        rReply = CServerJson.Object();
                        rReply.AddField("Upgrade", CServerJson.Item(rTarget));
                        rReply.AddField("Money", CServerJson.Money(rAccount));
                        rReply.AddField("aItem", Spend(rAccount, ltSpent));
                        return true;
                    }
            }

            return false;
        }

        /// <summary>
        /// The item the hero wears in the slot the given item would take (equipment table), or null.
        /// </summary>
        protected CServerItem WornInSlot(CServerAccount rAccount, CServerAvatar rAvatar, CServerItem rItem)
        {
            CEquipmentItemTable rTable = m_rTables.Lookup<CEquipmentItemTable>(TABLE_TYPE.EQUIPMENT_ITEM);
            CEquipmentItem rEquipment = null;
            if (rTable == null || !rTable.LookupData(rItem.idxItem, ref rEquipment)) { return null; }
            foreach (CServerItem rWorn in WornItems(rAccount, rAvatar.pkAvatar))
            {
                CEquipmentItem rWornEquipment = null;
                if (rWorn != rItem && rTable.LookupData(rWorn.idxItem, ref rWornEquipment) && rWornEquipment.SlotType == rEquipment.SlotType) { return rWorn; }
            }
            return null;
        }

        protected JsonDocument UpgradeState(CServerAvatar rAvatar)
        {
            JsonDocument rUpgrade = CServerJson.Object();
            rUpgrade.AddField("idxNext", rAvatar.idxNext);
            rUpgrade.AddField("nSeat", rAvatar.nSeat);
            return rUpgrade;
        }

        /// <summary>
        /// Gives the hero its kind's first skill when it has none of that index yet; returns it (else null).
        /// </summary>
        protected CServerSkill AddDefaultSkill(CServerAvatar rAvatar)
        {
            CAvatarDataTable rTable = m_rTables.Lookup<CAvatarDataTable>(TABLE_TYPE.AVATAR_DATA);
            CAvatarData rData = null;
            if (rTable == null || !rTable.LookupData(rAvatar.idxKind, ref rData) || rData.DefaultSkill == 0) { return null; }
            foreach (CServerSkill rHeld in rAvatar.ltSkill) { if (rHeld.idxSkill == rData.DefaultSkill) { return null; } }
            CServerSkill rSkill = new CServerSkill();
            rSkill.pkSkill = m_rWorld.NextKey();
            rSkill.idxSkill = rData.DefaultSkill;
            rSkill.nLevel = System.Math.Max(1, rData.DefaultSkillLevel);
            rAvatar.ltSkill.Add(rSkill);
            return rSkill;
        }

        /// <summary>
        /// The stored (not worn) items the keys name; false when one is not the account's.
        /// </summary>
        protected bool Materials(CServerAccount rAccount, List<uint> ltKey, ref List<CServerItem> ltItem)
        {
            ltItem = new List<CServerItem>();
            foreach (uint pkItem in ltKey)
            {
                CServerItem rItem = null;
                if (!rAccount.mapItem.TryGetValue(pkItem, out rItem) || rItem.pkAvatar != 0) { return false; }
                ltItem.Add(rItem);
            }
            return true;
        }

        /// <summary>
        /// Takes one of each spent item and lists them in the short form (one each) the work replies carry.
        /// </summary>
        protected JsonDocument Spend(CServerAccount rAccount, List<CServerItem> ltItem)
        {
            JsonDocument rArray = CServerJson.Array();
            foreach (CServerItem rItem in ltItem)
            {
                TakeItem(rAccount, rItem, 1);
                rArray.AddField(CServerJson.ItemForm(rItem.pkItem, 1));
            }
            return rArray;
        }

        /// <summary>
        /// A hero joins a training, skill or recovery work: its energy and price (training / skill /
        /// recovery work tables) are taken; the client then asks for the work itself (CTOD_WORK_TRAIN).
        /// </summary>
        protected bool OnWorkJoin(CServerAccount rAccount, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            CServerAvatar rAvatar = null;
            if (!rAccount.mapAvatar.TryGetValue(CServerJson.U(rOperand, "pkAvatar"), out rAvatar)) { return Message(SYSTEM_MESSAGE_TYPE.AVATAR_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
            uint idxWork = CServerJson.U(rOperand, "idxWork");
            int nLevel = 0, nEp = 1;
            CMoneyBundle rPrice = null;
            CTrainingWorkTable rTrainingTable = m_rTables.Lookup<CTrainingWorkTable>(TABLE_TYPE.TRAINING_WORK);
            CTrainingWork rTraining = null;
            CSkillWorkTable rSkillTable = m_rTables.Lookup<CSkillWorkTable>(TABLE_TYPE.SKILL_WORK);
            CSkillWork rSkillWork = null;
            CRecoveryWork rRecovery = null;
            if (rTrainingTable != null && rTrainingTable.LookupData(idxWork, ref rTraining)) { nLevel = rTraining.Level; nEp = rTraining.Ep; rPrice = rTraining.BuyPrice; }
            else if (rSkillTable != null && rSkillTable.LookupData(idxWork, ref rSkillWork)) { nLevel = rSkillWork.Level; nEp = rSkillWork.Ep; rPrice = rSkillWork.BuyPrice; }
            else if (IsRecovery(idxWork, ref rRecovery)) { nEp = rRecovery.Ep; rPrice = rRecovery.BuyPrice; }
            else { return Message(SYSTEM_MESSAGE_TYPE.WORK_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }

            if (rAvatar.nLevel < nLevel) { return Message(SYSTEM_MESSAGE_TYPE.LACK_LEVEL, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
            if (rAccount.nEp < nEp) { return Message(SYSTEM_MESSAGE_TYPE.LACK_EP, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
            if (rPrice != null && rPrice.Gold > rAccount.nGold) { return Message(SYSTEM_MESSAGE_TYPE.LACK_GOLD, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
            if (rPrice != null && rPrice.Gem > rAccount.nGem) { return Message(SYSTEM_MESSAGE_TYPE.LACK_GEM, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
            rAccount.nEp -= nEp;
            if (rPrice != null) { rAccount.nGold -= rPrice.Gold; rAccount.nGem -= rPrice.Gem; }

            eReply = OPCODE_TYPE.DTOC_WORK_JOIN;
            rReply = CServerJson.Object();
            rReply.AddField("pkUnit", CServerJson.U(rOperand, "pkUnit"));
            rReply.AddField("pkAvatar", rAvatar.pkAvatar);
            rReply.AddField("idxWork", idxWork);
            rReply.AddField("nEp", rAccount.nEp);
            rReply.AddField("Money", CServerJson.Money(rAccount));
            return true;
        }

        /// <summary>
        /// The recovery work of that index (recovery work table), if it is one.
        /// </summary>
        protected bool IsRecovery(uint idxWork, ref CRecoveryWork rRecovery)
        {
            CRecoveryWorkTable rTable = m_rTables.Lookup<CRecoveryWorkTable>(TABLE_TYPE.RECOVERY_WORK);
            return rTable != null && rTable.LookupData(idxWork, ref rRecovery);
        }

        /// <summary>
        /// A finished skill work raises the skill whose level names that work (skill unit table).
        /// </summary>
        protected void RaiseSkill(CServerAvatar rAvatar, uint idxWork)
        {
            CSkillUnitTable rTable = m_rTables.Lookup<CSkillUnitTable>(TABLE_TYPE.SKILL_UNIT);
            if (rTable == null) { return; }
            foreach (CServerSkill rSkill in rAvatar.ltSkill)
            {
                CSkillUnit rUnit = null;
                uint idxSkillWork = 0;
                if (rTable.LookupData(rSkill.idxSkill, ref rUnit) && rUnit.LookupData(rSkill.nLevel, ref idxSkillWork) && idxSkillWork == idxWork)
                {
                    rSkill.nLevel += 1;
                    return;
                }
            }
        }

        /// <summary>
        /// A new hero's own missions: the first mission the mission table aims at a hero, with its goals.
        /// </summary>
        protected List<CServerMission> AvatarMissions(CServerAccount rAccount, CServerAvatar rAvatar)
        {
            List<CServerMission> ltMission = new List<CServerMission>();
            CMissionDataTable rTable = m_rTables.Lookup<CMissionDataTable>(TABLE_TYPE.MISSION_DATA);
            if (rTable == null) { return ltMission; }
            List<uint> ltIndex = new List<uint>(rTable.Iterator().DataList);
            ltIndex.Sort();
            foreach (uint idxMission in ltIndex)
            {
                CMissionData rData = null;
                if (!rTable.LookupData(idxMission, ref rData) || rData.TargetType != TARGET_TYPE.TARGET_AVATAR) { continue; }
                CServerMission rMission = new CServerMission();
                rMission.pkMission = m_rWorld.NextKey();
                rMission.pkAvatar = rAvatar.pkAvatar;
                rMission.idxMission = idxMission;
                if (rData.GoalList != null)
                {
                    foreach (uint idxGoal in rData.GoalList) { CServerGoal rGoal = new CServerGoal(); rGoal.idxGoal = idxGoal; rMission.ltGoal.Add(rGoal); }
                }
                rAccount.mapMission[rMission.pkMission] = rMission;
                ltMission.Add(rMission);
                break;
            }
            return ltMission;
        }

        /// <summary>
        /// Equipment is kept one piece per item (the client wears and strips each); other sorts stack.
        /// </summary>
        protected bool IsEquipment(uint idxItem)
        {
            CItemDataTable rTable = m_rTables.Lookup<CItemDataTable>(TABLE_TYPE.ITEM_DATA);
            CItemData rData = null;
            return rTable != null && rTable.LookupData(idxItem, ref rData) && rData.SortType == ITEM_SORT_TYPE.IST_EQUIPMENT;
        }
    }
}
