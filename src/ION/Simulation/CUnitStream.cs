namespace ION.Simulation
{
    using System;
    using ION.Engine;
    using ION.Math;
    using ION.Rule;

    /// <summary>
    /// Unit stream that can be handled.
    /// </summary>
    public class CUnitStream : ISimulationStream
    {
        #region Member variable
        /// <summary>
        /// Entity Index
        /// </summary>
        public uint idxItem = 0;

        /// <summary>
        /// State Type
        /// </summary>
        public UNIT_STATE_TYPE eStateType;

        /// <summary>
        /// Position Coordinates
        /// </summary>
        public CPoint3d pt3dLocation;

        /// <summary>
        /// Rotate Type
        /// </summary>
        public UNIT_ROTATE_TYPE eRotateType;

        /// <summary>
        /// DateTime State
        /// </summary>
        public DateTime dtState = DateTime.MinValue;

        /// <summary>
        /// Level
        /// </summary>
        public int uLevel = 1;

        /// <summary>
        /// Reward Condition
        /// </summary>
        public bool bReward = false;
        #endregion

        #region Function Public
        /// <summary>
        /// Sets a reward to the CUnitStream object.
        /// </summary>
        public bool SetReward()
        {
            #region Execute
            // Only a unit that is still building gets bReward set; upgrade, complete and run clear
            // it.
            switch (eStateType)
            {
                case UNIT_STATE_TYPE.UST_BUILDING:
                    {
                        bReward = true;
                        break;
                    }

                case UNIT_STATE_TYPE.UST_UPGRADE:
                case UNIT_STATE_TYPE.UST_COMPLETE:
                case UNIT_STATE_TYPE.UST_RUN:
                    {
                        bReward = false;
                        break;
                    }

                // Any other state leaves bReward unchanged and reports an error through
                // CDebugRule, returning false.
                default:
                    {
                        return CDebugRule.ErrorReturn(false);
                    }
            }

            return true;
            #endregion
        }
        #endregion
    }
}
