using ION;
using ION.Link;
using ION.Network;
using ION.Presentation;
using ION.Share;
using ION.Simulation;
using ION.Task;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The client's own build (GameMain.Awake's first step): each factory connects one component
    /// singleton to the one built before it.
    /// </summary>
    public class ClientBuildTests
    {
        [Fact]
        public void BuildConnectsEachComponentToTheOneBeforeIt()
        {
            CClientBuilder rBuilder = new CClientBuilder();

            Assert.True(rBuilder.Build(string.Empty));
            Assert.NotNull(rBuilder.Result);
            Assert.Same(CClientShareComponent.Instance, CClientNetworkComponent.Instance.Component);
            Assert.Same(CClientNetworkComponent.Instance, CClientLinkComponent.Instance.Component);
            Assert.Same(CClientLinkComponent.Instance, CClientSimulationComponent.Instance.Component);
            Assert.Same(CClientSimulationComponent.Instance, CClientTaskComponent.Instance.Component);
            Assert.Same(CClientTaskComponent.Instance, CClientPresentationComponent.Instance.Component);
        }
    }
}
