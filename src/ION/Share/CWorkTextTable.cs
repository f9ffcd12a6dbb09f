/*
 * Turns an XML document into a map from work index to text records and answers lookups from it.
 * Load reads the file through CPathRule, visits each WORK element under every WORK_TEXT_TREE,
 * fills a CWorkText with the Read helpers and stores it under its INDEX attribute. LookupData
 * reads that same map, so Load must run first.
 */
using ION.Engine;
using ION.Rule;
using System;
using System.Collections;
using UnityEngine;

namespace ION.Share
{
    public class CWorkText
    {
        private string m_strName;
        private string m_strDescription;
        private string m_strDescription2;
        private string m_strActorTalk;

        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        public string Description
        {
            get { return m_strDescription; }
            set { m_strDescription = value; }
        }

        public string Description2
        {
            get { return m_strDescription2; }
            set { m_strDescription2 = value; }
        }

        public string ActorTalk
        {
            get { return m_strActorTalk; }
            set { m_strActorTalk = value; }
        }
    }//end of class CWorkText//

    public class CWorkTextTable : ITable
    {
        /// <summary>
        /// Keys are boxed uint values, so a lookup must pass a uint; a boxed int of equal value
        /// doesn't match. Nothing clears the map, so loading the same file twice fails at its first
        /// index.
        /// </summary>
        private Hashtable m_mapData = new Hashtable();
        
        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        public bool Load(string strFileName)
        {
            string strSource = CPathRule.ReadText(strFileName);

            XMLParser rParser = new XMLParser();
            CDebugRule.Assert(null != rParser, "");

            XMLNode rRootNode = rParser.Parse(strSource);

            XMLNode rNode = null;
            foreach (XMLNode rTreeNode in rRootNode["WORK_TEXT_TREE"] as XMLNodeList) 
            {
                rNode = rTreeNode as XMLNode;
                CDebugRule.Assert(null != rNode, "");

                // rNode["WORK"] is evaluated once before this loop starts, so overwriting rNode
                // with each WORK node below doesn't change which entries are visited.
                foreach (XMLNode rDataNode in rNode["WORK"] as XMLNodeList)
                {
                    rNode = rDataNode as XMLNode;
                    CDebugRule.Assert(null != rNode, "");

                    // Throws on text that isn't an unsigned integer in range; if the lookup yields
                    // null, Convert returns 0.
                    uint idxWorkText = Convert.ToUInt32(rNode["@INDEX"]);

                    CWorkText rData = new CWorkText();
                    CDebugRule.Assert(null != rData, "");

                    // ReadName and ReadDescription both end in return true with no other return,
                    // so loading continues past these checks unless a reader throws.
                    if (false == ReadName(rNode["NAME"] as XMLNodeList, rData))
                    {
                        return CDebugRule.ErrorReturn<bool>(false);
                    }
                    if (false == ReadDescription(rNode["DESCRIPTION"] as XMLNodeList, rData))
                    {
                        return CDebugRule.ErrorReturn<bool>(false);
                    }

                    // One buffer serves both optional strings. A node that exists but has no text
                    // leaves the buffer null, and its string is left unset.
                    string strRetString = string.Empty;

                    if (true == ReadString(rNode["DESCRIPTION2"] as XMLNodeList, ref strRetString) && null != strRetString)
                    {
                        // Each two-character backslash-n in the data becomes a real newline, so
                        // Hello\nWorld yields two lines; Name and Description get no such
                        // conversion.
                        rData.Description2 = strRetString.Replace("\\n", "\n");
                    }

                    if (true == ReadString(rNode["ACTOR_TALK"] as XMLNodeList, ref strRetString) && null != strRetString)
                    {
                        rData.ActorTalk = strRetString.Replace("\\n", "\n");
                    }

                    // A duplicate INDEX stops the load through ErrorReturn with false, while
                    // entries added before it stay in the map.
                    if (true == m_mapData.ContainsKey(idxWorkText))
                    {
                        return CDebugRule.ErrorReturn<bool>(false);
                    }
                    m_mapData.Add(idxWorkText, rData);
                }
            }

            return true;
        }
        //----------------------------------------------------------------------
        public bool Save(string strFileName)
        {
            return CDebugRule.ErrorReturn<bool>(strFileName, false);
        }

        //----------------------------------------------------------------------
        public bool LookupData(uint idxWork, ref CWorkText rWorkText)
        {
            // A missing index returns false and leaves rWorkText as passed in, so callers must
            // check the result before using it.
            if (false == m_mapData.ContainsKey(idxWork))
            {
                return false;
            }
            rWorkText = m_mapData[idxWork] as CWorkText;

            return true;
        }
        //----------------------------------------------------------------------
        protected bool ReadName(XMLNodeList rNodeList, CWorkText rWorkText)
        {
            XMLNode rNode = null;
            // With several NAME nodes each overwrites the last, so the final one wins; an empty
            // list leaves Name null, and a null list throws at this foreach.
            foreach (XMLNode rDataNode in rNodeList) {
                rNode = rDataNode as XMLNode;
                CDebugRule.Assert(null != rNode, "");

                rWorkText.Name = rNode["_text"] as string;
            }
            return true;
        }
        //----------------------------------------------------------------------
        protected bool ReadDescription(XMLNodeList rNodeList, CWorkText rWorkText)
        {
            XMLNode rNode = null;
            // Same last-wins rule as ReadName, applied to Description, and likewise no null check
            // on the list.
            foreach (XMLNode rDataNode in rNodeList) {
                rNode = rDataNode as XMLNode;
                CDebugRule.Assert(null != rNode, "");

                rWorkText.Description = rNode["_text"] as string;
            }
            return true;
        }
        //----------------------------------------------------------------------
        protected bool ReadString(XMLNodeList rNodeList, ref string retString)
        {
            // A null list is reported as false with retString unchanged; an empty list returns
            // true and also leaves retString unchanged.
            if (null == rNodeList)
                return false;

            XMLNode rNode = null;
            foreach (XMLNode rDataNode in rNodeList) {
                rNode = rDataNode as XMLNode;
                CDebugRule.Assert(null != rNode, "");

                retString = rNode["_text"] as string;
            }
            return true;
        }
        //----------------------------------------------------------------------
    }//end of class CWorkTextTable//

    /// <summary>
    /// Record set property by property by CWorldmapPositionTable.ReadData; fields it never receives
    /// keep these defaults, and eType starts at the enum's zero value.
    /// </summary>
    public class CWorldmapPosition
    {
        public float fPosX = 0.0f;
        public float fPosY = 0.0f;
        public WORLDMAP_POSITION_TYPE eType;
        public int nIndex = 0;
        public uint idxIcon = 0;
    }//end of class CWorldmapPosition //
}
