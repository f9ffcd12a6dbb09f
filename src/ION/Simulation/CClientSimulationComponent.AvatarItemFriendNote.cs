/*
 * Builds and sends client requests to the simulation for avatars, items, friends, followers, notes
 * and missions. Each public method fills one message struct from its arguments and from shared
 * client state (Land.Self, Home.Self or ClientOption.AccountKey). It encodes that struct into a
 * string payload, wraps the payload in a new CDocumentWriter under the matching OPCODE_TYPE, and
 * passes it to SendDocument. The methods keep no state of their own and need no call order among
 * themselves. Each returns true only when both encoding and sending succeed, and nothing is sent
 * when encoding fails.
 */
using ION.Rule;
using ION.Engine;

namespace ION.Simulation
{
    public partial class CClientSimulationComponent : CBaseSimulationComponent
    {
        #region Client To Simulation
        /// <summary>
        /// Sends the avatar-load request. Like the other Load methods here, it takes the land key
        /// from Land.Self, whereas most action requests use Home.Self.
        /// </summary>
        public bool SendAvatarLoad()
        {
            // The message is a struct local declared without an initializer, so C# requires every
            // instance field to be assigned before Encode is called. A field added to
            // CTOD_AVATAR_LOAD will stop this method compiling until it is set here.
            CTOD_AVATAR_LOAD stMessage;
            stMessage.pkLand = Land.Self.Object;
            // Encode fills strPayload through ref, and a ref argument must be definitely assigned
            // first, which is why it starts as null.
            string strPayload = null;
            // On encoding failure the method leaves before any document is created, so no partial
            // request goes out.
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            // A fresh writer is made for each request, so no document is shared between calls or
            // between methods.
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            // The opcode must name the same message type as the struct encoded above. Every method
            // in this file keeps that pairing, and any copy of the pattern has to keep it too.
            rDocument.SetPayload(OPCODE_TYPE.CTOD_AVATAR_LOAD, strPayload);
            // The result of SendDocument decides the return value. A failed send is reported
            // through ErrorReturn and is not retried here.
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Sends the chosen kind index for the Home.Self land. This method performs no range check
        /// on idxKind.
        /// </summary>
        public bool SendAvatarSelect(uint idxKind)
        {
            CTOD_AVATAR_SELECT stMessage;
            stMessage.pkLand = Home.Self.Object;
            stMessage.idxKind = idxKind;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_AVATAR_SELECT, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Sends kind, item and level for a recruit request on Home.Self. The int parameter uLevel
        /// goes into the field nLevel unchanged, so a negative value is encoded as given.
        /// </summary>
        public bool SendAvatarRecruit(uint idxKind, uint idxItem, int uLevel)
        {
            CTOD_AVATAR_RECRUIT stMessage;
            stMessage.pkLand = Home.Self.Object;
            stMessage.idxKind = idxKind;
            stMessage.idxItem = idxItem;
            stMessage.nLevel = uLevel;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_AVATAR_RECRUIT, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Identifies the avatar only by rAvatarIdentity.Object, paired with the Home.Self land
        /// key. No other avatar data is sent.
        /// </summary>
        public bool SendAvatarDismiss(CSimulationIdentity rAvatarIdentity)
        {
            CTOD_AVATAR_DISMISS stMessage;
            stMessage.pkLand = Home.Self.Object;
            stMessage.pkAvatar = rAvatarIdentity.Object;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_AVATAR_DISMISS, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Carries the avatar key, a new kind index and the seat number nSeat, along with the home
        /// land key. Neither idxKind nor nSeat is bounds-checked before encoding.
        /// </summary>
        public bool SendAvatarChange(CSimulationIdentity rAvatarIdentity, uint idxKind, int nSeat)
        {
            CTOD_AVATAR_CHANGE stMessage;
            stMessage.pkLand = Home.Self.Object;
            stMessage.pkAvatar = rAvatarIdentity.Object;
            stMessage.idxKind = idxKind;
            stMessage.nSeat = nSeat;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_AVATAR_CHANGE, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Sends the same field values as SendAvatarDismiss, the home land key plus the avatar key.
        /// Only the struct type and the opcode differ.
        /// </summary>
        public bool SendAvatarUpgrade(CSimulationIdentity rAvatarIdentity)
        {
            CTOD_AVATAR_UPGRADE stMessage;
            stMessage.pkLand = Home.Self.Object;
            stMessage.pkAvatar = rAvatarIdentity.Object;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_AVATAR_UPGRADE, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Unlike most requests here, it sends no land key. It carries only the avatar key and the
        /// uTH argument, which is stored in the field nTH.
        /// </summary>
        public bool SendAvatarRevival(CSimulationIdentity rAvatarIdentity, int uTH)
        {
            CTOD_AVATAR_REVIVAL stMessage;
            stMessage.pkAvatar = rAvatarIdentity.Object;
            stMessage.nTH = uTH;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_AVATAR_REVIVAL, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Sends the avatar key with the two readings of rHp taken at call time. Maximum becomes
        /// nLimit and Current becomes nHp.
        /// </summary>
        public bool SendAvatarUpdate(CSimulationIdentity rAvatarIdentity, CPointProxy rHp)
        {
            CTOD_AVATAR_UPDATE stMessage;
            stMessage.pkAvatar = rAvatarIdentity.Object;
            // For example, a proxy reading 80 of 120 is encoded with nLimit 120 and nHp 80.
            stMessage.nLimit = rHp.Maximum;
            stMessage.nHp = rHp.Current;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_AVATAR_UPDATE, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Sends the home land key, the avatar key and the level nLevel for the avatar mission
        /// request.
        /// </summary>
        public bool SendAvatarMission(CSimulationIdentity rAvatarIdentity, int nLevel)
        {
            CTOD_AVATAR_MISSION stMessage;
            stMessage.pkLand = Home.Self.Object;
            stMessage.pkAvatar = rAvatarIdentity.Object;
            stMessage.nLevel = nLevel;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_AVATAR_MISSION, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Assigns pkAvatar before pkLand, unlike its neighbours. The order of assignments in the
        /// source has no effect on the struct, so the encoded form depends only on
        /// CTOD_AVATAR_REWARD and its Encode.
        /// </summary>
        public bool SendAvatarReward(CSimulationIdentity rAvatarIdentity)
        {
            CTOD_AVATAR_REWARD stMessage;
            stMessage.pkAvatar = rAvatarIdentity.Object;
            stMessage.pkLand = Home.Self.Object;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_AVATAR_REWARD, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Sends the gem amount nGem with the home land and avatar keys. The amount is whatever the
        /// caller passes, including zero or a negative value.
        /// </summary>
        public bool SendAvatarAccelerate(CSimulationIdentity rAvatarIdentity, int nGem)
        {
            CTOD_AVATAR_ACCELERATE stMessage;
            stMessage.pkLand = Home.Self.Object;
            stMessage.pkAvatar = rAvatarIdentity.Object;
            stMessage.nGem = nGem;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_AVATAR_ACCELERATE, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Matches SendAvatarRevival field for field: avatar key and nTH, with no land key. Only
        /// the struct type and the opcode differ.
        /// </summary>
        public bool SendAvatarReturn(CSimulationIdentity rAvatarIdentity, int uTH)
        {
            CTOD_AVATAR_RETURN stMessage;
            stMessage.pkAvatar = rAvatarIdentity.Object;
            stMessage.nTH = uTH;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_AVATAR_RETURN, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// The only avatar request here that carries neither a land nor an avatar key. The rank
        /// nRank is its sole field.
        /// </summary>
        public bool SendAvatarArena(int nRank)
        {
            CTOD_AVATAR_ARENA stMessage;
            stMessage.nRank = nRank;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_AVATAR_ARENA, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Pairs the Home.Self land key with the account key pkAccount supplied by the caller.
        /// </summary>
        public bool SendAvatarVisit(uint pkAccount)
        {
            CTOD_AVATAR_VISIT stMessage;
            stMessage.pkLand = Home.Self.Object;
            stMessage.pkAccount = pkAccount;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_AVATAR_VISIT, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Takes no arguments. The account key comes from ClientOption.AccountKey, read at the
        /// moment of the call.
        /// </summary>
        public bool SendAvatarRank()
        {
            CTOD_AVATAR_RANK stMessage;
            stMessage.pkAccount = ClientOption.AccountKey;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_AVATAR_RANK, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Like the other Load requests, it keys on Land.Self rather than Home.Self.
        /// </summary>
        public bool SendItemLoad()
        {
            CTOD_ITEM_LOAD stMessage;
            stMessage.pkLand = Land.Self.Object;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_ITEM_LOAD, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Sends item, land and avatar keys. The equip, reequip, strip, attach and switch requests
        /// all send these same three values and differ only in struct type and opcode. Both
        /// parameters are CSimulationIdentity, so swapped arguments still compile and send the
        /// avatar key in the item field.
        /// </summary>
        public bool SendItemEquip(CSimulationIdentity rAvatarIdentity, CSimulationIdentity rItemIdentity)
        {
            CTOD_ITEM_EQUIP stMessage;
            stMessage.pkItem = rItemIdentity.Object;
            stMessage.pkLand = Home.Self.Object;
            stMessage.pkAvatar = rAvatarIdentity.Object;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_ITEM_EQUIP, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Sends the same item, home land and avatar keys as SendItemEquip, under the
        /// CTOD_ITEM_REEQUIP opcode.
        /// </summary>
        public bool SendItemReequip(CSimulationIdentity rAvatarIdentity, CSimulationIdentity rItemIdentity)
        {
            CTOD_ITEM_REEQUIP stMessage;
            stMessage.pkItem = rItemIdentity.Object;
            stMessage.pkLand = Home.Self.Object;
            stMessage.pkAvatar = rAvatarIdentity.Object;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_ITEM_REEQUIP, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Sends the same three keys as SendItemEquip, under the CTOD_ITEM_STRIP opcode. As there,
        /// the argument order is the caller's responsibility.
        /// </summary>
        public bool SendItemStrip(CSimulationIdentity rAvatarIdentity, CSimulationIdentity rItemIdentity)
        {
            CTOD_ITEM_STRIP stMessage;
            stMessage.pkItem = rItemIdentity.Object;
            stMessage.pkLand = Home.Self.Object;
            stMessage.pkAvatar = rAvatarIdentity.Object;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_ITEM_STRIP, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Sends the item, home land and avatar keys under the CTOD_ITEM_ATTACH opcode, with the
        /// same layout as the other item-on-avatar requests.
        /// </summary>
        public bool SendItemAttach(CSimulationIdentity rAvatarIdentity, CSimulationIdentity rItemIdentity)
        {
            CTOD_ITEM_ATTACH stMessage;
            stMessage.pkItem = rItemIdentity.Object;
            stMessage.pkLand = Home.Self.Object;
            stMessage.pkAvatar = rAvatarIdentity.Object;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_ITEM_ATTACH, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Sends the item, home land and avatar keys under the CTOD_ITEM_SWITCH opcode. Only the
        /// opcode separates it from SendItemEquip.
        /// </summary>
        public bool SendItemSwitch(CSimulationIdentity rAvatarIdentity, CSimulationIdentity rItemIdentity)
        {
            CTOD_ITEM_SWITCH stMessage;
            stMessage.pkItem = rItemIdentity.Object;
            stMessage.pkLand = Home.Self.Object;
            stMessage.pkAvatar = rAvatarIdentity.Object;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_ITEM_SWITCH, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Needs only the item key and the home land key. No avatar is involved.
        /// </summary>
        public bool SendItemUnseal(CSimulationIdentity rItemIdentity)
        {
            CTOD_ITEM_UNSEAL stMessage;
            stMessage.pkItem = rItemIdentity.Object;
            stMessage.pkLand = Home.Self.Object;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_ITEM_UNSEAL, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Keys on Land.Self like the other Load requests, with the land key as its only field.
        /// </summary>
        public bool SendFriendLoad()
        {
            CTOD_FRIEND_LOAD stMessage;
            stMessage.pkLand = Land.Self.Object;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_FRIEND_LOAD, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// The strAccunt argument is sent in the field strNickname. A null or empty string is not
        /// rejected by this method.
        /// </summary>
        public bool SendFriendSearch(string strAccunt)
        {
            CTOD_FRIEND_SEARCH stMessage;
            stMessage.strNickname = strAccunt;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_FRIEND_SEARCH, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Sends the account key and level supplied by the caller, with no land key.
        /// </summary>
        public bool SendFriendRecommend(uint pkAccount, int nLevel)
        {
            CTOD_FRIEND_RECOMMEND stMessage;
            stMessage.pkAccount = pkAccount;
            stMessage.nLevel = nLevel;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_FRIEND_RECOMMEND, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Identifies the other user by the string strUser alongside the Home.Self land key.
        /// </summary>
        public bool SendFriendProfile(string strUser)
        {
            CTOD_FRIEND_PROFILE stMessage;
            stMessage.pkLand = Home.Self.Object;
            stMessage.strUser = strUser;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_FRIEND_PROFILE, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Sends the same values as SendFriendProfile, the home land key and strUser. The two are
        /// told apart only by struct type and opcode.
        /// </summary>
        public bool SendFriendRequest(string strUser)
        {
            CTOD_FRIEND_REQUEST stMessage;
            stMessage.pkLand = Home.Self.Object;
            stMessage.strUser = strUser;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_FRIEND_REQUEST, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }

        /// <summary>
        /// The identity's Object is sent in the field pkAccount. The CSimulationIdentity passed
        /// here is therefore used as an account key, not as an avatar key.
        /// </summary>
        public bool SendFriendDisown(CSimulationIdentity rFriendIdentity)
        {
            CTOD_FRIEND_DISOWN stMessage;
            stMessage.pkAccount = rFriendIdentity.Object;
            stMessage.pkLand = Home.Self.Object;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_FRIEND_DISOWN, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Sends only the user string, without a land key.
        /// </summary>
        public bool SendFriendImage(string strUser)
        {
            CTOD_FRIEND_IMAGE stMessage;
            stMessage.strUser = strUser;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_FRIEND_IMAGE, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Sends every argument unchanged, plus the Home.Self land key: recipient account and name,
        /// writer name, message text, an item index and the count nNumber. Unlike SendNotePost, it
        /// has no money type field.
        /// </summary>
        public bool SendFriendPost(uint pkAccount, string strUser, string strWriter, string strMessage, uint idxItem, int nNumber)
        {
            CTOD_FRIEND_POST stMessage;
            stMessage.pkLand = Home.Self.Object;
            stMessage.pkAccount = pkAccount;
            stMessage.strUser = strUser;
            stMessage.strWriter = strWriter;
            stMessage.strMessage = strMessage;
            stMessage.idxItem = idxItem;
            stMessage.nNumber = nNumber;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_FRIEND_POST, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Sends the friend's key, taken from rFriendIdentity.Object, together with the home land
        /// key and a sort choice.
        /// </summary>
        public bool SendFriendVisit(CSimulationIdentity rFriendIdentity, FRIEND_SORT_TYPE eSortType)
        {
            CTOD_FRIEND_VISIT stMessage;
            stMessage.pkLand = Home.Self.Object;
            stMessage.pkAccount = rFriendIdentity.Object;
            // The enum is sent as its underlying integer value, so renumbering FRIEND_SORT_TYPE
            // members changes what is sent for the same name.
            stMessage.eSortType = (int)eSortType;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_FRIEND_VISIT, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Takes its keys from two sources: the account from ClientOption.AccountKey and the land
        /// from Land.Self, not Home.Self.
        /// </summary>
        public bool SendFriendReward()
        {
            CTOD_FRIEND_REWARD stMessage;
            stMessage.pkAccount = ClientOption.AccountKey;
            stMessage.pkLand = Land.Self.Object;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_FRIEND_REWARD, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Sends only the avatar key. No land or account key is attached.
        /// </summary>
        public bool SendFriendNavigate(CSimulationIdentity rAvatarIdentity)
        {
            CTOD_FRIEND_NAVIGATE stMessage;
            stMessage.pkAvatar = rAvatarIdentity.Object;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_FRIEND_NAVIGATE, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Sends only the local account key from ClientOption.AccountKey, read at call time.
        /// </summary>
        public bool SendFollowerList()
        {
            CTOD_FOLLOWER_LIST stMessage;
            stMessage.pkAccount = ClientOption.AccountKey;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_FOLLOWER_LIST, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Keys on Land.Self like the other Load requests, with no further fields.
        /// </summary>
        public bool SendNoteLoad()
        {
            CTOD_NOTE_LOAD stMessage;
            stMessage.pkLand = Land.Self.Object;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_NOTE_LOAD, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Sends nNumber with the Home.Self land key. No bounds are enforced on nNumber here.
        /// </summary>
        public bool SendNoteList(int nNumber)
        {
            CTOD_NOTE_LIST stMessage;
            stMessage.pkLand = Home.Self.Object;
            stMessage.nNumber = nNumber;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_NOTE_LIST, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Carries the recipient key, recipient name, writer name and text, without a land key.
        /// SendNotePost adds land, item, money type and count to these.
        /// </summary>
        public bool SendNoteMail(uint pkAccount, string strUser, string strWriter, string strMessage)
        {
            CTOD_NOTE_MAIL stMessage;
            stMessage.pkAccount = pkAccount;
            stMessage.strUser = strUser;
            stMessage.strWriter = strWriter;
            stMessage.strMessage = strMessage;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_NOTE_MAIL, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Sends the home land key with every argument unchanged: the recipient key and name,
        /// writer, text, item index, money type and the count nNumber.
        /// </summary>
        public bool SendNotePost(uint pkAccount, string strUser, string strWriter, string strMessage, uint idxItem, MONEY_TYPE eMoneyType, int nNumber)
        {
            CTOD_NOTE_POST stMessage;
            stMessage.pkLand = Home.Self.Object;
            stMessage.pkAccount = pkAccount;
            stMessage.strUser = strUser;
            stMessage.strWriter = strWriter;
            stMessage.strMessage = strMessage;
            stMessage.idxItem = idxItem;
            // MONEY_TYPE is sent as its underlying integer, so the enum's numeric values become
            // part of the message. A member declared with value 2, for example, is encoded as 2
            // whatever its name.
            stMessage.eMoneyType = (int)eMoneyType;
            stMessage.nNumber = nNumber;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_NOTE_POST, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Identifies the note by rNoteIdentity.Object and nothing else.
        /// </summary>
        public bool SendNoteTear(CSimulationIdentity rNoteIdentity)
        {
            CTOD_NOTE_TEAR stMessage;
            stMessage.pkNote = rNoteIdentity.Object;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_NOTE_TEAR, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Sends the note, item and home land keys. The two identity parameters share a type, so
        /// the compiler does not check their order at the call site.
        /// </summary>
        public bool SendNoteItem(CSimulationIdentity rNoteIdentity, CSimulationIdentity rItemIdentity)
        {
            CTOD_NOTE_ITEM stMessage;
            stMessage.pkNote = rNoteIdentity.Object;
            stMessage.pkItem = rItemIdentity.Object;
            stMessage.pkLand = Home.Self.Object;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_NOTE_ITEM, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Keys on Land.Self like the other Load requests.
        /// </summary>
        public bool SendMissionLoad()
        {
            CTOD_MISSION_LOAD stMessage;
            stMessage.pkLand = Land.Self.Object;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_MISSION_LOAD, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        /// <summary>
        /// Sends the mission index idxMission with the Home.Self land key.
        /// </summary>
        public bool SendMissionAcquire(uint idxMission)
        {
            CTOD_MISSION_ACQUIRE stMessage;
            stMessage.pkLand = Home.Self.Object;
            // pkAvatar is set to 0 because the struct local must be fully assigned before Encode
            // can be called. This method chooses no avatar.
            stMessage.pkAvatar = 0;
            stMessage.idxMission = idxMission;
            string strPayload = null;
            if (!stMessage.Encode(ref strPayload))
                return CDebugRule.ErrorReturn<bool>(false);
            CDocumentWriter rDocument = new CDocumentWriter();
            CDebugRule.Assert(null != rDocument);
            rDocument.SetPayload(OPCODE_TYPE.CTOD_MISSION_ACQUIRE, strPayload);
            if (!SendDocument(rDocument))
                return CDebugRule.ErrorReturn<bool>(false);
            return true;
        }
        #endregion
    }
}
