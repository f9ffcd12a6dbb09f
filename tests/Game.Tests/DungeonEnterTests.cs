using System.Collections.Generic;
using ION.Rule;
using ION.Simulation;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Entering a dungeon area: the zone's enter event starts the client's load chain (item look,
    /// chest, skill, cooltime, dynashot, unit, spawn, friend, mission, item, publish), then the
    /// area's start attaches, spawns and publishes its mobs.
    /// </summary>
    public class DungeonEnterTests
    {
        [Fact]
        public void EnterLoadsTheHeroAndStartAttachesTheAreasMobs()
        {
            DungeonClient rClient = DungeonClient.Instance;
            uint idxArea = rClient.Town.Tables.Keys(TABLE_TYPE.DUNGEON_AREA)[0];
            List<CClientActor> ltMob = new List<CClientActor>();

            Assert.True(rClient.Enter(idxArea, ltMob), rClient.Trace());
            Assert.Equal(idxArea, rClient.Simulation.Area.AreaIndex);
            Assert.Equal(rClient.ServerHero.nHpMaximum, rClient.Hero.Hp.Maximum);
            Assert.Equal(2, rClient.Hero.SkillInventory.SizeContent());
            Assert.Equal(rClient.Account.nEp, rClient.Simulation.Land.Ep.Current);
        }
    }
}
