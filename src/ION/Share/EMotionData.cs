/*
 * Loads emotion entries from an XML file into a map keyed by their Type number and publishes the
 * loaded table through the static This field. Load reads every EMOTION under EMOTION_DATA_TABLE,
 * parses its numeric attributes with uint.Parse and int.Parse, and builds the effect from the
 * EffectNode and Effect strings. FindData and GetEmotions then read that map.
 */
using System;
using System.Collections.Generic;
using ION.Engine;
using ION.Rule;

namespace ION.Share
{
   public class EMotionData
    {
       public uint             m_Type;
       public NodeFxUnit       m_Effect;
       public uint             m_idxName;
       public uint             m_idxMessage;
       public uint             m_idxIcon;
       public int              m_nArgCount;
    }
    public class EmotionDataTable : ITable
    {
        /// <summary>
        /// Set only at the end of a Load that finishes. It stays null before that, and a parse
        /// exception partway through leaves it unchanged.
        /// </summary>
        public static EmotionDataTable This = null;
        private Dictionary<uint, EMotionData> m_Data = new Dictionary<uint,EMotionData>();
        public bool Load(string strFileName)
        {
            string strText = CPathRule.ReadText(strFileName);

            XMLParser parser = new XMLParser();
            CDebugRule.Assert(parser != null);
            XMLNode rNode = parser.Parse(strText);
            XMLNode rItem = null;

            foreach (XMLNode eachItem in rNode["EMOTION_DATA_TABLE"] as XMLNodeList)
            {
                rItem = eachItem as XMLNode;
                CDebugRule.Assert(rItem != null);
                foreach (XMLNode eachRule in rItem["EMOTION"] as XMLNodeList)
                {
                    XMLNode rRule = eachRule as XMLNode;
                    String strType = rRule["@Type"] as String;
                    String strEffectNodeName = rRule["@EffectNode"] as String;
                    String strEffect = rRule["@Effect"] as String;
                    String strName = rRule["@idxName"] as String;
                    String strMsg = rRule["@idxMessage"] as String;
                    String strIcon = rRule["@idxIcon"] as String;
                    String strArg = rRule["@nArgCount"] as String;
                    // 数据转换
                    uint nIdx = uint.Parse(strType);
                    // A repeated Type is skipped silently, so the first entry in file order wins
                    // and Load still succeeds.
                    if (!m_Data.ContainsKey(nIdx))
                    {
                        EMotionData EMO = new EMotionData();
                        EMO.m_Type = nIdx;
                        EMO.m_Effect = new NodeFxUnit(strEffectNodeName, strEffect);
                        EMO.m_idxMessage = uint.Parse(strMsg);
                        EMO.m_nArgCount = int.Parse(strArg);
                        EMO.m_idxIcon = uint.Parse(strIcon);
                        EMO.m_idxName = uint.Parse(strName);
                        m_Data.Add(nIdx, EMO);
                    }
                }
            }
            EmotionDataTable.This = this;
            return true;
        }
        /// <summary>
        /// Writes nothing but reports success.
        /// </summary>
        public bool Save(string strFileName)
        {
            return true;
        }
        public EMotionData FindData(uint idxEmotion)
        {
            if (m_Data.ContainsKey(idxEmotion))
            {
                return m_Data[idxEmotion];
            }
            return null;
        }
        /// <summary>
        /// Returns a new array holding a copy of the keys, so callers cannot change the map through
        /// it; its order follows the dictionary's enumeration.
        /// </summary>
        public uint[] GetEmotions()
        {
            return new List<uint>(m_Data.Keys).ToArray();
        }
    }
}
