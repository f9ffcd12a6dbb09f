/*
 * Loads goal descriptions from XML into a map keyed by goal index. Load reads each GOAL node under
 * GOAL_DATA_TREE, takes its INDEX, and fills a CGoalData through ReadData. It stores the result
 * only if the index is new. LookupData returns the entry for an index or false when there is none.
 */
using System;

namespace ION.Share
{
    /// <summary>
    /// 목표의 세부 내용을 제공하는 테이블입니다.
    /// </summary>
    public class CGoalDataTable : ITable
    {
        /// <summary>
        /// Boxed uint goal indexes map to CGoalData; lookups must also use uint for the boxed keys
        /// to compare equal.
        /// </summary>
        System.Collections.Hashtable m_mapData = new System.Collections.Hashtable();

        public CGoalDataTable()
        {
        }
        /// <summary>
        /// 테이블의 내용을 파일에서 읽어옵니다.
        /// </summary>
        public bool Load(string strFileName)
        {
            string strXMLData = ION.Rule.CPathRule.ReadText(strFileName);

            ION.Engine.XMLParser rXMLParser = new ION.Engine.XMLParser();
            ION.Rule.CDebugRule.Assert(rXMLParser != null);
            ION.Engine.XMLNode rNodeRoot = rXMLParser.Parse(strXMLData);

            ION.Engine.XMLNode rCurNode = null;
            foreach (System.Object itorNodeList in rNodeRoot["GOAL_DATA_TREE"] as ION.Engine.XMLNodeList)
            {
                rCurNode = itorNodeList as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(rCurNode != null);
                foreach (System.Object itorNode in rCurNode["GOAL"] as ION.Engine.XMLNodeList)
                {
                    rCurNode = itorNode as ION.Engine.XMLNode;
                    ION.Rule.CDebugRule.Assert(rCurNode != null);

                    // 이미 있는 단계면 XML 에러
                    uint idxGoal = System.Convert.ToUInt32(rCurNode["@INDEX"]);

                    // 단계 및 데이터 얻어 오기
                    CGoalData rGoalData = new CGoalData();
                    ION.Rule.CDebugRule.Assert(rGoalData != null);
                    // The properties are parsed before the duplicate check, so a repeated INDEX is
                    // detected only after its PROPERTY nodes have been read.
                    if (!ReadData(rCurNode["PROPERTY"] as ION.Engine.XMLNodeList, rGoalData))
                    {
                        return ION.Rule.CDebugRule.ErrorReturn(false);
                    }

                    // A second GOAL with an INDEX already stored, whether from this file or an
                    // earlier Load, ends the load, and goals stored before it remain.
                    if (m_mapData.ContainsKey(idxGoal))
                    {
                        return ION.Rule.CDebugRule.ErrorReturn(false);
                    }

                    m_mapData.Add(idxGoal, rGoalData);
                }
            }


            return true;
        }
        /// <summary>
        /// 테이블의 내용을 파일에 저장합니다.
        /// </summary>
        public bool Save(string strFileName)
        {
            return ION.Rule.CDebugRule.ErrorReturn(strFileName, false);
        }


        /// <summary>
        /// Returns false and leaves rGoalData unchanged for an index that was never loaded.
        /// </summary>
        public bool LookupData(uint idxGoal, ref CGoalData rGoalData)
        {
            if (!m_mapData.ContainsKey(idxGoal))
            {
                return false;
            }

            rGoalData = m_mapData[idxGoal] as CGoalData;
            return true;
        }
        /// <summary>
        /// Accepts only PROP_GOAL; any other valid name goes to ErrorReturn, and a null or unknown
        /// name makes Enum.Parse throw out of Load.
        /// </summary>
        protected bool ReadData(ION.Engine.XMLNodeList rNodeList, CGoalData rGoalData)
        {
            ION.Engine.XMLNode rCurNode = null;
            string strName = System.String.Empty;
            ION.Rule.PROPERTY_TYPE ePropType = ION.Rule.PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (System.Object itorNode in rNodeList)
            {
                rCurNode = itorNode as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(rCurNode != null);

                strName = rCurNode["@NAME"] as string;
                ePropType = (ION.Rule.PROPERTY_TYPE)(System.Enum.Parse(typeof(ION.Rule.PROPERTY_TYPE), strName));

                switch (ePropType)
                {
                    case ION.Rule.PROPERTY_TYPE.PROP_GOAL:
                        {
                            // The goal type comes from the PROPERTY node's own TYPE attribute, not
                            // the GOAL node's; a null or unknown value throws.
                            rGoalData.GoalType = (ION.Rule.GOAL_TYPE)(System.Enum.Parse(typeof(ION.Rule.GOAL_TYPE), (rCurNode["@TYPE"]) as string));
                        }
                        break;
                    default:
                        return ION.Rule.CDebugRule.ErrorReturn(strName, false);
                }
            }
            return true;
        }
    }
}
