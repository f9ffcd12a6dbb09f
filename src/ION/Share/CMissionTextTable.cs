/*
 * Loads mission texts from an XML file into a table keyed by mission index, and answers lookups by
 * index. Load walks each MISSION_TEXT_TREE node and then each MISSION under it. For each mission
 * it fills a CMissionText from optional child elements through ReadString. It stops with false at
 * the first index already present, and the entries added before that stay in the table. LookupData
 * reads the Hashtable that Load fills, so it finds nothing until Load has run.
 */
using System;
using System.Collections;

namespace ION.Share
{
	public class CMissionTextTable : ITable
	{
		/// <summary>
		/// Keys are uint mission indices boxed into the Hashtable; values are CMissionText objects.
		/// </summary>
		Hashtable m_mapData = new Hashtable();
		
		#region - Constructions -

		public CMissionTextTable()
		{

		}
			
		#endregion

		#region - member variables -

		#endregion
		#region - member functions -

		public bool Load(string strFileName)
		{
			string strText = ION.Rule.CPathRule.ReadText(strFileName);

			ION.Engine.XMLParser cXMLParser = new ION.Engine.XMLParser();
			ION.Rule.CDebugRule.Assert(cXMLParser != null);

			ION.Engine.XMLNode cParentNode = cXMLParser.Parse(strText);
			ION.Engine.XMLNode cNode = null;

			//---------- 정보 파싱
			foreach ( ION.Engine.XMLNode childNode in  cParentNode[ "MISSION_TEXT_TREE" ] as ION.Engine.XMLNodeList )
			{
				cNode = childNode as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert(cNode != null);

				foreach (ION.Engine.XMLNode childChildNode in cNode["MISSION"] as ION.Engine.XMLNodeList)
				{
					// Reassigning cNode here does not disturb this loop, because the MISSION list
					// was fetched once when the foreach began.
					cNode = childChildNode as ION.Engine.XMLNode;
					ION.Rule.CDebugRule.Assert(cNode != null);
			
					// If the INDEX lookup yields null, Convert gives 0, so such missions all share
					// key 0.
					uint uIndex = Convert.ToUInt32(cNode["@INDEX"]);
					CMissionText cMissionText = new CMissionText();
					ION.Rule.CDebugRule.Assert(cMissionText != null);
					// strText2 is shared by every read below; ReadString leaves it unchanged when
					// a list is present but has no nodes, so it then still holds the previous
					// field's text.
					string strText2 = String.Empty;
					// The block runs exactly once; each element is optional and a missing one
					// leaves that field at its default.
					do
					{
						if (ReadString(cNode["NAME"] as ION.Engine.XMLNodeList, ref strText2))
						{
							cMissionText.Name = strText2;
						}

						if (ReadString(cNode["DESCRIPTION"] as ION.Engine.XMLNodeList, ref strText2))
						{
							// A literal backslash followed by n in the XML text becomes a real
							// line break, so A\nB shows on two lines.
							cMissionText.Description = strText2.Replace("\\n", "\n");;
						}

                        if (ReadString(cNode["DESCRIPTION2"] as ION.Engine.XMLNodeList, ref strText2))
                        {
                            cMissionText.Description2 = strText2.Replace("\\n", "\n"); ;
                        }

                        if (ReadString(cNode["ICON"] as ION.Engine.XMLNodeList, ref strText2))
						{
							// UInt32.Parse throws on text that is not a whole non-negative number,
							// which ends Load with an exception rather than false.
							cMissionText.IconIndex = UInt32.Parse(strText2);
						}

                        //avatar upgrade value
                        if (ReadString(cNode["AVATAR_UPGRADE_SERIES"] as ION.Engine.XMLNodeList, ref strText2))
                        {
                            cMissionText.AvatarUpgradeSeries = Convert.ToUInt32(strText2);
                        }

                        if (ReadString(cNode["EVENT"] as ION.Engine.XMLNodeList, ref strText2))
                        {
                            // Boolean.Parse accepts True or False in any letter case and throws on
                            // anything else.
                            cMissionText.IsEvent = Boolean.Parse(strText2);
                        }

					} while (false);

					// Duplicate index: Load returns false here, but missions added earlier stay in
					// the table.
					if (m_mapData.ContainsKey(uIndex))
					{
						return ION.Rule.CDebugRule.ErrorReturn<bool>(false);
					}
					m_mapData.Add(uIndex, cMissionText);
				}
			}

			return true;
		}

		public bool Save(string strFileName)
		{
			return ION.Rule.CDebugRule.ErrorReturn<bool>(strFileName, false);
		}

        /// <summary>
        /// On a miss it returns false and leaves rMissionText as the caller passed it.
        /// </summary>
        public bool LookupData(uint idxMission, ref CMissionText rMissionText)
		{
            if (!m_mapData.ContainsKey(idxMission))
			{
				return false;
			}
            rMissionText = m_mapData[idxMission] as CMissionText;
			return true;
		}

		/// <summary>
		/// Returns true whenever the list exists, copying the _text of its first node only; a null
		/// list, meaning the element is absent, returns false and leaves retString as it was.
		/// </summary>
		protected bool ReadString(ION.Engine.XMLNodeList rNodeList, ref string retString)
		{
			if (rNodeList == null)
			{
				return false;
			}

			ION.Engine.XMLNode rNode = null;
			foreach (ION.Engine.XMLNode childNode in rNodeList)
			{
				rNode = childNode as ION.Engine.XMLNode;
				ION.Rule.CDebugRule.Assert(rNode != null);

				retString = rNode["_text"] as String;
				break;
			}
			return true;
		}
		#endregion
	};
};
