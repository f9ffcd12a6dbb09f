/*
 * Loads community goals from XML and keeps them in five hashtables, one per goal kind: friend
 * invite, friend add, friend visit, guest book and guest visit. Load reads each GOAL under
 * COMMUNITY_GOAL_TREE, parses its TYPE into GOAL_TYPE and sends it to the matching Read method.
 * That method sets the goal's Number from its PROPERTY children. Each kind has its own Lookup
 * method over its own map, so an index only has to be unique within a kind. Save writes nothing.
 */
using System;
using System.Collections;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
    /// <summary>
    /// Holds the Number for a friend-invite goal. The four classes below hold the same single
    /// Number for the other kinds, and since each kind has its own class, each Lookup method takes
    /// and returns a different type.
    /// </summary>
    public class CFriendInviteGoal
    {
        private int m_nNumber;
        public int Number { get { return m_nNumber; } set { m_nNumber = value; } }
    }

    public class CFriendAddGoal
    {
        private int m_nNumber;
        public int Number { get { return m_nNumber; } set { m_nNumber = value; } }
    }

    public class CFriendVisitGoal
    {
        private int m_nNumber;
        public int Number { get { return m_nNumber; } set { m_nNumber = value; } }
    }

    public class CGuestBookGoal
    {
        private int m_nNumber;
        public int Number { get { return m_nNumber; } set { m_nNumber = value; } }
    }

    public class CGuestVisitGoal
    {
        private int m_nNumber;
        public int Number { get { return m_nNumber; } set { m_nNumber = value; } }
    }

    public class CCommunityGoalTable : ITable
    {
        // --------------------------------------------------------------
        // @brief : 커뮤니티 목표 배열
        // --------------------------------------------------------------		
        private Hashtable m_mapFriendInvite = new Hashtable();
        /// <summary>
        /// All five maps use the same key scheme: the GOAL's INDEX as a boxed uint, with the goal
        /// object as the value.
        /// </summary>
        private Hashtable m_mapFriendAdd = new Hashtable();
        private Hashtable m_mapFriendVisit = new Hashtable();
        private Hashtable m_mapGuestBook = new Hashtable();
        private Hashtable m_mapGuestVisit = new Hashtable();
		
        // --------------------------------------------------------------
        // @brief : 커뮤니티 목표 생성자
        // --------------------------------------------------------------
        public CCommunityGoalTable()
        {
        }
        
        // --------------------------------------------------------------
        // @brief : XML 커뮤니티 목표 데이터 로드
        // @param : strFileName = XML 파일명
        // --------------------------------------------------------------
        public bool Load ( string strFileName )
        {
            // XMLParser 예외처리
            string strText = CPathRule.ReadText( strFileName );    
            XMLParser rXMLParser = new XMLParser( );
            CDebugRule.Assert( rXMLParser != null );
             
            XMLNode rRootNode = rXMLParser.Parse( strText );    
            XMLNode rSubNode = null;
            
            // XML 루트 노드를 구한다.  
            foreach( object rObject in (XMLNodeList)rRootNode["COMMUNITY_GOAL_TREE"] )
            {
                // 서브 노드 데이터를 구한다.
                rSubNode = rObject as XMLNode;
                CDebugRule.Assert( rSubNode != null ); 
                
                // 서브 노드를 찾는다.
                foreach( object rNodeObject in (XMLNodeList)rSubNode["GOAL"] )
                {
                    rSubNode = rNodeObject as XMLNode;
                    CDebugRule.Assert( rSubNode != null ); 
                    
                    // 커뮤니티 목표 인덱스값을 구한다.
                    uint idxGoal = Convert.ToUInt32( rSubNode["@INDEX"] );
                    // Enum.Parse throws on a TYPE that is not a GOAL_TYPE member. A member with no
                    // case below reaches default instead and ends the load with a false result.
                    GOAL_TYPE eType = (GOAL_TYPE)Enum.Parse( typeof(GOAL_TYPE), rSubNode["@TYPE"] as string );
                    
                    // For example, a GOAL with INDEX="3" TYPE="GOAL_FRIEND_ADD" and a child
                    // PROPERTY NAME="PROP_FRIEND" NUMBER="5" takes the GOAL_FRIEND_ADD branch. It
                    // stores a CFriendAddGoal with Number 5 under key 3 in m_mapFriendAdd.
                    switch( eType )
                    {
                        // Each case body is wrapped in braces so that the local rCommunityGoal can
                        // be declared again, with a different type, in the next case.
                        case GOAL_TYPE.GOAL_FRIEND_INVITE:
                            {
                                // Properties are read before the duplicate check, so a repeated
                                // index is only caught once its PROPERTY nodes have parsed. Either
                                // failure ends the load, and goals added earlier stay in the maps.
                                CFriendInviteGoal rCommunityGoal = new CFriendInviteGoal( );
                                CDebugRule.Assert( rCommunityGoal != null ); 
                                
                                // 속성 노드 데이터를 읽는다.
                                if( !ReadFriendInviteGoal( rSubNode["PROPERTY"] as XMLNodeList, rCommunityGoal ) ) return CDebugRule.ErrorReturn<bool>( false );
                                
                                // 데이터를 가지고 있는지 체크.
                                if( m_mapFriendInvite.ContainsKey( idxGoal ) ) return CDebugRule.ErrorReturn<bool>( false );
                                
                                // 커뮤니티 목표 데이터를 추가한다.
                                m_mapFriendInvite.Add( idxGoal, rCommunityGoal );
                            }
                            break;
                            
                        // Same steps as the invite branch, run against m_mapFriendAdd. The index
                        // check is per map, so INDEX 3 can exist here and under GOAL_FRIEND_INVITE
                        // at the same time.
                        case GOAL_TYPE.GOAL_FRIEND_ADD:
                            {
                                CFriendAddGoal rCommunityGoal = new CFriendAddGoal( );
                                CDebugRule.Assert( rCommunityGoal != null ); 
                                
                                // 속성 노드 데이터를 읽는다.
                                if( !ReadFriendAddGoal( rSubNode["PROPERTY"] as XMLNodeList, rCommunityGoal ) ) return CDebugRule.ErrorReturn<bool>( false );
                                
                                // 데이터를 가지고 있는지 체크.
                                if( m_mapFriendAdd.ContainsKey( idxGoal ) ) return CDebugRule.ErrorReturn<bool>( false );
                                
                                // 커뮤니티 목표 데이터를 추가한다.
                                m_mapFriendAdd.Add( idxGoal, rCommunityGoal );
                            }
                            break;
                            
                        // Friend visit goals go through the same read, check and add steps into
                        // m_mapFriendVisit.
                        case GOAL_TYPE.GOAL_FRIEND_VISIT:
                            {
                                CFriendVisitGoal rCommunityGoal = new CFriendVisitGoal( );
                                CDebugRule.Assert( rCommunityGoal != null ); 
                                
                                // 속성 노드 데이터를 읽는다.
                                if( !ReadFriendVisitGoal( rSubNode["PROPERTY"] as XMLNodeList, rCommunityGoal ) ) return CDebugRule.ErrorReturn<bool>( false );
                                
                                // 데이터를 가지고 있는지 체크.
                                if( m_mapFriendVisit.ContainsKey( idxGoal ) ) return CDebugRule.ErrorReturn<bool>( false );
                                
                                // 커뮤니티 목표 데이터를 추가한다.
                                m_mapFriendVisit.Add( idxGoal, rCommunityGoal );
                            }
                            break;

                        // Guest book goals differ from the friend kinds only in the PROPERTY they
                        // accept, which ReadGuestBookGoal limits to PROP_GUEST.
                        case GOAL_TYPE.GOAL_GUEST_BOOK:
                            {
                                CGuestBookGoal rCommunityGoal = new CGuestBookGoal( );
                                CDebugRule.Assert( rCommunityGoal != null ); 
                                
                                // 속성 노드 데이터를 읽는다.
                                if( !ReadGuestBookGoal( rSubNode["PROPERTY"] as XMLNodeList, rCommunityGoal ) ) return CDebugRule.ErrorReturn<bool>( false );
                                
                                // 데이터를 가지고 있는지 체크.
                                if( m_mapGuestBook.ContainsKey( idxGoal ) ) return CDebugRule.ErrorReturn<bool>( false );
                                
                                // 커뮤니티 목표 데이터를 추가한다.
                                m_mapGuestBook.Add( idxGoal, rCommunityGoal );
                            }
                            break;

                        // Guest visit goals likewise need PROP_GUEST properties and are stored in
                        // m_mapGuestVisit.
                        case GOAL_TYPE.GOAL_GUEST_VISIT:
                            {
                                CGuestVisitGoal rCommunityGoal = new CGuestVisitGoal( );
                                CDebugRule.Assert( rCommunityGoal != null ); 
                                
                                // 속성 노드 데이터를 읽는다.
                                if( !ReadGuestVisitGoal( rSubNode["PROPERTY"] as XMLNodeList, rCommunityGoal ) ) return CDebugRule.ErrorReturn<bool>( false );
                                
                                // 데이터를 가지고 있는지 체크.
                                if( m_mapGuestVisit.ContainsKey( idxGoal ) ) return CDebugRule.ErrorReturn<bool>( false );
                                
                                // 커뮤니티 목표 데이터를 추가한다.
                                m_mapGuestVisit.Add( idxGoal, rCommunityGoal );
                            }
                            break;

                        // Any other GOAL_TYPE member stops the load here, and the type name is
                        // passed to the error report.
                        default:
                            return CDebugRule.ErrorReturn<bool>( eType.ToString( ), false );
                    }
                }
            }    
            // Reached only when every GOAL parsed and no index repeated within its kind.
            return true;
        }
        
        // --------------------------------------------------------------
        // @brief : 미사용
        // --------------------------------------------------------------
        public bool Save ( string strFileName )
        {
            // Writes nothing; the file name is only passed to CDebugRule.ErrorReturn.
            return CDebugRule.ErrorReturn<bool>( strFileName, false );
        }
        
        // --------------------------------------------------------------
        // @brief : 커뮤니티 목표 유무 체크
        // @param : idxGoal - 커뮤니티 목표 인덱스
        // @param : rCommunityGoal - 찾을 커뮤니티 목표
        // --------------------------------------------------------------
        public bool LookupFriendInvite( uint idxGoal, ref CFriendInviteGoal rCommunityGoal )
        {
            // 데이터가 있는지 조사.
            if( !m_mapFriendInvite.ContainsKey( idxGoal ) ) return false;
            // Callers must pass a uint because the keys are boxed uints, and a boxed int of equal
            // value would not be found. The ref target is written only on a hit, so on a miss it
            // keeps whatever the caller passed in.
            rCommunityGoal = m_mapFriendInvite[ idxGoal ] as CFriendInviteGoal;
            return true;
        }
        
        public bool LookupFriendAdd( uint idxGoal, ref CFriendAddGoal rCommunityGoal )
        {
            // 데이터가 있는지 조사.
            if( !m_mapFriendAdd.ContainsKey( idxGoal ) ) return false;
            // Same pattern for friend add goals: false on a miss, with the ref left untouched.
            rCommunityGoal = m_mapFriendAdd[ idxGoal ] as CFriendAddGoal;
            return true;
        }
        
        public bool LookupFriendVisit( uint idxGoal, ref CFriendVisitGoal rCommunityGoal )
        {
            // 데이터가 있는지 조사.
            if( !m_mapFriendVisit.ContainsKey( idxGoal ) ) return false;
            // The goal returned is the stored object itself, so changing it changes the table.
            rCommunityGoal = m_mapFriendVisit[ idxGoal ] as CFriendVisitGoal;
            return true;
        }

        public bool LookupGuestBook( uint idxGoal, ref CGuestBookGoal rCommunityGoal )
        {
            // 데이터가 있는지 조사.
            if( !m_mapGuestBook.ContainsKey( idxGoal ) ) return false;
            // Guest book lookup over m_mapGuestBook, with the same key and miss rules.
            rCommunityGoal = m_mapGuestBook[ idxGoal ] as CGuestBookGoal;
            return true;
        }

        public bool LookupGuestVisit( uint idxGoal, ref CGuestVisitGoal rCommunityGoal )
        {
            // 데이터가 있는지 조사.
            if( !m_mapGuestVisit.ContainsKey( idxGoal ) ) return false;
            // An index stored under another goal kind does not count here; only m_mapGuestVisit is
            // searched.
            rCommunityGoal = m_mapGuestVisit[ idxGoal ] as CGuestVisitGoal;
            return true;
        }
        
        // --------------------------------------------------------------
        // @brief : 커뮤니티 목표 읽기
        // @param : rNodeList - 데이터 리스트
        // @param : rCommunityGoal - 커뮤니티 목표 데이터
        // --------------------------------------------------------------    
        protected bool ReadFriendInviteGoal( XMLNodeList rNodeList, CFriendInviteGoal rCommunityGoal )
        {
            // 목표 데이터를 얻어온다.
            XMLNode pSubNode = null;
            
            string strNodeName = string.Empty;
            // eType starts as PROP_UNKNOWN, but every pass overwrites it before it is used.
            PROPERTY_TYPE eType = PROPERTY_TYPE.PROP_UNKNOWN; 
           
            // Every PROPERTY child is applied in order, so with two PROP_FRIEND nodes the later
            // NUMBER wins. With no PROPERTY children, Number stays 0.
            foreach( object rObject in rNodeList )
            {
                // 서브 노드 데이터를 구한다.
                pSubNode = rObject as XMLNode;
                CDebugRule.Assert( pSubNode != null );
                
                // 속성 노드 척도값을 읽는다.
                strNodeName = pSubNode["@NAME"] as string;
                // Enum.Parse throws if NAME is not a PROPERTY_TYPE member.
                eType = ( PROPERTY_TYPE )Enum.Parse( typeof( PROPERTY_TYPE ), strNodeName );
                       
                switch( eType )
                {
                    // 친구
                    case PROPERTY_TYPE.PROP_FRIEND:
                        // Convert.ToInt32 accepts only whole numbers here: NUMBER="10" gives 10,
                        // while text such as "10.5" throws a FormatException.
                        rCommunityGoal.Number = Convert.ToInt32( pSubNode["@NUMBER"] as string );
                        break;
                        
                    // Any property other than PROP_FRIEND, PROP_GUEST included, fails this goal
                    // and with it the whole Load.
                    default:
                        return CDebugRule.ErrorReturn<bool>( strNodeName, false );
                }
            }
            return true;
        }

        /// <summary>
        /// Same rules as ReadFriendInviteGoal: only PROP_FRIEND is accepted, and the last NUMBER
        /// wins.
        /// </summary>
        protected bool ReadFriendAddGoal( XMLNodeList rNodeList, CFriendAddGoal rCommunityGoal )
        {
            // 목표 데이터를 얻어온다.
            XMLNode pSubNode = null;
            
            string strNodeName = string.Empty;
            PROPERTY_TYPE eType = PROPERTY_TYPE.PROP_UNKNOWN; 
           
            foreach( object rObject in rNodeList )
            {
                // 서브 노드 데이터를 구한다.
                pSubNode = rObject as XMLNode;
                CDebugRule.Assert( pSubNode != null );
                
                // 속성 노드 척도값을 읽는다.
                strNodeName = pSubNode["@NAME"] as string;
                eType = ( PROPERTY_TYPE )Enum.Parse( typeof( PROPERTY_TYPE ), strNodeName );
                       
                switch( eType )
                {
                    // 친구
                    case PROPERTY_TYPE.PROP_FRIEND:
                        rCommunityGoal.Number = Convert.ToInt32( pSubNode["@NUMBER"] as string );
                        break;
                        
                    default:
                        // Returning false here makes Load return at once, so the goals after this
                        // one are never read.
                        return CDebugRule.ErrorReturn<bool>( strNodeName, false );
                }
            }
            return true;
        }

        /// <summary>
        /// Friend visit goals also accept only PROP_FRIEND.
        /// </summary>
        protected bool ReadFriendVisitGoal( XMLNodeList rNodeList, CFriendVisitGoal rCommunityGoal )
        {
            // 목표 데이터를 얻어온다.
            XMLNode pSubNode = null;
            
            string strNodeName = string.Empty;
            PROPERTY_TYPE eType = PROPERTY_TYPE.PROP_UNKNOWN; 
           
            foreach( object rObject in rNodeList )
            {
                // 서브 노드 데이터를 구한다.
                pSubNode = rObject as XMLNode;
                CDebugRule.Assert( pSubNode != null );
                
                // 속성 노드 척도값을 읽는다.
                strNodeName = pSubNode["@NAME"] as string;
                eType = ( PROPERTY_TYPE )Enum.Parse( typeof( PROPERTY_TYPE ), strNodeName );
                       
                switch( eType )
                {
                    // 친구
                    case PROPERTY_TYPE.PROP_FRIEND:
                        // NUMBER becomes the goal's Number; for example, NUMBER="20" sets Number
                        // to 20.
                        rCommunityGoal.Number = Convert.ToInt32( pSubNode["@NUMBER"] as string );
                        break;
                        
                    default:
                        return CDebugRule.ErrorReturn<bool>( strNodeName, false );
                }
            }
            return true;
        }

        /// <summary>
        /// Guest book goals accept only PROP_GUEST, so a PROP_FRIEND property here fails the load
        /// even though the friend goals accept it.
        /// </summary>
        protected bool ReadGuestBookGoal( XMLNodeList rNodeList, CGuestBookGoal rCommunityGoal )
        {
            // 목표 데이터를 얻어온다.
            XMLNode pSubNode = null;
            
            string strNodeName = string.Empty;
            PROPERTY_TYPE eType = PROPERTY_TYPE.PROP_UNKNOWN; 
           
            foreach( object rObject in rNodeList )
            {
                // 서브 노드 데이터를 구한다.
                pSubNode = rObject as XMLNode;
                CDebugRule.Assert( pSubNode != null );
                
                // 속성 노드 척도값을 읽는다.
                strNodeName = pSubNode["@NAME"] as string;
                eType = ( PROPERTY_TYPE )Enum.Parse( typeof( PROPERTY_TYPE ), strNodeName );
                       
                switch( eType )
                {
                    // 손님
                    case PROPERTY_TYPE.PROP_GUEST:
                        // A NUMBER outside the int range makes Convert.ToInt32 throw an
                        // OverflowException.
                        rCommunityGoal.Number = Convert.ToInt32( pSubNode["@NUMBER"] as string );
                        break;
                        
                    default:
                        return CDebugRule.ErrorReturn<bool>( strNodeName, false );
                }
            }
            return true;
        }

        /// <summary>
        /// Guest visit goals follow the same rule as guest book goals and accept only PROP_GUEST.
        /// </summary>
        protected bool ReadGuestVisitGoal( XMLNodeList rNodeList, CGuestVisitGoal rCommunityGoal )
        {
            // 목표 데이터를 얻어온다.
            XMLNode pSubNode = null;
            
            string strNodeName = string.Empty;
            PROPERTY_TYPE eType = PROPERTY_TYPE.PROP_UNKNOWN; 
           
            foreach( object rObject in rNodeList )
            {
                // 서브 노드 데이터를 구한다.
                pSubNode = rObject as XMLNode;
                CDebugRule.Assert( pSubNode != null );
                
                // 속성 노드 척도값을 읽는다.
                strNodeName = pSubNode["@NAME"] as string;
                eType = ( PROPERTY_TYPE )Enum.Parse( typeof( PROPERTY_TYPE ), strNodeName );
                       
                switch( eType )
                {
                    // 손님
                    case PROPERTY_TYPE.PROP_GUEST:
                        rCommunityGoal.Number = Convert.ToInt32( pSubNode["@NUMBER"] as string );
                        break;
                        
                    default:
                        return CDebugRule.ErrorReturn<bool>( strNodeName, false );
                }
            }
            // Also true for an empty property list, which leaves Number at 0.
            return true;
        }
    }
}
