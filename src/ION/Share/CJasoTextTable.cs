/*
 * Holds text substitutions loaded from XML and applies them to message strings according to the
 * Hangul character that precedes each match. Load reads each PROPERTY under JASO_TEXT_TREE into a
 * CJaso keyed by its KEY attribute, with HAVE and DONT replacement texts and an optional list of
 * Jaso.JongSung indexes built from EXCEPTION children. FindAndChangeJaso then replaces occurrences
 * of each key with HAVE or DONT, choosing between them by what Jaso.IsHaveJongSung reports for the
 * character just before the key.
 */
using System;
using System.Collections;
using ION.Rule;
using ION.Engine;
using Hangul;
using ION.Math;

namespace ION.Share 
{
    public class CJaso
    {
        private string m_Have;
        private string m_Dont;
        /// <summary>
        /// Stays null unless the entry has at least one EXCEPTION child, and then holds int indexes
        /// into Jaso.JongSung rather than characters.
        /// </summary>
        public ArrayList arrayException;
        public CJaso()
        {
        }
        public string Have
        {
            get { return m_Have; }
            set { m_Have = value; }
        }
        public string Dont
        {
            get { return m_Dont; }
            set { m_Dont = value; }
        }
    }

    public class CJasoTextTable:ITable   
    {
        private Hashtable m_mapData = new Hashtable();

        public CJasoTextTable()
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

            foreach (XMLNode n1 in (tRoot["JASO_TEXT_TREE"] as XMLNodeList))
            {
                tNode = n1 as XMLNode;
                CDebugRule.Assert(tNode != null);

                // A tree node without PROPERTY children ends the whole outer loop, so any later
                // tree nodes are not read.
                if (tNode["PROPERTY"]==null) break;

                foreach (XMLNode n2 in (tNode["PROPERTY"] as XMLNodeList))
                {
                    tNode = n2 as XMLNode;
                    CDebugRule.Assert(tNode != null);


                    string strKey = Convert.ToString(tNode["@KEY"]);
                    CJaso tJaso = new CJaso();
                    CDebugRule.Assert(tJaso != null);

                    tJaso.Have = Convert.ToString(tNode["@HAVE"]);
                    tJaso.Dont = Convert.ToString(tNode["@DONT"]);


                    XMLNodeList EXCEPTIONS=(tNode["EXCEPTION"] as XMLNodeList);
                    if(EXCEPTIONS!=null)
                    {
                        foreach (XMLNode e in EXCEPTIONS)
                        {
                            if (tJaso.arrayException == null) tJaso.arrayException = new ArrayList();

                            XMLNode EXCEPTION = e as XMLNode;
                            CDebugRule.Assert(EXCEPTION != null);

                            //실제 값
                            string value = Convert.ToString(EXCEPTION["@TARGET"]);

                            //string ==> int32(unicode)
                            int val32unicode = char.ConvertToUtf32(value, 0);

                            //string ==> int32(xacode)
                            int idx = Array.IndexOf(Jaso.JongSung, val32unicode);
                            // A TARGET whose first code point is not in Jaso.JongSung is logged
                            // and skipped, and the rest of the entry still loads.
                            if (idx == -1)
                            {
                                CDebugRule.Error("can't transform to JONG-SUNG index : " + value);
                            }
                            else
                            {
                                tJaso.arrayException.Add(idx);
                            }
                        }
                    }

                    // Hashtable.Add throws ArgumentException on a repeated KEY instead of
                    // returning false.
                    m_mapData.Add(strKey, tJaso);
                }
            }

            return true;
        }

        public bool Save(string strFileName)
        {
            return CDebugRule.ErrorReturn<bool>(strFileName, false);
        }

        /// <summary>
        /// Keys are applied in Hashtable enumeration order, which is unspecified, so overlapping
        /// keys may be substituted in any order. For each key the search resumes at the index where
        /// the replacement was inserted. Example: if the key is found at position 4, the character
        /// at 3 decides the form, the key's characters are removed, and HAVE or DONT is inserted at
        /// 4.
        /// </summary>
        public string FindAndChangeJaso(string msg)
        {
            foreach (DictionaryEntry nn in m_mapData)
            {
                string key = nn.Key as string;
                CJaso jaso = (nn.Value as CJaso);
                int idx=0;
                while (true)
                {
                    idx = msg.IndexOf(key, idx);
                    // A match at index 0 ends the search for this key just as no match (-1) does,
                    // since there is no preceding character to test.
                    if (idx <= 0) break;

                    bool haveJON = Jaso.IsHaveJongSung(msg, idx - 1, jaso.arrayException);

                    msg = msg.Remove(idx, key.Length);

                    if (haveJON)
                    {
                        msg = msg.Insert(idx, jaso.Have);
                    }
                    else
                    {
                        msg = msg.Insert(idx, jaso.Dont);
                    }
                }
            }
            return msg;
        }
    }
}
