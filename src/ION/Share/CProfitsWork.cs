/*
 * Loads profits work entries from XML into a Hashtable keyed by each WORK element's INDEX as a
 * uint. Each entry holds a single level, taken from a PROP_LEVEL property's VALUE attribute. Load
 * walks PRODUCE_WORK_TREE and has ReadData fill each CProfitsWork. It returns false on an
 * unhandled property or a repeated index. LookupData returns the stored instance.
 */
namespace ION.Share
{
	using System;
	using System.Collections;
	using ION.Engine;
	using ION.Rule;

	public class CProfitsWork
	{
		private int	m_uLevel;

		public CProfitsWork ()
		{
		}
		#region Method
		public int Level
		{
			get { return m_uLevel; }
			set { m_uLevel = value; }
		}
		#endregion
	}

	public class CProfitsWorkTable : ITable
	{
		private Hashtable m_mapData = new Hashtable ();

		public CProfitsWorkTable ()
		{
		}

		public bool Load (string strFileName)
		{
			string strBuffer = CPathRule.ReadText (strFileName);

			XMLParser xmlParser = new XMLParser ();
			CDebugRule.Assert (xmlParser != null);

			XMLNode xmlRoot = xmlParser.Parse (strBuffer);

			XMLNode Node = null;
			foreach (XMLNode node2 in xmlRoot["PRODUCE_WORK_TREE"] as XMLNodeList)
			{
				Node = node2 as XMLNode;
				CDebugRule.Assert (Node != null);

				foreach (XMLNode node1 in Node["WORK"] as XMLNodeList)
				{
					Node = node1 as XMLNode;
					CDebugRule.Assert (Node != null);

					// The key is kept as a boxed uint, so LookupData callers must pass a uint for
					// the match to succeed.
					uint uWorkIndex = Convert.ToUInt32 (Node["@INDEX"]);

					CProfitsWork rWork = new CProfitsWork ();
					CDebugRule.Assert (rWork != null);

					if (!ReadData (Node["PROPERTY"] as XMLNodeList, rWork))
					{
						return CDebugRule.ErrorReturn<bool> (false);
					}

					// A repeated index stops the load with false, and entries added earlier stay
					// in the map.
					if (m_mapData.ContainsKey (uWorkIndex))
					{
						return CDebugRule.ErrorReturn<bool> (false);
					}

					m_mapData.Add (uWorkIndex, rWork);
				}
			}
			return true;
		}

		public bool Save (string strFileName)
		{
			return CDebugRule.ErrorReturn<bool> (strFileName, false);
		}

		public bool LookupData (uint idxWork, ref CProfitsWork rDataUint)
		{
			if (!m_mapData.ContainsKey (idxWork))
			{
				return false;
			}
			rDataUint = m_mapData[idxWork] as CProfitsWork;
			return true;
		}

		protected bool ReadData(XMLNodeList rNodeList, CProfitsWork rProfitsWork)
		{
			// A WORK with no PROPERTY children keeps Level at 0.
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
					// A name that the enum does not define throws here. Defined names other than
					// PROP_LEVEL fail through the default case.
					eProperty = (PROPERTY_TYPE) Enum.Parse (typeof (PROPERTY_TYPE), strAttr);

					switch (eProperty)
					{
					case PROPERTY_TYPE.PROP_LEVEL:
					{
						// A second PROP_LEVEL on the same WORK overwrites the first.
						rProfitsWork.Level = Convert.ToInt32 (cNode["@VALUE"] as string);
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
