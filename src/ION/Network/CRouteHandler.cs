/*
 * Holds one routed connection: a daemon type fixed at construction, the component set by Open, and
 * reader and writer queues. Readers are queued by the route manager's DequeueEvent and drained by
 * its DispatchEvent. Writers are handed straight to the component's OnClientRoute, tagged with
 * this handler's daemon type. Close empties both queues and drops the component, so Open must run
 * again before the next write.
 */
using System.Net.Sockets;
using System.Collections.Generic;
using UnityEngine;
using ION.Rule;
using ION.Engine;

namespace ION.Network
{
	/// <summary>
	/// Class CRouteHandler
	/// </summary>
	public class CRouteHandler : CBaseHandler
	{
		#region Member Variables
		private CClientNetworkComponent m_rNetworkComponent = null;
		private DAEMON_TYPE m_eDaemonType = DAEMON_TYPE.UNKNOWN;
		private Queue<CEventReader> m_queReader = new Queue<CEventReader>();
		/// <summary>
		/// EnqueueWriter never adds to this queue, so it is filled only if something outside these
		/// methods adds to it.
		/// </summary>
		private Queue<CEventWriter> m_queWriter = new Queue<CEventWriter>();
		#endregion

		#region Property
		protected CClientNetworkComponent NetworkComponent
		{
			get { return m_rNetworkComponent; }
			set { m_rNetworkComponent = value; }
		}
		#endregion

		#region Member Functions
		/// <summary>
		/// Function CRouteHandler::CRouteHandler
		/// </summary>
		public CRouteHandler(DAEMON_TYPE eDaemonType) 
		{ 
			m_eDaemonType = eDaemonType; 
		}

		/// <summary>
		/// Function CRouteHandler::Open
		/// </summary>
		public bool Open(CClientNetworkComponent rNetworkComponent)
		{
			CDebugRule.Assert(rNetworkComponent != null);
			// Always returns true; a null component is caught only by the assert.
			NetworkComponent = rNetworkComponent; return true;
		}

		/// <summary>
		/// Function CRouteHandler::Close
		/// </summary>
		public override void Close()
		{
			m_queReader.Clear(); m_queWriter.Clear();
			m_rNetworkComponent = null; return;
		}

		/// <summary>
		/// Function CRouteHandler::EnqueueReader
		/// </summary>
		public void EnqueueReader(CEventReader rInstruction)
		{
			CDebugRule.Assert(rInstruction != null);
			m_queReader.Enqueue(rInstruction);
		}

		/// <summary>
		/// Function CRouteHandler::DequeueReader
		/// </summary>
		public CEventReader DequeueReader()
		{
			// Throws InvalidOperationException on an empty queue, so callers check IsEmptyReader
			// first, as DispatchEvent does.
			return m_queReader.Dequeue();
		}
		
		/// <summary>
		/// Function CRouteHandler::IsEmptyReader
		/// </summary>
		public bool IsEmptyReader()
		{
				return m_queReader.Count > 0 ? false : true;
		}

		/// <summary>
		/// Function CRouteHandler::EnqueueWriter
		/// </summary>
		public void EnqueueWriter(CEventWriter rInstruction)
		{
			// Reads NetworkComponent, which is null before Open and after Close, so a write in
			// either state throws.
			NetworkComponent.OnClientRoute(m_eDaemonType, rInstruction);
		}
		
		/// <summary>
		/// Function CRouteHandler::DequeueWriter
		/// </summary>
		public CEventWriter DequeueWriter()
		{
			// Throws InvalidOperationException when the queue is empty; IsEmptyWriter is the check
			// to make first.
			return m_queWriter.Dequeue();
		}
		
		/// <summary>
		/// Function CRouteHandler::IsEmptyWriter
		/// </summary>
		public bool IsEmptyWriter()
		{
			return m_queWriter.Count > 0 ? false : true;
		}
		#endregion
	}
}
