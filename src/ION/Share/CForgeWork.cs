/*
 * Holds the price of one forge step as a CMoneyBundle, set by CForgeWorkTable's reader and null
 * until a PROP_PRICE_BUY property is read.
 */
namespace ION.Share
{
    /// <summary>
    /// 대장간 단위 작업 데이터입니다.
    /// </summary>
    public class CForgeWork 
    {
        ION.Rule.CMoneyBundle       m_rExpensePrice;

        public CForgeWork()
        {
        }

        public ION.Rule.CMoneyBundle ExpensePrice
        {
            set { this.m_rExpensePrice = value; }
            get { return this.m_rExpensePrice; }
        }
    }
}
