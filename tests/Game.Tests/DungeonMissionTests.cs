using System.Collections.Generic;
using ION.Rule;
using ION.Simulation;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A dungeon mission (the dungeon mission table names it for the area): acquired for the hero
    /// in town, its dungeon-clear goal is met by the area's result (CGateHandler.OnAreaResult,
    /// PerformDungeonClear) and the goal's step goes to the domain (CTOD_MISSION_GOAL). Another
    /// area's clear does not count for it.
    /// </summary>
    public class DungeonMissionTests
    {
        [Fact]
        public void ClearingTheMissionsAreaMeetsItsGoalAndAnotherAreaDoesNot()
        {
            DungeonClient rClient = DungeonClient.Instance;
            Assert.True(rClient.Leave());
            List<uint> ltArea = rClient.Town.Tables.Keys(TABLE_TYPE.DUNGEON_AREA);
            ION.Share.CDungeonMissionTable rMissionTable = null;
            Assert.True(ION.Share.CClientShareComponent.Instance.LookupTable(TABLE_TYPE.DUNGEON_MISSION, ref rMissionTable));

            // The hero holds the area's dungeon mission (given on the server, loaded by the client's
            // own mission load).
            ION.Share.CDungeonMission rDungeonMission = null;
            Assert.True(rMissionTable.LookupData(ltArea[0], ref rDungeonMission));
            List<uint>.Enumerator rEnumerator = rDungeonMission.MissionEnumer;
            Assert.True(rEnumerator.MoveNext());
            uint MISSION = rEnumerator.Current;
            Server.CServerMission rGiven = new Server.CServerMission();
            rGiven.pkMission = rClient.Town.World.NextKey();
            rGiven.pkAvatar = rClient.ServerHero.pkAvatar;
            rGiven.idxMission = MISSION;
            rGiven.ltGoal.Add(new Server.CServerGoal { idxGoal = 4 });
            rClient.Account.mapMission[rGiven.pkMission] = rGiven;
            Assert.True(rClient.Simulation.SendMissionLoad());
            rClient.Town.Pump();
            CClientMission rMission = null;
            foreach (CClientMission rEntry in rClient.Simulation.Land.MissionInventory.IterateContent()) { if (rEntry.MissionIndex == MISSION) { rMission = rEntry; } }
            Assert.NotNull(rMission);
            CClientGoal rGoal = null;
            foreach (CClientGoal rEntry in rMission.GoalInventory.IterateContent()) { rGoal = rEntry; }
            Assert.NotNull(rGoal);

            foreach (uint idxArea in new uint[] { ltArea[1], ltArea[0] })
            {
                Assert.True(rClient.Leave());
                List<CClientActor> ltMob = new List<CClientActor>();
                Assert.True(rClient.Enter(idxArea, ltMob), rClient.Trace());
                foreach (CClientActor rMob in ltMob) { Assert.True(rClient.Fight(rClient.Hero, rMob), rClient.Trace()); }
                int nResult = rClient.Count("OnAreaResult");
                Assert.True(rClient.Simulation.SendAreaComplete(rClient.Hero.Self, rClient.Simulation.Area.Self));
                Assert.True(rClient.Pump(() => rClient.Count("OnAreaResult") == nResult + 1), rClient.Trace());
                rClient.Town.Pump();
                Assert.Equal(idxArea == ltArea[0] ? 1 : 0, rGoal.Step);
            }
            Server.CServerMission rServerMission = null;
            Assert.True(rClient.Account.mapMission.TryGetValue(rMission.Self.Object, out rServerMission));
            Assert.Equal(rGoal.Step, rServerMission.ltGoal.Find(g => g.idxGoal == rGoal.GoalIndex).nStep);
        }
    }
}
