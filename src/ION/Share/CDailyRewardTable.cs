/*
 * Loads daily rewards from an XML file into a hash table keyed by each DAILY node's index, and
 * serves them by index or, through Iterator, as a key-sorted list. Load walks DAILY_REWARD_TREE
 * and then every DAILY node under it. For each one it fills a fresh CDailyReward from the PROPERTY
 * children through ReadData, and only then stores it. A bad property or a repeated index stops the
 * load, and entries stored before that point stay in the table.
 */
namespace ION.Share {
    using System;
    using System.Collections;

    using ION.Rule;
    using ION.Engine;

    public class CDailyRewardTable : ITable {

        // Variables in class declaration
        private Hashtable m_mapData = new Hashtable();

        // Class Constructor
        public CDailyRewardTable() {
        }

        // Methods
        public CDailyRewardIterator Iterator() {
            // The iterator copies the table as it is now, so rewards loaded afterwards need a new
            // call.
            return new CDailyRewardIterator(m_mapData);
        }

        public bool Load(string strFileName) {
            string strText = CPathRule.ReadText(strFileName);

            XMLParser rParser = new XMLParser();
            CDebugRule.Assert(rParser != null);
            XMLNode rRoot = rParser.Parse(strText);

            XMLNode rNode = null;

            XMLNodeList rAreaTree = rRoot["DAILY_REWARD_TREE"] as XMLNodeList;
            foreach (XMLNode rArea in rAreaTree) {
                rNode = rArea as XMLNode;
                CDebugRule.Assert(rNode != null);

                // The list for the inner foreach is taken once before the body runs, so reusing
                // rNode for each DAILY node does not change which nodes are walked.
                foreach (XMLNode rDaily in rNode["DAILY"] as XMLNodeList) {
                    rNode = rDaily as XMLNode;
                    CDebugRule.Assert(rNode != null);

                    uint idxDaily = Convert.ToUInt32(rNode["@INDEX"]);

                    CDailyReward rDailyReward = new CDailyReward();
                    CDebugRule.Assert(rDailyReward != null);
                    if (false == ReadData(rNode["PROPERTY"] as XMLNodeList, rDailyReward)) {
                        return CDebugRule.ErrorReturn(false);
                    }

                    // The index is checked after ReadData, so a duplicate is caught only once its
                    // properties have parsed. The first reward with that index is the one kept.
                    if (true == m_mapData.ContainsKey(idxDaily)) {
                        return CDebugRule.ErrorReturn(false);
                    }

                    m_mapData.Add(idxDaily, rDailyReward);
                }
            }

            return true;
        }

        public bool Save(String strFileName) {

            return CDebugRule.ErrorReturn(strFileName, false);
        }

        public bool LookupData(uint idxDaily, ref CDailyReward rDailyReward) {

            // On a miss the ref argument is left as the caller passed it.
            if (false == m_mapData.ContainsKey(idxDaily)) {
                return false;
            }

            rDailyReward = m_mapData[idxDaily] as CDailyReward;

            return true;
        }

        // class methods
        protected bool ReadData(XMLNodeList rNodeList, CDailyReward rDailyReward) {

            XMLNode rNode = null;
            string strName = string.Empty;
            PROPERTY_TYPE nPropName = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (object obj in rNodeList) {
                rNode = obj as XMLNode;
                CDebugRule.Assert(rNode != null);
                strName = rNode["@NAME"] as string;
                // Enum.Parse throws on a name that is not a PROPERTY_TYPE member. A valid member
                // other than the two handled below reports failure through ErrorReturn.
                nPropName = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);

                switch (nPropName) {
                    case PROPERTY_TYPE.PROP_MONEY: {
                            rDailyReward.Gold = Convert.ToInt32(rNode["@GOLD"] as string);
                            rDailyReward.Gem = Convert.ToInt32(rNode["@GEM"] as string);
                        }
                        break;
                    // A later PROP_ITEM replaces the bundle from an earlier one: item nodes with
                    // indexes 10 then 20 leave only the bundle for 20.
                    case PROPERTY_TYPE.PROP_ITEM: {
                            uint idxItem = Convert.ToUInt32(rNode["@INDEX"] as string);
                            int Num = Convert.ToInt32(rNode["@NUMBER"] as string);
                            rDailyReward.ItemBundle = new CItemBundle(idxItem, Num);
                        }
                        break;
                    default:
                        return CDebugRule.ErrorReturn(strName, false);
                }
            }

            return true;
        }

    } // endclass CDailyRewardTable

} // endnamespace ION.Share
