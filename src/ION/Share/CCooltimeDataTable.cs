using System;
using System.Collections;

namespace ION.Share
{
    /*
	 * @brief 쿨타임 데이터 클래스
	 */
    public class CCooltimeData
    {
        /// <summary>
        /// This stays TimeSpan.Zero when no PROP_TIME_PERIOD entry is given.
        /// </summary>
        private TimeSpan m_tsPeriod;             //지속기간

        /*
         * @brief 존속기간
         */
        public TimeSpan PeriodSpan
        {
            set { m_tsPeriod = value;  }
            get { return m_tsPeriod; }
        }
    }

    /*
	 * @brief 쿨타임 데이터 테이블 클래스
	 * 
	 * @details 쿨타임 데이터 정보를 읽어들여 관리하는 테이블 클래스
	 * 
	 * @remarks 관리 데이터 : CCooltimeData
	 */
    public class CCooltimeDataTable : ITable
    {
        private Hashtable m_mapData = new Hashtable();   /*쿨타임 데이터 정보를 보관하기 위한 해쉬 테이블*/

        /*
		 * @brief 생성자
		 */
        public CCooltimeDataTable()
        {
        }

        /*
		 * @brief 파일로부터 쿨타임 관련된 정보를 읽어들인다.
		 * 
		 * @return 파일 읽기 실패 시 false를 반환한다.
		 */ 
        public bool Load(string strFileName)
        {
            string strText = ION.Rule.CPathRule.ReadText(strFileName);
            ION.Engine.XMLParser rParser = new ION.Engine.XMLParser();

            ION.Rule.CDebugRule.Assert(rParser != null);

            ION.Engine.XMLNode rEntryNode = rParser.Parse(strText);

            ION.Engine.XMLNode rNode = null;
            // Each COOLTIME entry under COOLTIME_DATA_TREE becomes one CCooltimeData keyed by its
            // @INDEX.
            foreach (ION.Engine.XMLNode rDataNode in (ION.Engine.XMLNodeList)rEntryNode["COOLTIME_DATA_TREE"] )
            {
                rNode = rDataNode as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(rNode != null);

                foreach (ION.Engine.XMLNode rIndexNode in (ION.Engine.XMLNodeList)rNode["COOLTIME"] )
                {
                    rNode = rIndexNode as ION.Engine.XMLNode;
                    ION.Rule.CDebugRule.Assert(rNode != null);

                    // Keys are uint, so callers must look them up with a uint.
                    uint idxCooltimeType = Convert.ToUInt32(rNode["@INDEX"]);

                    CCooltimeData rCooltimeData = new CCooltimeData();
                    ION.Rule.CDebugRule.Assert(rCooltimeData != null);

                    // The period is read before the duplicate check, so a bad property fails the
                    // whole load first.
                    if (ReadData(rNode["PROPERTY"] as ION.Engine.XMLNodeList, rCooltimeData) == false)
                        return ION.Rule.CDebugRule.ErrorReturn(false);

                    // A repeated cooltime index fails the load instead of replacing the earlier
                    // entry.
                    if (m_mapData.ContainsKey(idxCooltimeType) == true)
                        return ION.Rule.CDebugRule.ErrorReturn(false);

                    m_mapData.Add(idxCooltimeType, rCooltimeData);
                }
            }

            return true;
        }
        
        /*
		 * @brief 쿨타임 데이터 테이블 정보를 xml 파일로 저장한다.
		 * 
		 * @return 파일 저장 실패 시 false를 반환한다.
		 */
        public bool Save(string strFileName)
        {
            // Saving is not implemented and always returns false.
            return ION.Rule.CDebugRule.ErrorReturn(strFileName, false);
        }

        /*
         * @brief 테이블에 관리되는 쿨타임 데이터를 탐색한다.
         * 
         * @remarks 조회 실패 시 false가 반환된다.
         */
        public bool LookupData(uint idxCooltime, ref CCooltimeData rCooltimeData)
        {
            // On a miss the ref argument keeps the caller's value.
            if (m_mapData.ContainsKey(idxCooltime) == false)
                return false;

            rCooltimeData = m_mapData[idxCooltime] as CCooltimeData;

            return true;
        }

        /*
         * @brief 쿨타임 정보를 읽어들인다.
         * 
         * @param[in] rNodeList 읽어들인 xml 데이터의 노드 리스트
         * @param[in] rCooltimeData 읽어들인 기간제 데이터의 저장할 쿨타임 데이터 목적지의 포인터
         * 
         * @details 쿨타임 사용 기간 정보를 읽어들인다. 
         */
        protected bool ReadData(ION.Engine.XMLNodeList rNodeList, CCooltimeData rCooltimeData)
        {
            ION.Engine.XMLNode rNode = null;

            string strPropertyType = string.Empty;
            ION.Rule.PROPERTY_TYPE ePropertyType = ION.Rule.PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (ION.Engine.XMLNode rDataNode in rNodeList)
            {
                rNode = rDataNode as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(rNode != null);

                strPropertyType = rNode["@NAME"] as string;

                // This is reset for each entry, so a value from an earlier entry never carries
                // over.
                int nSecond = 0;

                ePropertyType = (ION.Rule.PROPERTY_TYPE)System.Enum.Parse(typeof(ION.Rule.PROPERTY_TYPE), strPropertyType);
                switch (ePropertyType)
                {
                    case ION.Rule.PROPERTY_TYPE.PROP_TIME_PERIOD:
                        // A missing @SECOND parses to 0, because Convert.ToInt32 turns a null
                        // string into 0, giving a zero-length cooltime.
                        nSecond = Convert.ToInt32(rNode["@SECOND"] as string);
                        
                        // The value is whole seconds; for example 90 gives 00:01:30. A negative
                        // value gives a negative span, and a repeated entry overwrites the earlier
                        // one.
                        rCooltimeData.PeriodSpan = new TimeSpan(0, 0, nSecond);
                        break;
                    default:
                        return ION.Rule.CDebugRule.ErrorReturn(strPropertyType, false);
                }
            }

            return true;
        }
    }
}
