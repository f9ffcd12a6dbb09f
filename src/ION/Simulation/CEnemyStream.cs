namespace ION.Simulation
{

    /// <summary>
    /// Enemy stream that can be handled.
    /// </summary>
    public class CEnemyStream : ISimulationStream
    {
        #region Member variables
        /// <summary>
        /// Target Identity
        /// </summary>
        public CSimulationIdentity kTargetIdentity = null;

        /// <summary>
        /// Agro Sum
        /// </summary>
        public int uAgro = 0;
        #endregion
    }
}
