/*
 * Holds four settable values for one work entry: a sort type, a utilization type, an investment
 * time span and an icon index. Each property reads and writes its backing field directly, with no
 * checks.
 */
using System;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
    ////////////////////////////////////////////////////////////////////////////
    // WorkTable.cs
    //!***************************************************************************
    //! @date    2013/04/29 10:30
    //!***************************************************************************
    public class CWorkData
    {
        //! @field Member : Table Member
        //=======================================================================
        private WORK_SORT_TYPE   m_eSortType;
        private UTILIZATION_TYPE m_eUtilizationType;
        /// <summary>
        /// Stays TimeSpan.Zero until a value is assigned.
        /// </summary>
        private TimeSpan         m_rInvestmentSpan;
        /// <summary>
        /// Stored exactly as given, and zero until assigned.
        /// </summary>
        private uint             m_idxIcon;
        
        //! @desc Property
        //=======================================================================
        public WORK_SORT_TYPE SortType
        {
            get { return m_eSortType; }
            set { m_eSortType = value; }
        }
        public UTILIZATION_TYPE UtilizationType
        {
            get { return m_eUtilizationType; }
            set { m_eUtilizationType = value; }
        }
        public TimeSpan InvestmentSpan
        {
            get { return m_rInvestmentSpan; }
            set { m_rInvestmentSpan = value; }
        }
        public uint IconIndex
        {
            get { return m_idxIcon; }
            set { m_idxIcon = value; }
        }
    };
}
