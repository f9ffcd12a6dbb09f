/*
 * Loads recovery work entries from XML into a Hashtable keyed by each WORK element's uint INDEX.
 * Each entry can carry an Ep value and a buy price. Load walks RECOVERY_WORK_TREE, has ReadData
 * fill each CRecoveryWork from its PROPERTY children, and returns false on an unhandled property
 * or a repeated index. LookupData returns the stored instance.
 */
namespace ION.Share
{
	using System;
	using System.Collections;
	using ION.Engine;
	using ION.Rule;

	public class CRecoveryWork
	{
		private int		m_uEp;
		/// <summary>
		/// This stays null unless the entry has a PROP_PRICE_BUY property.
		/// </summary>
		private CMoneyBundle	m_rBuyPrice;
		
		public CRecoveryWork ()
		{
		}

		#region Method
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
		#endregion
	}

	public class CRecoveryWorkTable : ITable
	{
		private Hashtable m_mapData = new Hashtable ();

		public CRecoveryWorkTable ()
		{

		}

		public bool Load (string strFileName)
		{			
			string strBuffer = CPathRule.ReadText (strFileName);

			XMLParser xmlParser = new XMLParser ();
			CDebugRule.Assert(xmlParser != null);

			XMLNode					xmlRoot = xmlParser.Parse (strBuffer);

			XMLNode Node = null;
			foreach (XMLNode node2 in xmlRoot["RECOVERY_WORK_TREE"] as XMLNodeList)
			{
				Node = node2 as XMLNode;
				CDebugRule.Assert(Node != null);

				foreach (XMLNode node1 in Node["WORK"] as XMLNodeList)
				{
					Node = node1 as XMLNode;
					CDebugRule.Assert(Node != null);

					// The key is a boxed uint, so LookupData must be called with a uint value.
					uint uWorkIndex = Convert.ToUInt32 (Node["@INDEX"]);

					CRecoveryWork rWork = new CRecoveryWork ();
					CDebugRule.Assert (rWork != null);

					if (!ReadData (Node["PROPERTY"] as XMLNodeList, rWork))
					{
						return CDebugRule.ErrorReturn<bool> (false);
					}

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

		public bool LookupData (uint idxWork, ref CRecoveryWork rRecoveryWork)
		{
			if (!m_mapData.ContainsKey (idxWork))
			{
				return false;
			}
			rRecoveryWork = m_mapData[idxWork] as CRecoveryWork;
			return true;
		}

		protected bool ReadData(XMLNodeList rNodeList, CRecoveryWork rRecoveryWork)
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
			    // PROP_EP and PROP_PRICE_BUY fail through the default case.
			    eProperty = (PROPERTY_TYPE) Enum.Parse (typeof (PROPERTY_TYPE), strAttr);

			    switch (eProperty)
			    {
			    case PROPERTY_TYPE.PROP_EP:
			    {
			        // Ep comes from the VALUE attribute, and a repeated PROP_EP overwrites it.
			        rRecoveryWork.Ep = Convert.ToInt32 (cNode["@VALUE"] as string);
			    } break;
			    case PROPERTY_TYPE.PROP_PRICE_BUY:
			    {
			        int uGem = Convert.ToInt32 (cNode["@GEM"] as string);
			        int uGold = Convert.ToInt32 (cNode["@GOLD"] as string);

			        // Both amounts are read from one property, GEM and GOLD, and replace any
			        // earlier price. For example, GEM="5" GOLD="0" gives a bundle of 5 gem and 0
			        // gold.
			        rRecoveryWork.BuyPrice = new CMoneyBundle (uGem, uGold);
			    }break;
			    default:
			    {
			        return CDebugRule.ErrorReturn<bool> (strAttr, false);
			    }
			    }
			}

			return true;
		}
       }
}
