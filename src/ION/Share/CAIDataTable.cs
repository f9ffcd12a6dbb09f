/*
 * Loads per-kind monster AI settings from an XML text file into CAIData objects kept in a
 * hashtable keyed by kind index. Load walks each AI_DATA_TREE and its KIND nodes, hands each
 * node's PROPERTY list to ReadData, and stores the filled object under the node's INDEX attribute.
 * ReadData sets the team number, the pattern type with its condition targets and talk info, and
 * the HP-based target change data made of HP_SECTION bands and HP_EVENT entries, each with its own
 * conditions and talk info. Callers fetch a kind through LookupData and search its conditions,
 * bands and events with the lookup methods on the data classes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ION.Engine;
using ION.Rule;

namespace ION.Share
{
    public class  AI_CONDITION_DATA
    {
        public AI_CONDITION m_eAiConditionType;
        /// <summary>
        /// The boxed type follows the condition as ReadData parses it: float for AI_CONDITION_PHP
        /// and AI_CONDITION_DAMAGE_OVER, int for AI_CONDITION_SERIES and AI_CONDITION_LEVEL_GAP,
        /// DURATION_SORT_TYPE for AI_CONDITION_DURATION and the raw string for
        /// AI_CONDITION_SEARCH_HP, so readers must unbox to that exact type.
        /// </summary>
        public System.Object m_Data;

        public AI_CONDITION_DATA()
        {

        }
    }

    /// <summary>
    /// One HP band of a target change: the bounds from the MIN and MAX attributes, a keep time, its
    /// own talk info and its conditions in file order.
    /// </summary>
    public class HP_SECTION_DATA
    {
        /// <summary>
        /// Index 0 holds the MIN attribute and index 1 the MAX attribute.
        /// </summary>
        public float[] m_Range = new float[2];
        public float m_fKeepTime;    
        public TALK_INFO m_MobTalkInfo;
        public List<AI_CONDITION_DATA> m_AiConditionDatas = new List<AI_CONDITION_DATA>();
        
         public HP_SECTION_DATA()
        {

        }

         // Function
         public bool LookupConditionData(AI_CONDITION eType, ref AI_CONDITION_DATA rResultData)
         {
             // Linear scan in file order; the list can hold the same condition twice, so only the
             // first is found, and rResultData keeps its old value on a miss.
             foreach (AI_CONDITION_DATA data in m_AiConditionDatas)
             {
                 if (data.m_eAiConditionType == eType)
                 {
                     rResultData = data;
                     return true;
                 }
             }

             return false;
         }
    }
    
    /// <summary>
    /// One HP event of a target change: the HP rate from the RATE attribute, a keep time, its own
    /// talk info and its conditions in file order.
    /// </summary>
    public class HP_EVENT_DATA
    {
        public float              m_fKeepTime;
        public float              m_fEventHpRate;
        public TALK_INFO      m_MobTalkInfo;
        public List<AI_CONDITION_DATA> m_AiConditionDatas = new List<AI_CONDITION_DATA>();

        public HP_EVENT_DATA()
        {

        }

        // Function
        public bool LookupConditionData(AI_CONDITION eType, ref AI_CONDITION_DATA rResultData)
        {
            // Same first-match scan as the band lookup; rResultData keeps its old value when
            // nothing matches.
            foreach(AI_CONDITION_DATA data in m_AiConditionDatas)
            {
                if(data.m_eAiConditionType == eType)
                {
                    rResultData = data;
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Holds the bands and events of one kind; both lists keep the order of their nodes in the
    /// file.
    /// </summary>
    public class AI_TARGET_CHANGE_DATA
    {
        public  List<HP_SECTION_DATA>   m_SectionDatas = new List<HP_SECTION_DATA>();
        public  List<HP_EVENT_DATA>     m_EventDatas = new List<HP_EVENT_DATA>();

        public AI_TARGET_CHANGE_DATA()
        {

        }

        /// <summary>
        /// Gives back the section at nIndex. When nIndex is past the end it returns false and
        /// rResult is left as it was.
        /// </summary>
        public bool SearchSectionData(int nIndex, ref HP_SECTION_DATA rResult)
        {
            int listIndex = 0;
            foreach (HP_SECTION_DATA data in m_SectionDatas)
            {
                // A negative nIndex already passes this test at the first element, so it returns
                // the first section.
                if (nIndex <= listIndex++)
                {
                    rResult = data;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns nothing, so a caller can only tell a miss by rResult still holding the value it
        /// passed in.
        /// </summary>
        public void SearchEventData(int nIndex, ref HP_EVENT_DATA rResult)
        {
            int listIndex = 0;
            foreach (HP_EVENT_DATA data in m_EventDatas)
            {
                // The test is against nIndex + 1, so the chosen event is the one after position
                // nIndex: nIndex 0 first passes at listIndex 1 and returns the second event, and
                // with n events an nIndex of n - 1 finds nothing.
                if (nIndex + 1 <= listIndex++)
                {
                    rResult = data;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// All AI settings of one kind as filled by ReadData.
    /// </summary>
    public class CAIData
    {
        // Member variables
        private TALK_INFO m_MobTalkInfo;
        private PATTERN_TYPE m_ePatternType;
        private Dictionary<AI_CONDITION, AI_CONDITION_DATA> m_AiCoditionDatas = new Dictionary<AI_CONDITION, AI_CONDITION_DATA>();
        /// <summary>
        /// Stays -1 when the file gives no PROP_PVP_TEAM_NUMBER property.
        /// </summary>
        private int m_TeamNumber = -1;
        /// <summary>
        /// Null until a PROP_TARGET_CHANGE property is read, which is what IsExistTargetChangeData
        /// reports without tripping the getter's assert.
        /// </summary>
        private AI_TARGET_CHANGE_DATA m_rTargetChangeData;

        // Constructor
        public CAIData()
        {

        }

        // Property
        public int TeamIndex
        {
            set { m_TeamNumber = value; }
            get { return m_TeamNumber; }
        }
        public TALK_INFO MobTalkInfo
        {
            set { m_MobTalkInfo = value; }
            get { return m_MobTalkInfo; }
        }

        /// <summary>
        /// Setting replaces the whole dictionary, dropping any entries already added through
        /// AddContionData.
        /// </summary>
        public Dictionary<AI_CONDITION, AI_CONDITION_DATA> AiCoditionDatas
        {
            set { m_AiCoditionDatas = value; }
            get { return m_AiCoditionDatas; }
        }

        public AI_TARGET_CHANGE_DATA TargetChangeData
        {
            set 
            { 
                CDebugRule.Assert( null != value );
                m_rTargetChangeData = value; 
            } 
            
            get 
            {
                CDebugRule.Assert( null != m_rTargetChangeData );
                return m_rTargetChangeData; 
            }
        }

        public bool IsExistTargetChangeData
        {
            get { return (null != m_rTargetChangeData)? true : false; }
        }

        public PATTERN_TYPE PatternType
        {
            set { m_ePatternType = value; }
            get { return m_ePatternType; }
        }

        // Function
        public bool AddContionData(AI_CONDITION eCondition, AI_CONDITION_DATA data)
        {
            // Keyed by condition, so the first entry for a condition wins; a later duplicate is
            // refused with false, and ReadData ignores that result.
            if (false == m_AiCoditionDatas.ContainsKey(eCondition))
            {
                m_AiCoditionDatas.Add(eCondition, data);
                return true;
            }

            return false;
        }
    }
    
    public class CAIDataTable : ITable
    {
        // Member Varialbe
        private Hashtable m_mapData = new Hashtable();
        

        // Constructor
        public CAIDataTable() {}
        
        // Function
        public bool Load(string strFileName)
        {
            // The whole file is read as text and parsed in one pass before any entry is built.
            string strFile = CPathRule.ReadText(strFileName);

            XMLParser xmlParser = new XMLParser();
            CDebugRule.Assert(null != xmlParser);

            XMLNode xmlNode = xmlParser.Parse(strFile);
            XMLNode xmlRawNode = null;

            foreach (object xmlTreeNode in xmlNode["AI_DATA_TREE"] as XMLNodeList)
            {
                xmlRawNode = xmlTreeNode as XMLNode;
                CDebugRule.Assert(null != xmlRawNode);

                // The KIND list is fetched from the tree node before this loop starts, so reusing
                // xmlRawNode for each KIND node does not disturb the outer walk.
                foreach (object xmlTableNode in xmlRawNode["KIND"] as XMLNodeList)
                {
                    xmlRawNode = xmlTableNode as XMLNode;
                    CDebugRule.Assert(null != xmlRawNode);

                    // Stored as a boxed UInt32, so lookups must pass a UInt32 key too; a boxed int
                    // of the same value would not match in the Hashtable.
                    UInt32 idxKind = System.Convert.ToUInt32(xmlRawNode["@INDEX"]);

                    CAIData mobData = new CAIData();
                    CDebugRule.Assert(null != mobData);

                    // A failed property read or a repeated INDEX stops Load at once with the
                    // result of CDebugRule.ErrorReturn, and the kinds added before it stay in the
                    // table.
                    if (false == ReadData(xmlRawNode["PROPERTY"] as XMLNodeList, mobData))
                    {
                        return CDebugRule.ErrorReturn(false);
                    }

                    if (m_mapData.ContainsKey(idxKind) == true)
                    {
                        return CDebugRule.ErrorReturn(false);
                    }

                    m_mapData.Add(idxKind, mobData);
                }
            }

            return true;
        }

        public bool Save(string strFileName)
        {
            // Writes nothing: it hands the file name and false to CDebugRule.ErrorReturn and
            // returns its result.
            return CDebugRule.ErrorReturn(strFileName, false);
        }

        public bool LookupData(UInt32 idxKind, ref CAIData rMobData)
        {
            if (m_mapData.ContainsKey(idxKind) == false)
            {
                return false;
            }

            // On a miss above, rMobData is left as the caller passed it.
            rMobData = m_mapData[idxKind] as CAIData;
            return true;
        }

        // private
        protected bool ReadData(XMLNodeList rNodeList, CAIData rMobData)
        {
            XMLNode xmlNode = null;
            string strName = string.Empty;
            PROPERTY_TYPE eType = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (object xmlProperty in rNodeList)            
            {
                xmlNode = xmlProperty as XMLNode;
                CDebugRule.Assert(null != xmlNode);

                strName = xmlNode["@NAME"] as string;
                // Enum.Parse throws on a name that is no PROPERTY_TYPE member; nothing here or in
                // Load catches it, so it leaves Load as an exception rather than a false result.
                eType = (PROPERTY_TYPE)System.Enum.Parse(typeof(PROPERTY_TYPE), strName);

                switch (eType)
                {
                    case PROPERTY_TYPE.PROP_PVP_TEAM_NUMBER:
                    {
                        rMobData.TeamIndex = int.Parse(xmlNode["@VALUE"] as string);
                        break;
                    }
                    case PROPERTY_TYPE.PROP_PATTERN_TYPE:
                    {
                        rMobData.PatternType = (PATTERN_TYPE)System.Enum.Parse(typeof(PATTERN_TYPE), xmlNode["@VALUE"] as string);

                        // Ai Condition Data
                        XMLNodeList rTargetList = xmlNode["TARGET"] as XMLNodeList;
                        // Each TARGET child is handled in its own try, so an unknown condition
                        // name or a bad value logs an error and skips only that target.
                        if( null != rTargetList &&
                            0 < rTargetList.Count )
                        {
                            foreach (object xmlTarget in rTargetList)
                            {
                                XMLNode rTargetNode = xmlTarget as XMLNode;
                                string strType = rTargetNode["@NAME"] as string;
                                try
                                {
                                    AI_CONDITION eCondition = (AI_CONDITION)System.Enum.Parse(typeof(AI_CONDITION), strType);
                                    string strValue = rTargetNode["@VALUE"] as string;

                                    AI_CONDITION_DATA data = new AI_CONDITION_DATA();
                                    data.m_eAiConditionType = eCondition;
                                    
                                    // Conditions other than the three cases below are parsed but
                                    // dropped without a log.
                                    switch (eCondition)
                                    {
                                        case AI_CONDITION.AI_CONDITION_DURATION:
                                            {
                                                // A bad duration name throws here and lands in the
                                                // outer catch, logged under the unknown-type
                                                // message.
                                                DURATION_SORT_TYPE result = (DURATION_SORT_TYPE)System.Enum.Parse(typeof(DURATION_SORT_TYPE), strValue);
                                                data.m_Data = result;

                                                // AddContionData keeps the first target of each
                                                // condition, so a repeated condition in the file has
                                                // no effect.
                                                rMobData.AddContionData(eCondition, data);
                                                break;
                                            }
                                        case AI_CONDITION.AI_CONDITION_PHP:
                                            {
                                                try
                                                {
                                                    // Invariant culture makes a decimal point parse the
                                                    // same under any machine locale, e.g. "0.5" reads as
                                                    // 0.5.
                                                    data.m_Data = float.Parse(strValue, System.Globalization.CultureInfo.InvariantCulture);
                                                    rMobData.AddContionData(eCondition, data);
                                                }
                                                catch (Exception ex)
                                                {
                                                    CDebugRule.Log(LOG_TYPE.ERROR, ex.ToString() + " : " + "AI_CONDITION_PHP Read Not Float Type : " + strValue);
                                                }

                                                break;
                                            }
                                        case AI_CONDITION.AI_CONDITION_SERIES:
                                            {
                                                try
                                                {
                                                    data.m_Data = int.Parse(strValue);
                                                    rMobData.AddContionData(eCondition, data);
                                                }
                                                catch (Exception ex)
                                                {
                                                    CDebugRule.Log(LOG_TYPE.ERROR, ex.ToString() + " : " + "AI_CONDITION_SERIES Read Not Int Type : " + strValue);
                                                }
                                                break;
                                            }
                                    }

                                }
                                catch (Exception ex)
                                {
                                    CDebugRule.Log(LOG_TYPE.ERROR, ex.ToString() + " : " + "AI_CONDITION Read Error Unknown Type : " + strType);
                                }
                            }
                        }

                        //MobTalkInfo
                        XMLNodeList talkNodeList = xmlNode["MONSTER_TALK"] as XMLNodeList;
                        if( null != talkNodeList &&
                            0 < talkNodeList.Count )
                        {
                            // The loop breaks after the first node, so only the first MONSTER_TALK
                            // is used; parse errors in its attributes are not caught and end Load
                            // with an exception.
                            foreach (object xmlTalkNode in talkNodeList)
                            {
                                XMLNode node = xmlTalkNode as XMLNode;
                                CDebugRule.Assert(null != node);

                                TALK_INFO talkInfo = new TALK_INFO();
                                talkInfo.m_fKeepTime = float.Parse(node["@KEEP_TIME"] as string, System.Globalization.CultureInfo.InvariantCulture);  
                                talkInfo.m_fRate = float.Parse(node["@RATE"] as string, System.Globalization.CultureInfo.InvariantCulture);
                                // GROUP_INDEX is parsed with the current culture, unlike the two
                                // float attributes above.
                                talkInfo.m_idxGroup = UInt32.Parse(node["@GROUP_INDEX"] as string);
                                rMobData.MobTalkInfo = talkInfo;
                                break;
                            }
                        }

                        break; 
                    }
                    case PROPERTY_TYPE.PROP_TARGET_CHANGE:
                    {
                        // A fresh object each time, so a second PROP_TARGET_CHANGE property
                        // replaces the bands and events of the first.
                        rMobData.TargetChangeData = new AI_TARGET_CHANGE_DATA();

                        //HP_SECTION
                        XMLNodeList sectionNodeList = xmlNode["HP_SECTION"] as XMLNodeList;
                        if(null != sectionNodeList &&
                            0 < sectionNodeList.Count)
                        {
                            foreach (object xmlSectionNode in sectionNodeList)
                            {
                                XMLNode node = xmlSectionNode as XMLNode;
                                CDebugRule.Assert(null != node);

                                string minAttr = node["@MIN"] as string;
                                string maxAttr = node["@MAX"] as string;
                                string duarationAttr = node["@KEEP_TIME"] as string;

                                HP_SECTION_DATA newData = new HP_SECTION_DATA();
                                // These parses sit outside any try, so a missing or malformed MIN,
                                // MAX or KEEP_TIME ends Load with an exception.
                                newData.m_Range[0] = float.Parse(minAttr, System.Globalization.CultureInfo.InvariantCulture);
                                newData.m_Range[1] = float.Parse(maxAttr, System.Globalization.CultureInfo.InvariantCulture);
                                newData.m_fKeepTime = float.Parse(duarationAttr, System.Globalization.CultureInfo.InvariantCulture);

                                //Target
                                XMLNodeList targetNodeList = node["TARGET"] as XMLNodeList;
                                if (null != targetNodeList &&
                                    0 < targetNodeList.Count)
                                {
                                    // Bands keep only SERIES targets as int and DAMAGE_OVER
                                    // targets as float; other known conditions are dropped
                                    // silently, and parse failures are logged and skip just that
                                    // target.
                                    foreach (object xmlTarget in targetNodeList)
                                    {
                                        XMLNode temp = xmlTarget as XMLNode;
                                        
                                        string typeAttr = temp["@NAME"] as string;
                                        string valueAttr = temp["@VALUE"] as string;

                                        try
                                        {
                                            AI_CONDITION type = (AI_CONDITION)System.Enum.Parse(typeof(AI_CONDITION), typeAttr);
                                            AI_CONDITION_DATA data = new AI_CONDITION_DATA();
                                            data.m_eAiConditionType = type;

                                            switch (type)
                                            {
                                                case AI_CONDITION.AI_CONDITION_SERIES:
                                                    {
                                                        data.m_Data = int.Parse(valueAttr);
                                                        // Stored in a list, not a dictionary, so repeated
                                                        // conditions in a band are all kept and
                                                        // LookupConditionData returns the first.
                                                        newData.m_AiConditionDatas.Add(data);
                                                        break;
                                                    }
                                                case AI_CONDITION.AI_CONDITION_DAMAGE_OVER:
                                                    {
                                                        data.m_Data = float.Parse(valueAttr, System.Globalization.CultureInfo.InvariantCulture);
                                                        newData.m_AiConditionDatas.Add(data);
                                                        break;
                                                    }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            CDebugRule.Log(LOG_TYPE.ERROR, ex.ToString() + " : " + "AI_CONDITION Read Error Unknown Type : " + typeAttr);
                                        }
                                    }
                                }

                                //MobTalkInfo
                                {
                                    // The speech is read from the band node, so each band gets its
                                    // own first MONSTER_TALK.
                                    XMLNodeList talkNodeList = node["MONSTER_TALK"] as XMLNodeList;
                                    if( null != talkNodeList &&
                                        0 < talkNodeList.Count )
                                    {
                                        foreach (object xmlTalkNode in talkNodeList)
                                        {
                                            XMLNode talkNode = xmlTalkNode as XMLNode;
                                            CDebugRule.Assert(null != talkNode);

                                            TALK_INFO talkInfo = new TALK_INFO();
                                            talkInfo.m_fKeepTime = float.Parse(talkNode["@KEEP_TIME"] as string, System.Globalization.CultureInfo.InvariantCulture);
                                            talkInfo.m_fRate = float.Parse(talkNode["@RATE"] as string, System.Globalization.CultureInfo.InvariantCulture);
                                            talkInfo.m_idxGroup = UInt32.Parse(talkNode["@GROUP_INDEX"] as string);
                                            newData.m_MobTalkInfo = talkInfo;
                                            break;
                                        }
                                    }
                                }

                                // The band is added after its targets and talk are read, so the
                                // section list follows file order.
                                rMobData.TargetChangeData.m_SectionDatas.Add(newData);
                            }
                        }

                        //HP_EVENT
                        XMLNodeList eventNodeList = xmlNode["HP_EVENT"] as XMLNodeList;
                        if( null != eventNodeList &&
                            0 < eventNodeList.Count )
                        {
                            foreach (object xmlEventNode in eventNodeList)
                            {
                                XMLNode node = xmlEventNode as XMLNode;
                                CDebugRule.Assert(null != node);

                                string rateAttr = node["@RATE"] as string;
                                string duarationAttr = node["@KEEP_TIME"] as string;

                                HP_EVENT_DATA newData = new HP_EVENT_DATA();
                                // As for bands, these parses are uncaught, so a bad RATE or
                                // KEEP_TIME ends Load with an exception.
                                newData.m_fEventHpRate = float.Parse(rateAttr, System.Globalization.CultureInfo.InvariantCulture);
                                newData.m_fKeepTime = float.Parse(duarationAttr, System.Globalization.CultureInfo.InvariantCulture);

                                //Target
                                {
                                    XMLNodeList targetNodeList = node["TARGET"] as XMLNodeList;
                                    if( null != targetNodeList &&
                                        0 < targetNodeList.Count )
                                    {
                                        foreach (object xmlTarget in targetNodeList)
                                        {
                                            XMLNode temp = xmlTarget as XMLNode;
                                            
                                            string typeAttr = temp["@NAME"] as string;
                                            string valueAttr = temp["@VALUE"] as string;

                                            try
                                            {
                                                AI_CONDITION type = (AI_CONDITION)System.Enum.Parse(typeof(AI_CONDITION), typeAttr);
                                                AI_CONDITION_DATA data = new AI_CONDITION_DATA();
                                                data.m_eAiConditionType = type;

                                                // Events accept SERIES, SEARCH_HP, DURATION and
                                                // LEVEL_GAP; any other condition is dropped without
                                                // a log.
                                                switch (type)
                                                {
                                                    case AI_CONDITION.AI_CONDITION_SERIES:
                                                        {
                                                            data.m_Data = int.Parse(valueAttr);
                                                            newData.m_AiConditionDatas.Add(data);
                                                            break;
                                                        }
                                                    case AI_CONDITION.AI_CONDITION_SEARCH_HP:
                                                        {
                                                            // Kept as the raw attribute string, with no parsing.
                                                            data.m_Data = valueAttr;
                                                            newData.m_AiConditionDatas.Add(data);
                                                            break;
                                                        }
                                                    case AI_CONDITION.AI_CONDITION_DURATION:
                                                        {
                                                            DURATION_SORT_TYPE result = (DURATION_SORT_TYPE)System.Enum.Parse(typeof(DURATION_SORT_TYPE), valueAttr);
                                                            data.m_Data = result;
                                                            newData.m_AiConditionDatas.Add(data);
                                                            break;
                                                        }
                                                    case AI_CONDITION.AI_CONDITION_LEVEL_GAP:
                                                        {
                                                            data.m_Data = int.Parse(valueAttr);
                                                            newData.m_AiConditionDatas.Add(data);
                                                            break;
                                                        }
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                CDebugRule.Log(LOG_TYPE.ERROR, ex.ToString() + " : " + "AI_CONDITION Read Error Unknown Type : " + typeAttr);
                                            }
                                        }
                                    }
                                }

                                //MobTalkInfo
                                {
                                    // As with the bands, the speech comes from the event node,
                                    // so each event uses its own first MONSTER_TALK.
                                    XMLNodeList talkNodeList = node["MONSTER_TALK"] as XMLNodeList;
                                    if( null != talkNodeList &&
                                        0 < talkNodeList.Count )
                                    {
                                        foreach (object xmlTalkNode in talkNodeList)
                                        {
                                            XMLNode talkNode = xmlTalkNode as XMLNode;
                                            CDebugRule.Assert(null != talkNode);

                                            TALK_INFO talkInfo = new TALK_INFO();
                                            talkInfo.m_fKeepTime = float.Parse(talkNode["@KEEP_TIME"] as string, System.Globalization.CultureInfo.InvariantCulture);
                                            talkInfo.m_fRate = float.Parse(talkNode["@RATE"] as string, System.Globalization.CultureInfo.InvariantCulture);
                                            talkInfo.m_idxGroup = UInt32.Parse(talkNode["@GROUP_INDEX"] as string);
                                            newData.m_MobTalkInfo = talkInfo;
                                            break;
                                        }
                                    }
                                }

                                // Events are appended in file order, which is the order
                                // SearchEventData counts positions in.
                                rMobData.TargetChangeData.m_EventDatas.Add(newData);
                            }
                        }

                        break;
                    }

                    // A property name that parses but has no case here ends ReadData by passing
                    // the name and false to CDebugRule.ErrorReturn.
                    default: { return CDebugRule.ErrorReturn(strName, false); }
                }
            }

            // Reached only when every property had a handled type.
            return true;
        }
    }
}
