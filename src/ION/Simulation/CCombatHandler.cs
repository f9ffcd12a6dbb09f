/*
 * Applies incoming combat-zone instructions to the client-side simulation. Each public handler
 * first fills an operand struct from the CEventReader. It then resolves the objects it needs
 * through SimulationComponent (ActorManager, AreaManager, Area, Hero, Land), updates inventories,
 * stats or locations, and raises the matching SimulationComponent callback. A failed first lookup
 * of an actor or item usually ends in SkipError. A failure after the lookup succeeds, such as a
 * Load, add, delete or callback returning false, usually throws a CSimulationException tagged with
 * the method name and a step number. Most actor handlers act only when IsPublish accepts the
 * actor, and mission progress is recorded only from the grow, damage and death handlers.
 */
using System;
using System.Collections.Generic;
using ION.Rule;
using ION.Math;
using ION.Engine;
using System.Xml.Serialization;

namespace ION.Simulation {
    //=====================================================================================
    // World(Zone dependent)
    // Combat(Zone dependent)
    //=====================================================================================
    public class CCombatHandler : CZoneHandler {            // Combat 구간
        //-------------------------------------------------------------------------------------
        public CCombatHandler() {
        }

        //-------------------------------------------------------------------------------------
        #region ItemHandler
        public bool OnItemDrop(CEventReader rInstruction) {
            // Every handler starts the same way: a fresh operand struct is filled in place by
            // GetOperand, and all later steps read only from that struct.
            ZTOC_ITEM_DROP kStream = new ZTOC_ITEM_DROP();
            rInstruction.GetOperand(ref kStream);

            // Land and Hero are asserted as preconditions before a drop is applied; neither is
            // read again in this method.
            CClientLand kLand = SimulationComponent.Land; CDebugRule.Assert(kLand != null);
            CClientAvatar kHero = SimulationComponent.Hero; CDebugRule.Assert(kHero != null);

            // The dropped item's simulation identity comes from idItem and is the key the object
            // factory uses to create the client object.
            CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idItem); CDebugRule.Assert(kIdentity != null);
            CItemStream kItemStream = new CItemStream(); CDebugRule.Assert(kItemStream != null);
            // The item stream is copied field by field from the operand. The socket array is
            // copied into a new List<uint>, so later changes to kStream.aSocket do not reach the
            // item stream.
            kItemStream.idxItem = kStream.idxItem; kItemStream.eCauseType = kStream.eCauseType; kItemStream.uLevel = kStream.uLevel;
            kItemStream.ltSocket = new List<uint>(kStream.aSocket); kItemStream.nNumber = kStream.nNumber;
            // The drop location becomes the item's source point and is wrapped in a new CPoint3d,
            // not shared with the operand.
            kItemStream.bIdentify = kStream.bIdentify; kItemStream.pt3dSource = new CPoint3d(kStream.pt3dLocation);
            kItemStream.fDirection = kStream.fDirection;

            // The factory result is cast with as, so an identity that produces a non-item object
            // yields null, which only the assert catches.
            CClientItem kSubscriber = SimulationComponent.ObjectFactory.CreateObject(kIdentity) as CClientItem; CDebugRule.Assert(kSubscriber != null);
            // A failed Load throws step 1, before the item is attached anywhere, so nothing has to
            // be undone.
            if(!kSubscriber.Load(kItemStream))
                    throw new CSimulationException("CCombatHandler::OnItemDrop", 1);

            CClientArea kArea = SimulationComponent.Area; CDebugRule.Assert(kArea != null);
            // The item is attached at the SourcePoint read back from the loaded item, not at the
            // raw operand point. A failed attach throws step 2.
            if(!kArea.AttachItem(kSubscriber.SourcePoint, kSubscriber))
                throw new CSimulationException("CCombatHandler::OnItemDrop", 2);

            // The callback runs after the attach, so the item is already in the area when
            // listeners see it; they also receive the raw operand location.
            if(!SimulationComponent.OnItemDrop.Invoke(kSubscriber, kStream.pt3dLocation))
                throw new CSimulationException("CCombatHandler::OnItemDrop", 3);

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnItemPickup(CEventReader rInstruction) {
            // Pickup is the reverse of a drop: find the item in the area's cell inventory, report
            // who took it, then detach it.
            ZTOC_ITEM_PICKUP kStream = new ZTOC_ITEM_PICKUP();
            rInstruction.GetOperand(ref kStream);

            CClientArea kArea = SimulationComponent.Area; CDebugRule.Assert(kArea != null);
            CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idItem); CDebugRule.Assert(kIdentity != null);
            // The operand location is turned into a CPoint3d because the cell inventory lookup and
            // the detach are both keyed by point plus identity.
            CPoint3d kPoint = new CPoint3d(kStream.pt3dLocation); CDebugRule.Assert(kPoint != null);
            CClientAvatar kAvatar = SimulationComponent.Hero; CDebugRule.Assert(kAvatar != null);

            CClientItem kPublisher = null;
            // The item must be found at exactly this point and identity. If it is not, for example
            // because it was never attached here, the handler ends through SkipError instead of
            // throwing.
            if(!kArea.CellInventory.LookupContent(kPoint, kIdentity, ref kPublisher))
                return SkipError();

            // idAvatar names the picker. It is only wrapped as an identity for the callback and is
            // not looked up in ActorManager.
            CSimulationIdentity kUniqueKey = new CSimulationIdentity(kStream.idAvatar); CDebugRule.Assert(kUniqueKey != null);
            // The callback fires while the item is still attached, so listeners can still reach it
            // through the area; the detach follows only on success.
            if(!SimulationComponent.OnItemPickup.Invoke(kPublisher, kUniqueKey))
                throw new CSimulationException("CCombatHandler::OnItemPickup", 2);

            // The detach uses the same point and identity as the lookup, so a mismatch here would
            // mean the item moved between the two calls.
            if(!kArea.DetachItem(kPoint, kIdentity))
                throw new CSimulationException("CCombatHandler::OnItemPickup", 3);

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnItemCall(CEventReader rInstruction) {
            // Reports an item call tied to a mob; no item object is created or moved here, only
            // the callback is raised.
            ZTOC_ITEM_CALL kStream = new ZTOC_ITEM_CALL();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kMobIdentity = new CSimulationIdentity(kStream.idMob); CDebugRule.Assert(kMobIdentity != null);
            CClientMob kMob = null;
            // An unknown mob id is not an error for this handler and is routed through SkipError.
            if(!SimulationComponent.ActorManager.LookupActor(kMobIdentity, ref kMob))
                return SkipError();

            // 강제적으로 종속관계를 형성하기 때문에 문제가 없다.
            if(!IsPublish(kMob)) return SkipError();

            // The item identity is passed to the callback as-is and is never resolved against any
            // inventory.
            CSimulationIdentity kItemIdentity = new CSimulationIdentity(kStream.idItem); CDebugRule.Assert(kItemIdentity != null);

            // A callback that returns false throws step 2.
            if(!SimulationComponent.OnItemCall.Invoke(kMob, kItemIdentity))
                throw new CSimulationException("CCombatHandler::OnItemCall", 2);

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnItemKeep(CEventReader rInstruction) {
            // Creates an item and stores it in the named area's GachaInventory rather than placing
            // it in the world.
            ZTOC_ITEM_KEEP kStream = new ZTOC_ITEM_KEEP();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kAreaIdentity = new CSimulationIdentity(kStream.idArea);CDebugRule.Assert(kAreaIdentity != null);
            CClientArea kArea = null;
            // The area is found by idArea through AreaManager, not taken from
            // SimulationComponent.Area. An unknown area throws step 1 instead of being skipped.
            if(!SimulationComponent.AreaManager.LookupArea(kAreaIdentity, ref kArea))
                throw new CSimulationException("CCombatHandler::OnItemKeep", 1);

            CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idItem); CDebugRule.Assert(kIdentity != null);
            CItemStream kItemStream = new CItemStream(); CDebugRule.Assert(kItemStream != null);
            // Unlike OnItemDrop, no location, direction or socket list is copied from the operand.
            kItemStream.idxItem = kStream.idxItem; kItemStream.eCauseType = kStream.eCauseType;
            kItemStream.uLevel = kStream.uLevel; kItemStream.nNumber = kStream.nNumber;
            kItemStream.bIdentify = kStream.bIdentify;
            // Sockets are produced by GenerateSocket on the item stream instead of being read from
            // the instruction.
            kItemStream.GenerateSocket();

            CClientItem kSubscriber = SimulationComponent.ObjectFactory.CreateObject(kIdentity) as CClientItem; CDebugRule.Assert(kSubscriber != null);
            if(!kSubscriber.Load(kItemStream))
                throw new CSimulationException("CCombatHandler::OnItemKeep", 2);

            // The item is added to the area's GachaInventory. A rejected add throws step 3, after
            // the item has already been loaded.
            if(!kArea.GachaInventory.AddContent(kSubscriber))
                throw new CSimulationException("CCombatHandler::OnItemKeep", 3);

            // The callback receives only the stored item; a false result throws step 4.
            if(!SimulationComponent.OnItemKeep.Invoke(kSubscriber))
                throw new CSimulationException("CCombatHandler::OnItemKeep", 4);

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnItemPull(CEventReader rInstruction) {
            // Removes an item from an area's GachaInventory and reports it together with the item
            // data carried in the operand.
            ZTOC_ITEM_PULL kStream = new ZTOC_ITEM_PULL();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kAreaIdentity = new CSimulationIdentity(kStream.idArea); CDebugRule.Assert(kAreaIdentity != null);
            CClientArea kArea = null;
            // As in OnItemKeep, a missing area throws, with step 1.
            if(!SimulationComponent.AreaManager.LookupArea(kAreaIdentity, ref kArea))
                throw new CSimulationException("CCombatHandler::OnItemPull", 1);

            CSimulationIdentity kItemIdentity = new CSimulationIdentity(kStream.idItem); CDebugRule.Assert(kItemIdentity != null);
            CClientItem kItem = null;
            // A missing item in GachaInventory throws step 2, unlike pickups, where a missing item
            // is skipped.
            if(!kArea.GachaInventory.LookupContent<CClientItem>(kItemIdentity, out kItem))
                throw new CSimulationException("CCombatHandler::OnItemPull", 2);

            // The index is read before DeleteContent so the callback still gets the removed item's
            // index after the object is gone from the inventory.
            uint uItemIndex = kItem.ItemIndex; 
            // A failed delete throws step 3 before the callback, so listeners are never told about
            // a pull that did not remove anything.
            if(!kArea.GachaInventory.DeleteContent(kItemIdentity))
                throw new CSimulationException("CCombatHandler::OnItemPull", 3);

            // The callback gets both the index of the removed item and the operand's idxItem,
            // uLevel, nNumber and aSocket, which describe the result of the pull.
            if(!SimulationComponent.OnItemPull.Invoke(uItemIndex, kStream.idxItem, kStream.uLevel, kStream.nNumber, kStream.aSocket))
                throw new CSimulationException("CCombatHandler::OnItemPull", 4);

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnItemAuth(CEventReader rInstruction) {
            // Raises the item-auth callback for a known, published actor. No inventory changes
            // happen here.
            ZTOC_ITEM_AUTH kStream = new ZTOC_ITEM_AUTH();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kAvatarIdentity = new CSimulationIdentity(kStream.idAvatar); CDebugRule.Assert(kAvatarIdentity != null);
            CClientActor kAvatar = null;
            // The actor is resolved as CClientActor, so any actor type with this identity is
            // accepted, not only avatars.
            if(!SimulationComponent.ActorManager.LookupActor(kAvatarIdentity, ref kAvatar))
                return SkipError();

            // An actor that IsPublish rejects is skipped the same way as an unknown one.
            if(!IsPublish(kAvatar)) return SkipError();

            // This exception carries no step number because it is the only throw in the method.
            if(!SimulationComponent.OnItemAuth.Invoke(kAvatar, kStream.idxItem))
                throw new CSimulationException("CCombatHandler::OnItemAuth");

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnItemNotify(CEventReader rInstruction) {
            // Same lookup and publish gate as OnItemAuth, but the item is described by a bundle
            // instead of a bare index.
            ZTOC_ITEM_NOTIFY kStream = new ZTOC_ITEM_NOTIFY();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kAvatarIdentity = new CSimulationIdentity(kStream.idAvatar); CDebugRule.Assert(kAvatarIdentity != null);
            CClientActor kAvatar = null;
            if(!SimulationComponent.ActorManager.LookupActor(kAvatarIdentity, ref kAvatar))
                return SkipError();

            if(!IsPublish(kAvatar)) return SkipError();

            // The bundle packs idxItem, uLevel and nNumber from the operand; no client item object
            // is created.
            CItemBundle kBundle = new CItemBundle(kStream.idxItem, kStream.uLevel, kStream.nNumber);
            if(!SimulationComponent.OnItemNotify.Invoke(kAvatar, kBundle))
                throw new CSimulationException("CCombatHandler::OnItemNotify");

            return true;
        }
        #endregion

        #region ChestHandler
        //-------------------------------------------------------------------------------------
        public bool OnChestGain(CEventReader rInstruction) {
            // Creates a chest object and stores it in the hero's ChestInventory. No actor lookup
            // is done, so it always applies to the hero.
            ZTOC_CHEST_GAIN kStream = new ZTOC_CHEST_GAIN();
            rInstruction.GetOperand(ref kStream);

            CClientAvatar kHero = SimulationComponent.Hero; CDebugRule.Assert(kHero != null);
            CSimulationIdentity kChestIdentity = new CSimulationIdentity(kStream.idChest); CDebugRule.Assert(kChestIdentity != null);

            CChestStream kChestStream = new CChestStream(); CDebugRule.Assert(kChestStream != null);
            // Only idxArea and idxItem go into the chest stream.
            kChestStream.idxArea = kStream.idxArea; kChestStream.idxItem = kStream.idxItem;

            CClientChest kChest = SimulationComponent.ObjectFactory.CreateObject(kChestIdentity) as CClientChest; CDebugRule.Assert(kChest != null);
            // A failed chest Load returns CDebugRule.ErrorReturn(false) instead of throwing, the
            // only Load failure in this class handled that way.
            if(!kChest.Load(kChestStream)) return CDebugRule.ErrorReturn(false);

            // A rejected add throws step 1; the loaded chest object is then not stored anywhere by
            // this method.
            if(!kHero.ChestInventory.AddContent(kChest))
                throw new CSimulationException("CCombatHandler::OnChestGain", 1);

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnChestTear(CEventReader rInstruction) {
            // Removes a chest from the hero's ChestInventory by identity. A chest that is not
            // found makes DeleteContent fail, which throws step 1.
            ZTOC_CHEST_TEAR kStream = new ZTOC_CHEST_TEAR();
            rInstruction.GetOperand(ref kStream);

            CClientAvatar kHero = SimulationComponent.Hero; CDebugRule.Assert(kHero != null);
            CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idChest); CDebugRule.Assert(kIdentity != null);

            if(!kHero.ChestInventory.DeleteContent(kIdentity))
                throw new CSimulationException("CCombatHandler::OnChestTear", 1);

            return true;
        }
        #endregion

        #region CooltimeHandler
        //-------------------------------------------------------------------------------------
        public bool OnCooltimeActive(CEventReader rInstruction) {
            // Starts a cooldown on the hero: build a cooltime object and add it to the hero's
            // CooltimeInventory.
            ZTOC_COOLTIME_ACTIVE kStream = new ZTOC_COOLTIME_ACTIVE();
            rInstruction.GetOperand(ref kStream);

            CClientAvatar kHero = SimulationComponent.Hero; CDebugRule.Assert(kHero != null);
            CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idCooltime); CDebugRule.Assert(kIdentity != null);
            CCooltimeStream kCooltimeStream = new CCooltimeStream(); CDebugRule.Assert(kCooltimeStream != null);
            // The countdown in seconds is turned into an absolute deadline from Timer.Now. For
            // example, uCountdown 30 read at time T gives dtTarget T plus 30 seconds; a countdown
            // of 0 gives a deadline of now.
            kCooltimeStream.idxCooltime = kStream.idxCooltime; kCooltimeStream.dtTarget = Timer.Now.AddSeconds(kStream.uCountdown);

            CClientCooltime kCooltime = SimulationComponent.ObjectFactory.CreateObject(kIdentity) as CClientCooltime; CDebugRule.Assert(kCooltime != null);
            // A failed Load throws step 1 before the cooltime is added.
            if(!kCooltime.Load(kCooltimeStream))
                throw new CSimulationException("CCombatHandler::OnCooltimeActive", 1);

            // The add must succeed, so activating an identity that is already stored depends on
            // how CooltimeInventory.AddContent treats duplicates.
            if(!kHero.CooltimeInventory.AddContent(kCooltime))
                throw new CSimulationException("CCombatHandler::OnCooltimeActive", 2);

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnCooltimeReactive(CEventReader rInstruction) {
            // Restarts an existing cooldown by reloading the stored object instead of creating a
            // new one.
            ZTOC_COOLTIME_REACTIVE kStream = new ZTOC_COOLTIME_REACTIVE();
            rInstruction.GetOperand(ref kStream);

            CClientAvatar kHero = SimulationComponent.Hero; CDebugRule.Assert(kHero != null);
            CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idCooltime); CDebugRule.Assert(kIdentity != null);
            CClientCooltime kCooltime = null;
            // The cooltime must already exist; unlike actor lookups, a missing one throws step 1.
            if(!kHero.CooltimeInventory.LookupContent(kIdentity, out kCooltime))
                throw new CSimulationException("CCombatHandler::OnCooltimeReactive", 1);

            CCooltimeStream kCooltimeStream = new CCooltimeStream(); CDebugRule.Assert(kCooltimeStream != null);
            // A fresh stream is built with the same deadline rule as OnCooltimeActive, so the
            // target time is recalculated from Timer.Now.
            kCooltimeStream.idxCooltime = kStream.idxCooltime; kCooltimeStream.dtTarget = Timer.Now.AddSeconds(kStream.uCountdown);
            // Load is called on the stored object, which keeps its inventory entry and applies the
            // new index and deadline.
            if(!kCooltime.Load(kCooltimeStream))
                throw new CSimulationException("CCombatHandler::OnCooltimeReactive", 2);

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnCooltimeInactive(CEventReader rInstruction) {
            // Ends a cooldown by deleting it from the hero's CooltimeInventory. A missing identity
            // makes the delete fail and throws.
            ZTOC_COOLTIME_INACTIVE kStream = new ZTOC_COOLTIME_INACTIVE();
            rInstruction.GetOperand(ref kStream);

            CClientAvatar kHero = SimulationComponent.Hero; CDebugRule.Assert(kHero != null);
            CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idCooltime); CDebugRule.Assert(kIdentity != null);
            if(!kHero.CooltimeInventory.DeleteContent(kIdentity))
                throw new CSimulationException("CCombatHandler::OnCooltimeInactive");

            return true;
        }
        #endregion

        #region DynashotHandler
        //-------------------------------------------------------------------------------------
        public bool OnDynashotActive(CEventReader rInstruction) {
            // Adds a timed ability effect (dynashot) to a target actor and reports caster and
            // target to listeners.
            ZTOC_DYNASHOT_ACTIVE kStream = new ZTOC_DYNASHOT_ACTIVE();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kTargetIdentity = new CSimulationIdentity(kStream.idTarget); CDebugRule.Assert(kTargetIdentity != null);
            CSimulationIdentity kCasterIdentity = new CSimulationIdentity(kStream.idCaster); CDebugRule.Assert(kCasterIdentity != null);
            CClientActor kTarget = null;
            // Only the target must exist; a missing target goes through SkipError before anything
            // is created.
            if(!SimulationComponent.ActorManager.LookupActor(kTargetIdentity, ref kTarget))
                return SkipError();

            // A target that IsPublish rejects is ignored without SkipError: the method still
            // returns true.
            if(IsPublish(kTarget))
            {
                CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idDynashot); CDebugRule.Assert(kIdentity != null);
                CDynashotStream kDynashotStream = new CDynashotStream(); CDebugRule.Assert(kDynashotStream != null);
                kDynashotStream.idxAbility = kStream.idxAbility; kDynashotStream.eSortType = kStream.eSortType;
                // The effect's deadline is Timer.Now plus uCountdown seconds, the same rule the
                // cooltime handlers use.
                kDynashotStream.eAbilityType = kStream.eAbilityType; kDynashotStream.dtTarget = Timer.Now.AddSeconds(kStream.uCountdown);

                // The object is created and loaded before the duplicate check below, so a
                // duplicate is built and then dropped.
                CClientDynashot kSubscriber = SimulationComponent.ObjectFactory.CreateObject(kIdentity) as CClientDynashot; CDebugRule.Assert(kSubscriber != null);
                // A failed Load throws step 1.
                if(!kSubscriber.Load(kDynashotStream))
                    throw new CSimulationException("CCombatHandler::OnDynashotActive", 1);

                // 장기간의 Dynashot을 설정하면서, 서버의 반응시간에서 문제가 발생할 수 있다고 판단하여, 
                // 일단 설정됐기 때문에 duplicate에 대한 조건을 살펴보고, 겹치면 넘어간다.
                if(kTarget.DynashotInventory.IsExistContent(kIdentity)) return SkipError();

                // A failed add throws step 2. Reaching this point means the identity was not yet
                // in the target's inventory.
                if(!kTarget.DynashotInventory.AddContent(kSubscriber))
                    throw new CSimulationException("CCombatHandler::OnDynashotActive", 2);

                CClientActor kCaster = null;
                // The caster lookup result is ignored. If the caster is unknown, kCaster stays
                // null and the callback receives a null caster.
                if(!SimulationComponent.ActorManager.LookupActor(kCasterIdentity, ref kCaster)) { }

                // The trailing true separates a fresh activation from OnDynashotReactive, which
                // calls this same callback with false and a null caster.
                if(!SimulationComponent.OnDynashotActive.Invoke(kCaster, kTarget, kIdentity, kStream.idxAbility, 
                    kStream.eSortType, kStream.eAbilityType, true))
                    throw new CSimulationException("CCombatHandler::OnDynashotActive", 3);
            }

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnDynashotReactive(CEventReader rInstruction) {
            // Refreshes the deadline of a dynashot the target already holds.
            ZTOC_DYNASHOT_REACTIVE kStream = new ZTOC_DYNASHOT_REACTIVE();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kTargetIdentity = new CSimulationIdentity(kStream.idTarget); CDebugRule.Assert(kTargetIdentity != null);
            CClientActor kTarget = null;
            if(!SimulationComponent.ActorManager.LookupActor(kTargetIdentity, ref kTarget))
                return SkipError();

            // As in OnDynashotActive, an unpublished target returns true silently.
            if(IsPublish(kTarget))
            {
                CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idDynashot); CDebugRule.Assert(kIdentity != null);
                CClientDynashot kSubscriber = null;
                // An unknown dynashot id is skipped, not thrown, so a refresh that arrives after
                // the effect was removed is tolerated.
                if(!kTarget.DynashotInventory.LookupContent(kIdentity, out kSubscriber))
                    return SkipError();

                // Only TargetTime is reset, to Timer.Now plus uCountdown seconds; index, sort and
                // ability types stay as first loaded.
                kSubscriber.TargetTime = Timer.Now.AddSeconds(kStream.uCountdown);

                // The refresh is reported through OnDynashotActive using the stored object's
                // values, a null caster and false.
                if(!SimulationComponent.OnDynashotActive.Invoke(null, kTarget, kIdentity, 
                    kSubscriber.AbilityIndex, kSubscriber.SortType, kSubscriber.AbilityType, false))
                    throw new CSimulationException("CCombatHandler::OnDynashotReactive", 2);
            }

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnDynashotInactive(CEventReader rInstruction) {
            // Removes a dynashot from a target and raises the inactive callback, but only if the
            // effect is present.
            ZTOC_DYNASHOT_INACTIVE kStream = new ZTOC_DYNASHOT_INACTIVE();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kTargetIdentity = new CSimulationIdentity(kStream.idTarget); CDebugRule.Assert(kTargetIdentity != null);
            CClientActor kTarget = null;
            if(!SimulationComponent.ActorManager.LookupActor(kTargetIdentity, ref kTarget))
                return SkipError();

            if(IsPublish(kTarget))
            {
                CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idDynashot); CDebugRule.Assert(kIdentity != null);
                // A dynashot that is already gone is not an error: the method returns true without
                // deleting or calling back.
                if(kTarget.DynashotInventory.IsExistContent(kIdentity))
                {
                    // The delete happens before the callback, so listeners see the target without
                    // the effect. A failed delete throws step 2.
                    if(!kTarget.DynashotInventory.DeleteContent(kIdentity))
                        throw new CSimulationException("CCombatHandler::OnDynashotInactive", 2);

                    // A false callback result throws step 3, after the effect has already been
                    // removed.
                    if(!SimulationComponent.OnDynashotInactive.Invoke(kTarget, kIdentity))
                        throw new CSimulationException("CCombatHandler::OnDynashotInactive", 3);
                }
            }

            return true;
        }
        #endregion

        #region AgroHandler
        //-------------------------------------------------------------------------------------
        public bool OnAgroAttach(CEventReader rInstruction) {
            // Records that a mob has a new enemy entry, holding the target identity and agro
            // value, in the mob's EnemyInventory.
            ZTOC_AGRO_ATTACH kStream = new ZTOC_AGRO_ATTACH();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kSourceIdentity = new CSimulationIdentity(kStream.idSource); CDebugRule.Assert(kSourceIdentity != null);

            CClientMob kSource = null;
            // The source must be a known CClientMob; an unknown one is skipped.
            if(!SimulationComponent.ActorManager.LookupActor(kSourceIdentity, ref kSource))
                return SkipError();

            // These agro handlers gate on IsSpawn instead of IsPublish. A mob that is not spawned
            // ignores the message and returns true.
            if(kSource.IsSpawn)
            {
                CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idEnemy); CDebugRule.Assert(kIdentity != null);
                CEnemyStream kEnemyStream = new CEnemyStream(); CDebugRule.Assert(kEnemyStream != null);
                // The enemy stream carries the target's identity and the agro amount from the
                // operand.
                kEnemyStream.kTargetIdentity = new CSimulationIdentity(kStream.idTarget); kEnemyStream.uAgro = kStream.uAgro;

                CClientEnemy kSubscriber = SimulationComponent.ObjectFactory.CreateObject(kIdentity) as CClientEnemy; CDebugRule.Assert(kSubscriber != null);
                // A failed Load throws step 1.
                if(!kSubscriber.Load(kEnemyStream))
                    throw new CSimulationException("CCombatHandler::OnAgroAttach", 1);

                // A rejected add throws step 2; use OnAgroUpdate for entries that may already
                // exist.
                if(!kSource.EnemyInventory.AddContent(kSubscriber))
                    throw new CSimulationException("CCombatHandler::OnAgroAttach", 2);
            }

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnAgroDetach(CEventReader rInstruction) {
            // Removes one enemy entry from a spawned mob's EnemyInventory.
            ZTOC_AGRO_DETACH kStream = new ZTOC_AGRO_DETACH();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kSourceIdentity = new CSimulationIdentity(kStream.idSource); CDebugRule.Assert(kSourceIdentity != null);

            CClientMob kSource = null;
            if(!SimulationComponent.ActorManager.LookupActor(kSourceIdentity, ref kSource))
                return SkipError();

            if(kSource.IsSpawn)
            {
                CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idEnemy); CDebugRule.Assert(kIdentity != null);
                // The entry must exist: a failed delete throws, unlike OnDynashotInactive, which
                // checks first.
                if(!kSource.EnemyInventory.DeleteContent(kIdentity))
                    throw new CSimulationException("CCombatHandler::OnAgroDetach");
            }

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnAgroUpdate(CEventReader rInstruction) {
            // Inserts or refreshes a mob's enemy entry, so it works whether or not OnAgroAttach
            // came first.
            ZTOC_AGRO_UPDATE kStream = new ZTOC_AGRO_UPDATE();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kSourceIdentity = new CSimulationIdentity(kStream.idSource); CDebugRule.Assert(kSourceIdentity != null);

            CClientMob kSource = null;
            if(!SimulationComponent.ActorManager.LookupActor(kSourceIdentity, ref kSource))
                return SkipError();

            if(kSource.IsSpawn)
            {
                CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idEnemy); CDebugRule.Assert(kIdentity != null);
                CEnemyStream kEnemyStream = new CEnemyStream(); CDebugRule.Assert(kEnemyStream != null);
                // The same stream is used for both branches below: it loads a new entry or reloads
                // an existing one.
                kEnemyStream.kTargetIdentity = new CSimulationIdentity(kStream.idTarget); kEnemyStream.uAgro = kStream.uAgro;

                CClientEnemy kSubscriber = null;
                // A missing entry is created, loaded and added, throwing steps 1 and 2 on failure.
                if(!kSource.EnemyInventory.LookupContent(kIdentity, out kSubscriber))
                {
                    kSubscriber = SimulationComponent.ObjectFactory.CreateObject(kIdentity) as CClientEnemy; CDebugRule.Assert(kSubscriber != null);
                    if(!kSubscriber.Load(kEnemyStream))
                        throw new CSimulationException("CCombatHandler::OnAgroUpdate", 1);

                    if(!kSource.EnemyInventory.AddContent(kSubscriber))
                        throw new CSimulationException("CCombatHandler::OnAgroUpdate", 2);
                }
                else
                {
                    // 업데이트된 정보만 갱신된 상황
                    if(!kSubscriber.Load(kEnemyStream)) return CDebugRule.ErrorReturn(false);
                }
            }

            return true;
        }
        #endregion

        //-------------------------------------------------------------------------------------
        public bool OnPvpInfo(CEventReader rInstruction) {
            // Passes the whole PVP info operand to the callback. The callback's result is not
            // checked, so this always returns true.
            ZTOC_PVP_INFO kStream = new ZTOC_PVP_INFO();
            rInstruction.GetOperand(ref kStream);

            SimulationComponent.OnPvpInfo.Invoke(kStream);

            return true;
        }

        #region AvatarHandler
        //-------------------------------------------------------------------------------------
        public bool OnAvatarGain(CEventReader rInstruction) {
            // Applies the hero's new experience value and reports the change in experience.
            ZTOC_AVATAR_GAIN kStream = new ZTOC_AVATAR_GAIN();
            rInstruction.GetOperand(ref kStream);

            CClientAvatar kHero = SimulationComponent.Hero; CDebugRule.Assert(kHero != null);
            // The change is computed before SetPoint overwrites the current value. For example,
            // current 1200 and new 1500 give +300, and a new value of 1000 gives -200.
            int nXp = kStream.sXp.uCurrent - kHero.Xp.Current;
            // This reads SimulationComponent.Hero again; it is the same object checked just above.
            SimulationComponent.Hero.Xp.SetPoint(kStream.sXp);

            // @info : 경험치 획득 또는 소실연출
            if(!SimulationComponent.OnAvatarGain.Invoke(nXp))
                throw new CSimulationException("CCombatHandler::OnAvatarGain");

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnAvatarGrow(CEventReader rInstruction) {
            // Applies a level-up snapshot to a published avatar and, if that avatar is the hero,
            // advances mission progress.
            ZTOC_AVATAR_GROW kStream = new ZTOC_AVATAR_GROW();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kAvatarIdentity = new CSimulationIdentity(kStream.idAvatar); CDebugRule.Assert(kAvatarIdentity != null);
            CClientAvatar kAvatar = null;
            if(!SimulationComponent.ActorManager.LookupActor(kAvatarIdentity, ref kAvatar))
                return SkipError();

            if(!IsPublish(kAvatar)) return SkipError();

            // Level and the Xp, Hp and Mp points are all replaced from the operand; nothing is
            // added to the old values.
            kAvatar.Level = kStream.uLevel;
            kAvatar.Xp.SetPoint(kStream.sXp);
            kAvatar.Hp.SetPoint(kStream.sHp);
            kAvatar.Mp.SetPoint(kStream.sMp);
            
            // The promote callback runs for every published avatar, before the hero-only mission
            // steps, and a false result throws step 2.
            if(!SimulationComponent.OnAvatarPromote.Invoke(kAvatarIdentity))
                throw new CSimulationException("CCombatHandler::OnAvatarGrow", 2);

            CClientAvatar kHero = SimulationComponent.Hero; CDebugRule.Assert(kHero != null);
            // Only the hero's own level-up counts for missions: the identity is compared with the
            // hero's Self.
            if(kHero.Self.IsSame(kAvatarIdentity))
            {
                CClientLand kLand = SimulationComponent.Land; CDebugRule.Assert(kLand != null);
                // Mission progress uses the avatar's kind index and the level just assigned. A
                // failure throws step 3 before anything is sent.
                if(!kLand.MissionInventory.PerformAvatarGrow(kAvatarIdentity, kAvatar.KindIndex, kAvatar.Level))
                    throw new CSimulationException("CCombatHandler::OnAvatarGrow", 3);

                // The mission update is sent with the operand's level, which equals kAvatar.Level
                // after the assignment above.
                if(!SimulationComponent.SendAvatarMission(kAvatarIdentity, kStream.uLevel))
                    throw new CSimulationException("CCombatHandler::OnAvatarGrow", 4);
            }

            return true;
        }

        /// <summary>
        /// Restores a published avatar after death from a full snapshot: level, Xp, Hp, Mp, Lp, the
        /// two speed values and condition.
        /// </summary>
        public bool OnAvatarRevival(CEventReader rInstruction)
        {
            ZTOC_AVATAR_REVIVAL kStream = new ZTOC_AVATAR_REVIVAL();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kAvatarIdentity = new CSimulationIdentity(kStream.idTarget); CDebugRule.Assert(kAvatarIdentity != null);
            CClientAvatar kAvatar = null;
            if (!SimulationComponent.ActorManager.LookupActor(kAvatarIdentity, ref kAvatar))
                return SkipError();

            if (!IsPublish(kAvatar)) return SkipError();

            // Unlike OnAvatarGrow, Lp and the TAS and TDS speed values are also replaced here.
            kAvatar.Level = kStream.uLevel;
            kAvatar.Xp.SetPoint(kStream.sXp);
            kAvatar.Hp.SetPoint(kStream.sHp);
            kAvatar.Mp.SetPoint(kStream.sMp);
            kAvatar.Lp.SetPoint(kStream.sLp);
            kAvatar.Speed.TAS = kStream.fTAS;
            kAvatar.Speed.TDS = kStream.fTDS;
            // The condition is set back to health here, the reverse of the death state set in
            // OnCombatDeath.
            kAvatar.ConditionType = CONDITION_TYPE.CONDITION_HEALTH;

            // idSource is passed to the callback as the killer identity next to the revived
            // avatar; it is not looked up.
            CSimulationIdentity kKillerIdentity = new CSimulationIdentity(kStream.idSource); CDebugRule.Assert(kKillerIdentity != null);
            if (!SimulationComponent.OnAvatarRevival.Invoke(kKillerIdentity, kAvatarIdentity))
                throw new CSimulationException("CCombatHandler::OnAvatarRevival", 2);

            return true;
        }
    
        //-------------------------------------------------------------------------------------
        public bool OnAvatarTeleport(CEventReader rInstruction) {
            // Moves the hero to a new location and direction. The hero is used directly and no
            // avatar id is read.
            ZTOC_AVATAR_TELEPORT kStream = new ZTOC_AVATAR_TELEPORT();
            rInstruction.GetOperand(ref kStream);

            CClientAvatar kHero = SimulationComponent.Hero; CDebugRule.Assert(kHero != null);
            // The same point is passed as both location arguments, which is the same shape
            // OnMoveStop uses for a stationary actor.
            kHero.Location.SetLocation(kStream.pt3dLocation, kStream.pt3dLocation, kStream.fDirection);

            // A false callback result throws, after the hero's location has already changed.
            if(!SimulationComponent.OnAvatarTeleport.Invoke(kHero))
                throw new CSimulationException("CCombatHandler::OnAvatarTeleport");

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnAvatarKill(CEventReader rInstruction) {
            // Stores a published avatar's kill count; no callback is raised.
            ZTOC_AVATAR_KILL kStream = new ZTOC_AVATAR_KILL();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idSource); CDebugRule.Assert(kIdentity != null);
            CClientAvatar kAvatar = null;
            if(!SimulationComponent.ActorManager.LookupActor(kIdentity, ref kAvatar))
                return SkipError();

            if(!IsPublish(kAvatar)) return SkipError();

            // The count is overwritten with the operand's nKill, not incremented.
            kAvatar.KillNumber = kStream.nKill;

            return true;
        }
        #endregion

        #region MobHandler
        //-------------------------------------------------------------------------------------
        public bool OnMobWander(CEventReader rInstruction) {
            // Passes a wander instruction to the callback for a known, published mob; mob state is
            // not changed here.
            ZTOC_MOB_WANDER kStream = new ZTOC_MOB_WANDER();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idMob); CDebugRule.Assert(kIdentity != null);
            CClientMob kMob = null;
            if(!SimulationComponent.ActorManager.LookupActor(kIdentity, ref kMob)) 
                return SkipError();

            // An unpublished mob is skipped through SkipError.
            if(!IsPublish(kMob)) return SkipError();

            // A false callback result throws step 2.
            if(!SimulationComponent.OnMobWander.Invoke(kMob, kStream))
                throw new CSimulationException("CCombatHandler::OnMobWander", 2);


            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnMobTalk(CEventReader rInstruction) {
            // Unlike the other handlers, this operand is filled by its own Deserialize from the
            // reader's Buffer instead of GetOperand.
            ZTOC_MOB_TALK kStream = new ZTOC_MOB_TALK();
            kStream.Deserialize(rInstruction.Buffer);

            CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idMob); CDebugRule.Assert(kIdentity != null);
            CClientMob kMob = null;
            if(!SimulationComponent.ActorManager.LookupActor(kIdentity, ref kMob))
                return SkipError();

            // Same publish gate as the other mob handlers; the whole decoded operand goes to the
            // callback.
            if(!IsPublish(kMob)) return SkipError();

            // @info : reutin mission indication
            if(!SimulationComponent.OnMobTalk.Invoke(kMob, kStream))
                throw new CSimulationException("CCombatHandler::OnMobTalk");

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnMobManager(CEventReader rInstruction) {
            // Reports the owner identity of a mob to listeners.
            ZTOC_MOB_MANAGER kStream = new ZTOC_MOB_MANAGER();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kMobIdentity = new CSimulationIdentity(kStream.idMob); CDebugRule.Assert(kMobIdentity != null);
            // The mob is resolved as CClientActor, so any actor type with this id passes the
            // lookup.
            CClientActor kMob = null;
            if(!SimulationComponent.ActorManager.LookupActor(kMobIdentity, ref kMob))
                return SkipError();

            if(!IsPublish(kMob)) return SkipError();

            // @info : reutin mission indication
            CSimulationIdentity kAvatarIdentity = new CSimulationIdentity(kStream.idOwner);CDebugRule.Assert(kAvatarIdentity != null);
            // The owner identity from idOwner is passed as-is and is not resolved; a false result
            // throws step 2.
            if(!SimulationComponent.OnMobManager.Invoke(kMob, kAvatarIdentity))
                throw new CSimulationException("CCombatHandler::OnMobManager", 2);

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnMobRetarget(CEventReader rInstruction) {
            // Clears a mob's agro state when it changes target.
            ZTOC_MOB_RETARGET kStream = new ZTOC_MOB_RETARGET();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idMob); CDebugRule.Assert(kIdentity != null);
            CClientMob kMob = null;
            // An unknown mob is skipped before the publish and ClearAgro check.
            if(!SimulationComponent.ActorManager.LookupActor(kIdentity, ref kMob))
                return SkipError();

            // Agro가 종결, 기존 Agro가 삭제되었으니 초기화
            if(IsPublish(kMob) && !kMob.EnemyInventory.ClearAgro())
                throw new CSimulationException("CCombatHandler::OnMobRetarget");

            // For an unpublished mob the check short-circuits, ClearAgro is never called and the
            // method returns true.
            return true;
        }
        #endregion

        #region MoveHandler
        //-------------------------------------------------------------------------------------
        public bool OnMovePoint(CEventReader rInstruction) {
            // The move handlers share one order: look up the actor, require IsPublish, update its
            // location, let the area refresh its placement, then raise the callback.
            ZTOC_MOVE_POINT kStream = new ZTOC_MOVE_POINT();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idSource); CDebugRule.Assert(kIdentity != null);
            CClientActor kSubscriber = null;
            if(!SimulationComponent.ActorManager.LookupActor(kIdentity, ref kSubscriber))
                return SkipError();

            if(!IsPublish(kSubscriber)) return SkipError();

            // Source, target and direction are all taken from the operand, replacing any move the
            // actor already had.
            kSubscriber.Location.SetLocation(kStream.pt3dSource, kStream.pt3dTarget, kStream.fDirection);

            // TeleportSubscriber runs after the location is set, so the area works from the new
            // position; a failure throws step 1.
            if(IsPublish(kSubscriber) && !SimulationComponent.Area.TeleportSubscriber(kIdentity))
                throw new CSimulationException("CCombatHandler::OnMovePoint", 1);

            // This callback receives only the operand, not the actor.
            if(!SimulationComponent.OnMovePoint.Invoke(kStream))
                throw new CSimulationException("CCombatHandler::OnMovePoint", 2);

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnMoveTarget(CEventReader rInstruction) {
            // Same flow as OnMovePoint, except that the callback also receives the resolved actor.
            ZTOC_MOVE_TARGET kStream = new ZTOC_MOVE_TARGET();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idSource); CDebugRule.Assert(kIdentity != null);
            CClientActor kSubscriber = null;
            if(!SimulationComponent.ActorManager.LookupActor(kIdentity, ref kSubscriber))
                return SkipError();

            if(!IsPublish(kSubscriber)) return SkipError();

            // The location is replaced from the operand's source, target and direction.
            kSubscriber.Location.SetLocation(kStream.pt3dSource, kStream.pt3dTarget, kStream.fDirection);

            if(IsPublish(kSubscriber) && !SimulationComponent.Area.TeleportSubscriber(kIdentity))
                throw new CSimulationException("CCombatHandler::OnMoveTarget", 1);

            if(!SimulationComponent.OnMoveTarget.Invoke(kSubscriber, kStream))
                throw new CSimulationException("CCombatHandler::OnMoveTarget", 2);

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnMoveUpdate(CEventReader rInstruction) {
            // Same flow as OnMoveTarget, but only the points are updated and the actor's direction
            // is left as it was.
            ZTOC_MOVE_UPDATE kStream = new ZTOC_MOVE_UPDATE();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idSource); CDebugRule.Assert(kIdentity != null);
            CClientActor kSubscriber = null;
            if(!SimulationComponent.ActorManager.LookupActor(kIdentity, ref kSubscriber))
                return SkipError();

            if(!IsPublish(kSubscriber)) return SkipError();

            // SetPoint takes only source and target, so fDirection is not part of this update.
            kSubscriber.Location.SetPoint(kStream.pt3dSource, kStream.pt3dTarget);

            // A failed area update throws step 1, after the location has already changed.
            if(IsPublish(kSubscriber) && !SimulationComponent.Area.TeleportSubscriber(kIdentity))
                throw new CSimulationException("CCombatHandler::OnMoveUpdate", 1);

            if(!SimulationComponent.OnMoveUpdate.Invoke(kSubscriber, kStream))
                throw new CSimulationException("CCombatHandler::OnMoveUpdate", 2);

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnMoveStop(CEventReader rInstruction) {
            // Stops an actor in place and records its facing.
            ZTOC_MOVE_STOP kStream = new ZTOC_MOVE_STOP();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idSource); CDebugRule.Assert(kIdentity != null);
            CClientActor kSubscriber = null;
            if(!SimulationComponent.ActorManager.LookupActor(kIdentity, ref kSubscriber))
                return SkipError();

            if(!IsPublish(kSubscriber)) return SkipError();

            // Passing pt3dSource as both points leaves the actor with no distance left to travel
            // from its source.
            kSubscriber.Location.SetLocation(kStream.pt3dSource, kStream.pt3dSource, kStream.fDirection);

            if(IsPublish(kSubscriber) && !SimulationComponent.Area.TeleportSubscriber(kIdentity))
                throw new CSimulationException("CCombatHandler::OnMoveStop", 1);

            // A false callback result throws step 2.
            if(!SimulationComponent.OnMoveStop.Invoke(kStream))
                throw new CSimulationException("CCombatHandler::OnMoveStop", 2);

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnMoveError(CEventReader rInstruction) {
            // Removes the actor named by idGhost from the area and from ActorManager, without any
            // lookup first.
            ZTOC_MOVE_ERROR kStream = new ZTOC_MOVE_ERROR();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idGhost); CDebugRule.Assert(kIdentity != null);
            // The area entry is deleted first. If it fails, step 1 throws and the actor stays
            // registered in ActorManager.
            if(!SimulationComponent.Area.DeleteSubscriber(kIdentity))
                throw new CSimulationException("CCombatHandler::OnMoveError", 1);

            // Deleting an actor that is not registered fails and throws step 2.
            if(!SimulationComponent.ActorManager.DeleteActor(kIdentity))
                throw new CSimulationException("CCombatHandler::OnMoveError", 2);

            return true;
        }
        #endregion

        #region CombatHandler
        //-------------------------------------------------------------------------------------
        public bool OnCombatAttack(CEventReader rInstruction) {
            // Records an attacker's position and facing, then raises the attack callback.
            ZTOC_COMBAT_ATTACK kStream = new ZTOC_COMBAT_ATTACK();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idSource); CDebugRule.Assert(kIdentity != null);
            CClientActor kSubscriber = null;
            if(!SimulationComponent.ActorManager.LookupActor(kIdentity, ref kSubscriber))
                return SkipError();

            // An unpublished attacker returns true without any update.
            if(IsPublish(kSubscriber))
            {
                // Only the source point and direction change; any target point already set on the
                // location is left alone.
                kSubscriber.Location.SetSourcePoint(kStream.pt3dPoint);
                kSubscriber.Location.Direction = kStream.fDirection;

                if(!SimulationComponent.OnCombatAttack.Invoke(kSubscriber, kStream))
                    throw new CSimulationException("CCombatHandler::OnCombatAttack");
            }

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnCombatDefence(CEventReader rInstruction) {
            // Forwards a defence operand with no lookup. A false callback result goes through
            // SkipError instead of throwing.
            ZTOC_COMBAT_DEFENCE kStream = new ZTOC_COMBAT_DEFENCE();
            rInstruction.GetOperand(ref kStream);

            if(!SimulationComponent.OnCombatDefence.Invoke(kStream))
                return SkipError();

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnCombatDamage(CEventReader rInstruction) {
            // Applies a damage result to the source actor's Hp and, for mobs hitting the hero,
            // records mission progress.
            ZTOC_COMBAT_DAMAGE kStream = new ZTOC_COMBAT_DAMAGE();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idSource); CDebugRule.Assert(kIdentity != null);
            CClientActor kSubscriber = null;
            if(!SimulationComponent.ActorManager.LookupActor(kIdentity, ref kSubscriber))
                return SkipError();

            if(IsPublish(kSubscriber))
            {
                // Hp is replaced from the operand before the callback, so listeners read the new
                // value.
                kSubscriber.Hp.SetPoint(kStream.sHp);

                if(!SimulationComponent.OnCombatDamage.Invoke(kStream))
                    throw new CSimulationException("CCombatHandler::OnCombatDamage", 1);

                // Mission tracking applies only when the source is a MOB, and only when idTarget
                // equals the hero's raw identity.
                if(kSubscriber.Self.Type == SOB_TYPE.MOB)
                {
                    CClientLand kLand = SimulationComponent.Land; CDebugRule.Assert(kLand != null);
                    CClientAvatar kHero = SimulationComponent.Hero; CDebugRule.Assert(kHero != null);
                    CSimulationIdentity kTarget = new CSimulationIdentity(kStream.idTarget);CDebugRule.Assert(kTarget != null);
                    if(kHero.Self.Identity == kStream.idTarget)
                    {
                        // Two PerformMobHitting overloads run: first with the kind index alone
                        // (step 3), then with the hero's Self as well (step 4).
                        if(!kLand.MissionInventory.PerformMobHitting(kSubscriber.KindIndex))
                            throw new CSimulationException("CCombatHandler::OnCombatDamage", 3);

                        if(!kLand.MissionInventory.PerformMobHitting(kHero.Self, kSubscriber.KindIndex))
                            throw new CSimulationException("CCombatHandler::OnCombatDamage", 4);
                    }
                }
            }

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnCombatDeath(CEventReader rInstruction) {
            // Puts the source actor into the death state, then records hunting progress when a
            // mob's death involves the hero or a friend.
            ZTOC_COMBAT_DEATH kStream = new ZTOC_COMBAT_DEATH();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kIdentity = new CSimulationIdentity(kStream.idSource); CDebugRule.Assert(kIdentity != null);
            CClientActor kSubscriber = null;
            if(!SimulationComponent.ActorManager.LookupActor(kIdentity, ref kSubscriber))
                return SkipError();

            if(IsPublish(kSubscriber))
            {
                // Hp and Mp go to 0, the condition becomes death and every dynashot is removed,
                // all before the death callback.
                kSubscriber.Hp.Current = 0;
                kSubscriber.Mp.Current = 0;
                kSubscriber.ConditionType = CONDITION_TYPE.CONDITION_DEATH;
                kSubscriber.DynashotInventory.RemoveContent(); // @info : 무조건 Dynashot들을 파괴한다.

                // A false callback result throws step 1; the actor is already marked dead at that
                // point.
                if(!SimulationComponent.OnCombatDeath.Invoke(kStream))
                    throw new CSimulationException("CCombatHandler::OnCombatDeath", 1);

                if(kSubscriber.Self.Type == SOB_TYPE.MOB)
                {
                    CClientLand kLand = SimulationComponent.Land; CDebugRule.Assert(kLand != null);
                    CClientAvatar kHero = SimulationComponent.Hero; CDebugRule.Assert(kHero != null);
                    CSimulationIdentity kTarget = new CSimulationIdentity(kStream.idTarget);CDebugRule.Assert(kTarget != null);

                    // Progress counts when idTarget is the hero or a friend that FriendInventory
                    // marks as of interest. For example, a MOB death whose idTarget equals the
                    // hero's identity runs all four mission calls, which throw steps 2 to 5 in
                    // order.
                    if (kHero.Self.Identity == kStream.idTarget || kLand.FriendInventory.IsInterestFriend(kTarget))
                    {
                        // mission
                        if(!kLand.MissionInventory.PerformMobHunting(kSubscriber.KindIndex))
                            throw new CSimulationException("CCombatHandler::OnCombatDeath", 2);

                        // mission
                        if(!kLand.MissionInventory.PerformMobHunting(kHero.Self, kSubscriber.KindIndex))
                            throw new CSimulationException("CCombatHandler::OnCombatDeath", 3);

                        // The current area's AreaIndex is used as the kind index for the two
                        // area-hunting calls.
                        uint uKindIndex = SimulationComponent.Area.AreaIndex;
                        // mission
                        if(!kLand.MissionInventory.PerformAreaHunting(uKindIndex))
                            throw new CSimulationException("CCombatHandler::OnCombatDeath", 4);

                        // mission
                        if(!kLand.MissionInventory.PerformAreaHunting(kHero.Self, uKindIndex))
                            throw new CSimulationException("CCombatHandler::OnCombatDeath", 5);
                    }
                }
            }

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnCombatTarget(CEventReader rInstruction) {
            // Raises the target callback for a known, published source actor; no state changes
            // here.
            ZTOC_COMBAT_TARGET kStream = new ZTOC_COMBAT_TARGET();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kSourceIdentity = new CSimulationIdentity(kStream.idSource); CDebugRule.Assert(kSourceIdentity != null);
            CClientActor kSource = null;
            if(!SimulationComponent.ActorManager.LookupActor(kSourceIdentity, ref kSource))
                return SkipError();

            // Ghost만 이펙트를 연출한다. Mob은 뿌려주지 않는다.
            if(!IsPublish(kSource)) return SkipError();

            // A false callback result throws.
            if(!SimulationComponent.OnCombatTarget.Invoke(kSource, kStream))
                throw new CSimulationException("CCombatHandler::OnAICombatTarget");

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnCombatError(CEventReader rInstruction) {
            // Handles two independent parts: removing a ghost actor, then reporting an error for a
            // source actor. Either id may be 0.
            ZTOC_COMBAT_ERROR kStream = new ZTOC_COMBAT_ERROR();
            rInstruction.GetOperand(ref kStream);

            // An idGhost of 0 means there is no ghost; otherwise it is removed from the area, then
            // from ActorManager, as in OnMoveError.
            if(kStream.idGhost != 0)
            {
                CSimulationIdentity kSubscriberIdentity = new CSimulationIdentity(kStream.idGhost); CDebugRule.Assert(kSubscriberIdentity != null);
                if(!SimulationComponent.Area.DeleteSubscriber(kSubscriberIdentity))
                    throw new CSimulationException("CCombatHandler::OnCombatError", 1);

                if(!SimulationComponent.ActorManager.DeleteActor(kSubscriberIdentity))
                    throw new CSimulationException("CCombatHandler::OnCombatError", 2);
            }

            // The source part runs even after a ghost was removed. An idSource of 0 skips it.
            if(kStream.idSource != 0)
            {
                CSimulationIdentity kSourceIdentity = new CSimulationIdentity(kStream.idSource); CDebugRule.Assert(kSourceIdentity != null);
                CClientActor kSource = null;
                // An unknown or unpublished source ends through OverdueReturn instead of
                // SkipError.
                if(!SimulationComponent.ActorManager.LookupActor(kSourceIdentity, ref kSource))
                    return OverdueReturn();

                if(!IsPublish(kSource)) return OverdueReturn();

                // The callback result is ignored, so a known, published source always leads to
                // true.
                SimulationComponent.OnCombatError.Invoke(kSource);
            }

            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool OnSkillState(CEventReader rInstruction) {
            // Forwards a skill state operand with its resolved source actor to listeners.
            ZTOC_SKILL_STATE kStream = new ZTOC_SKILL_STATE();
            rInstruction.GetOperand(ref kStream);

            CSimulationIdentity kSourceIdentity = new CSimulationIdentity(kStream.idSource); CDebugRule.Assert(kSourceIdentity != null);
            CClientActor kSource = null;
            if(!SimulationComponent.ActorManager.LookupActor(kSourceIdentity, ref kSource))
                return SkipError();

            // An unpublished source is skipped, like an unknown one.
            if(!IsPublish(kSource)) return SkipError();

            // A false callback result throws; there is no state update to undo.
            if(!SimulationComponent.OnSkillState.Invoke(kSource, kStream))
                throw new CSimulationException("CCombatHandler::OnSkillState");

            return true;
        }
        #endregion
    }
}
