namespace ION.Task
{
    using System.Diagnostics;
    using ION.Engine;
    using ION.Link;
    using ION.Network;
    using ION.Rule;
    using ION.Share;
    using ION.Simulation;

    /// <summary>
    /// CClientTaskFactory class that can be handled.
    /// </summary>
    public class CClientTaskFactory : CBaseObject
    {
        #region Constructor
        /// <summary>
        /// CClientTaskFactory object constructor.
        /// </summary>
        [DebuggerHidden]
        public CClientTaskFactory()
        {
        }
        #endregion

        #region Function Public
        /// <summary>
        /// Connect to the CClientTaskComponent object 
        /// </summary>
        public bool Connect(CClientTaskComponent rTaskComponent, IComponent rSimulationComponent)
        {
            #region Required condition
            // Assigns the simulation component that StartUp, Execute and ShutDown forward to; it
            // must be called before StartUp.
            CDebugRule.Assert(rTaskComponent != null);
            CDebugRule.Assert(rSimulationComponent != null);
            #endregion

            // Any component already attached is replaced without being shut down.
            rTaskComponent.Component = rSimulationComponent;

            return true;
        }
        #endregion
    }
}
