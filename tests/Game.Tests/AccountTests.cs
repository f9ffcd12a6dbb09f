using System.Linq;
using ION;
using ION.Rule;
using ION.Simulation;
using ION.Task;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The shop and test-button jobs (the account jobs are in AccountLoginTests): each sends through the client's own request code
    /// (CClientSimulationComponent / CClientTaskComponent) to the server stand-in and checks what
    /// the client's handlers made of the answer.
    /// </summary>
    public class AccountTests
    {
        private static CClientSimulationComponent Simulation { get { return CClientSimulationComponent.Instance; } }

        private static bool HasItem(uint idxItem)
        {
            return Simulation.Land.ItemInventory.IterateContent().OfType<CClientItem>().Any(i => i.ItemIndex == idxItem);
        }

        [Fact]
        public void ShopBuyForGoldTakesThePriceAndSellGivesTheSellPrice()
        {
            AccountHarness.Login(7101);
            // The town page's shop reactors (its controller is not opened here) only record.
            Simulation.OnShopBuy = (rItem) => true;
            Simulation.OnShopSell = (idxItem, nNumber) => true;
            int nGold = Simulation.Land.Money.Gold;

            // 5001 costs 100 gold in the gold price table.
            Assert.True(Simulation.SendShopBuy(5001, MONEY_TYPE.MONEY_GOLD, 1, true));
            Assert.True(AccountHarness.Until(() => HasItem(5001)));
            Assert.Equal(nGold - 100, Simulation.Land.Money.Gold);

            CClientItem rItem = Simulation.Land.ItemInventory.IterateContent().OfType<CClientItem>().First(i => i.ItemIndex == 5001);
            Assert.True(Simulation.SendShopSell(rItem.Self, rItem.Level, 1));
            Assert.True(AccountHarness.Until(() => !HasItem(5001)));
            // Sold for the price the client's item table shows.
            ION.Share.CItemDataTable rItemTable = null;
            ION.Share.CItemData rData = null;
            Assert.True(ION.Share.CClientShareComponent.Instance.LookupTable<ION.Share.CItemDataTable>(TABLE_TYPE.ITEM_DATA, ref rItemTable));
            Assert.True(rItemTable.LookupData(5001, ref rData));
            Assert.Equal(nGold - 100 + rData.SellPrice.Gold, Simulation.Land.Money.Gold);
        }

        [Fact]
        public void ShopBuyForGemsWithoutGemsIsRefusedAndChangesNothing()
        {
            AccountHarness.Login(7301);
            Assert.True(Simulation.SendCheatMoney(-Simulation.Land.Money.Gem, 0));
            Assert.True(AccountHarness.Until(() => Simulation.Land.Money.Gem == 0));

            SYSTEM_MESSAGE_TYPE eMessage = SYSTEM_MESSAGE_TYPE.DONT_WORRY;
            CClientSimulationComponent.ReactorDomainMessage rBefore = Simulation.OnDomainMessage;
            Simulation.OnDomainMessage += (eMessageType, eProcessType) => { eMessage = eMessageType; return true; };
            try
            {
                // 7001 costs 10 gems.
                Simulation.OnShopBuy = (rItem) => true;
                Assert.True(Simulation.SendShopBuy(7001, MONEY_TYPE.MONEY_GEM, 1, true));
                Assert.True(AccountHarness.Until(() => eMessage != SYSTEM_MESSAGE_TYPE.DONT_WORRY));
            }
            finally
            {
                Simulation.OnDomainMessage = rBefore;
            }
            Assert.Equal(SYSTEM_MESSAGE_TYPE.LACK_GEM, eMessage);
            Assert.False(HasItem(7001));
        }

        [Fact]
        public void CashShopPurchaseStaysUnpaid()
        {
            AccountHarness.Login(7701);
            InAppUnityScript rInApp = GameMain.This.GetComponent<InAppUnityScript>();
            Assert.NotNull(rInApp);
            int nGem = Simulation.Land.Money.Gem;

            // The cash shop opens the store step by step (initialize, then start).
            for (int i = 0; i < 4 && rInApp.ShopStart(); ++i) { AccountHarness.Frames(2); }
            Assert.NotNull(InAppUnityScript.m_InAppItems);
            Assert.True(rInApp.ItemBuy(InAppUnityScript.m_InAppItems[0]));
            Assert.False(rInApp.CanBuyItem());

            // Billing answers unpaid: the client's failure callback clears the purchase in
            // flight, no receipt goes to the server and no gem arrives.
            Assert.True(AccountHarness.Until(() => rInApp.CanBuyItem()));
            AccountHarness.Frames(20);
            Assert.Equal(nGem, Simulation.Land.Money.Gem);
            rInApp.ShopEnd();
        }
    
    }
}
