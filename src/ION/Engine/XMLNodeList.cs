using System.Collections;

namespace ION.Engine
{
    /// <summary>
    /// The child elements of one tag, in document order; each item is an XMLNode.
    /// </summary>
    public class XMLNodeList : ArrayList
    {
        public XMLNodeList()
        {
        }
    }
}
