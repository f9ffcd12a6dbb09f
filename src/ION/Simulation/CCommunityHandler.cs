/*
 * Turns incoming friend, chat, emotion and avatar-image events into changes to the client land's
 * friend inventory and calls to the matching SimulationComponent callbacks. Each handler decodes
 * its operand struct from the CEventReader and wraps raw ids in CSimulationIdentity values. Where
 * needed, it looks up or creates a CClientFriend in SimulationComponent.Land.FriendInventory and
 * changes its party data, then forwards the event. A failed lookup, load, add or callback throws
 * CSimulationException, whose second argument, when given, tells which step failed; otherwise
 * every handler returns true. Lookup-based handlers need the friend to be in the inventory
 * already, and the only handlers here that add one are OnFriendProfile and OnFriendRequest.
 */
using System.Collections.Generic;
using ION.Rule;
using ION.Engine;

namespace ION.Simulation
{
    /// <summary>
    /// ∼ CCommunityHandler class:
    /// </summary>
    public class CCommunityHandler : CZoneHandler
    {
        /// <summary>
        /// ∼ CCommunityHandler::CCommunityHandler function:
        /// </summary>
        public CCommunityHandler()
        {
        }

        /// <summary>
        /// ∼ CCommunityHandler::OnFriendAttach function:
        /// </summary>
        public bool OnFriendAttach(CEventReader rInstruction)
        {
            // The operand is copied into a freshly constructed struct passed by ref, so fields the
            // reader does not set keep their default values.
            ZTOC_FRIEND_ATTACH sEvent = new ZTOC_FRIEND_ATTACH(); rInstruction.GetOperand(ref sEvent);

            CClientLand kLand = SimulationComponent.Land; CDebugRule.Assert(kLand != null);
            // The identity is built straight from idFriend, unlike OnFriendProfile and
            // OnFriendRequest, which build it from SOB_TYPE.T_FRIEND and an account key.
            CSimulationIdentity kFriendIdentity = new CSimulationIdentity(sEvent.idFriend); CDebugRule.Assert(kFriendIdentity != null);

            // An attach for a friend not in the inventory aborts with code 1 before any party data
            // is touched.
            CClientFriend kFriend = null; if (!kLand.FriendInventory.LookupContent<CClientFriend>(kFriendIdentity, out kFriend))
                throw new CSimulationException("CCommunityHandler::OnFriendAttach", 1);

            CSimulationIdentity kTargetIdentity = new CSimulationIdentity(sEvent.idTarget); CDebugRule.Assert(kTargetIdentity != null);
            CSimulationIdentity kAreaIdentity = new CSimulationIdentity(sEvent.idArea); CDebugRule.Assert(kAreaIdentity != null);

            // Records the friend's target, area and area index; OnFriendDetach and a failed
            // OnFriendResult undo this with ClearParty.
            kFriend.SetParty(kTargetIdentity, kAreaIdentity, sEvent.idxArea);

            // The callback runs after SetParty, so it sees the updated party; a false return
            // throws with code 2.
            if (!SimulationComponent.OnFriendAttach(kFriend)) throw new CSimulationException("CCommunityHandler::OnFriendAttach", 2);
            return true;
        }

        /// <summary>
        /// ∼ CCommunityHandler::OnFriendDetach function:
        /// </summary>
        public bool OnFriendDetach(CEventReader rInstruction)
        {
            ZTOC_FRIEND_DETACH sEvent = new ZTOC_FRIEND_DETACH(); rInstruction.GetOperand(ref sEvent);

            CClientLand kLand = SimulationComponent.Land; CDebugRule.Assert(kLand != null);
            CSimulationIdentity kFriendIdentity = new CSimulationIdentity(sEvent.idFriend); CDebugRule.Assert(kFriendIdentity != null);

            // This exception carries no step code, unlike the attach handler's.
            CClientFriend kFriend = null; if (!kLand.FriendInventory.LookupContent<CClientFriend>(kFriendIdentity, out kFriend))
                throw new CSimulationException("CCommunityHandler::OnFriendDetach");

            // Detach only clears the party and, unlike attach, calls no SimulationComponent
            // callback.
            kFriend.ClearParty();
            return true;
        }

        /// <summary>
        /// ∼ CCommunityHandler::OnFriendNotify function:
        /// </summary>
        public bool OnFriendNotify(CEventReader rInstruction)
        {
            // Passes only the nickname on and touches no inventory, so the friend need not be
            // known locally.
            ZTOC_FRIEND_NOTIFY sEvent = new ZTOC_FRIEND_NOTIFY(); rInstruction.GetOperand(ref sEvent);

            if (!SimulationComponent.OnFriendNotify(sEvent.strNickname)) throw new CSimulationException("CCommunityHandler::OnFriendNotify");
            return true;
        }

        /// <summary>
        /// ∼ CCommunityHandler::OnFriendState function:
        /// </summary>
        public bool OnFriendState(CEventReader rInstruction)
        {
            // The operand is a list of friend states; an empty list skips the loop but still
            // reaches the OnFriendState callback.
            List<ZTOC_FRIEND_STATE> aFriend = new List<ZTOC_FRIEND_STATE>(); rInstruction.GetOperand(ref aFriend);
            CClientLand kLand = SimulationComponent.Land; CDebugRule.Assert(kLand != null);

            foreach (ZTOC_FRIEND_STATE sFriend in aFriend)
            {
                CSimulationIdentity kFriendIdentity = new CSimulationIdentity(sFriend.idFriend); CDebugRule.Assert(kFriendIdentity != null);
                // One unknown friend aborts the batch with code 1, and friends earlier in the list
                // keep the party data already set.
                CClientFriend kFriend = null; if (!kLand.FriendInventory.LookupContent<CClientFriend>(kFriendIdentity, out kFriend))
                    throw new CSimulationException("CCommunityHandler::OnFriendState", 1);

                CSimulationIdentity kTargetIdentity = new CSimulationIdentity(sFriend.idTarget); CDebugRule.Assert(kTargetIdentity != null);
                CSimulationIdentity kAreaIdentity = new CSimulationIdentity(sFriend.idArea); CDebugRule.Assert(kAreaIdentity != null);

                kFriend.SetParty(kTargetIdentity, kAreaIdentity, sFriend.idxArea);
            }

            // The callback receives the whole FriendInventory, not only the friends in this event.
            if (!SimulationComponent.OnFriendState(kLand.FriendInventory))
                throw new CSimulationException("CCommunityHandler::OnFriendState", 2);

            return true;
        }

        /// <summary>
        /// ∼ CCommunityHandler::OnFriendProfile function:
        /// </summary>
        public bool OnFriendProfile(CEventReader rInstruction)
        {
            ZTOC_FRIEND_PROFILE sEvent = new ZTOC_FRIEND_PROFILE(); rInstruction.GetOperand(ref sEvent);

            CClientLand kLand = SimulationComponent.Land; CDebugRule.Assert(kLand != null);
            // The friend identity comes from SOB_TYPE.T_FRIEND plus the account key, so the new
            // object is keyed by its account.
            CSimulationIdentity kFriendIdentity = new CSimulationIdentity(SOB_TYPE.T_FRIEND, sEvent.pkAccount); CDebugRule.Assert(kFriendIdentity != null);

            CFriendStream kFriendStream = new CFriendStream(); CDebugRule.Assert(kFriendStream != null);
            kFriendStream.pkAccount = sEvent.pkAccount;
            kFriendStream.strUser = sEvent.strUser;
            kFriendStream.strNickname = sEvent.strNickname;
            kFriendStream.strCountry = sEvent.strCountry;
            kFriendStream.strMacAddress = sEvent.strMacAddress;
            // Sort type is fixed to FST_AVATAR and state to FS_ADMIT here, whereas OnFriendRequest
            // takes the state from the event.
            kFriendStream.eSortType = FRIEND_SORT_TYPE.FST_AVATAR;
            kFriendStream.eStateType = FRIEND_STATE_TYPE.FS_ADMIT;
            kFriendStream.uLevel = sEvent.uLevel;
            kFriendStream.cPlatform = sEvent.cPlatform;
            kFriendStream.cGender = sEvent.cGender;
            kFriendStream.bGuest = sEvent.bGuest;
            // Both the gift and the visit times are set 24 hours after Timer.Now.
            kFriendStream.dtGift = Timer.Now.AddHours(24);
            kFriendStream.dtVisit = Timer.Now.AddHours(24);

            // The factory builds the object from its identity; a wrong type gives null through the
            // as cast, and only the debug assert checks it.
            CClientFriend kFriend = SimulationComponent.ObjectFactory.CreateObject(kFriendIdentity) as CClientFriend; CDebugRule.Assert(kFriend != null);
            if (!kFriend.Load(kFriendStream)) throw new CSimulationException("CCommunityHandler::OnFriendProfile", 1);
            // The target identity is set after Load from the event's idTarget rather than through
            // the stream.
            kFriend.TargetIdentity.SetIdentity(sEvent.idTarget);

            // A failed add throws code 2; a failed profile callback throws code 4.
            if (!kLand.FriendInventory.AddContent(kFriend)) throw new CSimulationException("CCommunityHandler::OnFriendProfile", 2);
            if (!SimulationComponent.OnFriendProfile(kFriend)) throw new CSimulationException("CCommunityHandler::OnFriendProfile", 4);

            return true;
        }

        /// <summary>
        /// ∼ CCommunityHandler::OnFriendRequest function:
        /// </summary>
        public bool OnFriendRequest(CEventReader rInstruction)
        {
            ZTOC_FRIEND_REQUEST sEvent = new ZTOC_FRIEND_REQUEST(); rInstruction.GetOperand(ref sEvent);

            CClientLand kLand = SimulationComponent.Land; CDebugRule.Assert(kLand != null);
            CSimulationIdentity kFriendIdentity = new CSimulationIdentity(SOB_TYPE.T_FRIEND, sEvent.pkAccount); CDebugRule.Assert(kFriendIdentity != null);

            // The friend is built only if the identity is not already present; a repeated request
            // returns true without a callback or mission update.
            if (!kLand.FriendInventory.IsExistContent(kFriendIdentity))
            {
                CFriendStream kFriendStream = new CFriendStream(); CDebugRule.Assert(kFriendStream != null);
                kFriendStream.pkAccount = sEvent.pkAccount;
                kFriendStream.strUser = sEvent.strUser;
                kFriendStream.strNickname = sEvent.strNickname;
                kFriendStream.strCountry = sEvent.strCountry;
                kFriendStream.strMacAddress = sEvent.strMacAddress;
                kFriendStream.eSortType = FRIEND_SORT_TYPE.FST_AVATAR;
                // The state type is copied from the event instead of being fixed as in
                // OnFriendProfile.
                kFriendStream.eStateType = sEvent.eStateType;
                kFriendStream.uLevel = sEvent.uLevel;
                kFriendStream.cPlatform = sEvent.cPlatform;
                kFriendStream.cGender = sEvent.cGender;
                kFriendStream.bGuest = sEvent.bGuest;
                kFriendStream.dtGift = Timer.Now.AddHours(24);
                kFriendStream.dtVisit = Timer.Now.AddHours(24);

                CClientFriend kFriend = SimulationComponent.ObjectFactory.CreateObject(kFriendIdentity) as CClientFriend; CDebugRule.Assert(kFriend != null);
                if (!kFriend.Load(kFriendStream)) throw new CSimulationException("CCommunityHandler::OnFriendRequest", 1);
                kFriend.TargetIdentity.SetIdentity(sEvent.idTarget);

                if (!kLand.FriendInventory.AddContent(kFriend)) throw new CSimulationException("CCommunityHandler::OnFriendRequest", 2);
                if (!SimulationComponent.OnFriendRequest(kFriend)) throw new CSimulationException("CCommunityHandler::OnFriendRequest", 4);

                // Mission progress for adding a friend runs only for new friends and only after
                // the callback succeeds; a false return throws code 5.
                if (!kLand.MissionInventory.PerformFriendAdd()) throw new CSimulationException("CCommunityHandler::OnFriendRequest", 5);
            }

            return true;
        }

        /// <summary>
        /// ∼ CCommunityHandler::OnFriendDisown function:
        /// </summary>
        public bool OnFriendDisown(CEventReader rInstruction)
        {
            ZTOC_FRIEND_DISOWN sEvent = new ZTOC_FRIEND_DISOWN(); rInstruction.GetOperand(ref sEvent);

            CClientLand kLand = SimulationComponent.Land; CDebugRule.Assert(kLand != null);
            CSimulationIdentity kFriendIdentity = new CSimulationIdentity(SOB_TYPE.T_FRIEND, sEvent.pkAccount); CDebugRule.Assert(kFriendIdentity != null);

            CClientFriend kFriend = null; if (!kLand.FriendInventory.LookupContent<CClientFriend>(kFriendIdentity, out kFriend))
                throw new CSimulationException("CCommunityHandler::OnFriendDisown", 1);

            // The nickname is read before DeleteContent removes the friend, because the callback
            // after the delete still needs it.
            string strNickname = kFriend.Nickname;

            // A failed delete throws code 2 and skips the disown callback.
            if (!kLand.FriendInventory.DeleteContent(kFriendIdentity))
                throw new CSimulationException("CCommunityHandler::OnFriendDisown", 2);

            if (!SimulationComponent.OnFriendDisown(strNickname)) throw new CSimulationException("CCommunityHandler::OnFriendDisown", 3);
            return true;
        }

        /// <summary>
        /// ∼ CCommunityHandler::OnFriendCall function:
        /// </summary>
        public bool OnFriendCall(CEventReader rInstruction)
        {
            ZTOC_FRIEND_CALL sEvent = new ZTOC_FRIEND_CALL(); rInstruction.GetOperand(ref sEvent);

            // The call event is passed straight to SimulationComponent; no friend lookup or
            // inventory change happens here.
            CSimulationIdentity kBeckonerIdentity = new CSimulationIdentity(sEvent.idBeckoner); CDebugRule.Assert(kBeckonerIdentity != null);
            CSimulationIdentity kAreaIdentity = new CSimulationIdentity(sEvent.idArea); CDebugRule.Assert(kAreaIdentity != null);

            if (!SimulationComponent.OnFriendCall(kBeckonerIdentity, sEvent.strNickname, sEvent.strMessage, kAreaIdentity, sEvent.idxArea))
                throw new CSimulationException("CCommunityHandler::OnFriendCall");

            return true;
        }

        /// <summary>
        /// ∼ CCommunityHandler::OnFriendResult function:
        /// </summary>
        public bool OnFriendResult(CEventReader rInstruction)
        {
            ZTOC_FRIEND_RESULT sEvent = new ZTOC_FRIEND_RESULT(); rInstruction.GetOperand(ref sEvent);

            CClientLand kLand = SimulationComponent.Land; CDebugRule.Assert(kLand != null);
            CSimulationIdentity kFriendIdentity = new CSimulationIdentity(sEvent.idFriend); CDebugRule.Assert(kFriendIdentity != null);

            CClientFriend kFriend = null; if (!kLand.FriendInventory.LookupContent<CClientFriend>(kFriendIdentity, out kFriend))
                throw new CSimulationException("CCommunityHandler::OnFriendResult", 1);

            // Only a negative result clears the friend's party; a positive one leaves the party
            // data from the earlier attach in place.
            if (!sEvent.bResult) kFriend.ClearParty();

            // The callback receives the result either way, and a false return throws code 2.
            if (!SimulationComponent.OnFriendCallResult(kFriendIdentity, sEvent.bResult)) throw new CSimulationException("CCommunityHandler::OnFriendResult", 2);
            return true;
        }

        /// <summary>
        /// ∼ CCommunityHandler::OnAvatarChat function:
        /// </summary>
        public bool OnAvatarChat(CEventReader rInstruction)
        {
            ZTOC_AVATAR_CHAT sEvent = new ZTOC_AVATAR_CHAT(); rInstruction.GetOperand(ref sEvent);

            // Chat is forwarded with its chat type, nickname and message; nothing is stored
            // locally.
            CSimulationIdentity kSourceIdentity = new CSimulationIdentity(sEvent.idSource); CDebugRule.Assert(kSourceIdentity != null);
            if (!SimulationComponent.OnAvatarChat(kSourceIdentity, sEvent.eChatType, sEvent.strNickname, sEvent.strMessage))
                throw new CSimulationException("CCommunityHandler::OnAvatarChat");

            return true;
        }

        /// <summary>
        /// ∼ CCommunityHandler::OnAvatarEmotion function:
        /// </summary>
        public bool OnAvatarEmotion(CEventReader rInstruction)
        {
            ZTOC_AVATAR_EMOTION sEvent = new ZTOC_AVATAR_EMOTION(); rInstruction.GetOperand(ref sEvent);

            CSimulationIdentity kSourceIdentity = new CSimulationIdentity(sEvent.idSource); CDebugRule.Assert(kSourceIdentity != null);
            // Both the source and the target ids become identities before the emotion index is
            // forwarded.
            CSimulationIdentity kTargetIdentity = new CSimulationIdentity(sEvent.idTarget); CDebugRule.Assert(kTargetIdentity != null);

            if (!SimulationComponent.OnAvatarEmotion(sEvent.idxEmotion, kSourceIdentity, kTargetIdentity))
                throw new CSimulationException("CCommunityHandler::OnAvatarEmotion");

            return true;
        }

        /// <summary>
        /// ∼ CCommunityHandler::OnAvatarImage function:
        /// </summary>
        public bool OnAvatarImage(CEventReader rInstruction)
        {
            ZTOC_AVATAR_IMAGE sEvent = new ZTOC_AVATAR_IMAGE(); rInstruction.GetOperand(ref sEvent);

            // The image link and country are forwarded for the target; no local avatar data is
            // changed here.
            CSimulationIdentity kTargetIdentity = new CSimulationIdentity(sEvent.idTarget); CDebugRule.Assert(kTargetIdentity != null);
            if (!SimulationComponent.OnAvatarImage(kTargetIdentity, sEvent.strImageLink, sEvent.strCountry))
                throw new CSimulationException("CCommunityHandler::OnAvatarImage");

            return true;
        }
    };
}
