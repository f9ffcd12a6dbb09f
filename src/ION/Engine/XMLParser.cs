/*
 * Reads XML text with a forward-only XmlReader and rebuilds it as nested XMLNode maps. Each
 * element becomes a node holding its tag under "_name" and each attribute under "@" plus the
 * attribute name. Each child is added to an XMLNodeList stored on its parent under the child's tag
 * name. Two stacks remember the parent node and the parent's text buffer while an element is open,
 * and the end tag restores both. The element's collected text is kept under "_text" only if it is
 * not blank. For example, <A x="1"><B/><B>hi</B></A> yields root["A"] holding one node, with "@x"
 * set to "1" and a two-node list under "B" whose second node has "_text" set to "hi".
 */
using System.IO;
using System.Text;
using System.Xml;

namespace ION.Engine
{
    /// <summary>
    /// Turns table XML into XMLNode trees. The node returned by Parse stands above the document
    /// element, so root["TABLE_TREE"] is the list holding the document element.
    /// </summary>
    public class XMLParser
    {
        public XMLParser()
        {
        }

        public XMLNode Parse(string strContent)
        {
            XMLNode rRoot = new XMLNode();
            // Null or empty content gives a root with no children.
            if (string.IsNullOrEmpty(strContent))
            {
                return rRoot;
            }

            XmlReaderSettings rSettings = new XmlReaderSettings();
            rSettings.DtdProcessing = DtdProcessing.Ignore;
            rSettings.IgnoreComments = true;
            rSettings.IgnoreProcessingInstructions = true;

            // A leading U+FEFF byte order mark is removed before the reader sees the text; the
            // DTD, comments and processing instructions are skipped.
            using (XmlReader rReader = XmlReader.Create(new StringReader(strContent.TrimStart('\uFEFF')), rSettings))
            {
                XMLNode rCurrent = rRoot;
                // This stack and stkText move together: an open element pushes its parent node and
                // the parent's text buffer, and its end tag pops both.
                System.Collections.Generic.Stack<XMLNode> stkParent = new System.Collections.Generic.Stack<XMLNode>();
                StringBuilder rText = null;
                System.Collections.Generic.Stack<StringBuilder> stkText = new System.Collections.Generic.Stack<StringBuilder>();

                while (rReader.Read())
                {
                    switch (rReader.NodeType)
                    {
                        case XmlNodeType.Element:
                            {
                                XMLNode rNode = new XMLNode();
                                rNode["_name"] = rReader.Name;
                                if (rReader.HasAttributes)
                                {
                                    while (rReader.MoveToNextAttribute())
                                    {
                                        rNode["@" + rReader.Name] = rReader.Value;
                                    }
                                    // Returns the reader to the element, so the Name and
                                    // IsEmptyElement reads below refer to the element and not to
                                    // its last attribute.
                                    rReader.MoveToElement();
                                }

                                // Children with the same name share one list, in document order,
                                // so two B children give a two-item list at parent["B"].
                                XMLNodeList rList = rCurrent[rReader.Name] as XMLNodeList;
                                if (rList == null)
                                {
                                    rList = new XMLNodeList();
                                    rCurrent[rReader.Name] = rList;
                                }
                                rList.Add(rNode);

                                // An empty element such as <B/> has no EndElement, so it is not
                                // pushed; pushing it would leave the stacks one level deeper than
                                // the tree.
                                if (!rReader.IsEmptyElement)
                                {
                                    stkParent.Push(rCurrent);
                                    stkText.Push(rText);
                                    rCurrent = rNode;
                                    rText = new StringBuilder();
                                }
                            }
                            break;

                        case XmlNodeType.Text:
                        case XmlNodeType.CDATA:
                        case XmlNodeType.Whitespace:
                        case XmlNodeType.SignificantWhitespace:
                            // rText is null outside the document element, so text and whitespace
                            // around that element are dropped.
                            if (rText != null)
                            {
                                rText.Append(rReader.Value);
                            }
                            break;

                        case XmlNodeType.EndElement:
                            // Text that is only whitespace, such as indentation between child
                            // elements, is not stored; text that is stored keeps its surrounding
                            // whitespace.
                            if (rText != null && rText.ToString().Trim().Length > 0)
                            {
                                rCurrent["_text"] = rText.ToString();
                            }
                            rCurrent = stkParent.Pop();
                            rText = stkText.Pop();
                            break;
                    }
                }
            }

            return rRoot;
        }
    }
}
