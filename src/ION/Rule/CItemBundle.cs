/*
 * Describes an item stack as an item index, level, count and a list of socket slots. RankType is
 * derived from the slots: GetSocketNumber counts the non-zero entries and RankType adds one before
 * the cast.
 */
using System;
using ION.Engine;
using ION.Rule;

namespace ION.Rule
{
	public class CItemBundle
	{
		// Member Variables
		private UInt32 m_idxItem;
		private int    m_uLevel;
		private int    m_nNumber;
		private System.Collections.Generic.List<UInt32> m_ltSocket = new System.Collections.Generic.List<UInt32>();

		// Constructor
		public CItemBundle()
		{
			m_idxItem = 0;
			m_uLevel  = 0;
			m_nNumber = 0;
		}

		public CItemBundle(UInt32 idxItem, int nNumber)
		{
			m_idxItem = idxItem;
			m_uLevel  = 0;
			m_nNumber = nNumber;
		}

		public CItemBundle(UInt32 idxItem, int uLevel, int nNumber)
		{
			m_idxItem = idxItem;
			m_uLevel  = uLevel;
			m_nNumber = nNumber;
		}

		// Property
		public UInt32 ItemIndex
		{
			set { m_idxItem = value; }
			get { return m_idxItem; }
		}

		public int Level
		{
			set { m_uLevel = value; }
			get { return m_uLevel; }
		}

		public int Number
		{
			set { m_nNumber = value; }
			get { return m_nNumber; }
		}

		public System.Collections.Generic.List<UInt32> SocketList
		{
			// Setting replaces the list object; the foreach in GetSocketNumber needs it to be
			// non-null.
			set { m_ltSocket = value; }
			get { return m_ltSocket; }
		}

		public ITEM_RANK_TYPE RankType
		{
			// Example: sockets [5, 0, 7] give two filled slots, so the cast takes the value 3; an
			// empty list gives 1.
			get { return (ITEM_RANK_TYPE)(GetSocketNumber() + 1); }
		}

		// Function
		public int GetSocketNumber()
		{
			int nNumber = 0;
			foreach (UInt32 idxInlay in m_ltSocket)
			{
				// A zero entry marks an empty slot and is not counted.
				if (0 != idxInlay)
				{
					nNumber += 1;
				}
			}
			return nNumber;
		}
	}
}
