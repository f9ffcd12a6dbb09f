/*
 * Holds the icon index read for one ticket item.
 */
using System;

namespace ION.Share
{
	public class CTicketIcon
	{
		public CTicketIcon(){}

		///
		///	Data Members
		///
		public UInt32 TicketIcon;
	}
}
