/*
 * Loads money items from XML into a hashtable keyed by each ITEM node's INDEX and returns them
 * through LookupData. Each item accepts only MONEY properties, and each one sets the money type,
 * the fixed amount and the added amount at once.
 */
using System;
using System.Collections;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
    public class CMoneyItemTable : ITable
    {
        // member data
        private Hashtable m_mapData = new Hashtable();

        // constructor
        public CMoneyItemTable()
        {
        }

        // method
        public bool Load(string strFileName)
        {
            string strText = CPathRule.ReadText(strFileName);
            XMLParser xmlParser = new XMLParser();
            CDebugRule.Assert(null != xmlParser);

            XMLNode xmlRoot = xmlParser.Parse(strText);
            XMLNode xmlNode = null;
            foreach (Object obj in (XMLNodeList)xmlRoot["MONEY_ITEM_TREE"])
            {
                xmlNode = (XMLNode)obj;
                CDebugRule.Assert(null != xmlNode);

                foreach (Object obj1 in (XMLNodeList)xmlNode["ITEM"])
                {
                    xmlNode = (XMLNode)obj1;
                    CDebugRule.Assert(null != xmlNode);

                    UInt32 idxKind = Convert.ToUInt32(xmlNode["@INDEX"]);

                    CMoneyItem rMoneyItem = new CMoneyItem();
                    CDebugRule.Assert(null != rMoneyItem);

                    // A property error stops the load, and items added before it stay in the map.
                    if (false == this.ReadData((XMLNodeList)xmlNode["PROPERTY"], rMoneyItem))
                    {
                        return CDebugRule.ErrorReturn(false);
                    }

                    if (m_mapData.ContainsKey(idxKind))
                    {
                        return CDebugRule.ErrorReturn(false);
                    }

                    m_mapData.Add(idxKind, rMoneyItem);
                }
            }

            return true;
        }
        public bool Save(string strFileName)
        {
            return CDebugRule.ErrorReturn(strFileName, false);
        }

        /// <summary>
        /// A miss returns false without touching rMoneyItem, so its value means nothing unless the
        /// result is true.
        /// </summary>
        public bool LookupData(UInt32 idxItem, ref CMoneyItem rMoneyItem)
        {
            if (false == m_mapData.ContainsKey(idxItem))
            {
                return false;
            }

            rMoneyItem = m_mapData[idxItem] as CMoneyItem;
            return true;
        }

        /// <summary>
        /// Every PROPERTY must be MONEY, and a second MONEY node on the same item overwrites all
        /// three values. An item with no PROPERTY nodes succeeds and keeps its zero-initialised
        /// fields.
        /// </summary>
        protected bool ReadData(XMLNodeList rNodeList, CMoneyItem rMoneyItem)
        {
            XMLNode xmlNode = null;
            String strName = String.Empty;
            PROPERTY_TYPE e_prop = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (Object obj in rNodeList)
            {
                xmlNode = (XMLNode)obj;
                CDebugRule.Assert(null != xmlNode);

                strName = xmlNode["@NAME"] as String;
                e_prop = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);
                switch (e_prop)
                {
                    case PROPERTY_TYPE.PROP_MONEY:
                        // TYPE is a MONEY_TYPE member name, while FIX and ADD are integers whose
                        // sum CMoneyItem.Total reports.
                        rMoneyItem.MoneyType = (MONEY_TYPE)Enum.Parse(typeof(MONEY_TYPE), (String)xmlNode["@TYPE"]);
                        rMoneyItem.Fix = Convert.ToInt32((String)xmlNode["@FIX"]);
                        rMoneyItem.Add = Convert.ToInt32((String)xmlNode["@ADD"]);
                        break;

                    default:
                        // Reached by any PROPERTY_TYPE other than PROP_MONEY, such as PROP_XP; the
                        // name is reported and the item rejected.
                        return CDebugRule.ErrorReturn(strName, false);
                } // switch
            } // foreach

            return true;
        }
    }
} // namespace ION
