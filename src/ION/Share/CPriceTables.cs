/*
 * Loads two buy-price tables keyed by each ITEM's uint @INDEX. One holds gem prices read from
 * GEM_PRICE_TREE into CGemPrice records, and the other holds gold prices read from GOLD_PRICE_TREE
 * into CGoldPrice records. Both follow the same path: read the file text, parse it, run ReadData
 * over each ITEM's PROPERTY nodes, then store the record under an index not yet used. A failure
 * stops the load and keeps the entries already added, and Save never writes.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

namespace ION.Share
{
    #region Gem Price

    /// <summary>
    /// Maps item index to CGemPrice. Keys are boxed uint values, so lookups have to use a uint,
    /// which LookupData enforces.
    /// </summary>
    public class CGemPriceTable : ITable
    {
        private Hashtable m_mapData = new Hashtable();

        public CGemPriceTable()
        { }

        /// <summary>
        /// Expects GEM_PRICE_TREE nodes holding ITEM children. The map is not cleared first, so a
        /// repeated Load fails on any index that is already stored.
        /// </summary>
        public bool Load(string strFileName)
        {
            string str = ION.Rule.CPathRule.ReadText(strFileName);

            //解析XML字符串。
            ION.Engine.XMLParser p = new ION.Engine.XMLParser();
            ION.Rule.CDebugRule.Assert(p != null);

            ION.Engine.XMLNode node = p.Parse(str);
            ION.Engine.XMLNode item = null;

            foreach (object tree in (node["GEM_PRICE_TREE"]) as ION.Engine.XMLNodeList)
            {
                item = tree as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(item != null);

                foreach (object it in (item["ITEM"]) as ION.Engine.XMLNodeList)
                {
                    item = it as ION.Engine.XMLNode;
                    ION.Rule.CDebugRule.Assert(item != null);

                    uint idxItem = Convert.ToUInt32(item["@INDEX"]);

                    CGemPrice data = new CGemPrice();
                    ION.Rule.CDebugRule.Assert(data != null);

                    // Properties are parsed before the duplicate check, so nothing is stored
                    // unless both pass.
                    if (ReadData(item["PROPERTY"] as ION.Engine.XMLNodeList, data) == false)
                        return ION.Rule.CDebugRule.ErrorReturn(false);

                    if (m_mapData.ContainsKey(idxItem)) return ION.Rule.CDebugRule.ErrorReturn(false);
                    m_mapData.Add(idxItem, data);
                }
            }
            return true;
        }

        public bool Save(string strFileName)
        {
            return ION.Rule.CDebugRule.ErrorReturn(strFileName, false);
        }

        /// <summary>
        /// On a miss this returns false and leaves rGemPrice unchanged. On a hit it returns the
        /// stored instance itself.
        /// </summary>
        public bool LookupData(uint idxItem, ref CGemPrice rGemPrice)
        {
            if (!m_mapData.ContainsKey(idxItem)) return false;
            rGemPrice = m_mapData[idxItem] as CGemPrice;
            return true;
        }

        protected bool ReadData(ION.Engine.XMLNodeList rNodeList, CGemPrice rGemPrice)
        {
            ION.Engine.XMLNode item = null;
            string strName = string.Empty;
            ION.Rule.PROPERTY_TYPE eType = ION.Rule.PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (object prop in rNodeList)
            {
                item = prop as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(item != null);
                strName = item["@NAME"] as string;
                eType = (ION.Rule.PROPERTY_TYPE)Enum.Parse(typeof(ION.Rule.PROPERTY_TYPE), strName);

                switch (eType)
                {
                    case ION.Rule.PROPERTY_TYPE.PROP_PRICE_BUY:
                        // Only @GEM is read here, and a missing attribute converts to 0.
                        rGemPrice.Gem = Convert.ToInt32(item["@GEM"] as string);
                        break;
                    default: return ION.Rule.CDebugRule.ErrorReturn(strName, false);
                }
            }
            return true;
        }
    }

    #endregion

    #region Gold Price

    /// <summary>
    /// Gold buy price for one item. It stays 0 if no PROP_PRICE_BUY node sets it.
    /// </summary>
    public class CGoldPrice
    {
        private int m_uGold;

        public CGoldPrice()
        { }

        public int Gold { get { return m_uGold; } set { m_uGold = value; } }
    }

    /// <summary>
    /// Maps item index to CGoldPrice, with the same boxed-uint key rule as CGemPriceTable.
    /// </summary>
    public class CGoldPriceTable : ITable
    {
        private Hashtable m_mapData = new Hashtable();

        public CGoldPriceTable()
        { }

        /// <summary>
        /// Same flow as CGemPriceTable.Load, over GOLD_PRICE_TREE nodes and their ITEM children.
        /// </summary>
        public bool Load(string strFileName)
        {
            string str = ION.Rule.CPathRule.ReadText(strFileName);

            //解析XML字符串。
            ION.Engine.XMLParser p = new ION.Engine.XMLParser();
            ION.Rule.CDebugRule.Assert(p != null);

            ION.Engine.XMLNode node = p.Parse(str);
            ION.Engine.XMLNode item = null;

            foreach (object tree in (node["GOLD_PRICE_TREE"]) as ION.Engine.XMLNodeList)
            {
                item = tree as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(item != null);

                foreach (object it in (item["ITEM"]) as ION.Engine.XMLNodeList)
                {
                    item = it as ION.Engine.XMLNode;
                    ION.Rule.CDebugRule.Assert(item != null);

                    uint idxItem = Convert.ToUInt32(item["@INDEX"]);

                    CGoldPrice data = new CGoldPrice();
                    ION.Rule.CDebugRule.Assert(data != null);

                    if (ReadData(item["PROPERTY"] as ION.Engine.XMLNodeList, data) == false)
                        return ION.Rule.CDebugRule.ErrorReturn(false);

                    if (m_mapData.ContainsKey(idxItem)) return ION.Rule.CDebugRule.ErrorReturn(false);
                    m_mapData.Add(idxItem, data);
                }
            }
            return true;
        }

        public bool Save(string strFileName)
        {
            return ION.Rule.CDebugRule.ErrorReturn(strFileName, false);
        }

        /// <summary>
        /// On a miss this returns false and leaves rGoldPrice unchanged.
        /// </summary>
        public bool LookupData(uint idxItem, ref CGoldPrice rGoldPrice)
        {
            if (!m_mapData.ContainsKey(idxItem)) return false;
            rGoldPrice = m_mapData[idxItem] as CGoldPrice;
            return true;
        }

        protected bool ReadData(ION.Engine.XMLNodeList rNodeList, CGoldPrice rGoldPrice)
        {
            ION.Engine.XMLNode item = null;
            string strName = string.Empty;
            ION.Rule.PROPERTY_TYPE eType = ION.Rule.PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (object prop in rNodeList)
            {
                item = prop as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(item != null);
                strName = item["@NAME"] as string;
                eType = (ION.Rule.PROPERTY_TYPE)Enum.Parse(typeof(ION.Rule.PROPERTY_TYPE), strName);

                switch (eType)
                {
                    case ION.Rule.PROPERTY_TYPE.PROP_PRICE_BUY:
                        // Reads @GOLD from the same PROP_PRICE_BUY name that the gem table reads
                        // @GEM from, so one property name serves both files.
                        rGoldPrice.Gold = Convert.ToInt32(item["@GOLD"] as string);
                        break;
                    default: return ION.Rule.CDebugRule.ErrorReturn(strName, false);
                }
            }
            return true;
        }
    }

    #endregion
}
