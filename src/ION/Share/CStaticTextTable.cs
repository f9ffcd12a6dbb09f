/*
 * Loads indexed text strings from XML into a map keyed by text index and answers lookups by that
 * index. Each TEXT node's inner text becomes one CStaticText, with escaped line breaks turned into
 * real ones.
 */
using System;
using System.Collections;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	/// <summary>
	/// index가 사용되지 않는 텍스트 테이블
	/// </summary>
	public class CStaticTextTable : ITable
	{
		///
		///	Public Function of Interface
		///
		public bool Load(string strFileName)
		{
			string strXml = CPathRule.ReadText(strFileName);

			XMLParser rParser = new XMLParser();
			CDebugRule.Assert(rParser != null);

			XMLNode rRoot = rParser.Parse(strXml);
			XMLNode rNode = null;
			foreach (object rObj in rRoot["STATIC_TEXT_TREE"] as XMLNodeList)
            {
				rNode = rObj as XMLNode;
				CDebugRule.Assert(rNode != null);

				foreach (object rObject in rNode["TEXT"] as XMLNodeList)
                {
					rNode = rObject as XMLNode;
					CDebugRule.Assert(rNode != null);

					UInt32 idxText = Convert.ToUInt32(rNode["@INDEX"]);

					CStaticText rStaticText = new CStaticText();
					CDebugRule.Assert(rStaticText != null);

					string sText = rNode["_text"] as string;
					// The pattern is a backslash followed by n as two characters; for example the
					// file text A\nB becomes A, a newline, then B. If the node gives no string,
					// sText is null and Replace throws.
					rStaticText.Text = sText.Replace("\\n", "\n");
                    
					if(m_mapData.ContainsKey(idxText))
						return CDebugRule.ErrorReturn(false);
                    
					m_mapData.Add(idxText, rStaticText);
				}
			}

			return true;
		}

		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn(strFileName, false);
		}

		public bool LookupData(uint idxText, ref CStaticText rStaticText)
		{
			if(!m_mapData.ContainsKey((object)idxText))
				return false;

			rStaticText = m_mapData[(object)idxText] as CStaticText;
			return true;
		}

		///
		///	Data Members
		///
		private Hashtable m_mapData = new Hashtable();
	}
}
