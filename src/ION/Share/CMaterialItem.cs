using ION.Rule;
using ION.Engine;

namespace ION.Share
{
    /// <summary>
    /// Material kind plus the enchant level range it applies to, as read by CMaterialItemTable.
    /// </summary>
    public class CMaterialItem
    {
        // member data
        private MATERIAL_TYPE m_eMaterialType;		// number
        /// <summary>
        /// Both levels stay 0 unless a PROP_ENCHANT property sets them.
        /// </summary>
        private int m_uMinLevel;					// level of min
        private int m_uMaxLevel;					// level of max

        // constructor
        public CMaterialItem()
        {
        }

        // property
        public MATERIAL_TYPE MaterialType { get { return m_eMaterialType; } set { m_eMaterialType = value; } }
        public int MinLevel { get { return m_uMinLevel; } set { m_uMinLevel = value; } }
        public int MaxLevel { get { return m_uMaxLevel; } set { m_uMaxLevel = value; } }
    }
} // namespace ION
