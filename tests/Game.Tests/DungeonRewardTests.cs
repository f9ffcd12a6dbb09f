using System.Collections.Generic;
using ION.Rule;
using ION.Simulation;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A cleared area's end (as the clear and reward popups send it): the completion comes back as
    /// the area's result, the reward pays gold and experience once, and the chest the area kept
    /// (its gacha inventory) opens into an item of the land. Completing an area whose mobs live
    /// is refused.
    /// </summary>
    public class DungeonRewardTests
    {
        [Fact]
        public void AClearedAreaGivesItsResultRewardAndChest()
        {
            DungeonClient rClient = DungeonClient.Instance;
            Assert.True(rClient.Leave());
            List<CClientActor> ltMob = new List<CClientActor>();
            uint idxArea = rClient.Town.Tables.Keys(TABLE_TYPE.DUNGEON_AREA)[1];
            Assert.True(rClient.Enter(idxArea, ltMob), rClient.Trace());
            CClientAvatar rHero = rClient.Hero;
            CClientArea rArea = rClient.Simulation.Area;

            rClient.Messages.Clear();
            Assert.True(rClient.Simulation.SendAreaComplete(rHero.Self, rArea.Self));
            Assert.True(rClient.Pump(() => rClient.Messages.Contains(SYSTEM_MESSAGE_TYPE.AREA_INVALID)));

            foreach (CClientActor rMob in ltMob) { Assert.True(rClient.Fight(rHero, rMob), rClient.Trace()); }
            Assert.True(rClient.Pump(() => rArea.GachaInventory.SizeContent() == 1), rClient.Trace());

            Assert.True(rClient.Simulation.SendAreaComplete(rHero.Self, rArea.Self));
            Assert.True(rClient.Pump(() => rClient.Count("OnAreaResult") == 1), rClient.Trace());

            int nGold = rClient.Simulation.Land.Money.Gold;
            int nItem = rClient.Simulation.Land.ItemInventory.SizeContent();
            Assert.True(rClient.Simulation.SendAreaReward(rHero, rArea.Self, idxArea));
            foreach (CClientItem rItem in rArea.GachaInventory.IterateContent())
            {
                Assert.True(rClient.Simulation.SendAreaChest(rHero, rArea.Self, rItem.Self));
            }
            Assert.True(rClient.Pump(() => rClient.Simulation.Land.ItemInventory.SizeContent() == nItem + 1), rClient.Trace());
            Assert.True(rClient.Simulation.Land.Money.Gold > nGold);
            Assert.True(rHero.Xp.Current > 0);
        }
    }
}
