/*
 * Loads lines of monster talk grouped by group index from XML and hands them out by group and
 * position. Load walks MONSTER_TALK_TEXT_TREE, then each GROUP and each TALK in it, keeping the
 * talks in file order. It fails on a repeated group index and sets the static This once the whole
 * file has parsed. FindTalkList gives the whole list for a group. FindTalkText picks one entry,
 * wrapping an index past the end back into the list.
 */
using System;
using System.Collections.Generic;

namespace ION.Share
{
    public class CMonsterTalkText
    {
        //--------------------------------------------
        #region - Constructions -
        
        #endregion

        #region - member variables -

        string m_strDescription;

        #endregion

        public CMonsterTalkText()
        {

        }

        public string Description
        {
            get { return m_strDescription; }
            set { m_strDescription = value; }
        }
    
    };

    public class CMonsterTalkTextTable : ITable
    {
        #region - Constructions -

        public static CMonsterTalkTextTable This = null;

        #endregion

        #region - member variables -

        /// <summary>
        /// Maps a group index to its talks in file order; a GROUP with no TALK elements maps to an
        /// empty list.
        /// </summary>
        Dictionary<uint, List<CMonsterTalkText >> m_mapData = new Dictionary<uint, List<CMonsterTalkText >>();
        
        #endregion
		
        #region - member functions -

        public CMonsterTalkTextTable()
        {

        }
        public bool Load(string strFileName)
        {
            string strText = ION.Rule.CPathRule.ReadText(strFileName);

            ION.Engine.XMLParser cXMLParser = new ION.Engine.XMLParser();
            ION.Rule.CDebugRule.Assert(cXMLParser != null);

            ION.Engine.XMLNode cParentNode = cXMLParser.Parse(strText);
            ION.Engine.XMLNode cNode = null;
            
            //---------- 정보 파싱
            foreach (ION.Engine.XMLNode childNode in  cParentNode[ "MONSTER_TALK_TEXT_TREE" ] as ION.Engine.XMLNodeList )
            {
                cNode = childNode as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(cNode != null);

                if( cNode[ "GROUP" ] as ION.Engine.XMLNodeList != null )
                {
                    foreach (ION.Engine.XMLNode childChildNode in cNode["GROUP"] as ION.Engine.XMLNodeList)
                    {
                        ION.Engine.XMLNode rChildChildNode = childChildNode as ION.Engine.XMLNode;
                        ION.Rule.CDebugRule.Assert(rChildChildNode != null);

                        uint uIndex = Convert.ToUInt32(rChildChildNode["@INDEX"]);
                        if (m_mapData.ContainsKey(uIndex))
                        {
                            return ION.Rule.CDebugRule.ErrorReturn<bool>("MonsterTalkText GROUP_INDEX dupulicated. : " + uIndex, false);
                        }

                        List<CMonsterTalkText> rList = new List<CMonsterTalkText>();
                        // The list is stored before its talks are read, so the entries below go
                        // into the list that is already in the table.
                        m_mapData.Add(uIndex, rList);

                        if (rChildChildNode["TALK"] as ION.Engine.XMLNodeList != null)
                        {
                            foreach (ION.Engine.XMLNode grandChildChild in rChildChildNode["TALK"] as ION.Engine.XMLNodeList)
                            {
                                ION.Engine.XMLNode rGrandChildChildNode = grandChildChild as ION.Engine.XMLNode;
                                CMonsterTalkText rText = new CMonsterTalkText();
                                // Description is null when the TALK element yields no text string.
                                rText.Description = rGrandChildChildNode["_text"] as string;
                                rList.Add(rText);
                            }
                        }
                    }
                }
            }

            // Set only after every group has been read; on a duplicate the earlier return leaves
            // This unchanged.
            This = this;

            return true;
        }

        public bool Save(string strFileName)
        {
            return ION.Rule.CDebugRule.ErrorReturn<bool>(strFileName, false);
        }

        /// <summary>
        /// Returns the stored list itself, so any change a caller makes to it changes the table;
        /// returns null for an unknown group.
        /// </summary>
        public List<CMonsterTalkText> FindTalkList(uint idxGroup)
        {
            if (m_mapData.ContainsKey(idxGroup))
                return m_mapData[idxGroup];

            return null;
        }

        /// <summary>
        /// A negative index, or an empty or unknown group, gives null. An index at or past the
        /// count wraps: with 3 talks, nIndex 7 becomes 7 % 3 = 1, which is the second talk.
        /// </summary>
        public CMonsterTalkText FindTalkText(uint idxGroup, int nIndex)
        {
            if (m_mapData.ContainsKey(idxGroup) && nIndex>=0)
            {
                if (m_mapData[idxGroup].Count == 0)
                    return null;

                if (m_mapData[idxGroup].Count <= nIndex)
                    nIndex %= m_mapData[idxGroup].Count;

                return m_mapData[idxGroup][nIndex];
            }

            return null;
        }

        #endregion
    };
};
