/*
 * Loads recovery units from XML into a Hashtable keyed by each SERIES element's uint INDEX. Each
 * unit holds one work index, taken from a PROP_WORK property. Load walks RECOVERY_UNIT_TREE, has
 * ReadData fill each CRecoveryUnit, and returns false on an unhandled property or a repeated
 * index. Callers can fetch one unit with LookupData, read the raw keys, or build a
 * CRecoveryUnitIterator that lists the keys in ascending order.
 */
namespace ION.Share
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using ION.Engine;
	using ION.Rule;

	public class CRecoveryUnit
	{
		private uint	m_idxWork;
		
		public CRecoveryUnit ()
		{
		}

		#region Method
		public uint WorkIndex
		{
			get { return m_idxWork; }
			set { m_idxWork = value; }
		}
		#endregion
	}

	public class CRecoveryUnitTable : ITable
	{
		private Hashtable m_mapData = new Hashtable ();

		public CRecoveryUnitTable ()
		{
		}

		public bool Load (string strFileName)
		{
			string strBuffer = CPathRule.ReadText (strFileName);

			XMLParser xmlParser = new XMLParser ();
			CDebugRule.Assert (xmlParser != null);

			XMLNode xmlRoot = xmlParser.Parse (strBuffer);

			XMLNode Node = null;
			foreach (XMLNode node2 in xmlRoot["RECOVERY_UNIT_TREE"] as XMLNodeList)
			{
				Node = node2 as XMLNode;
				CDebugRule.Assert (Node != null);

				foreach (XMLNode node1 in Node["SERIES"] as XMLNodeList)
				{
					Node = node1 as XMLNode;
					CDebugRule.Assert (Node != null);

					// Keys are stored as boxed uint values, and CRecoveryUnitIterator casts them
					// back to uint.
					uint uUnitIndex = Convert.ToUInt32 (Node["@INDEX"]);

					CRecoveryUnit rData = new CRecoveryUnit ();
					CDebugRule.Assert (rData != null);

					if (!ReadData (Node["PROPERTY"] as XMLNodeList, rData))
					{
						return CDebugRule.ErrorReturn<bool> (false);
					}

					if (m_mapData.ContainsKey (uUnitIndex))
					{
						return CDebugRule.ErrorReturn<bool> (false);
					}

					m_mapData.Add (uUnitIndex, rData);
				}
			}
			return true;
		}

		public bool Save (string strFileName)
		{
			return CDebugRule.ErrorReturn<bool> (strFileName, false);
		}

		/// <summary>
		/// This is the Hashtable's own key collection, in hash order rather than sorted order. Use
		/// Iterator when ascending order matters.
		/// </summary>
		public System.Collections.ICollection Keys
		{
			get { return m_mapData.Keys; }
		}

		/// <summary>
		/// Each call builds a new sorted copy of the keys, so later loads do not change an iterator
		/// that already exists.
		/// </summary>
		public CRecoveryUnitIterator Iterator ()
		{
			return new CRecoveryUnitIterator (m_mapData);
		}
		
		public bool LookupData (uint idxSeries, ref CRecoveryUnit rRecoveryUnit)
		{
			if (!m_mapData.ContainsKey (idxSeries))
			{
				return false;
			}
			rRecoveryUnit = m_mapData[idxSeries] as CRecoveryUnit;
			return true;
		}

		protected bool ReadData(XMLNodeList rNodeList, CRecoveryUnit rRecoveryUnit)
		{
			XMLNode cNode = null;
			string strAttr = string.Empty;

			PROPERTY_TYPE eProperty = PROPERTY_TYPE.PROP_UNKNOWN;
			foreach (XMLNode node in rNodeList)
			{
			    cNode = node as XMLNode;
			    CDebugRule.Assert (cNode != null);

			    strAttr = cNode["@NAME"] as string;
			    eProperty = (PROPERTY_TYPE) Enum.Parse (typeof (PROPERTY_TYPE), strAttr);

			    switch (eProperty)
			    {
			    case PROPERTY_TYPE.PROP_WORK:
			    {
			        // If PROP_WORK appears more than once, the last value read wins.
			        rRecoveryUnit.WorkIndex = Convert.ToUInt32 (cNode["@INDEX"] as string);
			    } break;
			    default:
			    {
			        return CDebugRule.ErrorReturn<bool> (strAttr, false);
			    }
			    }
			}

			return true;
		}
	}

	/// <summary>
	/// Holds a sorted snapshot of a table's keys. For example, keys 7, 3 and 5 become DataList [3,
	/// 5, 7] with Size 3.
	/// </summary>
	public class CRecoveryUnitIterator
	{
		private List<uint> m_ltData = new List<uint>();

		public CRecoveryUnitIterator (Hashtable rData)
		{
			foreach (DictionaryEntry entry in rData)
			{
				// The unboxing cast needs every key to be a boxed uint, which the table's Load
				// provides.
				m_ltData.Add ((uint)entry.Key);
			}
			m_ltData.Sort ();
		}

		public List<uint> DataList
		{
			get { return m_ltData; }
		}

		public int Size
		{
			get { return m_ltData.Count; }
		}
	}
}
