using System.Collections.Generic;
using System.Linq;
using ION.Rule;
using ION.Simulation;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Selling from the storage while in an area, as the dungeon inventory's confirmed sell sends it
    /// (View_DungeonInventory.DoSellItem: CTOZ_ITEM_SELL). The area is reached through DungeonClient
    /// (no start path into an area yet): part of a stack leaves its count, the whole stack goes, each
    /// for the item table's sell price.
    /// </summary>
    public class DungeonItemSellTests
    {
        [Fact]
        public void SellingPartOfAStackThenTheRestInAnArea()
        {
            DungeonClient rClient = DungeonClient.Instance;
            Assert.True(rClient.Leave());
            const uint POTION = 3001;
            Assert.True(rClient.Simulation.SendShopBuy(POTION, MONEY_TYPE.MONEY_GOLD, 3, false));
            rClient.Town.Pump();
            CClientItem rPotion = rClient.Simulation.Land.ItemInventory.IterateContent().OfType<CClientItem>().Single(r => r.ItemIndex == POTION);
            Assert.Equal(3, rPotion.Number);

            Assert.True(rClient.Enter(rClient.Town.Tables.Keys(TABLE_TYPE.DUNGEON_AREA)[0], new List<CClientActor>()), rClient.Trace());
            int nPrice = Server.CServerTables.SellPrice(rClient.Town.Tables, POTION);
            foreach (int nSell in new int[] { 2, 1 })
            {
                int nGold = rClient.Simulation.Land.Money.Gold, nLeft = rPotion.Number - nSell;
                Assert.True(rClient.Simulation.SendItemSell(rClient.Hero, rPotion.Self, nSell));
                Assert.True(rClient.Pump(() => rClient.Simulation.Land.Money.Gold == nGold + nPrice * nSell), rClient.Trace());
                Assert.Equal(nLeft, rClient.Simulation.Land.ItemInventory.IterateContent().OfType<CClientItem>().Where(r => r.ItemIndex == POTION).Sum(r => r.Number));
            }
        }
    }
}
