/*
 * Loads upgrade menu entries from XML and serves them by index; each entry is a number plus an
 * ordered list of item indexes. Load visits every ITEM under each UPGRADE_MENU_TREE node and sets
 * Number from the ITEM's NUMBER attribute. It then appends the INDEX of every PROP_ITEM property
 * to the entry's list and stores the entry under the ITEM's INDEX. LookupData sees only what Load
 * stored.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
    ////////////////////////////////////////////////////////////////////////////
    // UpgradeMenuTable.cs
    //!***************************************************************************
    //! @date    2013/04/01 15:30
    //!***************************************************************************
    public class CUpgradeMenu
    {
        //! @field Member : Table Member
        //=======================================================================
        private int m_nNumber;
        /// <summary>
        /// Created with the menu and never replaced. ItemList hands out this same list, so callers
        /// that add or remove items change the entry stored in the table.
        /// </summary>
        private List<uint> m_ltItem = new List<uint>();
        
        //! @desc Property
        //=======================================================================
        public int Number
        {
            get { return m_nNumber;}
            set { m_nNumber = value; }
        }
        public List<uint> ItemList
        {
            get { return m_ltItem; }
        }
    };
    //! 정의 : 업그레이드 메뉴 테이블 클래스
    //***************************************************************************
    public class CUpgradeMenuTable : ITable
    {
        //! @field Member : 
        //=======================================================================
        private Hashtable m_mapData = new Hashtable();
        
        //! @desc 생성자
        //=======================================================================
        public CUpgradeMenuTable()
        {
            
        }
        //테이블 로드
        public bool Load(string strFileName)
        {
            string strXmlData = CPathRule.ReadText(strFileName);
            
            XMLParser parser = new XMLParser();
            CDebugRule.Assert(parser != null);
            
            XMLNode rMainNode = parser.Parse(strXmlData);
            
            XMLNode rNode = null;
            // Each ITEM list is fetched before its loop starts, so reusing rNode for each item
            // does not change the iteration.
            foreach( XMLNode rUpgradeMenuTable in rMainNode["UPGRADE_MENU_TREE"] as XMLNodeList )
            {
                // 주요 뼈대 XML 데이터
                rNode = rUpgradeMenuTable;
                CDebugRule.Assert(rNode != null);
                
                // XmlNode : ITEM
                foreach( XMLNode rItemNode in rNode["ITEM"] as XMLNodeList )
                {
                    rNode = rItemNode;
                    CDebugRule.Assert(rNode != null);
                    
                    // The ITEM's INDEX keys the entry, while each PROPERTY's INDEX is an item
                    // appended to its list. The two values are read from different nodes.
                    uint idxItem = Convert.ToUInt32( rNode["@INDEX"] );

                    CUpgradeMenu rUpgradeMenu = new CUpgradeMenu();
                    CDebugRule.Assert(rUpgradeMenu != null);
                    // Number comes from the ITEM node itself, not from a property, and is set
                    // before the properties are read.
                    rUpgradeMenu.Number = Convert.ToInt32( rNode["@NUMBER"] );
                    
                    if( ! ReadData(rNode["PROPERTY"] as XMLNodeList, rUpgradeMenu) )
                        return CDebugRule.ErrorReturn(false);
                    
                    // A repeated ITEM index fails Load, and entries stored earlier stay in the
                    // map.
                    if( m_mapData.ContainsKey(idxItem) )
                        return CDebugRule.ErrorReturn(false);
                    
                    m_mapData.Add(idxItem, rUpgradeMenu);
                }
            }
            
            return true;
        }
        //! @desc
        //=======================================================================
        //불필요
        public bool Save(string strFileName)
        {
            // Nothing is saved. The call returns the result of CDebugRule.ErrorReturn, given the
            // file name and false.
            return CDebugRule.ErrorReturn(strFileName, false);
        }
        //! @do implement interface
        //=======================================================================
        public bool LookupData(uint idxItem, ref CUpgradeMenu rUpgradeMenu)
        {
            // 없는 키 값을 가진 정보가 호출되면 safe false
            if( ! m_mapData.ContainsKey(idxItem) )
                return false;
            
            // A miss has already returned false above, so rUpgradeMenu is overwritten only when
            // the index exists.
            rUpgradeMenu = m_mapData[idxItem] as CUpgradeMenu;
            return true;
        }
        //! @desc
        //=======================================================================
        protected bool ReadData(XMLNodeList rNodeList, CUpgradeMenu rUpgradeMenu)
        {
            XMLNode rNode = null;
            string strPropName = string.Empty;
            PROPERTY_TYPE ePropType = PROPERTY_TYPE.PROP_UNKNOWN;
            
            foreach( XMLNode rPropNode in rNodeList )
            {
                rNode = rPropNode;
                CDebugRule.Assert(rNode != null);
                
                strPropName = rNode["@NAME"] as string; // 처리 값
                ePropType = (PROPERTY_TYPE)Enum.Parse( typeof(PROPERTY_TYPE), strPropName ); // 처리 값 2
                switch(ePropType)
                {
                case PROPERTY_TYPE.PROP_ITEM:
                    // Items are appended in document order and duplicates are kept, so two
                    // PROP_ITEM entries with INDEX 7 give the list 7, 7.
                    uint idxItem = Convert.ToUInt32( rNode["@INDEX"] as string );
                    rUpgradeMenu.ItemList.Add( idxItem );
                    break;
                    
                default:
                    // Any property other than PROP_ITEM fails the read, and therefore Load.
                    return CDebugRule.ErrorReturn(strPropName, false);
                }
            }
            
            return true;
        }
    };
}
