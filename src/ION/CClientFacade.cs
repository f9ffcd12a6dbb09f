/*
 * Drives the client once CClientBuilder has connected the components. StartUp and ShutDown go only
 * to the task component, and Tick is a coroutine that makes one update pass per frame. Every
 * property returns a singleton Instance, so the facade keeps no state of its own.
 */
using System.Collections;

using UnityEngine;

namespace ION
{
    using ION.Engine;
    using ION.Network;
    using ION.Link;
    using ION.Rule;
    using ION.Share;
    using ION.Simulation;
    using ION.Task;

    public class CClientFacade : CBaseObject
    {
        public CClientFacade()
        {
        }

        protected CClientOption ClientOption
        {
            get { return CClientOption.Instance; }
        }

        protected CClientShareComponent ShareComponent
        {
            get { return CClientShareComponent.Instance; }
        }

        protected CClientNetworkComponent NetworkComponent
        {
            get { return CClientNetworkComponent.Instance; }
        }

        protected CClientLinkComponent LinkComponent
        {
            get { return CClientLinkComponent.Instance; }
        }

        protected CClientSimulationComponent SimulationComponent
        {
            get { return CClientSimulationComponent.Instance; }
        }

        protected CClientTaskComponent TaskComponent
        {
            get { return CClientTaskComponent.Instance; }
        }

        protected CShareTimer Timer
        {
            get { return CShareTimer.Instance; }
        }

        public bool StartUp()
        {
            if (!this.TaskComponent.StartUp())
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        public void ShutDown()
        {
            this.TaskComponent.ShutDown();
        }

        /// <summary>
        /// Runs as an endless enumerator and yields null after each pass, so a Unity coroutine
        /// resumes it on the next frame. Share, link, simulation and task update in that order with
        /// the same timer. The network component is only queried here, not updated. The first
        /// Update that returns false logs an error and ends the coroutine for good.
        /// </summary>
        public IEnumerator Tick()
        {
            while (true)
            {
                // The timer advances on every pass, even while the login or valid-time check skips
                // the component updates.
                this.Timer.Tick();

                if (this.TaskComponent.IsLogin && this.NetworkComponent.WebManager.IsValidTime)
                {
                    // (1) Tick share component
                    if (!this.ShareComponent.Update(Timer))
                    {
                        CDebugRule.Error("CClientFacade::Tick() - 0");
                        break;
                    }

                    // (2) Tick link component
                    if (!this.LinkComponent.Update(this.Timer))
                    {
                        CDebugRule.Error("CClientFacade::Tick() - 1");
                        break;
                    }

                    // (3) Tick simulation component
                    if (!this.SimulationComponent.Update(this.Timer))
                    {
                        CDebugRule.Error("CClientFacade::Tick() - 2");
                        break;
                    }

                    // (4) Tick task component
                    if (!this.TaskComponent.Update(this.Timer))
                    {
                        CDebugRule.Error("CClientFacade::Tick(Timer) - 3");
                        break;
                    }
                }

                yield return null;
            }
        }
    }
}
