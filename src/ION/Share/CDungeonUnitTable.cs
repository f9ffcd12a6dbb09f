/*
 * Loads exploration units from an XML file, each a list of area indexes keyed by its EXPLORATION
 * node's INDEX. It also remembers the largest index loaded as the exploration limit. Load walks
 * DUNGEON_UNIT_TREE and every EXPLORATION node, fills a CDungeonUnit from the PROPERTY children
 * through ReadData, stores it, and then raises the limit. LookupData_Limit reads the unit stored
 * under that limit, so it relies on Load having run first.
 */
namespace ION.Share {
    using System;
    using System.Collections;

    using ION.Rule;
    using ION.Engine;

    // Class definition //
    public class CDungeonUnitTable : ITable {

        // Variables in class declaration
        private uint m_ExplorationLimit = 0;
        private Hashtable m_mapData = new Hashtable();

        // Class Constructor
        public CDungeonUnitTable() {
        }

        /// <summary>
        /// The largest exploration index loaded, not a count: indexes 1, 4 and 2 give 4.
        /// </summary>
        public uint ExplorationLimit {
            get {
                // The limit stays 0 until Load stores an entry, so reading it before then fails
                // this check.
                CDebugRule.Assert(m_ExplorationLimit != 0);
                return m_ExplorationLimit;
            }
        }

        public bool Load(string strFileName) {

            string strText = CPathRule.ReadText(strFileName);

            XMLParser rParser = new XMLParser();
            CDebugRule.Assert(rParser != null);
            XMLNode rRoot = rParser.Parse(strText);

            XMLNode rNode = null;

            XMLNodeList rAreaTree = rRoot["DUNGEON_UNIT_TREE"] as XMLNodeList;
            foreach (XMLNode rArea in rAreaTree) {
                rNode = rArea as XMLNode;
                CDebugRule.Assert(rNode != null);

                foreach (XMLNode rExploration in rNode["EXPLORATION"] as XMLNodeList) {
                    rNode = rExploration as XMLNode;
                    CDebugRule.Assert(rNode != null);

                    uint idxExploration = Convert.ToUInt32(rNode["@INDEX"]);

                    CDungeonUnit rDungeonText = new CDungeonUnit();
                    CDebugRule.Assert(rDungeonText != null);
                    if (false == ReadData(rNode["PROPERTY"] as XMLNodeList, rDungeonText)) {
                        return CDebugRule.ErrorReturn<bool>(false);
                    }

                    // A repeated exploration index fails before both the add and the limit update
                    // below, so the first unit and the limit stay as they were.
                    if (true == m_mapData.ContainsKey(idxExploration)) {
                        return CDebugRule.ErrorReturn<bool>(false);
                    }
                    m_mapData.Add(idxExploration, rDungeonText);

                    // save limit
                    m_ExplorationLimit = Math.Max(idxExploration, m_ExplorationLimit);
                }
            }
            return true;
        }

        public bool Save(string strFileName) {

            return CDebugRule.ErrorReturn(strFileName, false);
        }

        public bool LookupData(uint idxExploration, ref CDungeonUnit rDungeonUnit) {
            if (m_mapData.ContainsKey(idxExploration) == false) {
                return false;
            }

            rDungeonUnit = m_mapData[idxExploration] as CDungeonUnit;

            return true;
        }

        public bool LookupData_Limit( ref CDungeonUnit rDungeonUnit) {
            // The limit is a key that Load stored, so this finds that unit once Load has added an
            // entry. The method returns true without checking the result.
            rDungeonUnit = m_mapData[ExplorationLimit] as CDungeonUnit;

            return true;
        }

        protected bool ReadData(XMLNodeList rNodeList, CDungeonUnit rDungeonUnit) {

            XMLNode rNode = null;
            string strName = string.Empty;
            PROPERTY_TYPE nPropName = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (object obj in rNodeList) {
                rNode = obj as XMLNode;
                CDebugRule.Assert(rNode != null);
                strName = rNode["@NAME"] as string;
                // Enum.Parse throws on a name outside PROPERTY_TYPE. A valid name other than
                // PROP_AREA reports failure through ErrorReturn.
                nPropName = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);

                switch (nPropName) {
                    case PROPERTY_TYPE.PROP_AREA: {
                            uint idxArea = Convert.ToUInt32(rNode["@INDEX"] as string);
                            // Each PROP_AREA appends in file order, so repeated area indexes are
                            // kept as separate entries.
                            rDungeonUnit.AreaList.Add(idxArea);
                        }
                        break;
                    default:
                        return CDebugRule.ErrorReturn(strName, false);
                }
            }

            return true;
        }

    } // endclass CDungeonUnitTable

} // endnamespace ION.Share			
