/*
 * Loads item text entries from an XML file into a hashtable keyed by each ITEM's INDEX attribute
 * and returns them through LookupData. Load walks every ITEM under each ITEM_TEXT_TREE node and
 * fills a CItemText from optional child elements through ReadString. It turns the two-character
 * sequence backslash-n into a real newline in the name and in both descriptions. Save is not
 * supported and always reports failure.
 */
using System.Collections;
using ION.Rule;
using ION.Engine;
using System;

namespace ION.Share 
{
    public class CItemTextTable:ITable   
    {
        /// <summary>
        /// Keys are boxed uint values taken from INDEX, so lookups must pass a uint; a boxed int
        /// with the same number would not match.
        /// </summary>
        private Hashtable m_mapData = new Hashtable();

        public CItemTextTable()
	    {
	    }

        public ICollection Keys
        {
            get { return m_mapData.Keys; }
        }

        public bool Load(string strFileName)
        {
            string tXML = CPathRule.ReadText(strFileName);
           
            XMLParser tParser = new XMLParser();
            CDebugRule.Assert(tParser != null);

            XMLNode tRoot = tParser.Parse(tXML);
            XMLNode tNode = null;

            foreach (XMLNode n1 in (tRoot["ITEM_TEXT_TREE"] as XMLNodeList))
            {
                tNode = n1 as XMLNode;
                CDebugRule.Assert(tNode != null);

                foreach (XMLNode n2 in (tNode["ITEM"] as XMLNodeList))
                {
                    tNode = n2 as XMLNode;
                    CDebugRule.Assert(tNode != null);


                    uint strIndex = Convert.ToUInt32(tNode["@INDEX"]);
                    CItemText tItemKnd = new CItemText();
                    CDebugRule.Assert(tItemKnd != null);

                    string strValue = string.Empty;
                    // strValue is shared across all the fields below, and each assignment happens
                    // only when ReadString reports that the child list was present.
                    if (ReadString(tNode["NAME"] as XMLNodeList, ref strValue) == true)
                        tItemKnd.Name = strValue.Replace("\\n", "\n");

                    if (ReadString(tNode["DESCRIPTION"] as XMLNodeList, ref strValue) == true)
                        tItemKnd.Description = strValue.Replace("\\n", "\n");

                    if (ReadString(tNode["DESCRIPTION2"] as XMLNodeList, ref strValue) == true)
                        tItemKnd.Description2 = strValue.Replace("\\n", "\n");

                    if (ReadString(tNode["SOUND"] as XMLNodeList, ref strValue) == true)
                        tItemKnd.SoundPath = strValue;

                    if (ReadString(tNode["LOOK"] as XMLNodeList, ref strValue) == true)
                        tItemKnd.Look = strValue;

                    // Rank and Step go through Convert.ToInt32, so a non-numeric value throws
                    // instead of making Load return false.
                    if (ReadString(tNode["RANK"] as XMLNodeList, ref strValue) == true)
                        tItemKnd.Rank = Convert.ToInt32(strValue);

                    if (ReadString(tNode["STEP"] as XMLNodeList, ref strValue) == true)
                        tItemKnd.Step = Convert.ToInt32(strValue);

                    // A repeated INDEX stops the load with false, and entries added before it stay
                    // in the table.
                    if (m_mapData.ContainsKey(strIndex) == true)        return CDebugRule.ErrorReturn<bool>(false);
                    m_mapData.Add(strIndex, tItemKnd);
                }
            }

            return true;
        }

        public bool Save(string strFileName)
        {
            return CDebugRule.ErrorReturn<bool>(strFileName, false);
        }

        /// <summary>
        /// When idxItem is absent this returns false and leaves rItemText as the caller passed it.
        /// </summary>
        public bool LookupData(uint idxItem, ref CItemText rItemText)
        {
            if (m_mapData.ContainsKey(idxItem) == false)                    return false;
            rItemText = m_mapData[idxItem] as CItemText;

            return true;
        }

        /// <summary>
        /// Returns false only when the list is null. Otherwise it returns true with retString
        /// holding the _text of the last node, so with several NAME elements the final one wins; an
        /// empty list leaves retString with whatever it held before.
        /// </summary>
        protected bool ReadString(XMLNodeList rNodeList, ref string retString)
        {
            if (rNodeList == null) return false;
            XMLNode tNode = null;

            foreach (XMLNode n2 in rNodeList)
            {
                tNode = n2 as XMLNode;
                CDebugRule.Assert(tNode != null);

                retString = tNode["_text"] as string;
            }

            return true;
        }
    }
}
