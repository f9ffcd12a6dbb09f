namespace ION.Simulation
{
    using System;
    using System.Collections.Generic;
    using ION.Math;
    using ION.Rule;

    /// <summary>
    /// Item stream that can be handled.
    /// </summary>
    public class CItemStream : ISimulationStream
    {
        #region Member variables
        /// <summary>
        /// Entity Index
        /// </summary>
        public uint idxItem = 0;

        /// <summary>
        /// Acquisition Type
        /// </summary>
        public CAUSE_TYPE eCauseType;

        /// <summary>
        /// Level
        /// </summary>
        public int uLevel = 0;

        /// <summary>
        /// Item Quantity
        /// </summary>
        public int nNumber = 1;

        /// <summary>
        /// List of Stone
        /// </summary>
        public List<uint> ltSocket = null;

        /// <summary>
        /// Identification
        /// </summary>
        public bool bIdentify = false;

        /// <summary>
        /// Position
        /// </summary>
        public CPoint3d pt3dSource;

        /// <summary>
        /// Source Direction
        /// </summary>
        public float fDirection = 0f;
        #endregion

        #region Function Public
        /// <summary>
        /// Generates a socket in the CItemStream object.
        /// </summary>
        public void GenerateSocket()
        {
            #region Initialize
            // Any list already in ltSocket is replaced, not cleared, so earlier socket values are
            // dropped.
            ltSocket = new List<uint>();
            // Always five slots, each set to 0; readers that index ltSocket rely on this count
            // once GenerateSocket has run.
            for (int k = 0; k < 5; k++)
            {
                ltSocket.Add(0u);
            }
            #endregion
        }
        #endregion
    }
}
