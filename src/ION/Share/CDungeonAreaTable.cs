using System;
using System.Collections;
using System.Collections.Generic;

namespace ION.Share
{
    /*
	 * @brief 인스턴스 생성을 위한 던전 스테이지 정보 클래스
	 */
    public class CDungeonStage
    {
        private uint m_idxStage;	//기본 인덱스
        private uint m_idxBag;		//진입 포인트 인덱스
        private uint m_idxTroops;	//목표 인덱스

        /*
		 * @brief 인스턴스 생성을 위한 기본 인덱스 속성
		 */
        public uint StageIndex
        {
            set { m_idxStage = value; }
            get { return m_idxStage; }
        }

        /*
		 * @brief 인스턴스 생성을 위한 진입 포인트 인덱스 속성
		 */
        public uint BagIndex
        {
            set { m_idxBag = value; }
            get { return m_idxBag; }
        }

        /*
		 * @brief 인스턴스 생성을 위한 목표 이벤트 인덱스 속성
		 */
        public uint TroopsIndex
        {
            set { m_idxTroops = value; }
            get { return m_idxTroops; }
        }
    }

    /*
	 * @brief 인스턴스 생성을 위한 던전 방 정보 클래스
	 */
    public class CDungeonArea
    {
        /// <summary>
        /// Together, the dungeon and room indexes say which room of which dungeon this area entry
        /// describes.
        /// </summary>
        private uint m_idxDungeon;                                          /*어떤 던전에 있는 방에 대한 정보인지를 나타내는 던전 인덱스*/
        private uint m_idxRoom;                                             /*방의 인덱스*/
        private bool m_bSecret;                                             /*비밀방의 여부를 나타낸다.*/
        private bool m_bOpen;                                               /*열린 방의 여부를 나타낸다.*/
        /// <summary>
        /// The list is public and created up front, so ReadData appends stages without a null
        /// check.
        /// </summary>
        public List<CDungeonStage> m_ltStage = new List<CDungeonStage>();	/*던전방에 대한 묶음 멤버*/

        /*
         * @brief 인스턴스 생성을 위한 던전 스테이지 리스트 속성
         */
        public List<CDungeonStage> StageList
        {
            get { return m_ltStage; }
        }

        /*
         * @brief 던전 인덱스 속성
         */
        public uint DungeonIndex
        {
            set { m_idxDungeon = value; }
            get { return m_idxDungeon; }
        }

        /*
         * @brief 던전 방 인덱스 속성
         */
        public uint RoomIndex
        {
            set { m_idxRoom = value; }
            get { return m_idxRoom; }
        }

        /*
         * @brief 비밀 던전방 여부 속성
         */
        public bool IsSecret
        {
            set { m_bSecret = value; }
            get { return m_bSecret; }
        }

        /*
         * @brief 열린 던전방 여부 속성
         */
        public bool IsOpen
        {
            set { m_bOpen = value; }
            get { return m_bOpen; }
        }
    }

    /*
	 * @brief 던전 인덱스와 연결되어 있는 던전방에 대한 정보들을 읽어들여 관리하는 테이블 클래스
	 * 
	 * @details 해쉬 테이블로서 관리되며 키 값으로 area_index를 사용하여 방의 속성과 목표 이벤트에 대한 정보를
	 * 			해당 area_index와 묶어 인스턴스 데이터 리스트를 구축한다.
	 * 
	 * @remarks 관리 데이터 : CDungeonArea 
	 */
    public class CDungeonAreaTable : ITable
    {
        private Hashtable m_mapData = new Hashtable();	//영역 인덱스를 키로 저장하는 해쉬 테이블

        /*
		 * @brief 생성자
		 */
        public CDungeonAreaTable()
        {

        }

        /*
         * @brief 데이터 이터레이터
         */
        public System.Collections.IDictionaryEnumerator Enumerator
        {
            // Every access creates a new enumerator in Hashtable order, which is not sorted.
            get { return m_mapData.GetEnumerator(); }
        }

        /*
		 * @brief 파일로부터 인스턴스 관련된 정보를 읽어들인다.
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

            // A direct cast is used, so a missing DUNGEON_AREA_TREE node throws instead of being
            // skipped.
            foreach (ION.Engine.XMLNode rDataNode in (ION.Engine.XMLNodeList)rEntryNode["DUNGEON_AREA_TREE"] )
            {
                rNode = rDataNode as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(rNode != null);

                foreach (ION.Engine.XMLNode rIndexNode in (ION.Engine.XMLNodeList)rNode["AREA"] )
                {
                    rNode = rIndexNode as ION.Engine.XMLNode;
                    ION.Rule.CDebugRule.Assert(rNode != null);

                    // The area @INDEX is the key; it is separate from the dungeon and room indexes
                    // inside the entry.
                    uint idxIndex = Convert.ToUInt32(rNode["@INDEX"]);

                    CDungeonArea rDungeonArea = new CDungeonArea();
                    ION.Rule.CDebugRule.Assert(rDungeonArea != null);

                    // Properties are read before the duplicate check, so one bad property fails
                    // the whole load.
                    if (ReadData(rNode["PROPERTY"] as ION.Engine.XMLNodeList, rDungeonArea) == false)
                        return ION.Rule.CDebugRule.ErrorReturn(false);

                    // A duplicate area index fails the load instead of overwriting the earlier
                    // entry.
                    if (m_mapData.ContainsKey(idxIndex) == true)
                        return ION.Rule.CDebugRule.ErrorReturn(false);

                    m_mapData.Add(idxIndex, rDungeonArea);
                }
            }

            return true;
        }
        
        /*
		 * @brief 던전방 정보 테이블 정보를 xml 파일로 저장한다.
		 * 
		 * @return 파일 저장 실패 시 false를 반환한다.
		 */
        public bool Save(string strFileName)
        {
            // Saving is not implemented and always returns false.
            return ION.Rule.CDebugRule.ErrorReturn(strFileName, false);
        }

        /*
         * @brief 인스턴스 생성을 위한 던전방 데이터를 탐색한다.
         * 
         * @param[in] idxArea 인스턴스 생성을 하기 전 들어가고자하는 방의 인덱스
         * @param[in] rDungeonArea 인스턴스 생성을 위한 던전방 정보를 담을 클래스
         * 
         * @remarks 조회 실패 시 false가 반환된다.
         * 
         * @detail idxArea를 키 값으로 하여 던전방 정보 CDungeonArea를 반환한다.
         */
        public bool LookupData(uint idxArea, ref CDungeonArea rDungeonArea)
        {
            // On a miss the ref argument keeps the caller's value.
            if (m_mapData.ContainsKey(idxArea) == false)
                return false;

            rDungeonArea = m_mapData[idxArea] as CDungeonArea;

            return true;
        }


        /*
         * @brief 인스턴스 생성을 위한 던전방 정보를 읽어들인다.
         * 
         * @param[in] rNodelist 읽어들인 xml 데이터의 노드 리스트
         * @param[in] rDungeonArea 인스턴스 생성을 위한 던전방 정보를 담을 클래스
         * 
         */
        protected bool ReadData(ION.Engine.XMLNodeList rNodeList, CDungeonArea rDungeonArea)
        {
            ION.Engine.XMLNode rNode = null;

            string strPropertyType = string.Empty;

            ION.Rule.PROPERTY_TYPE ePropertyType = ION.Rule.PROPERTY_TYPE.PROP_UNKNOWN;
            foreach (ION.Engine.XMLNode rDataNode in rNodeList)
            {
                rNode = rDataNode as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(rNode != null);

                strPropertyType = rNode["@NAME"] as string;

                // Enum.Parse throws on a name that is not a PROPERTY_TYPE member.
                ePropertyType = (ION.Rule.PROPERTY_TYPE)System.Enum.Parse(typeof(ION.Rule.PROPERTY_TYPE), strPropertyType);
                switch (ePropertyType)
                {
                    case ION.Rule.PROPERTY_TYPE.PROP_AREA:
                        // Both values come from one PROP_AREA entry; a repeated entry overwrites
                        // them.
                        rDungeonArea.DungeonIndex = Convert.ToUInt32(rNode["@DUNGEON"] as string);
                        rDungeonArea.RoomIndex = Convert.ToUInt32(rNode["@ROOM"] as string);
                        break;

                    case ION.Rule.PROPERTY_TYPE.PROP_OPTION_SECRET:
                        // Any nonzero byte means secret; values outside 0..255 make Convert.ToByte
                        // throw.
                        byte bSecret = Convert.ToByte(rNode["@VALUE"] as string);
                        rDungeonArea.IsSecret = ((bSecret == 0) ? false : true);
                        break;

                    // Stages are appended in file order and never deduplicated, so each PROP_STAGE
                    // entry adds one stage.
                    case ION.Rule.PROPERTY_TYPE.PROP_STAGE:
                        CDungeonStage rDungeonStage = new CDungeonStage();
                        ION.Rule.CDebugRule.Assert(rDungeonStage != null);

                        rDungeonStage.StageIndex = Convert.ToUInt32(rNode["@INDEX"] as string);
                        // The bag index is read from the @POINT attribute, not from an attribute
                        // named BAG.
                        rDungeonStage.BagIndex = Convert.ToUInt32(rNode["@POINT"] as string);
                        rDungeonStage.TroopsIndex = Convert.ToUInt32(rNode["@TROOPS"] as string);

                        rDungeonArea.StageList.Add(rDungeonStage);
                        break;

                    case ION.Rule.PROPERTY_TYPE.PROP_OPEN:
                        // Any nonzero byte means open; when no PROP_OPEN entry exists the room
                        // stays closed.
                        byte bOpen = Convert.ToByte(rNode["@VALUE"] as string);
                        rDungeonArea.IsOpen = ((bOpen == 0) ? false : true);
                        break;

                    // A known PROPERTY_TYPE that dungeon areas do not use fails the load and
                    // reports its name.
                    default:
                        return ION.Rule.CDebugRule.ErrorReturn(strPropertyType, false);
                }
            }

            return true;
        }
    }
}
