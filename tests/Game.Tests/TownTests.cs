using System.Linq;

using ION.Rule;
using ION.Simulation;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The town's jobs through the client's own Send* and handlers against the server stand-in.
    /// </summary>
    public class TownTests
    {
        [Fact]
        public void EnterOwnTown()
        {
            TownClient rClient = TownClient.Instance;
            Assert.NotNull(rClient.Land);
            Assert.Equal(rClient.Account.pkLand, rClient.Land.Self.Object);
            Assert.Equal(rClient.Account.nGold, rClient.Land.Money.Gold);
        }
    }
}
