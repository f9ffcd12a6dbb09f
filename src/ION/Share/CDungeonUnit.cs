namespace ION.Share {
    using System.Collections.Generic;

    // Class Definition //

    public class CDungeonUnit {

        // Variables in class declaration //
        private List<uint> m_ltArea = new List<uint>();

        // Class Constructor
        public CDungeonUnit() {
        }

        /// <summary>
        /// Returns the live list, which ReadData appends to directly.
        /// </summary>
        public List<uint> AreaList {
            get {
                return m_ltArea;
            }
        }
    } // endclass CDungeonUnit

} // endnamespace ION.Share			
