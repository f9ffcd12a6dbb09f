// Stand-in for the game's servers: the web daemon's answers for heroes and their items.
using System;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;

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
                        eReply = OPCODE_TYPE.DTOC_AVATAR_SELECT;
                        rReply = CServerJson.Object();
                        rReply.AddField("idxKind", CServerJson.U(rOperand, "idxKind"));
                        rReply.AddField("Money", CServerJson.Money(rAccount));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_AVATAR_RECRUIT:
                    {
                        uint idxItem = CServerJson.U(rOperand, "idxItem");
                        if (!Pay(rAccount, CServerTables.MONEY_GOLD, m_rTables.Price(idxItem, CServerTables.MONEY_GOLD), ref eReply, ref rReply)) { return true; }
                        rAvatar = CreateAvatar(rAccount, CServerJson.U(rOperand, "idxKind"), CServerJson.I(rOperand, "nLevel"));
                        eReply = OPCODE_TYPE.DTOC_AVATAR_RECRUIT;
                        rReply = Avatar(rAccount, rAvatar);
                        rReply.AddField("aMission", CServerJson.Array());
                        return true;
                    }

                case OPCODE_TYPE.CTOD_AVATAR_DISMISS:
                    {
                        if (rAvatar == null) { return Message(SYSTEM_MESSAGE_TYPE.AUTHORITY_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        foreach (CServerItem rWorn in WornItems(rAccount, rAvatar.pkAvatar)) { rWorn.pkAvatar = 0; }
                        rAccount.mapAvatar.Remove(rAvatar.pkAvatar);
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
                        rAvatar.dtCondition = DateTime.Now;
                        eReply = OPCODE_TYPE.DTOC_AVATAR_ACCELERATE;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkAvatar", rAvatar.pkAvatar);
                        rReply.AddField("nCountdown", 0);
                        rReply.AddField("Money", CServerJson.Money(rAccount));
                        return true;
                    }

                case OPCODE_TYPE.CTOD_ITEM_EQUIP:
                case OPCODE_TYPE.CTOD_ITEM_STRIP:
                case OPCODE_TYPE.CTOD_ITEM_ATTACH:
                    {
                        if (rAvatar == null || rItem == null) { return Message(SYSTEM_MESSAGE_TYPE.LACK_ITEM, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        rItem.pkAvatar = eOpcode == OPCODE_TYPE.CTOD_ITEM_STRIP ? 0u : rAvatar.pkAvatar;
                        eReply = eOpcode == OPCODE_TYPE.CTOD_ITEM_EQUIP ? OPCODE_TYPE.DTOC_ITEM_EQUIP
                               : eOpcode == OPCODE_TYPE.CTOD_ITEM_STRIP ? OPCODE_TYPE.DTOC_ITEM_STRIP : OPCODE_TYPE.DTOC_ITEM_ATTACH;
                        rReply = CServerJson.Object();
                        rReply.AddField("pkItem", rItem.pkItem);
                        rReply.AddField("pkAvatar", rAvatar.pkAvatar);
                        return true;
                    }
            }

            return false;
        }
    }
}
