namespace ION.Share {
    // Class Definition
    public class CDungeonScenario {

        // Variables in class declaration
        public uint idxMonster;
        public float fScaleMonster;

        public uint idxScenario;
        public float fKeepTime;

        // Class Constructor
        public CDungeonScenario() {
        }

    } // endclass CDungeonScenario

} // endnamespace ION.Share
