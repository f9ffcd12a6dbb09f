using ION;
using ION.Simulation;
using ION.Task;
using Xunit;

namespace Game.Tests
{
    public class AccountTests
    {
        [Fact]
        public void Probe()
        {
            AccountHarness.Start();
            Assert.True(CClientTaskComponent.Instance.ConnectDomain());
            Assert.True(CClientSimulationComponent.Instance.SendAccountLogin(7001));
            Assert.True(AccountHarness.Until(() => CClientOption.Instance.AccountKey == 7001));
            AccountHarness.Frames(200);
            Assert.NotNull(CClientSimulationComponent.Instance.Land);
        }
    }
}
