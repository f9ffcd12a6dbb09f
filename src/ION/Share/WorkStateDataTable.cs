/*
 * Maps each work index to a set of state-specific strings read from an XML document, and answers
 * FindData queries from that map. Load parses every WORK_INDEX under each WORK_STATE_DATA_TREE,
 * builds its state dictionary through ReadData and, only after the whole file succeeds, publishes
 * the instance through This. The map itself is static, so every instance reads and fills the same
 * data.
 */
namespace ION.Share
{
    using UnityEngine;
    using System;
    using System.Collections.Generic;
    
    using ION.Rule;
    using ION.Engine;
    
    public class WorkStateDataTable : ITable
    {
        //----------------------------------------------------------------------
        //  Data
        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        public static WorkStateDataTable This = null;
        /// <summary>
        /// Static and never cleared: a second Load, from any instance, fails at the first index
        /// already present.
        /// </summary>
        static Dictionary<uint, Dictionary<WORK_STATE_TYPE, string>> m_mapData = new Dictionary<uint, Dictionary<WORK_STATE_TYPE, string>>();
        //----------------------------------------------------------------------
        public string FindData(uint idxWork, WORK_STATE_TYPE eState)
        {
            // Both a missing index and a missing state give string.Empty, so the result alone
            // doesn't tell absence from an empty PATH.
            if( true == m_mapData.ContainsKey(idxWork) && true == m_mapData[idxWork].ContainsKey( eState ) )
                return m_mapData[idxWork][eState] as string ;

            return string.Empty;
        }
        //----------------------------------------------------------------------
        public bool Save( string strFileName )
        {
            // Returns true without writing anything.
            return true;
        }
        //----------------------------------------------------------------------
        public bool Load( string strFileName)
        {
            string strSource = CPathRule.ReadText(strFileName);

            XMLParser rParser = new XMLParser();
            CDebugRule.Assert(null != rParser, "");

            XMLNode rRootNode = rParser.Parse(strSource);
            //----------------------------------------------------------------------
            XMLNode rNode = null;
            foreach (XMLNode rTreeNode in rRootNode["WORK_STATE_DATA_TREE"] as XMLNodeList) 
            {
                rNode = rTreeNode as XMLNode;
                CDebugRule.Assert(null != rNode, "");

                foreach (XMLNode rDataNode in rNode["WORK_INDEX"] as XMLNodeList)
                {
                    rNode = rDataNode as XMLNode;
                    CDebugRule.Assert(null != rNode, "");

                    // uint.Parse throws on null, negative or non-numeric text rather than
                    // returning false.
                    uint idxWork = uint.Parse(rNode["@VALUE"] as string);
                    // On a duplicate the load stops before This is set, yet the indexes added so
                    // far stay in the static map.
                    if (true == m_mapData.ContainsKey(idxWork))
                    {
                        return CDebugRule.ErrorReturn<bool>("WorkStateDataTable Load Error. Dupulicate WORK_INDEX : " + idxWork, false);
                    }

                    Dictionary<WORK_STATE_TYPE, string> rStateData = new Dictionary<WORK_STATE_TYPE, string>();
                    CDebugRule.Assert(null != rStateData, "");
                    // ReadData's result is ignored; it ends in return true in any case.
                    ReadData(rNode["WORK_STATE_TYPE"] as XMLNodeList, ref rStateData);

                    m_mapData.Add(idxWork, rStateData);
                }
            }

            This = this;

            return true;
        }
        //----------------------------------------------------------------------
        protected bool ReadData(XMLNodeList rNodeList, ref Dictionary<WORK_STATE_TYPE, string> rStateData)
        {
            XMLNode rDataNode = null;
            string strState = string.Empty;
            WORK_STATE_TYPE eType = WORK_STATE_TYPE.WS_UNKNOWN;
            foreach (XMLNode rNode in rNodeList)
            {
                rDataNode = rNode as XMLNode;
                CDebugRule.Assert(null != rDataNode, "");

                strState = rDataNode["@TYPE"] as string;
                // Parsing is case-sensitive and throws on an unknown or null name.
                eType = (WORK_STATE_TYPE)Enum.Parse(typeof(WORK_STATE_TYPE), strState);
                // A repeated state is reported and skipped, so the first PATH given for that state
                // is kept.
                if (true == rStateData.ContainsKey(eType))
                {
                    CDebugRule.Error("WorkStateDataTable WORK_STATE_TYPE Dupulicate !!!! : " + eType);
                    continue;
                }

                // The PATH lookup is stored as is; if it yields null, null is stored and FindData
                // returns it.
                rStateData.Add(eType, rDataNode["@PATH"] as string);
            }
            return true;
        }
 
        //----------------------------------------------------------------------
    }
}
