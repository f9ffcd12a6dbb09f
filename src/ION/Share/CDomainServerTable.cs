/*
 * Loads one server address per service type from an XML file and answers lookups by SERVICE_TYPE.
 * Load walks DOMAIN_SERVER_TREE and each SERVICE node under it, turns the node's TYPE attribute
 * into the key, and fills a new CDomainServer from its PROPERTY children via ReadData. A repeated
 * service type or a bad property stops the load, and earlier entries stay in place.
 */
namespace ION.Share {
    using System;
    using System.Collections;

    using ION.Rule;
    using ION.Engine;

    public class CDomainServerTable : ITable {

        // Variables in class declaration
        private Hashtable m_mapData = new Hashtable();

        // Class Constructor
        public CDomainServerTable() {
        }

        // Methods
        public bool Load(string strFileName) {
            string strText = CPathRule.ReadText(strFileName);

            XMLParser rParser = new XMLParser();
            CDebugRule.Assert(rParser != null);
            XMLNode rRoot = rParser.Parse(strText);

            XMLNode rNode = null;

            XMLNodeList rAreaTree = rRoot["DOMAIN_SERVER_TREE"] as XMLNodeList;
            foreach (XMLNode rArea in rAreaTree) {
                rNode = rArea as XMLNode;
                CDebugRule.Assert(rNode != null);

                foreach (XMLNode rService in rNode["SERVICE"] as XMLNodeList) {
                    rNode = rService as XMLNode;
                    CDebugRule.Assert(rNode != null);

                    // Enum.Parse throws when TYPE names no SERVICE_TYPE member, so an unknown type
                    // ends Load with an exception rather than a false return.
                    SERVICE_TYPE SERVICE = (SERVICE_TYPE)Enum.Parse(typeof(SERVICE_TYPE)
                                                                    , rNode["@TYPE"] as string);
                    CDomainServer rDomainServer = new CDomainServer();
                    CDebugRule.Assert(rDomainServer != null);
                    if (false == ReadData(rNode["PROPERTY"] as XMLNodeList, rDomainServer)) {
                        return CDebugRule.ErrorReturn(false);
                    }

                    // Only the first SERVICE node for a type is kept; a second node with the same
                    // type makes Load fail.
                    if (true == m_mapData.ContainsKey(SERVICE)) {
                        return CDebugRule.ErrorReturn(false);
                    }
                    m_mapData.Add(SERVICE, rDomainServer);
                }
            }
            return true;
        }

        public bool Save(String strFileName) {

            return CDebugRule.ErrorReturn(strFileName, false);
        }

        public bool LookupData(SERVICE_TYPE eServiceType, ref CDomainServer rDomainServer) {
            // A missing service returns false and leaves the ref argument unchanged.
            if (false == m_mapData.ContainsKey(eServiceType)) {
                return false;
            }

            rDomainServer = m_mapData[eServiceType] as CDomainServer;

            return true;
        }

        protected bool ReadData(XMLNodeList rNodeList, CDomainServer rDomainServer) {

            XMLNode rNode = null;
            string strName = string.Empty;
            PROPERTY_TYPE nPropName = PROPERTY_TYPE.PROP_UNKNOWN;

            foreach (object obj in rNodeList) {
                rNode = obj as XMLNode;
                CDebugRule.Assert(rNode != null);
                strName = rNode["@NAME"] as string;
                nPropName = (PROPERTY_TYPE)Enum.Parse(typeof(PROPERTY_TYPE), strName);

                // PROP_ADDRESS is the only accepted property. With several, the last URL wins;
                // with none, Url stays null.
                switch (nPropName) {
                    case PROPERTY_TYPE.PROP_ADDRESS:
                        rDomainServer.Url = rNode["@URL"] as string;
                        break;

                    default:
                        return CDebugRule.ErrorReturn(strName, false);
                }
            }

            return true;
        }

    } // endclass CDomainServerTable

} // endnamespace ION.Share
