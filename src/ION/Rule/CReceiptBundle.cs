/*
 * Groups platform, OS version, MAC address and language values. Each is a public field with a
 * property that reads and writes that same field, so a change through either is seen through the
 * other. The empty constructor leaves the strings null and Platform as '\0'.
 */
namespace ION.Rule
{
    /// <summary> 결제 정보 번들 </summary>
    public class CReceiptBundle
    {
        public CReceiptBundle()
        {
        }
        
        /// <summary> 플랫폼 </summary>
        public char m_cPlatform;
        public char Platform 
        { 
            get { return m_cPlatform; } 
            set { m_cPlatform = value; } 
        }
        
        /// <summary> 오에스 버전 </summary>
        public string m_strOsVersion;
        public string OsVersion 
        { 
            get { return m_strOsVersion; } 
            set { m_strOsVersion = value; } 
        }
        
        /// <summary> 맥 어드레스 </summary>
        public string m_strMacAddress;
        public string MacAddress 
        { 
            get { return m_strMacAddress; } 
            set { m_strMacAddress = value; } 
        }
        
        /// <summary> 언어 </summary>
        public string m_strLanguage;
        public string Language 
        { 
            get { return m_strLanguage; } 
            set { m_strLanguage = value; } 
        }
    };
}
