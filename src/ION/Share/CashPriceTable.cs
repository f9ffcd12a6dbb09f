using System;
using System.Collections;
using System.Globalization;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	/// <summary>
	/// Purchase price of one cash item in each currency. Any currency missing from the file stays
	/// 0.
	/// </summary>
	public class CCashPrice
	{
        // --------------------------------------------------------------
        // @brief : USD
        // --------------------------------------------------------------
		private double m_dUSD;
        public double USD { get { return m_dUSD; } set { m_dUSD = value; } }
        
        // --------------------------------------------------------------
        // @brief : KRW
        // --------------------------------------------------------------
		private int m_nKRW; 
        public int KRW { get { return m_nKRW; } set { m_nKRW = value; } }
        
        // --------------------------------------------------------------
        // @brief : RMB
        // --------------------------------------------------------------
		private int m_nRMB; 
        public int RMB { get { return m_nRMB; } set { m_nRMB = value; } }
        
        // --------------------------------------------------------------
        // @brief : Lebi
        // --------------------------------------------------------------
		private int m_nLebi; 
        public int Lebi { get { return m_nLebi; } set { m_nLebi = value; } }
	}

    /// <summary>
    /// Cash prices keyed by the uint INDEX attribute of each ITEM node.
    /// </summary>
    public class CCashPriceTable : ITable
    {
        // --------------------------------------------------------------
        // @brief : 캐시 구입 비용 배열
        // --------------------------------------------------------------
		private Hashtable m_mapData = new Hashtable( );
		
        // --------------------------------------------------------------
        // @brief : 캐시 구입 비용 생성자
        // --------------------------------------------------------------
        public CCashPriceTable( )
        {
        }
        
        // --------------------------------------------------------------
        // @brief : XML 캐시 구입 비용 데이터 로드.
        // @param : strFileName = XML 파일명
        // --------------------------------------------------------------
        public bool Load( string strFileName )
        {
            // XMLParser 예외처리
            string strText = CPathRule.ReadText( strFileName );    
            XMLParser rXMLParser = new XMLParser( );
            CDebugRule.Assert( rXMLParser != null );
             
            XMLNode rRootNode = rXMLParser.Parse( strText );    
            XMLNode rSubNode = null;
            
            // XML 루트 노드를 구한다.  
            foreach( object rObject in (XMLNodeList)rRootNode["CASH_PRICE_TREE"] )
            {
                // 서브 노드 데이터를 구한다.
                rSubNode = rObject as XMLNode;
                CDebugRule.Assert( rSubNode != null ); 
         
                // 서브 노드를 찾는다.
                foreach( object rNodeObject in (XMLNodeList)rSubNode["ITEM"] )
                {
                    rSubNode = rNodeObject as XMLNode;
                    CDebugRule.Assert( rSubNode != null ); 
                    
                    // 캐시 구입 비용 인덱스값을 구한다.
                    uint idxItem = Convert.ToUInt32( rSubNode["@INDEX"] );
                    
                    CCashPrice rCashPrice = new CCashPrice( );
                    CDebugRule.Assert( rCashPrice != null );

                    // 속성 노드 데이터를 읽는다.
                    if( !ReadData( rSubNode["PROPERTY"] as XMLNodeList, rCashPrice ) )
                    {
                        // Load stops at the first bad item. Items already added stay in the table.
                        return CDebugRule.ErrorReturn<bool>( false );
                    }
                    
                    // 데이터를 가지고 있는지 체크.
                    if( m_mapData.ContainsKey( idxItem ) )
                    {
                        return CDebugRule.ErrorReturn<bool>( false );
                    }
                    
                    // 캐시 구입 비용 데이터를 추가한다.
                    m_mapData.Add( idxItem, rCashPrice );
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
        // @brief : 캐시 구입 비용 유무 체크
        // @param : idxItem - 캐시 구입 비용 인덱스
        // @param : rCashPrice - 찾을 캐시 구입 비용
        // --------------------------------------------------------------         
		public bool LookupData( uint idxItem, ref CCashPrice rCashPrice )
        {
			// 데이터가 있는지 조사.
			if( !m_mapData.ContainsKey( idxItem ) ) return false;
			// Lookups must pass a uint. A boxed int with the same value is a different Hashtable
			// key.
			rCashPrice = m_mapData[idxItem] as CCashPrice;
			return true;
		}
		
        // --------------------------------------------------------------
        // @brief : 캐시 구입 비용 읽기
        // @param : rNodeList - 데이터 리스트
        // @param : rCashPrice - 캐시 구입 비용 데이터
        // --------------------------------------------------------------       
        protected bool ReadData( XMLNodeList rNodeList, CCashPrice rCashPrice )
        {
            // 가격 데이터를 얻어온다.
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
				eType = (PROPERTY_TYPE)Enum.Parse( typeof(PROPERTY_TYPE), strNodeName );
                       
                switch( eType )
                {
                	// 캐시 구입 가격
                    case PROPERTY_TYPE.PROP_PRICE_BUY :
                        // USD is parsed with the invariant culture, so the decimal separator is
                        // always a dot, whatever the device locale.
                        rCashPrice.USD = Convert.ToDouble( rSubNode["@USD"] as string, CultureInfo.InvariantCulture );
                        // The other currencies are whole numbers. A missing attribute reads as 0,
                        // and a decimal value throws.
                        rCashPrice.KRW = Convert.ToInt32( rSubNode["@KRW"] as string );
                        rCashPrice.RMB = Convert.ToInt32( rSubNode["@RMB"] as string );
                        rCashPrice.Lebi = Convert.ToInt32( rSubNode["@LEBI"] as string );
                        break;
                        
                    default :
                        return CDebugRule.ErrorReturn<bool>( strNodeName, false );
                }
            }
            return true;
        }
    }
}
