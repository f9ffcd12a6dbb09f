/*
 * Loads arena work entries from an XML file into a table keyed by each AREA node's INDEX, and
 * hands them out by that index. Load walks ARENA_WORK_TREE and its AREA nodes. For each one,
 * ReadData fills a new CArenaWork from the PROPERTY children, then Load rejects a repeated index
 * and stores the entry. ReadData maps each property NAME to a PROPERTY_TYPE member and sets the
 * energy points, the gold and gem navigation price, or the reward item. LookupData only reads the
 * map that Load filled, so Load must run first.
 */
using System;
using System.Collections;

namespace ION.Share
{
    /*
     * @brief 테이블이 보유하는 아레나전투 작업 데이터 저장하는 클래스
     */
    public class CArenaWork
    {
        private int m_uEp;  //아레나전투에 필요한 에너지 포인트
        /// <summary>
        /// ReadData writes Gold and Gem into this instance in place, so an entry without
        /// PROP_PRICE_NAVIGATE keeps the bundle's defaults.
        /// </summary>
        private ION.Rule.CMoneyBundle m_rNavigatePrice = new ION.Rule.CMoneyBundle();
        private ION.Rule.CItemBundle m_rItemBundle = new ION.Rule.CItemBundle(); //아레나전투를 한번 수행할 때 얻어지는 아이템

        /*
         * @brief 에너지포인트
         */
        public int Ep
        {
            set { m_uEp = value; }
            get { return m_uEp; }
        }

        public ION.Rule.CMoneyBundle NavigatePrice
        {
            set { m_rNavigatePrice = value; }
            get { return m_rNavigatePrice; }
        }

        /*
         * @brief 아레나전투에서 획득 반복할 수 있는 아이템
         */
        public ION.Rule.CItemBundle ItemBundle
        {
            set { m_rItemBundle = value; }
            get { return m_rItemBundle; }
        }
    }

    /*
	 * @brief 아레나작업 종류에 따른 보상 정보를 읽고 사용하는 테이블 
	 * 			아레나작업 테이블에 대한 접근 방법을 제공한다.
	 * 
	 * @remarks 관리 데이터 : CArenaWork
	 */
    public class CArenaWorkTable : ITable
    {
        /// <summary>
        /// Keys are boxed uint values, so only a uint index finds an entry; a boxed int of the same
        /// number would not match.
        /// </summary>
        private Hashtable m_mapData = new Hashtable();	/*팩토리 데이터를 관리하기 위한 해쉬 테이블*/

        /*
		 * @brief 생성자
		 */
        public CArenaWorkTable()
        {
        }

        /*
		 * @brief 파일로부터 아레나전투작업 테이블 정보를 읽어들인다.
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

            foreach (ION.Engine.XMLNode rDataNode in rEntryNode["ARENA_WORK_TREE"] as ION.Engine.XMLNodeList )
            {
                rNode = rDataNode as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(rNode != null);

                foreach (ION.Engine.XMLNode rIndexNode in rNode["AREA"] as ION.Engine.XMLNodeList )
                {
                    rNode = rIndexNode as ION.Engine.XMLNode;
                    ION.Rule.CDebugRule.Assert(rNode != null);

                    // A missing INDEX gives 0; a negative or non-numeric one throws instead of
                    // returning false.
                    uint idxAreaType = Convert.ToUInt32(rNode["@INDEX"]);

                    CArenaWork rArenaWork = new CArenaWork();
                    ION.Rule.CDebugRule.Assert(rArenaWork != null);

                    // Areas added before a failing one stay in the map, so a false result can
                    // leave the table partly filled.
                    if (ReadData(rNode["PROPERTY"] as ION.Engine.XMLNodeList, rArenaWork) == false)
                        return ION.Rule.CDebugRule.ErrorReturn(false);

                    // Two AREA nodes with INDEX 3 fail the load at the second one rather than
                    // overwriting the first.
                    if (m_mapData.ContainsKey(idxAreaType) == true)
                        return ION.Rule.CDebugRule.ErrorReturn(false);

                    m_mapData.Add(idxAreaType, rArenaWork);
                }
            }

            return true;
        }

        /*
		 * @brief 아레나전투작업 테이블 정보를 xml 파일로 저장한다.
		 * 
		 * @return 파일 저장 실패 시 false를 반환한다.
		 */
        public bool Save(string strFileName)
        {
            return ION.Rule.CDebugRule.ErrorReturn(strFileName, false);
        }

        /*
         * @brief 테이블에 관리되는 아레나전투작업 데이터를 탐색한다.
         */
        public bool LookupData(uint idxArea, ref CArenaWork rArenaWork)
        {
            // On a miss the ref argument keeps the caller's value.
            if (m_mapData.ContainsKey(idxArea) == false)
                return false;

            rArenaWork = m_mapData[idxArea] as CArenaWork;

            return true;
        }

        protected bool ReadData(ION.Engine.XMLNodeList rNodeList, CArenaWork rArenaWork)
        {
            ION.Engine.XMLNode rNode = null;

            string strPropertyType = string.Empty;
            ION.Rule.PROPERTY_TYPE ePropertyType = ION.Rule.PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (ION.Engine.XMLNode rDataNode in rNodeList)
            {
                rNode = rDataNode as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(rNode != null);

                strPropertyType = rNode["@NAME"] as string;

                // An absent NAME, or one that is no PROPERTY_TYPE member, makes Enum.Parse throw;
                // a member without a case below falls to default and fails the read.
                ePropertyType = (ION.Rule.PROPERTY_TYPE)System.Enum.Parse(typeof(ION.Rule.PROPERTY_TYPE), strPropertyType);
                switch (ePropertyType)
                {
                    case ION.Rule.PROPERTY_TYPE.PROP_EP:
                        // A missing VALUE converts to 0, and a property listed twice keeps the
                        // later value.
                        rArenaWork.Ep = Convert.ToInt32(rNode["@VALUE"] as string);
                        break;
                    case ION.Rule.PROPERTY_TYPE.PROP_PRICE_NAVIGATE:
                        rArenaWork.NavigatePrice.Gold = Convert.ToInt32(rNode["@GOLD"] as string);
                        rArenaWork.NavigatePrice.Gem = Convert.ToInt32(rNode["@GEM"] as string);
                        break;
                    case ION.Rule.PROPERTY_TYPE.PROP_ITEM:
                        // Only one reward item is held; a second PROP_ITEM overwrites both index
                        // and count.
                        rArenaWork.ItemBundle.ItemIndex = Convert.ToUInt32(rNode["@INDEX"] as string);
                        rArenaWork.ItemBundle.Number = Convert.ToInt32(rNode["@NUMBER"] as string);
                        break;
                    default:
                        return ION.Rule.CDebugRule.ErrorReturn(strPropertyType, false);
                }
            }

            return true;
        }
    }
}
