using System.Collections;

namespace ION.Engine
{
    /// <summary>
    /// One element of a parsed table. node["@NAME"] is the attribute NAME as a string,
    /// node["TAG"] the XMLNodeList of the child elements named TAG, node["_text"] the element's
    /// own text; each is null when the element has none.
    /// </summary>
    public class XMLNode : Hashtable
    {
        public XMLNode()
        {
        }
    }
}
