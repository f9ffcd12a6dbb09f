using System.Collections.Generic;
using ION.Rule;
using ION.Simulation;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Entering dungeon areas the way the town page does (lobby explore, area ready, zone accept,
    /// area open): the zone's enter event starts the client's load chain (item look, chest, skill,
    /// cooltime, dynashot, unit, spawn, friend, mission, item, publish), then the area's start
    /// attaches, spawns and publishes its mobs. An area costs an energy point; without one the
    /// zone refuses it and the client gets its LACK_EP message.
    /// </summary>
    public class DungeonEnterZoneTests
    {
        [Fact]
        public void TwoAreasLoadTheHeroAndTheirMobsAndNoEnergyIsRefused()
        {
            DungeonClient rClient = DungeonClient.Instance;
            Assert.True(rClient.Leave());
            List<uint> ltArea = rClient.Town.Tables.Keys(TABLE_TYPE.DUNGEON_AREA);
            List<CClientActor> ltMob = new List<CClientActor>();

            int nEp = rClient.Account.nEp;
            Assert.True(rClient.Enter(ltArea[0], ltMob), rClient.Trace());
            Assert.Equal(ltArea[0], rClient.Simulation.Area.AreaIndex);
            Assert.Equal(rClient.ServerHero.nHpMaximum, rClient.Hero.Hp.Maximum);
            Assert.Equal(2, rClient.Hero.SkillInventory.SizeContent());
            Assert.Equal(nEp - 1, rClient.Simulation.Land.Ep.Current);
            Assert.True(rClient.Leave(), rClient.Trace());

            rClient.Account.nEp = 0;
            Assert.False(rClient.Enter(ltArea[1], ltMob));
            Assert.Contains(SYSTEM_MESSAGE_TYPE.LACK_EP, rClient.Messages);
            Assert.Null(rClient.Simulation.Area);
            Assert.True(rClient.Leave());

            rClient.Account.nEp = 5;
            Assert.True(rClient.Enter(ltArea[1], ltMob), rClient.Trace());
            Assert.Equal(ltArea[1], rClient.Simulation.Area.AreaIndex);
            Assert.Equal(4, rClient.Simulation.Land.Ep.Current);
        }
    }
}
