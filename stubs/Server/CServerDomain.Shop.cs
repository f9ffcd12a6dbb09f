// Stand-in for the game's servers: the web daemon's answers for the shop (buy and sell for gold and gems, the energy charge, the cash shop's purchases).
using System;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;
using ION.Share;

namespace Server
{
    public partial class CServerDomain
    {
        protected bool ExecuteShop(CServerAccount rAccount, OPCODE_TYPE eOpcode, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            switch (eOpcode)
            {
                case OPCODE_TYPE.CTOD_SHOP_BUY:
                    {
                        uint idxItem = CServerJson.U(rOperand, "idxItem");
                        int eMoneyType = CServerJson.I(rOperand, "eMoneyType");
                        if (eMoneyType == (int)MONEY_TYPE.MONEY_CASH || eMoneyType == (int)MONEY_TYPE.MONEY_LEBI)
                        {
                            // Bought with real money: the client is told the product to buy from
                            // its store (DTOC_SHOP_AUTH); nothing is given until a receipt comes.
                            eReply = OPCODE_TYPE.DTOC_SHOP_AUTH;
                            rReply = CServerJson.Object();
                            rReply.AddField("strPID", Product(idxItem));
                            return true;
                        }
                        int nNumber = System.Math.Max(1, CServerJson.I(rOperand, "nNumber"));
                        int nPrice = m_rTables.Price(idxItem, eMoneyType);
                        if (!Pay(rAccount, eMoneyType, nPrice < 0 ? -1 : nPrice * nNumber, ref eReply, ref rReply)) { return true; }
                        int nEnergy = m_rTables.Energy(idxItem);
                        if (nEnergy > 0)
                        {
                            // An energy item is spent on buying it: the land's energy is charged (DTOC_SHOP_CHARGE), also
                            // past its maximum (the info bar shows energy above the maximum in red).
                            rAccount.nEp += nEnergy * nNumber;
                            eReply = OPCODE_TYPE.DTOC_SHOP_CHARGE;
                            rReply = CServerJson.Object();
                            rReply.AddField("Money", CServerJson.Money(rAccount));
                            rReply.AddField("nEp", rAccount.nEp);
                            return true;
                        }
                        CServerItem rItem = AddItem(rAccount, idxItem, 1, nNumber);
                        eReply = OPCODE_TYPE.DTOC_SHOP_BUY;
                        rReply = CServerJson.Object();
                        rReply.AddField("Money", CServerJson.Money(rAccount));
                        JsonDocument aItem = CServerJson.Array();
                        aItem.AddField(CServerJson.Item(rItem));
                        rReply.AddField("aItem", aItem);
                        return true;
                    }

                case OPCODE_TYPE.CTOD_SHOP_SELL:
                    {
                        CServerItem rItem = null;
                        if (!rAccount.mapItem.TryGetValue(CServerJson.U(rOperand, "pkItem"), out rItem)) { return Message(SYSTEM_MESSAGE_TYPE.LACK_ITEM, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); }
                        int nNumber = System.Math.Min(rItem.nNumber, System.Math.Max(1, CServerJson.I(rOperand, "nNumber")));
                        rAccount.nGold += SellPrice(rItem.idxItem) * nNumber;
                        TakeItem(rAccount, rItem, nNumber);
                        eReply = OPCODE_TYPE.DTOC_SHOP_SELL;
                        rReply = CServerJson.Object();
                        rReply.AddField("Money", CServerJson.Money(rAccount));
                        JsonDocument aItem = CServerJson.Array();
                        aItem.AddField(CServerJson.ItemForm(rItem.pkItem, System.Math.Max(0, rItem.nNumber)));
                        rReply.AddField("aItem", aItem);
                        return true;
                    }

                // Receipts of purchases with real money: the stand-in has no store to confirm a
                // receipt with, so every purchase stays unpaid.
                case OPCODE_TYPE.CTOD_SHOP_APPLE:
                case OPCODE_TYPE.CTOD_SHOP_GOOGLE:
                case OPCODE_TYPE.CTOD_SHOP_OLLEH:
                case OPCODE_TYPE.CTOD_SHOP_TSTORE:
                case OPCODE_TYPE.CTOD_SHOP_LEBI:
                    return Message(SYSTEM_MESSAGE_TYPE.AUTHORITY_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply);
            }
            return false;
        }

        /// <summary>
        /// The store's product id that sells an item, from the product table (any market).
        /// </summary>
        protected string Product(uint idxItem)
        {
            CProductDataTable rTable = m_rTables.Lookup<CProductDataTable>(TABLE_TYPE.PRODUCT_DATA);
            foreach (MARKET_TYPE eMarketType in Enum.GetValues(typeof(MARKET_TYPE)))
            {
                CProductData rData = null;
                if (rTable == null || !rTable.LookupData(eMarketType, ref rData)) { continue; }
                foreach (string strPID in rData.Iterator().DataList)
                {
                    CProductItem rItem = null;
                    if (rData.LookupData(strPID, ref rItem) && rItem.ItemIndex == idxItem) { return strPID; }
                }
            }
            return string.Empty;
        }
    }
}
