using System;
using ION.Rule;
using ION.Engine;

namespace ION.Simulation
{
    /// <summary>
    /// Holds the land's friends, keyed by their friend identity; they are also looked up by user
    /// id, nickname and the actor identity of their character.
    /// </summary>
    public class CClientFriendInventory : CClientSimulationInventory
    {
        public CClientFriendInventory(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent) : base(rObjectIdentity, rSimulationComponent)
        {
            CDebugRule.Assert(rObjectIdentity.Object == 5u);
        }

        public CFriendIterator Iterator(FRIEND_SORT_TYPE eSortType)
        {
            return new CFriendIterator(IterateContent(), eSortType);
        }

        public bool LookupUser(string strUser, ref CClientFriend rFriend)
        {
            foreach (CClientFriend pFriend in IterateContent())
            {
                if (pFriend.User == strUser)
                {
                    rFriend = pFriend;
                    return true;
                }
            }
            return false;
        }

        public bool LookupNickname(string strNickname, ref CClientFriend rFriend)
        {
            foreach (CClientFriend pFriend in IterateContent())
            {
                if (pFriend.Nickname == strNickname)
                {
                    rFriend = pFriend;
                    return true;
                }
            }
            return false;
        }

        public bool IsExistUser(string strUser)
        {
            CClientFriend pFriend = null;
            return LookupUser(strUser, ref pFriend);
        }

        public bool IsExistNickname(string strNickname)
        {
            CClientFriend pFriend = null;
            return LookupNickname(strNickname, ref pFriend);
        }

        /// <summary>
        /// True when the actor is the character of one of the friends.
        /// </summary>
        public bool IsExistFriend(CSimulationIdentity rActorIdentity)
        {
            foreach (CClientFriend pFriend in IterateContent())
            {
                if (pFriend.TargetIdentity.IsSame(rActorIdentity))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the actor is the character of a friend who stays in an area with the land.
        /// </summary>
        public bool IsInterestFriend(CSimulationIdentity rActorIdentity)
        {
            foreach (CClientFriend pFriend in IterateContent())
            {
                if (pFriend.IsStayArea && pFriend.TargetIdentity.IsSame(rActorIdentity))
                {
                    return true;
                }
            }
            return false;
        }

        public void ClearParty()
        {
            foreach (CClientFriend pFriend in IterateContent())
            {
                pFriend.ClearParty();
            }
        }

        /// <summary>
        /// Updates the gift and visit state of every friend; the first failure stops the loop.
        /// </summary>
        public bool VisitFriend(CShareTimer rTimer)
        {
            CDebugRule.Assert(rTimer != null);

            foreach (CClientFriend pFriend in IterateContent())
            {
                if (!pFriend.Update(rTimer))
                {
                    return CDebugRule.ErrorReturn<bool>(false);
                }
            }
            return true;
        }
    }
}
