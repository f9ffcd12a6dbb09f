/*
 * Defines a unit item record and a table that loads such records from an XML file and serves them
 * by item index. Load visits each UNIT_ITEM_TREE node and every ITEM under it. It builds a
 * CUnitItem from the item's PROPERTY children through ReadData and stores it under the INDEX
 * attribute, failing on a repeated index. LookupData reads only from the map that Load filled, and
 * Save writes nothing.
 */
using System;
using System.Xml;
using System.Collections;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
    ////////////////////////////////////////////////////////////////////////////
    // UnitItemTable.cs
    //!***************************************************************************
    //! @date    2013/04/01 15:30
    //!***************************************************************************
    public class CUnitItem
    {
        //! @field Member : Table Member
        //=======================================================================
        private UNIT_SORT_TYPE   m_eSortType;
        private UNIT_ROLE_TYPE   m_eRoleType;
        private UNIT_ROTATE_TYPE m_eRotateType;
        private UNIT_STANDARD_TYPE m_eStandardType;
        
        /// <summary>
        /// Both spans are built in ReadData from whole hours and minutes, so their seconds part is
        /// zero when the value comes from the table.
        /// </summary>
        private TimeSpan         m_rInstallSpan;
        private TimeSpan         m_rPeriodSpan;
        /// <summary>
        /// Set from the INDEX attribute of a PROP_FIGURE property.
        /// </summary>
        private uint             m_idxFigure;

        //! @desc Property
        //=======================================================================
        public UNIT_SORT_TYPE SortType
        {
            get { return m_eSortType; }
            set { m_eSortType = value; }
        }
        public UNIT_ROLE_TYPE RoleType
        {
            get { return m_eRoleType; }
            set { m_eRoleType = value; }
        }
        public UNIT_ROTATE_TYPE RotateType
        {
            get { return m_eRotateType; }
            set { m_eRotateType = value; }
        }
        public UNIT_STANDARD_TYPE StandardType
        {
            get { return m_eStandardType; }
            set { m_eStandardType = value; }
        }
        // InstallSpan 
        public TimeSpan InstallSpan
        {
            get { return m_rInstallSpan; }
            set { m_rInstallSpan = value; }
        }
        // PeriodSpan
        public TimeSpan PeriodSpan
        {
            get { return m_rPeriodSpan; }
            set { m_rPeriodSpan = value; }
        }
        public uint FigureIndex
        {
            get { return m_idxFigure; }
            set { m_idxFigure = value; }
        }
    };
    //! 정의 : Unit 설치/운용 완료 조건 테이블 Class
    //***************************************************************************
    public class CUnitItemTable : ITable
    {
        // 멤버변수
        //=======================================================================
        private Hashtable m_mapData = new Hashtable(); // <uint idxItem, CUnitItem>


        //! @desc 생성자
        //=======================================================================
        public CUnitItemTable()
        {
            
        }
        //! @desc Load Table
        //=======================================================================
        public bool Load(string strFileName)
        {
            // Load returns true only after every ITEM is stored. A failure partway through leaves
            // the items already added in the map.
            string strXmlData = CPathRule.ReadText(strFileName);
            
            XMLParser parser = new XMLParser();
            CDebugRule.Assert(parser != null);
            
            XMLNode rMainNode = parser.Parse(strXmlData);
            
            XMLNode rNode = null;

            // Each ITEM list is fetched from the tree node before its loop starts, so assigning
            // rNode inside the loop does not disturb the iteration.
            foreach( XMLNode rItemTableNode in rMainNode["UNIT_ITEM_TREE"] as XMLNodeList )
            {
                // 주요 뼈대 XML 데이터
                rNode = rItemTableNode;
                CDebugRule.Assert(rNode != null);
                
                // XmlNode : ITEM
                foreach( XMLNode rItemNode in rNode["ITEM"] as XMLNodeList )
                {
                    rNode = rItemNode;
                    CDebugRule.Assert(rNode != null);
                    
                    // Invalid INDEX text makes Convert throw, rather than making Load return
                    // false.
                    uint idxItem = Convert.ToUInt32( rNode["@INDEX"] );
                    CUnitItem rUnitItem = new CUnitItem();
                    CDebugRule.Assert(rUnitItem != null);

                    // Properties are read before the duplicate check, so a bad property fails Load
                    // even on an index that is also repeated.
                    if( ! ReadData(rNode["PROPERTY"] as XMLNodeList, rUnitItem) )
                        return CDebugRule.ErrorReturn(false);

                    // A repeated item index stops Load with a failure, instead of letting
                    // Hashtable.Add throw.
                    if( m_mapData.ContainsKey(idxItem) )
                        return CDebugRule.ErrorReturn(false);
                    
                    m_mapData.Add(idxItem, rUnitItem);
                }
            }
            
            return true;
        }
        //! @desc
        //=======================================================================
        public bool Save(string strFileName)
        {
            // Always fails: the file name and false go to CDebugRule.ErrorReturn, and nothing is
            // saved.
            return CDebugRule.ErrorReturn(strFileName, false);
        }
        //! @do implement interface
        //=======================================================================
        public bool LookupData(uint idxItem, ref CUnitItem rUnitItem)
        {
            // 없는 키 값을 가진 정보가 호출되면 safe false
            if( ! m_mapData.ContainsKey(idxItem) )
                return false;

            // The caller's uint is boxed and matches the stored boxed uint key, because Hashtable
            // compares keys by value. Only Load adds entries, so each value is a CUnitItem.
            rUnitItem = m_mapData[idxItem] as CUnitItem;
            return true;
        }
        //! @desc
        //=======================================================================
        protected bool ReadData(XMLNodeList rNodeList, CUnitItem rUnitItem)
        {
            XMLNode rNode = null;
            string strPropName = string.Empty;
            PROPERTY_TYPE ePropType = PROPERTY_TYPE.PROP_UNKNOWN;
            
            // Properties may come in any order. A repeated property overwrites the earlier value,
            // an omitted one leaves its field at the default, and an unknown name fails the read.
            foreach( XMLNode rPropNode in rNodeList )
            {
                rNode = rPropNode;
                CDebugRule.Assert(rNode != null);
                
                strPropName = rNode["@NAME"] as string; // 처리 값
                ePropType = (PROPERTY_TYPE)Enum.Parse( typeof(PROPERTY_TYPE), strPropName ); // 처리 값 2
                switch(ePropType)
                {
                case PROPERTY_TYPE.PROP_SORT_TYPE:
                    // Each of the four enum properties reads VALUE, which must name a member of
                    // its enum or Enum.Parse throws.
                    rUnitItem.SortType = (UNIT_SORT_TYPE)Enum.Parse( typeof(UNIT_SORT_TYPE), rNode["@VALUE"] as string );
                    break;
                    
                case PROPERTY_TYPE.PROP_ROLE_TYPE:
                    rUnitItem.RoleType = (UNIT_ROLE_TYPE)Enum.Parse( typeof(UNIT_ROLE_TYPE), rNode["@VALUE"] as string );
                    break;
                    
                case PROPERTY_TYPE.PROP_ROTATE_TYPE:
                    rUnitItem.RotateType = (UNIT_ROTATE_TYPE)Enum.Parse( typeof(UNIT_ROTATE_TYPE), rNode["@VALUE"] as string );
                    break;

                case PROPERTY_TYPE.PROP_STANDARD_TYPE:
                    rUnitItem.StandardType = (UNIT_STANDARD_TYPE)Enum.Parse( typeof(UNIT_STANDARD_TYPE), rNode["@VALUE"] as string ); 
                    break;

                case PROPERTY_TYPE.PROP_TIME_INSTALL:
                {
                    // HOUR and MINUTE are combined into a span with zero seconds. The TimeSpan
                    // constructor carries extra minutes over, so HOUR=1 MINUTE=90 gives 2 hours 30
                    // minutes.
                    int hour = Convert.ToInt32( rNode["@HOUR"] as string );
                    int minute = Convert.ToInt32( rNode["@MINUTE"] as string );

                    rUnitItem.InstallSpan = new TimeSpan(hour, minute, 0);
                }
                    break;
                    
                case PROPERTY_TYPE.PROP_TIME_PERIOD:
                {
                    // Same hour-and-minute rule as the install span above.
                    int hour = Convert.ToInt32( rNode["@HOUR"] as string );
                    int minute = Convert.ToInt32( rNode["@MINUTE"] as string );
                    
                    rUnitItem.PeriodSpan = new TimeSpan(hour, minute, 0);
                }
                    break;

                case PROPERTY_TYPE.PROP_FIGURE:
                    // Invalid INDEX text throws from Convert, while a null result becomes 0.
                    rUnitItem.FigureIndex = Convert.ToUInt32( rNode["@INDEX"] as string );
                    break;

                default:
                    return CDebugRule.ErrorReturn(strPropName, false);
                }
            }
            
            return true;
        }
    };
}
