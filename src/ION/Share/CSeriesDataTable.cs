/*
 * Loads a read-only table that maps a UInt32 series index to a CSeriesData holding a list of kind
 * indices. Load reads the file through CPathRule and parses it with XMLParser. It walks
 * SERIES_DATA_TREE nodes and then their SERIES nodes, passes each node's PROPERTY list to
 * ReadData, and stores the result under that node's INDEX. LookupData then serves entries by
 * index, and Save never writes anything.
 */
using UnityEngine;
using System.Collections;
using System;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
    /// <summary>
    /// X-Team 연계 데이터 테이블 클래스 
    /// </summary>
    public class CSeriesDataTable : ITable
    {
        /// <summary>
        /// Filled only by Load. Keys are boxed UInt32 values, so lookups must also use UInt32 keys,
        /// which LookupData's parameter type ensures.
        /// </summary>
        private Hashtable m_mapData = new Hashtable();		// <UINT32, CSeriesData>
        //-----------------------------------------------------------------------
        // CSeriesDataTable
        //-----------------------------------------------------------------------
        public CSeriesDataTable()
        {
        }
        //-----------------------------------------------------------------------
        // IRESTable method
        //-----------------------------------------------------------------------
        public bool Load(string strFileName)
        {
            string strDocument = CPathRule.ReadText(strFileName);

            XMLParser rParser = new XMLParser();
            CDebugRule.Assert(null != rParser);
            XMLNode rData = rParser.Parse(strDocument);

            XMLNode rNode = null;
            // read tree
            foreach (object obj in (rData["SERIES_DATA_TREE"] as XMLNodeList))
            {
                rNode = obj as XMLNode;
                CDebugRule.Assert(null != rNode);
                foreach (object child in (rNode["SERIES"] as XMLNodeList))
                {
                    rNode = child as XMLNode;
                    CDebugRule.Assert(null != rNode);

                    // If the attribute lookup yields null, Convert.ToUInt32 gives 0; text that is
                    // not a non-negative integer throws.
                    UInt32 idxSeries = System.Convert.ToUInt32(rNode["@INDEX"]);
                    CSeriesData rSeriesData = new CSeriesData();
                    CDebugRule.Assert(null != rSeriesData);

                    // Any failure returns false at once, but series added earlier stay in
                    // m_mapData, so a failed Load leaves the table partly filled.
                    if (false == ReadData(rNode["PROPERTY"] as XMLNodeList, rSeriesData))
                    {
                        return CDebugRule.ErrorReturn<bool>(false);
                    }

                    // Two SERIES nodes with the same INDEX fail the whole load instead of the
                    // later one overwriting the earlier.
                    if (false != m_mapData.ContainsKey(idxSeries))
                    {
                        return CDebugRule.ErrorReturn<bool>(false);
                    }
                    m_mapData.Add(idxSeries, rSeriesData);
                }
            }
            return true;
        }
        //-----------------------------------------------------------------------
        // SAVE
        //-----------------------------------------------------------------------
        public bool Save(string strFileName)
        {
            // Always logs the file name as an error and returns false; the table is never written
            // back.
            return CDebugRule.ErrorReturn<bool>(strFileName, false); ;
        }
        //-----------------------------------------------------------------------
        // LookupData
        //-----------------------------------------------------------------------
        public bool LookupData(UInt32 idxSeries, ref CSeriesData rSeriesData)
        {
            // On a miss the ref argument is left as the caller passed it, so only the return value
            // tells whether it was filled.
            if (false == m_mapData.ContainsKey(idxSeries))
            {
                return false;
            }

            rSeriesData = m_mapData[idxSeries] as CSeriesData;
            return true;
        }
        //-----------------------------------------------------------------------
        // ReadResourceData
        //-----------------------------------------------------------------------
        protected bool ReadData(XMLNodeList rNodeList, CSeriesData rSeriesData)
        {
            XMLNode rNode = null;
            string strPropertyType = string.Empty;
            PROPERTY_TYPE nPropertyType = PROPERTY_TYPE.PROP_UNKNOWN;
            UInt32 uValue = 0;

            foreach (object obj in rNodeList)
            {
                rNode = obj as XMLNode;
                CDebugRule.Assert(null != rNode);

                strPropertyType = rNode["@NAME"] as string;
                // Enum.Parse is case-sensitive and throws, rather than returning false, when the
                // name matches no PROPERTY_TYPE member.
                nPropertyType = (PROPERTY_TYPE)System.Enum.Parse(typeof(PROPERTY_TYPE), strPropertyType);
                switch (nPropertyType)
                {
                    // Each KIND property appends one index, so repeated KIND entries build the
                    // list in document order and duplicates are kept.
                    case PROPERTY_TYPE.PROP_KIND:
                        uValue = System.Convert.ToUInt32(rNode["@INDEX"] as string);
                        rSeriesData.KindList.Add(uValue);
                        break;
                    // Any other recognised property name rejects the series and makes Load fail.
                    default:
                        return CDebugRule.ErrorReturn<bool>(strPropertyType, false);
                }
            }

            return true;
        }
    }
}
