/*
 * Holds per-connection state for network handlers: a ping counter with a limit of 7, the time
 * after which the next ping request is due, the measured delay to the server clock, and the flags
 * for a reserved connect and a forced close. Ping times are renewed 3 seconds ahead of the current
 * time. The delay is measured against a server tick passed in by the caller.
 */
using System;
using UnityEngine;
using ION.Rule;

namespace ION.Network
{
	/// <summary>
	/// Class CNetworkHandler
	/// </summary>
	public class CNetworkHandler : CBaseHandler
	{
		#region Member Variables
		private CClientNetworkComponent m_rNetworkComponent = null;
		private int m_nPing = 0;
		private DateTime m_sPingTime;
		private bool m_bReserveConnect = false;
		private bool m_bForcedClose = false;
		private TimeSpan m_sDelaySpan = new TimeSpan(0);
		#endregion

		#region Property
		public TimeSpan DelaySpan
		{
			get { return m_sDelaySpan; }
		}

		public bool IsValidCount
		{
			// True while fewer than 7 pings are counted, so it turns false once UpdatePingCount
			// reaches 7.
			get { return m_nPing < 7 ? true : false; }
		}

		public bool IsRequestTime
		{
			// The time starts at DateTime.MinValue, so this is true before any ping time is set
			// and then true again 3 seconds after each ClearPingTime or UpdatePingTime.
			get { return m_sPingTime < DateTime.Now ? true : false; }
		}

		public bool IsReserveConnect
		{
			get { return m_bReserveConnect; }
			set { m_bReserveConnect = value; }
		}

		public bool IsForcedClose
		{
			get { return m_bForcedClose; }
			set { m_bForcedClose = value; }
		}

		protected CClientNetworkComponent NetworkComponent
		{
			get { return m_rNetworkComponent; }
			set { m_rNetworkComponent = value; }
		}
		#endregion

		#region Member Functions
		/// <summary>
		/// Function CNetworkHandler::ClearPingCount
		/// </summary>
		public void ClearPingCount()
		{
			m_nPing = 0;
		}

		/// <summary>
		/// Function CNetworkHandler::UpdatePingCount
		/// </summary>
		public bool UpdatePingCount()
		{
			// Starting from 0, six calls return true and the seventh returns false. After that the
			// count stops at 8, and those later calls return true.
			if (m_nPing <= 7) {
				m_nPing++;
			}

			return m_nPing == 7 ? false : true;
		}

		/// <summary>
		/// Function CNetworkHandler::ClearPingTime
		/// </summary>
		public void ClearPingTime()
		{
			// Resets the counter and schedules the next request, unlike ClearPingCount, which
			// leaves the time alone.
			m_nPing = 0; m_sPingTime = DateTime.Now.AddSeconds(3);
		}

		/// <summary>
		/// Function CNetworkHandler::UpdatePingTime
		/// </summary>
		public void UpdatePingTime()
		{
			m_sPingTime = DateTime.Now.AddSeconds(3);
		}

		/// <summary>
		/// Function CNetworkHandler::UpdateDelayTime
		/// </summary>
		public void UpdateDelayTime(long lTick)
		{
			DateTime sServerTime = new DateTime(lTick); CDebugRule.Assert(true);
			// Local now minus server time. A server tick 2 seconds behind the local clock gives +2
			// s, and a tick outside the DateTime range makes the constructor throw
			// ArgumentOutOfRangeException.
			m_sDelaySpan = DateTime.Now.Subtract(sServerTime);
		}
		#endregion
	}
}
