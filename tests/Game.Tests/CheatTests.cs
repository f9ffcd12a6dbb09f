using System.Linq;
using ION.Simulation;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The cheat requests answered by the server stand-in, from the town. No view of the code sends them (its test
    /// buttons open client views only, in test mode), so each test calls the client's own SendCheat*; the client's
    /// cheat handler sets its state and refreshes no view, so the tests read the client's state.
    /// </summary>
    public class CheatTests
    {
        private static CClientSimulationComponent Simulation { get { return CClientSimulationComponent.Instance; } }

        [Fact]
        public void CheatMoneyAddsToTheLandsMoney()
        {
            GameClient.EnterTown();
            int nGem = Simulation.Land.Money.Gem;
            int nGold = Simulation.Land.Money.Gold;

            Assert.True(Simulation.SendCheatMoney(7, 300));
            Assert.True(GameClient.RunUntil(() => Simulation.Land.Money.Gold == nGold + 300, 5f));
            Assert.Equal(nGem + 7, Simulation.Land.Money.Gem);
        }

        [Fact]
        public void CheatItemLandAndHeroLevelReachTheClient()
        {
            GameClient.EnterTown();
            CClientAvatar rAvatar = Simulation.Land.AvatarInventory.IterateContent().OfType<CClientAvatar>().First();

            Assert.True(Simulation.SendCheatItem(5002));
            Assert.True(Simulation.SendCheatLand(4));
            Assert.True(Simulation.SendCheatAvatar(rAvatar.Self, 3));
            Assert.True(GameClient.RunUntil(() => Simulation.Land.ItemInventory.IterateContent().OfType<CClientItem>().Any(i => i.ItemIndex == 5002)
                && Simulation.Land.Level == 4 && rAvatar.Level == 3, 5f));
        }
    }
}
