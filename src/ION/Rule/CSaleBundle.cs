/*
 * Holds an item index, money type and quantity. The parameterless constructor sets index and
 * quantity to 0 and leaves MoneyType at its zero value; the three-argument constructor copies all
 * values as given.
 */
namespace ION.Rule
{
    /// <summary> 판매 정보 번들 </summary>
    public class CSaleBundle
    {
        public CSaleBundle()
        {
            m_idxItem = 0;
            m_nNumber = 0;
        }
        
        public CSaleBundle( uint idxItem, MONEY_TYPE eMoneyType, int nNumber )
        {
            m_idxItem = idxItem;
            m_eMoneyType = eMoneyType;
            m_nNumber = nNumber;
        }

        /// <summary> 인덱스 </summary>
		private uint m_idxItem;
		public uint ItemIndex { get { return m_idxItem; } set { m_idxItem = value; } }
        
		/// <summary> 재화 타입 </summary>
		private MONEY_TYPE m_eMoneyType;
		public MONEY_TYPE MoneyType { get { return m_eMoneyType; } set { m_eMoneyType = value; } }
        
		/// <summary> 수량 </summary>
		private int m_nNumber;
		public int Number { get { return m_nNumber; } set { m_nNumber = value; } }
    };
}
