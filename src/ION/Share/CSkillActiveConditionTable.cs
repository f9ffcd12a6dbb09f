/*
 * Loads, for each skill index, three groups of conditions read from XML: one on the user
 * (CUseCondition), one on the target (CTargetCondition) and one on the apply targets
 * (CApplyTargetCondition), bundled in a CConditionDataUnit. Load parses the file, walks
 * SKILL_ACTIVE_CONDITION_TREE and then SKILL nodes, and passes each skill's PROPERTY list to
 * ReadData. ReadData sends each nested group to the matching reader. Each reader builds a fresh
 * condition object from name and value attributes, parsing enum values by name, and attaches it to
 * the unit only after its whole list is read. LookupData returns the finished unit by skill index,
 * and Save never writes.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Globalization;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
    /// <summary>
    /// 스킬 발동에 필요한 조건 클래스 (마법 테이블 구조 저장)
    /// </summary>
    public class CDistanceMinMax
    {
        // 멤버 변수
        public float MIN;
        /// <summary>
        /// MIN and MAX are filled from the MIN and MAX attributes of a DISTANCE property by
        /// ReadTargetCondition; nothing here checks that MIN is not above MAX.
        /// </summary>
        public float MAX;

        public CDistanceMinMax()
        {
        }
    }

    /// <summary>
    /// 스킬 발동을 위한 조건
    /// </summary>
    public class CUseCondition
    {
        /// <summary>
        /// Each field keeps its type's default value (the zero enum member, or false) when the use
        /// group omits the matching property.
        /// </summary>
        private SKILL_ACTOR_STATE m_SkillActorState;
        private SKILL_ACTOR_TYPE m_SkillActorType;
        private APPLY_TYPE m_EquipItem;
        private DURANTION_ABILITY_TYPE m_AbilityType;
        /// <summary>
        /// Set true only when the CHECK_MP value parses as the integer 1.
        /// </summary>
        private bool m_bCheckMP;

        public CUseCondition()
        {
        }

        public SKILL_ACTOR_STATE SkillActorState
        {
            set { m_SkillActorState = value; }
            get	{ return m_SkillActorState; }
        }
        public SKILL_ACTOR_TYPE SkillActorType
        {
            set { m_SkillActorType = value; }
            get { return m_SkillActorType; }
        }
        public APPLY_TYPE EquipItem
        {
            set { m_EquipItem = value; }
            get { return m_EquipItem; }
        }
        public bool CheckMP
        {
            set { m_bCheckMP = value; }
            get{ return m_bCheckMP;}
        }
        public DURANTION_ABILITY_TYPE AbilityType
        {
            set { m_AbilityType = value; }
            get { return m_AbilityType; }
        }
    }

    /// <summary>
    /// 스킬 대상 검사를 위한 조건 클래스
    /// </summary>
    public class CTargetCondition
    {
        /// <summary>
        /// Fields not named in the target group keep their default values.
        /// </summary>
        private SKILL_ACTOR_STATE m_SkillActorState;
        private SKILL_ACTOR_TYPE m_SkillActorType;
        private SKILL_LOCATION_TYPE m_SkillLocationType;
        private SKILL_RELATION_TYPE m_SkillRelationType;
        /// <summary>
        /// Allocated together with the object because ReadTargetCondition writes Distance.MIN and
        /// Distance.MAX in place without creating one; a target with no DISTANCE property reports a
        /// range of 0 to 0.
        /// </summary>
        private CDistanceMinMax m_fDistance = new CDistanceMinMax();
        private bool m_bExceptCaster;
        private DURANTION_ABILITY_TYPE m_AbilityType;

        public CTargetCondition()
        {
        }

        public SKILL_ACTOR_STATE SkillActorState
        {
            set { m_SkillActorState = value; }
            get { return m_SkillActorState; }
        }
        public SKILL_ACTOR_TYPE SkillActorType
        {
            set { m_SkillActorType = value; }
            get { return m_SkillActorType; }
        }
        public SKILL_LOCATION_TYPE SkillLocationType
        {
            set { m_SkillLocationType = value; }
            get {return m_SkillLocationType;}
        }
        public SKILL_RELATION_TYPE SkillRelationType
        {
            set { m_SkillRelationType = value; }
            get { return m_SkillRelationType; }
        }
        public CDistanceMinMax Distance
        {
            // The setter stores the reference as given, so the object is shared with whoever
            // passed it in, and a null here makes later reads of Distance.MIN throw.
            set { m_fDistance = value; }
            get { return m_fDistance; }
        }
        public bool ExceptCaster
        {
            set { m_bExceptCaster = value; }
            get { return m_bExceptCaster; }
        }
        public DURANTION_ABILITY_TYPE AbilityType
        {
            set { m_AbilityType = value; }
            get { return m_AbilityType; }
        }
    }

    /// <summary>
    /// 스킬 적용 대상 검사를 위한 조건 클래스
    /// </summary>
    public class CApplyTargetCondition
    {
        /// <summary>
        /// ReadApplyTargetCondition has no case for location, so SkillLocationType here keeps its
        /// default value whatever the XML holds; a TARGET_LOCATION property in this group makes the
        /// read fail.
        /// </summary>
        private SKILL_ACTOR_STATE m_SkillActorState;
        private SKILL_ACTOR_TYPE m_SkillActorType;
        private SKILL_LOCATION_TYPE m_SkillLocationType;
        private SKILL_RELATION_TYPE m_SkillRelationType;
        private DURANTION_ABILITY_TYPE m_AbilityType;
        private bool m_bExceptCaster;

        public CApplyTargetCondition()
        {
        }

        public SKILL_ACTOR_STATE SkillActorState
        {
            set { m_SkillActorState = value; }
            get { return m_SkillActorState; }
        }
        public SKILL_ACTOR_TYPE SkillActorType
        {
            set { m_SkillActorType = value; }
            get { return m_SkillActorType; }
        }
        public bool ExceptCaster
        {
            set { m_bExceptCaster = value; }
            get { return m_bExceptCaster; }
        }

        public SKILL_LOCATION_TYPE SkillLocationType
        {
            set { m_SkillLocationType = value; }
            get { return m_SkillLocationType; }
        }
        public SKILL_RELATION_TYPE SkillRelationType
        {
            set { m_SkillRelationType = value; }
            get { return m_SkillRelationType; }
        }
        public DURANTION_ABILITY_TYPE AbilityType
        {
            set { m_AbilityType = value; }
            get { return m_AbilityType; }
        }
    }

    /// <summary>
    /// 스킬 적용 조건을 위한
    /// </summary>
    public class CConditionDataUnit
    {
        /// <summary>
        /// Each of the three stays null when the skill's XML has no matching group, so code using a
        /// looked-up unit must check for null before reading them.
        /// </summary>
        private CUseCondition m_UseCondition;
        private CTargetCondition m_TargetCondition;
        private CApplyTargetCondition m_ApplyTargetCondition;

        public CConditionDataUnit()
        {
        }

        public CUseCondition UseCondition
        {
            get { return m_UseCondition; }
            set { m_UseCondition = value; }
        }
        public CTargetCondition TargetCondition
        {
            get { return m_TargetCondition; }
            set { m_TargetCondition = value; }
        }
        public CApplyTargetCondition ApplyTargetCondition
        {
            get { return m_ApplyTargetCondition; }
            set { m_ApplyTargetCondition = value; }
        }
    }

    /// <summary>
    /// 스킬 발동 조건 테이블 (마법 테이블 구조 저장)
    /// </summary>
    public class CSkillActiveConditionTable : ITable
    {
        /// <summary>
        /// Filled only by Load; keys are boxed UInt32 skill indices, matching LookupData's
        /// parameter type.
        /// </summary>
        private Hashtable m_mapData = new Hashtable();		// <UINT32, CConditionDataUnit>
        // -----------------------------------------------------------------------
        // CSkillActiveConditionTable
        // -----------------------------------------------------------------------
        public CSkillActiveConditionTable()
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
            foreach (object obj in (rData["SKILL_ACTIVE_CONDITION_TREE"] as XMLNodeList))
            {
                rNode = obj as XMLNode;
                CDebugRule.Assert(null != rNode);
                foreach (object child in (rNode["SKILL"] as XMLNodeList))
                {
                    rNode = child as XMLNode;
                    CDebugRule.Assert(null != rNode);

                    // A null value converts to 0; text that is not a non-negative integer throws.
                    UInt32 idxSkill = System.Convert.ToUInt32(rNode["@INDEX"]);
                    CConditionDataUnit rConditionData = new CConditionDataUnit();
                    CDebugRule.Assert(null != rConditionData);

                    // The unit is read before the duplicate check. When Load returns false, units
                    // stored for earlier skills stay in m_mapData.
                    if (false == ReadData(rNode["PROPERTY"] as XMLNodeList, ref rConditionData))
                    {
                        return CDebugRule.ErrorReturn<bool>(false);
                    }

                    // A repeated skill INDEX fails the whole load instead of overwriting the first
                    // entry.
                    if (false != m_mapData.ContainsKey(idxSkill))
                    {
                        return CDebugRule.ErrorReturn<bool>(false);
                    }
                    m_mapData.Add(idxSkill, rConditionData);
                }
            }
            return true;
        }
        //-----------------------------------------------------------------------
        // SAVE
        //-----------------------------------------------------------------------
        public bool Save(string strFileName)
        {
            // Always logs the file name as an error and returns false.
            return CDebugRule.ErrorReturn<bool>(strFileName, false); ;
        }
        //-----------------------------------------------------------------------
        // LookupData
        //-----------------------------------------------------------------------
        public bool LookupData(UInt32 idxSkill, ref CConditionDataUnit rConditionData)
        {
            // On a miss the ref argument is left untouched, so only the return value says whether
            // it was filled.
            if (false == m_mapData.ContainsKey(idxSkill))
            {
                return false;
            }

            rConditionData = m_mapData[idxSkill] as CConditionDataUnit;
            return true;
        }
        //-----------------------------------------------------------------------
        // ReadResourceData
        //-----------------------------------------------------------------------
        protected bool ReadData(XMLNodeList rNodeList, ref CConditionDataUnit rConditionData)
        {
            XMLNode rNode = null;
            string strPropertyType = string.Empty;
            PROPERTY_TYPE nPropertyType = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (object obj in rNodeList)
            {
                rNode = obj as XMLNode;
                CDebugRule.Assert(null != rNode);

                strPropertyType = rNode["@NAME"] as string;
                // Enum.Parse throws instead of returning false for a name that is not a
                // PROPERTY_TYPE member, so a misspelled name ends the load with an exception.
                nPropertyType = (PROPERTY_TYPE)System.Enum.Parse(typeof(PROPERTY_TYPE), strPropertyType);
                switch (nPropertyType)
                {
                    // Each group case reads the PROPERTY children nested under this node. If a
                    // group appears twice, the later one replaces the earlier, because each reader
                    // builds a new object and assigns it.
                    case PROPERTY_TYPE.PROP_USE_CONDITION:
                        ReadUseCondition(rNode["PROPERTY"] as XMLNodeList, ref rConditionData);
                        break;
                    case PROPERTY_TYPE.PROP_TARGET_CONDITION:
                        ReadTargetCondition(rNode["PROPERTY"] as XMLNodeList, ref rConditionData);
                        break;
                    case PROPERTY_TYPE.PROP_APPLY_TARGET_CONDITION:
                        ReadApplyTargetCondition(rNode["PROPERTY"] as XMLNodeList, ref rConditionData);
                        break;
                    // A recognised property name that is not one of the three group names rejects
                    // the whole skill.
                    default:
                        return CDebugRule.ErrorReturn<bool>(strPropertyType, false);
                }
            }

            return true;
        }
        //-----------------------------------------------------------------------
        // ReadResourceData
        //-----------------------------------------------------------------------
        protected bool ReadUseCondition(XMLNodeList rNodeList, ref CConditionDataUnit rConditionData)
        {
            XMLNode rNode = null;
            string strPropertyType = string.Empty;
            PROPERTY_TYPE nPropertyType = PROPERTY_TYPE.PROP_UNKNOWN;
            // Created fresh on every call and assigned to the unit only at the end, so an early
            // return leaves UseCondition as it was.
            CUseCondition uCondition = new CUseCondition();

            foreach (object obj in rNodeList)
            {
                rNode = obj as XMLNode;
                CDebugRule.Assert(null != rNode);

                strPropertyType = rNode["@NAME"] as string;
                nPropertyType = (PROPERTY_TYPE)System.Enum.Parse(typeof(PROPERTY_TYPE), strPropertyType);
                switch (nPropertyType)
                {
                    case PROPERTY_TYPE.PROP_EQUIP_ITEM:
                        // Value names are matched against APPLY_TYPE case-sensitively. Enum.Parse
                        // also accepts a numeric string and converts it even when no member has
                        // that value.
                        uCondition.EquipItem = (APPLY_TYPE)System.Enum.Parse(typeof(APPLY_TYPE), rNode["@VALUE"] as string);
                        break;
                    case PROPERTY_TYPE.PROP_STATE:
                        uCondition.SkillActorState = (SKILL_ACTOR_STATE)System.Enum.Parse(typeof(SKILL_ACTOR_STATE), rNode["@VALUE"] as string);
                        break;
                    case PROPERTY_TYPE.PROP_ACTOR_TYPE:
                        uCondition.SkillActorType = (SKILL_ACTOR_TYPE)System.Enum.Parse(typeof(SKILL_ACTOR_TYPE), rNode["@VALUE"] as string);
                        break;
                    case PROPERTY_TYPE.PROP_CHECK_MP:
                        // For example "1" gives true, while "0" or "2" give false; non-integer
                        // text makes int.Parse throw.
                        uCondition.CheckMP = (int.Parse(rNode["@VALUE"] as string) == 1) ? true : false;
                        break;
                    case PROPERTY_TYPE.PROP_ABILITY:
                        // Unlike the other properties, the ability is read from the TYPE
                        // attribute, not VALUE.
                        uCondition.AbilityType = (DURANTION_ABILITY_TYPE)System.Enum.Parse(typeof(DURANTION_ABILITY_TYPE), rNode["@TYPE"] as string);
                        break;
                    default:
                        // Rejects names that are valid in other groups, such as TARGET_LOCATION or
                        // DISTANCE, so each group accepts only its own set.
                        return CDebugRule.ErrorReturn<bool>(strPropertyType, false);
                }
            }
            // Reached only when every property in the group was recognised.
            rConditionData.UseCondition = uCondition;

            return true;
        }
        //-----------------------------------------------------------------------
        // ReadResourceData
        //-----------------------------------------------------------------------
        protected bool ReadTargetCondition(XMLNodeList rNodeList, ref CConditionDataUnit rConditionData)
        {
            XMLNode rNode = null;
            string strPropertyType = string.Empty;
            PROPERTY_TYPE nPropertyType = PROPERTY_TYPE.PROP_UNKNOWN;
            // Its Distance object already exists, which the DISTANCE case below relies on.
            CTargetCondition uCondition = new CTargetCondition();

            foreach (object obj in rNodeList)
            {
                rNode = obj as XMLNode;
                CDebugRule.Assert(null != rNode);

                strPropertyType = rNode["@NAME"] as string;
                nPropertyType = (PROPERTY_TYPE)System.Enum.Parse(typeof(PROPERTY_TYPE), strPropertyType);
                switch (nPropertyType)
                {
                    case PROPERTY_TYPE.PROP_STATE:
                        uCondition.SkillActorState = (SKILL_ACTOR_STATE)System.Enum.Parse(typeof(SKILL_ACTOR_STATE), rNode["@VALUE"] as string);
                        break;
                    case PROPERTY_TYPE.PROP_ACTOR_TYPE:
                        uCondition.SkillActorType = (SKILL_ACTOR_TYPE)System.Enum.Parse(typeof(SKILL_ACTOR_TYPE), rNode["@VALUE"] as string);
                        break;
                    // Location is accepted only in this group; neither of the other two readers
                    // has a case for it.
                    case PROPERTY_TYPE.PROP_TARGET_LOCATION:
                        uCondition.SkillLocationType = (SKILL_LOCATION_TYPE)System.Enum.Parse(typeof(SKILL_LOCATION_TYPE), rNode["@VALUE"] as string);
                        break;
                    case PROPERTY_TYPE.PROP_RELATION:
                        uCondition.SkillRelationType = (SKILL_RELATION_TYPE)System.Enum.Parse(typeof(SKILL_RELATION_TYPE), rNode["@VALUE"] as string);
                        break;
                    case PROPERTY_TYPE.PROP_DISTANCE:
                        // Both MIN and MAX must be present; float.Parse throws on a missing value
                        // or on text that is not in the invariant number format.
                        uCondition.Distance.MIN = float.Parse(rNode["@MIN"] as string, CultureInfo.InvariantCulture);
                        // A DISTANCE property seen twice overwrites both bounds with the later
                        // values.
                        uCondition.Distance.MAX = float.Parse(rNode["@MAX"] as string, CultureInfo.InvariantCulture);
                        break;
                    case PROPERTY_TYPE.PROP_ABILITY:
                        // As in the use group, the ability comes from the TYPE attribute.
                        uCondition.AbilityType = (DURANTION_ABILITY_TYPE)System.Enum.Parse(typeof(DURANTION_ABILITY_TYPE), rNode["@TYPE"] as string);
                        break;
                    default:
                        return CDebugRule.ErrorReturn<bool>(strPropertyType, false);
                }
            }
            // Assigned only after the loop, so an unrecognised name leaves TargetCondition unset.
            rConditionData.TargetCondition = uCondition;

            return true;
        }
        //-----------------------------------------------------------------------
        // ReadResourceData
        //-----------------------------------------------------------------------
        protected bool ReadApplyTargetCondition(XMLNodeList rNodeList, ref CConditionDataUnit rConditionData)
        {
            XMLNode rNode = null;
            string strPropertyType = string.Empty;
            PROPERTY_TYPE nPropertyType = PROPERTY_TYPE.PROP_UNKNOWN;
            // Starts with ExceptCaster false and every enum field at its default value.
            CApplyTargetCondition uCondition = new CApplyTargetCondition();

            foreach (object obj in rNodeList)
            {
                rNode = obj as XMLNode;
                CDebugRule.Assert(null != rNode);

                strPropertyType = rNode["@NAME"] as string;
                nPropertyType = (PROPERTY_TYPE)System.Enum.Parse(typeof(PROPERTY_TYPE), strPropertyType);
                switch (nPropertyType)
                {
                    case PROPERTY_TYPE.PROP_STATE:
                        uCondition.SkillActorState = (SKILL_ACTOR_STATE)System.Enum.Parse(typeof(SKILL_ACTOR_STATE), rNode["@VALUE"] as string);
                        break;
                    case PROPERTY_TYPE.PROP_ACTOR_TYPE:
                        uCondition.SkillActorType = (SKILL_ACTOR_TYPE)System.Enum.Parse(typeof(SKILL_ACTOR_TYPE), rNode["@VALUE"] as string);
                        break;
                    case PROPERTY_TYPE.PROP_EXCEPT_CASTER:
                        // Only the integer 1 gives true; "0", "2" or "-1" all leave ExceptCaster
                        // false.
                        uCondition.ExceptCaster = (int.Parse(rNode["@VALUE"] as string) == 1) ? true : false;
                        break;
                    case PROPERTY_TYPE.PROP_RELATION:
                        uCondition.SkillRelationType = (SKILL_RELATION_TYPE)System.Enum.Parse(typeof(SKILL_RELATION_TYPE), rNode["@VALUE"] as string);
                        break;
                    case PROPERTY_TYPE.PROP_ABILITY:
                        uCondition.AbilityType = (DURANTION_ABILITY_TYPE)System.Enum.Parse(typeof(DURANTION_ABILITY_TYPE), rNode["@TYPE"] as string);
                        break;
                    default:
                        // DISTANCE and TARGET_LOCATION land here, so this group cannot carry them.
                        return CDebugRule.ErrorReturn<bool>(strPropertyType, false);
                }
            }
            // Assigned only after all properties were recognised.
            rConditionData.ApplyTargetCondition = uCondition;

            return true;
        }
    }
}
