/*
 * Holds a single gem amount behind a plain get-and-set property.
 */
using ION.Engine;
using ION.Rule;

namespace ION.Share
{
	public class CGemPrice
	{
		private int m_uGem;
		// Constructor
		public CGemPrice()
		{
		}
		// Property
		public int Gem
		{
			get { return m_uGem; }
			set { m_uGem = value; }
		}
	}
}
