/*
 * Loads per-skill monster talk settings from XML into a map keyed by skill index, and picks the
 * setting for a skill. Load walks MONSTER_TALK_TREE_FOR_SKILL and each SKILL under it, building
 * one TALK_INFO from the KEEP_TIME, RATE and GROUP_INDEX attributes. It fails on a repeated skill
 * index and sets the static This only after the whole file has parsed. The lookups follow the same
 * rate rule as CMonsterTalkTable, with the skill index in place of kind and state.
 */
using System;
using System.Collections.Generic;

namespace ION.Share
{
    public class MonsterTalkForSkillTable : ITable
    {
        public static MonsterTalkForSkillTable This = null;

        Dictionary<uint, ION.Rule.TALK_INFO> m_mapData = new Dictionary<uint, ION.Rule.TALK_INFO>();
        
        public MonsterTalkForSkillTable()
        {

        }

        public bool Load(string strFileName)
        {
            string strText = ION.Rule.CPathRule.ReadText(strFileName);

            ION.Engine.XMLParser cXMLParser = new ION.Engine.XMLParser();
            ION.Rule.CDebugRule.Assert(cXMLParser != null);

            ION.Engine.XMLNode cParentNode = cXMLParser.Parse(strText);
            ION.Engine.XMLNode cNode = null;

            //---------- 정보 파싱
            foreach (ION.Engine.XMLNode childNode in cParentNode["MONSTER_TALK_TREE_FOR_SKILL"] as ION.Engine.XMLNodeList)
            {
                cNode = childNode as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(cNode != null);

                // A tree node without SKILL elements is skipped.
                if (cNode["SKILL"] as ION.Engine.XMLNodeList != null)
                {
                    foreach (ION.Engine.XMLNode childChildNode in cNode["SKILL"] as ION.Engine.XMLNodeList)
                    {
                        ION.Engine.XMLNode rChildChildNode = childChildNode as ION.Engine.XMLNode;
                        ION.Rule.CDebugRule.Assert(rChildChildNode != null);

                        uint uIndex = Convert.ToUInt32(rChildChildNode["@INDEX"]);
                        if (m_mapData.ContainsKey(uIndex))
                        {
                            return ION.Rule.CDebugRule.ErrorReturn<bool>("MonsterTalkForSkillTable SKILL INDEX dupulicated. : " + uIndex, false);
                        }

                        ION.Rule.TALK_INFO rTalk = new ION.Rule.TALK_INFO();
                        // Invariant culture keeps 1.5 parsing as one and a half on any locale;
                        // text that cannot be parsed throws.
                        rTalk.m_fKeepTime = float.Parse(rChildChildNode["@KEEP_TIME"] as string, System.Globalization.CultureInfo.InvariantCulture);
                        rTalk.m_fRate = float.Parse(rChildChildNode["@RATE"] as string, System.Globalization.CultureInfo.InvariantCulture);
                        rTalk.m_idxGroup = uint.Parse(rChildChildNode["@GROUP_INDEX"] as string);

                        // The entry is added only after all three attributes parse, so a throw
                        // leaves no half-filled entry in the map.
                        m_mapData.Add(uIndex, rTalk);
                    }
                }
            }

            // A failed Load leaves This as it was.
            This = this;

            return true;
        }

        public bool Save(string strFileName)
        {
            return ION.Rule.CDebugRule.ErrorReturn<bool>(strFileName, false);
        }

        public ION.Rule.TALK_INFO FindTalkInfoWithRate(uint idxSkill, float fRandomValue)
        {
            if (m_mapData.ContainsKey(idxSkill))
            {
                // Example: a rate of 0.2 returns the entry for a random value of 0.1 and null for
                // 0.5; a rate of 0 or less never returns it.
                float fRate = m_mapData[idxSkill].m_fRate;
                if (fRate <= 0.0f)
                    return null;

                if (fRate >= fRandomValue)
                    return m_mapData[idxSkill];
            }

            return null;
        }

        /// <summary>
        /// Ignores the rate and returns null for an unknown skill.
        /// </summary>
        public ION.Rule.TALK_INFO FindTalkInfo(uint idxSkill)
        {
            if (m_mapData.ContainsKey(idxSkill))
                return m_mapData[idxSkill];

            return null;
        }
    }
}
