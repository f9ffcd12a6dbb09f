/*
 * Builds an in-memory table of CWorkData keyed by work index from an XML file and answers lookups
 * from it. Load walks each WORK_DATA_TREE node and each WORK row under it. It hands the row's
 * PROPERTY list to ReadData to fill a new CWorkData, then stores that object under the row's INDEX
 * attribute. LookupData reads the same Hashtable, so Load must run first; a table that was never
 * loaded answers every lookup with false.
 */
using System;
using System.IO;
using System.Collections;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
    //! 업무 매니저에서 사용하는 업무 데이터 테이블
    //! @date      2010-07-12
    public class CWorkDataTable : ITable
    {
        // Member Data
        private Hashtable m_mapData = new Hashtable(); //!< <업무 인덱스, 업무 데이터>

        // Construction
        //! Null 생성자
        public CWorkDataTable()
        {
        }

        // Public Method
        //! 파일에서 로드
        //! @param[in]  strFileName  파일명
        //! @return  하나라도 불러오기에 실패하면 false
        public bool Load(string strFileName)
        {
            // File Open
            String strXML = CPathRule.ReadText(strFileName);

            // XML Parser
            XMLParser pParser = new XMLParser();
            CDebugRule.Assert(pParser != null);

            XMLNode pRoot = pParser.Parse(strXML);

            XMLNode pNode = null;
            // pNode is reused for both the tree node and each row; this is harmless because each
            // foreach already holds its own enumerator over the list it started with.
            foreach (XMLNode pNodeTree in (XMLNodeList)pRoot["WORK_DATA_TREE"])
            {
                pNode = pNodeTree as XMLNode;
                CDebugRule.Assert(pNode != null);

                foreach (XMLNode pNodeRow in (XMLNodeList)pNode["WORK"])
                {
                    pNode = pNodeRow as XMLNode;
                    CDebugRule.Assert(pNode != null);

                    // The key is stored as a boxed uint, so every lookup must also use a uint; a
                    // boxed int with the same value would not match in the Hashtable.
                    uint idxWork = Convert.ToUInt32(pNode["@INDEX"]);

                    CWorkData pWorkData = new CWorkData();
                    CDebugRule.Assert(pWorkData != null);

                    // 데이터 읽기
                    if (!ReadData((XMLNodeList)pNode["PROPERTY"], pWorkData))
                    {
                        // Load stops at the first bad row and returns false, but rows added before
                        // it stay in m_mapData, so a failed load leaves a partly filled table.
                        return CDebugRule.ErrorReturn(false);
                    }

                    // 인덱스 중복 여부
                    if (m_mapData.ContainsKey(idxWork))
                    {
                        // The duplicate check comes after ReadData, so a repeated index is parsed
                        // before it is rejected; the first row with that index stays stored.
                        return CDebugRule.ErrorReturn(false);
                    }

                    // 데이터 저장
                    m_mapData.Add(idxWork, pWorkData);
                }
            }

            return true;
        }

        //! 파일로 저장
        //! @param[in]  strFileName  파일명
        //! @return  하나라도 저장하기에 실패하면 false
        public bool Save(String strFileName)
        {
            return CDebugRule.ErrorReturn(strFileName, false);
        }

        //! 업무 데이터 조회
        //! @param[in]   idxWork     업무 인덱스
        //! @param[out]  rWorkData   업무 데이터
        //! @return  조회 성공이면 true
        public bool LookupData(uint idxWork, ref CWorkData rWorkData)
        {
            // On a miss rWorkData is left as the caller passed it; on a hit the caller gets the
            // stored instance itself, so changes made through it are seen by later lookups.
            if (!m_mapData.ContainsKey(idxWork))
            {
                return false;
            }

            rWorkData = m_mapData[idxWork] as CWorkData;
            return true;
        }

        // Protected Method
        //! 데이터 읽기
        //! @param[in]  rNodeList  노드 리스트
        //! @param[out]  rWorkData  업무 데이터
        //! @return  하나라도 읽기에 실패하면 false
        protected bool ReadData(XMLNodeList rNodeList, CWorkData rWorkData)
        {
            XMLNode pNode = null;
            String strName = String.Empty;
            PROPERTY_TYPE ePropType = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (XMLNode pNodeRow in rNodeList)
            {
                pNode = pNodeRow as XMLNode;
                CDebugRule.Assert(pNode != null);

                strName = pNode["@NAME"] as String;
                // Enum.Parse throws for a NAME that is not a PROPERTY_TYPE member, so the default
                // branch is reached only for names that parse but are not handled here; a property
                // given twice keeps the later value.
                ePropType = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);

                switch (ePropType)
                {
                    case PROPERTY_TYPE.PROP_SORT_TYPE:
                        {
                            rWorkData.SortType = (WORK_SORT_TYPE)Enum.Parse
                            (
                                typeof(WORK_SORT_TYPE),
                                pNode["@VALUE"] as String
                            );
                        }
                        break;
                    case PROPERTY_TYPE.PROP_UTILIZATION_TYPE:
                        {
                            rWorkData.UtilizationType = (UTILIZATION_TYPE)Enum.Parse
                            (
                                typeof(UTILIZATION_TYPE),
                                pNode["@VALUE"] as String
                            );
                        }
                        break;
                    case PROPERTY_TYPE.PROP_TIME_INVESTMENT:
                        {
                            // If an attribute lookup yields null, Convert.ToInt32 turns it into 0
                            // rather than throwing.
                            int nHour = Convert.ToInt32(pNode["@HOUR"] as String);
                            int nMinute = Convert.ToInt32(pNode["@MINUTE"] as String);

                            // TimeSpan normalises the minutes, so HOUR 1 with MINUTE 90 becomes 2
                            // hours 30 minutes.
                            rWorkData.InvestmentSpan = new TimeSpan(nHour, nMinute, 0);
                        }
                        break;
                    case PROPERTY_TYPE.PROP_ICON:
                        {
                            rWorkData.IconIndex = Convert.ToUInt32(pNode["@INDEX"] as String);
                        }
                        break;
                    default:
                        // 알수 없음
                        return CDebugRule.ErrorReturn(strName, false);
                }
            }

            return true;
        }
    }
}
