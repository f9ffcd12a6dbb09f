// Stand-in for the game's servers: the web daemon's answers for friends, notes and the cheats (missions: CServerDomain.Mission.cs, the shop: CServerDomain.Shop.cs).
using System;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;
using ION.Share;

namespace Server
{
    public partial class CServerDomain
    {
        private const int FRIEND_REWARD_EP = 1;
        private const int FRIEND_REWARD_GOLD = 100;

        protected bool ExecuteSocial(CServerSession rSession, CServerAccount rAccount, OPCODE_TYPE eOpcode, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            CServerAccount rOther = null;
            switch (eOpcode)
            {
                case OPCODE_TYPE.CTOD_FRIEND_SEARCH:
                case OPCODE_TYPE.CTOD_FRIEND_RECOMMEND:
                    {
                        string strNickname = CServerJson.S(rOperand, "strNickname");
                        eReply = eOpcode == OPCODE_TYPE.CTOD_FRIEND_SEARCH ? OPCODE_TYPE.DTOC_FRIEND_SEARCH : OPCODE_TYPE.DTOC_FRIEND_RECOMMEND;
                        rReply = CServerJson.Array();
                        foreach (CServerAccount rEntry in m_rWorld.Accounts)
                        {
                            if (rEntry == rAccount || string.IsNullOrEmpty(rEntry.strNickname)) { continue; }
                            if (eOpcode == OPCODE_TYPE.CTOD_FRIEND_SEARCH && rEntry.strNickname != strNickname) { continue; }
                            JsonDocument rFriend = Friend(rEntry, rAccount.mapFriend.ContainsKey(rEntry.pkAccount) ? rAccount.mapFriend[rEntry.pkAccount].eStateType : 0);
                            rFriend.AddField("nCp", rEntry.nCp);
                            rReply.AddField(rFriend);
                        }
                        return true;
                    }

                case OPCODE_TYPE.CTOD_FRIEND_REQUEST:
                case OPCODE_TYPE.CTOD_FRIEND_PROFILE:
                    {
                        rOther = m_rWorld.LookupUser(CServerJson.S(rOperand, "strUser"));
                        if (rOther == null) { return Message(SYSTEM_MESSAGE_TYPE.USER_UNAVAILIABLE, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        if (eOpcode == OPCODE_TYPE.CTOD_FRIEND_REQUEST)
                        {
                            eReply = OPCODE_TYPE.DTOC_FRIEND_REQUEST;
                            rReply = Friend(rOther, m_rWorld.RequestFriend(rAccount, rOther));
                            return true;
                        }
                        eReply = OPCODE_TYPE.DTOC_FRIEND_PROFILE;
                        rReply = Friend(rOther, rAccount.mapFriend.ContainsKey(rOther.pkAccount) ? rAccount.mapFriend[rOther.pkAccount].eStateType : 0);
                        rReply.AddField("bInterest", rAccount.mapFriend.ContainsKey(rOther.pkAccount));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_FRIEND_DISOWN:
                    {
                        uint pkAccount = CServerJson.U(rOperand, "pkAccount");
                        rAccount.mapFriend.Remove(pkAccount);
                        rOther = m_rWorld.LookupAccount(pkAccount);
                        if (rOther != null) { rOther.mapFriend.Remove(rAccount.pkAccount); }
                        eReply = OPCODE_TYPE.DTOC_FRIEND_DISOWN;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkAccount", pkAccount);
                        return true;
                    }

                case OPCODE_TYPE.CTOD_FRIEND_VISIT:
                    {
                        // The neighbour (an NPC friend) has a town of the land-form table, the
                        // kind of the land it was made from.
                        uint pkAccount = CServerJson.U(rOperand, "pkAccount");
                        bool bNpc = CServerJson.I(rOperand, "eSortType") == (int)FRIEND_SORT_TYPE.FST_NPC;
                        eReply = bNpc ? OPCODE_TYPE.DTOC_NPC_VISIT : OPCODE_TYPE.DTOC_FRIEND_VISIT;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkAccount", pkAccount);
                        if (bNpc) { rReply.AddField("idxFriend", rAccount.idxKind); }
                        return true;
                    }

                case OPCODE_TYPE.CTOD_AVATAR_VISIT:
                    {
                        // A visit from the arena ranking: any account's town, which the client then
                        // enters as a friend's (CTOD_LAND_ENTER with its key).
                        rOther = m_rWorld.LookupAccount(CServerJson.U(rOperand, "pkAccount"));
                        if (rOther == null) { return Message(SYSTEM_MESSAGE_TYPE.USER_UNAVAILIABLE, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        eReply = OPCODE_TYPE.DTOC_AVATAR_VISIT;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkAccount", rOther.pkAccount);
                        rReply.AddField("szNickname", rOther.strNickname);
                        rReply.AddField("szImageLink", string.Empty);
                        return true;
                    }

                case OPCODE_TYPE.CTOD_FRIEND_REWARD:
                    {
                        // The reward for visiting a friend's town: the land shown is the friend's;
                        // the next visit reward waits a day.
                        rOther = m_rWorld.LookupLand(CServerJson.U(rOperand, "pkLand"));
                        CServerFriend rFriend = null;
                        if (rOther == null || !rAccount.mapFriend.TryGetValue(rOther.pkAccount, out rFriend)) { return Message(SYSTEM_MESSAGE_TYPE.USER_UNAVAILIABLE, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        if (CServerJson.Countdown(rFriend.dtVisit) <= 0)
                        {
                            rFriend.dtVisit = DateTime.Now.AddHours(24);
                            rAccount.nEp = System.Math.Min(rAccount.nEpMaximum, rAccount.nEp + FRIEND_REWARD_EP);
                            rAccount.nGold += FRIEND_REWARD_GOLD;
                        }
                        eReply = OPCODE_TYPE.DTOC_FRIEND_REWARD;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkLand", rAccount.pkLand);
                        rReply.AddField("pkAccount", rOther.pkAccount);
                        rReply.AddField("nCountdown", CServerJson.Countdown(rFriend.dtVisit));
                        rReply.AddField("Ep", CServerJson.Limit(rAccount.nEpMaximum, rAccount.nEp));
                        rReply.AddField("Money", CServerJson.Money(rAccount));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_FRIEND_IMAGE:
                    {
                        // No picture service stands behind the stand-in: the link is empty.
                        rOther = m_rWorld.LookupUser(CServerJson.S(rOperand, "strUser"));
                        if (rOther == null) { return Message(SYSTEM_MESSAGE_TYPE.USER_UNAVAILIABLE, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        eReply = OPCODE_TYPE.DTOC_FRIEND_IMAGE;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkAccount", rOther.pkAccount);
                        rReply.AddField("szUser", rOther.strUser);
                        rReply.AddField("szImageLink", string.Empty);
                        return true;
                    }

                case OPCODE_TYPE.CTOD_FRIEND_POST:
                    {
                        // A gift to a friend: the client answers this reply with the note itself
                        // (CTOD_NOTE_POST); the next gift to this friend waits a day.
                        uint pkAccount = CServerJson.U(rOperand, "pkAccount");
                        CServerFriend rFriend = null;
                        if (!rAccount.mapFriend.TryGetValue(pkAccount, out rFriend)) { return Message(SYSTEM_MESSAGE_TYPE.USER_UNAVAILIABLE, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        rFriend.dtGift = DateTime.Now.AddHours(24);
                        eReply = OPCODE_TYPE.DTOC_FRIEND_POST;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkAccount", pkAccount);
                        rReply.AddField("szUser", CServerJson.S(rOperand, "strUser"));
                        rReply.AddField("szWriter", CServerJson.S(rOperand, "strWriter"));
                        rReply.AddField("szMessage", CServerJson.S(rOperand, "strMessage"));
                        rReply.AddField("idxItem", CServerJson.U(rOperand, "idxItem"));
                        rReply.AddField("nNumber", CServerJson.I(rOperand, "nNumber"));
                        rReply.AddField("nCountdown", CServerJson.Countdown(rFriend.dtGift));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_NOTE_POST:
                case OPCODE_TYPE.CTOD_NOTE_MAIL:
                    {
                        // The board posts with the writer's own account: in a visited town it is the town's note.
                        uint pkAccount = CServerJson.U(rOperand, "pkAccount");
                        if (pkAccount == rAccount.pkAccount && rSession.pkVisit != 0) { pkAccount = rSession.pkVisit; }
                        rOther = m_rWorld.LookupAccount(pkAccount) ?? m_rWorld.LookupUser(CServerJson.S(rOperand, "strUser"));
                        if (rOther == null) { return Message(SYSTEM_MESSAGE_TYPE.USER_UNAVAILIABLE, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        CServerNote rNote = new CServerNote();
                        rNote.pkNote = m_rWorld.NextKey();
                        rNote.strUser = rAccount.strUser;
                        rNote.strWriter = CServerJson.S(rOperand, "strWriter");
                        rNote.strMessage = CServerJson.S(rOperand, "strMessage");
                        rOther.mapNote[rNote.pkNote] = rNote;
                        if (eOpcode == OPCODE_TYPE.CTOD_NOTE_MAIL)
                        {
                            eReply = OPCODE_TYPE.DTOC_NOTE_MAIL;
                            rReply = CServerJson.Object();
                            rReply.AddField("pkNote", rNote.pkNote);
                            rReply.AddField("szUser", rNote.strUser);
                            rReply.AddField("szWriter", rNote.strWriter);
                            rReply.AddField("szMessage", rNote.strMessage);
                            rReply.AddField("nCountdown", 0);
                            return true;
                        }
                        // The item sent with the note goes with it, for the reader to take.
                        uint idxItem = CServerJson.U(rOperand, "idxItem");
                        if (idxItem != 0)
                        {
                            CServerItem rGift = new CServerItem();
                            rGift.pkItem = m_rWorld.NextKey();
                            rGift.idxItem = idxItem;
                            rGift.nLevel = 1;
                            rGift.nNumber = System.Math.Max(1, CServerJson.I(rOperand, "nNumber"));
                            rNote.ltItem.Add(rGift);
                        }
                        eReply = OPCODE_TYPE.DTOC_NOTE_POST;
                        rReply = CServerJson.Object();
                        rReply.AddField("Money", CServerJson.Money(rAccount));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_NOTE_TEAR:
                    {
                        uint pkNote = CServerJson.U(rOperand, "pkNote");
                        rAccount.mapNote.Remove(pkNote);
                        eReply = OPCODE_TYPE.DTOC_NOTE_TEAR;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkNote", pkNote);
                        return true;
                    }

                case OPCODE_TYPE.CTOD_NOTE_ITEM:
                    {
                        CServerNote rNote = null;
                        if (!rAccount.mapNote.TryGetValue(CServerJson.U(rOperand, "pkNote"), out rNote)) { return Message(SYSTEM_MESSAGE_TYPE.LACK_ITEM, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        uint pkItem = CServerJson.U(rOperand, "pkItem");
                        CServerItem rGift = rNote.ltItem.Find(i => i.pkItem == pkItem);
                        if (rGift == null) { return Message(SYSTEM_MESSAGE_TYPE.LACK_ITEM, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        int nEnergy = m_rTables.Energy(rGift.idxItem);
                        if (nEnergy > 0)
                        {
                            // An energy gift (the friends' energy item) is spent on taking it.
                            rNote.ltItem.Remove(rGift);
                            rAccount.nEp = System.Math.Min(rAccount.nEpMaximum, rAccount.nEp + nEnergy * rGift.nNumber);
                            eReply = OPCODE_TYPE.DTOC_NOTE_ENERGY;
                            rReply = CServerJson.Object();
                            rReply.AddField("pkItem", pkItem);
                            rReply.AddField("pkNote", rNote.pkNote);
                            rReply.AddField("nEp", rAccount.nEp);
                            return true;
                        }
                        List<CServerItem> ltGot = new List<CServerItem>();
                        ltGot.Add(AddItem(rAccount, rGift.idxItem, rGift.nLevel, rGift.nNumber));
                        rNote.ltItem.Remove(rGift);
                        eReply = OPCODE_TYPE.DTOC_NOTE_ITEM;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkItem", pkItem);
                        rReply.AddField("pkNote", rNote.pkNote);
                        rReply.AddField("aItem", CServerJson.Items(ltGot));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_WORK_GIFT:
                    return OnWorkGift(rAccount, rOperand, ref eReply, ref rReply);

                case OPCODE_TYPE.CTOD_CHEAT_MONEY:
                    {
                        rAccount.nGem += CServerJson.I(rOperand, "nGem");
                        rAccount.nGold += CServerJson.I(rOperand, "nGold");
                        eReply = OPCODE_TYPE.DTOC_CHEAT_MONEY;
                        rReply = CServerJson.Object();
                        rReply.AddField("Money", CServerJson.Money(rAccount));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_CHEAT_LAND:
                    {
                        rAccount.nLevel = System.Math.Max(1, CServerJson.I(rOperand, "nLevel"));
                        eReply = OPCODE_TYPE.DTOC_CHEAT_LAND;
                        rReply = CServerJson.Object();
                        rReply.AddField("nLevel", rAccount.nLevel);
                        rReply.AddField("Xp", CServerJson.Limit(rAccount.nXpMaximum, rAccount.nXp));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_CHEAT_ENERGY:
                    {
                        // There is no reply opcode for the energy cheat; the land-charge reply
                        // carries the new energy.
                        rAccount.nEp = System.Math.Max(0, CServerJson.I(rOperand, "nEp"));
                        eReply = OPCODE_TYPE.DTOC_LAND_CHARGE;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkLand", rAccount.pkLand);
                        rReply.AddField("nEp", rAccount.nEp);
                        rReply.AddField("nCountdown", 0);
                        return true;
                    }

                case OPCODE_TYPE.CTOD_CHEAT_ITEM:
                    {
                        CServerItem rItem = GainItem(rAccount, CServerJson.U(rOperand, "idxItem"), 1, 1);
                        eReply = OPCODE_TYPE.DTOC_CHEAT_ITEM;
                        rReply = CServerJson.Object();
                        JsonDocument aItem = CServerJson.Array();
                        aItem.AddField(CServerJson.Item(rItem));
                        rReply.AddField("aItem", aItem);
                        return true;
                    }

                case OPCODE_TYPE.CTOD_CHEAT_AVATAR:
                case OPCODE_TYPE.CTOD_CHEAT_CLASS:
                    {
                        CServerAvatar rAvatar = null;
                        if (!rAccount.mapAvatar.TryGetValue(CServerJson.U(rOperand, "pkAvatar"), out rAvatar)) { return Message(SYSTEM_MESSAGE_TYPE.AUTHORITY_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        rReply = CServerJson.Object();
                        rReply.AddField("pkAvatar", rAvatar.pkAvatar);
                        if (eOpcode == OPCODE_TYPE.CTOD_CHEAT_CLASS)
                        {
                            rAvatar.idxKind = CServerJson.U(rOperand, "idxKind");
                            eReply = OPCODE_TYPE.DTOC_CHEAT_CLASS;
                            rReply.AddField("idxKind", rAvatar.idxKind);
                            return true;
                        }
                        rAvatar.nLevel = System.Math.Max(1, CServerJson.I(rOperand, "nLevel"));
                        eReply = OPCODE_TYPE.DTOC_CHEAT_AVATAR;
                        rReply.AddField("nLevel", rAvatar.nLevel);
                        rReply.AddField("Xp", CServerJson.Limit(rAvatar.nXpMaximum, rAvatar.nXp));
                        rReply.AddField("Hp", CServerJson.Limit(rAvatar.nHpMaximum, rAvatar.nHp));
                        rReply.AddField("Mp", CServerJson.Limit(rAvatar.nMpMaximum, rAvatar.nMp));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_CHEAT_SOCKET:
                    {
                        CServerItem rItem = null;
                        if (!rAccount.mapItem.TryGetValue(CServerJson.U(rOperand, "pkItem"), out rItem)) { return Message(SYSTEM_MESSAGE_TYPE.LACK_ITEM, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        List<uint> ltSocket = CServerJson.UList(rOperand, "aSocket");
                        for (int i = 0; i < 5; ++i) { rItem.aSocket[i] = i < ltSocket.Count ? ltSocket[i] : 0u; }
                        eReply = OPCODE_TYPE.DTOC_CHEAT_SOCKET;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkItem", rItem.pkItem);
                        rReply.AddField("aSocket", CServerJson.Sockets(rItem.aSocket));
                        return true;
                    }
            }

            return false;
        }

        /// <summary>
        /// The gift workshop (View_Gift_Main's rule): the materials' FP (FP plus FP*level/6 each),
        /// at least 1 and at most the last threshold's Min, picks the gift unit; with no materials
        /// (bAccelerate) the gift is the one for the highest Max, paid with the workshop's gem price.
        /// </summary>
        protected bool OnWorkGift(CServerAccount rAccount, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            CGiftWorkTable rWorkTable = m_rTables.Lookup<CGiftWorkTable>(TABLE_TYPE.GIFT_WORK);
            CGiftUnitTable rUnitTable = m_rTables.Lookup<CGiftUnitTable>(TABLE_TYPE.GIFT_UNIT);
            CItemDataTable rItemTable = m_rTables.Lookup<CItemDataTable>(TABLE_TYPE.ITEM_DATA);
            if (rWorkTable == null || rUnitTable == null || rItemTable == null) { return Message(SYSTEM_MESSAGE_TYPE.OPCODE_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }

            int nLast = 0, nSetMax = 0, nGem = 0;
            List<CGiftWork>.Enumerator itWork = rWorkTable.ListItor;
            while (itWork.MoveNext())
            {
                if (itWork.Current.Min != 0 || itWork.Current.Max != 0) { nLast = itWork.Current.Min; nSetMax = System.Math.Max(nSetMax, itWork.Current.Max); }
                else { nGem = itWork.Current.ExpensePrice.Gem; }
            }

            List<CServerItem> ltMaterial = new List<CServerItem>();
            foreach (uint pkItem in CServerJson.UList(rOperand, "aMaterialItem"))
            {
                CServerItem rMaterial = null;
                if (!rAccount.mapItem.TryGetValue(pkItem, out rMaterial)) { return Message(SYSTEM_MESSAGE_TYPE.LACK_ITEM, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                ltMaterial.Add(rMaterial);
            }

            int nTotal = nSetMax;
            if (ltMaterial.Count > 0)
            {
                float fFP = 0f;
                foreach (CServerItem rMaterial in ltMaterial)
                {
                    CItemData rData = null;
                    if (rItemTable.LookupData(rMaterial.idxItem, ref rData)) { fFP += rData.FP + (rMaterial.nLevel > 0 ? rData.FP * (rMaterial.nLevel / 6.0f) : 0f); }
                }
                nTotal = (int)System.Math.Min(System.Math.Max(fFP, 1f), (float)nLast);
            }
            else if (!Pay(rAccount, CServerTables.MONEY_GEM, nGem, ref eReply, ref rReply))
            {
                return true;
            }

            CGiftUnit rUnit = null;
            if (!rUnitTable.LookupData(nTotal, ref rUnit)) { return Message(SYSTEM_MESSAGE_TYPE.LACK_ITEM, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }

            JsonDocument aItem = CServerJson.Array();
            foreach (CServerItem rMaterial in ltMaterial)
            {
                TakeItem(rAccount, rMaterial, 1);
                aItem.AddField(CServerJson.ItemForm(rMaterial.pkItem, 1));
            }

            // The client adds the gift as a new item, so it is a stack of its own.
            CServerItem rGift = new CServerItem();
            rGift.pkItem = m_rWorld.NextKey();
            rGift.idxItem = rUnit.ItemIndex;
            rGift.nLevel = 1;
            rGift.nNumber = 1;
            rAccount.mapItem[rGift.pkItem] = rGift;

            eReply = OPCODE_TYPE.DTOC_WORK_GIFT;
            rReply = CServerJson.Object();
            rReply.AddField("Gift", CServerJson.Item(rGift));
            rReply.AddField("Money", CServerJson.Money(rAccount));
            rReply.AddField("aItem", aItem);
            return true;
        }
    }
}
