/*
 * Loads recruit display text from XML into a Hashtable keyed by each KIND element's uint INDEX.
 * ReadData fills a CRecruitText with a name, an introduction and several numeric indexes, taken
 * from each property's element text. Property names it does not know are skipped rather than
 * rejected. Load returns false on a repeated index, and LookupData returns the stored instance.
 */
namespace ION.Share
{
	using System;
	using System.Collections;
	using ION.Engine;
	using ION.Rule;

	public class CRecruitText
	{
		private uint	m_iconRecruit;
		private string	m_strName;
		private string	m_strIntroduction;
        /// <summary>
        /// These public fields are filled by PROP_MARK, PROP_TAG and PROP_FIGURE, and stay 0 when
        /// those properties are missing.
        /// </summary>
        public uint idxSaleMark;
        public uint idxTagMark;
        public uint idxFigure;
        public CRecruitText ()
		{
		}

		#region Method
		public uint RecruitIcon
		{
			get { return m_iconRecruit; }
			set { m_iconRecruit = value; }
		}

		public string Name
		{
			get { return m_strName; }
			set { m_strName = value; }
		}

		public string Introduction
		{
			get { return m_strIntroduction; }
			set { m_strIntroduction = value; }
		}
		#endregion
	}

	public class CRecruitTextTable : ITable
	{
		private Hashtable m_mapData = new Hashtable ();

		public CRecruitTextTable ()
		{
		}
		public bool Load (string strFileName)
		{
			string strBuffer = CPathRule.ReadText (strFileName);

			XMLParser xmlParser = new XMLParser ();
			CDebugRule.Assert (xmlParser != null);

			XMLNode xmlRoot = xmlParser.Parse (strBuffer);

			XMLNode Node = null;
			foreach (XMLNode node2 in xmlRoot["RECRUIT_TEXT_TREE"] as XMLNodeList)
			{
				Node = node2 as XMLNode;
				CDebugRule.Assert (Node != null);

				foreach (XMLNode node1 in Node["KIND"] as XMLNodeList)
				{
					Node = node1 as XMLNode;
					CDebugRule.Assert (Node != null);

					// The key is a boxed uint, so LookupData must be given a uint.
					uint uRecruitIndex = Convert.ToUInt32 (Node["@INDEX"]);

					CRecruitText rRecruitText = new CRecruitText ();
					CDebugRule.Assert (rRecruitText != null);

					if (!ReadData (Node["PROPERTY"] as XMLNodeList, rRecruitText))
					{
						return CDebugRule.ErrorReturn<bool> (false);
					}

					if (m_mapData.ContainsKey (uRecruitIndex))
					{
						return CDebugRule.ErrorReturn<bool> (false);
					}

					m_mapData.Add (uRecruitIndex, rRecruitText);
				}
			}
			return true;
		}

		public bool Save (string strFileName)
		{
			return CDebugRule.ErrorReturn<bool> (strFileName, false);
		}

		public bool LookupData (uint idxKind, ref CRecruitText rRecruitText)
		{
			if (!m_mapData.ContainsKey (idxKind))
			{
				return false;
			}
			rRecruitText = m_mapData[idxKind] as CRecruitText;
			return true;
		}

		protected bool ReadData(XMLNodeList rNodeList, CRecruitText rRecruitText)
		{
			XMLNode cNode = null;
			string strAttr = string.Empty;

			// Unlike the other tables, the values here come from each PROPERTY element's text
			// (_text), not from attributes.
			foreach (XMLNode node in rNodeList)
			{
			    cNode = node as XMLNode;
			    CDebugRule.Assert (cNode != null);

			    strAttr = cNode["@NAME"] as string;

			    // Names are matched as plain strings, without Enum.Parse. Because of this, a name
			    // outside any enum does not throw here.
			    switch (strAttr)
			    {
			    case "PROP_NAME":
			    {
			        rRecruitText.Name = cNode["_text"] as string;
			    } break;
			    case "PROP_ICON":
			    {
			        // Convert.ToUInt32 throws a FormatException when the text is not a number, and
			        // that exception escapes Load.
			        rRecruitText.RecruitIcon = Convert.ToUInt32 (cNode["_text"] as string);
			    } break;
			    case "PROP_INTRODUCTION":
			    {
			        rRecruitText.Introduction = cNode["_text"] as string;
			    } break;
                case "PROP_TAG":
			    { 
                    rRecruitText.idxTagMark = Convert.ToUInt32(cNode["_text"] as string);
			    }break;
                case "PROP_MARK":
			    { 
                    rRecruitText.idxSaleMark = Convert.ToUInt32(cNode["_text"] as string);
			    }break;
                case "PROP_FIGURE":
			    {
                    rRecruitText.idxFigure = Convert.ToUInt32(cNode["_text"] as string);
		        }break;

                // Unrecognised property names are skipped, so they never fail the load.
                default:
                {
                }break;
                
			    }
			}
			return true;
		}
	}
}
