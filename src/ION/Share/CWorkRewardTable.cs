/*
 * Loads per-work rewards (experience, EP, gold, gem, one item bundle and an icon) from an XML file
 * into a Hashtable keyed by work index. Load walks each WORK_REWARD_TREE node and each WORK row in
 * it, lets ReadData fill a new CWorkReward from the row's PROPERTY list, and rejects a repeated
 * index. LookupData returns one stored reward by index. Iterator copies all rewards into a list
 * ordered by index through CWorkRewardIterator. Both read what Load filled, so Load runs first.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;


namespace ION.Share
{
    //! @class      CWorkReward
    //! @brief      업무 리워드 데이터.
    //! @date       2010-07-23
    public class CWorkReward
    {
        private int m_uXp = 0;
        public int Xp
        {
            get { return m_uXp; }
            set { m_uXp = value; }
        }

        private int m_uEp = 0;
        public int Ep
        {
            get { return m_uEp; }
            set { m_uEp = value; }
        }

        private int m_uGem = 0;
        public int Gem
        {
            get { return m_uGem; }
            set { m_uGem = value; }
        }
        private int m_uGold = 0;
        public int Gold
        {
            get { return m_uGold; }
            set { m_uGold = value; }
        }

        /// <summary>
        /// Stays null until a PROP_ITEM property is read, so readers must allow for a reward with
        /// no item.
        /// </summary>
        private CItemBundle m_rItemBundle;
        public CItemBundle ItemBundle
        {
            get { return m_rItemBundle; }
            set { m_rItemBundle = value; }
        }

        private uint m_uIconIndex = 0;
        //! 아이콘 인덱스
        public uint IconIndex
        {
            get { return m_uIconIndex; }
            set { m_uIconIndex = value; }
        }
    }

    //! @class      CWorkRewardTable
    //! @brief      업무의 리워드 테이블의 구조.
    //! @date       2010-07-23
    public class CWorkRewardTable : ITable
    {
        private Hashtable m_mapData = new Hashtable(); //!< <작업인덱스, 작업 리워드 데이터>

        // Construction
        //! Null 생성자.
        public CWorkRewardTable()
        {
        }

        //! 이터레이터를 반환한다.
        public CWorkRewardIterator Iterator()
        {
            // Each call builds a new snapshot; rewards loaded afterwards do not appear in an
            // iterator made earlier, though the reward objects themselves are shared.
            return new CWorkRewardIterator(m_mapData);
        }

        //! 파일에서 로드
        //! @param[in]  strFileName  파일명
        //! @return  하나라도 불러오기에 실패하면 false
        public bool Load(string strFileName)
        {
            String strXML = CPathRule.ReadText(strFileName);

            //XML Parser
            XMLParser pParser = new XMLParser();
            CDebugRule.Assert(pParser != null);

            XMLNode pRoot = pParser.Parse(strXML);

            XMLNode pNode = null;
            foreach (XMLNode pNodeTree in (XMLNodeList)pRoot["WORK_REWARD_TREE"])
            {
                pNode = pNodeTree as XMLNode;
                CDebugRule.Assert(pNode != null);

                foreach (XMLNode pNodeRow in (XMLNodeList)pNode["WORK"])
                {
                    pNode = pNodeRow as XMLNode;
                    CDebugRule.Assert(pNode != null);

                    // The boxed uint key must be matched by uint lookups and also gives the
                    // iterator's sort a single key type to compare.
                    uint idxWork = Convert.ToUInt32(pNode["@INDEX"]);

                    CWorkReward pWorkReward = new CWorkReward();
                    CDebugRule.Assert(pWorkReward != null);

                    // 데이터 읽기
                    if (!ReadData((XMLNodeList)pNode["PROPERTY"], pWorkReward))
                    {
                        // Returns false at the first unreadable row; rewards already added remain
                        // in the table.
                        return CDebugRule.ErrorReturn(false);
                    }

                    // 인덱스 중복 여부
                    if (m_mapData.ContainsKey(idxWork))
                    {
                        // A repeated index is rejected only after its properties were parsed; the
                        // earlier reward with that index stays.
                        return CDebugRule.ErrorReturn(false);
                    }

                    // 데이터 저장
                    m_mapData.Add(idxWork, pWorkReward);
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

        //! 업무 리워드 조회
        //! @param[in]   idxWork     업무 인덱스
        //! @param[out]  rWorkReward   업무 리워드
        //! @return  조회 성공이면 true
        public bool LookupData(uint idxWork, ref CWorkReward rWorkReward)
        {
            if (!m_mapData.ContainsKey(idxWork))
            {
                return false;
            }

            // The caller receives the stored instance, not a copy, and rWorkReward is untouched
            // when the index is absent.
            rWorkReward = m_mapData[idxWork] as CWorkReward;
            return true;
        }

        // Protected Method
        //! 데이터 읽기
        //! @param[in]  rNodeList  노드 리스트
        //! @param[out]  rWorkReward  업무 리워드
        //! @return  하나라도 읽기에 실패하면 false
        protected bool ReadData(XMLNodeList rNodeList, CWorkReward rWorkReward)
        {
            XMLNode pNode = null;
            String strName = String.Empty;
            PROPERTY_TYPE ePropType = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (XMLNode pNodeRow in rNodeList)
            {
                pNode = pNodeRow as XMLNode;
                CDebugRule.Assert(pNode != null);

                strName = pNode["@NAME"] as String;
                // Unknown names throw from Enum.Parse; the default branch catches only
                // PROPERTY_TYPE members this reader does not handle, such as PROP_SORT_TYPE.
                ePropType = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);

                switch (ePropType)
                {
                    case PROPERTY_TYPE.PROP_XP:
                        {
                            rWorkReward.Xp = Convert.ToInt32(pNode["@VALUE"] as String);
                        }
                        break;
                    case PROPERTY_TYPE.PROP_EP:
                        {
                            rWorkReward.Ep = Convert.ToInt32(pNode["@VALUE"] as String);
                        }
                        break;
                    case PROPERTY_TYPE.PROP_MONEY:
                        {
                            // One MONEY property sets both Gold and Gem; if either attribute
                            // yields null, Convert.ToInt32 stores 0 for it.
                            rWorkReward.Gold = Convert.ToInt32(pNode["@GOLD"] as String);
                            rWorkReward.Gem = Convert.ToInt32(pNode["@GEM"] as String);
                        }
                        break;
                    case PROPERTY_TYPE.PROP_ITEM:
                        {
                            uint idxItem = Convert.ToUInt32(pNode["@INDEX"] as String);
                            int number = Convert.ToInt32(pNode["@NUMBER"] as String);
                            // Only one bundle is kept: a second ITEM property replaces the first
                            // rather than adding to it.
                            rWorkReward.ItemBundle = new CItemBundle(idxItem, number);
                        }
                        break;
                    case PROPERTY_TYPE.PROP_ICON:
                        {
                            rWorkReward.IconIndex = Convert.ToUInt32(pNode["@INDEX"] as String);
                        }
                        break;
                    default:
                        return CDebugRule.ErrorReturn(strName, false);
                }
            }

            return true;
        }
    }

    //! 작업 리워드 테이블의 이터레이터 클래스
    public class CWorkRewardIterator
    {
        private List<CWorkReward> m_ltData = new List<CWorkReward>(); //!< 작업 리워드 리스트 데이터

        // Construction
        public CWorkRewardIterator(Hashtable rData)
        {
            // SortedList orders the entries by their uint keys, so keys 30, 10, 20 yield the
            // rewards for 10, 20 and 30 in that order.
            SortedList sl = new SortedList(rData);
            CDebugRule.Assert(sl != null);

            foreach (DictionaryEntry en in sl)
            {
                // Only the rewards are copied and the work indexes are dropped, so list positions
                // map to indexes only through the ascending order.
                m_ltData.Add(en.Value as CWorkReward);
            }
        }

        // Accessor
        public List<CWorkReward> DataList
        {
            // Returns the internal list itself, so changes made by a caller alter this iterator's
            // contents and Size.
            get { return m_ltData; }
        }

        public int Size
        {
            get { return m_ltData.Count; }
        }
    }
}
