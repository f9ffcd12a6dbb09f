/*
 * Applies decoded zone-server instructions to the client simulation, one public handler per
 * message kind. Each handler reads its operand struct or list from the CEventReader with
 * GetOperand and turns raw ids into CSimulationIdentity objects. It then resolves areas and actors
 * through SimulationComponent, updates their state and inventories, and reports the change back to
 * SimulationComponent. Many handlers also send the next request, so that entering an area walks
 * through item look, chest, skill, cooltime, dynashot, unit, spawn, friend, mission, item and
 * publish stages in that order. List handlers apply their entries on every packet but run their
 * finishing step only on the packet whose IsContinue is false. SimulationComponent.IsInvitation is
 * set by OnAreaCall, passed on by OnItemLoad, and cleared by OnItemLoad and OnAvatarPublish.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using ION.Engine;
using ION.Math;
using ION.Share;

using ION.Network;

using ION.Rule;

namespace ION.Simulation
{
    /// <summary>
    /// Handlers share one failure convention. Local data that disagrees with the server is reported
    /// through OnZoneMessage with REENTRY. Broken invariants throw CSimulationException with a
    /// numbered code. Failed sends return through CDebugRule.ErrorReturn(false). Duplicate or stale
    /// notices go through the inherited SkipError.
    /// </summary>
    public class CGateHandler : CZoneHandler
    {
        /// <summary>
        /// Holds no state of its own; every handler works through SimulationComponent and the
        /// network singleton.
        /// </summary>
        public CGateHandler()
        { 
            return; 
        }

        /// <summary>
        /// Resolved again on every access rather than cached, so the handlers always reach
        /// whichever CClientNetworkComponent.Instance is current.
        /// </summary>
        protected CClientNetworkComponent NetworkComponent
        {
            get { return CClientNetworkComponent.Instance; } 
        }

        /// <summary>
        /// Completes the zone handshake by marking the zone socket handler for reserved connection,
        /// storing the server's magic index and resetting ping timing before the simulation is told
        /// the zone accepted the client.
        /// </summary>
        public bool OnZoneAccept(CEventReader rInstruction)
        {
            ZTOC_CLIENT_ACCEPT rInstance = new ZTOC_CLIENT_ACCEPT();
            rInstruction.GetOperand(ref rInstance);

            // Any version code above 43470211 is refused; the handler shows a version notice in
            // the lobby and returns that call's result without touching the socket handler. A code
            // exactly equal to the limit passes.
            if( rInstance.nVersionCode > 43470211 )
            {
                return SimulationComponent.OnLobbyMessage(SYSTEM_MESSAGE_TYPE.VERSION_INVAILD, SYSTEM_PROCESS_TYPE.NOTICE);
            }

            CNetworkHandler rNetworkHandler = null;
            // The zone socket handler must already be registered under DAEMON_TYPE.ZONE; accepting
            // a zone with no zone socket is treated as a broken invariant and throws code 2.
            if( !NetworkComponent.SocketManager.LookupHandler<CNetworkHandler>(DAEMON_TYPE.ZONE, ref rNetworkHandler) )
            {
                throw new CSimulationException("CGateHandler::OnZoneAccept", 2);
            }

            // These three updates happen before SimulationComponent.OnZoneAccept, so anything that
            // callback starts already sees the new magic index and a cleared ping clock.
            rNetworkHandler.IsReserveConnect = true;
            rNetworkHandler.MagicIndex = rInstance.idxMagic;
            rNetworkHandler.ClearPingTime();

            if( !SimulationComponent.OnZoneAccept() )
            {
                throw new CSimulationException("CGateHandler::OnZoneAccept", 1);
            }
            return true;
        }

        /// <summary>
        /// Answers a server ping by feeding the server tick into the zone socket handler's delay
        /// measurement and resetting its outstanding ping count.
        /// </summary>
        public bool OnZonePing(CEventReader rInstruction)
        {
            ZTOC_CLIENT_PING rInstance = new ZTOC_CLIENT_PING();
            rInstruction.GetOperand(ref rInstance);

            CNetworkHandler rNetworkHandler = null;
            if( !NetworkComponent.SocketManager.LookupHandler<CNetworkHandler>(DAEMON_TYPE.ZONE, ref rNetworkHandler) )
            {
                throw new CSimulationException("CGateHandler::OnZonePing");
            }

            // Delay is updated before the count is cleared; both act on the same handler found by
            // the DAEMON_TYPE.ZONE lookup, and a missing handler throws instead.
            rNetworkHandler.UpdateDelayTime(rInstance.lTick);
            rNetworkHandler.ClearPingCount();

            return true;
        }

        /// <summary>
        /// Forwards a server system message with its processing type to the simulation and logs
        /// both enum values only if the simulation accepted it.
        /// </summary>
        public bool OnZoneMessage(CEventReader rInstruction)
        {
            ZTOC_CLIENT_MESSAGE rInstance = new ZTOC_CLIENT_MESSAGE();
            rInstruction.GetOperand(ref rInstance);

            // On rejection nothing is logged and the handler returns through ErrorReturn rather
            // than throwing.
            if( !SimulationComponent.OnZoneMessage(rInstance.eMessageType, rInstance.eProcessType) )
            {
                return CDebugRule.ErrorReturn(false);
            }

            String strLogging = String.Format("eMessageType : {0}, eProcessType : {1}", rInstance.eMessageType, rInstance.eProcessType);
            CDebugRule.Log(LOG_TYPE.INFORMATION, strLogging);

            return true;
        }

        /// <summary>
        /// Logs the notice text and hands it to the simulation; the result of OnZoneNotice is not
        /// checked, so this handler reports success whenever the operand is read.
        /// </summary>
        public bool OnZoneNotice(CEventReader rInstruction)
        {
            ZTOC_CLIENT_NOTICE rInstance = new ZTOC_CLIENT_NOTICE();
            rInstruction.GetOperand(ref rInstance);

            String strLogging = String.Format("{0}", rInstance.strMessage);
            CDebugRule.Log(LOG_TYPE.INFORMATION, strLogging);

            SimulationComponent.OnZoneNotice(rInstance.strMessage);

            return true;
        }

        /// <summary>
        /// Enters an area as the local hero: attaches the area, creates the hero inside it, tells
        /// the simulation, places the hero, starts the load chain with SendItemLook and records the
        /// travel in the mission inventory.
        /// </summary>
        public bool OnAreaEnter(CEventReader rInstruction)
        {
            ZTOC_AREA_ENTER rInstance = new ZTOC_AREA_ENTER();
            rInstruction.GetOperand(ref rInstance);

            CSimulationIdentity rAreaIdentity = new CSimulationIdentity(rInstance.idArea);
            CDebugRule.Assert(rAreaIdentity != null);

            CAreaStream rAreaStream = new CAreaStream();
            CDebugRule.Assert(rAreaStream != null);
            rAreaStream.idxArea = rInstance.idxArea;
            rAreaStream.idxStage = rInstance.idxStage;
            rAreaStream.bMaster = rInstance.bMaster;

            // The area must be attached first because later steps read SimulationComponent.Area,
            // both for the scene index and as the owner identity of the hero.
            if( !SimulationComponent.AttachArea(rAreaIdentity, rAreaStream) )
            {
                throw new CSimulationException("CGateHandler::OnAreaEnter", 1);
            }

            CClientArea rArea = SimulationComponent.Area;
            CDebugRule.Assert(rArea != null);

            CSimulationIdentity rAvatarIdentity = new CSimulationIdentity(rInstance.idAvatar);
            CDebugRule.Assert(rAvatarIdentity != null);

            CAvatarStream rAvatarStream = new CAvatarStream();
            CDebugRule.Assert(rAvatarStream != null);
            // The hero's owner is the area just attached and its nickname comes from the client
            // options, not from the message; only the kind index is taken from the server.
            rAvatarStream.kOwnerIdentity = SimulationComponent.Area.Self;
            rAvatarStream.strNickname = ClientOption.Nickname;
            rAvatarStream.idxKind = rInstance.idxKind;

            if( !SimulationComponent.AttachHero(rAvatarIdentity, rAvatarStream) )
            {
                throw new CSimulationException("CGateHandler::OnAreaEnter", 5);
            }

            // Passes the server's area index together with the attached area's scene index, so the
            // scene is chosen from the local area object.
            if( !SimulationComponent.OnAreaEnter(rInstance.idxArea, rArea.SceneIndex) )
            {
                throw new CSimulationException("CGateHandler::OnAreaEnter", 6);
            }

            CClientAvatar rHero = SimulationComponent.Hero;
            CDebugRule.Assert(rHero != null);
            // The same point is given as both location arguments, so the hero starts at rest at
            // the server's position with the given facing.
            rHero.Location.SetLocation(rInstance.pt3dLocation, rInstance.pt3dLocation, rInstance.fDirection);

            // This send begins the staged load; if it fails the method returns early and neither
            // mission travel record below is written.
            if( !SimulationComponent.SendItemLook(rHero) )
            {
                return CDebugRule.ErrorReturn(false); 
            }

            CClientLand rLand = SimulationComponent.Land;
            CDebugRule.Assert(rLand != null);

            // Travel is recorded twice, once for the area index alone and once for this avatar in
            // that area; either failure throws, with codes 7 and 8.
            if( !rLand.MissionInventory.PerformAvatarTravel(rArea.AreaIndex) )
            {
                throw new CSimulationException("CGateHandler::OnAreaEnter", 7);
            }

            if( !rLand.MissionInventory.PerformAvatarTravel(rAvatarIdentity, rArea.AreaIndex) )
            {
                throw new CSimulationException("CGateHandler::OnAreaEnter", 8);
            }
            return true;
        }

        /// <summary>
        /// Leaves the current area: clears the hero's dynashots, captures a value from CalcTH,
        /// tears down area state, hands the hero back to the land and reports the return to the
        /// server.
        /// </summary>
        public bool OnAreaLeave(CEventReader rInstruction)
        {
            ZTOC_AREA_LEAVE rInstance = new ZTOC_AREA_LEAVE();
            rInstruction.GetOperand(ref rInstance);

            CSimulationIdentity rHeroIdentity = new CSimulationIdentity(rInstance.idAvatar);
            CDebugRule.Assert(rHeroIdentity != null);

            CClientAvatar rHero = null;
            // An unknown avatar is not fatal; it raises AVATAR_INVALID with REENTRY and returns
            // that call's result.
            if( !SimulationComponent.ActorManager.LookupActor<CClientAvatar>(rHeroIdentity, ref rHero) )
            {
                return SimulationComponent.OnZoneMessage(SYSTEM_MESSAGE_TYPE.AVATAR_INVALID, SYSTEM_PROCESS_TYPE.REENTRY);
            }

            rHero.DynashotInventory.RemoveContent();

            // CalcTH is evaluated while the hero is still attached to the area, before OnAreaLeave
            // and DetachHero, and the saved value is what SendAvatarReturn receives.
            Int32 nTH = rHero.CalcTH();
            if( !SimulationComponent.OnAreaLeave() )
            {
                throw new CSimulationException("CGateHandler::OnAreaLeave", 2);
            }

            // The local rHero reference still points at the avatar after DetachHero, which lets
            // the owner be reassigned below.
            if( !SimulationComponent.DetachHero(rHeroIdentity) )
            {
                throw new CSimulationException("CGateHandler::OnAreaLeave", 3);
            }

            CSimulationIdentity rArenaIdentity = new CSimulationIdentity(rInstance.idArea);
            CDebugRule.Assert(rArenaIdentity != null);

            if( !SimulationComponent.DetachArea(rArenaIdentity) )
            {
                throw new CSimulationException("CGateHandler::OnAreaLeave", 4);
            }

            CClientLand rLand = SimulationComponent.Land;
            CDebugRule.Assert(rLand != null);
            // After both the hero and the area are detached, the avatar's owner switches from the
            // old area to the land.
            rHero.Owner = rLand.Self;

            if( !SimulationComponent.SendAvatarReturn(rHeroIdentity, nTH) )
            {
                return CDebugRule.ErrorReturn(false); 
            }

            return true;
        }

        /// <summary>
        /// Starts play in an area for one avatar; both the avatar and the area must already be
        /// known, otherwise codes 1 and 2 are thrown before the simulation is notified.
        /// </summary>
        public bool OnAreaStart(CEventReader rInstruction)
        {
            ZTOC_AREA_START rInstance = new ZTOC_AREA_START();
            rInstruction.GetOperand(ref rInstance);

            CSimulationIdentity rAvatarIdentity = new CSimulationIdentity(rInstance.idAvatar);
            CDebugRule.Assert(rAvatarIdentity != null);

            CClientAvatar rAvatar = null;
            if( !SimulationComponent.ActorManager.LookupActor<CClientAvatar>(rAvatarIdentity, ref rAvatar) )
            {
                throw new CSimulationException("CGateHandler::OnAreaStart", 1);
            }

            CSimulationIdentity rAreaIdentity = new CSimulationIdentity(rInstance.idArea);
            CDebugRule.Assert(rAreaIdentity != null);

            CClientArea rArea = null;
            if( !SimulationComponent.AreaManager.LookupArea<CClientArea>(rAreaIdentity, ref rArea) )
            {
                throw new CSimulationException("CGateHandler::OnAreaStart", 2);
            }
 
            if( !SimulationComponent.OnAreaStart(rAvatar, rArea) )
            {
                throw new CSimulationException("CGateHandler::OnAreaStart", 3);
            }

            return true;
        }

        /// <summary>
        /// Marks an area cleared for the local hero. The area lookup only proves the area exists;
        /// the clear is reported with the hero's own identity, not an id from the message.
        /// </summary>
        public bool OnAreaClear(CEventReader rInstruction)
        {
            ZTOC_AREA_CLEAR rInstance = new ZTOC_AREA_CLEAR();
            rInstruction.GetOperand(ref rInstance);

            CSimulationIdentity rAreaIdentity = new CSimulationIdentity(rInstance.idArea);
            CDebugRule.Assert(rAreaIdentity != null);

            CClientArea rArea = null;
            if( !SimulationComponent.AreaManager.LookupArea<CClientArea>(rAreaIdentity, ref rArea) )
            {
                throw new CSimulationException("CGateHandler::OnAreaClear", 1);
            }
            
            CClientAvatar rHero = SimulationComponent.Hero;
            CDebugRule.Assert(rHero != null);

            if( !SimulationComponent.OnAreaClear(rHero.Self, rAreaIdentity) )
            {
                throw new CSimulationException("CGateHandler::OnAreaClear", 2);
            }
            return true;
        }

        /// <summary>
        /// Moves an avatar to the next stage of an area: updates the stage index, repositions the
        /// avatar, teleports its subscription and notifies the simulation.
        /// </summary>
        public bool OnAreaNext(CEventReader rInstruction)
        {
            ZTOC_AREA_NEXT rInstance = new ZTOC_AREA_NEXT();
            rInstruction.GetOperand(ref rInstance);

            CSimulationIdentity rAreaIdentity = new CSimulationIdentity(rInstance.idArea);
            CDebugRule.Assert(rAreaIdentity != null);

            CClientArea rArea = null;
            if( !SimulationComponent.AreaManager.LookupArea<CClientArea>(rAreaIdentity, ref rArea) )
            {
                throw new CSimulationException("CGateHandler::OnAreaNext", 1);
            }

            // The stage index changes before the teleport, so TeleportSubscriber and OnAreaNext
            // see the new stage.
            rArea.StageIndex = rInstance.idxStage;

            CSimulationIdentity rAvatarIdentity = new CSimulationIdentity(rInstance.idAvatar);
            CDebugRule.Assert(rAvatarIdentity != null);

            CClientAvatar rAvatar = null;
            if( !SimulationComponent.ActorManager.LookupActor<CClientAvatar>(rAvatarIdentity, ref rAvatar) )
            {
                throw new CSimulationException("CGateHandler::OnAreaNext", 2);
            }

            // The position is set on the avatar before TeleportSubscriber runs, so the teleport
            // uses the new location; source and target are the same point, which leaves the avatar
            // standing still.
            rAvatar.Location.SetLocation(rInstance.pt3dLocation, rInstance.pt3dLocation, rInstance.fDirection);

            // The teleport goes through SimulationComponent.Area, the currently attached area,
            // rather than the rArea looked up above.
            if( !SimulationComponent.Area.TeleportSubscriber(rAvatarIdentity) )
            {
                throw new CSimulationException("CGateHandler::OnAreaNext", 3);
            }

            if( !SimulationComponent.OnAreaNext(rAvatarIdentity, rInstance.pt3dLocation) )
            {
                throw new CSimulationException("CGateHandler::OnAreaNext", 4);
            }
            return true;
        }

        /// <summary>
        /// Delegates straight to SimulationComponent.OnAreaReflect and throws if it refuses.
        /// </summary>
        public bool OnAreaReflect(CEventReader rInstruction)
        {
            ZTOC_AREA_REFLECT rInstance = new ZTOC_AREA_REFLECT();
            rInstruction.GetOperand(ref rInstance);

            if( !SimulationComponent.OnAreaReflect() )
            {
                throw new CSimulationException("CGateHandler::OnAreaReflect");
            }
            return true;
        }

        /// <summary>
        /// Reports an area result. When the master id in the message is the local hero, the dungeon
        /// clear is also recorded in the mission inventory first.
        /// </summary>
        public bool OnAreaResult(CEventReader rInstruction)
        {
            ZTOC_AREA_RESULT rInstance = new ZTOC_AREA_RESULT();
            rInstruction.GetOperand(ref rInstance);

            CSimulationIdentity rAreaIdentity = new CSimulationIdentity(rInstance.idArea);
            CDebugRule.Assert(rAreaIdentity != null);

            CClientArea rArea = null;
            if( !SimulationComponent.AreaManager.LookupArea<CClientArea>(rAreaIdentity, ref rArea) )
            {
                throw new CSimulationException("CGateHandler::OnAreaResult", 1);
            }

            CDungeonAreaTable rTable = null;
            // The dungeon-area table maps the area's AreaIndex to a dungeon and a room; a missing
            // table throws code 2 and an unknown area throws code 3.
            if( !ShareComponent.LookupTable<CDungeonAreaTable>(TABLE_TYPE.DUNGEON_AREA, ref rTable) )
            {
                throw new CSimulationException("CGateHandler::OnAreaResult", 2);
            }

            CDungeonArea rDungeonArea = null;
            if( !rTable.LookupData(rArea.AreaIndex, ref rDungeonArea) )
            {
                throw new CSimulationException("CGateHandler::OnAreaResult", 3);
            }

            CSimulationIdentity rHeroIdentity = new CSimulationIdentity(rInstance.idMaster);
            CDebugRule.Assert(rHeroIdentity != null);

            CClientAvatar rHero = SimulationComponent.Hero;
            CDebugRule.Assert(rHero != null);

            // Only the master records the clear, so other party members receiving the same result
            // leave their mission inventory unchanged.
            if( rHero.Self.IsSame(rHeroIdentity) )
            {
                CClientLand rLand = SimulationComponent.Land;
                CDebugRule.Assert(rLand != null);

                // As with travel, the clear is recorded twice: once for the dungeon and room alone
                // and once for the hero identity.
                if( !rLand.MissionInventory.PerformDungeonClear(rDungeonArea.DungeonIndex, rDungeonArea.RoomIndex) )
                {
                    throw new CSimulationException("CGateHandler::OnAreaResult", 4);
                }

                if( !rLand.MissionInventory.PerformDungeonClear(rHero.Self, rDungeonArea.DungeonIndex, rDungeonArea.RoomIndex) )
                {
                    throw new CSimulationException("CGateHandler::OnAreaResult", 5);
                }
            }

            // Every client reaches this notification, whether or not it is the master, provided
            // the earlier lookups succeeded.
            if( !SimulationComponent.OnAreaResult(rAreaIdentity, rArea.AreaIndex) )
            {
                throw new CSimulationException("CGateHandler::OnAreaResult", 5);
            }
            return true;
        }

        /// <summary>
        /// Passes an invitation from another player to the simulation, including the target area,
        /// its index and the network endpoint. Only when that succeeds is the pending-invitation
        /// flag raised.
        /// </summary>
        public bool OnAreaCall(CEventReader rInstruction)
        {
            ZTOC_AREA_CALL rInstance = new ZTOC_AREA_CALL();
            rInstruction.GetOperand(ref rInstance);

            CSimulationIdentity rBeckonerIdentity = new CSimulationIdentity(rInstance.idBeckoner);
            CDebugRule.Assert(rBeckonerIdentity != null);

            CSimulationIdentity rAreaIdentity = new CSimulationIdentity(rInstance.idArea);
            CDebugRule.Assert(rAreaIdentity != null);

            // dwAddress is narrowed to int with an unchecked cast, so values above Int32.MaxValue
            // arrive as negative numbers carrying the same bit pattern.
            if( !SimulationComponent.OnAreaCall(rBeckonerIdentity, rInstance.strNickname, rInstance.strMessage, rAreaIdentity, rInstance.idxArea, (int)rInstance.dwAddress, rInstance.idxPort) )
            {
                throw new CSimulationException("CGateHandler::OnAreaCall");
            }

            // IsInvitation stays true until OnItemLoad passes it to SendAvatarPublish and clears
            // it, or until OnAvatarPublish clears it.
            SimulationComponent.IsInvitation = true;

            return true;
        }

        /// <summary>
        /// Reconciles the server's item list with items the land already holds; each entry must
        /// match an existing item, and only its socket list is replaced.
        /// </summary>
        public bool OnItemLoad(CEventReader rInstruction)
        {
            List<ZTOC_ITEM_LOAD> rInstanceList = new List<ZTOC_ITEM_LOAD>();
            rInstruction.GetOperand(ref rInstanceList);

            CClientLand rLand = SimulationComponent.Land;
            CDebugRule.Assert(rLand != null);

            CClientAvatar rHero = SimulationComponent.Hero;
            CDebugRule.Assert(rHero != null);

            foreach( ZTOC_ITEM_LOAD rInstance in rInstanceList )
            {
                CSimulationIdentity rIdentity = new CSimulationIdentity(rInstance.idItem);
                CDebugRule.Assert(rIdentity != null);

                CClientItem rInventory = null;
                // A missing item, a different item index or a different stack number raises
                // ITEM_INVALID with REENTRY and stops the batch. Items from earlier entries keep
                // their new sockets.
                if( !rLand.ItemInventory.LookupContent<CClientItem>(rIdentity, ref rInventory) )
                {
                    return SimulationComponent.OnZoneMessage(SYSTEM_MESSAGE_TYPE.ITEM_INVALID, SYSTEM_PROCESS_TYPE.REENTRY);
                }

                if( rInstance.idxItem != rInventory.ItemIndex )
                {
                    return SimulationComponent.OnZoneMessage(SYSTEM_MESSAGE_TYPE.ITEM_INVALID, SYSTEM_PROCESS_TYPE.REENTRY);
                }

                // A cause-type mismatch is handled more strictly than the checks around it and
                // throws code 3 instead of asking for re-entry.
                if( rInstance.eCauseType != rInventory.CauseType )
                {
                    throw new CSimulationException("CGateHandler::OnItemLoad", 3);
                }

                if( rInstance.nNumber != rInventory.Number )
                {
                    return SimulationComponent.OnZoneMessage(SYSTEM_MESSAGE_TYPE.ITEM_INVALID, SYSTEM_PROCESS_TYPE.REENTRY);
                }

                // The test runs on the local list before it is replaced: six or more existing
                // sockets throw code 5, while five or fewer pass.
                if( 5 < rInventory.SocketList.Count )
                {
                    throw new CSimulationException("CGateHandler::OnItemLoad", 5);
                }

                // Clear followed by AddRange makes the local sockets equal the server array
                // exactly, in the same order.
                rInventory.SocketList.Clear();
                rInventory.SocketList.AddRange(rInstance.aSocket);
            }

            // Only the last packet of the batch finishes the stage; earlier packets just update
            // items.
            if( !rInstruction.IsContinue )
            {
                if( !SimulationComponent.OnItemLoad() )
                {
                    throw new CSimulationException("CGateHandler::OnItemLoad", 6);
                }

                // The invitation flag is read before it is cleared, so a pending call from
                // OnAreaCall reaches SendAvatarPublish once and is then dropped.
                Boolean bInvilation = SimulationComponent.IsInvitation;

                if( !SimulationComponent.SendAvatarPublish(rHero, bInvilation) )
                {
                    return CDebugRule.ErrorReturn(false); 
                }

                SimulationComponent.IsInvitation = false;
            }
            return true;
        }

        /// <summary>
        /// Builds the hero's visible equipment from the server list; each entry becomes a new item
        /// loaded as a single unit and added to the hero's slot inventory.
        /// </summary>
        public bool OnItemLook(CEventReader rInstruction)
        {
            List<ZTOC_ITEM_LOOK> rInstanceList = new List<ZTOC_ITEM_LOOK>();
            rInstruction.GetOperand(ref rInstanceList);

            CClientAvatar rHero = SimulationComponent.Hero;
            CDebugRule.Assert(rHero != null);

            foreach( ZTOC_ITEM_LOOK rInstance in rInstanceList )
            {
                CSimulationIdentity rIdentity = new CSimulationIdentity(rInstance.idItem);
                CDebugRule.Assert(rIdentity != null);

                CItemStream rItemStream = new CItemStream();
                CDebugRule.Assert(rItemStream != null);
                rItemStream.idxItem = rInstance.idxItem;
                rItemStream.eCauseType = rInstance.eCauseType;
                rItemStream.uLevel = rInstance.nLevel;
                // The socket array is copied into a new list, so later changes to the stream's
                // list do not reach the operand array.
                rItemStream.ltSocket = new List<UInt32>(rInstance.aSocket);
                rItemStream.nNumber = 1;

                CClientItem rItem = SimulationComponent.ObjectFactory.CreateObject(rIdentity) as CClientItem;
                CDebugRule.Assert(rItem != null);

                if( !rItem.Load(rItemStream) )
                {
                    throw new CSimulationException("CGateHandler::OnItemLook", 2);
                }

                if( !rHero.SlotInventory.AddContent(rItem) )
                {
                    throw new CSimulationException("CGateHandler::OnItemLook", 3);
                }
            }

            // After the final packet, the simulation is told the look is complete and the chest
            // stage is requested.
            if( !rInstruction.IsContinue )
            {
                if( !SimulationComponent.OnItemLook() )
                {
                    throw new CSimulationException("CGateHandler::OnItemLook", 4);
                }

                if( !SimulationComponent.SendChestLoad(rHero) )
                {
                    return CDebugRule.ErrorReturn(false); 
                }
            }
            return true;
        }

        /// <summary>
        /// Creates chest objects for the hero, each carrying an area index and an item index. On
        /// the last packet it requests skills directly, without a simulation callback for this
        /// stage.
        /// </summary>
        public bool OnChestLoad(CEventReader rInstruction)
        {
            List<ZTOC_CHEST_LOAD> rInstanceList = new List<ZTOC_CHEST_LOAD>();
            rInstruction.GetOperand(ref rInstanceList);

            CClientAvatar rHero = SimulationComponent.Hero;
            CDebugRule.Assert(rHero != null);

            foreach( ZTOC_CHEST_LOAD rInstance in rInstanceList )
            {
                CSimulationIdentity rIdentity = new CSimulationIdentity(rInstance.idChest);
                CDebugRule.Assert(rIdentity != null);

                CChestStream rChestStream = new CChestStream();
                CDebugRule.Assert(rChestStream != null);
                rChestStream.idxArea = rInstance.idxArea;
                rChestStream.idxItem = rInstance.idxItem;

                CClientChest rChest = SimulationComponent.ObjectFactory.CreateObject(rIdentity) as CClientChest;
                CDebugRule.Assert(rChest != null);

                // A chest that fails to load returns through ErrorReturn, and later entries in the
                // same packet are not processed. A chest that loads but cannot be added throws
                // code 1.
                if( !rChest.Load(rChestStream) )
                {
                    return CDebugRule.ErrorReturn(false);
                }

                if( !rHero.ChestInventory.AddContent(rChest) )
                {
                    throw new CSimulationException("CGateHandler::OnChestLoad", 1);
                }
            }

            if( !rInstruction.IsContinue )
            {
                if( !SimulationComponent.SendSkillLoad(rHero) )
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            return true;
        }

        /// <summary>
        /// Creates the hero's skills with their levels. After the last packet it notifies the
        /// simulation and then requests cooltimes.
        /// </summary>
        public bool OnSkillLoad(CEventReader rInstruction)
        {
            List<ZTOC_SKILL_LOAD> rInstanceList = new List<ZTOC_SKILL_LOAD>();
            rInstruction.GetOperand(ref rInstanceList);

            CClientAvatar rHero = SimulationComponent.Hero;
            CDebugRule.Assert(rHero != null);

            foreach( ZTOC_SKILL_LOAD rInstance in rInstanceList )
            {
                CSimulationIdentity rIdentity = new CSimulationIdentity(rInstance.idSkill);
                CDebugRule.Assert(rIdentity != null);

                CSkillStream rSkillStream = new CSkillStream();
                CDebugRule.Assert(rSkillStream != null);
                rSkillStream.idxSkill = rInstance.idxSkill;
                rSkillStream.uLevel = rInstance.uLevel;

                CClientSkill rSkill = SimulationComponent.ObjectFactory.CreateObject(rIdentity) as CClientSkill;
                CDebugRule.Assert(rSkill != null);

                if( !rSkill.Load(rSkillStream) )
                {
                    return CDebugRule.ErrorReturn(false);
                }

                if( !rHero.SkillInventory.AddContent(rSkill) )
                {
                    throw new CSimulationException("CGateHandler::OnSkillLoad", 1);
                }
            }

            if( !rInstruction.IsContinue )
            {
                if( !SimulationComponent.OnSkillLoad() )
                {
                    throw new CSimulationException("CGateHandler::OnSkillLoad", 2);
                }

                if( !SimulationComponent.SendCooltimeLoad(rHero) )
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            return true;
        }

        /// <summary>
        /// Creates cooltime objects for the hero during the initial load; the finishing step
        /// requests the dynashot load.
        /// </summary>
        public bool OnCooltimeLoad(CEventReader rInstruction)
        {
            List<ZTOC_COOLTIME_LOAD> rInstanceList = new List<ZTOC_COOLTIME_LOAD>();
            rInstruction.GetOperand(ref rInstanceList);

            CClientAvatar rHero = SimulationComponent.Hero;
            CDebugRule.Assert(rHero != null);

            foreach( ZTOC_COOLTIME_LOAD rInstance in rInstanceList )
            {
                CSimulationIdentity rIdentity = new CSimulationIdentity(rInstance.idCooltime);
                CDebugRule.Assert(rIdentity != null);

                CCooltimeStream rCooltimeStream = new CCooltimeStream();
                CDebugRule.Assert(rCooltimeStream != null);
                rCooltimeStream.idxCooltime = rInstance.idxCooltime;
                // The countdown is relative. A uCountdown of 30 received when Timer.Now is T gives
                // a target of T plus 30 seconds, so expiry is anchored to the local clock at the
                // moment the packet is handled.
                rCooltimeStream.dtTarget = Timer.Now.AddSeconds(rInstance.uCountdown);

                CClientCooltime rCooltime = SimulationComponent.ObjectFactory.CreateObject(rIdentity) as CClientCooltime;
                CDebugRule.Assert(rCooltime != null);

                if( !rCooltime.Load(rCooltimeStream) )
                {
                    return CDebugRule.ErrorReturn(false);
                }

                if( !rHero.CooltimeInventory.AddContent(rCooltime) )
                {
                    throw new CSimulationException("CGateHandler::OnCooltimeLoad");
                }
            }

            if( !rInstruction.IsContinue )
            {
                if( !SimulationComponent.SendDynashotLoad(rHero) )
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            return true;
        }

        /// <summary>
        /// Handles its entries exactly as OnCooltimeLoad does. The only difference is the finishing
        /// step, which requests a dynashot reload instead of a load, so this handler belongs to the
        /// resume path.
        /// </summary>
        public bool OnCooltimeReload(CEventReader rInstruction)
        {
            List<ZTOC_COOLTIME_LOAD> rInstanceList = new List<ZTOC_COOLTIME_LOAD>();
            rInstruction.GetOperand(ref rInstanceList);

            CClientAvatar rHero = SimulationComponent.Hero;
            CDebugRule.Assert(rHero != null);

            foreach( ZTOC_COOLTIME_LOAD rInstance in rInstanceList )
            {
                CSimulationIdentity rIdentity = new CSimulationIdentity(rInstance.idCooltime);
                CDebugRule.Assert(rIdentity != null);

                CCooltimeStream rCooltimeStream = new CCooltimeStream();
                CDebugRule.Assert(rCooltimeStream != null);
                rCooltimeStream.idxCooltime = rInstance.idxCooltime;
                rCooltimeStream.dtTarget = Timer.Now.AddSeconds(rInstance.uCountdown);

                CClientCooltime rCooltime = SimulationComponent.ObjectFactory.CreateObject(rIdentity) as CClientCooltime;
                CDebugRule.Assert(rCooltime != null);

                if( !rCooltime.Load(rCooltimeStream) )
                {
                    return CDebugRule.ErrorReturn(false);
                }

                if( !rHero.CooltimeInventory.AddContent(rCooltime) )
                {
                    throw new CSimulationException("CGateHandler::OnCooltimeReload");
                }
            }

            if( !rInstruction.IsContinue )
            {
                if( !SimulationComponent.SendDynashotReload(rHero) )
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            return true;
        }

        /// <summary>
        /// Adds the hero's timed dynashots, with absolute targets computed from the local clock.
        /// After the last packet it requests the unit load.
        /// </summary>
        public bool OnDynashotLoad(CEventReader rInstruction)
        {
            List<ZTOC_DYNASHOT_LOAD> rInstanceList = new List<ZTOC_DYNASHOT_LOAD>();
            rInstruction.GetOperand(ref rInstanceList);

            CClientAvatar rHero = SimulationComponent.Hero;
            CDebugRule.Assert(rHero != null);

            foreach( ZTOC_DYNASHOT_LOAD rInstance in rInstanceList )
            {
                CSimulationIdentity rIdentity = new CSimulationIdentity(rInstance.idDynashot);
                CDebugRule.Assert(rIdentity != null);

                CDynashotStream rDynashotStream = new CDynashotStream();
                CDebugRule.Assert(rDynashotStream != null);
                rDynashotStream.idxAbility = rInstance.idxAbility;
                rDynashotStream.eSortType = rInstance.eSortType;
                rDynashotStream.eAbilityType = rInstance.eAbilityType;
                rDynashotStream.dtTarget = Timer.Now.AddSeconds(rInstance.uCountdown);

                CClientDynashot rDynashot = SimulationComponent.ObjectFactory.CreateObject(rIdentity) as CClientDynashot;
                CDebugRule.Assert(rDynashot != null);

                if( !rDynashot.Load(rDynashotStream) )
                {
                    return CDebugRule.ErrorReturn(false);
                }

                if( !rHero.DynashotInventory.AddContent(rDynashot) )
                {
                    throw new CSimulationException("CGateHandler::OnDynashotLoad");
                }
            }

            if( !rInstruction.IsContinue )
            {
                if( !SimulationComponent.SendUnitLoad(rHero) )
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            return true;
        }

        /// <summary>
        /// Has the same per-entry handling as OnDynashotLoad but belongs to the resume path: its
        /// last packet sends the avatar-resume request instead of the unit load.
        /// </summary>
        public bool OnDynashotReload(CEventReader rInstruction)
        {
            List<ZTOC_DYNASHOT_LOAD> rInstanceList = new List<ZTOC_DYNASHOT_LOAD>();
            rInstruction.GetOperand(ref rInstanceList);

            CClientAvatar rHero = SimulationComponent.Hero;
            CDebugRule.Assert(rHero != null);

            foreach( ZTOC_DYNASHOT_LOAD rInstance in rInstanceList )
            {
                CSimulationIdentity rIdentity = new CSimulationIdentity(rInstance.idDynashot);
                CDebugRule.Assert(rIdentity != null);

                CDynashotStream rDynashotStream = new CDynashotStream();
                CDebugRule.Assert(rDynashotStream != null);
                rDynashotStream.idxAbility = rInstance.idxAbility;
                rDynashotStream.eSortType = rInstance.eSortType;
                rDynashotStream.eAbilityType = rInstance.eAbilityType;
                rDynashotStream.dtTarget = Timer.Now.AddSeconds(rInstance.uCountdown);

                CClientDynashot rDynashot = SimulationComponent.ObjectFactory.CreateObject(rIdentity) as CClientDynashot;
                CDebugRule.Assert(rDynashot != null);

                if( !rDynashot.Load(rDynashotStream) )
                {
                    return CDebugRule.ErrorReturn(false);
                }

                if( !rHero.DynashotInventory.AddContent(rDynashot) )
                {
                    throw new CSimulationException("CGateHandler::OnDynashotReload");
                }
            }

            if( !rInstruction.IsContinue )
            {
                if( !SimulationComponent.SendAvatarResume(rHero) )
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            return true;
        }

        /// <summary>
        /// Unit entries are built as dynashots and go into the same DynashotInventory as
        /// OnDynashotLoad's entries. The finishing step asks the server to spawn the hero.
        /// </summary>
        public bool OnUnitLoad(CEventReader rInstruction)
        {
            List<ZTOC_UNIT_LOAD> rInstanceList = new List<ZTOC_UNIT_LOAD>();
            rInstruction.GetOperand(ref rInstanceList);

            CClientAvatar rHero = SimulationComponent.Hero;
            CDebugRule.Assert(rHero != null);

            foreach( ZTOC_UNIT_LOAD rInstance in rInstanceList )
            {
                CSimulationIdentity rIdentity = new CSimulationIdentity(rInstance.idDynashot);
                CDebugRule.Assert(rIdentity != null);

                CDynashotStream rDynashotStream = new CDynashotStream();
                CDebugRule.Assert(rDynashotStream != null);
                rDynashotStream.idxAbility = rInstance.idxAbility;
                rDynashotStream.eSortType = rInstance.eSortType;
                rDynashotStream.eAbilityType = rInstance.eAbilityType;
                rDynashotStream.dtTarget = Timer.Now.AddSeconds(rInstance.uCountdown);

                CClientDynashot rDynashot = SimulationComponent.ObjectFactory.CreateObject(rIdentity) as CClientDynashot;
                CDebugRule.Assert(rDynashot != null);

                if( !rDynashot.Load(rDynashotStream) )
                {
                    return CDebugRule.ErrorReturn(false);
                }

                if( !rHero.DynashotInventory.AddContent(rDynashot) )
                {
                    throw new CSimulationException("CGateHandler::OnUnitLoad");
                }
            }

            if( !rInstruction.IsContinue )
            {
                if( !SimulationComponent.SendAvatarSpawn(rHero) )
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            return true;
        }

        /// <summary>
        /// Fills party details into friends the land already knows; an unknown friend raises
        /// FRIEND_INVAILD with REENTRY and stops the batch.
        /// </summary>
        public bool OnFriendLoad(CEventReader rInstruction)
        {
            List<ZTOC_FRIEND_LOAD> rInstanceList = new List<ZTOC_FRIEND_LOAD>();
            rInstruction.GetOperand(ref rInstanceList);

            CClientLand rLand = SimulationComponent.Land;
            CDebugRule.Assert(rLand != null);

            // A single variable is reused across iterations, and the lookup overwrites it each
            // time.
            CClientFriend rFriend = null;

            foreach( ZTOC_FRIEND_LOAD rInstance in rInstanceList )
            {
                CSimulationIdentity rIdentity = new CSimulationIdentity(rInstance.idFriend);
                CDebugRule.Assert(rIdentity != null);

                if( !rLand.FriendInventory.LookupContent<CClientFriend>(rIdentity, ref rFriend) )
                {
                    return SimulationComponent.OnZoneMessage(SYSTEM_MESSAGE_TYPE.FRIEND_INVAILD, SYSTEM_PROCESS_TYPE.REENTRY);
                }

                CSimulationIdentity rTargetIdentity = new CSimulationIdentity(rInstance.idTarget);
                CDebugRule.Assert(rTargetIdentity != null);

                CSimulationIdentity rAreaIdentity = new CSimulationIdentity(rInstance.idArea);
                CDebugRule.Assert(rAreaIdentity != null);

                // Each friend records the target identity, the area identity and the area index
                // from the server.
                rFriend.SetParty(rTargetIdentity, rAreaIdentity, rInstance.idxArea);
            }

            // Once every packet is in, the whole friend inventory goes to the simulation and the
            // mission stage is requested.
            if( !rInstruction.IsContinue )
            {
                if( !SimulationComponent.OnFriendLoad(rLand.FriendInventory) )
                {
                    throw new CSimulationException("CGateHandler::OnFriendLoad", 2);
                }

                CClientAvatar rHero = SimulationComponent.Hero;
                CDebugRule.Assert(rHero != null);

                if( !SimulationComponent.SendMissionLoad(rHero) )
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            return true;
        }

        /// <summary>
        /// Checks the server's mission list against missions the land already holds and changes
        /// nothing. After the last packet it requests the item load.
        /// </summary>
        public bool OnMissionLoad(CEventReader rInstruction)
        {
            List<ZTOC_MISSION_LOAD> rInstanceList = new List<ZTOC_MISSION_LOAD>();
            rInstruction.GetOperand(ref rInstanceList);

            CClientLand rLand = SimulationComponent.Land;
            CDebugRule.Assert(rLand != null);

            foreach( ZTOC_MISSION_LOAD rInstance in rInstanceList )
            {
                CSimulationIdentity rIdentity = new CSimulationIdentity(rInstance.idMission);
                CDebugRule.Assert(rIdentity != null);

                CClientMission rInventory = null;
                if( !rLand.MissionInventory.LookupContent<CClientMission>(rIdentity, ref rInventory) )
                {
                    return SimulationComponent.OnZoneMessage(SYSTEM_MESSAGE_TYPE.MISSION_INVALID, SYSTEM_PROCESS_TYPE.REENTRY);
                }

                // An unknown mission asks for re-entry, but a mission held by a different avatar
                // (code 2) or with a different mission index (code 3) throws.
                if( rInventory.AvatarIdentity.Identity != rInstance.idAvatar )
                {
                    throw new CSimulationException("CGateHandler::OnMissionLoad", 2);
                }

                if( rInventory.MissionIndex != rInstance.idxMission )
                {
                    throw new CSimulationException("CGateHandler::OnMissionLoad", 3);
                }
            }

            if( !rInstruction.IsContinue )
            {
                CClientAvatar rHero = SimulationComponent.Hero;
                CDebugRule.Assert(rHero != null);

                if( !SimulationComponent.SendItemLoad(rHero) )
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            return true;
        }

        /// <summary>
        /// Applies the spawn data to the hero already registered as an actor: land points,
        /// condition, level, point proxies, speed and team. It then spawns the avatar, notifies the
        /// simulation and requests the friend load.
        /// </summary>
        public bool OnAvatarSpawn(CEventReader rInstruction)
        {
            ZTOC_AVATAR_SPAWN rInstance = new ZTOC_AVATAR_SPAWN();
            rInstruction.GetOperand(ref rInstance);

            CClientLand rLand = SimulationComponent.Land;
            CDebugRule.Assert(rLand != null);

            // The land value is updated before the avatar lookup, so it changes even if the lookup
            // then throws.
            rLand.Cp.SetPoint(rInstance.sCp);

            CSimulationIdentity rAvatarIdentity = new CSimulationIdentity(rInstance.idAvatar);
            CDebugRule.Assert(rAvatarIdentity != null);

            CClientAvatar rAvatar = null;
            if( !SimulationComponent.ActorManager.LookupActor<CClientAvatar>(rAvatarIdentity, ref rAvatar) )
            {
                throw new CSimulationException("CGateHandler::OnAvatarSpawn", 1);
            }

            rAvatar.ConditionType = rInstance.eConditionType;
            rAvatar.Level = rInstance.uLevel;
            rAvatar.Xp = new CPointProxy(rInstance.sXp);
            rAvatar.Hp = new CPointProxy(rInstance.sHp);
            rAvatar.Mp = new CPointProxy(rInstance.sMp);
            rAvatar.Lp = new CPointProxy(rInstance.sLp);
            rAvatar.Speed.SetSpeed(rInstance.fTOS, rInstance.fTDS, rInstance.fTAS, rInstance.fTAD, rInstance.fTCC);
            // idxTeam is cast to the CTeamInfoTable.TEAM_INDEX enum and then to int before it is
            // stored.
            rAvatar.TeamIndex = (int)(CTeamInfoTable.TEAM_INDEX)rInstance.idxTeam;

            // Spawn runs only after every field above is assigned, so the spawned avatar starts
            // with the server's values.
            if( !rAvatar.Spawn() )
            {
                throw new CSimulationException("CGateHandler::OnAvatarSpawn", 2);
            }

            if( !SimulationComponent.OnAvatarSpawn(rAvatarIdentity) )
            {
                throw new CSimulationException("CGateHandler::OnAvatarSpawn", 3);
            }

            if( !SimulationComponent.SendFriendLoad(rAvatar) )
            {
                return CDebugRule.ErrorReturn(false);
            }
            return true;
        }

        /// <summary>
        /// Ends the entry sequence: updates a land value, sets the next change time, publishes the
        /// avatar, runs two simulation callbacks and drops any pending invitation.
        /// </summary>
        public bool OnAvatarPublish(CEventReader rInstruction)
        {
            ZTOC_AVATAR_PUBLISH rInstance = new ZTOC_AVATAR_PUBLISH();
            rInstruction.GetOperand(ref rInstance);

            CClientLand rLand = SimulationComponent.Land;
            CDebugRule.Assert(rLand != null);
            rLand.Ep.SetPoint(rInstance.sEp);

            // ChangeTime is set 60 seconds after the local Timer.Now at the moment this message is
            // handled.
            rLand.ChangeTime = Timer.Now.AddSeconds(60);

            CSimulationIdentity rAvatarIdentity = new CSimulationIdentity(rInstance.idAvatar);
            CDebugRule.Assert(rAvatarIdentity != null);

            CClientAvatar rAvatar = null;
            if( !SimulationComponent.ActorManager.LookupActor<CClientAvatar>(rAvatarIdentity, ref rAvatar) )
            {
                throw new CSimulationException("CGateHandler::OnAvatarPublish", 1);
            }

            if( !rAvatar.Publish() )
            {
                throw new CSimulationException("CGateHandler::OnAvatarPublish", 2);
            }

            if( !SimulationComponent.OnAvatarPublish() )
            {
                throw new CSimulationException("CGateHandler::OnAvatarPublish", 3);
            }

            if( !SimulationComponent.OnActorPublish(rAvatar) )
            {
                throw new CSimulationException("CGateHandler::OnAvatarPublish", 4);
            }

            // Cleared here as well as in OnItemLoad, so no invitation is left pending after a
            // publish.
            SimulationComponent.IsInvitation = false;
            
            return true;
        }

        /// <summary>
        /// Only confirms that the named avatar is a known actor and logs a debug line; no
        /// simulation state changes here.
        /// </summary>
        public bool OnAvatarSuspend(CEventReader rInstruction)
        {
            ZTOC_AVATAR_SUSPEND rInstance = new ZTOC_AVATAR_SUSPEND();
            rInstruction.GetOperand(ref rInstance);

            CClientLand rLand = SimulationComponent.Land;
            CDebugRule.Assert(rLand != null);

            CSimulationIdentity rActorIdentity = new CSimulationIdentity(rInstance.idAvatar);
            CDebugRule.Assert(rActorIdentity != null);
            
            CClientAvatar rAvatar = null;
            if( !SimulationComponent.ActorManager.LookupActor<CClientAvatar>(rActorIdentity, ref rAvatar) )
            {
                throw new CSimulationException("CGateHandler::OnAvatarSuspend");
            }
            
            CDebugRule.Log(LOG_TYPE.DEBUG, "OnAvatarSuspend()");
            return true;
        }

        /// <summary>
        /// Resumes the hero. In a dungeon it asks the server to re-send area state for the current
        /// stage; in a field or arena nothing is sent.
        /// </summary>
        public bool OnAvatarResume(CEventReader rInstruction)
        {
            ZTOC_AVATAR_RESUME rInstance = new ZTOC_AVATAR_RESUME();
            rInstruction.GetOperand(ref rInstance);

            CClientLand rLand = SimulationComponent.Land;
            CDebugRule.Assert(rLand != null);

            CSimulationIdentity rActorIdentity = new CSimulationIdentity(rInstance.idAvatar);
            CDebugRule.Assert(rActorIdentity != null);
            
            CClientAvatar rAvatar = null;
            if( !SimulationComponent.ActorManager.LookupActor<CClientAvatar>(rActorIdentity, ref rAvatar) )
            {
                throw new CSimulationException("CGateHandler::OnAvatarResume");
            }

            CClientArea rArea = SimulationComponent.Area;
            CDebugRule.Assert(rArea != null);

            // Dungeon sends an area reflect, field and arena only fall through, and any other sort
            // type returns an error before IsOverdue is cleared.
            switch( rArea.SortType )
            {
            case AREA_SORT_TYPE.RST_DUNGEON:
                if( !SimulationComponent.SendAreaReflect(rActorIdentity, rArea.Self, rArea.StageIndex) )
                {
                    return CDebugRule.ErrorReturn(false); 
                }
                break;

            case AREA_SORT_TYPE.RST_FIELD:
            case AREA_SORT_TYPE.RST_ARENA:
                break;
            
            default:
                return CDebugRule.ErrorReturn(false);
            }

            // IsOverdue goes back to false only after a recognised area type, and for a dungeon
            // only after the reflect request succeeds.
            SimulationComponent.IsOverdue = false;

            CDebugRule.Log(LOG_TYPE.DEBUG, "OnAvatarResume()");
            return true;
        }

        /// <summary>
        /// Creates another player's avatar in the current area from a full snapshot, registers it
        /// as an actor and starts that avatar's look stage.
        /// </summary>
        public bool OnAvatarAttach(CEventReader rInstruction)
        {
            ZTOC_AVATAR_ATTACH rInstance = new ZTOC_AVATAR_ATTACH();
            rInstruction.GetOperand(ref rInstance);

            CSimulationIdentity rActorIdentity = new CSimulationIdentity(rInstance.idAvatar);
            CDebugRule.Assert(rActorIdentity != null);

            // A repeated attach for an identity already in ActorManager is skipped, so duplicate
            // notices never create a second actor.
            if( SimulationComponent.ActorManager.IsExistActor(rActorIdentity) )
            {
                return SkipError();
            }

            CAvatarStream rAvatarStream = new CAvatarStream();
            CDebugRule.Assert(rAvatarStream != null);
            // The new avatar's owner is the current area, so an area must already be attached when
            // this message arrives.
            rAvatarStream.kOwnerIdentity = SimulationComponent.Area.Self;
            rAvatarStream.strNickname = rInstance.strNickname;
            rAvatarStream.idxKind = rInstance.idxKind;

            CClientAvatar rAvatar = SimulationComponent.ObjectFactory.CreateObject(rActorIdentity) as CClientAvatar;
            CDebugRule.Assert(rAvatar != null);

            if( !rAvatar.Load(rAvatarStream) )
            {
                throw new CSimulationException("CGateHandler::OnAvatarAttach", 1);
            }
            // These fields are assigned after Load, so the values in the message are the ones the
            // avatar keeps.
            rAvatar.User = rInstance.strUser;
            rAvatar.ConditionType = rInstance.eConditionType;
            rAvatar.Level = rInstance.uLevel;
            rAvatar.Xp = new CPointProxy(rInstance.sXp);
            rAvatar.Hp = new CPointProxy(rInstance.sHp);
            rAvatar.Mp = new CPointProxy(rInstance.sMp);
            rAvatar.Lp = new CPointProxy(rInstance.sLp);
            rAvatar.KillNumber = rInstance.nKill;
            rAvatar.TeamIndex = (int)(CTeamInfoTable.TEAM_INDEX)rInstance.idxTeam;
            rAvatar.IsGuest = rInstance.bGuest;
            rAvatar.Location.SetLocation(rInstance.pt3dSource, rInstance.pt3dSource, rInstance.fDirection);
            rAvatar.Speed.SetSpeed(rInstance.fTOS, rInstance.fTDS, rInstance.fTAS, rInstance.fTAD, rInstance.fTCC);

            // The actor is added before OnAvatarAttach and SendAvatarLook, so both can resolve it
            // by identity.
            if( !SimulationComponent.ActorManager.AddActor(rAvatar) )
            {
                throw new CSimulationException("CGateHandler::OnAvatarAttach", 2);
            }

            if( !SimulationComponent.OnAvatarAttach(rActorIdentity) )
            {
                throw new CSimulationException("CGateHandler::OnAvatarAttach", 3);
            }

            if( !SimulationComponent.SendAvatarLook(rActorIdentity) )
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        /// <summary>
        /// Removes another player's avatar. Unknown or unpublished avatars are skipped; otherwise
        /// friend tracking is dropped, the simulation is notified, and the avatar leaves the area
        /// and the actor manager.
        /// </summary>
        public bool OnAvatarDetach(CEventReader rInstruction)
        {
            ZTOC_AVATAR_DETACH rInstance = new ZTOC_AVATAR_DETACH();
            rInstruction.GetOperand(ref rInstance);

            CSimulationIdentity rActorIdentity = new CSimulationIdentity(rInstance.idAvatar);
            CDebugRule.Assert(rActorIdentity != null);

            CClientAvatar rAvatar = null;
            if( !SimulationComponent.ActorManager.LookupActor<CClientAvatar>(rActorIdentity, ref rAvatar) )
            {
                return SkipError();
            }

            // An avatar that never finished its dynashot stage is skipped rather than torn down.
            if( !IsPublish(rAvatar) )
            {
                return SkipError();
            }

            if( !DetachFriend(rAvatar.User, rAvatar.Name) )
            {
                return CDebugRule.ErrorReturn(false);
            }

            // The simulation is notified while the actor still exists; subscriber removal and
            // actor deletion come after, and any failure there throws codes 2 or 3.
            if( !SimulationComponent.OnAvatarDetach(rActorIdentity) )
            {
                throw new CSimulationException("CGateHandler::OnAvatarDetach", 1);
            }

            if( !SimulationComponent.Area.DeleteSubscriber(rActorIdentity) )
            {
                throw new CSimulationException("CGateHandler::OnAvatarDetach", 2);
            }

            if( !SimulationComponent.ActorManager.DeleteActor(rActorIdentity) )
            {
                throw new CSimulationException("CGateHandler::OnAvatarDetach", 3);
            }
            return true;
        }

        /// <summary>
        /// Loads equipment for other avatars across one or more packets, then spawns the avatar on
        /// the final packet and requests its dynashots.
        /// </summary>
        public bool OnAvatarLook(CEventReader rInstruction)
        {
            List<ZTOC_AVATAR_LOOK> rInstanceList = new List<ZTOC_AVATAR_LOOK>();
            rInstruction.GetOperand(0x08, ref rInstanceList);

            CSimulationIdentity rActorIdentity = null;
            CClientAvatar rAvatar = null;

            foreach( ZTOC_AVATAR_LOOK rInstance in rInstanceList )
            {
                rActorIdentity = new CSimulationIdentity(rInstance.idAvatar);
                CDebugRule.Assert(rActorIdentity != null);

                // Entries for unknown avatars or for avatars already spawned are skipped, so a
                // repeated look batch adds no items.
                if( !SimulationComponent.ActorManager.LookupActor<CClientAvatar>(rActorIdentity, ref rAvatar) )
                {
                    continue;
                }

                if( rAvatar.IsSpawn )
                {
                    continue;
                }

                CSimulationIdentity rItemIdentity = new CSimulationIdentity(rInstance.idItem);
                CDebugRule.Assert(rItemIdentity != null);

                CItemStream rItemStream = new CItemStream();
                CDebugRule.Assert(rItemStream != null);
                rItemStream.idxItem = rInstance.idxItem;
                // Items seen on other avatars carry no cause, are marked identified and get
                // generated sockets instead of sockets from the message.
                rItemStream.eCauseType = CAUSE_TYPE.CAUSE_UNKNOWN;
                rItemStream.uLevel = rInstance.nLevel;
                rItemStream.nNumber = 1;
                rItemStream.bIdentify = true;
                rItemStream.GenerateSocket();

                CClientItem rItem = SimulationComponent.ObjectFactory.CreateObject(rItemIdentity) as CClientItem;
                CDebugRule.Assert(rItem != null);

                if( !rItem.Load(rItemStream) )
                {
                    throw new CSimulationException("CGateHandler::OnAvatarLook", 1);
                }

                if( !rAvatar.SlotInventory.AddContent(rItem) )
                {
                    throw new CSimulationException("CGateHandler::OnAvatarLook", 2);
                }
            }

            // The identity used to finish is the last entry's avatar. For an empty list it falls
            // back to the instruction's ObjectIdentity; for example, a final packet with zero
            // entries still finishes the avatar named in that packet's header.
            UInt64 uidObject = rInstruction.ObjectIdentity;
            if( rActorIdentity == null )
            {
                rActorIdentity = new CSimulationIdentity(uidObject);
                CDebugRule.Assert(rActorIdentity != null);
            }

            // Finishing happens once per batch: a missing actor is requested from the server, and
            // an avatar that has already spawned is skipped.
            if( !rInstruction.IsContinue )
            {
                if( !SimulationComponent.ActorManager.LookupActor<CClientAvatar>(rActorIdentity, ref rAvatar) )
                {
                    return RequestActor(rActorIdentity);
                }

                if( rAvatar.IsSpawn )
                {
                    return SkipError();
                }

                if( !rAvatar.Spawn() )
                {
                    throw new CSimulationException("CGateHandler::OnAvatarLook", 3);
                }

                if( !SimulationComponent.OnAvatarLook(rActorIdentity) )
                {
                    throw new CSimulationException("CGateHandler::OnAvatarLook", 4);
                }

                if( !SimulationComponent.SendAvatarDynashot(rActorIdentity) )
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            return true;
        }

        /// <summary>
        /// Loads other avatars' dynashots and activates each one as it is added, then publishes the
        /// avatar on the final packet.
        /// </summary>
        public bool OnAvatarDynashot(CEventReader rInstruction)
        {
            List<ZTOC_AVATAR_DYNASHOT> rInstanceList = new List<ZTOC_AVATAR_DYNASHOT>();
            rInstruction.GetOperand(0x08, ref rInstanceList);

            CSimulationIdentity rActorIdentity = null;
            CClientAvatar rAvatar = null;

            foreach( ZTOC_AVATAR_DYNASHOT rInstance in rInstanceList )
            {
                rActorIdentity = new CSimulationIdentity(rInstance.idAvatar);
                CDebugRule.Assert(rActorIdentity != null);

                if( !SimulationComponent.ActorManager.LookupActor<CClientAvatar>(rActorIdentity, ref rAvatar) )
                {
                    continue;
                }

                // Publication is the done-marker here, so entries for avatars already published
                // are ignored.
                if( rAvatar.IsPublish )
                {
                    continue;
                }

                CSimulationIdentity rLooksIdentity = new CSimulationIdentity(rInstance.idDynashot);
                CDebugRule.Assert(rLooksIdentity != null);

                CDynashotStream rDynashotStream = new CDynashotStream();
                CDebugRule.Assert(rDynashotStream != null);
                rDynashotStream.idxAbility = rInstance.idxAbility;
                rDynashotStream.eSortType = rInstance.eSortType;
                rDynashotStream.eAbilityType = rInstance.eAbilityType;
                rDynashotStream.dtTarget = Timer.Now.AddSeconds(rInstance.uCountdown);

                CClientDynashot rDynashot = SimulationComponent.ObjectFactory.CreateObject(rLooksIdentity) as CClientDynashot;
                CDebugRule.Assert(rDynashot != null);

                if( !rDynashot.Load(rDynashotStream) )
                {
                    throw new CSimulationException("CGateHandler::OnAvatarDynashot", 1);
                }

                if( !rAvatar.DynashotInventory.AddContent(rDynashot) )
                {
                    throw new CSimulationException("CGateHandler::OnAvatarDynashot", 2);
                }

                // Activation is reported once for every dynashot added, with a null first argument
                // and the last flag set to true.
                if( !SimulationComponent.OnDynashotActive(null, rAvatar, rLooksIdentity, rInstance.idxAbility, rInstance.eSortType, rInstance.eAbilityType, true) )
                {
                    throw new CSimulationException("CGateHandler::OnAvatarDynashot", 3);
                }
            }

            // The identity falls back to the instruction's ObjectIdentity in the same way as in
            // OnAvatarLook, so an empty final packet can still publish.
            UInt64 uidObject = rInstruction.ObjectIdentity;
            if( rActorIdentity == null )
            {
                rActorIdentity = new CSimulationIdentity(uidObject);
                CDebugRule.Assert(rActorIdentity != null);
            }

            if( !rInstruction.IsContinue )
            {
                if( !SimulationComponent.ActorManager.LookupActor<CClientAvatar>(rActorIdentity, ref rAvatar) )
                {
                    return RequestActor(rActorIdentity);
                }

                if( rAvatar.IsPublish )
                {
                    return SkipError();
                }

                if( !rAvatar.Publish() )
                {
                    throw new CSimulationException("CGateHandler::OnAvatarDynashot", 4);
                }

                if( !SimulationComponent.OnActorPublish(rAvatar) )
                {
                    throw new CSimulationException("CGateHandler::OnAvatarDynashot", 5);
                }

                // Because of the && short-circuit, the image request is sent only when the face
                // atlas has no dungeon image for this avatar; if the image exists, no send happens
                // and nothing can fail.
                if( !CFaceAtlasMgr.instance.IsHaveDungeonAvatarImage(rAvatar) && !SimulationComponent.SendAvatarImage(rActorIdentity) )
                {
                    throw new CSimulationException("CGateHandler::OnAvatarDynashot", 5);
                }

                // Friend tracking is attached last, after publication, which mirrors
                // OnAvatarDetach removing it first.
                if( !AttachFriend(rActorIdentity, rAvatar.User, rAvatar.Name) )
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            return true;
        }

        /// <summary>
        /// Creates a mob from a snapshot, registers it and notifies the simulation with its manager
        /// and appear flag, then requests the mob's aggro list.
        /// </summary>
        public bool OnMobAttach(CEventReader rInstruction)
        {
            ZTOC_MOB_ATTACH rInstance = new ZTOC_MOB_ATTACH();
            rInstruction.GetOperand(ref rInstance);

            CSimulationIdentity rActorIdentity = new CSimulationIdentity(rInstance.idMob);
            CDebugRule.Assert(rActorIdentity != null);

            // Repeated attach notices for an existing mob are skipped, as they are for avatars.
            if( SimulationComponent.ActorManager.IsExistActor(rActorIdentity) )
            {
                return SkipError();
            }

            CMobStream rMobStream = new CMobStream();
            CDebugRule.Assert(rMobStream != null);
            rMobStream.idxKind = rInstance.idxKind;

            CClientMob rMob = SimulationComponent.ObjectFactory.CreateObject(rActorIdentity) as CClientMob;
            CDebugRule.Assert(rMob != null);

            if( !rMob.Load(rMobStream) )
            {
                throw new CSimulationException("CGateHandler::OnMobAttach", 1);
            }

            rMob.ConditionType = rInstance.eConditionType;
            rMob.Level = rInstance.uLevel;
            // Unlike avatars, a mob takes only one point proxy from the message, and the other two
            // are built from (0, 0).
            rMob.Xp = new CPointProxy(0, 0);
            rMob.Hp = new CPointProxy(rInstance.sHp);
            rMob.Mp = new CPointProxy(0, 0);
            rMob.Location.SetLocation(rInstance.pt3dSource, rInstance.pt3dSource, rInstance.fDirection);
            // Mobs get a new speed proxy built from the five message values, whereas avatars
            // update their existing one with SetSpeed.
            rMob.Speed = new CSpeedProxy(rInstance.fTOS, rInstance.fTDS, rInstance.fTAS, rInstance.fTAD, rInstance.fTCC);
            rMob.RespawnPoint = new CPoint3d(rInstance.pt3dRespawn);
            rMob.TeamIndex = (int)(CTeamInfoTable.TEAM_INDEX)rInstance.idxTeam;

            if( !SimulationComponent.ActorManager.AddActor(rMob) )
            {
                throw new CSimulationException("CGateHandler::OnMobAttach", 2);
            }

            CSimulationIdentity rManagerIdentity = new CSimulationIdentity(rInstance.idManager);
            CDebugRule.Assert(rManagerIdentity != null);

            if( !SimulationComponent.OnMobAttach(rMob, rManagerIdentity, rInstance.bAppear) )
            {
                throw new CSimulationException("CGateHandler::OnMobAttach", 3);
            }

            if( !SimulationComponent.SendMobAgro(rActorIdentity) )
            {
                return CDebugRule.ErrorReturn(false);
            }
            return true;
        }

        /// <summary>
        /// Removes a mob. A refused simulation notice throws, but if the area or the actor manager
        /// no longer holds the mob, the handler skips instead of failing.
        /// </summary>
        public bool OnMobDetach(CEventReader rInstruction)
        {
            ZTOC_MOB_DETACH rInstance = new ZTOC_MOB_DETACH();
            rInstruction.GetOperand(ref rInstance);

            CSimulationIdentity rActorIdentity = new CSimulationIdentity(rInstance.idMob);
            CDebugRule.Assert(rActorIdentity != null);

            if( !SimulationComponent.OnMobDetach(rActorIdentity) )
            {
                throw new CSimulationException("CGateHandler::OnMobDetach", 1);
            }

            // Tolerating these failures means a detach for a mob already removed locally does not
            // end the session.
            if( !SimulationComponent.Area.DeleteSubscriber(rActorIdentity) )
            {
                return SkipError();
            }

            if( !SimulationComponent.ActorManager.DeleteActor(rActorIdentity) )
            {
                return SkipError();
            }
            return true;
        }

        /// <summary>
        /// Fills a mob's enemy list across one or more packets, then spawns the mob on the final
        /// packet and requests its dynashots.
        /// </summary>
        public bool OnMobAgro(CEventReader rInstruction)
        {
            List<ZTOC_MOB_AGRO> rInstanceList = new List<ZTOC_MOB_AGRO>();
            rInstruction.GetOperand(0x08, ref rInstanceList);

            CSimulationIdentity rActorIdentity = null;
            CClientMob rMob = null;

            foreach( ZTOC_MOB_AGRO rInstance in rInstanceList )
            {
                rActorIdentity = new CSimulationIdentity(rInstance.idMob);
                CDebugRule.Assert(rActorIdentity != null);

                if( !SimulationComponent.ActorManager.LookupActor<CClientMob>(rActorIdentity, ref rMob) )
                {
                    continue;
                }

                // A mob that has already spawned ignores further aggro entries, so a repeated
                // batch does not add enemies twice.
                if( rMob.IsSpawn )
                {
                    continue;
                }

                CSimulationIdentity rEnemyIdentity = new CSimulationIdentity(rInstance.idEnemy);
                CDebugRule.Assert(rEnemyIdentity != null);

                CEnemyStream rEnemyStream = new CEnemyStream();
                CDebugRule.Assert(rEnemyStream != null);
                // Each enemy records the identity it targets and its aggro value.
                rEnemyStream.kTargetIdentity = new CSimulationIdentity(rInstance.idTarget);
                rEnemyStream.uAgro = rInstance.uAgro;

                CClientEnemy rEnemy = SimulationComponent.ObjectFactory.CreateObject(rEnemyIdentity) as CClientEnemy;
                CDebugRule.Assert(rEnemy != null);

                if( !rEnemy.Load(rEnemyStream) )
                {
                    throw new CSimulationException("CGateHandler::OnMobAgro", 1);
                }

                if( !rMob.EnemyInventory.AddContent(rEnemy) )
                {
                    throw new CSimulationException("CGateHandler::OnMobAgro", 2);
                }
            }

            UInt64 uidObject = rInstruction.ObjectIdentity;
            if( rActorIdentity == null )
            {
                rActorIdentity = new CSimulationIdentity(uidObject);
                CDebugRule.Assert(rActorIdentity != null);
            }

            // The finishing step uses the last entry's mob, or the instruction's ObjectIdentity
            // when no entries came; an unknown mob is requested from the server.
            if( !rInstruction.IsContinue )
            {
                if( !SimulationComponent.ActorManager.LookupActor<CClientMob>(rActorIdentity, ref rMob) )
                {
                    return RequestActor(rActorIdentity);
                }

                if( rMob.IsSpawn )
                {
                    return SkipError();
                }

                if( !rMob.Spawn() )
                {
                    throw new CSimulationException("CGateHandler::OnMobAgro", 3);
                }

                if( !SimulationComponent.SendMobDynashot(rActorIdentity) )
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            return true;
        }

        /// <summary>
        /// Loads and activates a mob's dynashots, then publishes the mob on the final packet; this
        /// is the last stage of the mob chain started by OnMobAttach.
        /// </summary>
        public bool OnMobDynashot(CEventReader rInstruction)
        {
            List<ZTOC_MOB_DYNASHOT> rInstanceList = new List<ZTOC_MOB_DYNASHOT>();
            rInstruction.GetOperand(0x08, ref rInstanceList);

            CSimulationIdentity rActorIdentity = null;
            CClientMob rMob = null;

            foreach( ZTOC_MOB_DYNASHOT rInstance in rInstanceList )
            {
                rActorIdentity = new CSimulationIdentity(rInstance.idMob);
                CDebugRule.Assert(rActorIdentity != null);

                if( !SimulationComponent.ActorManager.LookupActor<CClientMob>(rActorIdentity, ref rMob) )
                {
                    continue;
                }

                if( rMob.IsPublish )
                {
                    continue;
                }

                CSimulationIdentity rLooksIdentity = new CSimulationIdentity(rInstance.idDynashot);
                CDebugRule.Assert(rLooksIdentity != null);

                CDynashotStream rDynashotStream = new CDynashotStream();
                CDebugRule.Assert(rDynashotStream != null);
                rDynashotStream.idxAbility = rInstance.idxAbility;
                rDynashotStream.eSortType = rInstance.eSortType;
                rDynashotStream.eAbilityType = rInstance.eAbilityType;
                rDynashotStream.dtTarget = Timer.Now.AddSeconds(rInstance.uCountdown);

                CClientDynashot rDynashot = SimulationComponent.ObjectFactory.CreateObject(rLooksIdentity) as CClientDynashot;
                CDebugRule.Assert(rDynashot != null);

                if( !rDynashot.Load(rDynashotStream) )
                {
                    throw new CSimulationException("CGateHandler::OnMobDynashot", 1);
                }

                if( !rMob.DynashotInventory.AddContent(rDynashot) )
                {
                    throw new CSimulationException("CGateHandler::OnMobDynashot", 2);
                }

                if( !SimulationComponent.OnDynashotActive(null, rMob, rLooksIdentity, rInstance.idxAbility, rInstance.eSortType, rInstance.eAbilityType, true) )
                {
                    throw new CSimulationException("CGateHandler::OnMobDynashot", 3);
                }
            }

            UInt64 uidObject = rInstruction.ObjectIdentity;
            if( rActorIdentity == null )
            {
                rActorIdentity = new CSimulationIdentity(uidObject);
                CDebugRule.Assert(rActorIdentity != null);
            }

            if( !rInstruction.IsContinue )
            {
                if( !SimulationComponent.ActorManager.LookupActor<CClientMob>(rActorIdentity, ref rMob) )
                {
                    return RequestActor(rActorIdentity);
                }

                // A mob already published is skipped, so a repeated final packet does not publish
                // it again.
                if( rMob.IsPublish )
                {
                    return SkipError();
                }

                if( !rMob.Publish() )
                {
                    throw new CSimulationException("CGateHandler::OnMobDynashot", 4);
                }

                if( !SimulationComponent.OnActorPublish(rMob) )
                {
                    throw new CSimulationException("CGateHandler::OnMobDynashot", 5);
                }
            }
            return true;
        }

        /// <summary>
        /// Moves the hero into a friend's area after an accepted invitation: detaches the old area,
        /// attaches the new one, repositions the hero, clears its dynashots and asks to join.
        /// </summary>
        public bool OnFriendAgree(CEventReader rInstruction)
        {
            ZTOC_FRIEND_AGREE rInstance = new ZTOC_FRIEND_AGREE();
            rInstruction.GetOperand(ref rInstance);

            CSimulationIdentity rPrevAreaIdentity = new CSimulationIdentity(rInstance.idPrevArea);
            CDebugRule.Assert(rPrevAreaIdentity != null);

            if( !SimulationComponent.DetachArea(rPrevAreaIdentity) )
            {
                throw new CSimulationException("CGateHandler::OnFriendAgree", 1);
            }

            CSimulationIdentity rNextAreaIdentity = new CSimulationIdentity(rInstance.idNextArea);
            CDebugRule.Assert(rNextAreaIdentity != null);

            CAreaStream rAreaStream = new CAreaStream();
            CDebugRule.Assert(rAreaStream != null);
            rAreaStream.idxArea = rInstance.idxArea;
            rAreaStream.idxStage = rInstance.idxStage;
            // The joining client attaches the area with bMaster false whatever the message holds,
            // so the inviting side stays master.
            rAreaStream.bMaster = false;

            if( !SimulationComponent.AttachArea(rNextAreaIdentity, rAreaStream) )
            {
                throw new CSimulationException("CGateHandler::OnFriendAgree", 3);
            }

            CClientAvatar rHero = SimulationComponent.Hero;
            CDebugRule.Assert(rHero != null);
            rHero.Location.SetLocation(rInstance.pt3dLocation, rInstance.pt3dLocation, rInstance.fDirection);
            // Dynashots are cleared when the area changes, as OnAreaLeave also does.
            rHero.DynashotInventory.RemoveContent();

            if( !SimulationComponent.OnFriendAgree() )
            {
                throw new CSimulationException("CGateHandler::OnFriendAgree", 4);
            }

            // The join request carries the new area's identity, which OnFriendJoin later checks
            // against the attached area.
            if( !SimulationComponent.SendFriendJoin(rHero, rNextAreaIdentity) )
            {
                return CDebugRule.ErrorReturn(false);
            }
            return true;
        }

        /// <summary>
        /// Passes a declined invitation's nickname and message to the simulation and throws if it
        /// refuses.
        /// </summary>
        public bool OnFriendReject(CEventReader rInstruction)
        {
            ZTOC_FRIEND_REJECT rInstance = new ZTOC_FRIEND_REJECT();
            rInstruction.GetOperand(ref rInstance);

            if( !SimulationComponent.OnFriendReject(rInstance.strNickname, rInstance.strMessage) )
            {
                throw new CSimulationException("CGateHandler::OnFriendReject");
            }

            return true;
        }

        /// <summary>
        /// Completes a join. The message must name the area currently attached; the stage and hero
        /// position are then updated and the hero is subscribed to the area.
        /// </summary>
        public bool OnFriendJoin(CEventReader rInstruction)
        {
            ZTOC_FRIEND_JOIN rInstance = new ZTOC_FRIEND_JOIN();
            rInstruction.GetOperand(ref rInstance);
            
            CSimulationIdentity rPartyIdentity = new CSimulationIdentity(rInstance.idArea);
            CDebugRule.Assert(rPartyIdentity != null);

            // A join for any other area throws code 1 before any state changes.
            if( !SimulationComponent.Area.Self.IsSame(rPartyIdentity) )
            {
                throw new CSimulationException("CGateHandler::OnFriendJoin", 1);
            }

            SimulationComponent.Area.StageIndex = rInstance.idxStage;

            CClientAvatar rHero = SimulationComponent.Hero;
            CDebugRule.Assert(rHero != null);
            rHero.Location.SetLocation(rInstance.pt3dLocation, rInstance.pt3dLocation, rInstance.fDirection);

            // The hero becomes a subscriber only after its location is set, so the area receives
            // it at the server's position.
            if( !SimulationComponent.Area.AddSubscriber(rHero.Self) )
            {
                throw new CSimulationException("CGateHandler::OnFriendJoin", 2);
            }

            if( !SimulationComponent.OnFriendJoin() )
            {
                throw new CSimulationException("CGateHandler::OnFriendJoin", 3);
            }
            return true;
        }
    };
}
