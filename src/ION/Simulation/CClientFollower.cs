/*
 * Client-side record of a follower (user) entity: account key, names, country, MAC address, level,
 * combat power, platform, gender and guest flag. Values start at defaults (empty strings, level 1,
 * 'U' for platform and gender). Load replaces them all in one pass from a CFollowerStream, once
 * the base entity has loaded. All setters are protected, so outside code can only read these
 * values, while Load or subclasses change them. ToString formats the nickname and level for
 * display.
 */
using ION.Rule;
using ION.Engine;

namespace ION.Simulation
{
    //--------------------------------------------------------------------
    // 클라이언트 객체 : 유저
    //--------------------------------------------------------------------
    public class CClientFollower : CSimulationEntity
    {
        uint m_pkAccount;       // 계정 식별 값
        string m_strUser = string.Empty;        //이름
        string m_strNickname = string.Empty;    //닉네임, UTF8 ?
        string m_strCountry = string.Empty;     //국가
        string m_strMacAddress = string.Empty;  //맥어드레스
        /// <summary>
        /// Starts at 1 rather than 0, so a follower that never loaded still reports level 1.
        /// </summary>
        int m_uLevel = 1;       //레벨
        int m_uCp;             //전투력
        /// <summary>
        /// 'U' is the default for both platform and gender until Load overwrites them.
        /// </summary>
        char m_cPlatform='U';    //플랫폼
        char m_cGender = 'U';     //성별
        bool m_bGuest;         //게스트 소속 여부

        public CClientFollower(CSimulationIdentity rObjectIdentity) : base(rObjectIdentity)
        {
            CDebugRule.Assert(rObjectIdentity.Type == SOB_TYPE.FOLLOWER);  // 타입 검사
        }

        public uint AccountKey
        {
            get { return m_pkAccount; }
            protected set { m_pkAccount = value; }
        }

        public string User
        {
            get { return m_strUser; }
            protected set { m_strUser = value; }
        }
        public string Nickname
        {
            get { return m_strNickname; }
            protected set { m_strNickname = value; }
        }
        public string Country
        {
            get { return m_strCountry; }
            protected set { m_strCountry = value; }
        }
        public string MacAddress
        {
            get { return m_strMacAddress; }
            protected set { m_strMacAddress = value; }
        }

        public int Level
        {
            get { return m_uLevel; }
            protected set { m_uLevel = value; }
        }
        public int Cp
        {
            get { return m_uCp; }
            protected set { m_uCp = value;}
        }
        public char Platform
        {
            get { return m_cPlatform; }
            protected set { m_cPlatform = value; }
        }
        public char Gender
        {
            get { return m_cGender; }
            protected set { m_cGender = value; }
        }
        public bool IsGuest
        {
            get { return m_bGuest; }
            protected set { m_bGuest = value; }
        }

        //----------------------------------------------------------------
        // 서버 동기화/스트림 시스템으로 구현

        public override bool Load(ISimulationStream rStream)
        {
            // The base part must load first; if it fails, nothing below runs and the follower
            // keeps its defaults or its earlier values.
            if (!base.Load(rStream))
                return CDebugRule.ErrorReturn<bool>(false);

            // Load expects a CFollowerStream; any other stream type casts to null and trips the
            // assertion.
            CFollowerStream rFollowerStream = rStream as CFollowerStream;
            CDebugRule.Assert(rFollowerStream != null);    // 동료 스트링이어야 한다.

            // Every field is copied straight from the stream with no range or null checks, so a
            // null string in the stream replaces the empty default.
            AccountKey = rFollowerStream.pkAccount;
            User = rFollowerStream.strUser;
            Nickname = rFollowerStream.strNickname;
            Country = rFollowerStream.strCountry;
            MacAddress = rFollowerStream.strMacAddress;
            Level = rFollowerStream.uLevel;
            Cp = rFollowerStream.uCp;
            Platform = rFollowerStream.cPlatform;
            Gender = rFollowerStream.cGender;
            IsGuest = rFollowerStream.bGuest;

            return true;
        }
        public override void Save()
        {
            base.Save();
        }

        public override string ToString()
        {
            // For nickname "Abc" at level 7 this yields "Abc(7Lv)".
            return string.Format("{0}({1}Lv)", Nickname, Level);
        }
    };
};
