namespace ION.Simulation
{
    using System;
    using System.Collections.Generic;
    using ION.Math;

    /// <summary>
    /// Land stream that can be handled.
    /// </summary>
    public class CLandStream : ISimulationStream
    {
        #region Member variables
        /// <summary>
        /// Occupancy Block Index List
        /// </summary>
        public List<uint> ltBlock = null;

        /// <summary>
        /// Kind Block Index
        /// </summary>
        public uint idxKind = 0;

        /// <summary>
        /// Exploration Index
        /// </summary>
        public uint idxExploration = 0;

        /// <summary>
        /// Land Experience
        /// </summary>
        public CPointProxy pXp = null;

        /// <summary>
        /// Research Experience
        /// </summary>
        public CPointProxy pEp = null;

        /// <summary>
        /// Abilitys Experience
        /// </summary>
        public CPointProxy pCp = null;

        /// <summary>
        /// Revenue
        /// </summary>
        public CMoneyProxy pMoney = null;        

        /// <summary>
        /// Available Slot
        /// </summary>
        public int nSlot = 0;
        
        /// <summary>
        /// Account
        /// </summary>
        public string strUser = string.Empty;

        /// <summary>
        /// Land Master Nickname
        /// </summary>
        public string strNickname = string.Empty;

        /// <summary>
        /// Land Master Level
        /// </summary>
        public int uLevel = 1;

        /// <summary>
        /// Last change occupancy block DateTime
        /// </summary>
        public DateTime dtChange = DateTime.MinValue;
        #endregion
    }
}
