namespace ION.Simulation
{
    using System;
    using ION.Math;
    using ION.Rule;

    /// <summary>
    /// Cooltime stream that can be handled.
    /// </summary>
    public class CCooltimeStream : ISimulationStream
    {
        #region Member variables
        /// <summary>
        /// Cooltime Index
        /// </summary>
        public uint idxCooltime = 0;

        /// <summary>
        /// DateTime Target
        /// </summary>
        public DateTime dtTarget = DateTime.MinValue;
        #endregion
    }
}
