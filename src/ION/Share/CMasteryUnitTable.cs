/*
 * Loads mastery unit entries, each carrying only a series index, from XML into a hashtable keyed
 * by each UNIT's INDEX. Load builds one CMasteryUnit per UNIT under MASTERY_UNIT_TREE and fills it
 * through ReadData from the PROPERTY children. It stops with false on a reader failure or a
 * repeated INDEX, and the earlier entries stay. Save always fails.
 */
using System.Collections;
using ION.Rule;
using ION.Engine;
using System;

namespace ION.Share
{
    public class CMasteryUnit
    {
        private uint m_idxSeries;

	    public CMasteryUnit()
	    {
	    }
        public uint SeriesIndex
        {
            get { return m_idxSeries; }
            set { m_idxSeries = value; }
        }
    }

    public class CMasteryUnitTable:ITable   
    {
        private Hashtable m_mapData = new Hashtable();

        public CMasteryUnitTable()
	    {
	    }

        public bool Load(string strFileName)
        {
            string tXML = CPathRule.ReadText(strFileName);

            XMLParser tParser = new XMLParser();
            CDebugRule.Assert(tParser != null);

            XMLNode tRoot = tParser.Parse(tXML);
            XMLNode tNode = null;

            foreach (XMLNode n1 in (tRoot["MASTERY_UNIT_TREE"] as XMLNodeList))
            {
                tNode = n1 as XMLNode;
                CDebugRule.Assert(tNode != null);

                foreach (XMLNode n2 in (tNode["UNIT"] as XMLNodeList))
                {
                    tNode = n2 as XMLNode;
                    CDebugRule.Assert(tNode != null);

                    uint strIndex = Convert.ToUInt32(tNode["@INDEX"]);
                    CMasteryUnit tMasteryUnit = new CMasteryUnit();
                    CDebugRule.Assert(tMasteryUnit != null);

                    if (ReadData(tNode["PROPERTY"] as XMLNodeList, tMasteryUnit) == false)     return CDebugRule.ErrorReturn<bool>(false);

                    if (m_mapData.ContainsKey(strIndex) == true)  return CDebugRule.ErrorReturn<bool>(false);
                    m_mapData.Add(strIndex, tMasteryUnit);
                }
            }

            return true;
        }

        public bool Save(string strFileName)
        {
            return CDebugRule.ErrorReturn<bool>(strFileName, false); ;
        }

        /// <summary>
        /// On a missing key this returns false and leaves rMasteryUnit as passed in; keys are boxed
        /// uint, so callers must pass the uint index.
        /// </summary>
        public bool LookupData(uint idxItem, ref CMasteryUnit rMasteryUnit)
        {
            if (m_mapData.ContainsKey(idxItem) == false) return false;
            rMasteryUnit = m_mapData[idxItem] as CMasteryUnit;

            return true;
        }

        protected bool ReadData(XMLNodeList rNodeList, CMasteryUnit rMasteryUnit)
        {
            XMLNode tNode = null;

            string strType = string.Empty;
            PROPERTY_TYPE type = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (XMLNode n in rNodeList)
            {
                tNode = n as XMLNode;
                CDebugRule.Assert(tNode != null);

                strType = tNode["@NAME"] as string;
                // Only PROP_SERIES is accepted: any other valid PROPERTY_TYPE name fails through
                // the default case, and a name outside the enum makes Enum.Parse throw. Repeated
                // PROP_SERIES entries overwrite one another, so the last one wins.
                type = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strType);
                switch (type)
                {
                    case PROPERTY_TYPE.PROP_SERIES: rMasteryUnit.SeriesIndex = Convert.ToUInt32(tNode["@INDEX"] as string); break;

                    default: return CDebugRule.ErrorReturn<bool>(strType, false);
                }
            }

            return true;
        }
    }
}
