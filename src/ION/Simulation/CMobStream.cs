namespace ION.Simulation
{
    using System;
    using ION.Engine;
    using ION.Math;
    using ION.Rule;

    /// <summary>
    /// Mob stream that can be handled.
    /// </summary>
    public class CMobStream : ISimulationStream
    {
        #region Member variables
        /// <summary>
        /// Resource Index
        /// </summary>
        public uint idxKind = 0;
        #endregion
    }
}
