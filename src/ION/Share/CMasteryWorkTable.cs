/*
 * Loads mastery work entries, each holding a charge price, from XML into a hashtable keyed by the
 * UNIT element's INDEX. Load creates one CMasteryWork per UNIT under MASTERY_WORK_TREE and lets
 * ReadData fill it from the PROPERTY children. A reader failure or a repeated INDEX ends the load
 * with false, and earlier entries stay. Save always reports failure.
 */
using System.Collections;
using ION.Rule;
using ION.Engine;
using System;

namespace ION.Share 
{
    public class CMasteryWork
    {
        /// <summary>
        /// This is null until a PROP_PRICE_CHARGE property is read, so an entry without one yields
        /// a null price.
        /// </summary>
        private CMoneyBundle m_rChargePrice;

	    public CMasteryWork()
	    {
	    }

        public CMoneyBundle ChargePrice
        {
            get { return m_rChargePrice; }
            set { m_rChargePrice = value; }
        }
    }

    public class CMasteryWorkTable:ITable   
    {
        private Hashtable m_mapData = new Hashtable();

        public CMasteryWorkTable()
	    {
	    }

        public bool Load(string strFileName)
        {
            string tXML = CPathRule.ReadText(strFileName);
           
            XMLParser tParser = new XMLParser();
            CDebugRule.Assert(tParser != null);

            XMLNode tRoot = tParser.Parse(tXML);
            XMLNode tNode = null;

            foreach (XMLNode n1 in (tRoot["MASTERY_WORK_TREE"] as XMLNodeList))
            {
                tNode = n1 as XMLNode;
                CDebugRule.Assert(tNode != null);

                foreach (XMLNode n2 in (tNode["UNIT"] as XMLNodeList))
                {
                    tNode = n2 as XMLNode;
                    CDebugRule.Assert(tNode != null);

                    uint strIndex = Convert.ToUInt32(tNode["@INDEX"]);
                    CMasteryWork tMasteryWork = new CMasteryWork();
                    CDebugRule.Assert(tMasteryWork != null);

                    if (ReadData(tNode["PROPERTY"] as XMLNodeList, tMasteryWork) == false)      return CDebugRule.ErrorReturn<bool>(false);

                    if (m_mapData.ContainsKey(strIndex) == true)        return CDebugRule.ErrorReturn<bool>(false);
                    m_mapData.Add(strIndex, tMasteryWork);
                }
            }

            return true;
        }

        public bool Save(string strFileName)
        {
            return CDebugRule.ErrorReturn<bool>(strFileName, false); ;
        }

        /// <summary>
        /// When idxItem is absent this returns false without touching rMasteryWork.
        /// </summary>
        public bool LookupData(uint idxItem, ref CMasteryWork rMasteryWork)
        {
            if (m_mapData.ContainsKey(idxItem) == false)        return false;
            rMasteryWork = m_mapData[idxItem] as CMasteryWork;

            return true;
        }

        protected bool ReadData(XMLNodeList rNodeList, CMasteryWork rMasteryWork)
        {
            XMLNode tNode = null;

            string strType = string.Empty;
            PROPERTY_TYPE type = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (XMLNode n in rNodeList)
            {
                tNode = n as XMLNode;
                CDebugRule.Assert(tNode != null);

                strType = tNode["@NAME"] as string;
                // Any valid PROPERTY_TYPE name other than PROP_PRICE_CHARGE fails the entry, and
                // an unknown name throws from Enum.Parse.
                type = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strType);
                switch (type)
                {
                    case PROPERTY_TYPE.PROP_PRICE_CHARGE:
                        {
                            int nGold = Convert.ToInt32(tNode["@GOLD"] as string);
                            int nGem = Convert.ToInt32(tNode["@GEM"] as string);
                            // The constructor takes gem first and gold second, the reverse of the
                            // order in which the attributes are read. A later PROP_PRICE_CHARGE
                            // replaces the earlier bundle.
                            rMasteryWork.ChargePrice = new CMoneyBundle(nGem, nGold);
                        } break;

                    default:    return CDebugRule.ErrorReturn<bool>(strType, false);
                }
            }

            return true;
        }
    }
}
