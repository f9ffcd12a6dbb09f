/*
 * Loads tip strings from XML into a list and hands out one at random through RandomTip. Load reads
 * TIP_TEXT_TREE and each TIP's inner text in file order. The INDEX attribute is read but neither
 * stored nor checked for repeats.
 */
using System;
using System.Collections;
using ION.Rule;
using ION.Engine;

namespace ION.Share
{
	public class CTipTextTable : ITable
	{
		///
		///	Constructors and destructor.
		///
		public CTipTextTable() {}

		///
		///	Public function.
		///
		public CTipText RandomTip
		{
			get
			{
				// An empty table, such as one before Load, yields null.
				if (m_listData.Count <= 0)
					return null;
            
				if (m_listData.Count == 1)
				{
					return m_listData[0] as CTipText;
				}
				else
				{
					Random rNum = new Random();
					CDebugRule.Assert(rNum != null);

					// The upper bound is exclusive, so with three tips the index is 0, 1 or 2.
					int uIndex = rNum.Next(0, m_listData.Count);

					return m_listData[uIndex] as CTipText;
				}
			}
		}

		public bool Load(string strFileName)
		{
			string strXml = CPathRule.ReadText(strFileName);

			XMLParser rParser = new XMLParser();
			CDebugRule.Assert(rParser != null);

			XMLNode rRoot = rParser.Parse(strXml);
			XMLNode rNode = null;
			foreach (object rObj in rRoot["TIP_TEXT_TREE"] as XMLNodeList)
            {
				rNode = rObj as XMLNode;
				CDebugRule.Assert(rNode != null);

				foreach (object rObject in rNode["TIP"] as XMLNodeList)
                {
					rNode = rObject as XMLNode;
					CDebugRule.Assert(rNode != null);

					UInt32 idxItem = Convert.ToUInt32(rNode["@INDEX"]);

					CTipText rTipText = new CTipText();
					CDebugRule.Assert(rTipText != null);

					rTipText.Tip = rNode["_text"] as string;
					m_listData.Add(rTipText);
				}
			}
            
			return true;
		}

		public bool Save(string strFileName)
		{
			return CDebugRule.ErrorReturn(strFileName, false);
		}

		///
		///	Data Members
		///
		private ArrayList m_listData = new ArrayList();
	}
}
