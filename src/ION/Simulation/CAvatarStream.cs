namespace ION.Simulation
{
    using System;
    using ION.Engine;
    using ION.Math;
    using ION.Rule;

    /// <summary>
    /// Avatar stream that can be handled.
    /// </summary>
    public class CAvatarStream : ISimulationStream
    {
        #region Member variables
        /// <summary>
        /// Owner Identity
        /// </summary>
        public CSimulationIdentity kOwnerIdentity = null;

        /// <summary>
        /// Resource Index
        /// </summary>
        public uint idxKind = 0;

        /// <summary>
        /// Nickname
        /// </summary>
        public string strNickname = string.Empty;
        #endregion
    }
}
