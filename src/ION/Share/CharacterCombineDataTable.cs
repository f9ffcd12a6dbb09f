/*
 * Loads, for each character figure index, the parts that make up that figure, with each part type
 * mapped to a CFigurePart built from the PATH and ATTACH_NODE attributes. PartsFind wraps the
 * per-figure hashtable. Load fills one PartsFind per FIGURE node through ReadData, and FindData
 * returns it or null. A Load that finishes publishes the instance through the static This.
 */
using ION.Engine;
using ION.Rule;
using ION.Share;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace ION.Share
{
    /// <summary>
    /// Part set for one figure, keyed by CharacterFigurePartsType. Add throws on a repeated type as
    /// Hashtable.Add does, which is why ReadData checks ContainsKey first.
    /// </summary>
    public class PartsFind
    {
        private Hashtable m_Dic = new Hashtable();
        /// <summary>
        /// Exposes the live hashtable, so changes made through it alter the stored figure.
        /// </summary>
        public Hashtable Dic
        {
            get { return m_Dic; }
        }

        public void Add( CharacterFigurePartsType PartsType, CFigurePart Parts )
        {
            m_Dic.Add( PartsType, Parts );
        }

        public bool ContainsKey( CharacterFigurePartsType PartsType )
        {
            return m_Dic.ContainsKey( PartsType );
        }
    }

    #region CCharacterCombineDataTable
                
    //! @class CCharacterCombineDataTable
    public class CCharacterCombineDataTable : ITable
    {
        public CCharacterCombineDataTable()
        {
        }
        public static CCharacterCombineDataTable This = null;

        // 캐릭터 파츠 데이터 구분자는 int로 하자.
        // <figure index, < parts type, path >>
        private Dictionary<uint, PartsFind > m_mapData = new Dictionary<uint, PartsFind >();

        public bool Load( string strFileName )
        {
            // XMLParser 예외처리
            string strText = CPathRule.ReadText( strFileName );    
            XMLParser rXMLParser = new XMLParser();
            CDebugRule.Assert( rXMLParser != null );
             
            XMLNode rRootNode = rXMLParser.Parse( strText );    
            XMLNode rSubNode = null;
            
            // XML 루트 노드를 구한다.  
            foreach( object rObject in (XMLNodeList)rRootNode["CHARACTER_COMBINE_DATA_TREE"] )
            {
                // 서브 노드 데이터를 구한다.
                rSubNode = rObject as XMLNode;
                CDebugRule.Assert( rSubNode != null ); 
                
                // 서브 노드를 찾는다.
                foreach( object rNodeObject in (XMLNodeList)rSubNode["FIGURE"] )
                {
                    rSubNode = rNodeObject as XMLNode;
                    CDebugRule.Assert( rSubNode != null ); 
                    
                    // 캐릭터 인덱스값을 구한다.
                    uint figureIndex = Convert.ToUInt32( rSubNode["@INDEX"] );
                    
                    // 키값은 유일해야 한다.
                    if(m_mapData.ContainsKey(figureIndex))
                    {
                        // A repeated FIGURE index aborts the load; figures added before it stay,
                        // and This is not set.
                        return CDebugRule.ErrorReturn<bool>("CCharacterCombineDataTable Load Error. Dupulicate FIGURE_INDEX : " + figureIndex, false);
                    }

                    // 캐릭터 인덱스에 맞게 소속된 파츠들을 검색할 수 있도록 매칭시킨다.
                    PartsFind mapData = new PartsFind ();
                    CDebugRule.Assert( mapData != null );
                    // FigureID - Type ID - Path
                    ReadData( rSubNode["PARTS"] as XMLNodeList, ref mapData );

                    // 캐릭터 파츠 데이터를 Figure에 추가한다.
                    m_mapData.Add( figureIndex, mapData );
                }
            }   
            This = this;

            return true;

        }
        protected bool ReadData( XMLNodeList rNodeList, ref PartsFind rPartsFind )
        {
            // 파츠 데이터를 얻어온다.
            XMLNode pSubNode = null;
            
            string strNodeName = string.Empty;
            CharacterFigurePartsType eType = CharacterFigurePartsType.TYPE_UNKNOWN; 
            
            foreach( object rObject in rNodeList )
            {
                // 서브 노드 데이터를 구한다.
                pSubNode = rObject as XMLNode;
                CDebugRule.Assert( pSubNode != null );
                
                // 속성 노드 척도값을 읽는다.
                strNodeName = pSubNode["@TYPE"] as string;
                // Enum.Parse throws for a TYPE that is not a CharacterFigurePartsType member,
                // ending the load with an exception.
                eType = (CharacterFigurePartsType)Enum.Parse( typeof(CharacterFigurePartsType), strNodeName );
                
                // 키값은 유일해야 한다.
                if (rPartsFind.ContainsKey( eType ) ) 
                {
                    // A repeated part type within one figure is logged and skipped, so the first
                    // PATH and ATTACH_NODE are kept.
                    CDebugRule.Error("CharacterCombineDataTable PARTS Dupulicate !!!! : " + eType);
                    continue;
                }
                    
                // 속성값과 경로 등등 데이터들을 파츠 데이터에 넣자.
                rPartsFind.Add(eType, new CFigurePart( pSubNode["@PATH"] as string, pSubNode["@ATTACH_NODE"] as string ));
            }
            
            // Always true; skipped duplicates do not fail the figure.
            return true;
        }
        
        public bool Save ( string strFileName )
        {
            return CDebugRule.ErrorReturn<bool>( strFileName, false );
        }
        
        /// <summary>
        /// Returns the stored PartsFind object itself; null means no FIGURE had that index.
        /// </summary>
        public PartsFind FindData(uint figureID)
        {
            if(m_mapData.ContainsKey(figureID))
            {
                return m_mapData[figureID];
            }
            
            return null;
        }
    }
    #endregion
}
