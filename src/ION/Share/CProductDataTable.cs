/*
 * Loads shop products from XML into a table keyed by market type; each market holds products keyed
 * by a string product id. Load walks PRODUCT_DATA_TREE and each MARKET, parsing its TYPE into
 * MARKET_TYPE. ReadMarket then fills a CProductData with one CProductItem per PRODUCT, giving the
 * item index and currency. CProductDataIterator takes a sorted snapshot of a market's product ids,
 * either all of them or only those priced in one currency. A repeated market type makes Load
 * return false after that market's products have been read.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ION.Share
{
	public class CProductItem
	{
		#region - Construction -
		uint m_idxItem;
		ION.Rule.CURRENCY_TYPE m_eCurrencyType;
		#endregion

		public CProductItem()
		{

		}

		#region - member functions -
		public uint ItemIndex
		{
			get
			{
				return m_idxItem;
			}
			set
			{
				m_idxItem = value;
			}
		}

		public ION.Rule.CURRENCY_TYPE CurrencyType
		{
			get { return m_eCurrencyType; }
			set { m_eCurrencyType = value; }
		}

		#endregion
	};

	public class CProductData
	{
        /// <summary>
        /// Maps a product id string to its CProductItem; filled only through AddData.
        /// </summary>
        Hashtable m_mapData = new Hashtable();
        
		public CProductData()
        {
           
        }

        /// <summary>
        /// Each call builds a new iterator holding a sorted copy of the current keys, so products
        /// added afterwards do not appear in it.
        /// </summary>
        public CProductDataIterator Iterator()
        {
            return new CProductDataIterator(m_mapData);
        }

        public CProductDataIterator Iterator(ION.Rule.CURRENCY_TYPE eCurrencyType)
        {
            return new CProductDataIterator(m_mapData, eCurrencyType);
        }

        public void AddData(string strPID, CProductItem rProductItem)
        {
            // Hashtable.Add throws ArgumentException on a product id already present or on a null
            // id, so a repeated PRODUCT INDEX within one market ends Load with an exception.
            m_mapData.Add(strPID, rProductItem);
        }

        public bool LookupData(string strPID, ref CProductItem rProductItem)
        {
            if (!m_mapData.ContainsKey(strPID))
            {
				return false;
            }
            rProductItem = m_mapData[strPID] as CProductItem;
            return true;
        }
	};

	public class CProductDataTable : ITable
	{
        #region - member variables -

        Hashtable m_mapData = new Hashtable();
        
        #endregion
		
        #region - Construction -

        public CProductDataTable()
        {
           
        }
        #endregion

        #region - member functions -

        public bool Load(string strFileName)
        {
			string strText = ION.Rule.CPathRule.ReadText(strFileName);

			ION.Engine.XMLParser cXMLParser = new ION.Engine.XMLParser();
			ION.Rule.CDebugRule.Assert(cXMLParser != null);

			ION.Engine.XMLNode cParentNode = cXMLParser.Parse(strText);
			ION.Engine.XMLNode cNode = null;
			
			//---------- 정보 파싱
			foreach (ION.Engine.XMLNode childChildNode in cParentNode[ "PRODUCT_DATA_TREE" ] as ION.Engine.XMLNodeList)
			{
				cNode = childChildNode as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert( cNode != null );

				foreach (ION.Engine.XMLNode child2ChildNode in cNode[ "MARKET" ] as ION.Engine.XMLNodeList)
				{
					cNode = child2ChildNode as ION.Engine.XMLNode;
					ION.Rule.CDebugRule.Assert(cNode != null);

					// TYPE must spell a MARKET_TYPE name; otherwise Enum.Parse throws.
					ION.Rule.MARKET_TYPE eMarketType =(ION.Rule.MARKET_TYPE )Enum.Parse(typeof(ION.Rule.MARKET_TYPE), cNode["@TYPE"] as string);

					CProductData cProductData = new CProductData();
					ION.Rule.CDebugRule.Assert(cProductData != null);

					if (!ReadMarket(cNode["PRODUCT"] as ION.Engine.XMLNodeList, cProductData))
					{
						return ION.Rule.CDebugRule.ErrorReturn<bool>(false);
					}

					// The market's products are read before this check, so a repeated market type
					// is detected only after its products parse.
					if (m_mapData.ContainsKey(eMarketType))
					{
						return ION.Rule.CDebugRule.ErrorReturn<bool>(false);
					}

					m_mapData.Add(eMarketType, cProductData);
				}
			}

            return true;
        }

        public bool Save(string strFileName)
        {
            return ION.Rule.CDebugRule.ErrorReturn<bool>(strFileName, false);
        }

        public bool LookupData(ION.Rule.MARKET_TYPE eMarketType, ref CProductData rProductData)
        {
            if (!m_mapData.ContainsKey(eMarketType))
            {
				return false;
            }
            rProductData = m_mapData[eMarketType] as CProductData;
            return true;
        }

        protected bool ReadMarket(ION.Engine.XMLNodeList rNodeList, CProductData rProductData)
        {
			ION.Engine.XMLNode rChildNode = null;
			
			foreach (ION.Engine.XMLNode child2ChildNode in rNodeList)
			{
				rChildNode = child2ChildNode as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert(rChildNode != null);

				// The INDEX attribute is kept as a string and becomes the product id key.
				string strKey = rChildNode[ "@INDEX" ] as string;

				CProductItem cProductItem = new CProductItem();
				ION.Rule.CDebugRule.Assert(cProductItem != null);

				cProductItem.ItemIndex = Convert.ToUInt32( rChildNode[ "@ITEM" ] );
				// CURRENCY must name a CURRENCY_TYPE value, and this value is what the filtering
				// iterator compares.
				cProductItem.CurrencyType = (ION.Rule.CURRENCY_TYPE)Enum.Parse(typeof(ION.Rule.CURRENCY_TYPE), rChildNode["@CURRENCY"] as string);
				rProductData.AddData(strKey, cProductItem);
			}

            return true;
        }
        #endregion
	};

    public class CProductDataIterator
    {
        /// <summary>
        /// Product ids sorted by the default string comparer, so they are ordered as text rather
        /// than as numbers: P1, P10, P2.
        /// </summary>
        List<string> m_ltData = new List<string>();
        public CProductDataIterator(Hashtable rData)
        {
            foreach (DictionaryEntry de in rData)
            {
                m_ltData.Add(de.Key as string);
            }

            m_ltData.Sort();
        }

        /// <summary>
        /// Keeps only products whose currency equals eCurrencyType; with no match the list is empty
        /// and Size is 0.
        /// </summary>
        public CProductDataIterator(Hashtable rData, ION.Rule.CURRENCY_TYPE eCurrencyType)
        {
            CProductItem rItem = null;
            foreach (DictionaryEntry de in rData)
            {
                rItem = de.Value as CProductItem ;
                ION.Rule.CDebugRule.Assert(rItem != null);

                if (eCurrencyType == rItem.CurrencyType)
                {
                    m_ltData.Add(de.Key as string);
                }
            }

            m_ltData.Sort();
        }

        /// <summary>
        /// Returns the internal list itself, not a copy.
        /// </summary>
        public List<string> DataList
        {
            get
            {
                return m_ltData;
            }
        }

        public int Size
        {
            get
            {
                return m_ltData.Count;
            }
        }
    }
}
