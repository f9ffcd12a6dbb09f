/*
 * Loads the training works from XML: each WORK under TRAINING_WORK_TREE gives a CTrainingWork
 * stored under its INDEX attribute. The work's PROPERTY children fill in its level, energy and
 * GEM/GOLD buy price in any order. An unknown property or a repeated work index stops Load with
 * false, and the rows read before it stay in the table. CSetButtonDescription reads a row's Ep and
 * BuyPrice to show a training button's cost.
 */
using System;
using System.Collections;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	/// <summary>
	/// One training work: the level and experience the hero needs and its buy price.
	/// </summary>
	public class CTrainingWork
	{
		public CTrainingWork() { }

		public int Level
		{
			get { return m_uLevel; }
			set { m_uLevel = value; }
		}

		public int Ep
		{
			get { return m_uEp; }
			set { m_uEp = value; }
		}

		public CMoneyBundle BuyPrice
		{
			get { return m_rBuyPrice; }
			set { m_rBuyPrice = value; }
		}

		private int						m_uLevel;
		private int						m_uEp;
		/// <summary>
		/// Stays null when the row has no PROP_PRICE_BUY, and CSetButtonDescription.SetPrice treats
		/// null as no money cost.
		/// </summary>
		private CMoneyBundle			m_rBuyPrice;
	}

	/// <summary>
	/// Maps work index to CTrainingWork, filled from WORK nodes under TRAINING_WORK_TREE.
	/// </summary>
	public class CTrainingWorkTable : ITable
	{
		public CTrainingWorkTable() { }

		public bool Load(string strFileName)
		{
			string strXml = CPathRule.ReadText(strFileName);

			XMLParser	rParser = new XMLParser();
			CDebugRule.Assert(rParser != null);

			XMLNode rRoot = rParser.Parse(strXml);
			XMLNode rNode = null;

			foreach (object rObj in rRoot["TRAINING_WORK_TREE"] as XMLNodeList)
			{
				rNode = rObj as XMLNode;
				CDebugRule.Assert(rNode != null);

				// rNode is reused for the WORK nodes; the outer foreach has already taken its
				// list, so the outer loop is not affected.
				foreach (object rObject in rNode["WORK"] as XMLNodeList)
				{
					rNode = rObject as XMLNode;
					CDebugRule.Assert(rNode != null);

					UInt32 idxWork = Convert.ToUInt32(rNode["@INDEX"]);

					CTrainingWork rTrainingWork = new CTrainingWork();

					// A bad row stops the load; the works added before it stay in the table.
					if (!ReadData(rNode["PROPERTY"] as XMLNodeList, rTrainingWork))
						return CDebugRule.ErrorReturn(false);

					// A repeated work index stops the load rather than replacing the first row.
					if (m_mapData.ContainsKey(idxWork))
						return CDebugRule.ErrorReturn(false);

					m_mapData.Add(idxWork, rTrainingWork);
				}
			}

			return true;
		}

		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn(strFileName, false);
		}

		public bool LookupData(UInt32 idxWork, ref CTrainingWork rTrainingWork)
		{
			if (!m_mapData.ContainsKey(idxWork))
				return false;

			rTrainingWork = m_mapData[idxWork] as CTrainingWork;
			return true;
		}

		protected bool ReadData(XMLNodeList rNodeList, CTrainingWork rTrainingWork)
		{
			XMLNode rNode = null;
			string strName = string.Empty;
			PROPERTY_TYPE ePropType = PROPERTY_TYPE.PROP_UNKNOWN;
			foreach (object rObject in rNodeList)
			{
				rNode = rObject as XMLNode;
				CDebugRule.Assert(rNode != null);

				strName = rNode["@NAME"] as string;
				ePropType = (PROPERTY_TYPE) Enum.Parse(typeof(PROPERTY_TYPE), strName);

				// A property given twice overwrites its earlier value; one not listed here stops
				// the load.
				switch (ePropType)
				{
					case PROPERTY_TYPE.PROP_LEVEL:
						rTrainingWork.Level = Convert.ToInt32(rNode["@VALUE"] as string);
						break;

					case PROPERTY_TYPE.PROP_EP:
						rTrainingWork.Ep = Convert.ToInt32(rNode["@VALUE"] as string);
						break;

					case PROPERTY_TYPE.PROP_PRICE_BUY:
					{
						// Convert.ToInt32 gives 0 for a null string, so a price may carry only gem
						// or only gold.
						int uGem  = Convert.ToInt32(rNode["@GEM"] as string);
						int uGold = Convert.ToInt32(rNode["@GOLD"] as string);

						rTrainingWork.BuyPrice = new CMoneyBundle(uGem, uGold);
					}
					break;

					default:
						return CDebugRule.ErrorReturn(strName, false);
				}
			}

			return true;
		}

		/// <summary>
		/// Keyed by boxed UInt32 work indices, so LookupData must pass the same type to match.
		/// </summary>
		private Hashtable m_mapData = new Hashtable();
	}
}
