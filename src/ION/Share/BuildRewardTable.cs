/*
 * Loads action rewards from XML into a hashtable keyed by index and answers lookups by index. Load
 * walks every BUILD_REWARD_TREE node, then each UNIT under it. It builds a CBuildReward from the
 * UNIT's PROPERTY children through ReadData and stores it under the UNIT's INDEX attribute as a
 * uint. LookupData and IsExistData only read that map, so they find nothing until Load has run.
 * Save writes nothing and only hands its file name to CDebugRule.ErrorReturn.
 */
using System;
using System.Collections;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	/// <summary>
	/// Plain holder for one reward; each amount stays 0 unless a matching PROPERTY node sets it.
	/// </summary>
	public class CBuildReward
	{
        // --------------------------------------------------------------
        // @brief : 행위 보상 경험치
        // --------------------------------------------------------------
		private int m_uXp;
        public int Xp { get { return m_uXp; } set { m_uXp = value; } }
        
        // --------------------------------------------------------------
        // @brief : 행위 보상 젬
        // --------------------------------------------------------------
        private int m_uGem;        
        public int Gem { get { return m_uGem; } set { m_uGem = value; } }
        
        // --------------------------------------------------------------
        // @brief : 행위 보상 골드
        // --------------------------------------------------------------
		private int m_uGold; 
        public int Gold { get { return m_uGold; } set { m_uGold = value; } }
	}

    public class CBuildRewardTable : ITable
    {
        // --------------------------------------------------------------
        // @brief : 행위 보상 배열
        // --------------------------------------------------------------
		private Hashtable m_mapData = new Hashtable( );
		
        // --------------------------------------------------------------
        // @brief : 행위 보상 생성자
        // --------------------------------------------------------------
        public CBuildRewardTable( )
        {
        }
        
        // --------------------------------------------------------------
        // @brief : XML 행위 보상 데이터 로드.
        // @param : strFileName = XML 파일명
        // --------------------------------------------------------------
        public bool Load( string strFileName )
        {
            // XMLParser 예외처리
            string strText = CPathRule.ReadText( strFileName );    
            XMLParser rXMLParser = new XMLParser( );
            CDebugRule.Assert( rXMLParser != null );
             
            // The parsed tree is read only through indexers, with element lists fetched by name
            // and attributes by an "@" prefix, as the code below shows.
            XMLNode rRootNode = rXMLParser.Parse( strText );    
            XMLNode rSubNode = null;
            
            // XML 루트 노드를 구한다.  
            foreach( object rObject in (XMLNodeList)rRootNode["BUILD_REWARD_TREE"] )
            {
                // 서브 노드 데이터를 구한다.
                rSubNode = rObject as XMLNode;
                CDebugRule.Assert( rSubNode != null ); 
         
                // 서브 노드를 찾는다.
                foreach( object rNodeObject in (XMLNodeList)rSubNode["UNIT"] )
                {
                    // rSubNode is reused for the UNIT node without upsetting the outer loop, since
                    // the UNIT list was fetched before the inner loop began and the outer loop
                    // reassigns the variable on its next pass.
                    rSubNode = rNodeObject as XMLNode;
                    CDebugRule.Assert( rSubNode != null ); 
                    
                    // 행위 보상 인덱스값을 구한다.
                    uint idxItem = Convert.ToUInt32( rSubNode["@INDEX"] );
                    
                    CBuildReward rBuildReward = new CBuildReward( );
                    CDebugRule.Assert( rBuildReward != null );

                    // 속성 노드 데이터를 읽는다.
                    if( !ReadData( rSubNode["PROPERTY"] as XMLNodeList, rBuildReward ) )
                    {
                        // A single bad PROPERTY stops the whole load, and any units stored before
                        // this one stay in the map.
                        return CDebugRule.ErrorReturn<bool>( false );
                    }
                    
                    // 데이터를 가지고 있는지 체크.
                    if( m_mapData.ContainsKey( idxItem ) )
                    {
                        // A repeated INDEX is rejected rather than overwritten, because
                        // Hashtable.Add would throw on an existing key; units added earlier stay
                        // loaded.
                        return CDebugRule.ErrorReturn<bool>( false );
                    }
                    
                    // 행위 보상 데이터를 추가한다.
                    m_mapData.Add( idxItem, rBuildReward );
                }
            }    
            return true;
        }
        
        // --------------------------------------------------------------
        // @brief : 미사용
        // --------------------------------------------------------------
        public bool Save ( string strFileName )
        {
            return CDebugRule.ErrorReturn<bool>( strFileName, false );
        }
        
        // --------------------------------------------------------------
        // @brief : 행위 보상 유무 체크
        // @param : idxItem - 행위 보상 인덱스
        // @param : rRewardData - 찾을 행위 보상 데이터
        // --------------------------------------------------------------         
		public bool LookupData( uint idxItem, ref CBuildReward rRewardData )
        {
            // 데이터가 있는지 조사.
            if( !IsExistData( idxItem ) ) return false;
            // The keys are boxed uints, so a lookup must pass a uint as this signature does,
            // because a boxed int of the same value would not match. The ref argument is written
            // only when the index exists.
            rRewardData = m_mapData[idxItem] as CBuildReward;
			return true;
		}
		
        // --------------------------------------------------------------
        // @brief : 행위 보상 유무 체크
        // @param : idxItem - 행위 보상 인덱스
        // --------------------------------------------------------------         
        public bool IsExistData( uint idxItem )
        {
            if( !m_mapData.ContainsKey( idxItem ) ) return false;
            return true;
        }
        
        // --------------------------------------------------------------
        // @brief : 행위 보상 읽기
        // @param : rNodeList - 데이터 리스트
        // @param : rBuildReward - 행위 보상 데이터
        // --------------------------------------------------------------       
        protected bool ReadData( XMLNodeList rNodeList, CBuildReward rBuildReward )
        {
            // 보상 데이터를 얻어온다.
            XMLNode rSubNode = null;
        
            string strNodeName = string.Empty;
            PROPERTY_TYPE eType = PROPERTY_TYPE.PROP_UNKNOWN; 
        
            foreach( object rObject in rNodeList )
            {
                // 서브 노드 데이터를 구한다.
                rSubNode = rObject as XMLNode;
                CDebugRule.Assert( rSubNode != null );
                
                // 속성 노드 척도값을 읽는다.
                strNodeName = rSubNode["@NAME"] as string;
                // Enum.Parse throws on a NAME that is not a PROPERTY_TYPE member, so a misspelt
                // name ends the load with an exception, not a false return.
                eType = (PROPERTY_TYPE)Enum.Parse( typeof(PROPERTY_TYPE), strNodeName );
                       
                // A UNIT may carry several PROPERTY nodes, and each one sets only its own fields.
                // A repeated NAME overwrites the earlier value.
                switch( eType )
                {
                    // 경험치
                    case PROPERTY_TYPE.PROP_XP :
                        rBuildReward.Xp = Convert.ToInt32( rSubNode["@VALUE"] as string );
                        break;
                    // 돈
                    case PROPERTY_TYPE.PROP_MONEY :
                        // One PROP_MONEY node fills two fields; for example, GOLD="100" GEM="5"
                        // gives Gold 100 and Gem 5.
                        rBuildReward.Gold = Convert.ToInt32( rSubNode["@GOLD"] as string );
                        rBuildReward.Gem = Convert.ToInt32( rSubNode["@GEM"] as string );
                        break;
                    // Any other member, PROP_UNKNOWN included, is rejected here and makes Load
                    // fail.
                    default :
                        return CDebugRule.ErrorReturn<bool>( strNodeName, false );
                }
            }
            return true;
        }
    }
}
