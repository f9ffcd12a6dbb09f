/*
 * Loads one monster setting and one scenario-text setting per AREA node from an XML file, keyed by
 * the node's INDEX, and exposes them by lookup or by walking all entries. Load walks
 * DUNGEON_SCENARIO_TREE and each AREA under it, filling a new CDungeonScenario through ReadData
 * before storing it. Here property names are matched as raw strings, so unknown properties are
 * skipped rather than failing the load; only a repeated index stops it.
 */
namespace ION.Share {
    using System;
    using System.Collections;

    using ION.Rule;
    using ION.Engine;

    // Class definition //
    public class CDungeonScenarioTable : ITable {

        // Variables in class declaration
        private Hashtable m_mapData = new Hashtable();

        // Class Constructor
        public CDungeonScenarioTable() {
        }

        // Accessors and Modifiers
        public IDictionaryEnumerator Enumerator {
            // Each entry has a uint key and a CDungeonScenario value, and entries are visited in
            // Hashtable order rather than by index.
            get {
                return m_mapData.GetEnumerator();
            }
        }

        public bool Load(string strFileName) {

            string strText = CPathRule.ReadText(strFileName);

            XMLParser rParser = new XMLParser();
            CDebugRule.Assert(rParser != null);
            XMLNode rRoot = rParser.Parse(strText);

            XMLNode rNode = null;

            XMLNodeList rAreaTree = rRoot["DUNGEON_SCENARIO_TREE"] as XMLNodeList;
            foreach (XMLNode rArea in rAreaTree) {
                rNode = rArea as XMLNode;
                CDebugRule.Assert(rNode != null);

                foreach (XMLNode rDungeon in rNode["AREA"] as XMLNodeList) {
                    rNode = rDungeon as XMLNode;
                    CDebugRule.Assert(rNode != null);

                    uint idxRoom = Convert.ToUInt32(rNode["@INDEX"]);

                    CDungeonScenario rDungeonText = new CDungeonScenario();
                    CDebugRule.Assert(rDungeonText != null);
                    if (false == ReadData(rNode["PROPERTY"] as XMLNodeList, rDungeonText)) {
                        return CDebugRule.ErrorReturn(false);
                    }

                    // The first entry for an index is kept, and entries stored before a failure
                    // stay in the table.
                    if (true == m_mapData.ContainsKey(idxRoom)) {
                        return CDebugRule.ErrorReturn(false);
                    }
                    m_mapData.Add(idxRoom, rDungeonText);
                }
            }
            return true;
        }

        public bool Save(string strFileName) {

            return CDebugRule.ErrorReturn(strFileName, false);
        }

        /// <summary>
        /// idxArea is the same key that Load stores as idxRoom.
        /// </summary>
        public bool LookupData(uint idxArea, ref CDungeonScenario rDungeonScenario ) {
            if (m_mapData.ContainsKey(idxArea) == false) {
                return false;
            }

            rDungeonScenario = m_mapData[idxArea] as CDungeonScenario;

            return true;
        }

        protected bool ReadData(XMLNodeList rNodeList, CDungeonScenario rDungeonScenario) {

            XMLNode rNode = null;
            string strName = string.Empty;
            foreach (object obj in rNodeList) {
                rNode = obj as XMLNode;
                CDebugRule.Assert(rNode != null);
                strName = rNode["@NAME"] as string;

                // A name matching neither case leaves the scenario unchanged, so ReadData always
                // returns true. A repeated name overwrites the fields set by the earlier one.
                switch (strName) {
                    case "PROP_MONSTER":
                        rDungeonScenario.idxMonster = Convert.ToUInt32(rNode["@INDEX"] as string);
                        // Parsing with the invariant culture reads "1.5" the same on every
                        // machine, including one whose locale uses a comma as the decimal
                        // separator.
                        rDungeonScenario.fScaleMonster = Convert.ToSingle(rNode["@SCALE"] as string, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "PROP_SCENARO_TEXT":
                        rDungeonScenario.idxScenario = Convert.ToUInt32(rNode["@INDEX"] as string);
                        rDungeonScenario.fKeepTime = Convert.ToSingle(rNode["@KEEP_TIME"] as string, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                }
            }

            return true;
        }

    } // endclass CDungeonScenarioTable

} // endnamespace ION.Share			
