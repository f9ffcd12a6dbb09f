using ION.Engine;
using ION.Rule;
using Debug=ION.Rule.CDebugRule;

namespace ION.Simulation
{
    /// <summary>
    /// Carries one friend's profile fields.
    /// </summary>
    public class CFriendData
    {
        public string strUser = string.Empty;              //  - 소셜 ID
        public string strNickname = string.Empty;          //  - 닉네임
        public uint pkAccount = 0;                         //  - ION 계정 PK
        public char cPlatform = '\0';                       //  - 플랫폼
        public char cGender = '\0';                         //  - 성별
        public string strCountry = string.Empty;           //  - 국가정보
        public string strMacAddress = string.Empty;        //  - MAC 정보
        /// <summary>
        /// Must be 1 or above; 0 means the level was never set.
        /// </summary>
        public int nLevel = 1; // 설정하지 않으면 0이 들어감. 1이상의 값을 사용해야함.
    }
}
