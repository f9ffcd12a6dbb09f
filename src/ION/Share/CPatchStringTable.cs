/*
 * Loads patch message strings for one nation from XML into a table keyed by message index. Load
 * reads the file through CPathRule.ReadPatch. Under each PatchString node it takes only the child
 * elements named by strNationKey, then each STRING inside them, so strings for other nations are
 * never read. Unlike the other tables here it has no Save, and LookupData works only after Load
 * has filled the map.
 */
using System;
using System.Collections;


namespace ION.Share
{
	public class CPatchText 
    {
		public string text;

    }

    public class CPatchStringTable
    {

        #region - member variables -

        Hashtable m_mapData = new Hashtable();
        
        #endregion
		
        #region - Construction -

        public CPatchStringTable()
        {
           
        }
        #endregion

        public bool Load(string strFileName, string strNationKey)
		{
			string strText = ION.Rule.CPathRule.ReadPatch( strFileName );

			ION.Engine.XMLParser cXMLParser = new ION.Engine.XMLParser();
			ION.Rule.CDebugRule.Assert(cXMLParser != null);

			ION.Engine.XMLNode cParentNode = cXMLParser.Parse( strText );
			ION.Engine.XMLNode cNode = null;
			ION.Engine.XMLNode rChildNode = null;
															
			//---------- 정보 파싱
			foreach (ION.Engine.XMLNode childChildNode in cParentNode[ "PatchString" ] as ION.Engine.XMLNodeList)
			{
				cNode = childChildNode as ION.Engine.XMLNode;
				foreach (ION.Engine.XMLNode child2ChildNode in cNode[ strNationKey ] as ION.Engine.XMLNodeList)
				{
					rChildNode = child2ChildNode as ION.Engine.XMLNode;
					ION.Rule.CDebugRule.Assert(rChildNode != null);

					foreach (ION.Engine.XMLNode lastChildNode in rChildNode["STRING"] as ION.Engine.XMLNodeList)
					{
						// rChildNode is reassigned here, but the STRING list was fetched once when
						// this foreach began, so the loop still visits every STRING.
						rChildNode = lastChildNode as ION.Engine.XMLNode;
						ION.Rule.CDebugRule.Assert(rChildNode != null);

						uint uIndex = Convert.ToUInt32(rChildNode["@INDEX"]);
						CPatchText cMessageData = new CPatchText();
						ION.Rule.CDebugRule.Assert(cMessageData != null);

						string strText2 = rChildNode["_text"] as string;
						// A literal backslash followed by n in the XML becomes a real line break.
						cMessageData.text = strText2.Replace("\\n", "\n"); ;
						// Load stops with false at a repeated index, and strings added before it
						// stay in the table.
						if (m_mapData.ContainsKey(uIndex))
						{
							return ION.Rule.CDebugRule.ErrorReturn<bool>(false);
						}
						m_mapData.Add(uIndex, cMessageData);

					}
				}
			}


			return true;
		}

        public bool LookupData(uint idxMessage, ref CPatchText rMessageText)
        {
            if (!m_mapData.ContainsKey(idxMessage))
            {
				return false;
            }
            rMessageText = m_mapData[idxMessage] as CPatchText;
            return true;
        }
        
	};
};
