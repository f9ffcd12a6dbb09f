namespace ION.Simulation
{
    using System;
    using System.Diagnostics;
    using ION.Rule;

    /// <summary>
    /// CUpgradeProxy class that can be handled.
    /// </summary>
    public class CUpgradeProxy
    {
        #region Member variables
        /// <summary>
        /// Both values start at zero until SetUpgrade or a setter assigns them.
        /// </summary>
        private uint m_idxNext = 0;
        private int m_nSeat = 0;
        #endregion

        #region Constructor
        /// <summary>
        /// CUpgradeProxy object constructor.
        /// </summary>
        [DebuggerHidden]
        public CUpgradeProxy()
        {
        }

        /// <summary>
        /// CUpgradeProxy object constructor.
        /// </summary>
        [DebuggerHidden]
        public CUpgradeProxy(AVATAR_UPGRADE sUpgrade)
        {
            SetUpgrade(sUpgrade);
        }

        /// <summary>
        /// CUpgradeProxy object constructor.
        /// </summary>
        [DebuggerHidden]
        public CUpgradeProxy(uint idxNext, int nSeat)
        {
            SetUpgrade(idxNext, nSeat);
        }
        #endregion

        #region Property
        /// <summary>
        /// Next Index
        /// </summary>
        public uint KindIndex
        {
            [DebuggerHidden]
            get { return m_idxNext; }

            [DebuggerHidden]
            set { m_idxNext = value; }
        }

        /// <summary>
        /// Seat
        /// </summary>
        public int Seat
        {
            [DebuggerHidden]
            get { return m_nSeat; }

            [DebuggerHidden]
            set { m_nSeat = value; }
        }        
        #endregion

        #region Function Public
        /// <summary>
        /// Sets a upgrade to the CUpgradeProxy object.
        /// </summary>
        public void SetUpgrade(AVATAR_UPGRADE sUpgrade)
        {
            #region Set
            // Copies the two fields out of the struct, so later changes to sUpgrade do not reach
            // this object.
            KindIndex = sUpgrade.idxNext;
            Seat = sUpgrade.nSeat;
            #endregion
        }

        /// <summary>
        /// Sets a upgrade to the CUpgradeProxy object.
        /// </summary>
        public void SetUpgrade(uint idxNext, int nSeat)
        {
            #region Set
            KindIndex = idxNext;
            Seat = nSeat;
            #endregion
        }
        #endregion
    }
}
