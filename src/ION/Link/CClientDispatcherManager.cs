/*
 * Sends each instruction to a handler delegate found by its opcode. Connect keeps the link
 * component, and Disconnect empties the handler table and drops that reference.
 */
using System;
using System.Collections;

using ION.Rule;
using ION.Engine;

namespace ION.Link
{
	public class CClientDispatcherManager : CBaseObject
	{
		#region ////////// < Public > //////////
		#region < Delegate >
		public delegate bool EventDelegate(CInstruction rInstruction);
        #endregion
        #endregion

        #region ////////// < Private > //////////
		private CClientLinkComponent	m_rLinkComponent	= null;
		#endregion

        #region ////////// < Protected > //////////
		/// <summary>
		/// Keys are OPCODE_TYPE values and values are EventDelegate instances. Execute casts each
		/// value back, so every entry must be of that delegate type.
		/// </summary>
		protected Hashtable		m_mapEvent		= new Hashtable();
		#endregion
		
        #region ////////// < Public > //////////

        #region ////////// < Constructor&Destructor > //////////
        public CClientDispatcherManager()
		{
		}
        #endregion

        #region ////////// < OPERATION > //////////

        public bool Connect(CClientLinkComponent rLinkComponent)
		{
			m_rLinkComponent					= rLinkComponent;
			CDebugRule.Assert(m_rLinkComponent != null);

			return true;
		}

		public void Disconnect()
		{
			m_mapEvent.Clear();

			m_rLinkComponent					= null;
		}

		/// <summary>
		/// Returns false when no delegate is registered for the opcode, and otherwise returns the
		/// delegate's own result. A caller therefore cannot tell a missing handler from a failed
		/// one.
		/// </summary>
		public bool Execute(CInstruction rInstruction)
		{
			OPCODE_TYPE			eOpcode			= rInstruction.Opcode;

			if(!m_mapEvent.ContainsKey(eOpcode))
				return false;

			EventDelegate		rDelegate		= (EventDelegate)m_mapEvent[eOpcode];
			return rDelegate(rInstruction);
		}
		#endregion
        #endregion
    }
}
