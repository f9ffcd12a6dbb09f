/*
 * Provides zone-level helpers for derived handlers. They bring another avatar or mob into the
 * client by requesting it and creating it locally, send friend attach and detach requests, and
 * make small checks on overdue state, publish state and unit item sort type. Most helpers read the
 * hero and land from SimulationComponent, and friend requests go out only while the hero is
 * published.
 */
using System.Diagnostics;
using System;
using System.Xml.Serialization;
using ION.Rule;
using ION.Share;
using ION.Math;
using ION.Engine;
using Debug=ION.Rule.CDebugRule;

namespace ION.Simulation
{
    public class CZoneHandler : CBaseHandler
    {
        #region ( Member Method )

        public CZoneHandler() : base()
        {
        }

        /// <summary>
        /// Refuses the hero's own identity. For avatars and mobs it sends the attach request first
        /// and only then creates the actor locally; any other actor type fails.
        /// </summary>
        protected bool RequestActor(CSimulationIdentity rActorIdentity)
        {
            CClientAvatar pkHero;
            pkHero = SimulationComponent.Hero;
            Debug.Assert(pkHero != null);
            
            if (pkHero.Self.IsSame(rActorIdentity))
                return Debug.ErrorReturn<bool>(false);

            switch (rActorIdentity.Type)
            {
                case SOB_TYPE.AVATAR:

                    Debug.Log(LOG_TYPE.WARNING, "CZoneHandler::SendAvatarAttach() warning!");
                    if (!SimulationComponent.SendAvatarAttach(rActorIdentity))
                        return Debug.ErrorReturn<bool>(false);

                    // Reached only after the send has succeeded, so a failed send creates no local
                    // avatar.
                    return AttachAvatar(rActorIdentity);

                case SOB_TYPE.MOB:

                    Debug.Log(LOG_TYPE.WARNING, "CZoneHandler::SendMobAttach() warning!");
                    if (!SimulationComponent.SendMobAttach(rActorIdentity))
                        return Debug.ErrorReturn<bool>(false);

                    return AttachMob(rActorIdentity);

                default:
                    break;
            }

            return Debug.ErrorReturn<bool>(false);
        }

        /// <summary>
        /// Finds the friend by social user when strUser is non-empty, otherwise by nickname. An
        /// unknown friend counts as success with nothing sent, and for a known friend the request
        /// is sent only while the hero is published.
        /// </summary>
        protected bool AttachFriend(CSimulationIdentity rAvatarIdentity, string strUser, string strNickname)
        {
            CClientLand pkLand;
            pkLand = SimulationComponent.Land;
            Debug.Assert(pkLand != null);

            CClientFriend pkFriend = null;
            if (!string.IsNullOrEmpty(strUser))
            {
                if (!pkLand.FriendInventory.LookupUser(strUser, ref pkFriend))
                    return true;
            }
            else
            {
                if (!pkLand.FriendInventory.LookupNickname(strNickname, ref pkFriend))
                    return true;
            }

            CClientAvatar pkHero;
            pkHero = SimulationComponent.Hero;
            Debug.Assert(pkHero != null);

            if (pkHero.IsPublish)
            {
                if (!SimulationComponent.SendFriendAttach(pkHero, pkFriend.Self))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Works like AttachFriend, with the same lookup order and success rules, but sends a
        /// detach request instead.
        /// </summary>
        protected bool DetachFriend(string strUser, string strNickname)
        {
            CClientLand pkLand;
            pkLand = SimulationComponent.Land;
            Debug.Assert(pkLand != null);

            CClientFriend pkFriend = null;
            if (!string.IsNullOrEmpty(strUser))
            {
                if (!pkLand.FriendInventory.LookupUser(strUser, ref pkFriend))
                    return true;
            }
            else
            {
                if (!pkLand.FriendInventory.LookupNickname(strNickname, ref pkFriend))
                    return true;
            }

            CClientAvatar pkHero;
            pkHero = SimulationComponent.Hero;
            Debug.Assert(pkHero != null);

            if (pkHero.IsPublish)
            {
                if (!SimulationComponent.SendFriendDetach(pkHero, pkFriend.Self))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Succeeds only while the simulation component reports that it is overdue.
        /// </summary>
        protected bool OverdueReturn()
        {
            if (SimulationComponent.IsOverdue)
                return true;

            return Debug.ErrorReturn<bool>(false);
        }

        /// <summary>
        /// Always succeeds, whatever the state.
        /// </summary>
        protected bool SkipError()
        {
            return true;
        }

        /// <summary>
        /// Logs the actor's name as a warning when the actor is not published.
        /// </summary>
        protected bool IsPublish(CClientActor rActor)
        {
            Debug.Assert(rActor != null);

            if (!rActor.IsPublish)
            {
                Debug.Log(LOG_TYPE.WARNING, rActor.Name);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Looks up the unit item row for idxItem and reports whether its sort type matches. A
        /// missing table fails, while a missing row throws.
        /// </summary>
        protected bool IsUnit(uint idxItem, UNIT_SORT_TYPE eSortType)
        {
            CUnitItemTable pkTable = null;
            if (!ShareComponent.LookupTable<CUnitItemTable>(TABLE_TYPE.UNIT_ITEM, ref pkTable))
                return Debug.ErrorReturn<bool>(false);

            CUnitItem pkData = null;
            if (!pkTable.LookupData(idxItem, ref pkData))
                throw new CSimulationException("CZoneHandler::IsUnit");

            if (eSortType != pkData.SortType)
                return false;

            return true;
        }

        /// <summary>
        /// Creates the actor from its identity through the object factory and registers it with the
        /// actor manager, throwing when registration fails.
        /// </summary>
        private bool AttachAvatar(CSimulationIdentity rActorIdentity)
        {
            CClientAvatar avatar = SimulationComponent.ObjectFactory.CreateObject(rActorIdentity) as CClientAvatar;
            Debug.Assert(avatar != null);

            if (!SimulationComponent.ActorManager.AddActor(avatar))
                throw new CSimulationException("CZoneHandler::AttachAvatar");

            return true;
        }

        private bool AttachMob(CSimulationIdentity rActorIdentity)
        {
            CClientMob mob = SimulationComponent.ObjectFactory.CreateObject(rActorIdentity) as CClientMob;
            Debug.Assert(mob != null);

            if (!SimulationComponent.ActorManager.AddActor(mob))
                throw new CSimulationException("CZoneHandler::AttachMob");

            return true;
        }

        #endregion
    }
}
