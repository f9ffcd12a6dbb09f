/*
 * Client-side friend entry that combines profile data loaded from a CFriendStream with party
 * location (target identity, area identity, area index) and gift and visit cooldowns. SetParty and
 * ClearParty change the two identity objects in place rather than replacing them. IsStayArea reads
 * only the area identity. RefreshGift and RefreshVisit set a deadline from a shared timer; Update
 * must then run to recompute GiftPercent and VisitPercent, which drive IsGiftable and IsVisitable.
 */
using ION.Rule;
using ION.Engine;
using System;

namespace ION.Simulation
{
    //--------------------------------------------------------------------
    // 클라이언트 객체 : 친구
    //--------------------------------------------------------------------
    public class CClientFriend : CSimulationEntity
    {
        CSimulationIdentity m_rTargetIdentity;  //캐릭터 식별 값(전투력, 옷맵시 검색)
        CSimulationIdentity m_rAreaIdentity;    //구역 식별 값(캐릭터 식별 값에서)
        uint m_idxArea;           //구역    검색 정보(룸 네임 작성)

        uint m_pkAccount;       // 계정 식별 값
        string m_strUser;        //이름
        string m_strNickname;    //닉네임, UTF8 ?
        string m_strCountry;     //국가
        string m_strMacAddress;  //맥어드레스
        FRIEND_SORT_TYPE m_eSortType; //정렬 타입
        FRIEND_STATE_TYPE m_eStateType;//사용자 친구 상태
        int m_uLevel;           //레벨
        char m_cPlatform;        //플랫폼
        char m_cGender;          //성별
        bool m_bGuest;           //게스트 소속 여부
        DateTime m_dtGift;        //선물시각
        DateTime m_dtVisit;       //방문시각
        int m_uCp;             //전투력
        /// <summary>
        /// Not loaded from the stream; only Update computes it, so it stays 0, which means not
        /// giftable, until Update first runs.
        /// </summary>
        double m_dGiftPercent;   //선물아이템 획득 할 수 있는 퍼센트(24시간 기준)
        double m_dVisitPercent;  //놀러가기 컨텐츠 이용가능 상태의 퍼센트(24시간 기준)

        /// <summary>
        /// Opaque object with a public setter; this class only stores it and never reads it.
        /// </summary>
        object m_objFaceAtlas;  // 얼굴 아틀라스 가상 포인터 

        public CClientFriend(CSimulationIdentity rObjectIdentity) : base(rObjectIdentity)
        {
            m_strUser = string.Empty;// make it default
            m_strNickname = string.Empty;
            m_strCountry = string.Empty;
            m_strMacAddress = string.Empty;
            m_uLevel = 1;
            m_cPlatform = 'U';
            m_cGender = 'U';

            // Both identities are created once here and are never reassigned in this class;
            // SetParty and ClearParty modify these same instances.
            m_rTargetIdentity = new CSimulationIdentity(0);
            m_rAreaIdentity = new CSimulationIdentity(0);
            CDebugRule.Assert(rObjectIdentity.Type == SOB_TYPE.FRIEND);  // 타입 검사
        }

        public CSimulationIdentity TargetIdentity
        {
            get { return m_rTargetIdentity; }
        }
        public CSimulationIdentity AreaIdentity
        {
            get { return m_rAreaIdentity; }
        }
        public uint AreaIndex
        {
            get { return m_idxArea; }
            protected set { m_idxArea = value; }
        }
        public bool IsStayArea
        {
            // Depends only on the area identity, not on AreaIndex or the target identity.
            get { return !AreaIdentity.IsEmpty() ? true : false; }
        }

        public void ClearParty()
        {
            m_rTargetIdentity.ClearIdentity();
            m_rAreaIdentity.ClearIdentity();

            // AreaInfo
            m_idxArea = 0;
        }
        public void SetParty(CSimulationIdentity rTargetIdentity, CSimulationIdentity rAreaIdentity, uint idxArea)
        {
            // Copies the identity values into the existing objects rather than keeping the
            // caller's objects.
            m_rTargetIdentity.SetIdentity(rTargetIdentity.Identity);
            m_rAreaIdentity.SetIdentity(rAreaIdentity.Identity);

            // AreaInfo
            m_idxArea = idxArea;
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

        public FRIEND_SORT_TYPE SortType
        {
            get { return m_eSortType; }
            protected set { m_eSortType = value; }
        }
        public FRIEND_STATE_TYPE StateType
        {
            get { return m_eStateType; }
            protected set { m_eStateType = value; }
        }

        public int Level
        {
            get { return m_uLevel; }
            protected set { m_uLevel = value; }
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
        public DateTime GiftTime    //선물주고 받을 수 있는 시간을 주는쪽에서 쓰기위한 시각
        {
            get { return m_dtGift; }
            protected set { m_dtGift = value; }
        }
        public DateTime VisitTime   //놀러갈 수 있는 시간을 초대하는 쪽(본인)에서 기록하기 위한 시각
        {
            get { return m_dtVisit; }
            protected set { m_dtVisit = value; }
        }
        public int Cp
        {
            get { return m_uCp; }
            set { m_uCp = value; }
        }
        public double GiftPercent
        {
            get { return m_dGiftPercent; }
            protected set { m_dGiftPercent = value; }
        }
        public bool IsGiftable
        {
            // Equivalent to GiftPercent >= 100; Update sets exactly 100 once the gift time has
            // passed.
            get { return GiftPercent < 100 ? false : true; }
        }
        public double VisitPercent
        {
            get { return m_dVisitPercent; }
            protected set { m_dVisitPercent = value; }
        }
        public bool IsVisitable
        {
            // Same rule as IsGiftable, applied to VisitPercent.
            get { return VisitPercent < 100 ? false : true; }
        }

        public object FaceAtlas
        {
            get { return m_objFaceAtlas; }
            set { m_objFaceAtlas = value; }
        }
        
        //----------------------------------------------------------------
        // 서버 동기화/스트림 시스템으로 구현

        public override bool Load(ISimulationStream rStream)
        {
            // The base entity must load first; on failure the friend fields keep their earlier
            // values and false is returned through ErrorReturn.
            if (!base.Load(rStream))
                return CDebugRule.ErrorReturn<bool>(false);

            CFriendStream rFriendStream = rStream as CFriendStream;
            CDebugRule.Assert(rFriendStream != null);    // 친구 스트링이어야 한다.

            // Party fields, Cp and both percentages are not read here; they come from SetParty,
            // the Cp setter and Update.
            AccountKey = rFriendStream.pkAccount;
            User = rFriendStream.strUser;
            Nickname = rFriendStream.strNickname;
            Country = rFriendStream.strCountry;
            MacAddress = rFriendStream.strMacAddress;
            SortType = rFriendStream.eSortType;
            StateType = rFriendStream.eStateType;
            Level = rFriendStream.uLevel;
            Platform = rFriendStream.cPlatform;
            Gender = rFriendStream.cGender;
            IsGuest = rFriendStream.bGuest;
            GiftTime = rFriendStream.dtGift;
            VisitTime = rFriendStream.dtVisit;

            return true;
        }
        public override void Save()
        {
            base.Save();
        }

        public override string ToString()
        {
            // Appends the state type, for example "Abc(5Lv) : FS_REQUEST".
            return string.Format("{0}({1}Lv) : {2}", Nickname, Level, StateType);
        }

        //update Gift Time
        public void RefreshGift(CShareTimer rTimer, int uCountdown)
        {
            CDebugRule.Assert(rTimer != null);
            // The deadline is the timer's current time plus uCountdown seconds; a countdown of
            // 3600 puts it one hour ahead. GiftPercent does not change until the next Update.
            GiftTime = rTimer.Now.AddSeconds(uCountdown);
        }
        //update Visit Time
        public void RefreshVisit(CShareTimer rTimer, int uCountdown)
        {
            CDebugRule.Assert(rTimer != null);
            // Same as RefreshGift, but the deadline is stored in VisitTime.
            VisitTime = rTimer.Now.AddSeconds(uCountdown);
        }

        //친구 관계 끊기
        public void Disown()
        {
            // Party, gift and visit data stay as they are; only the state changes.
            StateType = FRIEND_STATE_TYPE.FS_REQUEST;
        }
        //update Ui info
        public bool Update(CShareTimer rTimer)
        {
            CDebugRule.Assert(rTimer != null);

            //compute gift
            if (rTimer.Now > GiftTime)
                GiftPercent = 100;
            else
            {
                // A fixed 24-hour span is the reference for both cooldown percentages.
                TimeSpan tsDay = new TimeSpan(24, 0, 0);//24시간
                TimeSpan tsLeft = GiftTime - rTimer.Now;
                // Remaining time as a share of a day: with 6 hours left, 21600 / 86400 * 100 = 25.
                GiftPercent = (tsLeft.TotalSeconds / tsDay.TotalSeconds) * 100.0;
            }

            //compute visit
            if (rTimer.Now > VisitTime)
                VisitPercent = 100;
            else
            {
                TimeSpan tsDay = new TimeSpan(24, 0, 0);//24시간
                TimeSpan tsLeft = VisitTime - rTimer.Now;
                // Same formula as the gift branch, with VisitTime as the deadline.
                VisitPercent = (tsLeft.TotalSeconds / tsDay.TotalSeconds) * 100.0;
            }
            // Always returns true, so the result carries no failure signal.
            return true;
        }
    }
}
