/*
 * Loads the icon index shown for each goal from XML into a map keyed by goal index. Load reads
 * each GOAL node under GOAL_ICON_TREE, parses its INDEX, fills a CGoalIcon through ReadData, and
 * rejects an index already present. LookupData answers per goal index and returns false for
 * unknown ones.
 */
using System;

namespace ION.Share
{
    /// <summary>
    /// 목표 아이콘 표시용 테이블입니다.
    /// </summary>
    public class CGoalIconTable : ITable
    {
        /// <summary>
        /// Keys are boxed uint goal indexes and values are CGoalIcon; entries stay across repeated
        /// Loads, so reloading the same file fails on its first index.
        /// </summary>
        System.Collections.Hashtable m_mapData = new System.Collections.Hashtable();

        public CGoalIconTable()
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
            foreach (System.Object itorNodeList in rNodeRoot["GOAL_ICON_TREE"] as ION.Engine.XMLNodeList)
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
                    CGoalIcon rGoalIcon = new CGoalIcon();
                    ION.Rule.CDebugRule.Assert(rGoalIcon != null);


                    // A PROPERTY node with another valid name makes ReadData return false and ends
                    // the load; bad names or numbers throw instead.
                    if (!ReadData(rCurNode["PROPERTY"] as ION.Engine.XMLNodeList, rGoalIcon))
                    {
                        return ION.Rule.CDebugRule.ErrorReturn(false);
                    }

                    // The duplicate check runs after the icon is parsed; the first repeated INDEX
                    // stops the load with earlier goals kept.
                    if (m_mapData.ContainsKey(idxGoal))
                    {
                        return ION.Rule.CDebugRule.ErrorReturn(false);
                    }
                    m_mapData.Add(idxGoal, rGoalIcon);
                }
            }
            return true;
        }
        /// <summary>
        /// 테이블의 내용을 파일에 저장합니다.
        /// </summary>
        public bool Save(string strFileName)
        {
            // Save passes the file name to CDebugRule.ErrorReturn and returns its result without
            // writing anything.
            return ION.Rule.CDebugRule.ErrorReturn(strFileName, false);
        }
        /// <summary>
        /// 목표 아이콘 정보를 가져옵니다.
        /// </summary>
        public bool LookupData(uint idxGoal, ref CGoalIcon rGoalIcon)
        {
            // A miss returns false without assigning rGoalIcon, so callers should check the result
            // before using the reference.
            if (!m_mapData.ContainsKey(idxGoal))
            {
                return false;
            }

            rGoalIcon = m_mapData[idxGoal] as CGoalIcon;
            return true;
        }
        /// <summary>
        /// Only PROP_ICON is accepted, and a goal with no PROPERTY nodes keeps IconIndex 0.
        /// </summary>
        protected bool ReadData(ION.Engine.XMLNodeList rNodeList, CGoalIcon rGoalIcon)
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
                    case ION.Rule.PROPERTY_TYPE.PROP_ICON:
                        {
                            // The icon number is read from the PROPERTY node's INDEX attribute;
                            // null gives 0, and negative or non-numeric text throws.
                            rGoalIcon.IconIndex = System.Convert.ToUInt32(rCurNode["@INDEX"] as string);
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
