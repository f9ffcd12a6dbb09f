/*
 * Loads upgrade work entries from XML and serves them by the entry's own index; each entry holds a
 * single item index. Load visits every ITEM under each UPGRADE_WORK_TREE node and reads its
 * PROPERTY children through ReadData into a new CUpgradeWork. It stores the entry under the ITEM's
 * INDEX and fails on a repeated index. Save writes nothing.
 */
using System;
using System.Xml;
using System.Collections;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
    ////////////////////////////////////////////////////////////////////////////
    // UpgradeWorkTable.cs
    //!***************************************************************************
    //! @date    2013/04/01 15:30
    //!***************************************************************************
    public class CUpgradeWork
    {
        //! @field Member : Table Member
        //=======================================================================
        private uint m_idxItem;
        
        //! @desc Property
        //=======================================================================
        public uint ItemIndex
        {
            // Zero unless a PROP_ITEM property has set it.
            get { return m_idxItem; }
            set { m_idxItem = value; }
        }
    };
    //! 정의 : 업그레이드 작업 테이블 클래스
    //***************************************************************************
    public class CUpgradeWorkTable : ITable
    {
        //! @field Member : 
        //=======================================================================
        private Hashtable m_mapData = new Hashtable();
        
        //! @desc 생성자
        //=======================================================================
        public CUpgradeWorkTable()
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
            // The ITEM list is taken from the tree node before the inner loop, so assigning rNode
            // to each item inside it does not change the iteration.
            foreach( XMLNode rUpgradeWorkTable in rMainNode["UPGRADE_WORK_TREE"] as XMLNodeList )
            {
                // 주요 뼈대 XML 데이터
                rNode = rUpgradeWorkTable;
                CDebugRule.Assert(rNode != null);
                
                // XmlNode : ITEM
                foreach( XMLNode rItemNode in rNode["ITEM"] as XMLNodeList )
                {
                    rNode = rItemNode;
                    CDebugRule.Assert(rNode != null);
                    
                    // Invalid INDEX text throws from Convert, instead of making Load return false.
                    uint idxItem = Convert.ToUInt32( rNode["@INDEX"] );
                    CUpgradeWork rUpgradeWork = new CUpgradeWork();
                    CDebugRule.Assert(rUpgradeWork != null);
                    
                    if( ! ReadData(rNode["PROPERTY"] as XMLNodeList, rUpgradeWork) )
                        return CDebugRule.ErrorReturn(false);
                    
                    // A repeated index fails Load, and entries already stored are kept.
                    if( m_mapData.ContainsKey(idxItem) )
                        return CDebugRule.ErrorReturn(false);
                    
                    m_mapData.Add(idxItem, rUpgradeWork);
                }
            }
            
            return true;
        }
        //! @desc
        //=======================================================================
        public bool Save(string strFileName)
        {
            // Always fails through CDebugRule.ErrorReturn with the file name, and nothing is
            // written.
            return CDebugRule.ErrorReturn(strFileName, false);
        }
        //! @do implement interface
        //=======================================================================
        public bool LookupData(uint idxItem, ref CUpgradeWork rUpgradeWork)
        {
            // 없는 키 값을 가진 정보가 호출되면 safe false
            if( ! m_mapData.ContainsKey(idxItem) )
                return false;
            
            // Reached only when the index exists, so a miss leaves the caller's rUpgradeWork
            // untouched.
            rUpgradeWork = m_mapData[idxItem] as CUpgradeWork;
            return true;
        }
        //! @desc
        //=======================================================================
        protected bool ReadData(XMLNodeList rNodeList, CUpgradeWork rUpgradeWork)
        {
            XMLNode rNode = null;
            string strPropName = string.Empty;
            PROPERTY_TYPE ePropType = PROPERTY_TYPE.PROP_UNKNOWN;
            
            // Only PROP_ITEM is accepted. With several of them the last INDEX wins, and with none
            // the entry keeps ItemIndex 0 and still loads.
            foreach( XMLNode rPropNode in rNodeList )
            {
                rNode = rPropNode;
                CDebugRule.Assert(rNode != null);
                
                strPropName = rNode["@NAME"] as string; 
                ePropType = (PROPERTY_TYPE)Enum.Parse( typeof(PROPERTY_TYPE), strPropName ); 
                switch(ePropType)
                {
                case PROPERTY_TYPE.PROP_ITEM:
                    // The property's INDEX is the referenced item, separate from the ITEM's INDEX
                    // that keys the table.
                    rUpgradeWork.ItemIndex = Convert.ToUInt32( rNode["@INDEX"] as string );
                    break;
                    
                default:
                    return CDebugRule.ErrorReturn(strPropName, false);
                }
            }
            
            return true;
        }
    };
}
