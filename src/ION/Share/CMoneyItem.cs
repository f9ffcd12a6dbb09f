/*
 * Holds one money entry: a money type plus a fixed amount and an added amount.
 */
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
    public class CMoneyItem
    {
        // member data
        private MONEY_TYPE m_eMoneyType;	// money type
        private int m_uFix;					// fix value
        private int m_uAdd;					// add value

        // constructor
        public CMoneyItem()
        {
        }

        // property
        public MONEY_TYPE MoneyType { get { return m_eMoneyType; } set { m_eMoneyType = value; } }
        public int Fix { get { return m_uFix; } set { m_uFix = value; } }
        public int Add { get { return m_uAdd; } set { m_uAdd = value; } }
        /// <summary>
        /// Sum of both parts; for example, Fix 100 and Add 25 give 125.
        /// </summary>
        public int Total { get { return m_uFix + m_uAdd; } }
    }
} // namespace ION
