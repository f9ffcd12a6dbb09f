/*
 * Three plain holders of goal conditions: an item index with a count, a role type with a level,
 * and a sort type with a count. They do no checking; whoever fills and reads them decides what the
 * numbers mean.
 */
using System;

using ION.Rule;

namespace ION.Share
{
    /*! @class CUnitSetupGoal
        @brief  유닛 설치시 체크하는 목표 조건
    */
    public class CUnitSetupGoal
    {
        private uint m_idxItem = 0;
        private int m_nNumber = 0;

        public CUnitSetupGoal()
        {
        }

        public uint ItemIndex
        {
            get { return m_idxItem; }
            set { m_idxItem = value; }
        }

        public int Number
        {
            get { return m_nNumber; }
            set { m_nNumber = value; }
        }
    }

    /*! @class CUnitUpgradeGoal
        @brief  유닛 업그레이드시 체크하는 목표 조건
    */
    public class CUnitUpgradeGoal
    {
        /// <summary>
        /// There is no initializer, so the role starts at the enum's zero value, whatever member
        /// that is.
        /// </summary>
        private UNIT_ROLE_TYPE m_eRoleType;
        private int m_nLevel = 0;

        public CUnitUpgradeGoal()
        {
        }

        public UNIT_ROLE_TYPE RoleType
        {
            get { return m_eRoleType; }
            set { m_eRoleType = value; }
        }

        public int Level
        {
            get { return m_nLevel; }
            set { m_nLevel = value; }
        }
    }

    /*! @class CUnitGainGoal
        @brief  유닛 획득시 체크하는 목표 조건
    */
    public class CUnitGainGoal
    {
        /// <summary>
        /// This also starts at the enum's zero value until it is set.
        /// </summary>
        private UNIT_SORT_TYPE m_eSortType;
        private int m_nNumber = 0;

        public CUnitGainGoal()
        {
        }

        public UNIT_SORT_TYPE SortType
        {
            get { return m_eSortType; }
            set { m_eSortType = value; }
        }

        public int Number
        {
            get { return m_nNumber; }
            set { m_nNumber = value; }
        }
    }
}
