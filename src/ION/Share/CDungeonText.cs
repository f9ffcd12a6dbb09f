/*
 * Defines the text data for dungeons in three nested levels: a dungeon holds rooms keyed by room
 * index, and a room holds stages keyed by stage index. Every level shares a name and description
 * from CDataTextBase. CDungeonTextTable builds the tree while loading, adding stages to a room and
 * rooms to a dungeon through AddData, which refuses repeated indexes. Lookups return false and
 * leave the ref argument untouched when an index is absent.
 */
namespace ION.Share {
    using System;
    using System.Collections;
    using System.Collections.Generic;

    // Class Definition
    public class CDataTextBase {

        // Variables in class declaration
        private string m_Name;
        private string m_Desciption;

        // Class Constructor
        public CDataTextBase() {
        }

        public string Name {
            get {
                return m_Name;
            }

            set {
                m_Name = value;
            }
        }

        public string Description {
            get {
                return m_Desciption;
            }

            set {
                m_Desciption = value;
            }
        }

    }

    public class CDungeonStageText : CDataTextBase {

        // Variables in class declaration
        private uint m_BossIndex;
        private float m_BossScale;
        /// <summary>
        /// Filled in file order by CDungeonTextTable.ReadStage, with one entry per TALK node.
        /// </summary>
        public List<string> TalkList = new List<string>();

        // Class Constructor
        public CDungeonStageText() {
        }

        // Accessor / Modifier
        public uint BossIndex {
            get {
                return m_BossIndex;
            }

            set {
                m_BossIndex = value;
            }
        }

        public float BossScale {
            get {
                return m_BossScale;
            }

            set {
                m_BossScale = value;
            }
        }
    }

    public class CDungeonRoomText : CDataTextBase {

        // Variables in class declaration
        public uint idxArea;
        /// <summary>
        /// CDungeonTextTable.LookupDungeonIndex matches a requested area against either idxArea or
        /// idxArea2.
        /// </summary>
        public uint idxArea2;

        private uint m_IconBoss;
        /// <summary>
        /// Holds the largest stage index added so far, not a count, and is 0 until a stage is
        /// added.
        /// </summary>
        private uint m_idxStageMax;
        private Hashtable m_mapData = new Hashtable();

        // Class Constructor
        public CDungeonRoomText() {
        }

        public uint BossIcon {
            get {
                return m_IconBoss;
            }
            set {
                m_IconBoss = value;
            }
        }

        public uint StageMax {
            get {
                return m_idxStageMax;
            }
        }

        // Methods
        public bool AddData(uint idxStage, CDungeonStageText rStageText) {

            // A repeated stage is refused before StageMax is touched, so a rejected add leaves it
            // as it was.
            if (m_mapData.ContainsKey(idxStage)) {
                return false;
            }

            m_mapData.Add(idxStage, rStageText);
            // Stages 1, 2 and 5 give StageMax 5 even though only three stages exist.
            m_idxStageMax = Math.Max(m_idxStageMax, idxStage);

            return true;
        }

        public bool LookupData(uint idxStage, ref CDungeonStageText rStageText) {

            if (m_mapData.ContainsKey(idxStage) == false) {
                return false;
            }

            rStageText = m_mapData[idxStage] as CDungeonStageText;

            return true;
        }
    }

    public class CDungeonText : CDataTextBase {

        // Variables in class declaration
        private uint m_IconMap;
        private uint m_IconSmallMap;
        private DUNGEON_TYPE m_eDungeonType;
        private Hashtable m_mapData = new Hashtable();

        // Class Constructor
        public CDungeonText() {
        }

        public uint MapIcon {
            get {
                return m_IconMap;
            }

            set {
                m_IconMap = value;
            }
        }

        public uint SmallMapIcon {
            get {
                return m_IconSmallMap;
            }

            set {
                m_IconSmallMap = value;
            }
        }

        /// <summary>
        /// Entries have a uint room key and a CDungeonRoomText value, walked in Hashtable order
        /// rather than by room index.
        /// </summary>
        public IDictionaryEnumerator Enumer {

            get {
                return m_mapData.GetEnumerator();
            }
        }

        /// <summary>
        /// A live view of the rooms map, so rooms added later appear in it.
        /// </summary>
        public ICollection Values {
            get {
                return m_mapData.Values;
            }
        }

        public bool IsEventDungeon {

            get {
                return m_eDungeonType == DUNGEON_TYPE.EVENT;
            }
        }

        public DUNGEON_TYPE DungeonType {
            get {
                return m_eDungeonType;
            }
            set {
                m_eDungeonType = value;
            }
        }

        // Class methods //
        public bool AddData(uint idxRoom, CDungeonRoomText rRoomText) {

            // Rejects a repeated room index and keeps the first room. CDungeonTextTable.ReadRoom
            // treats the false return as a load failure.
            if (m_mapData.ContainsKey(idxRoom)) {
                return false;
            }

            m_mapData.Add(idxRoom, rRoomText);

            return true;
        }

        public bool LookupData(uint idxRoom, ref CDungeonRoomText rRoomText) {

            if (m_mapData.ContainsKey(idxRoom) == false) {
                return false;
            }

            rRoomText = m_mapData[idxRoom] as CDungeonRoomText;

            return true;
        }

    } // endclass CDungeonText

} // endnamespace ION.Share			
