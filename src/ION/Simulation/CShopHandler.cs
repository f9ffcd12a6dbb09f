/*
 * Applies the server's shop results to the client's land state and passes them on to the
 * simulation. Each handler decodes an instruction operand into its DTOC and writes money, items,
 * EP or slot count into SimulationComponent.Land before calling the matching SimulationComponent
 * notification. Buy and sell also report item counts to MissionInventory. Failures either return
 * CDebugRule.ErrorReturn(false) or throw CSimulationException tagged with the handler name and, in
 * most cases, a step number.
 */
namespace ION.Simulation
{
    using System.Collections.Generic;
    using ION.Rule;
    using ION.Engine;

    /// <summary>
    /// Holds no fields; every handler reads shared state through SimulationComponent and
    /// ClientOption, so each can run with only the decoded instruction.
    /// </summary>
    public class CShopHandler : CDomainHandler
    {
        public CShopHandler()
        {
        }

        /**
         * SSD_SHOP_BUY Handler.
         */
        public bool OnShopBuy(CDocumentReader rInstruction)
        {
            // Money is replaced with the server's value before any item is handled. Each listed
            // item is then either merged into an existing inventory entry or created, loaded and
            // added as a new one.
            DTOC_SHOP_BUY rDTOC = new DTOC_SHOP_BUY(rInstruction.Operand);
            LIST_ITEM_DATA[] aItem = rDTOC.aItem;
            ushort shardK = ClientOption.ShardKey;
            CClientLand pLand = SimulationComponent.Land;
            CDebugRule.Assert(pLand != null);

            pLand.Money.SetMoney(rDTOC.sMoney);

            CClientItem pItem = null;
            for (int i = 0; i < aItem.Length; ++i)
            {
                // The item key is paired with the client's shard key so the identity matches the
                // keys used by ItemInventory.
                CSimulationIdentity pkItem = new CSimulationIdentity(SOB_TYPE.SOT_ITEM, aItem[i].pkItem, shardK);
                CDebugRule.Assert(pkItem != null);
                
                // LookupContent fills pItem through the ref argument, and that same variable is
                // reused on every pass through the loop.
                if (pLand.ItemInventory.LookupContent<CClientItem>(pkItem, ref pItem) == true)
                {
                    switch (pItem.SortType)
                    {
                        // Only material and utility items are handled when already present. Any
                        // other sort makes the handler return false with the sort name, and items
                        // earlier in the list stay applied.
                        case ITEM_SORT_TYPE.IST_MATERIAL:
                        case ITEM_SORT_TYPE.IST_UTILITY:
                            {
                                // The server count replaces the stored count rather than adding to
                                // it. For example, a stack of 3 with nNumber 5 becomes 5, and 5 is
                                // passed to PerformItemGain and PerformItemBuy.
                                pItem.Number = aItem[i].nNumber;
                                if (SimulationComponent.OnShopBuy(pItem) == false)
                                {
                                    return CDebugRule.ErrorReturn(false);
                                }

                                if (pLand.MissionInventory.PerformItemGain(pItem.ItemIndex, pItem.Level, pItem.Number) == false)
                                {
                                    return CDebugRule.ErrorReturn(false);
                                }

                                // Buy progress is credited once for every avatar in the land, each
                                // time with the same index and count.
                                foreach (CClientAvatar pAvatar in pLand.AvatarInventory.IterateContent())
                                {
                                    if (pLand.MissionInventory.PerformItemBuy(pAvatar.Self, pItem.ItemIndex, pItem.Number) == false)
                                    {
                                        return CDebugRule.ErrorReturn(false);
                                    }
                                }

                                SimulationComponent.OnTutorialItemGain(pItem);
                            }
                            break;

                        default:
                            return CDebugRule.ErrorReturn(pItem.SortType.ToString(), false);
                    }
                }
                else
                {
                    // A new item is described to Load through a stream built from the list entry.
                    // The socket array is copied into a fresh List.
                    CItemStream pItemStream = new CItemStream();
                    CDebugRule.Assert(pItemStream != null);
                    LIST_ITEM_DATA pdata = aItem[i];                    
                    pItemStream.idxItem = pdata.idxItem;
                    pItemStream.eCauseType = pdata.eCauseType;
                    pItemStream.uLevel = pdata.nLevel;
                    pItemStream.ltSocket = new List<uint>(pdata.aSocket);
                    pItemStream.nNumber = pdata.nNumber;

                    // The factory builds the object from the identity, and the result is cast with
                    // as, so a non-item object would end up null.
                    pItem = SimulationComponent.ObjectFactory.CreateObject(pkItem) as CClientItem;
                    CDebugRule.Assert(pItem != null);

                    if (pItem.Load(pItemStream) == false)
                    {
                        return CDebugRule.ErrorReturn(false);
                    }

                    // Failures of AddContent and OnShopBuy throw with step codes 2 and 3, whereas
                    // the later mission failures return false.
                    if (pLand.ItemInventory.AddContent(pItem) == false)
                    {
                        throw new CSimulationException("CShopHandler::OnShopBuy", 2);
                    }

                    if (SimulationComponent.OnShopBuy(pItem) == false)
                    {
                        throw new CSimulationException("CShopHandler::OnShopBuy", 3);
                    }

                    if (pLand.MissionInventory.PerformItemGain(pItem.ItemIndex, pItem.Level, pItem.Number) == false)
                    {
                        return CDebugRule.ErrorReturn(false);
                    }

                    foreach (CClientAvatar pAvatar in pLand.AvatarInventory.IterateContent())
                    {
                        if (pLand.MissionInventory.PerformItemBuy(pAvatar.Self, pItem.ItemIndex, pItem.Number) == false)
                        {
                            return CDebugRule.ErrorReturn(false);
                        }
                    }
                }
            }

            return true;
        }

        /**
         * SSD_SHOP_SELL Handler.
         */
        public bool OnShopSell(CDocumentReader rInstruction)
        {
            // Sale proceeds are reported as a gold-only land effect, with the gem offset fixed at
            // 0, before the money is overwritten.
            DTOC_SHOP_SELL rDTOC = new DTOC_SHOP_SELL(rInstruction.Operand);
            LIST_ITEM_FORM[] aItem = rDTOC.aItem;
            ushort shardK = ClientOption.ShardKey;
            CClientLand pLand = SimulationComponent.Land;
            CDebugRule.Assert(pLand != null);

            // The offset is taken before SetMoney runs, so it is measured against the gold still
            // stored.
            int iOffset = pLand.Money.OffsetGold(rDTOC.sMoney.uGold);
            CDebugRule.Assert(iOffset >= 0);

            if (SimulationComponent.OnLandEffect(0, iOffset) == false)
            {
                throw new CSimulationException("CShopHandler::OnShopSell", 1);
            }

            pLand.Money.SetMoney(rDTOC.sMoney);

            CClientItem pItem = null;
            uint idxItem = 0;
            for (int i = 0; i < aItem.Length; ++i)
            {
                CSimulationIdentity pkItem = new CSimulationIdentity(SOB_TYPE.SOT_ITEM, aItem[i].pkItem, shardK);
                CDebugRule.Assert(pkItem != null);

                // Every item being sold must already be in the inventory; a missing one throws
                // step 2.
                if (pLand.ItemInventory.LookupContent<CClientItem>(pkItem, ref pItem) == false)
                {
                    throw new CSimulationException("CShopHandler::OnShopSell", 2);
                }

                // The index is kept before PullItem can take the item out of the inventory.
                idxItem = pItem.ItemIndex;

                int iNumber = aItem[i].nNumber;
                // The value 1 is what OnShopSell receives when the whole stack is pulled, because
                // iResult is not recomputed in that case.
                int iResult = 1;

                // nNumber 0 means the stack is gone. Any other value is the count left, so a stack
                // of 10 with nNumber 4 gives iResult 6 units sold and Number 4.
                if (iNumber == 0)
                {
                    if (pLand.ItemInventory.PullItem(pkItem) == false)
                    {
                        throw new CSimulationException("CShopHandler::OnShopSell", 3);
                    }
                }
                else
                {
                    iResult = pItem.Number - iNumber;
                    pItem.Number = iNumber;
                }

                if (SimulationComponent.OnShopSell(idxItem, iResult) == false)
                {
                    throw new CSimulationException("CShopHandler::OnShopSell", 4);
                }

                // Mission progress receives the number of units sold: the whole stack when it
                // was removed, otherwise iResult.
                if (pLand.MissionInventory.PerformItemSell(idxItem, iNumber == 0 ? pItem.Number : iResult) == false)
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }

            return true;
        }

        /**
         * SSD_SHOP_AUTH Handler.
         */
        public bool OnShopAuth(CDocumentReader rInstruction)
        {
            // The handler only forwards the decoded strPID. When the simulation rejects it, the
            // result of SkipError is returned instead of an exception being thrown.
            DTOC_SHOP_AUTH rDTOC = new DTOC_SHOP_AUTH(rInstruction.Operand);

            if (SimulationComponent.OnShopAuth(rDTOC.strPID) == false)
            {
                return SkipError();
            }

            return true;
        }

        /**
         * SSD_SHOP_CHARGE Handler.
         */
        public bool OnShopCharge(CDocumentReader rInstruction)
        {
            // Money and EP are both stored before the notification, which receives the same EP
            // value that was just written.
            DTOC_SHOP_CHARGE rDTOC = new DTOC_SHOP_CHARGE(rInstruction.Operand);
            CClientLand pLand = SimulationComponent.Land;
            CDebugRule.Assert(pLand != null);

            pLand.Money.SetMoney(rDTOC.sMoney);
            pLand.Ep.Current = rDTOC.nEp;

            if (SimulationComponent.OnShopCharge(rDTOC.nEp) == false)
            {
                throw new CSimulationException("CShopHandler::OnShopCharge");
            }

            return true;
        }

        public bool OnShopSlot(CDocumentReader rInstruction)
        {
            // The slot count is replaced with the server's value. OnShopSlot takes no arguments,
            // so any reaction has to read the land state that was just set.
            DTOC_SHOP_SLOT rDTOC = new DTOC_SHOP_SLOT(rInstruction.Operand);
            CClientLand pLand = SimulationComponent.Land;
            CDebugRule.Assert(pLand != null);

            pLand.Money.SetMoney(rDTOC.sMoney);
            pLand.SlotNumber = rDTOC.nSlot;

            if (SimulationComponent.OnShopSlot() == false)
            {
                throw new CSimulationException("CShopHandler::OnShopSlot");
            }

            return true;
        }

        public bool OnShopMoney(CDocumentReader rInstruction)
        {
            DTOC_SHOP_MONEY rDTOC = new DTOC_SHOP_MONEY(rInstruction.Operand);
            CClientLand pLand = SimulationComponent.Land;
            CDebugRule.Assert(pLand != null);

            // Both offsets are taken before SetMoney overwrites the stored amounts, and each is
            // asserted to be non-negative.
            int iGemOffset = pLand.Money.OffsetGem(rDTOC.sMoney.uGem);
            CDebugRule.Assert(iGemOffset >= 0);

            int iGoldOffset = pLand.Money.OffsetGold(rDTOC.sMoney.uGold);
            CDebugRule.Assert(iGoldOffset >= 0);

            if (SimulationComponent.OnLandEffect(iGemOffset, iGoldOffset) == false)
            {
                throw new CSimulationException("CShopHandler::OnShopMoney", 1);
            }

            pLand.Money.SetMoney(rDTOC.sMoney);

            // The item index from the instruction is forwarded together with both offsets.
            if (SimulationComponent.OnShopMoney(iGemOffset, iGoldOffset, rDTOC.idxItem) == false)
            {
                throw new CSimulationException("CShopHandler::OnShopMoney", 2);
            }

            return true;
        }

        public bool OnShopPass(CDocumentReader rInstruction)
        {
            // An existing area is required; without one the handler throws before touching the
            // hero.
            DTOC_SHOP_PASS rDTOC = new DTOC_SHOP_PASS(rInstruction.Operand);

            if (SimulationComponent.IsExistArea() == false)
            {
                throw new CSimulationException("CShopHandler::OnShopPass");
            }

            CClientAvatar pHero = SimulationComponent.Hero;
            CDebugRule.Assert(pHero != null);

            // An item authorization is sent for the hero with the index, money type and count from
            // the instruction. OnShopEnd runs only when that send succeeds.
            if (SimulationComponent.SendItemAuth(
                pHero,
                rDTOC.idxItem,
                rDTOC.eMoneyType,
                rDTOC.nNumber
                ) == false)
            {
                return CDebugRule.ErrorReturn(false);
            }

            SimulationComponent.OnShopEnd();

            return true;
        }
    }
}
