using System.Collections.Generic;
using ION.Rule;
using ION.Simulation;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A potion bought in town (the shop's own request) and drunk in an area as the potion button
    /// sends it (CTOZ_ITEM_USE): each use takes one from the land's stack and gives the hero its
    /// health back; with the stack gone the zone refuses the item (ITEM_INVALID).
    /// </summary>
    public class DungeonPotionTests
    {
        [Fact]
        public void EachPotionHealsTheHeroAndTakesOneFromTheStack()
        {
            DungeonClient rClient = DungeonClient.Instance;
            Assert.True(rClient.Leave());
            const uint POTION = 3001;
            Assert.True(rClient.Simulation.SendShopBuy(POTION, MONEY_TYPE.MONEY_GOLD, 2, false));
            rClient.Town.Pump();
            CClientItem rPotion = null;
            foreach (CClientItem rItem in rClient.Simulation.Land.ItemInventory.IterateContent()) { if (rItem.ItemIndex == POTION) { rPotion = rItem; } }
            Assert.NotNull(rPotion);
            Assert.Equal(2, rPotion.Number);

            List<CClientActor> ltMob = new List<CClientActor>();
            Assert.True(rClient.Enter(rClient.Town.Tables.Keys(TABLE_TYPE.DUNGEON_AREA)[0], ltMob), rClient.Trace());
            CClientAvatar rHero = rClient.Hero;
            POINT_3D<float> pt3dHere = new POINT_3D<float>();

            for (int nLeft = 1; nLeft >= 0; --nLeft)
            {
                int nHp = rHero.Hp.Current;
                Assert.True(rClient.Simulation.SendCombatAttack(ltMob[0].Self, rHero.Self, pt3dHere, 0f, pt3dHere, 0, 1f, 1f));
                Assert.True(rClient.Pump(() => rHero.Hp.Current < nHp), rClient.Trace());

                Assert.True(rClient.Simulation.SendItemUse(rHero, rPotion.Self));
                Assert.True(rClient.Pump(() => rHero.Hp.Current == rHero.Hp.Maximum && rPotion.Number == nLeft), rClient.Trace());
            }

            rClient.Messages.Clear();
            Assert.True(rClient.Simulation.SendItemUse(rHero, rPotion.Self));
            Assert.True(rClient.Pump(() => rClient.Messages.Contains(SYSTEM_MESSAGE_TYPE.ITEM_INVALID)));
        }
    }
}
