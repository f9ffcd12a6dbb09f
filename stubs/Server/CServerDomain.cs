// Stand-in for the game's servers: the web daemon's answers (account, land entry and the loads that follow), one reply document per request.
using System;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;
using ION.Share;

namespace Server
{
    /// <summary>
    /// Answers each document the client sends with the document its handler for the reply reads
    /// (the DTOC_* structs in src/ION/Rule name the fields). A request with no reply the client
    /// waits for answers nothing (eReply stays UNKNOWN).
    /// </summary>
    public partial class CServerDomain : IServerDocumentHandler
    {
        private CServerWorld    m_rWorld;
        private CServerTables   m_rTables;
        private CServerOption   m_rOption;

        public CServerDomain(CServerWorld rWorld, CServerTables rTables, CServerOption rOption)
        {
            m_rWorld = rWorld;
            m_rTables = rTables;
            m_rOption = rOption;
        }

        public bool Execute(CServerSession rSession, OPCODE_TYPE eOpcode, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            lock (m_rWorld.SyncRoot)
            {
                CServerAccount rAccount = m_rWorld.LookupAccount(rSession.pkAccount);
                switch (eOpcode)
                {
                    case OPCODE_TYPE.CTOD_ACCOUNT_LOAD:         return OnAccountLoad(rSession, rOperand, ref eReply, ref rReply);
                    case OPCODE_TYPE.CTOD_ACCOUNT_LOGIN:        return OnAccountLogin(rSession, rOperand, ref eReply, ref rReply);
                    case OPCODE_TYPE.CTOD_ACCOUNT_KAKAO:
                    case OPCODE_TYPE.CTOD_ACCOUNT_HUB:          return OnAccountAuth(rSession, rOperand, ref eReply, ref rReply);
                    case OPCODE_TYPE.CTOD_ACCOUNT_LOGOUT:       rSession.pkAccount = 0; return true;
                    case OPCODE_TYPE.CTOD_ACCOUNT_DELETE:       return OnAccountDelete(rSession, rAccount, ref eReply, ref rReply);
                    case OPCODE_TYPE.CTOD_ACCOUNT_EXTENSION:    return Result(OPCODE_TYPE.DTOC_ACCOUNT_EXTENSION, rAccount != null, ref eReply, ref rReply);
                    case OPCODE_TYPE.CTOD_ACCOUNT_RENEWAL:      return OnAccountRenewal(rAccount, rOperand, ref eReply, ref rReply);
                    case OPCODE_TYPE.CTOD_ACCOUNT_CHANGE:
                    case OPCODE_TYPE.CTOD_ACCOUNT_BIND:         return OnAccountBind(rAccount, eOpcode, rOperand, ref eReply, ref rReply);
                    case OPCODE_TYPE.CTOD_ACCOUNT_MESSAGE:      return true;
                }

                // Everything past the account requests belongs to a logged-in account.
                if (rAccount == null)
                {
                    return Message(SYSTEM_MESSAGE_TYPE.SESSION_INVALID, SYSTEM_PROCESS_TYPE.QUIT, ref eReply, ref rReply);
                }

                switch (eOpcode)
                {
                    case OPCODE_TYPE.CTOD_LAND_ENTER:           return OnLandEnter(rSession, rAccount, rOperand, ref eReply, ref rReply);
                    case OPCODE_TYPE.CTOD_FRIEND_LOAD:          return OnFriendLoad(rAccount, ref eReply, ref rReply);
                    case OPCODE_TYPE.CTOD_UNIT_LOAD:            return OnUnitLoad(LandShown(rAccount, rOperand), ref eReply, ref rReply);
                    case OPCODE_TYPE.CTOD_AVATAR_LOAD:          return OnAvatarLoad(LandShown(rAccount, rOperand), ref eReply, ref rReply);
                    case OPCODE_TYPE.CTOD_WORK_LOAD:            return OnWorkLoad(LandShown(rAccount, rOperand), ref eReply, ref rReply);
                    case OPCODE_TYPE.CTOD_ITEM_LOAD:            return OnItemLoad(LandShown(rAccount, rOperand), ref eReply, ref rReply);
                    case OPCODE_TYPE.CTOD_NOTE_LOAD:            return OnNoteLoad(rAccount, OPCODE_TYPE.DTOC_NOTE_LOAD, ref eReply, ref rReply);
                    case OPCODE_TYPE.CTOD_NOTE_LIST:            return OnNoteLoad(m_rWorld.LookupAccount(rSession.pkVisit) ?? rAccount, OPCODE_TYPE.DTOC_NOTE_LIST, ref eReply, ref rReply);
                    case OPCODE_TYPE.CTOD_MISSION_LOAD:         return OnMissionLoad(rAccount, ref eReply, ref rReply);
                    case OPCODE_TYPE.CTOD_LAND_READY:           return OnLandReady(rAccount, ref eReply, ref rReply);
                    case OPCODE_TYPE.CTOD_LAND_RETURN:          rSession.pkVisit = 0; return OnLandReturn(rAccount, ref eReply, ref rReply);
                }

                if (ExecuteItems(rAccount, eOpcode, rOperand, ref eReply, ref rReply)) { return true; }
                if (ExecuteShop(rAccount, eOpcode, rOperand, ref eReply, ref rReply)) { return true; }
                if (ExecuteMission(rAccount, eOpcode, rOperand, ref eReply, ref rReply)) { return true; }
                if (ExecuteTown(rAccount, eOpcode, rOperand, ref eReply, ref rReply)) { return true; }
                if (ExecuteHero(rAccount, eOpcode, rOperand, ref eReply, ref rReply)) { return true; }
                if (ExecuteSocial(rSession, rAccount, eOpcode, rOperand, ref eReply, ref rReply)) { return true; }
                if (ExecuteArena(rAccount, eOpcode, rOperand, ref eReply, ref rReply)) { return true; }

                Console.WriteLine("domain: no answer for " + eOpcode);
                return Message(SYSTEM_MESSAGE_TYPE.OPCODE_INVALID, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply);
            }
        }

        #region Replies
        /// <summary>
        /// A refusal: the client shows the message (DTOC_ACCOUNT_MESSAGE).
        /// </summary>
        protected bool Message(SYSTEM_MESSAGE_TYPE eMessageType, SYSTEM_PROCESS_TYPE eProcessType, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            eReply = OPCODE_TYPE.DTOC_ACCOUNT_MESSAGE;
            rReply = CServerJson.Object();
            rReply.AddField("eMessageType", (int)eMessageType);
            rReply.AddField("eProcessType", (int)eProcessType);
            return true;
        }

        protected bool Result(OPCODE_TYPE eOpcode, bool bResult, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            eReply = eOpcode;
            rReply = CServerJson.Object();
            rReply.AddField("bResult", bResult);
            return true;
        }

        /// <summary>
        /// Takes a price in the given money from the account, or answers the lack (LACK_GOLD /
        /// LACK_GEM) and returns false. A price the tables don't list (-1) is not checked.
        /// </summary>
        protected bool Pay(CServerAccount rAccount, int eMoneyType, int nPrice, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            if (nPrice <= 0) { return true; }
            if (eMoneyType == CServerTables.MONEY_GEM)
            {
                if (rAccount.nGem < nPrice) { Message(SYSTEM_MESSAGE_TYPE.LACK_GEM, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); return false; }
                rAccount.nGem -= nPrice;
            }
            else
            {
                if (rAccount.nGold < nPrice) { Message(SYSTEM_MESSAGE_TYPE.LACK_GOLD, SYSTEM_PROCESS_TYPE.NOTICE, ref eReply, ref rReply); return false; }
                rAccount.nGold -= nPrice;
            }
            return true;
        }
        #endregion

        #region Account
        protected bool OnAccountLoad(CServerSession rSession, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            string strNickname = CServerJson.S(rOperand, "strNickname");
            if (m_rWorld.LookupNickname(strNickname) == null)
            {
                CreateLand(m_rWorld.CreateAccount(0, strNickname));
            }

            eReply = OPCODE_TYPE.DTOC_ACCOUNT_LOAD;
            rReply = CServerJson.Array();
            foreach (CServerAccount rAccount in m_rWorld.Accounts)
            {
                if (rAccount.strNickname != strNickname) { continue; }
                JsonDocument rEntry = CServerJson.Object();
                rEntry.AddField("pkShard", (int)rAccount.pkShard);
                rEntry.AddField("pkAccount", rAccount.pkAccount);
                rEntry.AddField("szUser", rAccount.strUser);
                rReply.AddField(rEntry);
            }
            return true;
        }

        protected bool OnAccountLogin(CServerSession rSession, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            uint pkAccount = CServerJson.U(rOperand, "pkAccount");
            CServerAccount rAccount = m_rWorld.LookupAccount(pkAccount);
            if (rAccount == null)
            {
                // An account key typed on the PC login page that isn't known yet gets a new land.
                rAccount = m_rWorld.CreateAccount(pkAccount, "Guest" + pkAccount);
                CreateLand(rAccount);
            }

            rSession.pkAccount = rAccount.pkAccount;
            return AccountLogin(rAccount, ref eReply, ref rReply);
        }

        /// <summary>
        /// Sign-in through an outside account service: the stand-in knows the user only by the
        /// name the client sends, and gives it an account of its own.
        /// </summary>
        protected bool OnAccountAuth(CServerSession rSession, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            string strUser = CServerJson.S(rOperand, "strUser");
            string strNickname = CServerJson.S(rOperand, "strNickname");
            CServerAccount rAccount = string.IsNullOrEmpty(strUser) ? null : m_rWorld.LookupUser(strUser);
            if (rAccount == null)
            {
                rAccount = m_rWorld.CreateAccount(0, strNickname);
                // A sign-in with no nickname (a guest's) gets a name with the client's guest mark, "@"
                // (UIHelper.IsGuest, ConvHubNickname).
                if (string.IsNullOrEmpty(strNickname)) { rAccount.strNickname = "@" + rAccount.pkAccount; }
                if (!string.IsNullOrEmpty(strUser)) { rAccount.strUser = strUser; }
                // A hub sign-in without a session key is a guest's (the client says so); the
                // account stays a guest until it is bound to a user.
                rAccount.bGuest = CServerJson.B(rOperand, "bGuest");
                CreateLand(rAccount);
            }
            // The login answers the market the client signs in from (its product table rows).
            rAccount.eMarketType = CServerJson.I(rOperand, "eMarketType");

            rSession.pkAccount = rAccount.pkAccount;
            return AccountLogin(rAccount, ref eReply, ref rReply);
        }

        protected bool AccountLogin(CServerAccount rAccount, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            // The day's first login brings the day's bonus (the next day of the daily reward table),
            // which the login carries until it is collected.
            List<uint> ltDay = m_rTables.Keys(TABLE_TYPE.DAILY_REWARD);
            if (rAccount.dtDaily < DateTime.Today && ltDay.Count > 0)
            {
                rAccount.dtDaily = DateTime.Today;
                rAccount.idxDaily = ltDay[rAccount.nDaily % ltDay.Count];
            }
            eReply = OPCODE_TYPE.DTOC_ACCOUNT_LOGIN;
            rReply = CServerJson.Object();
            rReply.AddField("pkShard", (int)rAccount.pkShard);
            rReply.AddField("pkAccount", rAccount.pkAccount);
            rReply.AddField("idxDaily", rAccount.idxDaily);
            rReply.AddField("eMarketType", rAccount.eMarketType);
            rReply.AddField("szUser", rAccount.strUser);
            rReply.AddField("szNickname", rAccount.strNickname);
            rReply.AddField("szCountry", "KR");
            rReply.AddField("szImageLink", string.Empty);
            rReply.AddField("szMacAddress", string.Empty);
            rReply.AddField("cPlatform", "U");
            rReply.AddField("cGender", "U");
            rReply.AddField("bGuest", rAccount.bGuest);
            return true;
        }

        protected bool OnAccountDelete(CServerSession rSession, CServerAccount rAccount, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            if (rAccount != null)
            {
                // The nickname is freed, so the same name gets a new land next time.
                rAccount.strNickname = string.Empty;
                rSession.pkAccount = 0;
            }
            return Result(OPCODE_TYPE.DTOC_ACCOUNT_DELETE, rAccount != null, ref eReply, ref rReply);
        }

        protected bool OnAccountRenewal(CServerAccount rAccount, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            eReply = OPCODE_TYPE.DTOC_ACCOUNT_RENEWAL;
            rReply = CServerJson.Object();
            rReply.AddField("pkAccount", CServerJson.U(rOperand, "pkAccount"));
            rReply.AddField("bReturn", CServerJson.B(rOperand, "bReturn"));
            return true;
        }

        protected bool OnAccountBind(CServerAccount rAccount, OPCODE_TYPE eOpcode, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            if (rAccount == null) { return Message(SYSTEM_MESSAGE_TYPE.SESSION_INVALID, SYSTEM_PROCESS_TYPE.QUIT, ref eReply, ref rReply); }

            string strUser = CServerJson.S(rOperand, "strUser");
            CServerAccount rOther = string.IsNullOrEmpty(strUser) ? null : m_rWorld.LookupUser(strUser);
            rReply = CServerJson.Object();
            if (eOpcode == OPCODE_TYPE.CTOD_ACCOUNT_CHANGE)
            {
                eReply = OPCODE_TYPE.DTOC_ACCOUNT_CHANGE;
                // The answer names the user asked for: the client binds it, or asks which data to keep for it.
                bool bExist = rOther != null && rOther != rAccount;
                rReply.AddField("strUser", strUser);
                rReply.AddField("strNickname", rAccount.strNickname);
                rReply.AddField("eResultType", (int)(bExist ? BIND_RESULT_TYPE.EXIST_ACCOUNT : BIND_RESULT_TYPE.ENABLE_BIND));
                return true;
            }

            eReply = OPCODE_TYPE.DTOC_ACCOUNT_BIND;
            if (!string.IsNullOrEmpty(strUser)) { rAccount.strUser = strUser; rAccount.bGuest = false; }
            rReply.AddField("strUser", rAccount.strUser);
            rReply.AddField("strNickname", rAccount.strNickname);
            return true;
        }
        #endregion

        #region Land entry
        /// <summary>
        /// A new land takes its kind, level, open blocks and first units from the land-form table,
        /// and its first hero from the hero table, with the hero's own missions (as a recruit's).
        /// </summary>
        protected void CreateLand(CServerAccount rAccount)
        {
            List<uint> ltKind = m_rTables.Keys(TABLE_TYPE.LAND_FORM);
            rAccount.idxKind = ltKind.Count > 0 ? ltKind[0] : 1u;
            // It starts at the first exploration step (the dungeon-unit table's first row: the world map's open areas).
            List<uint> ltExploration = m_rTables.Keys(TABLE_TYPE.DUNGEON_UNIT);
            rAccount.idxExploration = ltExploration.Count > 0 ? ltExploration[0] : 1u;

            CLandFormTable rLandFormTable = m_rTables.Lookup<CLandFormTable>(TABLE_TYPE.LAND_FORM);
            CLandForm rLandForm = null;
            if (rLandFormTable != null && rLandFormTable.LookupData(rAccount.idxKind, ref rLandForm))
            {
                rAccount.nLevel = System.Math.Max(1, rLandForm.Level);
                if (rLandForm.BlockList != null) { rAccount.ltBlock.AddRange(rLandForm.BlockList); }
                if (rLandForm.UnitList != null)
                {
                    foreach (CUnitForm rForm in rLandForm.UnitList)
                    {
                        CServerUnit rUnit = new CServerUnit();
                        rUnit.pkUnit = m_rWorld.NextKey();
                        rUnit.idxItem = rForm.ItemIndex;
                        rUnit.eStateType = (int)UNIT_STATE_TYPE.UST_COMPLETE;
                        rUnit.fX = rForm.Location.X;
                        rUnit.fY = rForm.Location.Y;
                        rUnit.fZ = rForm.Location.Z;
                        rUnit.eRotateType = (int)rForm.RotateType;
                        rAccount.mapUnit[rUnit.pkUnit] = rUnit;
                    }
                }
            }

            List<uint> ltHero = m_rTables.Keys(TABLE_TYPE.AVATAR_DATA);
            if (ltHero.Count > 0) { AvatarMissions(rAccount, CreateAvatar(rAccount, ltHero[0], 1)); }
        }

        protected CServerAvatar CreateAvatar(CServerAccount rAccount, uint idxKind, int nLevel)
        {
            CServerAvatar rAvatar = new CServerAvatar();
            rAvatar.pkAvatar = m_rWorld.NextKey();
            rAvatar.idxKind = idxKind;
            rAvatar.nLevel = System.Math.Max(1, nLevel);
            rAvatar.eConditionType = (int)CONDITION_TYPE.CONDITION_HEALTH;

            CAvatarDataTable rTable = m_rTables.Lookup<CAvatarDataTable>(TABLE_TYPE.AVATAR_DATA);
            CAvatarData rData = null;
            if (rTable != null && rTable.LookupData(idxKind, ref rData) && rData.DefaultSkill != 0)
            {
                CServerSkill rSkill = new CServerSkill();
                rSkill.pkSkill = m_rWorld.NextKey();
                rSkill.idxSkill = rData.DefaultSkill;
                rSkill.nLevel = System.Math.Max(1, rData.DefaultSkillLevel);
                rAvatar.ltSkill.Add(rSkill);
            }
            // Its health as the client computes it for a hero with nothing worn: the base of its ability (CalcTH).
            CAvatarAbilityTable rAbilityTable = m_rTables.Lookup<CAvatarAbilityTable>(TABLE_TYPE.AVATAR_ABILITY);
            CAvatarAbility rAbility = null;
            if (rData != null && rAbilityTable != null && rAbilityTable.LookupData(rData.AbilityIndex, ref rAbility)) { rAvatar.nHpMaximum = rAvatar.nHp = rAbility.nCH; }

            rAccount.mapAvatar[rAvatar.pkAvatar] = rAvatar;
            return rAvatar;
        }

        protected bool OnLandEnter(CServerSession rSession, CServerAccount rAccount, JsonDocument rOperand, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            // The land asked for may be a friend's (a visit); an unknown key is the own land.
            CServerAccount rLand = m_rWorld.LookupAccount(CServerJson.U(rOperand, "pkAccount")) ?? rAccount;
            rSession.pkVisit = rLand == rAccount ? 0 : rLand.pkAccount;
            string strNickname = CServerJson.S(rOperand, "strNickname");
            if (rLand == rAccount && string.IsNullOrEmpty(rAccount.strNickname) && !string.IsNullOrEmpty(strNickname))
            {
                rAccount.strNickname = strNickname;
            }

            eReply = OPCODE_TYPE.DTOC_LAND_ENTER;
            rReply = CServerJson.Object();
            rReply.AddField("pkLand", rLand.pkLand);
            rReply.AddField("pkAccount", rLand.pkAccount);
            rReply.AddField("szUser", rLand.strUser);
            rReply.AddField("szNickname", rLand.strNickname);
            rReply.AddField("idxKind", rLand.idxKind);
            rReply.AddField("idxExploration", rLand.idxExploration);
            rReply.AddField("nLevel", rLand.nLevel);
            rReply.AddField("Xp", CServerJson.Limit(rLand.nXpMaximum, rLand.nXp));
            rReply.AddField("Ep", CServerJson.Limit(rLand.nEpMaximum, rLand.nEp));
            rReply.AddField("Cp", CServerJson.Limit(rLand.nCpMaximum, rLand.nCp));
            rReply.AddField("Money", CServerJson.Money(rLand));
            rReply.AddField("nSlot", rLand.nSlot);
            rReply.AddField("nBlock", rLand.ltBlock.Count);
            rReply.AddField("nCountdown", CServerJson.Countdown(rLand.dtChange));
            JsonDocument rBlock = CServerJson.Array();
            foreach (uint idxBlock in rLand.ltBlock) { rBlock.AddField(idxBlock); }
            rReply.AddField("aBlock", rBlock);
            return true;
        }

        protected bool OnFriendLoad(CServerAccount rAccount, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            eReply = OPCODE_TYPE.DTOC_FRIEND_LOAD;
            rReply = CServerJson.Array();
            foreach (CServerFriend rFriend in rAccount.mapFriend.Values)
            {
                CServerAccount rOther = m_rWorld.LookupAccount(rFriend.pkAccount);
                // A request made to this account waits in its note box, whose add button asks back (the client asks
                // no one it already lists): the asker is listed once the two agree.
                if (rOther == null || rFriend.eStateType == (int)FRIEND_STATE_TYPE.FS_REQUEST && !rFriend.bRequested) { continue; }
                JsonDocument rEntry = Friend(rOther, rFriend.eStateType);
                rEntry.AddField("nCp", rOther.nCp);
                rEntry.AddField("nGift", CServerJson.Countdown(rFriend.dtGift));
                rEntry.AddField("nVisit", CServerJson.Countdown(rFriend.dtVisit));
                rReply.AddField(rEntry);
            }
            return true;
        }

        /// <summary>
        /// The fields every friend entry carries (the reply adds its own extras).
        /// </summary>
        protected JsonDocument Friend(CServerAccount rOther, int eStateType)
        {
            JsonDocument rEntry = CServerJson.Object();
            rEntry.AddField("pkAccount", rOther.pkAccount);
            rEntry.AddField("szUser", rOther.strUser);
            rEntry.AddField("szNickname", rOther.strNickname);
            rEntry.AddField("szCountry", "KR");
            rEntry.AddField("szMacAddress", string.Empty);
            rEntry.AddField("eStateType", eStateType);
            rEntry.AddField("nLevel", rOther.nLevel);
            rEntry.AddField("cPlatform", "U");
            rEntry.AddField("cGender", "U");
            rEntry.AddField("bGuest", rOther.bGuest);
            return rEntry;
        }

        /// <summary>
        /// The land a load names: the own one, or the one being visited (an unknown key is the own land).
        /// </summary>
        protected CServerAccount LandShown(CServerAccount rAccount, JsonDocument rOperand)
        {
            return m_rWorld.LookupLand(CServerJson.U(rOperand, "pkLand")) ?? rAccount;
        }

        protected bool OnUnitLoad(CServerAccount rAccount, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            eReply = OPCODE_TYPE.DTOC_UNIT_LOAD;
            rReply = CServerJson.Array();
            foreach (CServerUnit rUnit in rAccount.mapUnit.Values) { rReply.AddField(Unit(rUnit)); }
            return true;
        }

        protected JsonDocument Unit(CServerUnit rUnit)
        {
            JsonDocument rEntry = CServerJson.Object();
            rEntry.AddField("pkUnit", rUnit.pkUnit);
            rEntry.AddField("idxItem", rUnit.idxItem);
            rEntry.AddField("eStateType", rUnit.eStateType);
            rEntry.AddField("nLevel", rUnit.nLevel);
            rEntry.AddField("fX", rUnit.fX);
            rEntry.AddField("fY", rUnit.fY);
            rEntry.AddField("fZ", rUnit.fZ);
            rEntry.AddField("eRotateType", rUnit.eRotateType);
            rEntry.AddField("nCountdown", CServerJson.Countdown(rUnit.dtState));
            return rEntry;
        }

        protected bool OnAvatarLoad(CServerAccount rAccount, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            eReply = OPCODE_TYPE.DTOC_AVATAR_LOAD;
            rReply = CServerJson.Array();
            foreach (CServerAvatar rAvatar in rAccount.mapAvatar.Values) { rReply.AddField(Avatar(rAccount, rAvatar)); }
            return true;
        }

        protected JsonDocument Avatar(CServerAccount rAccount, CServerAvatar rAvatar)
        {
            JsonDocument rEntry = CServerJson.Object();
            rEntry.AddField("pkAvatar", rAvatar.pkAvatar);
            rEntry.AddField("idxKind", rAvatar.idxKind);
            rEntry.AddField("eConditionType", rAvatar.eConditionType);
            rEntry.AddField("nLevel", rAvatar.nLevel);
            rEntry.AddField("nCountdown", CServerJson.Countdown(rAvatar.dtCondition));
            rEntry.AddField("Xp", CServerJson.Limit(rAvatar.nXpMaximum, rAvatar.nXp));
            rEntry.AddField("Hp", CServerJson.Limit(rAvatar.nHpMaximum, rAvatar.nHp));
            rEntry.AddField("Mp", CServerJson.Limit(rAvatar.nMpMaximum, rAvatar.nMp));
            rEntry.AddField("Lp", CServerJson.Limit(rAvatar.nLpMaximum, rAvatar.nLp));
            JsonDocument rUpgrade = CServerJson.Object();
            rUpgrade.AddField("idxNext", rAvatar.idxNext);
            rUpgrade.AddField("nSeat", rAvatar.nSeat);
            rEntry.AddField("Upgrade", rUpgrade);
            rEntry.AddField("aItem", CServerJson.Items(WornItems(rAccount, rAvatar.pkAvatar)));
            rEntry.AddField("aSkill", CServerJson.Skills(rAvatar.ltSkill));
            return rEntry;
        }

        protected List<CServerItem> WornItems(CServerAccount rAccount, uint pkAvatar)
        {
            List<CServerItem> ltItem = new List<CServerItem>();
            foreach (CServerItem rItem in rAccount.mapItem.Values)
            {
                if (rItem.pkAvatar == pkAvatar) { ltItem.Add(rItem); }
            }
            return ltItem;
        }

        protected bool OnWorkLoad(CServerAccount rAccount, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            eReply = OPCODE_TYPE.DTOC_WORK_LOAD;
            rReply = CServerJson.Array();
            foreach (CServerWork rWork in rAccount.mapWork.Values)
            {
                JsonDocument rEntry = CServerJson.Object();
                rEntry.AddField("pkWork", rWork.pkWork);
                rEntry.AddField("pkUnit", rWork.pkUnit);
                if (rWork.pkAvatar != 0) { rEntry.AddField("pkAvatar", rWork.pkAvatar); }
                rEntry.AddField("idxWork", rWork.idxWork);
                rEntry.AddField("nCountdown", CServerJson.Countdown(rWork.dtTarget));
                rReply.AddField(rEntry);
            }
            return true;
        }

        protected bool OnItemLoad(CServerAccount rAccount, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            eReply = OPCODE_TYPE.DTOC_ITEM_LOAD;
            rReply = CServerJson.Items(WornItems(rAccount, 0));
            return true;
        }

        protected bool OnNoteLoad(CServerAccount rAccount, OPCODE_TYPE eOpcode, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            eReply = eOpcode;
            rReply = CServerJson.Array();
            foreach (CServerNote rNote in rAccount.mapNote.Values)
            {
                JsonDocument rEntry = CServerJson.Object();
                rEntry.AddField("pkNote", rNote.pkNote);
                rEntry.AddField("szUser", rNote.strUser);
                rEntry.AddField("szWriter", rNote.strWriter);
                rEntry.AddField("szMessage", rNote.strMessage);
                rEntry.AddField("nCountdown", (int)(rNote.dtInsertion - DateTime.Now).TotalSeconds);
                rEntry.AddField("aItem", CServerJson.Items(rNote.ltItem));
                rReply.AddField(rEntry);
            }
            return true;
        }

        protected bool OnMissionLoad(CServerAccount rAccount, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            eReply = OPCODE_TYPE.DTOC_MISSION_LOAD;
            rReply = CServerJson.Missions(rAccount.mapMission.Values);
            return true;
        }

        /// <summary>
        /// The town is ready: the client goes on to the lobby, whose address this gives.
        /// </summary>
        protected bool OnLandReady(CServerAccount rAccount, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            eReply = OPCODE_TYPE.DTOC_LAND_READY;
            rReply = CServerJson.Object();
            rReply.AddField("pkLand", rAccount.pkLand);
            rReply.AddField("Address", CServerJson.Address(m_rOption.Host, m_rOption.LobbyPort));
            return true;
        }

        protected bool OnLandReturn(CServerAccount rAccount, ref OPCODE_TYPE eReply, ref JsonDocument rReply)
        {
            eReply = OPCODE_TYPE.DTOC_LAND_RETURN;
            rReply = CServerJson.Object();
            rReply.AddField("pkAccount", rAccount.pkAccount);
            return true;
        }
        #endregion
    }
}
