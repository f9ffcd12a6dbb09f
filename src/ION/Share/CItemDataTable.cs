/*
 * Loads three lookup tables from XML text: per-item data, per-item ability links, and item sets,
 * each keyed by a uint index parsed from the entry's @INDEX attribute. Every Load reads the file
 * through CPathRule.ReadText, parses it with XMLParser, walks the child entries under each tree
 * node, and hands each entry's PROPERTY list to that table's ReadData. ReadData maps each @NAME
 * onto a PROPERTY_TYPE and fills one field or appends to one list. An entry is stored only after
 * ReadData succeeds and its index is unused, and the first failure stops the load while keeping
 * entries already added. CItemDataIterator gives an index-ordered snapshot of the item data.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ION.Share
{
    #region ItemData Datum

    /// <summary>
    /// Holds one item's attributes, filled by CItemDataTable.ReadData and Load. A field whose
    /// PROPERTY node is absent from the XML keeps its default value.
    /// </summary>
    public class CItemData
    {
        private ION.Rule.ITEM_SORT_TYPE m_eSortType;
        private int m_uLevel;
        private ION.Rule.CMoneyBundle m_rSellPrice;
        private bool m_bLimit;
        private bool m_bSale;
        private uint m_idxItem;
        private uint m_idxIcon;
        private uint m_idxDropFigure;
        private uint m_idfGetEffect;
        private int m_uFP;

        public CItemData()
        { }

        public ION.Rule.ITEM_SORT_TYPE SortType { get { return m_eSortType; } set { m_eSortType = value; } }

        public int Level { get { return m_uLevel; } set { m_uLevel = value; } }

        public ION.Rule.CMoneyBundle SellPrice { get { return m_rSellPrice; } set { m_rSellPrice = value; } }

        public bool IsLimit { get { return m_bLimit; } set { m_bLimit = value; } }

        public bool IsSale { get { return m_bSale; } set { m_bSale = value; } }

        /// <summary>
        /// For loaded entries this is set by Load from the table key, so it matches the index the
        /// datum is stored under.
        /// </summary>
        public uint ItemIndex { get { return m_idxItem; } set { m_idxItem = value; } }

        public uint IconIndex { get { return m_idxIcon; } set { m_idxIcon = value; } }

        public uint DropFigureIndex { get { return m_idxDropFigure; } set { m_idxDropFigure = value; } }

        public uint GetEffectIndex { get { return m_idfGetEffect; } set { m_idfGetEffect = value; } }

        public int FP { get { return m_uFP; } set { m_uFP = value; } }
    }

    /// <summary>
    /// Maps item index to CItemData. Load adds to the map and LookupData reads from it, and nothing
    /// shown removes entries.
    /// </summary>
    public class CItemDataTable : ITable
    {
        /// <summary>
        /// Keys are boxed uint values, and a Hashtable compares boxed keys by type and value.
        /// Lookups therefore have to use a uint, which LookupData's parameter type guarantees.
        /// </summary>
        private Hashtable m_mapData = new Hashtable();

        public CItemDataTable()
        { }

        /// <summary>
        /// Copies the map's current contents into a new sorted list at this call, so entries loaded
        /// afterwards do not appear in the returned iterator.
        /// </summary>
        public CItemDataIterator Iterator()
        {
            return new CItemDataIterator(m_mapData);
        }

        /// <summary>
        /// Expects ITEM_DATA_TREE nodes holding ITEM children. The map is not cleared first, so a
        /// second Load accumulates into it and fails on any index that an earlier call already
        /// stored.
        /// </summary>
        public bool Load(string strFileName)
        {
            string str = ION.Rule.CPathRule.ReadText(strFileName);

            //解析XML字符串。
            ION.Engine.XMLParser p = new ION.Engine.XMLParser();
            ION.Rule.CDebugRule.Assert(p != null);

            ION.Engine.XMLNode node = p.Parse(str);
            ION.Engine.XMLNode item = null;

            foreach (object tree in (node["ITEM_DATA_TREE"]) as ION.Engine.XMLNodeList)
            {
                item = tree as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(item != null);

                // Reusing `item` for the child nodes does not disturb this loop, because the ITEM
                // list is fetched from the tree node once, before the first reassignment.
                foreach (object it in (item["ITEM"]) as ION.Engine.XMLNodeList)
                {
                    item = it as ION.Engine.XMLNode;
                    ION.Rule.CDebugRule.Assert(item != null);

                    // If the indexer yields null, Convert gives 0 and the entry is keyed 0.
                    // Non-numeric text throws FormatException instead of making Load return false.
                    uint idxItem = Convert.ToUInt32(item["@INDEX"]);

                    CItemData data = new CItemData();
                    ION.Rule.CDebugRule.Assert(data != null);

                    // Properties are parsed before the duplicate check, so a bad property fails
                    // the load even when the index is also a duplicate, and nothing is stored
                    // unless both checks pass.
                    if (ReadData(item["PROPERTY"] as ION.Engine.XMLNodeList, data) == false)
                        return ION.Rule.CDebugRule.ErrorReturn(false);

                    if (m_mapData.ContainsKey(idxItem)) return ION.Rule.CDebugRule.ErrorReturn(false);
                    // The key is copied into the datum so that consumers of the iterator's list,
                    // which carries no keys, can still tell which item each entry is.
                    data.ItemIndex = idxItem;
                    m_mapData.Add(idxItem, data);
                }
            }
            return true;
        }

        public bool Save(string strFileName)
        {
            // Never writes anything: it always routes the file name and false through ErrorReturn
            // and returns that result.
            return ION.Rule.CDebugRule.ErrorReturn(strFileName, false);
        }

        /// <summary>
        /// On a miss this returns false and leaves rItemData as the caller passed it. On a hit it
        /// hands back the stored instance itself, so changes made through it affect the table.
        /// </summary>
        public bool LookupData(uint idxItem, ref CItemData rItemData)
        {
            if (!m_mapData.ContainsKey(idxItem)) return false;
            rItemData = m_mapData[idxItem] as CItemData;
            return true;
        }

        protected bool ReadData(ION.Engine.XMLNodeList rNodeList, CItemData rItemData)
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
                    case ION.Rule.PROPERTY_TYPE.PROP_SORT_TYPE:
                        rItemData.SortType = (ION.Rule.ITEM_SORT_TYPE)Enum.Parse(typeof(
                            ION.Rule.ITEM_SORT_TYPE), item["@VALUE"] as string);
                        break;

                    case ION.Rule.PROPERTY_TYPE.PROP_LEVEL:
                        // Level is read from the @INDEX attribute, not @VALUE, so the XML has to
                        // carry it there.
                        rItemData.Level = Convert.ToInt32(item["@INDEX"] as string);
                        break;

                    case ION.Rule.PROPERTY_TYPE.PROP_PRICE_SELL:
                        // A missing GOLD or GEM attribute converts to 0. The constructor takes gem
                        // before gold, so GOLD="100" GEM="5" becomes CMoneyBundle(5, 100).
                        int gold = Convert.ToInt32(item["@GOLD"] as string);
                        int gem = Convert.ToInt32(item["@GEM"] as string);
                        rItemData.SellPrice = new ION.Rule.CMoneyBundle(gem, gold);
                        break;

                    case ION.Rule.PROPERTY_TYPE.PROP_OPTION_LIMIT:
                        // Any value from 1 to 255 sets the flag and 0 clears it. Text outside 0 to
                        // 255 throws OverflowException.
                        byte bLimit = Convert.ToByte(item["@VALUE"] as string);
                        rItemData.IsLimit = bLimit == 0 ? false : true;
                        break;

                    case ION.Rule.PROPERTY_TYPE.PROP_OPTION_SALE:
                        byte bSale = Convert.ToByte(item["@VALUE"] as string);
                        rItemData.IsSale = bSale == 0 ? false : true;
                        break;

                    case ION.Rule.PROPERTY_TYPE.PROP_ICON:
                        rItemData.IconIndex = Convert.ToUInt32(item["@INDEX"] as string);
                        break;

                    case ION.Rule.PROPERTY_TYPE.PROP_FIGURE:
                        rItemData.DropFigureIndex = Convert.ToUInt32(item["@INDEX"] as string);
                        break;

                    case ION.Rule.PROPERTY_TYPE.PROP_EFFECT:
                        rItemData.GetEffectIndex = Convert.ToUInt32(item["@INDEX"] as string);
                        break;

                    case ION.Rule.PROPERTY_TYPE.PROP_FP:
                        // The value is parsed as unsigned, so negative text throws
                        // OverflowException. In an unchecked context, a value above int.MaxValue
                        // wraps after the cast, for example 4294967295 becomes -1.
                        rItemData.FP = (int)Convert.ToUInt32(item["@VALUE"] as string);
                        break;

                    default: return ION.Rule.CDebugRule.ErrorReturn(strName, false);
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Snapshot of a CItemDataTable's values in ascending item-index order. SortedList orders the
    /// Hashtable's uint keys when it is built, and the values are copied in that order.
    /// </summary>
    public class CItemDataIterator
    {
        private List<CItemData> m_ltData = new List<CItemData>();

        /// <summary>
        /// The list holds the same CItemData instances as the table. DataList exposes the list
        /// itself, so callers can change the list's membership and also edit the items the table
        /// still refers to.
        /// </summary>
        public CItemDataIterator(Hashtable rData)
        {
            SortedList smapItemData = new SortedList(rData);
            ION.Rule.CDebugRule.Assert(smapItemData != null);

            foreach(DictionaryEntry rItemEntry in smapItemData)
                m_ltData.Add(rItemEntry.Value as CItemData);
        }

        public List<CItemData> DataList { get { return m_ltData; } }

        public int Size { get { return m_ltData.Count; } }
    }

    #endregion

    #region ItemLink Datum

    /// <summary>
    /// Abilities linked to one item, kept in the order their PROPERTY nodes appear. Iterator passes
    /// this list and a sort type on to CAbilityIterator.
    /// </summary>
    public class CItemLink
    {
        private List<ION.Rule.CAbilityBundle> m_ltAbility = new List<ION.Rule.CAbilityBundle>();

        public CItemLink()
        { }

        public List<ION.Rule.CAbilityBundle> AbilityList { get { return m_ltAbility; } }

        public ION.Rule.CAbilityIterator Iterator(ION.Rule.ABILITY_SORT_TYPE eSortType)
        {
            return new ION.Rule.CAbilityIterator(m_ltAbility, eSortType);
        }
    }

    /// <summary>
    /// Maps item index to CItemLink. Unlike CItemDataTable, the index is kept only as the key and
    /// is not copied into the stored datum.
    /// </summary>
    public class CItemLinkTable : ITable
    {
        private Hashtable m_mapData = new Hashtable();

        public CItemLinkTable()
        { }

        /// <summary>
        /// Same flow as CItemDataTable.Load, over ITEM_LINK_TREE nodes and their ITEM children. It
        /// accumulates across calls and fails on a repeated index.
        /// </summary>
        public bool Load(string strFileName)
        {
            string str = ION.Rule.CPathRule.ReadText(strFileName);

            //解析XML字符串。
            ION.Engine.XMLParser p = new ION.Engine.XMLParser();
            ION.Rule.CDebugRule.Assert(p != null);

            ION.Engine.XMLNode node = p.Parse(str);
            ION.Engine.XMLNode item = null;

            foreach (object tree in (node["ITEM_LINK_TREE"]) as ION.Engine.XMLNodeList)
            {
                item = tree as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(item != null);

                foreach (object it in (item["ITEM"]) as ION.Engine.XMLNodeList)
                {
                    item = it as ION.Engine.XMLNode;
                    ION.Rule.CDebugRule.Assert(item != null);

                    uint idxItem = Convert.ToUInt32(item["@INDEX"]);

                    CItemLink data = new CItemLink();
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
        /// On a miss this returns false and leaves rItemLink unchanged. On a hit it returns the
        /// stored instance, whose AbilityList can then be changed in place.
        /// </summary>
        public bool LookupData(uint idxItem, ref CItemLink rItemLink)
        {
            if (!m_mapData.ContainsKey(idxItem)) return false;
            rItemLink = m_mapData[idxItem] as CItemLink;
            return true;
        }

        /// <summary>
        /// A null list, from an ITEM with no PROPERTY children, is accepted and leaves the ability
        /// list empty. Only PROP_ABILITY is handled; each occurrence appends a new bundle, so a
        /// repeated ability index appears twice.
        /// </summary>
        protected bool ReadData(ION.Engine.XMLNodeList rNodeList, CItemLink rItemLink)
        {
            if (rNodeList != null)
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
                        case ION.Rule.PROPERTY_TYPE.PROP_ABILITY:
                            ION.Rule.CAbilityBundle rAbility = new ION.Rule.CAbilityBundle();
                            ION.Rule.CDebugRule.Assert(rAbility != null);
                            rAbility.AbilityIndex = Convert.ToUInt32(item["@INDEX"] as string);
                            // @SORT has to name an ABILITY_SORT_TYPE member, otherwise Enum.Parse
                            // throws.
                            rAbility.SortType = (ION.Rule.ABILITY_SORT_TYPE)Enum.Parse(typeof(
                                ION.Rule.ABILITY_SORT_TYPE), item["@SORT"] as string);
                            rItemLink.AbilityList.Add(rAbility);
                            break;
                        default: return ION.Rule.CDebugRule.ErrorReturn(strName, false);
                    }
                }
            }
            return true;
        }
    }

    #endregion

    #region ItemSet Datum

    /// <summary>
    /// Item indexes that make up one set, kept in document order with duplicates retained.
    /// </summary>
    public class CItemSet
    {
        private List<uint> m_ltItem = new List<uint>();

        public CItemSet()
        { }

        public List<uint> ItemList { get { return m_ltItem; } }
    }

    public class CItemSetTable : ITable
    {
        private Hashtable m_mapData = new Hashtable();

        public CItemSetTable()
        { }

        /// <summary>
        /// Walks ITEM_SET_TREE nodes and their UNION children, with the same store-after-parse and
        /// duplicate-index rules as the other tables.
        /// </summary>
        public bool Load(string strFileName)
        {
            string str = ION.Rule.CPathRule.ReadText(strFileName);

            //解析XML字符串。
            ION.Engine.XMLParser p = new ION.Engine.XMLParser();
            ION.Rule.CDebugRule.Assert(p != null);

            ION.Engine.XMLNode node = p.Parse(str);
            ION.Engine.XMLNode item = null;

            foreach (object tree in (node["ITEM_SET_TREE"]) as ION.Engine.XMLNodeList)
            {
                item = tree as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(item != null);

                foreach (object it in (item["UNION"]) as ION.Engine.XMLNodeList)
                {
                    item = it as ION.Engine.XMLNode;
                    ION.Rule.CDebugRule.Assert(item != null);

                    uint idxUnion = Convert.ToUInt32(item["@INDEX"]);

                    CItemSet data = new CItemSet();
                    ION.Rule.CDebugRule.Assert(data != null);

                    if (ReadData(item["PROPERTY"] as ION.Engine.XMLNodeList, data) == false)
                        return ION.Rule.CDebugRule.ErrorReturn(false);

                    if (m_mapData.ContainsKey(idxUnion)) return ION.Rule.CDebugRule.ErrorReturn(false);
                    m_mapData.Add(idxUnion, data);
                }
            }
            return true;
        }

        public bool Save(string strFileName)
        {
            return ION.Rule.CDebugRule.ErrorReturn(strFileName, false);
        }

        /// <summary>
        /// On a miss this returns false and leaves rItemSet unchanged. On a hit it returns the
        /// stored set, whose ItemList is mutable.
        /// </summary>
        public bool LookupData(uint idxUnion, ref CItemSet rItemSet)
        {
            if (!m_mapData.ContainsKey(idxUnion)) return false;
            rItemSet = m_mapData[idxUnion] as CItemSet;
            return true;
        }

        protected bool ReadData(ION.Engine.XMLNodeList rNodeList, CItemSet rItemSet)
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
                    case ION.Rule.PROPERTY_TYPE.PROP_ITEM:
                        uint idxItem = Convert.ToUInt32(item["@INDEX"] as string);
                        rItemSet.ItemList.Add(idxItem);
                        break;
                    default: return ION.Rule.CDebugRule.ErrorReturn(strName, false);
                }
            }
            return true;
        }
    }

    #endregion
}
