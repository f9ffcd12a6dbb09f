/*
 * Holds three plain goal records, each only a set of index fields with getters and setters and no
 * checks: an area to travel to, a dungeon room to clear, and a kind of mob with a count to hunt.
 */
namespace ION.Share {
    //Goal
    public class CAvatarTravelGoal {
        private uint m_idxArea;

        public CAvatarTravelGoal() {
        }

        public uint AreaIndex {
            get {
                return m_idxArea;
            }
            set {
                m_idxArea = value;
            }
        }

    } //endclass CAvatarTravelGoal

    /// <summary>
    /// The dungeon and room indexes are stored independently; nothing here checks that the room
    /// belongs to the dungeon.
    /// </summary>
    public class CDungeonClearGoal {
        private uint m_idxDungeon;
        private uint m_idxRoom;

        public CDungeonClearGoal() {
        }
        public uint DungeonIndex {
            get {
                return m_idxDungeon;
            }
            set {
                m_idxDungeon = value;
            }
        }
        public uint RoomIndex {
            get {
                return m_idxRoom;
            }
            set {
                m_idxRoom = value;
            }
        }

    } //endclass CDungeonClearGoal

    public class CMobHuntingGoal {
        private uint m_idxKind;
        private int m_nNumber;

        public CMobHuntingGoal() {
        }

        public uint KindIndex {
            get {
                return m_idxKind;
            }
            set {
                m_idxKind = value;
            }
        }

        /// <summary>
        /// Number is a signed int with no range check, so zero or negative counts are stored as
        /// given.
        /// </summary>
        public int Number {
            get {
                return m_nNumber;
            }
            set {
                m_nNumber = value;
            }
        }
    } //endclass CMobHuntingGoal

} // endnamespace ION.Share
