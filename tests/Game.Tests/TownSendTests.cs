using ION;
using ION.Simulation;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The land's grow request: the client sends it only after the zone tells of the land's growth in a dungeon
    /// (CPlayHandler.OnAvatarLand, ZTOC_AVATAR_LAND), which the zone stand-in never sends; so the test calls the
    /// client's own SendLandGrow from the town, and the server keeps the land's new level.
    /// </summary>
    public class TownSendTests
    {
        [Fact]
        public void TheLandsGrowReachesTheServer()
        {
            GameClient.EnterTown();
            CClientSimulationComponent rSim = CClientSimulationComponent.Instance;
            Server.CServerAccount rAccount = Server.Program.World.LookupAccount(CClientOption.Instance.AccountKey);
            int nLevel = rSim.Land.Level + 1;
            Assert.True(rSim.SendLandGrow(nLevel));
            Assert.True(GameClient.RunUntil(() => rAccount.nLevel == nLevel, 5f));
        }
    }
}
