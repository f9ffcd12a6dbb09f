using System.Linq;
using ION;
using ION.Rule;
using ION.Simulation;
using Server;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class HeroTests
    {
        private readonly ITestOutputHelper m_rOutput;
        public HeroTests(ITestOutputHelper rOutput) { m_rOutput = rOutput; }

        [Fact]
        public void Probe()
        {
            HeroHarness.Login(9101);
            m_rOutput.WriteLine(string.Join(",", HeroHarness.Replies));
            m_rOutput.WriteLine("land " + (HeroHarness.Land != null) + " avatars " + (HeroHarness.Land != null ? HeroHarness.Land.AvatarInventory.IterateContent().Count().ToString() : "-"));
            Assert.NotNull(HeroHarness.Land);
        }
    }
}
