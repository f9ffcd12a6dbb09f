/*
 * Holds one attendance reward, made of a gem count, a gold count and an item bundle. The class
 * only stores these values and does no loading or checking of its own.
 */
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	public class CDailyReward
	{
        // --------------------------------------------------------------
        // @brief : 출석 보상 젬
        // --------------------------------------------------------------
		private int m_uGem;
        public int Gem { get { return m_uGem; } set { m_uGem = value; } }
        
        // --------------------------------------------------------------
        // @brief : 출석 보상 골드
        // --------------------------------------------------------------
        private int m_uGold;        
        public int Gold { get { return m_uGold; } set { m_uGold = value; } }
        
        // --------------------------------------------------------------
        // @brief : 출석 보상 아이템 묶음
        // --------------------------------------------------------------
		private CItemBundle m_rItemBundle;
		/// <summary>
		/// Null until a caller assigns a bundle.
		/// </summary>
		public CItemBundle ItemBundle { get { return m_rItemBundle; } set { m_rItemBundle = value; } }
	}
}
