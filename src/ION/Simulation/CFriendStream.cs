namespace ION.Simulation
{
    using System;
    using ION.Engine;
    using ION.Math;
    using ION.Rule;

    /// <summary>
    /// Friend stream that can be handled.
    /// </summary>
    public class CFriendStream : ISimulationStream
    {
        #region Member variables
        /// <summary>
        /// Player Account
        /// </summary>
        public uint pkAccount = 0;

        /// <summary>
        /// Sort Type
        /// </summary>
        public FRIEND_SORT_TYPE eSortType;

        /// <summary>
        /// State Type
        /// </summary>
        public FRIEND_STATE_TYPE eStateType;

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
        /// Platform Type
        /// </summary>
        public char cPlatform = 'U';

        /// <summary>
        /// Gender Type
        /// </summary>
        public char cGender = 'U';

        /// <summary>
        /// Gift DateTime
        /// </summary>
        public DateTime dtGift = DateTime.MinValue;

        /// <summary>
        /// Visit DateTime
        /// </summary>
        public DateTime dtVisit = DateTime.MinValue;
        #endregion
    }
}
