/*
 * Assembles the client's singleton components in a fixed chain, in which each factory connects one
 * component to the one built before it: share, network, link, simulation, task, then presentation.
 * Build stops at the first Connect that fails and returns false through CDebugRule.ErrorReturn,
 * which leaves every later component unconnected. The components are reached through their
 * Instance properties, so the builder keeps no state beyond the CClientFacade it returns from
 * Result, and that facade reads the same singletons.
 */
namespace ION
{
    using ION.Engine;
    using ION.Link;
    using ION.Network;
    using ION.Presentation;
    using ION.Rule;
    using ION.Share;
    using ION.Simulation;
    using ION.Task;

    public class CClientBuilder : CBaseObject
    {
        /// <summary>
        /// Created together with the builder, so Result returns the same object before Build, after
        /// a failed Build and after a successful one.
        /// </summary>
        private CClientFacade m_rClientFacade = new CClientFacade();

        public CClientBuilder()
        {
        }

        public CClientFacade Result
        {
            get { return this.m_rClientFacade; }
        }

        /// <summary>
        /// Each step hands the component from the previous step to the next factory, so this order
        /// has to be kept; a step placed ahead of its dependency would receive a component that has
        /// not been connected yet.
        /// </summary>
        public bool Build(string strFileName)
        {
            ////////////////////////////////////////////////////////////////////////////
            // (1) Share project's component build
            if (!this.BuildShareComponent())
            {
                return CDebugRule.ErrorReturn(false);
            }

            ////////////////////////////////////////////////////////////////////////////
            // (2) Network project's component build
            if (!this.BuildNetworkComponent())
            {
                return CDebugRule.ErrorReturn(false);
            }

            ////////////////////////////////////////////////////////////////////////////
            // (3) Link project's component build
            if (!this.BuildLinkComponent())
            {
                return CDebugRule.ErrorReturn(false);
            }

            ////////////////////////////////////////////////////////////////////////////
            // (4) Simulation project's component build
            if (!this.BuildSimulationComponent())
            {
                return CDebugRule.ErrorReturn(false);
            }

            ////////////////////////////////////////////////////////////////////////////
            // (5) Task project's component build
            if (!this.BuildTaskComponent())
            {
                return CDebugRule.ErrorReturn(false);
            }

            ////////////////////////////////////////////////////////////////////////////
            // (6) Presentation project's component build
            if (!this.BuildPresentationComponent())
            {
                return CDebugRule.ErrorReturn(false);
            }

            // Reached only after all six factories have connected.
            return true;
        }

        private bool BuildClientOption(string strFileName)
        {
            if (!CClientOption.Instance.Load(strFileName))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// First link in the chain: nothing is built before it, so its factory connects the share
        /// component alone.
        /// </summary>
        private bool BuildShareComponent()
        {
            CClientShareFactory rFactory = new CClientShareFactory();
            CDebugRule.Assert(rFactory != null);

            if (!rFactory.Connect(CClientShareComponent.Instance))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        private bool BuildNetworkComponent()
        {
            CClientNetworkFactory rFactory = new CClientNetworkFactory();
            CDebugRule.Assert(rFactory != null);

            // The share component connected in the previous step is passed in next to the network
            // component.
            if (!rFactory.Connect(CClientNetworkComponent.Instance, CClientShareComponent.Instance))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        private bool BuildLinkComponent()
        {
            CClientLinkFactory rFactory = new CClientLinkFactory();
            CDebugRule.Assert(rFactory != null);

            // Link depends on network, the component connected just before it.
            if (!rFactory.Connect(CClientLinkComponent.Instance, CClientNetworkComponent.Instance))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        private bool BuildSimulationComponent()
        {
            CClientSimulationFactory rFactory = new CClientSimulationFactory();
            CDebugRule.Assert(rFactory != null);

            if (!rFactory.Connect(CClientSimulationComponent.Instance, CClientLinkComponent.Instance))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        private bool BuildTaskComponent()
        {
            CClientTaskFactory rFactory = new CClientTaskFactory();
            CDebugRule.Assert(rFactory != null);

            if (!rFactory.Connect(CClientTaskComponent.Instance, CClientSimulationComponent.Instance))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Last link: presentation is connected to the task component, the one that CClientFacade
        /// later starts and ticks.
        /// </summary>
        private bool BuildPresentationComponent()
        {
            CClientPresentationFactory rFactory = new CClientPresentationFactory();
            CDebugRule.Assert(rFactory != null);

            if (!rFactory.Connect(CClientPresentationComponent.Instance, CClientTaskComponent.Instance))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }
    }
}
