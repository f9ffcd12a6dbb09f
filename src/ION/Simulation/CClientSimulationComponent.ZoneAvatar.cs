/*
 * Builds and sends outgoing messages for the simulation component, one public method per message.
 * Each method fills a message struct from its arguments or from ClientOption, wraps it in a
 * CEventWriter under an OPCODE_TYPE value, and hands the writer to a sender. Methods given a
 * CClientAvatar send through that avatar's SendEvent, while those given only identities go through
 * the component's own SendEvent with DAEMON_TYPE.ZONE. Each method returns true when the send call
 * succeeds and otherwise returns CDebugRule.ErrorReturn(false). The only state touched besides the
 * outgoing event is the home land's friend party, which SendFriendState clears before sending.
 */
using ION.Engine;
using ION.Math;
using ION.Rule;
using UnityEngine;


namespace ION.Simulation
{
    public partial class CClientSimulationComponent : CBaseSimulationComponent
    {
        #region Item
        #region Send
        /// <summary>
        /// Reports an item pickup at a position through rAvatar: the item's Identity and the three
        /// coordinates of rLocation are copied into the message. Only rAvatar is asserted non-null;
        /// rItemIdentity and rLocation are dereferenced without a check of their own.
        /// </summary>
        public bool SendItemPickup(CClientAvatar rAvatar, CSimulationIdentity rItemIdentity, CPoint3d rLocation)
        {
            CDebugRule.Assert(null != rAvatar);

            // Created with new, so every field starts at its default value and the nested
            // pt3dLocation can be filled one component at a time. A struct local declared without
            // new would need all of its fields assigned before Size could be read.
            CTOZ_ITEM_PICKUP tItemPickup = new CTOZ_ITEM_PICKUP();
            tItemPickup.idItem = rItemIdentity.Identity;
            // Coordinates are copied component by component with no conversion, so a rLocation of
            // (1.5, 0, -3) puts x = 1.5, y = 0, z = -3 into the message.
            tItemPickup.pt3dLocation.x = rLocation.X;
            tItemPickup.pt3dLocation.y = rLocation.Y;
            tItemPickup.pt3dLocation.z = rLocation.Z;

            // The writer is constructed from the filled struct's Size, and Size is read only after
            // the fields are set. Messages that carry no struct use the parameterless constructor
            // instead.
            CEventWriter rEventWriter = new CEventWriter(tItemPickup.Size);
            CDebugRule.Assert(null != rEventWriter);
            // SetBody attaches the opcode and the struct to the same writer, so both travel in one
            // event. Every sender in this file follows this step with exactly one SendEvent call.
            rEventWriter.SetBody(OPCODE_TYPE.ZTOC_ITEM_PICKUP, tItemPickup);

            // A false result from the avatar's SendEvent is the only failure path in this method.
            // It is passed through CDebugRule.ErrorReturn, and that call's value becomes the
            // method's result.
            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends only the used item's Identity through rAvatar. No position is included, unlike
        /// SendItemPickup.
        /// </summary>
        public bool SendItemUse(CClientAvatar rAvatar, CSimulationIdentity rItemIdentity)
        {
            CDebugRule.Assert(null != rAvatar);

            // Declared without new, so C# requires each field of the struct to be assigned before
            // Size is read below. A field added to CTOZ_ITEM_USE must also be set here, or the
            // method will not compile. The same rule applies to the other struct locals declared
            // this way below.
            CTOZ_ITEM_USE tItemUse;
            tItemUse.idItem = rItemIdentity.Identity;

            CEventWriter rEventWriter = new CEventWriter(tItemUse.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_ITEM_USE, tItemUse);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }
        #endregion
        #endregion

        #region Chest
        #region Send
        /// <summary>
        /// Sends a message with no body through rAvatar; only the opcode is carried. Because there
        /// is no struct, the writer uses its parameterless constructor.
        /// </summary>
        public bool SendChestLoad(CClientAvatar rAvatar)
        {
            CDebugRule.Assert(null != rAvatar);

            CEventWriter rEventWriter = new CEventWriter();
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.ZTOC_CHEST_LOAD);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Same shape as SendChestLoad. The two methods differ only in the OPCODE_TYPE value passed
        /// to SetBody.
        /// </summary>
        public bool SendChestReload(CClientAvatar rAvatar)
        {
            CDebugRule.Assert(null != rAvatar);

            CEventWriter rEventWriter = new CEventWriter();
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_CHEST_RELOAD);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }
        #endregion
        #endregion

        #region Skill
        #region Send
        /// <summary>
        /// Bodiless request sent through rAvatar. It builds the writer exactly as SendChestLoad
        /// does, with a different opcode.
        /// </summary>
        public bool SendSkillLoad(CClientAvatar rAvatar)
        {
            CDebugRule.Assert(null != rAvatar);

            CEventWriter rEventWriter = new CEventWriter();
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.ZTOC_SKILL_LOAD);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }
        #endregion
        #endregion

        #region CoolTime
        #region Send
        /// <summary>
        /// Bodiless request sent through rAvatar. It carries no identity or count, so the opcode
        /// alone tells the messages of this group apart.
        /// </summary>
        public bool SendCooltimeLoad(CClientAvatar rAvatar)
        {
            CDebugRule.Assert(null != rAvatar);

            CEventWriter rEventWriter = new CEventWriter();
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.ZTOC_COOLTIME_LOAD);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Same shape as SendCooltimeLoad, differing only in the opcode passed to SetBody.
        /// </summary>
        public bool SendCooltimeReload(CClientAvatar rAvatar)
        {
            CDebugRule.Assert(null != rAvatar);

            CEventWriter rEventWriter = new CEventWriter();
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.ZTOC_COOLTIME_RELOAD);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }
        #endregion
        #endregion

        #region Dynashot
        #region Send
        /// <summary>
        /// Bodiless request sent through rAvatar, built the same way as the other load senders.
        /// </summary>
        public bool SendDynashotLoad(CClientAvatar rAvatar)
        {
            CDebugRule.Assert(null != rAvatar);

            CEventWriter rEventWriter = new CEventWriter();
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.ZTOC_DYNASHOT_LOAD);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Same shape as SendDynashotLoad, differing only in the opcode.
        /// </summary>
        public bool SendDynashotReload(CClientAvatar rAvatar)
        {
            CDebugRule.Assert(null != rAvatar);

            CEventWriter rEventWriter = new CEventWriter();
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.ZTOC_DYNASHOT_RELOAD);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }
        #endregion
        #endregion

        #region Unit
        #region Send
        /// <summary>
        /// Bodiless request sent through rAvatar. Nothing about the avatar is put into the message
        /// itself.
        /// </summary>
        public bool SendUnitLoad(CClientAvatar rAvatar)
        {
            CDebugRule.Assert(null != rAvatar);

            CEventWriter rEventWriter = new CEventWriter();
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.ZTOC_UNIT_LOAD);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }
        #endregion
        #endregion

        #region Friend
        #region Send
        /// <summary>
        /// Bodiless request sent through rAvatar. It is the one friend sender here that carries no
        /// identity.
        /// </summary>
        public bool SendFriendLoad(CClientAvatar rAvatar)
        {
            CDebugRule.Assert(null != rAvatar);

            CEventWriter rEventWriter = new CEventWriter();
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.ZTOC_FRIEND_LOAD);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Puts rFriendIdentity's Identity into idFriend and sends it through rAvatar. The sending
        /// avatar's own identity is not written into the body.
        /// </summary>
        public bool SendFriendAttach(CClientAvatar rAvatar, CSimulationIdentity rFriendIdentity)
        {
            CDebugRule.Assert(null != rAvatar);

            CTOZ_FRIEND_ATTACH tFriendAttach;
            tFriendAttach.idFriend = rFriendIdentity.Identity;

            CEventWriter rEventWriter = new CEventWriter(tFriendAttach.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_FRIEND_ATTACH, tFriendAttach);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Mirror of SendFriendAttach with its own struct and opcode. The body again holds only
        /// idFriend.
        /// </summary>
        public bool SendFriendDetach(CClientAvatar rAvatar, CSimulationIdentity rFriendIdentity)
        {
            CDebugRule.Assert(null != rAvatar);

            CTOZ_FRIEND_DETACH tFriendDetach;
            tFriendDetach.idFriend = rFriendIdentity.Identity;

            CEventWriter rEventWriter = new CEventWriter(tFriendDetach.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_FRIEND_DETACH, tFriendDetach);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Clears the local friend party and then sends a bodiless request through rAvatar. This is
        /// the only method in the file that changes local state before sending.
        /// </summary>
        public bool SendFriendState(CClientAvatar rAvatar)
        {
            CDebugRule.Assert(null != rAvatar);

            // Home is read once into a local and asserted non-null before its FriendInventory is
            // used.
            CClientLand rHome = Home;
            CDebugRule.Assert(null != rHome);
            // The party is cleared before the writer is built and sent, so it stays empty even
            // when SendEvent fails below. A caller that gets false back still has an empty party.
            rHome.FriendInventory.ClearParty();

            CEventWriter rEventWriter = new CEventWriter();
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_FRIEND_STATE);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// idSource is taken from rAvatar.Self, not from a parameter, so this request names the
        /// sending avatar as source and rTargetIdentity as target.
        /// </summary>
        public bool SendFriendProfile(CClientAvatar rAvatar, CSimulationIdentity rTargetIdentity)
        {
            CDebugRule.Assert(null != rAvatar);

            CTOZ_FRIEND_PROFILE tFriendProfile;
            // rAvatar is asserted non-null, but rAvatar.Self is dereferenced without a check of
            // its own.
            tFriendProfile.idSource = rAvatar.Self.Identity;
            tFriendProfile.idTarget = rTargetIdentity.Identity;

            CEventWriter rEventWriter = new CEventWriter(tFriendProfile.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_FRIEND_PROFILE, tFriendProfile);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Same two-identity layout as SendFriendProfile: source from rAvatar.Self, target from the
        /// argument. Only the struct type and the opcode differ.
        /// </summary>
        public bool SendFriendRequest(CClientAvatar rAvatar, CSimulationIdentity rTargetIdentity)
        {
            CDebugRule.Assert(null != rAvatar);

            CTOZ_FRIEND_REQUEST tFriendRequest;
            tFriendRequest.idSource = rAvatar.Self.Identity;
            tFriendRequest.idTarget = rTargetIdentity.Identity;

            CEventWriter rEventWriter = new CEventWriter(tFriendRequest.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_FRIEND_REQUEST, tFriendRequest);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a single idFriend taken from rFriendIdentity, in the same layout as
        /// SendFriendDetach.
        /// </summary>
        public bool SendFriendDisown(CClientAvatar rAvatar, CSimulationIdentity rFriendIdentity)
        {
            CDebugRule.Assert(null != rAvatar);

            CTOZ_FRIEND_DISOWN tFriendDisown;
            tFriendDisown.idFriend = rFriendIdentity.Identity;

            CEventWriter rEventWriter = new CEventWriter(tFriendDisown.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_FRIEND_DISOWN, tFriendDisown);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a friend identity together with a text message through rAvatar.
        /// </summary>
        public bool SendFriendCall(CClientAvatar rAvatar, CSimulationIdentity rFriendIdentity, string strMessage)
        {
            CDebugRule.Assert(null != rAvatar);

            CTOZ_FRIEND_CALL tFriendCall;
            tFriendCall.idFriend = rFriendIdentity.Identity;
            // strMessage is stored exactly as given. This method performs no length, empty or null
            // check.
            tFriendCall.strMessage = strMessage;

            CEventWriter rEventWriter = new CEventWriter(tFriendCall.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_FRIEND_CALL, tFriendCall);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// idAvatar is the sending avatar's own identity and idArea comes from rAreaIdentity. The
        /// request therefore pairs the sender with an area, not with another avatar.
        /// </summary>
        public bool SendFriendAgree(CClientAvatar rAvatar, CSimulationIdentity rAreaIdentity)
        {
            CDebugRule.Assert(null != rAvatar);

            CTOZ_FRIEND_AGREE tFriendAgree;
            tFriendAgree.idAvatar = rAvatar.Self.Identity;
            tFriendAgree.idArea = rAreaIdentity.Identity;

            CEventWriter rEventWriter = new CEventWriter(tFriendAgree.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_FRIEND_AGREE, tFriendAgree);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Unlike SendFriendAgree, idAvatar here is the other party's identity (rBeckonerIdentity),
        /// not the sender's.
        /// </summary>
        public bool SendFriendReject(CClientAvatar rAvatar, CSimulationIdentity rBeckonerIdentity, string strMessage)
        {
            CDebugRule.Assert(null != rAvatar);

            CTOZ_FRIEND_REJECT tFriendReject;
            tFriendReject.idAvatar = rBeckonerIdentity.Identity;
            // The nickname is read from ClientOption at call time, not from rAvatar. Changing that
            // option before the call changes what is sent.
            tFriendReject.strNickname = ClientOption.Nickname;
            tFriendReject.strMessage = strMessage;

            CEventWriter rEventWriter = new CEventWriter(tFriendReject.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_FRIEND_REJECT, tFriendReject);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Same layout as SendFriendAgree (own avatar plus area identity); only the struct type and
        /// the opcode differ.
        /// </summary>
        public bool SendFriendJoin(CClientAvatar rAvatar, CSimulationIdentity rAreaIdentity)
        {
            CDebugRule.Assert(null != rAvatar);

            CTOZ_FRIEND_JOIN tFriendJoin;
            tFriendJoin.idAvatar = rAvatar.Self.Identity;
            tFriendJoin.idArea = rAreaIdentity.Identity;

            CEventWriter rEventWriter = new CEventWriter(tFriendJoin.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_FRIEND_JOIN, tFriendJoin);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }
        #endregion
        #endregion

        #region Mission
        #region Send
        /// <summary>
        /// Bodiless request sent through rAvatar. It is the one mission sender here that carries no
        /// mission identity.
        /// </summary>
        public bool SendMissionLoad(CClientAvatar rAvatar)
        {
            CDebugRule.Assert(null != rAvatar);

            CEventWriter rEventWriter = new CEventWriter();
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.ZTOC_MISSION_LOAD);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends a mission identity with an index. idxMission is a uint and is passed through
        /// unchanged, so no negative value can reach the message.
        /// </summary>
        public bool SendMissionReload(CClientAvatar rAvatar, CSimulationIdentity rMissionIdentity, uint idxMission)
        {
            CDebugRule.Assert(null != rAvatar);

            CTOZ_MISSION_RELOAD tMissionReload;
            tMissionReload.idMission = rMissionIdentity.Identity;
            tMissionReload.idxMission = idxMission;

            CEventWriter rEventWriter = new CEventWriter(tMissionReload.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_MISSION_RELOAD, tMissionReload);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Same two fields as SendMissionReload under a different struct and opcode.
        /// </summary>
        public bool SendMissionReward(CClientAvatar rAvatar, CSimulationIdentity rMissionIdentity, uint idxMission)
        {
            CDebugRule.Assert(null != rAvatar);

            CTOZ_MISSION_REWARD tMissionReward;
            tMissionReward.idMission = rMissionIdentity.Identity;
            tMissionReward.idxMission = idxMission;

            CEventWriter rEventWriter = new CEventWriter(tMissionReward.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_MISSION_REWARD, tMissionReward);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Extends the mission identity and index with idxGoal. For example, idxMission 2 and
        /// idxGoal 0 are written as those exact values, with no range check here.
        /// </summary>
        public bool SendMissionItem(CClientAvatar rAvatar, CSimulationIdentity rMissionIdentity, uint idxMission, uint idxGoal)
        {
            CDebugRule.Assert(null != rAvatar);

            CTOZ_MISSION_ITEM tMissionItem;
            tMissionItem.idMission = rMissionIdentity.Identity;
            tMissionItem.idxMission = idxMission;
            tMissionItem.idxGoal = idxGoal;

            CEventWriter rEventWriter = new CEventWriter(tMissionItem.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_MISSION_ITEM, tMissionItem);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }
        #endregion
        #endregion

        #region Avatar
        #region Send
        /// <summary>
        /// Bodiless request sent through rAvatar. It carries no position or identity.
        /// </summary>
        public bool SendAvatarSpawn(CClientAvatar rAvatar)
        {
            CDebugRule.Assert(null != rAvatar);

            CEventWriter rEventWriter = new CEventWriter();
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.ZTOC_AVATAR_SPAWN);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Publishes profile data through rAvatar. Every field except bInvitation is read from
        /// ClientOption, so ClientOption must be filled in before this is called.
        /// </summary>
        public bool SendAvatarPublish(CClientAvatar rAvatar, bool bInvitation)
        {
            CDebugRule.Assert(null != rAvatar);

            CTOZ_AVATAR_PUBLISH tAvatarPublish;
            // These strings are read from ClientOption at the moment of the call. A later change
            // to those options does not affect a message that has already been sent.
            tAvatarPublish.strUser = ClientOption.User;
            tAvatarPublish.strNickname = ClientOption.Nickname;
            tAvatarPublish.strCountry = ClientOption.Country;
            tAvatarPublish.strImageLink = ClientOption.ImageLink;
            tAvatarPublish.strMacAddress = ClientOption.MacAddress;

            // Platform and gender are copied unchanged from ClientOption.
            tAvatarPublish.cPlatform = ClientOption.Platform;
            tAvatarPublish.cGender = ClientOption.Gender;

            // bGuest comes from ClientOption.IsGuest, while bInvitation is the only value taken
            // from the caller.
            tAvatarPublish.bGuest = ClientOption.IsGuest;
            tAvatarPublish.bInvitation = bInvitation;

            CEventWriter rEventWriter = new CEventWriter(tAvatarPublish.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_AVATAR_PUBLISH, tAvatarPublish);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Takes no parameters and sends a bodiless request. It needs no CClientAvatar.
        /// </summary>
        public bool SendPvpInfoRequest()
        {
            CEventWriter rEventWriter = new CEventWriter();
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.ZTOC_PVP_INFO);

            // Unlike the avatar-bound senders, this goes through the component's SendEvent with
            // DAEMON_TYPE.ZONE, so there is no avatar to assert.
            if (false == SendEvent(DAEMON_TYPE.ZONE, rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Bodiless request sent through rAvatar, with a different opcode from SendAvatarResume.
        /// </summary>
        public bool SendAvatarSuspend(CClientAvatar rAvatar)
        {
            CDebugRule.Assert(null != rAvatar);

            CEventWriter rEventWriter = new CEventWriter();
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.ZTOC_AVATAR_SUSPEND);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Bodiless request sent through rAvatar. Nothing in this method checks whether a suspend
        /// was sent first.
        /// </summary>
        public bool SendAvatarResume(CClientAvatar rAvatar)
        {
            CDebugRule.Assert(null != rAvatar);

            CEventWriter rEventWriter = new CEventWriter();
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.ZTOC_AVATAR_RESUME);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Identity-only sender: no avatar is passed or asserted, and the event goes through
        /// SendEvent with DAEMON_TYPE.ZONE.
        /// </summary>
        public bool SendAvatarAttach(CSimulationIdentity rAvatarIdentity)
        {
            CTOZ_AVATAR_ATTACH tAvatarAttach;
            tAvatarAttach.idAvatar = rAvatarIdentity.Identity;

            CEventWriter rEventWriter = new CEventWriter(tAvatarAttach.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_AVATAR_ATTACH, tAvatarAttach);

            if (false == SendEvent(DAEMON_TYPE.ZONE, rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Same layout as SendAvatarAttach: a single idAvatar sent through DAEMON_TYPE.ZONE.
        /// </summary>
        public bool SendAvatarLook(CSimulationIdentity rAvatarIdentity)
        {
            CTOZ_AVATAR_LOOK tAvatarLook;
            tAvatarLook.idAvatar = rAvatarIdentity.Identity;

            CEventWriter rEventWriter = new CEventWriter(tAvatarLook.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_AVATAR_LOOK, tAvatarLook);

            if (false == SendEvent(DAEMON_TYPE.ZONE, rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Same single-identity layout as SendAvatarAttach, with its own struct and opcode.
        /// </summary>
        public bool SendAvatarDynashot(CSimulationIdentity rAvatarIdentity)
        {
            CTOZ_AVATAR_DYNASHOT tAvatarDynashot;
            tAvatarDynashot.idAvatar = rAvatarIdentity.Identity;

            CEventWriter rEventWriter = new CEventWriter(tAvatarDynashot.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_AVATAR_DYNASHOT, tAvatarDynashot);

            if (false == SendEvent(DAEMON_TYPE.ZONE, rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Same single-identity layout as SendAvatarAttach, with its own struct and opcode.
        /// </summary>
        public bool SendAvatarAbility(CSimulationIdentity rAvatarIdentity)
        {
            CTOZ_AVATAR_ABILITY tAvatarAbility;
            tAvatarAbility.idAvatar = rAvatarIdentity.Identity;

            CEventWriter rEventWriter = new CEventWriter(tAvatarAbility.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_AVATAR_ABILITY, tAvatarAbility);

            if (false == SendEvent(DAEMON_TYPE.ZONE, rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends an int amount through rAvatar. No range check is made, so zero or negative values
        /// reach the message unchanged.
        /// </summary>
        public bool SendAvatarCharge(CClientAvatar rAvatar, int uEp)
        {
            CDebugRule.Assert(null != rAvatar);

            CTOZ_AVATAR_CHARGE tAvatarCharge;
            tAvatarCharge.uEp = uEp;

            CEventWriter rEventWriter = new CEventWriter(tAvatarCharge.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_AVATAR_CHARGE, tAvatarCharge);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends gem and gold amounts through rAvatar. Both ints are copied as given, for example
        /// uGem = 0 and uGold = 250 put exactly 0 and 250 into the body.
        /// </summary>
        public bool SendAvatarMoney(CClientAvatar rAvatar, int uGem, int uGold)
        {
            CDebugRule.Assert(null != rAvatar);

            CTOZ_AVATAR_MONEY tAvatarMoney;
            tAvatarMoney.uGem = uGem;
            tAvatarMoney.uGold = uGold;

            CEventWriter rEventWriter = new CEventWriter(tAvatarMoney.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.ZTOC_AVATAR_MONEY, tAvatarMoney);

            if (false == rAvatar.SendEvent(rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Both identities come from the caller. Nothing here checks that rSourceIdentity is the
        /// local avatar or that source and target differ.
        /// </summary>
        public bool SendAvatarFight(CSimulationIdentity rSourceIdentity, CSimulationIdentity rTargetIdentity)
        {
            CTOZ_AVATAR_FIGHT tAvatarFight;
            tAvatarFight.idSource = rSourceIdentity.Identity;
            tAvatarFight.idTarget = rTargetIdentity.Identity;

            CEventWriter rEventWriter = new CEventWriter(tAvatarFight.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_AVATAR_FIGHT, tAvatarFight);

            if (false == SendEvent(DAEMON_TYPE.ZONE, rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Carries source, target and skill identities in one message, sent through
        /// DAEMON_TYPE.ZONE with no checks on any of them.
        /// </summary>
        public bool SendAvatarSkill(CSimulationIdentity rSourceIdentity, CSimulationIdentity rTargetIdentity, CSimulationIdentity rSkillIdentity)
        {
            CTOZ_AVATAR_SKILL tAvatarSkill;
            tAvatarSkill.idSource = rSourceIdentity.Identity;
            tAvatarSkill.idTarget = rTargetIdentity.Identity;
            tAvatarSkill.idSkill = rSkillIdentity.Identity;

            CEventWriter rEventWriter = new CEventWriter(tAvatarSkill.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_AVATAR_SKILL, tAvatarSkill);

            if (false == SendEvent(DAEMON_TYPE.ZONE, rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Combines two identities with gem and gold amounts. The amounts are copied unchecked, in
        /// the same way as in SendAvatarMoney.
        /// </summary>
        public bool SendAvatarHelp(CSimulationIdentity rSourceIdentity, CSimulationIdentity rTargetIdentity, int uGem, int uGold)
        {
            CTOZ_AVATAR_HELP tAvatarHelp;
            tAvatarHelp.idSource = rSourceIdentity.Identity;
            tAvatarHelp.idTarget = rTargetIdentity.Identity;
            tAvatarHelp.uGem = uGem;
            tAvatarHelp.uGold = uGold;

            CEventWriter rEventWriter = new CEventWriter(tAvatarHelp.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_AVATAR_HELP, tAvatarHelp);

            if (false == SendEvent(DAEMON_TYPE.ZONE, rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends one avatar identity plus gem and gold amounts through DAEMON_TYPE.ZONE. No avatar
        /// object is needed.
        /// </summary>
        public bool SendAvatarRevival(CSimulationIdentity rAvatarIdentity, int uGem, int uGold)
        {
            CTOZ_AVATAR_REVIVAL tAvatarRevival;
            tAvatarRevival.idAvatar = rAvatarIdentity.Identity;
            tAvatarRevival.uGem = uGem;
            tAvatarRevival.uGold = uGold;

            CEventWriter rEventWriter = new CEventWriter(tAvatarRevival.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_AVATAR_REVIVAL, tAvatarRevival);

            if (false == SendEvent(DAEMON_TYPE.ZONE, rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Bodiless request with no parameters, sent through DAEMON_TYPE.ZONE in the same way as
        /// SendPvpInfoRequest.
        /// </summary>
        public bool SendAvatarTeleport()
        {
            CEventWriter rEventWriter = new CEventWriter();
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_AVATAR_TELEPORT);

            if (false == SendEvent(DAEMON_TYPE.ZONE, rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// strName is stored in the struct's strNickname field, and eChatType and strMessage are
        /// copied as given. The sender identity is whatever the caller passes.
        /// </summary>
        public bool SendAvatarChat(CSimulationIdentity rAvatarIdentity, CHAT_TYPE eChatType, string strName, string strMessage)
        {
            CTOZ_AVATAR_CHAT tAvatarChat;
            tAvatarChat.idSource = rAvatarIdentity.Identity;
            tAvatarChat.eChatType = eChatType;
            tAvatarChat.strNickname = strName;
            tAvatarChat.strMessage = strMessage;

            CEventWriter rEventWriter = new CEventWriter(tAvatarChat.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_AVATAR_CHAT, tAvatarChat);

            if (false == SendEvent(DAEMON_TYPE.ZONE, rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Sends source and target identities with an emotion index. idxEmotion is a uint and is
        /// copied without a range check.
        /// </summary>
        public bool SendAvatarEmotion(CSimulationIdentity rSourceIdentity, CSimulationIdentity rTargetIdentity, uint idxEmotion)
        {
            CTOZ_AVATAR_EMOTION tAvatarEmotion;
            tAvatarEmotion.idSource = rSourceIdentity.Identity;
            tAvatarEmotion.idTarget = rTargetIdentity.Identity;
            tAvatarEmotion.idxEmotion = idxEmotion;

            CEventWriter rEventWriter = new CEventWriter(tAvatarEmotion.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_AVATAR_EMOTION, tAvatarEmotion);

            if (false == SendEvent(DAEMON_TYPE.ZONE, rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// The requested identity goes into idTarget, not idAvatar, unlike the other
        /// single-identity avatar senders.
        /// </summary>
        public bool SendAvatarImage(CSimulationIdentity rAvatarIdentity)
        {
            CTOZ_AVATAR_IMAGE tAvatarImage;
            tAvatarImage.idTarget = rAvatarIdentity.Identity;

            CEventWriter rEventWriter = new CEventWriter(tAvatarImage.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_AVATAR_IMAGE, tAvatarImage);

            if (false == SendEvent(DAEMON_TYPE.ZONE, rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }
        #endregion
        #endregion

        #region Mob
        #region Send
        /// <summary>
        /// Mob senders all take a mob identity and route through DAEMON_TYPE.ZONE without an
        /// avatar. This one carries only idMob.
        /// </summary>
        public bool SendMobAttach(CSimulationIdentity rMobIdentity)
        {
            CTOZ_MOB_ATTACH tMobAttach;
            tMobAttach.idMob = rMobIdentity.Identity;

            CEventWriter rEventWriter = new CEventWriter(tMobAttach.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_MOB_ATTACH, tMobAttach);

            if (false == SendEvent(DAEMON_TYPE.ZONE, rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Same single idMob layout as SendMobAttach, with its own struct and opcode.
        /// </summary>
        public bool SendMobAgro(CSimulationIdentity rMobIdentity)
        {
            CTOZ_MOB_AGRO tMobAgro;
            tMobAgro.idMob = rMobIdentity.Identity;

            CEventWriter rEventWriter = new CEventWriter(tMobAgro.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_MOB_AGRO, tMobAgro);

            if (false == SendEvent(DAEMON_TYPE.ZONE, rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Same single idMob layout as SendMobAttach, with its own struct and opcode.
        /// </summary>
        public bool SendMobDynashot(CSimulationIdentity rMobIdentity)
        {
            CTOZ_MOB_DYNASHOT tMobDynashot;
            tMobDynashot.idMob = rMobIdentity.Identity;

            CEventWriter rEventWriter = new CEventWriter(tMobDynashot.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_MOB_DYNASHOT, tMobDynashot);

            if (false == SendEvent(DAEMON_TYPE.ZONE, rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Same single idMob layout as SendMobAttach, with its own struct and opcode.
        /// </summary>
        public bool SendMobRetarget(CSimulationIdentity rMobIdentity)
        {
            CTOZ_MOB_RETARGET tMobRetarget;
            tMobRetarget.idMob = rMobIdentity.Identity;

            CEventWriter rEventWriter = new CEventWriter(tMobRetarget.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_MOB_RETARGET, tMobRetarget);

            if (false == SendEvent(DAEMON_TYPE.ZONE, rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Adds a target identity and an int uHp to the mob identity. uHp is copied as given, so
        /// zero or negative values are sent without a check here.
        /// </summary>
        public bool SendMobAggressive(CSimulationIdentity rMobIdentity, CSimulationIdentity rTargetIdentity, int uHp)
        {
            CTOZ_MOB_AGGRESSIVE tMobAggressive;
            tMobAggressive.idMob = rMobIdentity.Identity;
            tMobAggressive.idTarget = rTargetIdentity.Identity;
            tMobAggressive.uHp = uHp;

            CEventWriter rEventWriter = new CEventWriter(tMobAggressive.Size);
            CDebugRule.Assert(null != rEventWriter);
            rEventWriter.SetBody(OPCODE_TYPE.CTOZ_MOB_AGGRESSIVE, tMobAggressive);

            if (false == SendEvent(DAEMON_TYPE.ZONE, rEventWriter))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }
        #endregion
        #endregion
    }
}
