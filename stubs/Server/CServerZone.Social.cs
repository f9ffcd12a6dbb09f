// Stand-in for the game's servers: the zone's social events (chat, emotions, the friends in areas, a friend's call into an area, its refusal and the called one's join).
using System;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;
using ION.Simulation;

namespace Server
{
    public partial class CServerZone
    {
        private List<CServerConnection> m_ltConnection = new List<CServerConnection>();

        /// <summary>
        /// The connections in the same area as this one (itself included); all of the zone's when it
        /// is in none.
        /// </summary>
        private List<CServerConnection> Neighbours(CServerConnection rConnection)
        {
            List<CServerConnection> ltNeighbour = new List<CServerConnection>();
            foreach (CServerConnection rOther in m_ltConnection)
            {
                if (rConnection.Tag == null || rOther.Tag == rConnection.Tag) { ltNeighbour.Add(rOther); }
            }
            return ltNeighbour;
        }

        /// <summary>
        /// The connection whose hero belongs to this account, or null.
        /// </summary>
        private CServerConnection LookupAccount(uint pkAccount)
        {
            CServerAccount rAccount = m_rWorld.LookupAccount(pkAccount);
            if (rAccount == null) { return null; }
            foreach (CServerConnection rOther in m_ltConnection)
            {
                if (rOther.idAvatar != 0 && rAccount.mapAvatar.ContainsKey(rOther.idAvatar)) { return rOther; }
            }
            return null;
        }

        private CServerConnection LookupAvatar(ulong idAvatar)
        {
            uint pkAvatar = new CSimulationIdentity(idAvatar).Object;
            foreach (CServerConnection rOther in m_ltConnection)
            {
                if (rOther.idAvatar == pkAvatar || rOther.idAvatar == (uint)idAvatar) { return rOther; }
            }
            return null;
        }

        private bool ExecuteSocial(CServerConnection rConnection, CEventReader rInstruction)
        {
            switch (rInstruction.Opcode)
            {
                case OPCODE_TYPE.CTOZ_AVATAR_CHAT:
                    {
                        CTOZ_AVATAR_CHAT sChat = new CTOZ_AVATAR_CHAT();
                        rInstruction.GetOperand(ref sChat);
                        ZTOC_AVATAR_CHAT sReply = new ZTOC_AVATAR_CHAT();
                        sReply.idSource = sChat.idSource;
                        sReply.eChatType = sChat.eChatType;
                        sReply.strNickname = sChat.strNickname;
                        sReply.strMessage = sChat.strMessage;
                        // A zone's or everyone's line goes to every hero on the zone; another stays in the area.
                        bool bZone = sChat.eChatType == CHAT_TYPE.CHAT_ZONE || sChat.eChatType == CHAT_TYPE.CHAT_ALL;
                        foreach (CServerConnection rOther in bZone ? new List<CServerConnection>(m_ltConnection) : Neighbours(rConnection)) { rOther.Send(OPCODE_TYPE.ZTOC_AVATAR_CHAT, sReply); }
                        return true;
                    }

                case OPCODE_TYPE.CTOZ_AVATAR_EMOTION:
                    {
                        CTOZ_AVATAR_EMOTION sEmotion = new CTOZ_AVATAR_EMOTION();
                        rInstruction.GetOperand(ref sEmotion);
                        ZTOC_AVATAR_EMOTION sReply = new ZTOC_AVATAR_EMOTION();
                        sReply.idSource = sEmotion.idSource;
                        sReply.idTarget = sEmotion.idTarget;
                        sReply.idxEmotion = sEmotion.idxEmotion;
                        foreach (CServerConnection rOther in Neighbours(rConnection)) { rOther.Send(OPCODE_TYPE.ZTOC_AVATAR_EMOTION, sReply); }
                        return true;
                    }

                case OPCODE_TYPE.CTOZ_FRIEND_REQUEST:
                    {
                        // A request to the account of another hero in the area (its status bar's button), kept as the
                        // web daemon's requests are; the asker hears that account and its state (its client mails the
                        // other side the note that asks back).
                        CTOZ_FRIEND_REQUEST sRequest = new CTOZ_FRIEND_REQUEST();
                        rInstruction.GetOperand(ref sRequest);
                        CServerAccount rAccount = null, rOther = null;
                        if (LookupAvatar(sRequest.idSource, out rAccount) == null || LookupAvatar(sRequest.idTarget, out rOther) == null) { Message(rConnection, SYSTEM_MESSAGE_TYPE.USER_UNAVAILIABLE, SYSTEM_PROCESS_TYPE.NOTICE); return true; }
                        ZTOC_FRIEND_REQUEST sReply = new ZTOC_FRIEND_REQUEST();
                        sReply.pkAccount = rOther.pkAccount;
                        sReply.strUser = rOther.strUser;
                        sReply.strNickname = rOther.strNickname;
                        sReply.strCountry = "KR";
                        sReply.strMacAddress = string.Empty;
                        sReply.eStateType = (FRIEND_STATE_TYPE)m_rWorld.RequestFriend(rAccount, rOther);
                        sReply.uLevel = rOther.nLevel;
                        sReply.cPlatform = 'U';
                        sReply.cGender = 'U';
                        sReply.bGuest = rOther.bGuest;
                        sReply.idTarget = sRequest.idTarget;
                        rConnection.Send(OPCODE_TYPE.ZTOC_FRIEND_REQUEST, sReply);
                        return true;
                    }

                case OPCODE_TYPE.CTOZ_FRIEND_CALL:
                    {
                        // The call goes to the friend's hero when it is on the zone; the caller hears
                        // whether it went out.
                        CTOZ_FRIEND_CALL sCall = new CTOZ_FRIEND_CALL();
                        rInstruction.GetOperand(ref sCall);
                        CServerConnection rFriend = LookupAccount(new CSimulationIdentity(sCall.idFriend).Object);
                        CServerArea rArea = rConnection.Tag as CServerArea;
                        if (rFriend != null && rArea != null)
                        {
                            ZTOC_FRIEND_CALL sReply = new ZTOC_FRIEND_CALL();
                            sReply.idBeckoner = Hero(rConnection);
                            sReply.idArea = rArea.idArea;
                            sReply.strNickname = Nickname(rConnection);
                            sReply.strMessage = sCall.strMessage;
                            sReply.idxArea = rArea.idxArea;
                            rFriend.Send(OPCODE_TYPE.ZTOC_FRIEND_CALL, sReply);
                        }
                        ZTOC_FRIEND_RESULT sResult = new ZTOC_FRIEND_RESULT();
                        sResult.idFriend = sCall.idFriend;
                        sResult.bResult = rFriend != null && rArea != null;
                        rConnection.Send(OPCODE_TYPE.ZTOC_FRIEND_RESULT, sResult);
                        return true;
                    }

                case OPCODE_TYPE.CTOZ_FRIEND_STATE:
                    {
                        // The friends whose heroes are in an area on this zone, with that area (the
                        // friend-help list offers those to call).
                        List<ZTOC_FRIEND_STATE> ltState = new List<ZTOC_FRIEND_STATE>();
                        foreach (CServerAccount rAccount in m_rWorld.Accounts)
                        {
                            if (!rAccount.mapAvatar.ContainsKey(rConnection.idAvatar)) { continue; }
                            foreach (CServerFriend rFriend in rAccount.mapFriend.Values)
                            {
                                CServerConnection rOther = LookupAccount(rFriend.pkAccount);
                                CServerArea rArea = rOther == null ? null : rOther.Tag as CServerArea;
                                if (rArea == null) { continue; }
                                ZTOC_FRIEND_STATE sState = new ZTOC_FRIEND_STATE();
                                sState.idFriend = new CSimulationIdentity(SOB_TYPE.FRIEND, rFriend.pkAccount).Identity;
                                sState.idTarget = Hero(rOther);
                                sState.idArea = rArea.idArea;
                                sState.idxArea = rArea.idxArea;
                                ltState.Add(sState);
                            }
                        }
                        rConnection.SendList(OPCODE_TYPE.ZTOC_FRIEND_STATE, ltState);
                        return true;
                    }

                case OPCODE_TYPE.CTOZ_FRIEND_AGREE:
                    {
                        // The called hero goes from its area into the caller's, at the next entry point beside the heroes there.
                        CTOZ_FRIEND_AGREE sAgree = new CTOZ_FRIEND_AGREE();
                        rInstruction.GetOperand(ref sAgree);
                        CServerArea rArea = null;
                        if (!m_mapArea.TryGetValue(sAgree.idArea, out rArea)) { Message(rConnection, SYSTEM_MESSAGE_TYPE.AREA_INVALID, SYSTEM_PROCESS_TYPE.NOTICE); return true; }
                        CServerArea rPrev = rConnection.Tag as CServerArea;
                        ZTOC_FRIEND_AGREE sReply = new ZTOC_FRIEND_AGREE();
                        sReply.idPrevArea = rPrev == null ? 0 : rPrev.idArea;
                        sReply.idNextArea = rArea.idArea;
                        sReply.idxArea = rArea.idxArea;
                        sReply.idxStage = rArea.idxStage;
                        sReply.pt3dLocation = NextEntry(rArea, Hero(rConnection), m_ltConnection.FindAll(c => c != rConnection && c.Tag == rArea).Count);
                        rConnection.Tag = rArea;
                        rConnection.Send(OPCODE_TYPE.ZTOC_FRIEND_AGREE, sReply);
                        return true;
                    }

                case OPCODE_TYPE.CTOZ_FRIEND_ATTACH:
                    {
                        // A friend's hero shown in the sender's area: the sender hears that hero and its area.
                        CTOZ_FRIEND_ATTACH sAttach = new CTOZ_FRIEND_ATTACH();
                        rInstruction.GetOperand(ref sAttach);
                        CServerConnection rFriend = LookupAccount(new CSimulationIdentity(sAttach.idFriend).Object);
                        CServerArea rArea = rFriend == null ? null : rFriend.Tag as CServerArea;
                        if (rArea != null)
                        {
                            ZTOC_FRIEND_ATTACH sReply = new ZTOC_FRIEND_ATTACH();
                            sReply.idFriend = sAttach.idFriend;
                            sReply.idTarget = Hero(rFriend);
                            sReply.idArea = rArea.idArea;
                            sReply.idxArea = rArea.idxArea;
                            rConnection.Send(OPCODE_TYPE.ZTOC_FRIEND_ATTACH, sReply);
                        }
                        return true;
                    }

                case OPCODE_TYPE.CTOZ_FRIEND_DETACH:
                    {
                        // The friend's hero left the sender's area: the sender clears that friend's party.
                        CTOZ_FRIEND_DETACH sDetach = new CTOZ_FRIEND_DETACH();
                        rInstruction.GetOperand(ref sDetach);
                        ZTOC_FRIEND_DETACH sReply = new ZTOC_FRIEND_DETACH();
                        sReply.idFriend = sDetach.idFriend;
                        rConnection.Send(OPCODE_TYPE.ZTOC_FRIEND_DETACH, sReply);
                        return true;
                    }

                case OPCODE_TYPE.CTOZ_FRIEND_JOIN:
                    {
                        // The called hero's client confirms its entry: it and the heroes already there are told of each other,
                        // and it is shown the area's living mobs.
                        CTOZ_FRIEND_JOIN sJoin = new CTOZ_FRIEND_JOIN();
                        rInstruction.GetOperand(ref sJoin);
                        CServerArea rArea = rConnection.Tag as CServerArea;
                        if (rArea == null || rArea.idArea != sJoin.idArea) { Message(rConnection, SYSTEM_MESSAGE_TYPE.AREA_INVALID, SYSTEM_PROCESS_TYPE.NOTICE); return true; }
                        ZTOC_FRIEND_JOIN sReply = new ZTOC_FRIEND_JOIN();
                        sReply.idArea = rArea.idArea;
                        sReply.idxStage = rArea.idxStage;
                        rArea.mapPoint.TryGetValue(Hero(rConnection), out sReply.pt3dLocation);
                        rConnection.Send(OPCODE_TYPE.ZTOC_FRIEND_JOIN, sReply);
                        Meet(rConnection, Neighbours(rConnection).FindAll(c => c != rConnection), Hero(rConnection));
                        foreach (CServerMob rMob in rArea.mapMob.Values) { rConnection.Send(OPCODE_TYPE.ZTOC_MOB_ATTACH, MobAttach(rMob, false)); }
                        return true;
                    }

                case OPCODE_TYPE.CTOZ_FRIEND_REJECT:
                    {
                        CTOZ_FRIEND_REJECT sReject = new CTOZ_FRIEND_REJECT();
                        rInstruction.GetOperand(ref sReject);
                        CServerConnection rBeckoner = LookupAvatar(sReject.idAvatar);
                        if (rBeckoner != null)
                        {
                            ZTOC_FRIEND_REJECT sReply = new ZTOC_FRIEND_REJECT();
                            sReply.strNickname = sReject.strNickname;
                            sReply.strMessage = sReject.strMessage;
                            rBeckoner.Send(OPCODE_TYPE.ZTOC_FRIEND_REJECT, sReply);
                        }
                        return true;
                    }
            }
            return false;
        }

        private string Nickname(CServerConnection rConnection)
        {
            foreach (CServerAccount rAccount in m_rWorld.Accounts)
            {
                if (rAccount.mapAvatar.ContainsKey(rConnection.idAvatar)) { return rAccount.strNickname; }
            }
            return string.Empty;
        }
    }
}
