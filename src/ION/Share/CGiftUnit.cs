/*
 * Holds one gift entry: an inclusive Min to Max range of totals and the item index that
 * CGiftUnitTable.LookupData returns for totals in that range.
 */
namespace ION.Share
{
    /// <summary>
    /// 선물 하나에 대한 데이터입니다.
    /// </summary>
    public class CGiftUnit
    {
        int m_nMin;
        int m_nMax;
        uint m_idxItem;


        public CGiftUnit()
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
        public uint ItemIndex
        {
            set { m_idxItem = value; }
            get { return m_idxItem; }
        }
    }
}
