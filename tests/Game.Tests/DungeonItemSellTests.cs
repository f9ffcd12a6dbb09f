using System.Linq;
using ION.Rule;
using ION.Simulation;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Selling from the storage while in an area (entered from town through the world map: DungeonPlayer),
    /// as the dungeon inventory's confirmed sell sends it (View_DungeonInventory.DoSellItem: CTOZ_ITEM_SELL;
    /// the inventory sells a whole stack, DungeonLeftBarTests): part of a stack leaves its count, then
    /// the rest of the stack goes, each for the item table's sell price.
    /// </summary>
    public class DungeonItemSellTests
    {
        [Fact]
        public void SellingPartOfAStackThenTheRestInAnArea()
        {
            GameClient.EnterTown();
            CClientSimulationComponent rSim = CClientSimulationComponent.Instance;
            const uint POTION = 30001;
            CClientItem rPotion = DungeonPlayer.Buy(POTION, 3);
            int nPrice = UITableHelper.instance.GetItemPrice(POTION, 1);

            DungeonPlayer.Enter(201);
            foreach (int nSell in new int[] { 2, 1 })
            {
                int nGold = rSim.Land.Money.Gold, nLeft = rPotion.Number - nSell;
                Assert.True(rSim.SendItemSell(rSim.Hero, rPotion.Self, nSell));
                Assert.True(GameClient.RunUntil(() => rSim.Land.Money.Gold == nGold + nPrice * nSell, 5f));
                Assert.Equal(nLeft, rSim.Land.ItemInventory.IterateContent().OfType<CClientItem>().Where(i => i.ItemIndex == POTION).Sum(i => i.Number));
            }
        }
    }
}
