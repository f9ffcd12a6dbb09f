/*
 * Loads monster talk settings from XML into a two-level map, keyed first by monster kind index and
 * then by STATE, and picks a TALK_INFO for a given kind and state. Load walks MONSTER_TALK_TREE,
 * then each KIND, then each ENTRY under it. It rejects a repeated kind, or a repeated state within
 * one kind, and publishes itself through the static This only after the whole file has parsed.
 * FindTalkInfo returns the entry as stored, while FindTalkInfoWithRate also tests the entry's rate
 * against a random value the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ION.Share
{
    public class CMonsterTalkTable : ITable
    {
        //-------------------------------------------
        #region - member types -

        public enum STATE
        {
            /// <summary>
            /// These names are what the ENTRY STATE attribute must spell, such as STATE_ATTACK;
            /// Enum.Parse also accepts the numeric form, so 4 gives STATE_ATTACK too.
            /// </summary>
            STATE_UNKNOWN = 0,
            STATE_PATROL = 1,
            STATE_FIND = 2,
            STATE_TRACK = 3,
            STATE_ATTACK = 4,
            STATE_DEAD = 5,
            STATE_REGEN = 6,
        }
        #endregion

        //--------------------------------------------
        #region - Constructions -
		
        public static CMonsterTalkTable This = null;

        #endregion

        #region - member variables -

        /// <summary>
        /// The outer key is the KIND INDEX and the inner key is the state; a kind with no ENTRY
        /// elements still gets an empty inner map.
        /// </summary>
        Dictionary<uint, Dictionary<STATE, ION.Rule.TALK_INFO>> m_mapData = new Dictionary<uint, Dictionary<STATE, ION.Rule.TALK_INFO>>();

        #endregion
		
        #region - member functions -

        public CMonsterTalkTable()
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
            foreach (ION.Engine.XMLNode childNode in  cParentNode[ "MONSTER_TALK_TREE" ] as ION.Engine.XMLNodeList )
            {
                cNode = childNode as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(cNode != null);

                // KIND and ENTRY are optional here: a tree node without them is skipped rather
                // than failing.
                if( cNode[ "KIND" ] as ION.Engine.XMLNodeList != null )
                {
                    foreach (ION.Engine.XMLNode childChildNode in cNode["KIND"] as ION.Engine.XMLNodeList)
                    {
                        ION.Engine.XMLNode rChildChildNode = childChildNode as ION.Engine.XMLNode;
                        ION.Rule.CDebugRule.Assert(rChildChildNode != null);

                        uint uIndex = Convert.ToUInt32(rChildChildNode["@INDEX"]);
                        if (m_mapData.ContainsKey(uIndex))
                        {
                            return ION.Rule.CDebugRule.ErrorReturn<bool>("MonsterTalkTAble KIND_INDEX dupulicated. : " + uIndex, false);
                        }

                        Dictionary<STATE, ION.Rule.TALK_INFO> rTalkMap = new Dictionary<STATE, ION.Rule.TALK_INFO>();
                        ION.Rule.CDebugRule.Assert(rTalkMap != null);

                        // The kind's map is registered before its entries are read, so if a later
                        // entry fails the kind stays in the table with the entries parsed so far.
                        m_mapData.Add(uIndex, rTalkMap);

                        if (rChildChildNode["ENTRY"] as ION.Engine.XMLNodeList != null)
                        {
                            foreach (ION.Engine.XMLNode grandChildChild in rChildChildNode["ENTRY"] as ION.Engine.XMLNodeList)
                            {
                                ION.Engine.XMLNode rGrandChildChildNode = grandChildChild as ION.Engine.XMLNode;
                                ION.Rule.CDebugRule.Assert(rGrandChildChildNode != null);

                                // Enum.Parse is case-sensitive and throws on a name not in STATE,
                                // which ends Load with an exception rather than false.
                                STATE eState = (STATE)Enum.Parse(typeof(STATE), rGrandChildChildNode["@STATE"] as string);
                                if (rTalkMap.ContainsKey(eState))
                                {
                                    return ION.Rule.CDebugRule.ErrorReturn<bool>("MonsterTalkTAble STATE dupulicated. KindIndex : " + uIndex + ", STATE : " + eState, false);
                                }

                                ION.Rule.TALK_INFO rTalk = new ION.Rule.TALK_INFO();
                                // Adding rTalk before filling it works because TALK_INFO is a
                                // reference type, so the map holds the same object the lines below
                                // fill in.
                                rTalkMap.Add(eState, rTalk);

                                // Invariant culture makes 0.5 parse as one half whatever the
                                // machine's locale is.
                                rTalk.m_fKeepTime = float.Parse(rGrandChildChildNode["@KEEP_TIME"] as string, CultureInfo.InvariantCulture);
                                rTalk.m_fRate = float.Parse(rGrandChildChildNode["@RATE"] as string, CultureInfo.InvariantCulture);
                                rTalk.m_idxGroup = uint.Parse(rGrandChildChildNode["@GROUP_INDEX"] as string);
                            }
                        }
                    }
                }
            }

            // This is set only on success; a failed Load leaves it pointing to whatever table was
            // loaded before, or null.
            This = this;
            return true;
        }

        public bool Save(string strFileName)
        {
            return ION.Rule.CDebugRule.ErrorReturn<bool>(strFileName, false);
        }

        public ION.Rule.TALK_INFO FindTalkInfoWithRate(uint idxKind, STATE eState, float fRandomValue)
        {
            if (m_mapData.ContainsKey(idxKind) && m_mapData[idxKind].ContainsKey(eState))
            {
                // Example: a rate of 0.3 returns the entry for a random value of 0.25 and null for
                // 0.4; a rate of 0 or less never returns the entry, whatever the random value.
                float fRate = m_mapData[idxKind][eState].m_fRate;
                if (fRate <= 0.0f)
                    return null;

                if (fRate >= fRandomValue)
                    return m_mapData[idxKind][eState];
            }

            return null;
        }

        /// <summary>
        /// Ignores the rate and returns null when the kind or the state is unknown.
        /// </summary>
        public ION.Rule.TALK_INFO FindTalkInfo(uint idxKind, STATE eState)
        {
            if (m_mapData.ContainsKey(idxKind) && m_mapData[idxKind].ContainsKey(eState))
                return m_mapData[idxKind][eState];

            return null;
        }

        #endregion
    };
};
