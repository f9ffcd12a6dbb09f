using System.Collections.Generic;
using ION.Rule;
using ION.Simulation;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A fight in an area: the hero's blows (CTOZ_COMBAT_ATTACK) come back as the attack, the
    /// damage to the mob and at last its death (CCombatHandler); the last death clears the area.
    /// A mob's blows (sent by the actor that runs its AI) bring the hero down; revival, paid in
    /// gems, gives the hero its health back, and with too few gems the client gets LACK_GEM.
    /// </summary>
    public class DungeonFightTests
    {
        [Fact]
        public void TheHeroKillsTheMobsDiesAndRevives()
        {
            DungeonClient rClient = DungeonClient.Instance;
            Assert.True(rClient.Leave());
            List<CClientActor> ltMob = new List<CClientActor>();
            Assert.True(rClient.Enter(rClient.Town.Tables.Keys(TABLE_TYPE.DUNGEON_AREA)[0], ltMob), rClient.Trace());
            CClientAvatar rHero = rClient.Hero;

            foreach (CClientActor rMob in ltMob)
            {
                Assert.True(rClient.Fight(rHero, rMob), rClient.Trace());
                Assert.Equal(0, rMob.Hp.Current);
            }
            Assert.True(rClient.Pump(() => rClient.Count("OnAreaClear") == 1));
            Assert.Equal(ltMob.Count, rClient.Count("OnCombatDeath"));

            Assert.True(rClient.Fight(ltMob[0], rHero), rClient.Trace());
            Assert.Equal(CONDITION_TYPE.CONDITION_DEATH, rHero.ConditionType);

            rClient.Account.nGem = 0;
            Assert.True(rClient.Simulation.SendAvatarRevival(rHero.Self, 1, 0));
            Assert.True(rClient.Pump(() => rClient.Messages.Contains(SYSTEM_MESSAGE_TYPE.LACK_GEM)));
            Assert.Equal(CONDITION_TYPE.CONDITION_DEATH, rHero.ConditionType);

            rClient.Account.nGem = 10;
            Assert.True(rClient.Simulation.SendAvatarRevival(rHero.Self, 1, 0));
            Assert.True(rClient.Pump(() => rHero.ConditionType == CONDITION_TYPE.CONDITION_HEALTH));
            Assert.Equal(rHero.Hp.Maximum, rHero.Hp.Current);
            Assert.Equal(9, rClient.Account.nGem);
            Assert.Equal(9, rClient.Simulation.Land.Money.Gem);
        }
    }
}
