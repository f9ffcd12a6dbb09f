/*
 * Loads upgrade reward sets from XML and serves them by kind index. Load walks each KIND under
 * every UPGRADE_REWARD_TREE node and turns each PROP_ITEM property into a CItemBundle built from
 * the property's INDEX and NUMBER. It collects the bundles in a CUpgradeReward and stores that
 * under the KIND's INDEX. LookupData sees only kinds stored by Load, and Save writes nothing.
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
    // UpgradeRewardTable.cs
    //!***************************************************************************
    //! @date    2013/04/01 15:30
    //!***************************************************************************
    public class CUpgradeReward
    {
        //! @field Member : Table Member
        //=======================================================================
        private List<CItemBundle> m_ltItem = new List<CItemBundle>();
        
        //! @desc Property
        //=======================================================================
        public List<CItemBundle> ItemList
        {
            // Returns the stored list itself, so changes made through it change the reward kept in
            // the table.
            get { return m_ltItem; }
        }
    };
    //! 정의 : 업그레드 보상 테이블 
    //***************************************************************************
    public class CUpgradeRewardTable : ITable
    {
        //! @field Member : 
        //=======================================================================
        private Hashtable m_mapData = new Hashtable();
        
        //! @desc 생성자
        //=======================================================================
        public CUpgradeRewardTable()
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
            // Each KIND list is fetched before its loop starts, so reusing rNode for each kind
            // does not affect the iteration.
            foreach( XMLNode rRewardTableNode in rMainNode["UPGRADE_REWARD_TREE"] as XMLNodeList )
            {
                // 주요 뼈대 XML 데이터
                rNode = rRewardTableNode;
                CDebugRule.Assert(rNode != null);
                
                // XmlNode : KIND
                foreach( XMLNode rKindNode in rNode["KIND"] as XMLNodeList )
                {
                    rNode = rKindNode;
                    CDebugRule.Assert(rNode != null);
                    
                    // Keys come from the KIND's INDEX attribute. Text that is not an unsigned
                    // number makes Convert throw.
                    uint idxKind = Convert.ToUInt32( rNode["@INDEX"] );
                    CUpgradeReward rUpgradeReward = new CUpgradeReward();
                    CDebugRule.Assert(rUpgradeReward != null);
                    
                    if( ! ReadData(rNode["PROPERTY"] as XMLNodeList, rUpgradeReward) )
                        return CDebugRule.ErrorReturn(false);
                    
                    // A repeated kind index fails Load, and kinds stored before it remain in the
                    // map.
                    if( m_mapData.ContainsKey(idxKind) )
                        return CDebugRule.ErrorReturn(false);
                    
                    m_mapData.Add(idxKind, rUpgradeReward);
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
        public bool LookupData(uint idxKind, ref CUpgradeReward rRewardData)
        {
            // 없는 키 값을 가진 정보가 호출되면 safe false
            if( ! m_mapData.ContainsKey(idxKind) )
                return false;
            
            // Reached only when the kind exists, so a miss never overwrites the caller's
            // rRewardData.
            rRewardData = m_mapData[idxKind] as CUpgradeReward;
            return true;
        }
        //! @desc
        //=======================================================================
        protected bool ReadData(XMLNodeList rNodeList, CUpgradeReward rUpgradeReward)
        {
            XMLNode rNode = null;
            string strPropName = string.Empty;
            PROPERTY_TYPE ePropType = PROPERTY_TYPE.PROP_UNKNOWN;
            
            foreach( XMLNode rPropNode in rNodeList )
            {
                rNode = rPropNode;
                CDebugRule.Assert(rNode != null);
                
                strPropName = rNode["@NAME"] as string; 
                ePropType = (PROPERTY_TYPE)Enum.Parse( typeof(PROPERTY_TYPE), strPropName ); 
                switch(ePropType)
                {
                case PROPERTY_TYPE.PROP_ITEM:
                    // Each PROP_ITEM adds one bundle, in document order, without merging repeats.
                    // For example, INDEX 4 with NUMBER 10 becomes new CItemBundle(4, 0, 10).
                    uint idxItem = Convert.ToUInt32( rNode["@INDEX"] as string );
                    int nNumber = Convert.ToInt32( rNode["@NUMBER"] as string );
                    
                    CItemBundle pBundle = new CItemBundle(idxItem, 0, nNumber);
                    CDebugRule.Assert(pBundle != null);
                    
                    rUpgradeReward.ItemList.Add(pBundle);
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
