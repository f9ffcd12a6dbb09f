/*
 * Holds the text of one tip handed out by the tip text table.
 */
using System;

namespace ION.Share
{
	public class CTipText
	{
		public CTipText(){}

		///
		///	Data Member
		///
		public String Tip
		{
			set { m_strTip = value; }
			get { return m_strTip; }
		}

		private String m_strTip;
	}
}
