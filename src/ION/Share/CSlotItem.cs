/*
 * Holds one slot item's money type and capacity, both set by the slot item table from the PROPERTY
 * nodes of an ITEM.
 */
namespace ION.Share
{
	public class CSlotItem
	{
		public CSlotItem() {}

		///
		///	Data Members
		///
		public ION.Rule.MONEY_TYPE MoneyType
		{
			get { return m_eMoneyType; }
			set { m_eMoneyType = value; }
		}

		public int Capacity
		{
			get { return m_nCapacity; }
			set { m_nCapacity = value; }
		}

		private ION.Rule.MONEY_TYPE m_eMoneyType;
		private int m_nCapacity;
	}
}
