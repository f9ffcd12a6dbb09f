/*
 * Maps a unit's standard type and state to a path string, read from XML into a two-level
 * dictionary. Load reads each UNIT_STANDARD_TYPE node under BUILD_STATE_DATA_TREE and builds an
 * inner map from its UNIT_STATE_TYPE children through ReadData. It then publishes the instance
 * through the static This. The map is static, so every instance shares it, and FindData answers
 * from it with an empty string for any missing pair.
 */
using ION.Engine;
using ION.Rule;
using ION.Share;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ION.Share
{
    #region BuildStateDataTable
                
    //! @class BuildStateDataTable
    public class BuildStateDataTable : ITable
    {
        public BuildStateDataTable()
        {
        }
        /// <summary>
        /// Set only at the end of a Load that got through every node, so a Load that returns early
        /// leaves it unchanged.
        /// </summary>
        public static BuildStateDataTable This = null;

        // 키: UNIT_STANDARD_TYPE, 하위맵키: UNIT_STATE_TYPE, 값: 경로
        // <Type ID, < Sub Type ID, Path >>
        private static Dictionary<UNIT_STANDARD_TYPE, Dictionary<UNIT_STATE_TYPE, string >> m_mapData = new Dictionary<UNIT_STANDARD_TYPE, Dictionary<UNIT_STATE_TYPE, string >>();

        public string FindData(UNIT_STANDARD_TYPE standardType, UNIT_STATE_TYPE eState)
        {
            // Both levels are checked, so a known standard type that lacks the asked state still
            // yields string.Empty instead of throwing.
            if (m_mapData.ContainsKey(standardType) && m_mapData[standardType].ContainsKey(eState)) 
            { 
                return m_mapData[standardType][eState];
            }

            return string.Empty;
        }

        public bool Save( string strFileName )
        {
            return true;
        }        
        
        public bool Load( string strFileName )
        {
            // XMLParser 예외처리
            string strText = CPathRule.ReadText( strFileName );    
            XMLParser rXMLParser = new XMLParser();
            CDebugRule.Assert( rXMLParser != null );
             
            XMLNode rRootNode = rXMLParser.Parse( strText );    
            XMLNode rSubNode = null;
            
            // XML 루트 노드를 구한다.  
            foreach( object rObject in (XMLNodeList)rRootNode["BUILD_STATE_DATA_TREE"] )
            {
                // 서브 노드 데이터를 구한다.
                rSubNode = rObject as XMLNode;
                CDebugRule.Assert( rSubNode != null ); 
                
                foreach( object rNodeObject in (XMLNodeList)rSubNode["UNIT_STANDARD_TYPE"] )
                {
                    rSubNode = rNodeObject as XMLNode;
                    CDebugRule.Assert( rSubNode != null ); 

                    UNIT_STANDARD_TYPE eStandardType = (UNIT_STANDARD_TYPE)Enum.Parse( typeof( UNIT_STANDARD_TYPE ), rSubNode["@VALUE"] as string);

                    // 키값은 유일해야 한다.
                    if(m_mapData.ContainsKey(eStandardType))
                    {
                        // The map is static and is never cleared, so a second Load fails here on
                        // the first standard type it reads again.
                        return CDebugRule.ErrorReturn<bool>("CCharacterCombineDataTable BuildStateDataTable Error. Dupulicate eStandardType : " + eStandardType, false);
                    }

                    // 상태별 경로를 담을 하위맵을 만든다.
                    Dictionary<UNIT_STATE_TYPE, string> mapData = new Dictionary<UNIT_STATE_TYPE, string >();
                    CDebugRule.Assert( mapData != null );
                    
                    // ReadData fills the new inner map in place; the ref only passes the variable,
                    // which ReadData never reassigns.
                    ReadData(rSubNode["UNIT_STATE_TYPE"] as XMLNodeList, ref mapData );

                    // 상태 경로 데이터를 추가한다.
                    m_mapData.Add(eStandardType, mapData );
                }
            }   
            
			This = this;

            return true;

        }
        protected bool ReadData( XMLNodeList rNodeList, ref Dictionary<UNIT_STATE_TYPE, string> rStateData )
        {
            // 속성 데이터를 얻어온다.
            XMLNode pSubNode = null;
            
            string strNodeName = string.Empty;
            UNIT_STATE_TYPE eType = UNIT_STATE_TYPE.UST_UNKNOWN; 
            
            foreach( object rObject in rNodeList )
            {
                // 서브 노드 데이터를 구한다.
                pSubNode = rObject as XMLNode;
                CDebugRule.Assert( pSubNode != null );
                
                // 속성 노드 척도값을 읽는다.
                strNodeName = pSubNode["@TYPE"] as string;
                eType = (UNIT_STATE_TYPE)Enum.Parse( typeof(UNIT_STATE_TYPE), strNodeName );
                
                // 키값은 유일해야 한다.
                if (rStateData.ContainsKey( eType ) ) 
                {
                    // A duplicate standard type aborts the load, but a duplicate state is only
                    // reported: the first PATH is kept and loading goes on.
                    CDebugRule.Error("BuildStateDataTable UNIT_STATE_TYPE Dupulicate !!!! : " + eType);
                    continue;
                }
                    
                // 하위맵의 키값을 state id로, value 값을 경로로
                rStateData.Add(eType, pSubNode["@PATH"] as string);
            }
            
            // Returns true in every case, even when some states were skipped.
            return true;
        }
    }
    #endregion
}
