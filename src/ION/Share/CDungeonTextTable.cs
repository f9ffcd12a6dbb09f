/*
 * Loads dungeon text from an XML file into a tree of CDungeonText, CDungeonRoomText and
 * CDungeonStageText objects, keyed at the top by dungeon index. It answers lookups by dungeon, by
 * dungeon and room, or by area. Load handles each DUNGEON node under DUNGEON_TEXT_TREE, ReadRoom
 * handles each ROOM beneath it, and ReadStage handles each STAGE beneath a room. Each level fills
 * its own fields through ReadString, and an object is attached to its parent only after its
 * children have loaded. A repeated index at any level, or a failure below, stops the load, and
 * whatever was attached before stays.
 */
namespace ION.Share {
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using ION.Rule;
    using ION.Engine;

    // Class definition //
    public class CDungeonTextTable : ITable {

        // Variables in class declaration
        private Hashtable m_mapData = new Hashtable();

        // Class Constructor //
        public CDungeonTextTable() {
        }

        // Accessors and Modifiers
        public ICollection Keys {
            // A live key collection of boxed uint dungeon indexes, in Hashtable order.
            get {
                return m_mapData.Keys;
            }
        }

        // load file pase
        public bool Load(string strFileName) {

            string strText = CPathRule.ReadText(strFileName);

            XMLParser rParser = new XMLParser();
            CDebugRule.Assert(rParser != null);
            XMLNode rRoot = rParser.Parse(strText);

            XMLNode rNode = null;

            XMLNodeList rAreaTree = rRoot["DUNGEON_TEXT_TREE"] as XMLNodeList;
            foreach (XMLNode rArea in rAreaTree) {
                rNode = rArea as XMLNode;
                CDebugRule.Assert(rNode != null);

                // The inner list is fetched once before rNode is reassigned in the body, so
                // reusing the variable does not change the walk.
                foreach (XMLNode rDungeon in rNode["DUNGEON"] as XMLNodeList) {
                    rNode = rDungeon as XMLNode;
                    CDebugRule.Assert(rNode != null);

                    uint idxDungeon = Convert.ToUInt32(rNode["@INDEX"]);

                    CDungeonText rDungeonText = new CDungeonText();
                    CDebugRule.Assert(rDungeonText != null);

                    // One buffer serves every field of this dungeon; ReadString overwrites it only
                    // when its list holds nodes.
                    string retString = string.Empty;
                    if (ReadString(rNode["NAME"] as XMLNodeList, ref retString)) {
                        // Line breaks are stored in the file as a backslash followed by n, and
                        // Replace turns each pair into a real newline, so that text displays on
                        // two lines.
                        rDungeonText.Name = retString.Replace("\\n", "\n");
                    }
                    if (ReadString(rNode["DESCRIPTION"] as XMLNodeList, ref retString)) {
                        rDungeonText.Description = retString.Replace("\\n", "\n");
                    }
                    if (true == ReadString(rNode["MAP_ICON"] as XMLNodeList, ref retString)) {
                        // uint.Parse throws on empty, negative or non-numeric text, so a bad icon
                        // value ends Load with an exception rather than a false return.
                        rDungeonText.MapIcon = uint.Parse(retString);
                    }
                    if (true == ReadString(rNode["SMALL_MAP_ICON"] as XMLNodeList, ref retString)) {
                        rDungeonText.SmallMapIcon = uint.Parse(retString);
                    }
                    if (true == ReadString(rNode["DUNGEON_TYPE"] as XMLNodeList, ref retString)) {
                        // Enum.Parse throws on a name that is not a DUNGEON_TYPE member. Without a
                        // DUNGEON_TYPE node the dungeon keeps the type's default value.
                        rDungeonText.DungeonType
                                = (DUNGEON_TYPE)Enum.Parse(typeof(DUNGEON_TYPE), retString);
                    }

                    // Rooms are read before the duplicate check below, so a repeated dungeon index
                    // fails only after its rooms have parsed.
                    if (false == ReadRoom(rNode["ROOM"] as XMLNodeList, idxDungeon, rDungeonText)) {
                        return CDebugRule.ErrorReturn<bool>(false);
                    }

                    if (true == m_mapData.ContainsKey(idxDungeon)) {
                        return CDebugRule.ErrorReturn<bool>(false);
                    }
                    m_mapData.Add(idxDungeon, rDungeonText);
                }
            }
            return true;
        }

        public bool Save(string strFileName) {

            return CDebugRule.ErrorReturn(strFileName, false);
        }

        public bool LookupData(uint idxDungeon, ref CDungeonText rDungeonText) {
            if (m_mapData.ContainsKey(idxDungeon) == false) {
                return false;
            }

            rDungeonText = m_mapData[idxDungeon] as CDungeonText;

            return true;
        }

        /// <summary>
        /// Looks up the dungeon first, then its room. It returns false when either is missing, and
        /// rRoomText is written only when both exist.
        /// </summary>
        public bool LookupData(uint idxDungeon, uint idxRoom
                                            , ref CDungeonRoomText rRoomText) {

            CDungeonText rDungeonText = null;
            if (LookupData(idxDungeon, ref rDungeonText)) {
                return rDungeonText.LookupData(idxRoom, ref rRoomText);
            }

            return false;
        }

        /// <summary>
        /// A linear scan over every dungeon and room that returns the first room whose idxArea or
        /// idxArea2 equals idxArea. Both maps are walked in Hashtable order, so when several rooms
        /// share an area, which one wins is unspecified.
        /// </summary>
        public bool LookupDungeonIndex(uint idxArea, ref uint rDungeonIndex
                                                   , ref uint rRoomIndex) {
            foreach (DictionaryEntry rDaungeonEntry in m_mapData) {
                // Both ref arguments are written as the scan goes, so on a false return they hold
                // keys from the scan rather than the caller's values, unless the table is empty.
                rDungeonIndex = (uint)rDaungeonEntry.Key;

                CDungeonText rDungeonText = rDaungeonEntry.Value as CDungeonText;
                IDictionaryEnumerator rIter = rDungeonText.Enumer;
                while (rIter.MoveNext() == true) {
                    DictionaryEntry rRoomEntry = rIter.Entry;
                    rRoomIndex = (uint)rRoomEntry.Key;
                    CDungeonRoomText rRoomText = rRoomEntry.Value as CDungeonRoomText;

                    if( rRoomText.idxArea == idxArea ||
                        rRoomText.idxArea2 == idxArea) {
                        return true;
                    }
                }
            }

            return false;
        }

        // class methods //
        protected bool ReadRoom(XMLNodeList rNodeList, uint idxDungeon, CDungeonText rDungeonText) {

            foreach (XMLNode rRoom in rNodeList) {
                XMLNode rNode = rRoom as XMLNode;
                CDebugRule.Assert(rNode != null);

                // The ROOM node's INDEX attribute becomes the key in the dungeon's room map.
                uint idxRoom = Convert.ToUInt32(rNode["@INDEX"]);

                CDungeonRoomText rRoomText = new CDungeonRoomText();
                CDebugRule.Assert(rRoomText != null);

                string retString = string.Empty;
                if (ReadString(rNode["NAME"] as XMLNodeList, ref retString)) {
                    rRoomText.Name = retString.Replace("\\n", "\n");
                }
                if (ReadString(rNode["DESCRIPTION"] as XMLNodeList, ref retString)) {
                    rRoomText.Description = retString.Replace("\\n", "\n");
                }
                // AREA and AREA2 are optional; a room without them keeps 0 in the matching field.
                if( ReadString( rNode["AREA"] as XMLNodeList, ref retString ) ) {
                    rRoomText.idxArea = uint.Parse(retString);
                }
                if (ReadString(rNode["AREA2"] as XMLNodeList, ref retString)) {
                    rRoomText.idxArea2 = uint.Parse(retString);
                }
                if (true == ReadString(rNode["BOSS_ICON"] as XMLNodeList, ref retString)) {
                    rRoomText.BossIcon = uint.Parse(retString);
                }

                // Stages load into the room before the room is added to the dungeon, so a stage
                // failure leaves the room out.
                if (false == ReadStage(rNode["STAGE"] as XMLNodeList
                                      , idxDungeon, idxRoom, rRoomText)) {
                    return CDebugRule.ErrorReturn<bool>(false);
                }

                // AddData refuses a room index already present in this dungeon, and that fails the
                // whole load.
                if (false == rDungeonText.AddData(idxRoom, rRoomText)) {
                    return CDebugRule.ErrorReturn<bool>(false);
                }
            }

            return true;
        }

        protected bool ReadStage(XMLNodeList rNodeList, uint idxDungeon, uint idxRoom
                                                      , CDungeonRoomText rRoomText) {

            foreach (XMLNode rStage in rNodeList) {
                XMLNode rNode = rStage as XMLNode;
                CDebugRule.Assert(rNode != null);

                // Convert.ToUInt32 reads a missing INDEX, which arrives here as a null string, as
                // 0.
                uint nStageIndex = Convert.ToUInt32(rNode["@INDEX"] as string);

                CDungeonStageText rStageText = new CDungeonStageText();
                CDebugRule.Assert(rStageText != null);

                string retString = string.Empty;
                if (ReadString(rNode["NAME"] as XMLNodeList, ref retString)) {
                    rStageText.Name = retString.Replace("\\n", "\n");
                }
                if (ReadString(rNode["DESCRIPTION"] as XMLNodeList, ref retString)) {
                    rStageText.Description = retString.Replace("\\n", "\n");
                }
                if (true == ReadString(rNode["BOSS"] as XMLNodeList, ref retString)) {
                    // Convert.ToUInt32 throws FormatException on non-numeric text and
                    // OverflowException on negative values.
                    rStageText.BossIndex = Convert.ToUInt32(retString);
                }
                if (true == ReadString(rNode["BOSS_SCALE"] as XMLNodeList, ref retString)) {
                    // The invariant culture makes "1.5" parse the same under every locale.
                    rStageText.BossScale = Convert.ToSingle(retString, System.Globalization.CultureInfo.InvariantCulture);
                }

                // The return value is ignored, so a stage without TALK nodes keeps an empty
                // TalkList.
                ReadString(rNode["TALK"] as XMLNodeList, ref rStageText.TalkList);

                // A repeated stage index in a room fails the load. Otherwise the room's StageMax
                // rises to the largest index seen.
                if (false == rRoomText.AddData(nStageIndex, rStageText)) {
                    return CDebugRule.ErrorReturn<bool>(false);
                }
            }

            return true;
        }

        /// <summary>
        /// When several nodes are present, the last one wins. A null list, or a last node with no
        /// text, returns false; an empty list leaves retString unchanged.
        /// </summary>
        protected bool ReadString(XMLNodeList rNodeList, ref string retString) {
            if (rNodeList == null) {
                return false;
            }

            foreach (XMLNode rText in rNodeList) {
                XMLNode rNode = rText as XMLNode;
                CDebugRule.Assert(rNode != null);

                retString = rNode["_text"] as string;
            }

            return (retString != null);
        }

        /// <summary>
        /// Appends each node's text, in document order, to whatever the list already holds,
        /// including null for a node without text. It returns false only for a null list, and true
        /// even when the list is empty.
        /// </summary>
        protected bool ReadString(XMLNodeList rNodeList, ref List<string> stringList) {
            if (rNodeList == null) {
                return false;
            }

            foreach (XMLNode rText in rNodeList) {
                XMLNode rNode = rText as XMLNode;
                CDebugRule.Assert(rNode != null);

                string strTalk = rNode["_text"] as string;
                stringList.Add(strTalk);
            }


            return true;
        }
        
    } // endclass CDungeonTextTable

} // endnamespace ION.Share			
