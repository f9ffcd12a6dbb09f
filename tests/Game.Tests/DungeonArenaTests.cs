using System.Collections.Generic;
using ION.Rule;
using ION.Simulation;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The arena's ranking as its view asks for it (CTOD_AVATAR_ARENA with the number of places):
    /// the accounts by combat points, each with its place; and the arena's score from the zone
    /// (PvpInfoRequest, ZTOC_PVP_INFO) for the two teams.
    /// </summary>
    public class DungeonArenaTests
    {
        [Fact]
        public void TheRankingListsTheAccountsByCombatPointsAndTheZoneTellsTheScore()
        {
            DungeonClient rClient = DungeonClient.Instance;
            Assert.True(rClient.Leave());
            rClient.Account.nCp = 70;
            Server.CServerAccount rOther = rClient.Town.World.CreateAccount(0, "Rival");
            rOther.nCp = 90;

            LIST_RANK_DATA[] aRank = null;
            rClient.Simulation.OnAvatarArena = (aList) => { aRank = aList; return true; };
            Assert.True(rClient.Simulation.SendAvatarArena(50));
            rClient.Town.Pump();
            Assert.NotNull(aRank);
            Assert.Equal(rOther.pkAccount, aRank[0].pkAccount);
            Assert.Equal(1, aRank[0].nRank);
            Assert.Equal(rClient.Account.pkAccount, aRank[1].pkAccount);
            Assert.Equal(70, aRank[1].nCp);
            Assert.Equal(2, aRank[1].nRank);

            Assert.True(rClient.Simulation.SendAvatarArena(1));
            rClient.Town.Pump();
            Assert.Single(aRank);

            List<CClientActor> ltMob = new List<CClientActor>();
            Assert.True(rClient.Enter(rClient.Town.Tables.Keys(TABLE_TYPE.DUNGEON_AREA)[0], ltMob), rClient.Trace());
            ZTOC_PVP_INFO? sInfo = null;
            rClient.Simulation.OnPvpInfo = (sPvp) => { sInfo = sPvp; };
            Assert.True(rClient.Simulation.SendPvpInfoRequest());
            Assert.True(rClient.Pump(() => sInfo.HasValue), rClient.Trace());
            Assert.Equal(2, sInfo.Value.nTeamCount);
        }
    }
}
