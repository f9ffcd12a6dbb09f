using System;
using System.Collections;

namespace ION.Share {
    /*
	 * @brief 배틀 아바타 데이터 클래스
	 * 
	 * @details 배틀 아바타와 관련된 종족, 성별, 계급, 종류를 관리하는 클래스
	 */
    public class CAvatarData
    {
        /// <summary>
        /// This is the key into the avatar ability table, not an ability value.
        /// </summary>
        private uint m_idxAbility;								/*!<배틀 아바타 기본 능력치 데이터 테이블의 참조 인덱스 */
        private ION.Rule.RACE_TYPE m_eRaceType;					/*!<배틀 아바타가 속하는 종족 타입 */
        private ION.Rule.GENDER_TYPE m_eGenderType;				/*!<배틀 아바타가 해당하는 성별 타입 */
        private ION.Rule.CLASS_TYPE m_eClassType;				/*!<배틀 아바타가 속한 계급 타입*/
        private ION.Rule.OFFENSE_TYPE m_eOffenseType;			/*!<배틀 아바타가 속한 클래스 타입 */
        private ION.Rule.GRADE_TYPE m_eGradeType;				/*!<배틀 아바타가 속한 전수 레벨 타입 */
        private uint m_idxFigure;                               /*!<배틀 아바타의 형상 파일 인덱스*/
        private uint m_idxDefaultSkill;                         /*!<배틀 아바타 기본 보유 스킬 인덱스*/
        private int m_nDefaultSkillLevel;                       /*!<배틀 아바타 기본 보유 스킬 레벨*/
        private float m_fShapeRadius;				            /*!<원형 몸체의 범위*/
        private float m_fShapeHeight;				            /*!<몸체의 높이*/
        private uint m_faceIconIndex;				            /*!<유닛 팩토리 캐릭터 얼굴 아이콘 인덱스*/
        /// <summary>
        /// This defaults to 0.5 when the file gives no PROP_WEAPON_RANGE; every other field
        /// defaults to zero or the enum's zero value.
        /// </summary>
        private float m_fWeaponRange = 0.5f;                    /*클라이언트의 무기 범위 계산에 사용한다.*/

        /*
         * @brief 배틀 아바타 능력치 테이블의 인덱스
         */
        public uint AbilityIndex
        {
            get { return m_idxAbility; }
            set { m_idxAbility = value; }
        }

        /*
         * @brief 배틀 아바타 종족 타입
         */
        public ION.Rule.RACE_TYPE RaceType
        {
            get { return m_eRaceType; }
            set { m_eRaceType = value; }
        }

        /*
         * @brief 배틀 아바타 성별 타입
         */
        public ION.Rule.GENDER_TYPE GenderType
        {
            get { return m_eGenderType; }
            set { m_eGenderType = value; }
        }

        /*
         * @brief 배틀 아바타 계급 타입
         */
        public ION.Rule.CLASS_TYPE ClassType
        {
            get { return m_eClassType; }
            set { m_eClassType = value; }
        }

        /*
         * @brief 배틀 아바타 전투형 타입
         */
        public ION.Rule.OFFENSE_TYPE OffenseType
        {
            get { return m_eOffenseType; }
            set { m_eOffenseType = value; }
        }

        /*
         * @brief 배틀 아바타 전수 레벨 타입
         */
        public ION.Rule.GRADE_TYPE GradeType
        {
            get { return m_eGradeType; }
            set { m_eGradeType = value; }
        }

        /*
         * @brief 배틀 아바타 형상 파일 인덱스
         */
        public uint FigureIndex
        {
            get { return m_idxFigure; }
            set { m_idxFigure = value; }
        }

        /*
         * @brief 배틀 아바타 원형 범위
         */
        public float ShapeRadius
        {
            get { return m_fShapeRadius; }
            set { m_fShapeRadius = value; }
        }

        /*
         * @brief 배틀 아바타 몸체의 높이
         */
        public float ShapeHeight
        {
            get { return m_fShapeHeight; }
            set { m_fShapeHeight = value; }
        }

        /*
         * @brief 배틀 아바타의 얼굴 아이콘 인덱스
         */
        public uint FaceIconIndex
        {
            get { return m_faceIconIndex; }
            set { m_faceIconIndex = value; }
        }

        /*
         * @brief 배틀 아바타 무기 범위
         */
        public float WeaponRange
        {
            get { return m_fWeaponRange; }
            set { m_fWeaponRange = value; }
        }

        /*
         * @brief 바틀 아바타 기본 스킬 인덱스
         */
        public uint DefaultSkill
        {
            get { return m_idxDefaultSkill; }
            set { m_idxDefaultSkill = value; }
        }

        /*
         * @brief 바틀 아바타 기본 스킬 레벨
         */
        public int DefaultSkillLevel
        {
            get { return m_nDefaultSkillLevel; }
            set { m_nDefaultSkillLevel = value; }
        }
    }

    /*
	 * @brief 배틀 아바타 데이터 테이블 클래스
	 * 
	 * @details 배틀 아바타와 관련된 다양한 정보를 얻는 방법을 제공하는 클래스
	 * 
	 * @remark 관리 데이터 : CAvatarData 
	 */
    public class CAvatarDataTable : ITable
    {
        private Hashtable m_mapData = new Hashtable();	/*!<배틀 아바타를 저장하기 위한 해쉬 테이블 */

        /*
		 * @brief 생성자
		 */
        public CAvatarDataTable()
        {

        }


        /*
         * @brief 현재 맵에 존재하는 모든 아바타 데이터의 반복자를 반환한다.
         */
        public CAvatarDataIterator Iterator()
        {
            // The iterator copies the values in key order at the time of this call; entries loaded
            // afterwards are not included.
            return new CAvatarDataIterator(m_mapData);
        }

        /*
		 * @brief 파일로부터 배틀 아바타와 관련된 정보를 읽어들인다.
		 * 
		 * @return 파일 읽기 실패 시 false를 반환한다.
		 */
        public bool Load(string strFileName)
        {
            string strText = ION.Rule.CPathRule.ReadText(strFileName);

	        ION.Engine.XMLParser rParser = new ION.Engine.XMLParser();
	        ION.Rule.CDebugRule.Assert( rParser != null );
			
	        // XML node를 파싱한다.
            ION.Engine.XMLNode rEntryNode = rParser.Parse(strText);

            // XML 데이터 이터레이트 - 계급 종류 - 속성을 순서로 순회한다.
            ION.Engine.XMLNode rNode = null;
	        // A direct cast is used here, so a missing tree node throws instead of being skipped
	        // the way an 'as' cast would let it through.
	        foreach( ION.Engine.XMLNode rDataNode in (ION.Engine.XMLNodeList)rEntryNode["AVATAR_DATA_TREE"] )
	        {
                rNode = rDataNode as ION.Engine.XMLNode;

		        ION.Rule.CDebugRule.Assert( rNode != null );

		        // rNode is reassigned to the KIND entry, so the outer tree node is no longer
		        // reachable through it inside this loop.
		        foreach( ION.Engine.XMLNode rIndexNode in (ION.Engine.XMLNodeList)rNode["KIND"] )
		        {
			        rNode = (ION.Engine.XMLNode)rIndexNode;
			        ION.Rule.CDebugRule.Assert( rNode != null );

			        // The KIND @INDEX is the key used by LookupData(uint) and the one returned by
			        // the race/gender/class lookup.
			        uint idxIndex = System.Convert.ToUInt32(rNode["@INDEX"]); 

			        CAvatarData rAvatarData = new CAvatarData();
			        ION.Rule.CDebugRule.Assert( rAvatarData != null );

			        // Properties are read before the duplicate check, so one bad property fails
			        // the whole load.
			        if( !ReadData((ION.Engine.XMLNodeList)rNode["PROPERTY"], rAvatarData) )
                        return ION.Rule.CDebugRule.ErrorReturn(false);

			        // A duplicate kind index fails the load instead of overwriting.
			        if( m_mapData.ContainsKey(idxIndex) == true)
                        return ION.Rule.CDebugRule.ErrorReturn(false);

			        m_mapData.Add(idxIndex, rAvatarData);
		        }
	        }

	        return true;
        }

        /*
		 * @brief 배틀 아바타 관련 데이터 xml로 파일을 저장한다.
		 * 
		 * @return 파일 저장 실패 시 false를 반환한다.
		 */
        public bool Save(string strFileName)
        {
            // Saving is not implemented and always returns false.
            return ION.Rule.CDebugRule.ErrorReturn(strFileName, false);
        }

        /*
         * @brief 배틀 아바타 데이터 팩토리를 탐색한다.
         * 
         * @param[in] idxKind 탐색할 인덱스
         * 
         * @param[out] rAvatarData 조회된 배틀 아바타 데이터
         * 
         *@remarks 조회 실패 시 false가 반환된다.
         */
        public bool LookupData(uint idxKind, ref CAvatarData rAvatarData)
        {
            // On a miss the ref argument is left unchanged.
            if (m_mapData.ContainsKey(idxKind) == false)
                return false;

            rAvatarData = m_mapData[idxKind] as CAvatarData;

            return true;
        }

        /*
         * @brief 배틀 아바타 데이터 팩토리를 탐색한다.
         * 
         * @param[in] eRaceType 종족 타입
         * @param[in] eGenderType 성별 타입
         * @param[in] eClassType 계급 타입
         * @param[out] idxKind 배틀 아바타 인덱스
         * 
         * @remarks 조회 실패 시 false가 반환된다.
         */
        public bool LookupData(ION.Rule.RACE_TYPE eRaceType, ION.Rule.GENDER_TYPE eGenderType, ION.Rule.CLASS_TYPE eClassType, ref uint idxKind)
        {
            CAvatarData rAvatarData = null;

            // Hashtable order is not defined, so when several kinds share race, gender and class,
            // which one matches first is arbitrary.
            foreach (DictionaryEntry rEntry in m_mapData)
            {
                rAvatarData = rEntry.Value as CAvatarData;
                ION.Rule.CDebugRule.Assert(rAvatarData != null);

                if (rAvatarData.RaceType == eRaceType &&
                    rAvatarData.GenderType == eGenderType &&
                    rAvatarData.ClassType == eClassType)
                {
                    // Keys are always added as uint in Load, so this unboxing cast holds.
                    idxKind = (uint)rEntry.Key;
                    return true;
                }
            }

            // On no match, idxKind is left as the caller passed it.
            return false;
        }

        /*
		 * brief 배틀 아바타 데이터를 읽어들인다.
		 * 
		 * param[in] rNodeList 읽어들인 xml 데이터의 노드 리스트
		 * param[in] rAvatarData 배틀 아바타 데이터 
		 * 
		 * 배틀 아바타의 종족, 성별, 계급, 종류에 대한 정보를 읽어들인다.
		 */
        protected bool ReadData(ION.Engine.XMLNodeList rNodeList, CAvatarData rAvatarData)
        {
            ION.Engine.XMLNode rNode = null;

            string strProperty = string.Empty;
            ION.Rule.PROPERTY_TYPE eProperty = ION.Rule.PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (ION.Engine.XMLNode rDataNode in rNodeList)
            {
                rNode = rDataNode as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(rNode != null);

                strProperty = rNode["@NAME"] as string;

                // Enum.Parse throws on an unknown name; the enum values read below throw the same
                // way on a bad @VALUE.
                eProperty = (ION.Rule.PROPERTY_TYPE)System.Enum.Parse(typeof(ION.Rule.PROPERTY_TYPE), strProperty);
                switch (eProperty)
                {
                    case ION.Rule.PROPERTY_TYPE.PROP_ABILITY:
                        // Ability, figure, icon and default skill take @INDEX, while the type and
                        // size properties take @VALUE.
                        rAvatarData.AbilityIndex = Convert.ToUInt32(rNode["@INDEX"] as string);
                        break;
                    case ION.Rule.PROPERTY_TYPE.PROP_RACE_TYPE:
                        rAvatarData.RaceType = (ION.Rule.RACE_TYPE)System.Enum.Parse(typeof(ION.Rule.RACE_TYPE), rNode["@VALUE"] as string);
                        break;
                    case ION.Rule.PROPERTY_TYPE.PROP_GENDER_TYPE:
                        rAvatarData.GenderType = (ION.Rule.GENDER_TYPE)System.Enum.Parse(typeof(ION.Rule.GENDER_TYPE), rNode["@VALUE"] as string);
                        break;
                    case ION.Rule.PROPERTY_TYPE.PROP_CLASS_TYPE:
                        rAvatarData.ClassType = (ION.Rule.CLASS_TYPE)System.Enum.Parse(typeof(ION.Rule.CLASS_TYPE), rNode["@VALUE"] as string);
                        break;
                    case ION.Rule.PROPERTY_TYPE.PROP_OFFENSE_TYPE:
                        rAvatarData.OffenseType = (ION.Rule.OFFENSE_TYPE)System.Enum.Parse(typeof(ION.Rule.OFFENSE_TYPE), rNode["@VALUE"] as string);
                        break;
                    case ION.Rule.PROPERTY_TYPE.PROP_GRADE_TYPE:
                        rAvatarData.GradeType = (ION.Rule.GRADE_TYPE)System.Enum.Parse(typeof(ION.Rule.GRADE_TYPE), rNode["@VALUE"] as string);
                        break;
                    case ION.Rule.PROPERTY_TYPE.PROP_FIGURE:
                        rAvatarData.FigureIndex = Convert.ToUInt32(rNode["@INDEX"] as string);
                        break;
                    case ION.Rule.PROPERTY_TYPE.PROP_SHAPE_RADIUS:
                        rAvatarData.ShapeRadius = Convert.ToSingle(rNode["@VALUE"] as string, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case ION.Rule.PROPERTY_TYPE.PROP_SHAPE_HEIGHT:
                        rAvatarData.ShapeHeight = Convert.ToSingle(rNode["@VALUE"] as string, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case ION.Rule.PROPERTY_TYPE.PROP_ICON:
                        rAvatarData.FaceIconIndex = Convert.ToUInt32(rNode["@INDEX"] as string);
                        break;
                    case ION.Rule.PROPERTY_TYPE.PROP_WEAPON_RANGE:
                        rAvatarData.WeaponRange = Convert.ToSingle(rNode["@VALUE"] as string, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    // One entry sets both the skill index and its level; a missing @LEVEL becomes
                    // 0, because Convert.ToInt32 turns a null string into 0.
                    case ION.Rule.PROPERTY_TYPE.PROP_DEFAULT_SKILL:
                        rAvatarData.DefaultSkill = Convert.ToUInt32(rNode["@INDEX"] as string);
                        rAvatarData.DefaultSkillLevel = Convert.ToInt32(rNode["@LEVEL"] as string);
                        break;
                    default:
                        return ION.Rule.CDebugRule.ErrorReturn(strProperty, false);
                }
            }

            return true;
        }
    }
}
