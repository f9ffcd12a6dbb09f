/*
 * Loads product rewards from XML into a map keyed by each PRODUCT element's INDEX string, and
 * serves them by that key. Load walks every PRODUCT_REWARD_TREE and its PRODUCT children, has
 * ReadData fill a new CProductReward from the PROPERTY children, and rejects a key it has already
 * stored. LookupData then hands back the stored instance, so Load must run first.
 */
namespace ION.Share
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using ION.Engine;
	using ION.Rule;

	public class CProductReward
	{
		/// <summary>
		/// ReadData fills this in document order, adding one CItemBundle per PROP_ITEM property. A
		/// reward with no items keeps an empty list, not null.
		/// </summary>
		private List<CItemBundle> m_ltItem = new List<CItemBundle> ();

		public CProductReward ()
		{
		}

		public List<CItemBundle> ItemList
		{
			get { return m_ltItem; }
		}
	}

	public class CProductRewardTable : ITable
	{
		private Hashtable m_mapData = new Hashtable ();

		public CProductRewardTable ()
		{
		}

		public bool Load (string strFileName)
		{
			string strBuffer = CPathRule.ReadText (strFileName);

			XMLParser xmlParser = new XMLParser ();
			CDebugRule.Assert (xmlParser != null);

			XMLNode xmlRoot = xmlParser.Parse (strBuffer);

			XMLNode Node = null;

			foreach (XMLNode node2 in xmlRoot["PRODUCT_REWARD_TREE"] as XMLNodeList)
			{
				Node = node2 as XMLNode;
				CDebugRule.Assert (Node != null);

				foreach (XMLNode node1 in Node["PRODUCT"] as XMLNodeList)
				{
					Node = node1 as XMLNode;
					CDebugRule.Assert (Node != null);

					// Keys are compared as strings, so "01" and "1" are two different products.
					string strProduct = Node["@INDEX"] as string;

					CProductReward rData = new CProductReward ();
					CDebugRule.Assert (rData != null);

					// A failure here ends the whole load with false, and rewards added before it
					// stay in the map.
					if (!ReadData (Node["PROPERTY"] as XMLNodeList, rData))
					{
						return CDebugRule.ErrorReturn<bool> (false);
					}

					if (m_mapData.ContainsKey (strProduct))
					{
						return CDebugRule.ErrorReturn<bool> ("strProduct :  " + strProduct, false);
					}

					m_mapData.Add (strProduct, rData);
				}
			}
			return true;
		}

		public bool Save (string strFileName)
		{
			return CDebugRule.ErrorReturn<bool> (strFileName, false);
		}

		public bool LookupData (string strProduct, ref CProductReward rRewardData)
		{
			if (!m_mapData.ContainsKey (strProduct))
			{
				return false;
			}
			rRewardData = m_mapData[strProduct] as CProductReward;
			return true;
		}
	
		protected bool ReadData (XMLNodeList rNodeList, CProductReward rProductReward)
		{
			XMLNode cNode = null;
			string strAttr = string.Empty;
			PROPERTY_TYPE eProperty = PROPERTY_TYPE.PROP_UNKNOWN;

			// A PRODUCT with no PROPERTY children still yields a valid reward with an empty item
			// list.
			if (rNodeList == null)
			{
				return true;
			}

			foreach (XMLNode node in rNodeList)
			{
				cNode = node as XMLNode;
				CDebugRule.Assert (cNode != null);

				strAttr = cNode["@NAME"] as string;
				// Enum.Parse throws for a name that PROPERTY_TYPE does not define. The default
				// case below therefore only sees defined names that this table does not handle.
				eProperty = (PROPERTY_TYPE) Enum.Parse (typeof (PROPERTY_TYPE), strAttr);

				switch (eProperty)
				{
					case PROPERTY_TYPE.PROP_ITEM:
					{
						uint idxItem = Convert.ToUInt32 (cNode["@INDEX"] as string);
						int uLevel = Convert.ToInt32 (cNode["@LEVEL"] as string);
						int uNumber = Convert.ToInt32 (cNode["@NUMBER"] as string);

						CItemBundle rData = new CItemBundle (idxItem, uLevel, uNumber);
						CDebugRule.Assert (rData != null);

						rProductReward.ItemList.Add (rData);
					}
					break;
				// PROP_EVENT is accepted so that it does not fail the load, but nothing from it is
				// stored.
				case PROPERTY_TYPE.PROP_EVENT:
					break;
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
