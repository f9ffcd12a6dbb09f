// Stand-in for the game's servers: the zone's answers for the dungeon inventory (selling a stored item in an area) and the dungeon's cash shop (buying).
using System;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;

namespace Server
{
    public partial class CServerZone
    {
        /// <summary>
        /// Selling from the land's storage while in an area: the item's count (or the item) goes,
        /// the gold comes at the item table's sell price; the client gets the new count or the
        /// deletion, then the money.
        /// </summary>
        private bool ExecuteItems(CServerConnection rConnection, CEventReader rInstruction)
        {
            if (rInstruction.Opcode == OPCODE_TYPE.CTOZ_ITEM_BUY) { return BuyItem(rConnection, rInstruction); }
            if (rInstruction.Opcode != OPCODE_TYPE.CTOZ_ITEM_SELL) { return false; }

            CServerArea rArea = rConnection.Tag as CServerArea;
            CServerAccount rAccount = null;
            CServerAvatar rAvatar = rArea == null ? null : LookupAvatar(Hero(rConnection), out rAccount);
            CTOZ_ITEM_SELL sSell = new CTOZ_ITEM_SELL();
            rInstruction.GetOperand(ref sSell);

            CServerItem rItem = null;
            if (rAvatar == null || !rAccount.mapItem.TryGetValue((uint)sSell.idItem, out rItem) || rItem.pkAvatar != 0 || sSell.nNumber < 1 || rItem.nNumber < sSell.nNumber)
            {
                Message(rConnection, SYSTEM_MESSAGE_TYPE.ITEM_INVALID, SYSTEM_PROCESS_TYPE.NOTICE);
                return true;
            }

            rItem.nNumber -= sSell.nNumber;
            rAccount.nGold += CServerTables.SellPrice(m_rTables, rItem.idxItem) * sSell.nNumber;
            ItemNumber(rConnection, rAccount, rItem, sSell.idItem);
            Money(rConnection, rAccount);
            return true;
        }

        /// <summary>
        /// A stored stack's new number (ZTOC_ITEM_NUMBER), or, once used up, its deletion (ZTOC_ITEM_DELETE).
        /// </summary>
        private void ItemNumber(CServerConnection rConnection, CServerAccount rAccount, CServerItem rItem, ulong idItem)
        {
            if (rItem.nNumber <= 0)
            {
                rAccount.mapItem.Remove(rItem.pkItem);
                ZTOC_ITEM_DELETE sDelete = new ZTOC_ITEM_DELETE();
                sDelete.idItem = idItem;
                rConnection.Send(OPCODE_TYPE.ZTOC_ITEM_DELETE, sDelete);
                return;
            }
            ZTOC_ITEM_NUMBER sNumber = new ZTOC_ITEM_NUMBER();
            sNumber.idItem = idItem;
            sNumber.nNumber = rItem.nNumber;
            rConnection.Send(OPCODE_TYPE.ZTOC_ITEM_NUMBER, sNumber);
        }

        /// <summary>The account's money as the zone tells it (ZTOC_AVATAR_MONEY).</summary>
        private void Money(CServerConnection rConnection, CServerAccount rAccount)
        {
            ZTOC_AVATAR_MONEY sMoney = new ZTOC_AVATAR_MONEY();
            sMoney.uGem = rAccount.nGem;
            sMoney.uGold = rAccount.nGold;
            rConnection.Send(OPCODE_TYPE.ZTOC_AVATAR_MONEY, sMoney);
        }

        /// <summary>
        /// A buy from the dungeon's cash shop, at the town shop's price (the tables' gold or gem price): an energy
        /// item charges the land's energy as in town, also past its maximum (ZTOC_AVATAR_DISCHARGE, with the land's
        /// time to its next point), any other comes into the storage (ZTOC_ITEM_CREATE); then the money.
        /// </summary>
        private bool BuyItem(CServerConnection rConnection, CEventReader rInstruction)
        {
            CServerArea rArea = rConnection.Tag as CServerArea;
            CServerAccount rAccount = null;
            CServerAvatar rAvatar = rArea == null ? null : LookupAvatar(Hero(rConnection), out rAccount);
            CTOZ_ITEM_BUY sBuy = new CTOZ_ITEM_BUY();
            rInstruction.GetOperand(ref sBuy);

            bool bGem = sBuy.eMoneyType == MONEY_TYPE.MONEY_GEM;
            int nPrice = m_rTables.Price(sBuy.idxItem, (int)sBuy.eMoneyType) * sBuy.nNumber;
            if (rAvatar == null || sBuy.nNumber < 1 || nPrice < 0) { Message(rConnection, SYSTEM_MESSAGE_TYPE.ITEM_INVALID, SYSTEM_PROCESS_TYPE.NOTICE); return true; }
            if ((bGem ? rAccount.nGem : rAccount.nGold) < nPrice) { Message(rConnection, bGem ? SYSTEM_MESSAGE_TYPE.LACK_GEM : SYSTEM_MESSAGE_TYPE.LACK_GOLD, SYSTEM_PROCESS_TYPE.NOTICE); return true; }
            if (bGem) { rAccount.nGem -= nPrice; } else { rAccount.nGold -= nPrice; }

            int nEnergy = m_rTables.Energy(sBuy.idxItem);
            if (nEnergy > 0)
            {
                rAccount.nEp += nEnergy * sBuy.nNumber;
                ZTOC_AVATAR_DISCHARGE sDischarge = new ZTOC_AVATAR_DISCHARGE();
                sDischarge.sEp = Point(rAccount.nEpMaximum, rAccount.nEp);
                sDischarge.uCountdown = CServerJson.Countdown(rAccount.dtChange);
                rConnection.Send(OPCODE_TYPE.ZTOC_AVATAR_DISCHARGE, sDischarge);
            }
            else
            {
                GainItem(rConnection, rAccount, rArea, sBuy.idxItem, 1, sBuy.nNumber);
            }

            Money(rConnection, rAccount);
            return true;
        }
    }
}
