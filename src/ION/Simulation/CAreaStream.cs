namespace ION.Simulation
{
    using System;
    using ION.Engine;
    using ION.Math;
    using ION.Rule;

    /// <summary>
    /// Area stream that can be handled.
    /// </summary>
    public class CAreaStream : ISimulationStream
    {
        #region Member variables
        /// <summary>
        /// Area Index
        /// </summary>
        public uint idxArea = 0;

        /// <summary>
        /// Stage Index
        /// </summary>
        public uint idxStage = 0;

        /// <summary>
        /// Master Account
        /// </summary>
        public bool bMaster = false;
        #endregion
    }
}
