namespace ION.Share {
    using ION.Rule;
    using ION.Engine;

    /// <summary>
    /// Holds the address of one service endpoint; the URL is stored exactly as read, with no
    /// checks.
    /// </summary>
    public class CDomainServer {

        // Variables in class declaration
        private string m_strUrl;

        // Class Constructor
        public CDomainServer() {
        }

        // Accessors and Modifiers
        public string Url {
            get {
                return m_strUrl;
            }

            set {
                m_strUrl = value;
            }
        }
    } // endclass CDomainServer

} // endnamespace ION.Share			
