/*
 * Plain holder for one skill work entry: its level, its EP value and its buy price, filled in by
 * the skill work table while loading.
 */
using ION.Rule;

namespace ION.Share
{
	public class CSkillWork
	{
		public CSkillWork() { }

		public byte Level
		{
			get { return m_uLevel; }
			set { m_uLevel = value; }
		}

		public int Ep
		{
			get { return m_uEp; }
			set { m_uEp = value; }
		}

		public CMoneyBundle BuyPrice
		{
			get { return m_rBuyPrice; }
			set { m_rBuyPrice = value; }
		}

		///
		///	Data Member
		///
		private byte					m_uLevel;
		private int						m_uEp;
		private CMoneyBundle			m_rBuyPrice;
	}
}
