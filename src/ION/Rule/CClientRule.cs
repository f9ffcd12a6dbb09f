/*
 * Keeps a single process-wide service type, which is SERVICE_RELEASE until ServiceType is
 * assigned.
 */
namespace ION.Rule
{
    public class CClientRule
    {
        public CClientRule()
        {
        }
       
        private static SERVICE_TYPE s_eServiceType = SERVICE_TYPE.SERVICE_RELEASE;
        public static SERVICE_TYPE ServiceType 
        { 
            get { return s_eServiceType; }
            set { s_eServiceType = value; }
        }
    }
}
