/*
 * Holds two integer currency amounts, gem and gold, which stay 0 unless set through the
 * constructor or the properties.
 */
namespace ION.Rule
{
	public class CMoneyBundle
	{
		// Memeber Variables
		private int m_uGem;
		private int m_uGold;

		// Constructor
		public CMoneyBundle()
		{
			m_uGem  = 0;
			m_uGold = 0;
		}

		public CMoneyBundle(int uGem, int uGold)
		{
			m_uGem  = uGem;
			m_uGold = uGold;
		}

		// Property
		public int Gem
		{
			set { m_uGem = value; }
			get { return m_uGem; }
		}

		public int Gold
		{
			set { m_uGold = value; }
			get { return m_uGold; }
		}
	}
}
