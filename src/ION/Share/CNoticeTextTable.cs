/*
 * Holds notice texts and two time values read from XML, and returns one notice at random. Load
 * walks each NOTICE_TEXT_TREE node and its PROPERTY elements, choosing by the NAME attribute.
 * OPEN_TIME and CLOSE_TIME set the times, each NOTICE_TEXT appends a CNoticeText, and any other
 * name is ignored. Load appends to the list rather than clearing it, and RandomNotice draws from
 * whatever the list holds.
 */
using System;
using System.Collections;

namespace ION.Share
{
	public class CNoticeText
	{
		//--------------------------------------------
		#region - Constructions -
		
		#endregion

		#region - member variables -

		string m_strNotice;

		#endregion

		//--------------------------------------------
		#region - member functions -

		public CNoticeText()
		{

		}

		public string Notice
		{
			get { return m_strNotice; }
			set { m_strNotice = value; }
		}
		#endregion

	};

	public class CNoticeTextTable : ITable
	{
		//--------------------------------------------
		#region - Constructions -
		
		#endregion

		#region - member variables -
	
		float m_fOpenTime;
		/// <summary>
		/// Both times stay 0 when the file has no matching property; a later property with the same
		/// name overwrites an earlier one.
		/// </summary>
		float m_fCloseTime;

		ArrayList m_listData = new ArrayList();
		#endregion

		//------------------------------------------------
		#region - Properties -

		public CNoticeText RandomNotice
		{
			get
			{
				// An empty list gives null, and a single notice is returned directly without
				// creating a Random.
				if (m_listData.Count <= 0)
				{
					return null;
				}

				if (m_listData.Count == 1)
				{
					return m_listData[0] as CNoticeText;
				}

				Random randValue = new Random();
				ION.Rule.CDebugRule.Assert(randValue != null);

				// The upper bound is exclusive, so with 4 notices the index is 0 to 3.
				int nIndex = randValue.Next(0, m_listData.Count);
				
				return    m_listData[ nIndex ] as CNoticeText;
			}
		}

		public float OpenTime
		{
			get { return m_fOpenTime; }
		}

		public float CloseTime
		{
			get { return m_fCloseTime; }
		}

		#endregion
		
		//------------------------------------------------
		#region - member functions -

		public bool Load(string strFileName)
		{
			string strText = ION.Rule.CPathRule.ReadText(strFileName);

			ION.Engine.XMLParser cXMLParser = new ION.Engine.XMLParser();
			ION.Rule.CDebugRule.Assert(cXMLParser != null);

			ION.Engine.XMLNode cParentNode = cXMLParser.Parse(strText);
			ION.Engine.XMLNode cNode = null;
			ION.Engine.XMLNode childNode = null;
			
			//---------- 정보 파싱
			foreach (ION.Engine.XMLNode childChildNode in cParentNode["NOTICE_TEXT_TREE"] as ION.Engine.XMLNodeList)
			{
				cNode = childChildNode as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert(cNode != null);

				foreach (ION.Engine.XMLNode childChildChildNode in cNode[ "PROPERTY" ] as ION.Engine.XMLNodeList)
				{
                    childNode = childChildChildNode as ION.Engine.XMLNode;
					ION.Rule.CDebugRule.Assert(childNode != null);
				
					string strPropertyName = childNode[ "@NAME" ] as String;
					switch (strPropertyName)
					{
						case "OPEN_TIME":
							// Invariant culture makes a value such as 2.5 parse the same on every
							// locale.
							m_fOpenTime = float.Parse(childNode["@VALUE"] as string, System.Globalization.CultureInfo.InvariantCulture);
							break;
						case "CLOSE_TIME":
							m_fCloseTime = float.Parse(childNode["@VALUE"] as string, System.Globalization.CultureInfo.InvariantCulture);
							break;
						case "NOTICE_TEXT":
							CNoticeText rNoticeText = new CNoticeText();
							ION.Rule.CDebugRule.Assert(rNoticeText != null);

							// The notice text comes from the VALUE attribute, not from the
							// element's inner text.
							rNoticeText.Notice = childNode["@VALUE"] as string;
							
							m_listData.Add( rNoticeText );
							break;
					}
				}
			}

			return true;
		}

		public bool Save(string strFileName)
		{
			return ION.Rule.CDebugRule.ErrorReturn<bool>(strFileName, false);
		}
		#endregion
	};
};
