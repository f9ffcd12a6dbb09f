using System;
using System.IO;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
    public class WorkSound
    {
        public string START;

        public string WORKING;

        public string COMPLETE;
    }

    //! 업무 사운드 데이터 테이블
    //! @date      2011-02-24
    public class CWorkSoundDataTable : ITable
    {
        // Member Data
        private Dictionary<uint, WorkSound> m_mapData = new Dictionary<uint, WorkSound>();                  //!< <업무 인덱스, 업무 사운드 데이터>

        // Construction
        //! Null 생성자
        public CWorkSoundDataTable()
        {
        }

        /// <summary>
        /// Set only after a full successful Load, so it stays null until one has succeeded; a later
        /// load replaces it.
        /// </summary>
        public static CWorkSoundDataTable This = null;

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
            // All WORK_SOUND_DATA_TREE elements feed one map, and pNode is reused for the tree and
            // then for each row.
            foreach (XMLNode pNodeTree in (XMLNodeList)pRoot["WORK_SOUND_DATA_TREE"])
            {
                pNode = pNodeTree as XMLNode;
                CDebugRule.Assert(pNode != null);

                foreach (XMLNode pNodeRow in (XMLNodeList)pNode["WORK_SOUND"])
                {
                    pNode = pNodeRow as XMLNode;
                    CDebugRule.Assert(pNode != null);

                    uint idxWork = Convert.ToUInt32(pNode["@INDEX"]);

                    WorkSound workSound = new WorkSound();
                    CDebugRule.Assert(workSound != null);

                    // 데이터 읽기
                    workSound.START = pNode["@START"] as String;
                    // There is no property list here: the three sounds are row attributes, and a
                    // missing attribute leaves that field null.
                    workSound.WORKING = pNode["@WORKING"] as String;
                    workSound.COMPLETE = pNode["@COMPLETE"] as String;

                    // 인덱스 중복 여부
                    if (m_mapData.ContainsKey(idxWork))
                    {
                        // On a duplicate index the load returns before This is set, though rows
                        // stored before it stay in this instance.
                        return CDebugRule.ErrorReturn(false);
                    }

                    // 데이터 저장
                    m_mapData.Add(idxWork, workSound);
                }
            }

            This = this;

            return true;
        }

        /// <summary>
        /// Unlike LookupData, a miss here is logged as an error and returns null.
        /// </summary>
        public WorkSound FindData(uint key)
        {
            if (m_mapData.ContainsKey(key))
            {
                return m_mapData[key];
            }

            CDebugRule.Log(LOG_TYPE.ERROR, "Work Sound NOT Exist  (Work ID : " + key + ")");

            return null;
        }

        //! 파일로 저장
        //! @param[in]  strFileName  파일명
        //! @return  하나라도 저장하기에 실패하면 false
        public bool Save(String strFileName)
        {
            return CDebugRule.ErrorReturn(strFileName, false);
        }

        //! 업무 사운드 데이터 조회
        //! @param[in]   idxWork     업무 인덱스
        //! @param[out]  rWorkSound   업무 사운드 데이터
        //! @return  조회 성공이면 true
        public bool LookupData(uint idxWork, ref WorkSound rWorkSound)
        {
            if (!m_mapData.ContainsKey(idxWork))
            {
                return false;
            }

            rWorkSound = m_mapData[idxWork];
            return true;
        }
    }
}
