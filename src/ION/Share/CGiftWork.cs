/*
 * Holds one gift price band: an inclusive Min to Max range of totals and the CMoneyBundle cost
 * that CGiftWorkTable.LookupData returns for totals inside it.
 */
namespace ION.Share
{
    /// <summary>
    /// 선물 단위 작업 데이터입니다.
    /// </summary>
    public class CGiftWork
    {
        int m_nMin;
        int m_nMax;
        ION.Rule.CMoneyBundle m_rExpensePrice;

        public CGiftWork()
        {
        }

        public int Min
        {
            set { m_nMin = value; }
            get { return m_nMin; }
        }
        public int Max
        {
            set { m_nMax = value; }
            get { return m_nMax; }
        }
        public ION.Rule.CMoneyBundle ExpensePrice
        {
            set { m_rExpensePrice = value; }
            get { return m_rExpensePrice; }
        }
    }
}
