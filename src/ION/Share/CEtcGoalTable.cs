/*
 * Loads goal definitions from an XML text file into seven separate tables, one per GOAL_TYPE, each
 * keyed by the goal's INDEX, and returns them through typed lookup methods. Load walks every
 * ETC_GOAL_TREE node and each GOAL under it. For each goal it parses TYPE, creates the matching
 * goal object, has that type's Read method fill it from the goal's PROPERTY list, and only then
 * adds it to that type's table. Each Read method accepts a fixed set of property names and fails
 * on any other. The tables are filled only by Load and never cleared, so goals added before a
 * failing one stay in place.
 */
using System.Collections;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
    public class CEtcGoalTable : ITable
    {
        /// <summary>
        /// Each table maps a boxed uint INDEX to goal objects of a single class. The seven tables
        /// are independent, so the same INDEX can appear once in each of them. Keys must be uint
        /// values, because a boxed int with the same number is a different Hashtable key.
        /// </summary>
        private Hashtable m_mapBlockCheck = new Hashtable();
        private Hashtable m_mapStatusCheck = new Hashtable();
        private Hashtable m_mapSkillCheck = new Hashtable();
        private Hashtable m_mapSkillUse = new Hashtable();
        private Hashtable m_mapAvatarTalk = new Hashtable();
        private Hashtable m_mapAvatarHunting = new Hashtable();
        private Hashtable m_mapMobTargeting = new Hashtable();

        public CEtcGoalTable()
        {
        }

        public bool Load(string strFileName)
        {
            string strBuffer = CPathRule.ReadText(strFileName);

            XMLParser rParser = new ION.Engine.XMLParser();
            CDebugRule.Assert(rParser != null);

            XMLNode rNode = rParser.Parse(strBuffer);
            XMLNode rNodeWork = null;
            // Several ETC_GOAL_TREE nodes are allowed, and goals from all of them go into the same
            // seven tables. An INDEX repeated across trees therefore still counts as a duplicate
            // within its type.
            foreach (object lstNode in rNode["ETC_GOAL_TREE"] as XMLNodeList)
            {
                rNodeWork = lstNode as XMLNode;
                CDebugRule.Assert(rNodeWork != null);

                foreach (object lstNodeEtcGoal in rNodeWork["GOAL"] as XMLNodeList)
                {
                    rNodeWork = lstNodeEtcGoal as XMLNode;
                    CDebugRule.Assert(rNodeWork != null);

                    /*common property*/
                    uint uIndex = System.Convert.ToUInt32(rNodeWork["@INDEX"]);
                    // A TYPE string that is not a GOAL_TYPE member makes Enum.Parse throw, and
                    // nothing here catches it, so Load ends with an exception rather than
                    // returning false. A numeric TYPE string such as "99" parses without error
                    // and, if it matches no case below, reaches the default branch.
                    GOAL_TYPE eType = (GOAL_TYPE)System.Enum.Parse(typeof(GOAL_TYPE), rNodeWork["@TYPE"] as string);

                    // Every case follows the same order: build the goal, fill it from PROPERTY,
                    // then reject a duplicate INDEX in that type's table, then add the goal.
                    // Because reading comes first, a duplicate is reported only after its
                    // properties have parsed.
                    switch (eType)
                    {
                        case GOAL_TYPE.GOAL_BLOCK_CHECK:
                            {
                                CBlockCheckGoal rGoalData = new CBlockCheckGoal();
                                CDebugRule.Assert(rGoalData != null);

                                if (!ReadBlockCheckGoal(rNodeWork["PROPERTY"] as XMLNodeList, rGoalData))
                                {
                                    return CDebugRule.ErrorReturn<bool>(false);
                                }
                                // Example: INDEX 5 as GOAL_BLOCK_CHECK and INDEX 5 as
                                // GOAL_STATUS_CHECK both load. A second GOAL_BLOCK_CHECK with
                                // INDEX 5 ends the load with false, and the goals already added
                                // stay in the tables.
                                if (this.m_mapBlockCheck.ContainsKey(uIndex))
                                {
                                    return CDebugRule.ErrorReturn<bool>(false);
                                }

                                m_mapBlockCheck.Add(uIndex, rGoalData);
                            }
                            break;

                        case GOAL_TYPE.GOAL_STATUS_CHECK:
                            {
                                CStatusCheckGoal rGoalData = new CStatusCheckGoal();
                                CDebugRule.Assert(rGoalData != null);

                                if (!ReadStatusCheckGoal(rNodeWork["PROPERTY"] as XMLNodeList, rGoalData))
                                {
                                    return CDebugRule.ErrorReturn<bool>(false);
                                }
                                if (this.m_mapStatusCheck.ContainsKey(uIndex))
                                {
                                    return CDebugRule.ErrorReturn<bool>(false);
                                }

                                m_mapStatusCheck.Add(uIndex, rGoalData);
                            }
                            break;

                        case GOAL_TYPE.GOAL_SKILL_CHECK:
                            {
                                CSkillCheckGoal rGoalData = new CSkillCheckGoal();
                                CDebugRule.Assert(rGoalData != null);

                                if (!ReadSkillCheckGoal(rNodeWork["PROPERTY"] as XMLNodeList, rGoalData))
                                {
                                    return CDebugRule.ErrorReturn<bool>(false);
                                }
                                if (this.m_mapSkillCheck.ContainsKey(uIndex))
                                {
                                    return CDebugRule.ErrorReturn<bool>(false);
                                }

                                m_mapSkillCheck.Add(uIndex, rGoalData);
                            }
                            break;

                        case GOAL_TYPE.GOAL_SKILL_USE:
                            {
                                CSkillUseGoal rGoalData = new CSkillUseGoal();
                                CDebugRule.Assert(rGoalData != null);

                                if (!ReadSkillUseGoal(rNodeWork["PROPERTY"] as XMLNodeList, rGoalData))
                                {
                                    return CDebugRule.ErrorReturn<bool>(false);
                                }
                                if (this.m_mapSkillUse.ContainsKey(uIndex))
                                {
                                    return CDebugRule.ErrorReturn<bool>(false);
                                }

                                m_mapSkillUse.Add(uIndex, rGoalData);
                            }
                            break;

                        case GOAL_TYPE.GOAL_AVATAR_TALK:
                            {
                                CAvatarTalkGoal rGoalData = new CAvatarTalkGoal();
                                CDebugRule.Assert(rGoalData != null);

                                if (!ReadAvatarTalkGoal(rNodeWork["PROPERTY"] as XMLNodeList, rGoalData))
                                {
                                    return CDebugRule.ErrorReturn<bool>(false);
                                }
                                if (this.m_mapAvatarTalk.ContainsKey(uIndex))
                                {
                                    return CDebugRule.ErrorReturn<bool>(false);
                                }

                                m_mapAvatarTalk.Add(uIndex, rGoalData);
                            }
                            break;

                        case GOAL_TYPE.GOAL_AVATAR_HUNTING:
                            {
                                CAvatarHuntingGoal rGoalData = new CAvatarHuntingGoal();
                                CDebugRule.Assert(rGoalData != null);

                                if (!ReadAvatarHuntingGoal(rNodeWork["PROPERTY"] as XMLNodeList, rGoalData))
                                {
                                    return CDebugRule.ErrorReturn<bool>(false);
                                }
                                if (m_mapAvatarHunting.ContainsKey(uIndex))
                                {
                                    return CDebugRule.ErrorReturn<bool>(false);
                                }

                                m_mapAvatarHunting.Add(uIndex, rGoalData);
                            }
                            break;

                        case GOAL_TYPE.GOAL_MOB_TARGETING:
                            {
                                CMobTargetingGoal rGoalData = new CMobTargetingGoal();
                                CDebugRule.Assert(rGoalData != null);

                                if (!ReadMobTargetingGoal(rNodeWork["PROPERTY"] as XMLNodeList, rGoalData))
                                {
                                    return CDebugRule.ErrorReturn<bool>(false);
                                }
                                if (m_mapMobTargeting.ContainsKey(uIndex))
                                {
                                    return CDebugRule.ErrorReturn<bool>(false);
                                }

                                m_mapMobTargeting.Add(uIndex, rGoalData);
                            }
                            break;

                        // A TYPE that parsed but has no case here fails the load, and its name is
                        // passed to ErrorReturn.
                        default:
                            return CDebugRule.ErrorReturn<bool>(eType.ToString(), false);
                    }
                }
            }

            // Reached only when every goal in every tree has been stored. A tree with no GOAL
            // nodes adds nothing and still returns true.
            return true;
        }

        /// <summary>
        /// Does not write the file; it hands the file name and false to CDebugRule.ErrorReturn and
        /// returns that result.
        /// </summary>
        public bool Save(string strFileName)
        {
            return CDebugRule.ErrorReturn<bool>(strFileName, false);
        }

        /// <summary>
        /// All seven lookups work alike. On a miss they return false and leave the ref argument as
        /// it was, so callers must test the return value rather than the argument. On a hit they
        /// assign the stored goal, which is not null because Load adds only newly created objects
        /// of the matching class.
        /// </summary>
        public bool LookupBlockCheck(uint idxGoal, ref CBlockCheckGoal rEtcGoal)
        {
            if (!m_mapBlockCheck.ContainsKey(idxGoal))
            {
                return false;
            }

            rEtcGoal = m_mapBlockCheck[idxGoal] as CBlockCheckGoal;

            return true;
        }

        public bool LookupStatusCheck(uint idxGoal, ref CStatusCheckGoal rEtcGoal)
        {
            if (!m_mapStatusCheck.ContainsKey(idxGoal))
            {
                return false;
            }

            rEtcGoal = m_mapStatusCheck[idxGoal] as CStatusCheckGoal;

            return true;
        }

        public bool LookupSkillCheck(uint idxGoal, ref CSkillCheckGoal rEtcGoal)
        {
            if (!m_mapSkillCheck.ContainsKey(idxGoal))
            {
                return false;
            }

            rEtcGoal = m_mapSkillCheck[idxGoal] as CSkillCheckGoal;

            return true;
        }

        public bool LookupSkillUse(uint idxGoal, ref CSkillUseGoal rEtcGoal)
        {
            if (!m_mapSkillUse.ContainsKey(idxGoal))
            {
                return false;
            }

            rEtcGoal = m_mapSkillUse[idxGoal] as CSkillUseGoal;

            return true;
        }

        public bool LookupAvatarTalk(uint idxGoal, ref CAvatarTalkGoal rEtcGoal)
        {
            if (!m_mapAvatarTalk.ContainsKey(idxGoal))
            {
                return false;
            }

            rEtcGoal = m_mapAvatarTalk[idxGoal] as CAvatarTalkGoal;

            return true;
        }

        public bool LookupAvatarHunting(uint idxGoal, ref CAvatarHuntingGoal rEtcGoal)
        {
            if (!m_mapAvatarHunting.ContainsKey(idxGoal))
            {
                return false;
            }

            rEtcGoal = m_mapAvatarHunting[idxGoal] as CAvatarHuntingGoal;

            return true;
        }

        public bool LookupMobTargeting(uint idxGoal, ref CMobTargetingGoal rEtcGoal)
        {
            if (!m_mapMobTargeting.ContainsKey(idxGoal))
            {
                return false;
            }

            rEtcGoal = m_mapMobTargeting[idxGoal] as CMobTargetingGoal;

            return true;
        }

        /// <summary>
        /// The Read methods share one pattern: each PROPERTY node's NAME is parsed as a
        /// PROPERTY_TYPE, accepted names set fields on the goal, and any other name returns false
        /// with that name. An empty list leaves the goal at its defaults and returns true. A
        /// property given twice keeps the later value.
        /// </summary>
        protected bool ReadBlockCheckGoal(XMLNodeList rNodeList, CBlockCheckGoal rEtcGoal)
        {
            XMLNode rNodeWork = null;

            /*etc goal property*/
            string strName = string.Empty;
            // strName is declared outside the loop and the switch so that the default branch can
            // report the exact name that failed.
            PROPERTY_TYPE eType = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (object lstProperty in rNodeList)
            {
                rNodeWork = lstProperty as XMLNode;
                CDebugRule.Assert(rNodeWork != null);

                strName = rNodeWork["@NAME"] as string;
                // Enum.Parse throws on a name outside PROPERTY_TYPE. None of these Read methods
                // catch it, so the exception leaves Load.
                eType = (PROPERTY_TYPE)System.Enum.Parse(typeof(PROPERTY_TYPE), strName);

                switch (eType)
                {
                    case PROPERTY_TYPE.PROP_BLOCK:
                        // NUMBER is read as a signed int, while the INDEX attributes are read as
                        // uint, so a negative block number is accepted here.
                        rEtcGoal.BlockNumber = System.Convert.ToInt32(rNodeWork["@NUMBER"] as string);
                        break;

                    default:
                        return CDebugRule.ErrorReturn<bool>(strName, false);
                }
            }

            return true;
        }

        protected bool ReadStatusCheckGoal(XMLNodeList rNodeList, CStatusCheckGoal rEtcGoal)
        {
            XMLNode rNodeWork = null;

            /*etc goal property*/
            string strName = string.Empty;
            PROPERTY_TYPE eType = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (object lstProperty in rNodeList)
            {
                rNodeWork = lstProperty as XMLNode;
                CDebugRule.Assert(rNodeWork != null);

                strName = rNodeWork["@NAME"] as string;
                eType = (PROPERTY_TYPE)System.Enum.Parse(typeof(PROPERTY_TYPE), strName);

                switch (eType)
                {
                    case PROPERTY_TYPE.PROP_KIND:
                        // Status-check goals accept only PROP_KIND, stored from INDEX as a uint. A
                        // negative or non-numeric INDEX makes Convert throw instead of returning
                        // false.
                        rEtcGoal.KindIndex = System.Convert.ToUInt32(rNodeWork["@INDEX"] as string);
                        break;

                    default:
                        return CDebugRule.ErrorReturn<bool>(strName, false);
                }
            }

            return true;
        }

        protected bool ReadSkillCheckGoal(XMLNodeList rNodeList, CSkillCheckGoal rEtcGoal)
        {
            XMLNode rNodeWork = null;

            /*etc goal property*/
            string strName = string.Empty;
            PROPERTY_TYPE eType = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (object lstProperty in rNodeList)
            {
                rNodeWork = lstProperty as XMLNode;
                CDebugRule.Assert(rNodeWork != null);

                strName = rNodeWork["@NAME"] as string;
                eType = (PROPERTY_TYPE)System.Enum.Parse(typeof(PROPERTY_TYPE), strName);

                switch (eType)
                {
                    // Skill-check goals follow the same rule: only PROP_KIND is accepted.
                    case PROPERTY_TYPE.PROP_KIND:
                        rEtcGoal.KindIndex = System.Convert.ToUInt32(rNodeWork["@INDEX"] as string);
                        break;

                    default:
                        return CDebugRule.ErrorReturn<bool>(strName, false);
                }
            }

            return true;
        }

        protected bool ReadSkillUseGoal(XMLNodeList rNodeList, CSkillUseGoal rEtcGoal)
        {
            XMLNode rNodeWork = null;

            /*etc goal property*/
            string strName = string.Empty;
            PROPERTY_TYPE eType = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (object lstProperty in rNodeList)
            {
                rNodeWork = lstProperty as XMLNode;
                CDebugRule.Assert(rNodeWork != null);

                strName = rNodeWork["@NAME"] as string;
                eType = (PROPERTY_TYPE)System.Enum.Parse(typeof(PROPERTY_TYPE), strName);

                switch (eType)
                {
                    // Skill-use goals take both values from one PROP_SKILL node, INDEX as a uint
                    // and NUMBER as an int. For example, INDEX "12" with NUMBER "3" gives
                    // SkillIndex 12 and Number 3. If NUMBER is absent, Convert turns the null
                    // string into 0.
                    case PROPERTY_TYPE.PROP_SKILL:
                        rEtcGoal.SkillIndex = System.Convert.ToUInt32(rNodeWork["@INDEX"] as string);
                        rEtcGoal.Number = System.Convert.ToInt32(rNodeWork["@NUMBER"] as string);
                        break;

                    default:
                        return CDebugRule.ErrorReturn<bool>(strName, false);
                }
            }

            return true;
        }

        protected bool ReadAvatarTalkGoal(XMLNodeList rNodeList, CAvatarTalkGoal rEtcGoal)
        {
            XMLNode rNodeWork = null;

            string strName = string.Empty;
            PROPERTY_TYPE eType = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (object lstProperty in rNodeList)
            {
                rNodeWork = lstProperty as XMLNode;
                CDebugRule.Assert(rNodeWork != null);

                strName = rNodeWork["@NAME"] as string;
                eType = (PROPERTY_TYPE)System.Enum.Parse(typeof(PROPERTY_TYPE), strName);

                switch (eType)
                {
                    // Talk goals accept only PROP_SERIES, read from INDEX.
                    case PROPERTY_TYPE.PROP_SERIES:
                        rEtcGoal.SeriesIndex = System.Convert.ToUInt32(rNodeWork["@INDEX"] as string);
                        break;

                    default:
                        return CDebugRule.ErrorReturn<bool>(strName, false);
                }
            }

            return true;
        }

        protected bool ReadAvatarHuntingGoal(XMLNodeList rNodeList, CAvatarHuntingGoal rEtcGoal)
        {
            XMLNode rNodeWork = null;

            string strName = string.Empty;
            PROPERTY_TYPE eType = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (object lstProperty in rNodeList)
            {
                rNodeWork = lstProperty as XMLNode;
                CDebugRule.Assert(rNodeWork != null);

                strName = rNodeWork["@NAME"] as string;
                eType = (PROPERTY_TYPE)System.Enum.Parse(typeof(PROPERTY_TYPE), strName);

                switch (eType)
                {
                    // Hunting goals use the same single PROP_SERIES property as talk goals.
                    case PROPERTY_TYPE.PROP_SERIES:
                        rEtcGoal.SeriesIndex = System.Convert.ToUInt32(rNodeWork["@INDEX"] as string);
                        break;

                    default:
                        return CDebugRule.ErrorReturn<bool>(strName, false);
                }
            }

            return true;
        }

        protected bool ReadMobTargetingGoal(XMLNodeList rNodeList, CMobTargetingGoal rEtcGoal)
        {
            XMLNode rNodeWork = null;

            /*etc goal property*/
            string strName = string.Empty;
            PROPERTY_TYPE eType = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (object lstProperty in rNodeList)
            {
                rNodeWork = lstProperty as XMLNode;
                CDebugRule.Assert(rNodeWork != null);

                strName = rNodeWork["@NAME"] as string;
                eType = (PROPERTY_TYPE)System.Enum.Parse(typeof(PROPERTY_TYPE), strName);

                switch (eType)
                {
                    // Mob-targeting goals accept only PROP_KIND, the same as status-check and
                    // skill-check goals.
                    case PROPERTY_TYPE.PROP_KIND:
                        rEtcGoal.KindIndex = System.Convert.ToUInt32(rNodeWork["@INDEX"] as string);
                        break;

                    default:
                        return CDebugRule.ErrorReturn<bool>(strName, false);
                }
            }

            return true;
        }
    }
}
