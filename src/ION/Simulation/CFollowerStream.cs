namespace ION.Simulation
{
    using System;
    using ION.Math;

    /// <summary>
    /// Follower stream that can be handled.
    /// </summary>
    public class CFollowerStream : ISimulationStream
    {
        #region Member variables
        /// <summary>
        /// Player Account
        /// </summary>
        public uint pkAccount = 0;

        /// <summary>
        /// User identifier
        /// </summary>
        public string strUser = string.Empty;

        /// <summary>
        /// Nickname
        /// </summary>
        public string strNickname = string.Empty;        

        /// <summary>
        /// Country Name
        /// </summary>
        public string strCountry = string.Empty;

        /// <summary>
        /// MAC addresses Hex String
        /// </summary>
        public string strMacAddress = string.Empty;

        /// <summary>
        /// Guest Account
        /// </summary>
        public bool bGuest = false;

        /// <summary>
        /// Avatar Level
        /// </summary>
        public int uLevel = 1;

        /// <summary>
        /// Cp
        /// </summary>
        public int uCp = 0;

        /// <summary>
        /// Platform Type
        /// </summary>
        public char cPlatform = 'U';

        /// <summary>
        /// Gender Type
        /// </summary>
        public char cGender = 'U';
        #endregion
    }
}
