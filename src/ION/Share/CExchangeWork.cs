/*
 * Holds the value type and the two lower levels of the exchange-work lookup. CExchangeWorkGrade
 * maps a uint step to a CExchangeWork carrying an Ep amount and a price, and CExchangeWorkEquip
 * maps a GRADE_TYPE to such a grade. Both containers accept each key once, returning false on a
 * repeat and keeping the first entry. Their lookups leave the ref argument unchanged on a miss.
 */
using System.Collections;

using UnityEngine;
using ION.Engine;
using ION.Rule;

namespace ION.Share
{
    public class CExchangeWork
    {
        private int m_uEp;
        /// <summary>
        /// Stays null until a PROP_PRICE_BUY property sets it, so a work read without a price has
        /// no money bundle.
        /// </summary>
        private CMoneyBundle m_rExchangePrice;

        public CExchangeWork()
        {
        }

        public int Ep
        {
            get { return m_uEp; }
            set { m_uEp = value; }
        }

        public CMoneyBundle ExchangePrice
        {
            get { return m_rExchangePrice; }
            set { m_rExchangePrice = value; }
        }
    }

    public class CExchangeWorkGrade
    {
        private Hashtable m_mapData = new Hashtable();

        public CExchangeWorkGrade()
        {
        }

        public bool AddData(uint idxStep, CExchangeWork rExchangeWork)
        {
            if (this.m_mapData.ContainsKey(idxStep))
            {
                return false;
            }

            this.m_mapData.Add(idxStep, rExchangeWork);

            return true;
        }

        public bool LookupData(uint idxStep, ref CExchangeWork rExchangeWork)
        {
            if (!this.m_mapData.ContainsKey(idxStep))
            {
                return false;
            }

            rExchangeWork = (CExchangeWork)m_mapData[idxStep];

            return true;
        }
    }

    public class CExchangeWorkEquip
    {
        private Hashtable m_mapData = new Hashtable();

        public CExchangeWorkEquip()
        {
        }

        public bool AddData(GRADE_TYPE eGradeType, CExchangeWorkGrade rWorkGrade)
        {
            if (this.m_mapData.ContainsKey(eGradeType))
            {
                return false;
            }

            this.m_mapData.Add(eGradeType, rWorkGrade);

            return true;
        }

        public bool LookupData(GRADE_TYPE eGradeType, ref CExchangeWorkGrade rWorkGrade)
        {
            if (!this.m_mapData.ContainsKey(eGradeType))
            {
                return false;
            }

            rWorkGrade = (CExchangeWorkGrade)this.m_mapData[eGradeType];

            return true;
        }
    }
}
