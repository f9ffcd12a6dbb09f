namespace ION.Simulation
{
    /// <summary>
    /// The abilities of a recruited avatar: the base attack, magic, defence and health of its kind
    /// (nC*) and the totals with its items (nT*, uTH).
    /// </summary>
    public class CAvatarAbilityData
    {
        public int nCAP = 0;
        public int nCMP = 0;
        public int nCDP = 0;
        public int nCH = 0;

        public int nTAP = 0;
        public int nTMP = 0;
        public int nTDP = 0;
        public int uTH = 0;
    }
}
