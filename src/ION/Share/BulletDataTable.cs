/*
 * Loads bullet definitions from XML into a map from bullet index to a NodeFxUnit built from the
 * START_NODE_NAME and DATA_PATH attributes. The loaded instance is exposed through the static
 * This. FindBulletDataPath reads that map and gives null for an unknown index, so callers must
 * check the result.
 */
using ION.Engine;
using ION.Rule;
using ION.Share;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ION.Share
{
    #region BulletDataTable
                
    //! @class BulletDataTable
    public class BulletDataTable : ITable
    {
        public BulletDataTable()
        {
        }
        /// <summary>
        /// Assigned only after every BULLET was added; a duplicate index returns before that
        /// assignment.
        /// </summary>
        public static BulletDataTable This = null;

        // 총알 타입 ID, fx 유닛
        private Dictionary<uint, NodeFxUnit> m_mapData = new Dictionary<uint, NodeFxUnit> ();

        public bool Load( string strFileName )
        {
            // XMLParser 예외처리
            string strText = CPathRule.ReadText( strFileName );    
            XMLParser rXMLParser = new XMLParser();
            CDebugRule.Assert( rXMLParser != null );
             
            XMLNode rRootNode = rXMLParser.Parse( strText );    
            XMLNode rSubNode = null;
            
            // XML 루트 노드를 구한다.  
            foreach( object rObject in (XMLNodeList)rRootNode["BULLET_DATA_TREE"] )
            {
                // 서브 노드 데이터를 구한다.
                rSubNode = rObject as XMLNode;
                CDebugRule.Assert( rSubNode != null ); 
                
                // 서브 노드를 찾는다.
                foreach( object rNodeObject in (XMLNodeList)rSubNode["BULLET"] )
                {
                    rSubNode = rNodeObject as XMLNode;
                    CDebugRule.Assert( rSubNode != null ); 
                    
                    // 총알 인덱스값을 구한다.
                    uint index = Convert.ToUInt32( rSubNode["@INDEX"] );
                    
                    // 키값은 유일해야 한다.
                    if(m_mapData.ContainsKey(index))
                    {
                        // A repeated INDEX aborts the load, and bullets read before it remain in
                        // the map.
                        return CDebugRule.ErrorReturn<bool>(false);
                    }

                    // 총알 인덱스에 시작 노드 이름과 데이터 경로를 매칭시킨다.
                    m_mapData.Add(index, new NodeFxUnit( rSubNode["@START_NODE_NAME"] as string, rSubNode["@DATA_PATH"] as string ));
                }
            }   
            
			This = this;

            return true;
        }

        public bool Save ( string strFileName )
        {
            return CDebugRule.ErrorReturn<bool>( strFileName, false );
        }
        
        /// <summary>
        /// The key is the uint INDEX; for example, FindBulletDataPath(7) finds the BULLET with
        /// INDEX="7".
        /// </summary>
        public NodeFxUnit FindBulletDataPath(uint BulletID)
        {
            if (m_mapData.ContainsKey(BulletID))
            {
                return m_mapData[BulletID];
            }
            
            return null;
        }
    }
    #endregion
}
