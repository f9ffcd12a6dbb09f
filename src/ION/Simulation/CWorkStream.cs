namespace ION.Simulation
{
    using System;
    using ION.Engine;
    using ION.Math;
    using ION.Rule;

    /// <summary>
    /// Work stream that can be handled.
    /// </summary>
    public class CWorkStream : ISimulationStream
    {
        #region Member variables
        /// <summary>
        /// Work Index
        /// </summary>
        public uint idxWork = 0;

        /// <summary>
        /// Unit Identity
        /// </summary>
        public CSimulationIdentity kUnitIdentity = null;

        /// <summary>
        /// Avatar Identity
        /// </summary>
        public CSimulationIdentity kAvatarIdentity = null;

        /// <summary>
        /// DateTime Target
        /// </summary>
        public DateTime dtTarget = DateTime.MinValue;
        #endregion
    }
}
