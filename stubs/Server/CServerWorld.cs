// Stand-in for the game's servers: the state they keep per account (land, units, works, heroes, items, friends, notes, missions), in memory.
using System;
using System.Collections.Generic;

using ION.Rule;

namespace Server
{
    /// <summary>
    /// One item the account owns: on the land (pkAvatar 0), worn by a hero, or attached to a note.
    /// </summary>
    public class CServerItem
    {
        public uint         pkItem;
        public uint         idxItem;
        public int          eCauseType;
        public int          nLevel                  = 1;
        public int          nNumber                 = 1;
        public uint[]       aSocket                 = new uint[5];
        public uint         pkAvatar;
    }

    public class CServerUnit
    {
        public uint         pkUnit;
        public uint         idxItem;
        public int          eStateType;
        public int          nLevel                  = 1;
        public float        fX, fY, fZ;
        public int          eRotateType;
        public DateTime     dtState                 = DateTime.Now;
        public uint         idxNext;
    }

    public class CServerWork
    {
        public uint         pkWork;
        public uint         pkUnit;
        public uint         pkAvatar;
        public uint         idxWork;
        public DateTime     dtTarget                = DateTime.Now;
    }

    public class CServerSkill
    {
        public uint         pkSkill;
        public uint         idxSkill;
        public int          nLevel                  = 1;
    }

    public class CServerAvatar
    {
        public uint         pkAvatar;
        public uint         idxKind;
        public int          eConditionType          = (int)ION.Rule.CONDITION_TYPE.CONDITION_HEALTH;
        public int          nLevel                  = 1;
        public int          nXpMaximum              = 100;
        public int          nXp;
        public int          nHpMaximum              = 100;
        public int          nHp                     = 100;
        public int          nMpMaximum              = 50;
        public int          nMp                     = 50;
        public int          nLpMaximum              = 5;
        public int          nLp                     = 5;
        public uint         idxNext;
        public int          nSeat;
        public DateTime     dtCondition             = DateTime.Now;
        public List<CServerSkill> ltSkill           = new List<CServerSkill>();
    }

    public class CServerGoal
    {
        public uint         idxGoal;
        public int          nStep;
        public bool         bComplete;
    }

    public class CServerMission
    {
        public uint         pkMission;
        public uint         pkAvatar;
        public uint         idxMission;
        public List<CServerGoal> ltGoal             = new List<CServerGoal>();
    }

    public class CServerNote
    {
        public uint         pkNote;
        public string       strUser                 = string.Empty;
        public string       strWriter               = string.Empty;
        public string       strMessage              = string.Empty;
        public DateTime     dtInsertion             = DateTime.Now;
        public List<CServerItem> ltItem             = new List<CServerItem>();
    }

    public class CServerFriend
    {
        public uint         pkAccount;
        public int          eStateType;
        public bool         bRequested;             // this side asked first (the other side agrees by asking back)
        public DateTime     dtGift                  = DateTime.Now;
        public DateTime     dtVisit                 = DateTime.Now;
    }

    /// <summary>
    /// An account and its single land. Nicknames and messages are kept in the form the client sent
    /// them (its own encoding) and sent back unchanged, so the client's decoding applies to them.
    /// </summary>
    public class CServerAccount
    {
        public ushort       pkShard                 = 1;
        public uint         pkAccount;
        public string       strUser                 = string.Empty;
        public string       strNickname             = string.Empty;
        public uint         idxDaily;
        public int          nDaily;
        public DateTime     dtDaily                 = DateTime.MinValue;
        public bool         bGuest;
        public int          eMarketType;

        public uint         pkLand;
        public uint         idxKind;
        public uint         idxExploration;
        public int          nLevel                  = 1;
        public int          nXpMaximum              = 100;
        public int          nXp;
        public int          nEpMaximum              = 30;
        public int          nEp                     = 30;
        public int          nCpMaximum              = 100;
        public int          nCp;
        public int          nGem                    = 100;
        public int          nGold                   = 5000;
        public int          nSlot                   = 30;
        public DateTime     dtChange                = DateTime.Now;
        public List<uint>   ltBlock                 = new List<uint>();

        public Dictionary<uint, CServerUnit>        mapUnit     = new Dictionary<uint, CServerUnit>();
        public Dictionary<uint, CServerWork>        mapWork     = new Dictionary<uint, CServerWork>();
        public Dictionary<uint, CServerAvatar>      mapAvatar   = new Dictionary<uint, CServerAvatar>();
        public Dictionary<uint, CServerItem>        mapItem     = new Dictionary<uint, CServerItem>();
        public Dictionary<uint, CServerNote>        mapNote     = new Dictionary<uint, CServerNote>();
        public Dictionary<uint, CServerMission>     mapMission  = new Dictionary<uint, CServerMission>();
        public Dictionary<uint, CServerFriend>      mapFriend   = new Dictionary<uint, CServerFriend>();
    }

    /// <summary>
    /// All accounts, and the one counter every new key (account, land, unit, item, ...) comes from.
    /// Callers hold SyncRoot while they read or change anything here.
    /// </summary>
    public class CServerWorld
    {
        public readonly object SyncRoot = new object();

        private uint m_pkNext = 1000;
        private Dictionary<uint, CServerAccount> m_mapAccount = new Dictionary<uint, CServerAccount>();

        public uint NextKey()
        {
            return ++m_pkNext;
        }

        public IEnumerable<CServerAccount> Accounts
        {
            get { return m_mapAccount.Values; }
        }

        public CServerAccount LookupAccount(uint pkAccount)
        {
            CServerAccount rAccount = null;
            m_mapAccount.TryGetValue(pkAccount, out rAccount);
            return rAccount;
        }

        public CServerAccount LookupLand(uint pkLand)
        {
            foreach (CServerAccount rAccount in m_mapAccount.Values)
            {
                if (rAccount.pkLand == pkLand) { return rAccount; }
            }
            return null;
        }

        public CServerAccount LookupNickname(string strNickname)
        {
            foreach (CServerAccount rAccount in m_mapAccount.Values)
            {
                if (rAccount.strNickname == strNickname) { return rAccount; }
            }
            return null;
        }

        public CServerAccount LookupUser(string strUser)
        {
            foreach (CServerAccount rAccount in m_mapAccount.Values)
            {
                if (rAccount.strUser == strUser) { return rAccount; }
            }
            return null;
        }

        /// <summary>
        /// A friend request (the web daemon's or one from an area): it waits (FS_REQUEST on both lists)
        /// until the other side asks back, which agrees: then both sides are friends (FS_ADMIT), and stay so
        /// when one asks again (a requester's client knows of the agreement only from its next login). The
        /// asker's state of the other.
        /// </summary>
        public int RequestFriend(CServerAccount rAccount, CServerAccount rOther)
        {
            CServerFriend rTheirs = null;
            bool bAgree = rOther.mapFriend.TryGetValue(rAccount.pkAccount, out rTheirs) && (rTheirs.bRequested || rTheirs.eStateType == (int)FRIEND_STATE_TYPE.FS_ADMIT);
            CServerFriend rMine = null;
            if (!rAccount.mapFriend.TryGetValue(rOther.pkAccount, out rMine)) { rMine = new CServerFriend(); rMine.pkAccount = rOther.pkAccount; rAccount.mapFriend[rOther.pkAccount] = rMine; }
            if (rTheirs == null) { rTheirs = new CServerFriend(); rTheirs.pkAccount = rAccount.pkAccount; rOther.mapFriend[rAccount.pkAccount] = rTheirs; }
            rMine.bRequested = !bAgree;
            rTheirs.bRequested = false;
            rMine.eStateType = rTheirs.eStateType = (int)(bAgree ? FRIEND_STATE_TYPE.FS_ADMIT : FRIEND_STATE_TYPE.FS_REQUEST);
            return rMine.eStateType;
        }

        /// <summary>
        /// Adds an account under the given key (0 = a new one); the caller fills its land.
        /// </summary>
        public CServerAccount CreateAccount(uint pkAccount, string strNickname)
        {
            if (pkAccount == 0) { pkAccount = NextKey(); }
            else if (pkAccount > m_pkNext) { m_pkNext = pkAccount; }

            CServerAccount rAccount = new CServerAccount();
            rAccount.pkAccount = pkAccount;
            rAccount.strUser = "U" + pkAccount;
            rAccount.strNickname = strNickname;
            rAccount.pkLand = NextKey();
            m_mapAccount[pkAccount] = rAccount;
            return rAccount;
        }
    }
}
