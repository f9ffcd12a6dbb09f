/*
 * Pairs a resource path with an attach node name. The two-argument constructor sets both, the
 * parameterless one leaves both null, and either can be changed later through its property.
 */
namespace ION.Rule
{
    public class CFigurePart
    {
        public CFigurePart()
        {
        }
        
        public CFigurePart( string strResourcePath, string strAttachNode )
        {
            m_strResourcePath = strResourcePath;
            m_strAttachNode = strAttachNode;
        }
        
        private string m_strResourcePath;
        private string m_strAttachNode;

        /// <summary> 리소스 경로 </summary>
		public string ResourcePath { get { return m_strResourcePath; } set { m_strResourcePath = value; } }
        
		/// <summary> 장비 노드 </summary>
		public string AttachNode { get { return m_strAttachNode; } set { m_strAttachNode = value; } }
    }
}
