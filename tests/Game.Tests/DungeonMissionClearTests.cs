using System.Collections.Generic;
using System.Linq;
using ION.Rule;
using ION.Simulation;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The area's dungeon mission (the dungeon mission table names mission 3 for area 201), held by the
    /// hero (the client's acquire request), has its dungeon-clear goal met when the area is fought to its
    /// end through the player (the clear popup, the area's result: CGateHandler.OnAreaResult), and the
    /// goal's step goes to the domain, which finds the goal met.
    /// </summary>
    public class DungeonMissionClearTests
    {
        [Fact]
        public void ClearingTheMissionsAreaMeetsItsGoal()
        {
            GameClient.EnterTown();
            CClientSimulationComponent rSim = DungeonPlayer.Simulation;
            CClientAvatar rAvatar = rSim.Land.AvatarInventory.IterateContent().OfType<CClientAvatar>().First();
            Assert.True(rSim.SendMissionAcquire(3, rAvatar.Self));
            CClientMission rMission = null;
            Assert.True(GameClient.RunUntil(() => (rMission = rSim.Land.MissionInventory.IterateContent().OfType<CClientMission>().FirstOrDefault(m => m.MissionIndex == 3)) != null, 5f));
            CClientGoal rGoal = rMission.GoalInventory.IterateContent().OfType<CClientGoal>().Single();
            Assert.Equal(0, rGoal.Step);

            List<CClientActor> ltMob = DungeonPlayer.Enter(201);
            DungeonPlayer.Kill(ltMob);
            // The room's second stage, its boss's.
            Assert.True(GameClient.RunUntil(() => (ltMob = DungeonPlayer.Mobs().Where(m => m.ConditionType != CONDITION_TYPE.CONDITION_DEATH).ToList()).Count == 1, 10f));
            DungeonPlayer.Kill(ltMob);
            // The domain judges the goal met by its table (a clear's first step): the mission is done.
            Assert.True(GameClient.RunUntil(() => rGoal.Step == 1 && rMission.IsComplete(), 5f));
        }
    }
}
