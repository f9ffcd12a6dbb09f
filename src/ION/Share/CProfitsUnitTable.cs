/*
 * Loads profits units from XML into a Hashtable keyed by each UNIT's INDEX as a uint. Each unit
 * holds one work index, taken from a PROP_WORK property. Load walks PROFITS_UNIT_TREE and has
 * ReadData fill each CProfitsUnit. It stops with false on an unhandled property or a repeated
 * index. LookupData returns the stored instance.
 */
namespace ION.Share
{
	using System;
	using System.Collections;
	using ION.Engine;
	using ION.Rule;

	public class CProfitsUnit
	{
		private uint	m_idxWork;
		
		public CProfitsUnit ()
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

	public class CProfitsUnitTable : ITable
	{
		private Hashtable m_mapData = new Hashtable ();

		public CProfitsUnitTable ()
		{
		}

		public bool Load (string strFileName)
		{
			string strBuffer = CPathRule.ReadText (strFileName);

			XMLParser xmlParser = new XMLParser ();
			CDebugRule.Assert (xmlParser != null);

			XMLNode xmlRoot = xmlParser.Parse (strBuffer);

			XMLNode Node = null;
			foreach (XMLNode node2 in xmlRoot["PROFITS_UNIT_TREE"] as XMLNodeList)
			{
				Node = node2 as XMLNode;
				CDebugRule.Assert (Node != null);

				foreach (XMLNode node1 in Node["UNIT"] as XMLNodeList)
				{
					Node = node1 as XMLNode;
					CDebugRule.Assert (Node != null);

					// The key is stored as a boxed uint, so lookups must pass a uint; a boxed int
					// of the same value does not match it.
					uint uUnitIndex = Convert.ToUInt32 (Node["@INDEX"]);

					CProfitsUnit rData = new CProfitsUnit ();
					CDebugRule.Assert (rData != null);

					if (!ReadData (Node["PROPERTY"] as XMLNodeList, rData))
					{
						return CDebugRule.ErrorReturn<bool> (false);
					}

					// A repeated index ends the load with false, and units added earlier remain in
					// the map.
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
		
		public bool LookupData (uint idxItem, ref CProfitsUnit rProfitsUnit)
		{
			if (!m_mapData.ContainsKey (idxItem))
			{
				return false;
			}
			rProfitsUnit = m_mapData[idxItem] as CProfitsUnit;
			return true;
		}

		protected bool ReadData(XMLNodeList rNodeList, CProfitsUnit rProfitsData)
		{
			// A UNIT with no PROPERTY children keeps WorkIndex at its default of 0.
			if (rNodeList != null)
			{
				XMLNode cNode = null;
				string strAttr = string.Empty;

				PROPERTY_TYPE eProperty = PROPERTY_TYPE.PROP_UNKNOWN;
				foreach (XMLNode node in rNodeList)
				{
					cNode = node as XMLNode;
					CDebugRule.Assert (cNode != null);

					strAttr = cNode["@NAME"] as string;
					// Enum.Parse throws for a name that the enum does not define. Defined names
					// other than PROP_WORK fall to the default case and fail the load.
					eProperty = (PROPERTY_TYPE) Enum.Parse (typeof (PROPERTY_TYPE), strAttr);

					switch (eProperty)
					{
					case PROPERTY_TYPE.PROP_WORK:
					{
						// If a unit has several PROP_WORK properties, the last one read wins.
						rProfitsData.WorkIndex = Convert.ToUInt32 (cNode["@INDEX"] as string);
					}break;
					default:
					{
						return CDebugRule.ErrorReturn<bool> (strAttr, false);
					}
					}
				}
			}
			
			return true;
		}
	}

}
