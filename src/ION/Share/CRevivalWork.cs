/*
 * Holds a single integer Ep value with a plain getter and setter.
 */
namespace ION.Share
{
	using ION.Engine;
	using ION.Rule;

	public class CRevivalWork
	{
		private int		m_uEp;
		
		public CRevivalWork ()
		{
		}

		#region Method
		public int Ep
		{
			get { return m_uEp; }
			set { m_uEp = value; }
		}
		#endregion
	}
}
