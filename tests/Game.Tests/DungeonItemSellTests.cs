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

    /// <summary>A sale's gold mark in an area (Mgr_HitMark.OnGold, pinned at the hero's point) rises over the hero, who stands below the screen's middle.</summary>
    public class DungeonGoldMarkTests
    {
        [Fact]
        public void TheGoldOfASaleRisesOverTheHero()
        {
            GameClient.EnterTown();
            CClientSimulationComponent rSim = CClientSimulationComponent.Instance;
            CClientItem rPotion = DungeonPlayer.Buy(30001, 1);
            string strGold = UITableHelper.instance.GetItemPrice(30001, 1).ToString();
            DungeonPlayer.Enter(201);
            Assert.True(rSim.SendItemSell(rSim.Hero, rPotion.Self, 1));
            Unit_HitMark_Number rMark = null;
            Assert.True(GameClient.RunUntil(() => (rMark = UnityEngine.Object.FindObjectsOfType<Unit_HitMark_Number>().FirstOrDefault(m => !m.UseHitAni && m.Text_Number.text == strGold)) != null, 5f));
            Assert.True(rMark.transform.localPosition.y < 0f);
        }
    }
}
