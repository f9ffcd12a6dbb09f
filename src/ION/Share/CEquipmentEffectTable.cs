/*
 * Loads enchant visual effects from XML into a two-level lookup. An apply-type number selects a
 * CEquipmentEffects, and a level inside it selects a NodeFxUnit built from a node name and a path.
 * Load turns each APPLY_TYPE under ENCHANT_EFFECT into one CEquipmentEffects, filled from its
 * PROP_LEVEL properties. FindEnChantEffect resolves apply type first and level second, so lookups
 * find nothing until Load has run.
 */
using System;
using System.Collections.Generic;
using ION.Engine;
using ION.Rule;

namespace ION.Share
{
    public class CEquipmentEffects
    {
        /// <summary>
        /// Maps a level to its effect; Dictionary.Add throws on a repeated level, so one APPLY_TYPE
        /// cannot list the same level twice.
        /// </summary>
        private Dictionary<int, NodeFxUnit> m_mapData = new Dictionary<int, NodeFxUnit>();
        public CEquipmentEffects() { }
        public void         Add(int nLevel, NodeFxUnit path) { m_mapData.Add(nLevel, path); }
        /// <summary>
        /// Returns the first entry whose level is at least nLevel, in the dictionary's enumeration
        /// order rather than sorted key order; if none qualifies, it returns the last entry
        /// visited, and an empty map gives null. Example, with entries enumerated as 3, 6, 9:
        /// nLevel 5 returns the level 6 effect, and 12 falls through the loop and returns the level
        /// 9 effect.
        /// </summary>
        public NodeFxUnit TryFindLevelEffect(int nLevel)
        {
            if (m_mapData.Count > 0)
            {
                NodeFxUnit rBefore = null;
                foreach (KeyValuePair<int, NodeFxUnit> item in m_mapData)
                {
                    if (item.Key >= nLevel)
                    {
                        return item.Value;
                    }
                    rBefore = item.Value;
                }
                return rBefore;
            }
            return null;
        }
        public NodeFxUnit Find(int nLevel) 
        {
            if (m_mapData.ContainsKey(nLevel))
            {
                return m_mapData[nLevel];
            }
            return null; 
        }
 
    }
    public class CEquipmentEffectTable : ITable
    {
        private Dictionary<uint, CEquipmentEffects> m_mapData = new Dictionary<uint, CEquipmentEffects>();
        public CEquipmentEffectTable() { }
        public bool     Load(string strFileName)
        {
            string strText = CPathRule.ReadText(strFileName);

            XMLParser parser = new XMLParser();
            CDebugRule.Assert(parser != null);
            XMLNode rNode = parser.Parse(strText);
            XMLNode rItem = null;

            foreach (XMLNode eachItem in rNode["ENCHANT_EFFECT"] as XMLNodeList)
            {
                rItem = eachItem as XMLNode;
                CDebugRule.Assert(rItem != null);

                foreach (XMLNode eachPair in rItem["APPLY_TYPE"] as XMLNodeList)
                {
                    rItem = eachPair as XMLNode;
                    CDebugRule.Assert(rItem != null);

                    uint nApplyType = 0; 
                    // uint.Parse throws rather than returning false when VALUE is missing or not a
                    // number, so such input ends Load by exception.
                    nApplyType = uint.Parse( ( rItem["@VALUE"] ) as string );
                    // A repeated apply type fails the whole load, and entries stored before it
                    // stay in the table.
                    if (m_mapData.ContainsKey(nApplyType))
                    {
                        return CDebugRule.ErrorReturn(nApplyType.ToString() + " Item Already Exist!! (CEquipmentEffectTable) ", false);
                    }
                    CEquipmentEffects tmp = new CEquipmentEffects();
                    foreach(XMLNode each in rItem["PROPERTY"] as XMLNodeList )
                    {
                        XMLNode prop = each as XMLNode;
                        CDebugRule.Assert(prop != null);
                        string valueName = prop["@NAME"] as string;
                        // Enum.Parse throws for a NAME that is not a PROPERTY_TYPE member, while a
                        // valid member other than PROP_LEVEL reaches the default branch and makes
                        // Load return false.
                        PROPERTY_TYPE type = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), valueName);
                        switch (type)
                        {
                            case PROPERTY_TYPE.PROP_LEVEL:
                                int nLevel = int.Parse( prop[ "@VALUE" ] as string );
                                NodeFxUnit rPath   = new NodeFxUnit(prop["@NODE_NAME"] as string, prop["@PATH"] as string);
                                tmp.Add(nLevel, rPath);
                                break;
                            default:
                                return CDebugRule.ErrorReturn(valueName, false);
                        }
                    }
                    m_mapData.Add(nApplyType, tmp);
                }
            }
            return true;
        }
        public bool     Save(string strFileName)
        {
            return CDebugRule.ErrorReturn(strFileName, false);
        }

        public NodeFxUnit FindEnChantEffect(uint itemIndex, int nLevel)
        {
            if (m_mapData.ContainsKey(itemIndex))
            {
                return m_mapData[itemIndex].TryFindLevelEffect(nLevel);
            }
            return null;
        }
    }
}
