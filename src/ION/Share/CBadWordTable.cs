/*
 * Collects the text of each WORD element under BAD_WORD_TREE nodes into the public ArrayWord list,
 * in file order. The list keeps duplicates and grows on every Load. Save writes nothing.
 */
using System.Collections;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
    public class CBadWordTable : ITable
    {
        // --------------------------------------------------------------
        // @brief : 비속어 배열
        // --------------------------------------------------------------
        public ArrayList ArrayWord = new ArrayList();
        
        // --------------------------------------------------------------
        // @brief : XML 비속어 데이터 로드
        // @param : strFileName = Badword.xml 파일명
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
            foreach( object rObject in (XMLNodeList)rRootNode["BAD_WORD_TREE"] )
            {
                // 서브 노드 데이터를 구한다.
                rSubNode = rObject as XMLNode;
                CDebugRule.Assert( rSubNode != null );
                        
                // 서브 노드를 찾는다.
                if( rSubNode["WORD"] == null ) break;    
                // Reached only when the tree node has WORD children; a tree node without them
                // stops the whole scan through the break above, so later BAD_WORD_TREE nodes are
                // not read.
                foreach( object rNodeObject in (XMLNodeList)rSubNode["WORD"] )
                {        
                    // Each entry is the node's _text value cast with as string, so anything that
                    // is not a string is added as null.
                    rSubNode = rNodeObject as XMLNode;
                    CDebugRule.Assert( rSubNode != null );
                    
                    // value 값을 구한다.
                    string strValue = rSubNode["_text"] as string;
                    // _text에 저장된 문자열을 비속어 배열에 추가한다.
                    ArrayWord.Add( rSubNode["_text"] as string );
                }             
            }    
            // Returns true whenever no exception occurs, even if no words were found.
            return true;
        }
        
        // --------------------------------------------------------------
        // @brief : 미사용
        // --------------------------------------------------------------
        public bool Save ( string strFileName )
        {
            return CDebugRule.ErrorReturn( strFileName, false );
        }
    }
}
