/*
 * Holds the item index read for one town block.
 */
using System;

namespace ION.Share
{
	public class CTownUnit
	{
		public CTownUnit(){}

		///
		///	Data Members
		///
		public UInt32 ItemIndex
		{
			get { return m_idxItem; }
			set { m_idxItem = value; }
		}

		private UInt32 m_idxItem;
	}
}
