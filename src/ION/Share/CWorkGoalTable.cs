using System;
using System.IO;
using System.Collections;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
    /*! @class CWorkStartGoal
        @brief  업무 시작시 체크하는 목표 조건
        @date   2010-08-02
    */
    public class CWorkStartGoal
    {
        // Member Data
        private uint m_idxWork = 0;
        /// <summary>
        /// Number is a signed count with no range check when it is read.
        /// </summary>
        private int m_nNumber = 0;

        // Construction/Destruction
        public CWorkStartGoal()
        {
        }

        // Accessor
        public uint WorkIndex
        {
            get { return m_idxWork; }
            set { m_idxWork = value; }
        }

        public int Number
        {
            get { return m_nNumber; }
            set { m_nNumber = value; }
        }
    }

    /*! @class CWorkEndGoal
        @brief  업무 종료시 체크하는 목표 조건
        @date   2010-08-02
    */
    public class CWorkEndGoal
    {
        // Member Data
        private uint m_idxWork = 0;
        private int m_nNumber = 0;

        // Construction/Destruction
        public CWorkEndGoal()
        {
        }

        // Accessor
        public uint WorkIndex
        {
            get { return m_idxWork; }
            set { m_idxWork = value; }
        }

        public int Number
        {
            get { return m_nNumber; }
            set { m_nNumber = value; }
        }
    }

    /*! @class CWorkHarvestGoal
        @brief  업무 수확시 체크하는 목표 조건
        @date   2010-08-02
    */
    public class CWorkHarvestGoal
    {
        // Member Data
        private WORK_SORT_TYPE m_eSortType;
        private int m_nNumber = 0;

        // Construction/Destruction
        public CWorkHarvestGoal()
        {
        }

        // Accessor
        public WORK_SORT_TYPE SortType
        {
            get { return m_eSortType; }
            set { m_eSortType = value; }
        }

        public int Number
        {
            get { return m_nNumber; }
            set { m_nNumber = value; }
        }
    }

    /*! @class CWorkExtractGoal
        @brief  업무 추출시 체크하는 목표 조건
        @date   2010-08-02
    */
    public class CWorkExtractGoal
    {
        // Member Data
        private EQUIP_TYPE m_eSlotType;
        private int m_nNumber = 0;

        // Construction/Destruction
        public CWorkExtractGoal()
        {
        }

        // Accessor
        public EQUIP_TYPE SlotType
        {
            get { return m_eSlotType; }
            set { m_eSlotType = value; }
        }

        public int Number
        {
            get { return m_nNumber; }
            set { m_nNumber = value; }
        }
    }

    /*! @class CWorkUpgradeGoal
        @brief  업무 강화시 체크하는 목표 조건
        @date   2010-08-02
    */
    public class CWorkUpgradeGoal
    {
        // Member Data
        private EQUIP_TYPE m_eSlotType;

        // Construction/Destruction
        public CWorkUpgradeGoal()
        {
        }

        // Accessor
        public EQUIP_TYPE SlotType
        {
            get { return m_eSlotType; }
            set { m_eSlotType = value; }
        }
    }

    /*! @class CWorkAccelerateGoal
        @brief  업무 촉진(완료)시 체크하는 목표 조건
        @date   2010-08-02
    */
    public class CWorkAccelerateGoal
    {
        // Member Data
        private uint m_idxWork = 0;

        // Construction/Destruction
        public CWorkAccelerateGoal()
        {
        }

        // Accessor
        public uint WorkIndex
        {
            get { return m_idxWork; }
            set { m_idxWork = value; }
        }
    }

    //! 업무 목표 테이블의 구조
    //! @date      2010-08-02
    public class CWorkGoalTable : ITable
    {
        // Member Data
        private Hashtable m_mapWorkStart = new Hashtable(); //!< <업무 시작 목표 인덱스, 업무 시작 목표 조건>
        /// <summary>
        /// Each goal type has its own map, so the same goal index may be used once per type without
        /// conflict.
        /// </summary>
        private Hashtable m_mapWorkEnd = new Hashtable(); //!< <업무 종료 목표 인덱스, 업무 종료 목표 조건>
        private Hashtable m_mapWorkHarvest = new Hashtable(); //!< <업무 수확 목표 인덱스, 업무 수확 목표 조건>
        private Hashtable m_mapWorkExtract = new Hashtable(); //!< <업무 아이템추출 목표 인덱스, 업무 아이템추출 목표 조건>
        private Hashtable m_mapWorkUpgrade = new Hashtable(); //!< <업무 강화 목표 인덱스, 업무 강화 목표 조건>
        private Hashtable m_mapWorkAccelerate = new Hashtable(); //!< <업무 촉진 목표 인덱스, 업무 촉진 목표 조건>

        // Construction
        //! Null 생성자
        public CWorkGoalTable()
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
            // As in the work table, all WORK_GOAL_TREE elements feed the same maps, and pNode is
            // reused for the tree and then for each row.
            foreach (XMLNode pNodeTree in (XMLNodeList)pRoot["WORK_GOAL_TREE"])
            {
                pNode = pNodeTree as XMLNode;
                CDebugRule.Assert(pNode != null);

                foreach (XMLNode pNodeRow in (XMLNodeList)pNode["GOAL"])
                {
                    pNode = pNodeRow as XMLNode;
                    CDebugRule.Assert(pNode != null);

                    // A missing or non-numeric INDEX makes Convert throw instead of returning
                    // false.
                    uint idxGoal = Convert.ToUInt32(pNode["@INDEX"]);

                    // TYPE picks which map and which reader the row goes to. An unknown TYPE makes
                    // Enum.Parse throw; a valid GOAL_TYPE without a case here goes to the default
                    // branch.
                    GOAL_TYPE eGoalType = (GOAL_TYPE)Enum.Parse(typeof(GOAL_TYPE), pNode["@TYPE"] as String);
                    switch (eGoalType)
                    {
                        // Every case below follows the same order: read the properties, reject a
                        // duplicate index within that type's map, then store the goal.
                        case GOAL_TYPE.GOAL_WORK_START:
                            {
                                CWorkStartGoal pWorkGoal = new CWorkStartGoal();
                                CDebugRule.Assert(pWorkGoal != null);

                                // 데이터 읽기
                                if (!ReadWorkStartGoal((XMLNodeList)pNode["PROPERTY"], pWorkGoal))
                                {
                                    // Goals stored before a failing row stay in their maps, so a
                                    // failed load leaves the table partly filled.
                                    return CDebugRule.ErrorReturn(false);
                                }

                                // 인덱스 중복 여부
                                if (m_mapWorkStart.ContainsKey(idxGoal))
                                {
                                    return CDebugRule.ErrorReturn(false);
                                }

                                // 데이터 저장
                                m_mapWorkStart.Add(idxGoal, pWorkGoal);
                            }
                            break;
                        case GOAL_TYPE.GOAL_WORK_END:
                            {
                                CWorkEndGoal pWorkGoal = new CWorkEndGoal();
                                CDebugRule.Assert(pWorkGoal != null);

                                // 데이터 읽기
                                if (!ReadWorkEndGoal((XMLNodeList)pNode["PROPERTY"], pWorkGoal))
                                {
                                    return CDebugRule.ErrorReturn(false);
                                }

                                // 인덱스 중복 여부
                                if (m_mapWorkEnd.ContainsKey(idxGoal))
                                {
                                    return CDebugRule.ErrorReturn(false);
                                }

                                // 데이터 저장
                                m_mapWorkEnd.Add(idxGoal, pWorkGoal);
                            }
                            break;
                        case GOAL_TYPE.GOAL_WORK_HARVEST:
                            {
                                CWorkHarvestGoal pWorkGoal = new CWorkHarvestGoal();
                                CDebugRule.Assert(pWorkGoal != null);

                                // 데이터 읽기
                                if (!ReadWorkHarvestGoal((XMLNodeList)pNode["PROPERTY"], pWorkGoal))
                                {
                                    return CDebugRule.ErrorReturn(false);
                                }

                                // 인덱스 중복 여부
                                if (m_mapWorkHarvest.ContainsKey(idxGoal))
                                {
                                    return CDebugRule.ErrorReturn(false);
                                }

                                // 데이터 저장
                                m_mapWorkHarvest.Add(idxGoal, pWorkGoal);
                            }
                            break;
                        case GOAL_TYPE.GOAL_WORK_EXTRACT:
                            {
                                CWorkExtractGoal pWorkGoal = new CWorkExtractGoal();
                                CDebugRule.Assert(pWorkGoal != null);

                                // 데이터 읽기
                                if (!ReadWorkExtractGoal((XMLNodeList)pNode["PROPERTY"], pWorkGoal))
                                {
                                    return CDebugRule.ErrorReturn(false);
                                }

                                // 인덱스 중복 여부
                                if (m_mapWorkExtract.ContainsKey(idxGoal))
                                {
                                    return CDebugRule.ErrorReturn(false);
                                }

                                // 데이터 저장
                                m_mapWorkExtract.Add(idxGoal, pWorkGoal);
                            }
                            break;
                        case GOAL_TYPE.GOAL_WORK_UPGRADE:
                            {
                                CWorkUpgradeGoal pWorkGoal = new CWorkUpgradeGoal();
                                CDebugRule.Assert(pWorkGoal != null);

                                // 데이터 읽기
                                if (!ReadWorkUpgradeGoal((XMLNodeList)pNode["PROPERTY"], pWorkGoal))
                                {
                                    return CDebugRule.ErrorReturn(false);
                                }

                                // 인덱스 중복 여부
                                if (m_mapWorkUpgrade.ContainsKey(idxGoal))
                                {
                                    return CDebugRule.ErrorReturn(false);
                                }

                                // 데이터 저장
                                m_mapWorkUpgrade.Add(idxGoal, pWorkGoal);
                            }
                            break;
                        case GOAL_TYPE.GOAL_WORK_ACCELERATE:
                            {
                                CWorkAccelerateGoal pWorkGoal = new CWorkAccelerateGoal();
                                CDebugRule.Assert(pWorkGoal != null);

                                // 데이터 읽기
                                if (!ReadWorkAccelerateGoal((XMLNodeList)pNode["PROPERTY"], pWorkGoal))
                                {
                                    return CDebugRule.ErrorReturn(false);
                                }

                                // 인덱스 중복 여부
                                if (m_mapWorkAccelerate.ContainsKey(idxGoal))
                                {
                                    return CDebugRule.ErrorReturn(false);
                                }

                                // 데이터 저장
                                m_mapWorkAccelerate.Add(idxGoal, pWorkGoal);
                            }
                            break;
                        default:
                            // The goal type name is passed with the error so the log shows which
                            // type has no handler.
                            return CDebugRule.ErrorReturn(eGoalType.ToString(), false);
                    }
                }
            }

            return true;
        }

        //! 파일로 저장
        //! @param[in]  strFileName  파일명
        //! @return  하나라도 저장하기에 실패하면 false
        public bool Save(String strFileName)
        {
            // Saving is not supported: this always reports failure and writes nothing.
            return CDebugRule.ErrorReturn(strFileName, false);
        }

        //! 업무 시작 목표 조회
        //! @param[in]   idxGoal     목표 인덱스
        //! @param[out]  rWorkGoal   업무 시작 목표 조건
        //! @return  조회 성공이면 true
        public bool LookupWorkStart(uint idxGoal, ref CWorkStartGoal rWorkGoal)
        {
            // Each lookup searches only the map for its own goal type, so an index stored under
            // another type is not found here.
            if (!m_mapWorkStart.ContainsKey(idxGoal))
            {
                // On a miss the ref argument is left as passed, so callers must check the result.
                return false;
            }

            rWorkGoal = m_mapWorkStart[idxGoal] as CWorkStartGoal;
            return true;
        }

        //! 업무 종료 목표 조회
        //! @param[in]   idxGoal     목표 인덱스
        //! @param[out]  rWorkGoal   업무 종료 목표 조건
        //! @return  조회 성공이면 true
        public bool LookupWorkEnd(uint idxGoal, ref CWorkEndGoal rWorkGoal)
        {
            if (!m_mapWorkEnd.ContainsKey(idxGoal))
            {
                return false;
            }

            rWorkGoal = m_mapWorkEnd[idxGoal] as CWorkEndGoal;
            return true;
        }

        //! 업무 수확 목표 조회
        //! @param[in]   idxGoal     목표 인덱스
        //! @param[out]  rWorkGoal   업무 수확 목표 조건
        //! @return  조회 성공이면 true
        public bool LookupWorkHarvest(uint idxGoal, ref CWorkHarvestGoal rWorkGoal)
        {
            if (!m_mapWorkHarvest.ContainsKey(idxGoal))
            {
                return false;
            }

            rWorkGoal = m_mapWorkHarvest[idxGoal] as CWorkHarvestGoal;
            return true;
        }

        //! 업무 추출 목표 조회
        //! @param[in]   idxGoal     목표 인덱스
        //! @param[out]  rWorkGoal   업무 추출 목표 조건
        //! @return  조회 성공이면 true
        public bool LookupWorkExtract(uint idxGoal, ref CWorkExtractGoal rWorkGoal)
        {
            if (!m_mapWorkExtract.ContainsKey(idxGoal))
            {
                return false;
            }

            rWorkGoal = m_mapWorkExtract[idxGoal] as CWorkExtractGoal;
            return true;
        }

        //! 업무 강화 목표 조회
        //! @param[in]   idxGoal     목표 인덱스
        //! @param[out]  rWorkGoal   업무 강화 목표 조건
        //! @return  조회 성공이면 true
        public bool LookupWorkUpgrade(uint idxGoal, ref CWorkUpgradeGoal rWorkGoal)
        {
            if (!m_mapWorkUpgrade.ContainsKey(idxGoal))
            {
                return false;
            }

            rWorkGoal = m_mapWorkUpgrade[idxGoal] as CWorkUpgradeGoal;
            return true;
        }

        //! 업무 촉진 목표 조회
        //! @param[in]   idxGoal     목표 인덱스
        //! @param[out]  rWorkGoal   업무 촉진 목표 조건
        //! @return  조회 성공이면 true
        public bool LookupWorkAccelerate(uint idxGoal, ref CWorkAccelerateGoal rWorkGoal)
        {
            if (!m_mapWorkAccelerate.ContainsKey(idxGoal))
            {
                return false;
            }

            rWorkGoal = m_mapWorkAccelerate[idxGoal] as CWorkAccelerateGoal;
            return true;
        }


        // Protected Method
        //! 업무 시작 목표 데이터 읽기
        //! @param[in]  rNodeList  노드 리스트
        //! @param[out]  rWorkGoal  업무 시작 목표
        //! @return  하나라도 읽기에 실패하면 false
        protected bool ReadWorkStartGoal(XMLNodeList rNodeList, CWorkStartGoal rWorkGoal)
        {
            XMLNode pNode = null;
            String strName = String.Empty;
            PROPERTY_TYPE ePropType = PROPERTY_TYPE.PROP_UNKNOWN;

            // Only the WORK property is accepted. If it appears more than once the last one wins;
            // if it is absent, WorkIndex and Number stay 0.
            foreach (XMLNode pNodeRow in rNodeList)
            {
                pNode = pNodeRow as XMLNode;
                CDebugRule.Assert(pNode != null);

                strName = pNode["@NAME"] as String;
                ePropType = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);

                switch (ePropType)
                {
                    case PROPERTY_TYPE.PROP_WORK:
                        {
                            // INDEX and NUMBER are both required: a missing attribute gives null,
                            // and Convert turns null into 0 rather than throwing, so an absent
                            // value reads as 0.
                            rWorkGoal.WorkIndex = Convert.ToUInt32(pNode["@INDEX"] as String);
                            rWorkGoal.Number = Convert.ToInt32(pNode["@NUMBER"] as String);
                        }
                        break;
                    default:
                        // 알수 없음
                        return CDebugRule.ErrorReturn(strName, false);
                }
            }

            return true;
        }

        //! 업무 종료 목표 데이터 읽기
        //! @param[in]  rNodeList  노드 리스트
        //! @param[out]  rWorkGoal  업무 종료 목표
        //! @return  하나라도 읽기에 실패하면 false
        protected bool ReadWorkEndGoal(XMLNodeList rNodeList, CWorkEndGoal rWorkGoal)
        {
            XMLNode pNode = null;
            String strName = String.Empty;
            PROPERTY_TYPE ePropType = PROPERTY_TYPE.PROP_UNKNOWN;

            // Same rules as the start goal: only WORK is accepted, the last occurrence wins, and
            // missing values stay 0.
            foreach (XMLNode pNodeRow in rNodeList)
            {
                pNode = pNodeRow as XMLNode;
                CDebugRule.Assert(pNode != null);

                strName = pNode["@NAME"] as String;
                ePropType = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);

                switch (ePropType)
                {
                    case PROPERTY_TYPE.PROP_WORK:
                        {
                            rWorkGoal.WorkIndex = Convert.ToUInt32(pNode["@INDEX"] as String);
                            rWorkGoal.Number = Convert.ToInt32(pNode["@NUMBER"] as String);
                        }
                        break;
                    default:
                        // 알수 없음
                        return CDebugRule.ErrorReturn(strName, false);
                }
            }

            return true;
        }

        //! 업무 수확 목표 데이터 읽기
        //! @param[in]  rNodeList  노드 리스트
        //! @param[out]  rWorkGoal  업무 수확 목표
        //! @return  하나라도 읽기에 실패하면 false
        protected bool ReadWorkHarvestGoal(XMLNodeList rNodeList, CWorkHarvestGoal rWorkGoal)
        {
            XMLNode pNode = null;
            String strName = String.Empty;
            PROPERTY_TYPE ePropType = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (XMLNode pNodeRow in rNodeList)
            {
                pNode = pNodeRow as XMLNode;
                CDebugRule.Assert(pNode != null);

                strName = pNode["@NAME"] as String;
                ePropType = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);

                switch (ePropType)
                {
                    case PROPERTY_TYPE.PROP_WORK:
                        {
                            // Harvest goals use the WORK property name but read a TYPE attribute,
                            // so the sort type comes from TYPE and not from an index. A missing
                            // TYPE makes Enum.Parse throw.
                            rWorkGoal.SortType = (WORK_SORT_TYPE)Enum.Parse(typeof(WORK_SORT_TYPE), pNode["@TYPE"] as String);
                            rWorkGoal.Number = Convert.ToInt32(pNode["@NUMBER"] as String);
                        }
                        break;
                    default:
                        // 알수 없음
                        return CDebugRule.ErrorReturn(strName, false);
                }
            }

            return true;
        }

        //! 업무 추출 목표 데이터 읽기
        //! @param[in]  rNodeList  노드 리스트
        //! @param[out]  rWorkGoal  업무 추출 목표
        //! @return  하나라도 읽기에 실패하면 false
        protected bool ReadWorkExtractGoal(XMLNodeList rNodeList, CWorkExtractGoal rWorkGoal)
        {
            XMLNode pNode = null;
            String strName = String.Empty;
            PROPERTY_TYPE ePropType = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (XMLNode pNodeRow in rNodeList)
            {
                pNode = pNodeRow as XMLNode;
                CDebugRule.Assert(pNode != null);

                strName = pNode["@NAME"] as String;
                ePropType = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);

                switch (ePropType)
                {
                    // Extract goals are keyed by equipment slot through the ITEM property. A
                    // missing or unknown SLOT makes Enum.Parse throw.
                    case PROPERTY_TYPE.PROP_ITEM:
                        {
                            rWorkGoal.SlotType = (EQUIP_TYPE)Enum.Parse(typeof(EQUIP_TYPE), pNode["@SLOT"] as String);
                            rWorkGoal.Number = Convert.ToInt32(pNode["@NUMBER"] as String);
                        }
                        break;
                    default:
                        // 알수 없음
                        return CDebugRule.ErrorReturn(strName, false);
                }
            }

            return true;
        }

        //! 업무 강화 목표 데이터 읽기
        //! @param[in]  rNodeList  노드 리스트
        //! @param[out]  rWorkGoal  업무 강화 목표
        //! @return  하나라도 읽기에 실패하면 false
        protected bool ReadWorkUpgradeGoal(XMLNodeList rNodeList, CWorkUpgradeGoal rWorkGoal)
        {
            XMLNode pNode = null;
            String strName = String.Empty;
            PROPERTY_TYPE ePropType = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (XMLNode pNodeRow in rNodeList)
            {
                pNode = pNodeRow as XMLNode;
                CDebugRule.Assert(pNode != null);

                strName = pNode["@NAME"] as String;
                ePropType = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);

                // Upgrade goals read only SLOT; any NUMBER attribute on the row is ignored.
                switch (ePropType)
                {
                    case PROPERTY_TYPE.PROP_ITEM:
                        {
                            rWorkGoal.SlotType = (EQUIP_TYPE)Enum.Parse(typeof(EQUIP_TYPE), pNode["@SLOT"] as String);
                        }
                        break;
                    default:
                        // 알수 없음
                        return CDebugRule.ErrorReturn(strName, false);
                }
            }

            return true;
        }

        //! 업무 촉진 목표 데이터 읽기
        //! @param[in]  rNodeList  노드 리스트
        //! @param[out]  rWorkGoal  업무 촉진 목표
        //! @return  하나라도 읽기에 실패하면 false
        protected bool ReadWorkAccelerateGoal(XMLNodeList rNodeList, CWorkAccelerateGoal rWorkGoal)
        {
            XMLNode pNode = null;
            String strName = String.Empty;
            PROPERTY_TYPE ePropType = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (XMLNode pNodeRow in rNodeList)
            {
                pNode = pNodeRow as XMLNode;
                CDebugRule.Assert(pNode != null);

                strName = pNode["@NAME"] as String;
                ePropType = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);

                switch (ePropType)
                {
                    // Accelerate goals read only the work index; there is no count.
                    case PROPERTY_TYPE.PROP_WORK:
                        {
                            rWorkGoal.WorkIndex = Convert.ToUInt32(pNode["@INDEX"] as String);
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
