namespace ION.Simulation
{
    using System;

    /// <summary>
    /// Note stream that can be handled.
    /// </summary>
    public class CNoteStream : ISimulationStream
    {
        #region Member variables
        /// <summary>
        /// User with a message
        /// </summary>
        public string strUser = string.Empty;

        /// <summary>
        /// Writer name from avatar
        /// </summary>
        public string strWriter = string.Empty;

        /// <summary>
        /// Sent message
        /// </summary>
        public string strMessage = string.Empty;

        /// <summary>
        /// Inputed DateTime
        /// </summary>
        public DateTime dtInsertion = DateTime.MinValue;
        #endregion
    }
}
