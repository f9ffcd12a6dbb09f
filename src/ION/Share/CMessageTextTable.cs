/*
 * Loads message texts from XML into a hashtable keyed by each MESSAGE's INDEX, and looks them up
 * either by raw index or by a SYSTEM_MESSAGE_TYPE value. Load reads the HAVE_JASO flag, an
 * optional TEXT_TYPE and the element text, turning backslash-n into newlines. A repeated INDEX
 * stops the load with an error message naming that index.
 */
using System.Collections;
using ION.Rule;
using ION.Engine;
using System;

namespace ION.Share 
{
    public class CMessageText
    {
        private string m_strText;
        private bool m_bHaveJaso;
        private MESSAGE_TEXT_TYPE m_eMessageTextType;

        public CMessageText()
        {

        }

        public string Text
        {
            get { return m_strText; }
            set { m_strText = value; }
        }
        public bool HaveJaso
        {
            get { return m_bHaveJaso; }
            set { m_bHaveJaso = value; }
        }
        public MESSAGE_TEXT_TYPE MessageTextType
        {
            get { return m_eMessageTextType; }
            set { m_eMessageTextType = value; }
        }
    }

    public class CMessageTextTable:ITable   
    {
        private Hashtable m_mapData = new Hashtable();

        public CMessageTextTable()
	    {
	    }

        public bool Load(string strFileName)
        {
            string tXML = CPathRule.ReadText(strFileName);
           
            XMLParser tParser = new XMLParser();
            CDebugRule.Assert(tParser != null);

            XMLNode tRoot = tParser.Parse(tXML);
            XMLNode tNode = null;

            foreach (XMLNode n1 in (tRoot["MESSAGE_TEXT_TREE"] as XMLNodeList))
            {
                tNode = n1 as XMLNode;
                CDebugRule.Assert(tNode != null);

                foreach (XMLNode n2 in (tNode["MESSAGE"] as XMLNodeList))
                {
                    tNode = n2 as XMLNode;
                    CDebugRule.Assert(tNode != null);

                    uint strIndex = Convert.ToUInt32(tNode["@INDEX"]);
                    CMessageText tMessageText = new CMessageText();
                    CDebugRule.Assert(tMessageText != null);

                    // Convert.ToBoolean accepts "true" or "false" in any letter case, and it gives
                    // false when the attribute lookup yields null.
                    tMessageText.HaveJaso = Convert.ToBoolean(tNode["@HAVE_JASO"]);

                    object objMessageTextType= tNode["@TEXT_TYPE"];
                    // Without a TEXT_TYPE attribute, MessageTextType keeps its default value of 0.
                    if (objMessageTextType != null)
                    {
                        tMessageText.MessageTextType = (MESSAGE_TEXT_TYPE)Enum.Parse(typeof(MESSAGE_TEXT_TYPE), objMessageTextType as string);
                    }

                    // Element text is required here, since Replace is called on it directly.
                    string strText = tNode["_text"] as string;
                    tMessageText.Text = strText.Replace("\\n", "\n");

                    if (m_mapData.ContainsKey(strIndex) == true)
                        return CDebugRule.ErrorReturn<bool>(string.Format("MessageTextTable aready exist!!! idxMessage : " + strIndex), false);
                    m_mapData.Add(strIndex, tMessageText);
                }
            }

            return true;
        }

        public bool Save(string strFileName)
        {
            return CDebugRule.ErrorReturn<bool>(strFileName, false); ;
        }

        public bool LookupData(uint idxMessage, ref CMessageText rMessageText)
        {
            if (m_mapData.ContainsKey(idxMessage) == false)     return false;
            rMessageText = m_mapData[idxMessage] as CMessageText;

            return true;
        }
        /// <summary>
        /// The enum value is cast to uint because keys are stored as boxed uint, and a boxed enum
        /// or int would not match. System message types therefore share the numeric key space of
        /// message indexes.
        /// </summary>
        public bool LookupData(SYSTEM_MESSAGE_TYPE eMessageType, ref CMessageText rMessageText)
        {
            if (m_mapData.ContainsKey( (uint)eMessageType) == false)     return false;
            rMessageText = m_mapData[(uint)eMessageType] as CMessageText;

            return true;
        }                
    }
}
