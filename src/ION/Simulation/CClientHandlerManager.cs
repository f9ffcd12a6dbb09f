/*
 * Routes each incoming server instruction to a handler method chosen by its opcode. Connect first
 * links the base manager and fifteen handler objects to one simulation component. It then fills
 * m_mapEvent with one delegate per opcode: DocumentDelegate for domain opcodes, EventDelegate for
 * lobby and zone opcodes. Execute looks up the opcode, applies a filter that depends on the daemon
 * (account key for domain, hero or area for zone, none for lobby) and returns the delegate's bool.
 * Disconnect undoes Connect in reverse order and empties the map, and a second Connect needs a
 * Disconnect in between because Hashtable.Add throws on a key already present.
 */
using System.Collections;
using UnityEngine;

using ION.Rule;
using ION.Engine;

namespace ION.Simulation
{
    /// <summary>
    /// Extends CClientSimulationManager with an opcode dispatch table; the base class's Connect
    /// runs before any handler is connected, and its Disconnect runs after every handler is
    /// released.
    /// </summary>
    public class CClientHandlerManager : CClientSimulationManager
    {
        /// <summary>
        /// Signature for lobby and zone handlers. Execute passes the instruction through an as-cast
        /// to CEventReader, so a handler gets null if the instruction is not of that type, and its
        /// bool becomes Execute's result.
        /// </summary>
        public delegate bool EventDelegate(CEventReader rInstruction);
        /// <summary>
        /// Signature for domain handlers; the argument comes from an as-cast to CDocumentReader,
        /// and the returned bool is handed straight back by Execute.
        /// </summary>
        public delegate bool DocumentDelegate(CDocumentReader rInstruction);

        /// <summary>
        /// Maps each OPCODE_TYPE to one delegate, stored as object in a non-generic Hashtable. The
        /// delegate type must match the daemon the opcode arrives on, because Execute casts it back
        /// to DocumentDelegate for DOMAIN and to EventDelegate for LOBBY and ZONE, and a mismatch
        /// throws InvalidCastException. Only Connect fills it and only Disconnect empties it.
        /// </summary>
        protected Hashtable m_mapEvent = new Hashtable();
        /// <summary>
        /// Handlers are built once with the manager and reused in every Connect/Disconnect cycle;
        /// the delegates in m_mapEvent are bound to these instances, so replacing a field after
        /// Connect would leave the map calling the old object.
        /// </summary>
        private CCheatHandler       m_rCheatHandler       = new CCheatHandler();
        private CConfirmHandler     m_rConfirmHandler     = new CConfirmHandler();
        private CEntryHandler       m_rEntryHandler       = new CEntryHandler();
        private CEditHandler        m_rEditHandler        = new CEditHandler();
        private CLifeHandler        m_rLifeHandler        = new CLifeHandler();
        private CWorkHandler        m_rWorkHandler        = new CWorkHandler();
        private CMissionHandler     m_rMissionHandler     = new CMissionHandler();
        private CFriendHandler      m_rFriendHandler      = new CFriendHandler();
        private CNoteHandler        m_rNoteHandler        = new CNoteHandler();
        private CShopHandler        m_rShopHandler        = new CShopHandler();
        private CLobbyHandler       m_rLobbyHandler       = new CLobbyHandler();
        private CGateHandler        m_rGateHandler        = new CGateHandler();
        private CCommunityHandler   m_rCommunityHandler   = new CCommunityHandler();
        private CPlayHandler        m_rPlayHandler        = new CPlayHandler();
        private CCombatHandler      m_rCombatHandler      = new CCombatHandler();

        /// <summary>
        /// No work is needed here: the field initializers have already built every handler, but
        /// none is connected and m_mapEvent stays empty until Connect runs.
        /// </summary>
        public CClientHandlerManager()
        {
            // empty
        }

        /// <summary>
        /// Reads the CClientOption singleton on each access; IsAbnormalEvent uses its AccountKey to
        /// hold back domain events.
        /// </summary>
        protected CClientOption ClientOption {
            get { return CClientOption.Instance; }
        }

        /// <summary>
        /// Connects the base first, then each handler in a fixed order, and registers opcodes only
        /// after all of them succeed. On the first failure it returns at once through
        /// CDebugRule.ErrorReturn, so later handlers stay unconnected and m_mapEvent gets no
        /// entries. This method does not disconnect the handlers that were connected before the
        /// failure.
        /// </summary>
        public override bool Connect(CClientSimulationComponent rSimulationComponent)
        {
            // Base
            if (false == base.Connect(rSimulationComponent)) {
                // The base has to connect before any handler; this mirrors Disconnect, which
                // releases the base last.
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // Cheat<Wizard>
            if (false == m_rCheatHandler.Connect(rSimulationComponent)) {
                // Each check that follows has the same shape: a failed handler ends the chain, and
                // every handler after it in the list stays unconnected.
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // Confirm<Server>
            if (false == m_rConfirmHandler.Connect(rSimulationComponent)) {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // Entry
            if (false == m_rEntryHandler.Connect(rSimulationComponent)) {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // Edit
            if (false == m_rEditHandler.Connect(rSimulationComponent)) {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // Life
            if (false == m_rLifeHandler.Connect(rSimulationComponent)) {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // Work
            if (false == m_rWorkHandler.Connect(rSimulationComponent)) {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // Mission
            if (false == m_rMissionHandler.Connect(rSimulationComponent)) {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // Friend
            if (false == m_rFriendHandler.Connect(rSimulationComponent)) {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // Note
            if (false == m_rNoteHandler.Connect(rSimulationComponent)) {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // Shop
            if (false == m_rShopHandler.Connect(rSimulationComponent)) {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // Lobby
            if (false == m_rLobbyHandler.Connect(rSimulationComponent)) {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // Gate
            if (false == m_rGateHandler.Connect(rSimulationComponent)) {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // Community
            if (false == m_rCommunityHandler.Connect(rSimulationComponent)) {
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // Play
            if (false == m_rPlayHandler.Connect(rSimulationComponent)) {
                return CDebugRule.ErrorReturn<bool>(false);
            }
            
            // Combat
            if (false == m_rCombatHandler.Connect(rSimulationComponent)) {
                // Combat is the last handler connected and, in Disconnect, the first one released.
                return CDebugRule.ErrorReturn<bool>(false);
            }

            // Registration runs only here, after every handler is connected, because the delegates
            // point into those handler instances. Hashtable.Add throws ArgumentException on a
            // duplicate key, so the three methods together must list each opcode once. For the
            // same reason Connect cannot be repeated unless a Disconnect clears the map in
            // between.
            RegisterDomainEvent();
            RegisterLobbyEvent();
            RegisterZoneEvent();
            // True means the base, all fifteen handlers and the full opcode table are in place for
            // Execute.
            return true;
        }

        /// <summary>
        /// Undoes Connect in exact reverse order: Combat, connected last, goes first and Cheat,
        /// connected first, goes last. After that the map is emptied and the base is released.
        /// </summary>
        public override void Disconnect()
        {
            m_rCombatHandler.Disconnect();
            m_rPlayHandler.Disconnect();
            m_rCommunityHandler.Disconnect();
            m_rGateHandler.Disconnect();
            m_rLobbyHandler.Disconnect();
            m_rShopHandler.Disconnect();
            m_rNoteHandler.Disconnect();
            m_rFriendHandler.Disconnect();
            m_rMissionHandler.Disconnect();
            m_rWorkHandler.Disconnect();
            m_rLifeHandler.Disconnect();
            m_rEditHandler.Disconnect();
            m_rEntryHandler.Disconnect();
            m_rConfirmHandler.Disconnect();
            m_rCheatHandler.Disconnect();

            // With the table cleared, Execute treats every opcode as unknown (logged, then
            // answered with true), and a later Connect can add the same keys again without a
            // duplicate-key exception.
            m_mapEvent.Clear();
            // The base goes last, mirroring Connect, which connects the base before any handler.
            base.Disconnect();
        }

        /// <summary>
        /// Dispatches one instruction. Unknown opcodes are logged and accepted, domain and zone
        /// opcodes pass a filter first, and the chosen delegate's result is returned. The
        /// unknown-opcode path and a filtered event both return true, so true does not show that a
        /// handler ran. False comes either from a handler or from a daemon value outside DOMAIN,
        /// LOBBY and ZONE.
        /// </summary>
        public bool Execute(CInstruction rInstruction)
        {
            OPCODE_TYPE eOpcodeType = rInstruction.Opcode;
            // Checked before the daemon switch, so the lookups below never read a missing key; a
            // missing key would yield null and fail when the delegate is called.
            if (false == m_mapEvent.ContainsKey(eOpcodeType)) {
                CDebugRule.Log(LOG_TYPE.WARNING, string.Format(
                    "CClientHandlerManager::Execute(eOpcodeType : {0}) warning", eOpcodeType));
                // Unregistered opcodes count as handled, and the caller learns of them only
                // through the warning in the log. For example, any opcode that arrives after
                // Disconnect has cleared the map ends here.
                return true;
            }

            // The opcode picks the handler, while the daemon picks the filter and the delegate
            // type to cast to.
            DAEMON_TYPE eDaemonType = rInstruction.Daemon;
            switch (eDaemonType) {
                case DAEMON_TYPE.DOMAIN: {
                    // While no account key is set, every domain event except the four exempt
                    // account opcodes is dropped here and answered with true.
                    if (true == IsAbnormalEvent(eOpcodeType)) {
                        return true;
                    }
                    // RegisterDomainEvent stores domain opcodes as DocumentDelegate; a domain
                    // instruction that carries a lobby or zone opcode would fail this cast.
                    DocumentDelegate hDocumentDelegate = (DocumentDelegate)m_mapEvent[eOpcodeType];
                    return hDocumentDelegate(rInstruction as CDocumentReader);
                }
                // Lobby events go straight to their handler with no filter.
                case DAEMON_TYPE.LOBBY: {
                    EventDelegate hEventDelegate = (EventDelegate)m_mapEvent[eOpcodeType];
                    return hEventDelegate(rInstruction as CEventReader);
                }
                case DAEMON_TYPE.ZONE: {
                    // A zone event is dropped here with true when the hero or area it needs does
                    // not exist yet, and its handler is never called.
                    if (true == IsSkipEvent(eOpcodeType)) {
                        return true;
                    }
                    EventDelegate hEventDelegate = (EventDelegate)m_mapEvent[eOpcodeType];
                    return hEventDelegate(rInstruction as CEventReader);
                }
            }

            // Reached only for a daemon value that has no case; the instruction is not handled and
            // false is returned.
            return false;
        }

        /// <summary>
        /// Returns true when a domain event must be dropped because no account key is set yet. For
        /// example, DTOC_SHOP_BUY with AccountKey 0 gives true, so Execute returns true without
        /// calling OnShopBuy. DTOC_ACCOUNT_LOGIN gives false for any key and always reaches its
        /// handler.
        /// </summary>
        protected bool IsAbnormalEvent(OPCODE_TYPE eOpcodeType)
        {
            switch (eOpcodeType) {
                // These four opcodes skip the key check. The other account opcodes bound to the
                // Confirm handler (change, bind, extension, renewal) fall through to the default
                // and need a non-zero key.
                case OPCODE_TYPE.DTOC_ACCOUNT_MESSAGE:
                case OPCODE_TYPE.DTOC_ACCOUNT_LOAD:
                case OPCODE_TYPE.DTOC_ACCOUNT_LOGIN:
                case OPCODE_TYPE.DTOC_ACCOUNT_DELETE:
                    break;
                default:
                    // Zero is the only value treated as "no key"; any other value, negative values
                    // included, lets the event through.
                    if (ClientOption.AccountKey == 0) {
                        return true;
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// Returns true when a zone event should be dropped because the state it needs does not
        /// exist yet. Connection and area enter/leave opcodes always pass, a set of load and spawn
        /// opcodes needs a hero, and every other opcode needs an area. For example,
        /// ZTOC_COMBAT_DAMAGE with no area gives true. ZTOC_AVATAR_SPAWN with a hero but no area
        /// gives false, because hero-gated opcodes are not checked for an area.
        /// </summary>
        protected bool IsSkipEvent(OPCODE_TYPE eOpcodeType)
        {
            switch (eOpcodeType) {
                // Connection traffic is never skipped, so accept, ping and message are handled
                // before any hero or area exists. ZTOC_CLIENT_NOTICE is not listed, so like any
                // default opcode it needs an area.
                case OPCODE_TYPE.ZTOC_CLIENT_ACCEPT:
                case OPCODE_TYPE.ZTOC_CLIENT_PING:
                case OPCODE_TYPE.ZTOC_CLIENT_MESSAGE:
                    break;
                // Area enter and leave also pass unconditionally and reach the Gate handler
                // whether or not an area exists.
                case OPCODE_TYPE.ZTOC_AREA_ENTER:
                case OPCODE_TYPE.ZTOC_AREA_LEAVE:
                    break;
                // This group and the next one need only a hero and behave identically; all nine
                // opcodes in them are bound to the Gate handler.
                case OPCODE_TYPE.ZTOC_ITEM_LOOK:
                case OPCODE_TYPE.ZTOC_AVATAR_SPAWN:
                case OPCODE_TYPE.ZTOC_SKILL_LOAD:
                case OPCODE_TYPE.ZTOC_COOLTIME_LOAD:
                case OPCODE_TYPE.ZTOC_DYNASHOT_LOAD:
                    if (false == SimulationComponent.IsExistHero()) {
                        return true;
                    }
                    break;
                // Same hero check as the group above; having an area does not matter for these.
                case OPCODE_TYPE.ZTOC_ITEM_LOAD:
                case OPCODE_TYPE.ZTOC_AVATAR_PUBLISH:
                case OPCODE_TYPE.ZTOC_MISSION_LOAD:
                case OPCODE_TYPE.ZTOC_FRIEND_LOAD:
                    if (false == SimulationComponent.IsExistHero()) {
                        return true;
                    }
                    break;
                default:
                    // Every opcode not listed above needs an area, including the combat, move, mob
                    // and chat opcodes; a hero alone is not enough.
                    if (false == SimulationComponent.IsExistArea()) {
                        return true;
                    }
                    break;
            }

            // False means the event goes on to its handler.
            return false;
        }

        /// <summary>
        /// The same test Execute uses to spot an unregistered opcode, made available to subclasses.
        /// </summary>
        protected bool IsExistEvent(OPCODE_TYPE eOpcodeType)
        {
            return m_mapEvent.ContainsKey(eOpcodeType);
        }
        
        /// <summary>
        /// Binds every domain (DTOC) opcode to a DocumentDelegate. Load, enter, ready, return and
        /// visit opcodes go to the Entry handler, and the other opcodes for each subject go to a
        /// subject-specific handler. As a result, a single prefix such as DTOC_LAND_ or
        /// DTOC_AVATAR_ is split across two handlers.
        /// </summary>
        private void RegisterDomainEvent()
        {
            // Cheat<Wizard>
            m_mapEvent.Add(OPCODE_TYPE.DTOC_CHEAT_LAND,         new DocumentDelegate(m_rCheatHandler.OnCheatLand));
            // Cheat opcodes go to the Cheat handler; like most domain opcodes, Execute drops them
            // while no account key is set.
            m_mapEvent.Add(OPCODE_TYPE.DTOC_CHEAT_MONEY,        new DocumentDelegate(m_rCheatHandler.OnCheatMoney));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_CHEAT_AVATAR,       new DocumentDelegate(m_rCheatHandler.OnCheatAvatar));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_CHEAT_CLASS,        new DocumentDelegate(m_rCheatHandler.OnCheatClass));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_CHEAT_ITEM,         new DocumentDelegate(m_rCheatHandler.OnCheatItem));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_CHEAT_SOCKET,       new DocumentDelegate(m_rCheatHandler.OnCheatSocket));

            // Confirm<Server>
            m_mapEvent.Add(OPCODE_TYPE.DTOC_ACCOUNT_MESSAGE,    new DocumentDelegate(m_rConfirmHandler.OnDomainMessage));
            // Of the Confirm opcodes, only message, load, login and delete skip the account-key
            // check in IsAbnormalEvent; DTOC_ACCOUNT_MESSAGE, just above, is bound to
            // OnDomainMessage.
            m_mapEvent.Add(OPCODE_TYPE.DTOC_ACCOUNT_LOAD,       new DocumentDelegate(m_rConfirmHandler.OnAccountLoad));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_ACCOUNT_LOGIN,      new DocumentDelegate(m_rConfirmHandler.OnAccountLogin));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_ACCOUNT_CHANGE,     new DocumentDelegate(m_rConfirmHandler.OnAccountChange));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_ACCOUNT_BIND,       new DocumentDelegate(m_rConfirmHandler.OnAccountBind));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_ACCOUNT_DELETE,     new DocumentDelegate(m_rConfirmHandler.OnAccountDelete));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_ACCOUNT_EXTENSION,  new DocumentDelegate(m_rConfirmHandler.OnAccountExtension));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_ACCOUNT_RENEWAL,    new DocumentDelegate(m_rConfirmHandler.OnAccountRenewal));

            // Entry
            m_mapEvent.Add(OPCODE_TYPE.DTOC_LAND_ENTER,         new DocumentDelegate(m_rEntryHandler.OnLandEnter));
            // Land enter, ready and return go to Entry; the other land opcodes below go to the
            // Edit handler.
            m_mapEvent.Add(OPCODE_TYPE.DTOC_LAND_READY,         new DocumentDelegate(m_rEntryHandler.OnLandReady));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_LAND_RETURN,        new DocumentDelegate(m_rEntryHandler.OnLandReturn));
            
            // Edit
            m_mapEvent.Add(OPCODE_TYPE.DTOC_LAND_CHARGE,        new DocumentDelegate(m_rEditHandler.OnLandCharge));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_LAND_EXTEND,        new DocumentDelegate(m_rEditHandler.OnLandExtend));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_LAND_REWARD,        new DocumentDelegate(m_rEditHandler.OnLandReward));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_LAND_GROW,          new DocumentDelegate(m_rEditHandler.OnLandGrow));
            
            // Entry
            m_mapEvent.Add(OPCODE_TYPE.DTOC_UNIT_LOAD,          new DocumentDelegate(m_rEntryHandler.OnUnitLoad));

            // Edit
            m_mapEvent.Add(OPCODE_TYPE.DTOC_UNIT_BUILD,         new DocumentDelegate(m_rEditHandler.OnUnitBuild));
            // Unit load is bound to Entry just above, and every other unit opcode goes to Edit.
            m_mapEvent.Add(OPCODE_TYPE.DTOC_UNIT_DEMOLISH,      new DocumentDelegate(m_rEditHandler.OnUnitDemolish));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_UNIT_REPAIR,        new DocumentDelegate(m_rEditHandler.OnUnitRepair));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_UNIT_UPGRADE,       new DocumentDelegate(m_rEditHandler.OnUnitUpgrade));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_UNIT_RELOCATE,      new DocumentDelegate(m_rEditHandler.OnUnitRelocate));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_UNIT_RECALL,        new DocumentDelegate(m_rEditHandler.OnUnitRecall));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_UNIT_REBUILD,       new DocumentDelegate(m_rEditHandler.OnUnitRebuild));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_UNIT_CHARGE,        new DocumentDelegate(m_rEditHandler.OnUnitCharge));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_UNIT_REWARD,        new DocumentDelegate(m_rEditHandler.OnUnitReward));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_UNIT_ACCELERATE,    new DocumentDelegate(m_rEditHandler.OnUnitAccelerate));

            // Entry
            m_mapEvent.Add(OPCODE_TYPE.DTOC_WORK_LOAD,          new DocumentDelegate(m_rEntryHandler.OnWorkLoad));

            // Work
            m_mapEvent.Add(OPCODE_TYPE.DTOC_WORK_COST,          new DocumentDelegate(m_rWorkHandler.OnWorkCost));
            // Work load is bound to Entry just above; these work opcodes all go to the Work
            // handler.
            m_mapEvent.Add(OPCODE_TYPE.DTOC_WORK_PRODUCE,       new DocumentDelegate(m_rWorkHandler.OnWorkProduce));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_WORK_HARVEST,       new DocumentDelegate(m_rWorkHandler.OnWorkHarvest));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_WORK_JOIN,          new DocumentDelegate(m_rWorkHandler.OnWorkJoin));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_WORK_TRAIN,         new DocumentDelegate(m_rWorkHandler.OnWorkTrain));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_WORK_WITHDRAW,      new DocumentDelegate(m_rWorkHandler.OnWorkWithdraw));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_WORK_ENCHANT,       new DocumentDelegate(m_rWorkHandler.OnWorkEnchant));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_WORK_INTENSIFY,     new DocumentDelegate(m_rWorkHandler.OnWorkIntensify));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_WORK_REINFORCE,     new DocumentDelegate(m_rWorkHandler.OnWorkReinforce));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_WORK_FORGE,         new DocumentDelegate(m_rWorkHandler.OnWorkForge));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_WORK_GIFT,          new DocumentDelegate(m_rWorkHandler.OnWorkGift));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_WORK_EXTRACT,       new DocumentDelegate(m_rWorkHandler.OnWorkExtract));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_WORK_UPGRADE,       new DocumentDelegate(m_rWorkHandler.OnWorkUpgrade));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_WORK_NAVIGATE,      new DocumentDelegate(m_rWorkHandler.OnWorkNavigate));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_WORK_REVIVAL,       new DocumentDelegate(m_rWorkHandler.OnWorkRevival));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_WORK_ERASE,         new DocumentDelegate(m_rWorkHandler.OnWorkErase));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_WORK_ACCELERATE,    new DocumentDelegate(m_rWorkHandler.OnWorkAccelerate));

            // Entry
            m_mapEvent.Add(OPCODE_TYPE.DTOC_AVATAR_LOAD,        new DocumentDelegate(m_rEntryHandler.OnAvatarLoad));
            // Avatar load, return and visit go to Entry; the avatar opcodes after them go to Life.
            m_mapEvent.Add(OPCODE_TYPE.DTOC_AVATAR_RETURN,      new DocumentDelegate(m_rEntryHandler.OnAvatarReturn));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_AVATAR_VISIT,       new DocumentDelegate(m_rEntryHandler.OnAvatarVisit));
            
            // Life
            m_mapEvent.Add(OPCODE_TYPE.DTOC_AVATAR_SELECT,      new DocumentDelegate(m_rLifeHandler.OnAvatarSelect));
            // Life handles these avatar opcodes and, further down, the domain item opcodes from
            // reequip to money.
            m_mapEvent.Add(OPCODE_TYPE.DTOC_AVATAR_RANDOM,      new DocumentDelegate(m_rLifeHandler.OnAvatarRandom));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_AVATAR_RECRUIT,     new DocumentDelegate(m_rLifeHandler.OnAvatarRecruit));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_AVATAR_DISMISS,     new DocumentDelegate(m_rLifeHandler.OnAvatarDismiss));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_AVATAR_CHANGE,      new DocumentDelegate(m_rLifeHandler.OnAvatarChange));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_AVATAR_UPGRADE,     new DocumentDelegate(m_rLifeHandler.OnAvatarUpgrade));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_AVATAR_REVIVAL,     new DocumentDelegate(m_rLifeHandler.OnAvatarRevival));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_AVATAR_UPDATE,      new DocumentDelegate(m_rLifeHandler.OnAvatarUpdate));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_AVATAR_MISSION,     new DocumentDelegate(m_rLifeHandler.OnAvatarMission));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_AVATAR_REWARD,      new DocumentDelegate(m_rLifeHandler.OnAvatarReward));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_AVATAR_ACCELERATE,  new DocumentDelegate(m_rLifeHandler.OnAvatarAccelerate));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_AVATAR_RANK,        new DocumentDelegate(m_rLifeHandler.OnAvatarRank));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_AVATAR_ARENA,       new DocumentDelegate(m_rLifeHandler.OnAvatarArena));

            // Entry
            m_mapEvent.Add(OPCODE_TYPE.DTOC_NPC_VISIT,          new DocumentDelegate(m_rEntryHandler.OnNpcVisit));

            // Entry
            m_mapEvent.Add(OPCODE_TYPE.DTOC_FRIEND_LOAD,        new DocumentDelegate(m_rEntryHandler.OnFriendLoad));
            // Friend load and visit go to Entry, like NPC visit above; the remaining friend
            // opcodes go to the Friend handler.
            m_mapEvent.Add(OPCODE_TYPE.DTOC_FRIEND_VISIT,       new DocumentDelegate(m_rEntryHandler.OnFriendVisit));
            
            // Friend
            m_mapEvent.Add(OPCODE_TYPE.DTOC_FRIEND_SEARCH,      new DocumentDelegate(m_rFriendHandler.OnFriendSearch));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_FRIEND_RECOMMEND,   new DocumentDelegate(m_rFriendHandler.OnFriendRecommend));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_FRIEND_PROFILE,     new DocumentDelegate(m_rFriendHandler.OnFriendProfile));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_FRIEND_REQUEST,     new DocumentDelegate(m_rFriendHandler.OnFriendRequest));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_FRIEND_DISOWN,      new DocumentDelegate(m_rFriendHandler.OnFriendDisown));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_FRIEND_POST,        new DocumentDelegate(m_rFriendHandler.OnFriendPost));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_FRIEND_REWARD,      new DocumentDelegate(m_rFriendHandler.OnFriendReward));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_FRIEND_NAVIGATE,    new DocumentDelegate(m_rFriendHandler.OnFriendNavigate));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_FRIEND_IMAGE,       new DocumentDelegate(m_rFriendHandler.OnFriendImage));

            // Follower list has its own opcode prefix but uses the Friend handler.
            m_mapEvent.Add(OPCODE_TYPE.DTOC_FOLLOWER_LIST,      new DocumentDelegate(m_rFriendHandler.OnFollowerList));

            // Entry
            m_mapEvent.Add(OPCODE_TYPE.DTOC_NOTE_LOAD,          new DocumentDelegate(m_rEntryHandler.OnNoteLoad));
            
            // Note
            m_mapEvent.Add(OPCODE_TYPE.DTOC_NOTE_LIST,          new DocumentDelegate(m_rNoteHandler.OnNoteList));
            // Note load is bound to Entry; the other note opcodes all go to the Note handler.
            m_mapEvent.Add(OPCODE_TYPE.DTOC_NOTE_MAIL,          new DocumentDelegate(m_rNoteHandler.OnNoteMail));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_NOTE_POST,          new DocumentDelegate(m_rNoteHandler.OnNotePost));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_NOTE_TEAR,          new DocumentDelegate(m_rNoteHandler.OnNoteTear));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_NOTE_ITEM,          new DocumentDelegate(m_rNoteHandler.OnNoteItem));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_NOTE_ENERGY,        new DocumentDelegate(m_rNoteHandler.OnNoteEnergy));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_NOTE_MONEY,         new DocumentDelegate(m_rNoteHandler.OnNoteMoney));

            // Entry
            m_mapEvent.Add(OPCODE_TYPE.DTOC_MISSION_LOAD,       new DocumentDelegate(m_rEntryHandler.OnMissionLoad));

            // Mission
            m_mapEvent.Add(OPCODE_TYPE.DTOC_MISSION_ACQUIRE,    new DocumentDelegate(m_rMissionHandler.OnMissionAcquire));
            // Mission load is bound to Entry; the other mission opcodes go to the Mission handler.
            m_mapEvent.Add(OPCODE_TYPE.DTOC_MISSION_DISCARD,    new DocumentDelegate(m_rMissionHandler.OnMissionDiscard));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_MISSION_GOAL,       new DocumentDelegate(m_rMissionHandler.OnMissionGoal));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_MISSION_RESULT,     new DocumentDelegate(m_rMissionHandler.OnMissionResult));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_MISSION_REWARD,     new DocumentDelegate(m_rMissionHandler.OnMissionReward));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_MISSION_ACCELERATE, new DocumentDelegate(m_rMissionHandler.OnMissionAccelerate));
            
            // Entry
            m_mapEvent.Add(OPCODE_TYPE.DTOC_ITEM_LOAD,          new DocumentDelegate(m_rEntryHandler.OnItemLoad));

            // Life
            m_mapEvent.Add(OPCODE_TYPE.DTOC_ITEM_REEQUIP,       new DocumentDelegate(m_rLifeHandler.OnItemReequip));
            // Item load is bound to Entry, and the other domain item opcodes go to Life. The zone
            // item opcodes in RegisterZoneEvent are split across Gate, Play and Combat instead.
            m_mapEvent.Add(OPCODE_TYPE.DTOC_ITEM_EQUIP,         new DocumentDelegate(m_rLifeHandler.OnItemEquip));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_ITEM_STRIP,         new DocumentDelegate(m_rLifeHandler.OnItemStrip));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_ITEM_ATTACH,        new DocumentDelegate(m_rLifeHandler.OnItemAttach));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_ITEM_SWITCH,        new DocumentDelegate(m_rLifeHandler.OnItemSwitch));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_ITEM_UNSEAL,        new DocumentDelegate(m_rLifeHandler.OnItemUnseal));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_ITEM_ENERGY,        new DocumentDelegate(m_rLifeHandler.OnItemEnergy));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_ITEM_MONEY,         new DocumentDelegate(m_rLifeHandler.OnItemMoney));
            
            // Shop
            m_mapEvent.Add(OPCODE_TYPE.DTOC_SHOP_BUY,           new DocumentDelegate(m_rShopHandler.OnShopBuy));
            // Shop opcodes all go to the Shop handler and close the domain table.
            m_mapEvent.Add(OPCODE_TYPE.DTOC_SHOP_SELL,          new DocumentDelegate(m_rShopHandler.OnShopSell));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_SHOP_AUTH,          new DocumentDelegate(m_rShopHandler.OnShopAuth));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_SHOP_CHARGE,        new DocumentDelegate(m_rShopHandler.OnShopCharge)); 
            m_mapEvent.Add(OPCODE_TYPE.DTOC_SHOP_SLOT,          new DocumentDelegate(m_rShopHandler.OnShopSlot));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_SHOP_MONEY,         new DocumentDelegate(m_rShopHandler.OnShopMoney));
            m_mapEvent.Add(OPCODE_TYPE.DTOC_SHOP_PASS,          new DocumentDelegate(m_rShopHandler.OnShopPass));
        }

        /// <summary>
        /// Binds the lobby (LTOC) opcodes as EventDelegate, all to the Lobby handler; Execute
        /// applies no filter to them.
        /// </summary>
        private void RegisterLobbyEvent()
        {
            // Lobby
            m_mapEvent.Add(OPCODE_TYPE.LTOC_CLIENT_ACCEPT,      new EventDelegate(m_rLobbyHandler.OnLobbyAccept));
            m_mapEvent.Add(OPCODE_TYPE.LTOC_CLIENT_PING,        new EventDelegate(m_rLobbyHandler.OnLobbyPing));
            m_mapEvent.Add(OPCODE_TYPE.LTOC_CLIENT_MESSAGE,     new EventDelegate(m_rLobbyHandler.OnLobbyMessage));
            m_mapEvent.Add(OPCODE_TYPE.LTOC_AREA_VERIFY,        new EventDelegate(m_rLobbyHandler.OnAreaVerify));
            m_mapEvent.Add(OPCODE_TYPE.LTOC_AREA_CHANNEL,       new EventDelegate(m_rLobbyHandler.OnAreaChannel));
            m_mapEvent.Add(OPCODE_TYPE.LTOC_AREA_FRIEND,        new EventDelegate(m_rLobbyHandler.OnAreaFriend));
            m_mapEvent.Add(OPCODE_TYPE.LTOC_AREA_SEARCH,        new EventDelegate(m_rLobbyHandler.OnAreaSearch));
            m_mapEvent.Add(OPCODE_TYPE.LTOC_AREA_READY,         new EventDelegate(m_rLobbyHandler.OnAreaReady));
            m_mapEvent.Add(OPCODE_TYPE.LTOC_AREA_JOIN,          new EventDelegate(m_rLobbyHandler.OnAreaJoin));
        }

        /// <summary>
        /// Binds the zone (ZTOC) opcodes as EventDelegate across the Gate, Play, Combat and
        /// Community handlers. Before dispatch, IsSkipEvent checks each of them for a hero or an
        /// area.
        /// </summary>
        private void RegisterZoneEvent()
        {
            // Gate
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_CLIENT_ACCEPT,      new EventDelegate(m_rGateHandler.OnZoneAccept));
            // Client accept, ping and message are among the opcodes IsSkipEvent never drops.
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_CLIENT_PING,        new EventDelegate(m_rGateHandler.OnZonePing));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_CLIENT_MESSAGE,     new EventDelegate(m_rGateHandler.OnZoneMessage));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_CLIENT_NOTICE,      new EventDelegate(m_rGateHandler.OnZoneNotice));

            // Area enter and leave are never dropped; start, clear, next, reflect, result and call
            // need an area to exist.
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AREA_ENTER,         new EventDelegate(m_rGateHandler.OnAreaEnter));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AREA_LEAVE,         new EventDelegate(m_rGateHandler.OnAreaLeave));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AREA_START,         new EventDelegate(m_rGateHandler.OnAreaStart));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AREA_CLEAR,         new EventDelegate(m_rGateHandler.OnAreaClear));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AREA_NEXT,          new EventDelegate(m_rGateHandler.OnAreaNext));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AREA_REFLECT,       new EventDelegate(m_rGateHandler.OnAreaReflect));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AREA_RESULT,        new EventDelegate(m_rGateHandler.OnAreaResult));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AREA_CALL,          new EventDelegate(m_rGateHandler.OnAreaCall));

            // Play
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ABILITY_WEAPON,     new EventDelegate(m_rPlayHandler.OnAbilityWeapon));
            // Ability opcodes all go to Play; IsSkipEvent does not list them, so they are dropped
            // while no area exists.
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ABILITY_ARMOR,      new EventDelegate(m_rPlayHandler.OnAbilityArmor));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ABILITY_MASTERY,    new EventDelegate(m_rPlayHandler.OnAbilityMastery));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ABILITY_DURATION,   new EventDelegate(m_rPlayHandler.OnAbilityDuration));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ABILITY_HP,         new EventDelegate(m_rPlayHandler.OnAbilityHp));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ABILITY_MP,         new EventDelegate(m_rPlayHandler.OnAbilityMp));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ABILITY_LP,         new EventDelegate(m_rPlayHandler.OnAbilityLp));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ABILITY_EP,         new EventDelegate(m_rPlayHandler.OnAbilityEp));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ABILITY_CP,         new EventDelegate(m_rPlayHandler.OnAbilityCp));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ABILITY_SPEED,      new EventDelegate(m_rPlayHandler.OnAbilitySpeed));
            
            // Gate
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ITEM_LOAD,          new EventDelegate(m_rGateHandler.OnItemLoad));
            // Item load and look go to Gate and need a hero, not an area; the other zone item
            // opcodes go to Play or Combat and need an area.
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ITEM_LOOK,          new EventDelegate(m_rGateHandler.OnItemLook));
            
            // Play
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ITEM_CREATE,        new EventDelegate(m_rPlayHandler.OnItemCreate));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ITEM_DELETE,        new EventDelegate(m_rPlayHandler.OnItemDelete));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ITEM_NUMBER,        new EventDelegate(m_rPlayHandler.OnItemNumber));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ITEM_ATTACH,        new EventDelegate(m_rPlayHandler.OnItemAttach));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ITEM_DETACH,        new EventDelegate(m_rPlayHandler.OnItemDetach));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ITEM_EQUIP,         new EventDelegate(m_rPlayHandler.OnItemEquip));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ITEM_STRIP,         new EventDelegate(m_rPlayHandler.OnItemStrip));

            // Combat
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ITEM_DROP,          new EventDelegate(m_rCombatHandler.OnItemDrop));
            // Drop, pickup, call, keep, pull, auth and notify go to Combat, even though they share
            // the ZTOC_ITEM_ prefix with the Play entries above.
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ITEM_PICKUP,        new EventDelegate(m_rCombatHandler.OnItemPickup));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ITEM_CALL,          new EventDelegate(m_rCombatHandler.OnItemCall));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ITEM_KEEP,          new EventDelegate(m_rCombatHandler.OnItemKeep));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ITEM_PULL,          new EventDelegate(m_rCombatHandler.OnItemPull));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ITEM_AUTH,          new EventDelegate(m_rCombatHandler.OnItemAuth));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_ITEM_NOTIFY,        new EventDelegate(m_rCombatHandler.OnItemNotify));

            // Gate
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_CHEST_LOAD,         new EventDelegate(m_rGateHandler.OnChestLoad));

            // Combat
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_CHEST_GAIN,         new EventDelegate(m_rCombatHandler.OnChestGain));
            // Chest load goes to Gate and needs an area, unlike the hero-gated load opcodes; gain
            // and tear go to Combat.
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_CHEST_TEAR,         new EventDelegate(m_rCombatHandler.OnChestTear));

            // Gate
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_SKILL_LOAD,         new EventDelegate(m_rGateHandler.OnSkillLoad));

            // Combat
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_SKILL_STATE,        new EventDelegate(m_rCombatHandler.OnSkillState));

            // Gate
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_COOLTIME_LOAD,      new EventDelegate(m_rGateHandler.OnCooltimeLoad));
            // Cooltime load needs only a hero, while reload falls under the area check; both go to
            // Gate.
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_COOLTIME_RELOAD,    new EventDelegate(m_rGateHandler.OnCooltimeReload));

            // Combat
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_COOLTIME_ACTIVE,    new EventDelegate(m_rCombatHandler.OnCooltimeActive));
            // Cooltime active, reactive and inactive go to Combat and need an area.
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_COOLTIME_REACTIVE,  new EventDelegate(m_rCombatHandler.OnCooltimeReactive));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_COOLTIME_INACTIVE,  new EventDelegate(m_rCombatHandler.OnCooltimeInactive));

            // Gate
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_DYNASHOT_LOAD,      new EventDelegate(m_rGateHandler.OnDynashotLoad));
            // Same split as cooltime: dynashot load needs a hero, reload needs an area, and both
            // go to Gate.
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_DYNASHOT_RELOAD,    new EventDelegate(m_rGateHandler.OnDynashotReload));

            // Combat
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_DYNASHOT_ACTIVE,    new EventDelegate(m_rCombatHandler.OnDynashotActive));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_DYNASHOT_REACTIVE,  new EventDelegate(m_rCombatHandler.OnDynashotReactive));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_DYNASHOT_INACTIVE,  new EventDelegate(m_rCombatHandler.OnDynashotInactive));
            
            // Gate
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_UNIT_LOAD,          new EventDelegate(m_rGateHandler.OnUnitLoad));

            // Combat
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AGRO_ATTACH,        new EventDelegate(m_rCombatHandler.OnAgroAttach));
            // Agro attach, detach and update and PvP info go to Combat; ZTOC_MOB_AGRO, further
            // down, goes to Gate instead.
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AGRO_DETACH,        new EventDelegate(m_rCombatHandler.OnAgroDetach));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AGRO_UPDATE,        new EventDelegate(m_rCombatHandler.OnAgroUpdate));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_PVP_INFO,           new EventDelegate(m_rCombatHandler.OnPvpInfo));

            // Gate
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_FRIEND_LOAD,        new EventDelegate(m_rGateHandler.OnFriendLoad));
            // Friend load needs only a hero; agree, reject and join need an area, and all four go
            // to Gate.
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_FRIEND_AGREE,       new EventDelegate(m_rGateHandler.OnFriendAgree));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_FRIEND_REJECT,      new EventDelegate(m_rGateHandler.OnFriendReject));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_FRIEND_JOIN,        new EventDelegate(m_rGateHandler.OnFriendJoin));

            // Community
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_FRIEND_ATTACH,      new EventDelegate(m_rCommunityHandler.OnFriendAttach));
            // Community handles the remaining zone friend opcodes, and also avatar chat, emotion
            // and image further down.
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_FRIEND_DETACH,      new EventDelegate(m_rCommunityHandler.OnFriendDetach));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_FRIEND_NOTIFY,      new EventDelegate(m_rCommunityHandler.OnFriendNotify));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_FRIEND_STATE,       new EventDelegate(m_rCommunityHandler.OnFriendState));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_FRIEND_PROFILE,     new EventDelegate(m_rCommunityHandler.OnFriendProfile));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_FRIEND_REQUEST,     new EventDelegate(m_rCommunityHandler.OnFriendRequest));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_FRIEND_DISOWN,      new EventDelegate(m_rCommunityHandler.OnFriendDisown));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_FRIEND_CALL,        new EventDelegate(m_rCommunityHandler.OnFriendCall));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_FRIEND_RESULT,      new EventDelegate(m_rCommunityHandler.OnFriendResult));

            // Gate
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_MISSION_LOAD,       new EventDelegate(m_rGateHandler.OnMissionLoad));

            // Play
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_MISSION_ITEM,       new EventDelegate(m_rPlayHandler.OnMissionItem));
            
            // Gate
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AVATAR_SPAWN,       new EventDelegate(m_rGateHandler.OnAvatarSpawn));
            // Spawn and publish need only a hero; the other avatar opcodes bound to Gate need an
            // area.
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AVATAR_PUBLISH,     new EventDelegate(m_rGateHandler.OnAvatarPublish));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AVATAR_SUSPEND,     new EventDelegate(m_rGateHandler.OnAvatarSuspend));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AVATAR_RESUME,      new EventDelegate(m_rGateHandler.OnAvatarResume));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AVATAR_ATTACH,      new EventDelegate(m_rGateHandler.OnAvatarAttach));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AVATAR_DETACH,      new EventDelegate(m_rGateHandler.OnAvatarDetach));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AVATAR_LOOK,        new EventDelegate(m_rGateHandler.OnAvatarLook));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AVATAR_DYNASHOT,    new EventDelegate(m_rGateHandler.OnAvatarDynashot));

            // Play
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AVATAR_ABILITY,     new EventDelegate(m_rPlayHandler.OnAvatarAbility));
            // Play takes avatar ability, promotion, land, discharge, money and explore, each gated
            // on an area.
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AVATAR_PROMOTION,   new EventDelegate(m_rPlayHandler.OnAvatarPromotion));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AVATAR_LAND,        new EventDelegate(m_rPlayHandler.OnAvatarLand));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AVATAR_DISCHARGE,   new EventDelegate(m_rPlayHandler.OnAvatarDischarge));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AVATAR_MONEY,       new EventDelegate(m_rPlayHandler.OnAvatarMoney));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AVATAR_EXPLORE,     new EventDelegate(m_rPlayHandler.OnAvatarExplore));

            // Combat
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AVATAR_GAIN,        new EventDelegate(m_rCombatHandler.OnAvatarGain));
            // Combat takes avatar gain, grow, revival, teleport and kill.
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AVATAR_GROW,        new EventDelegate(m_rCombatHandler.OnAvatarGrow));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AVATAR_REVIVAL,     new EventDelegate(m_rCombatHandler.OnAvatarRevival));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AVATAR_TELEPORT,    new EventDelegate(m_rCombatHandler.OnAvatarTeleport));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AVATAR_KILL,        new EventDelegate(m_rCombatHandler.OnAvatarKill));
            
            // Community
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AVATAR_CHAT,        new EventDelegate(m_rCommunityHandler.OnAvatarChat));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AVATAR_EMOTION,     new EventDelegate(m_rCommunityHandler.OnAvatarEmotion));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_AVATAR_IMAGE,       new EventDelegate(m_rCommunityHandler.OnAvatarImage));
            
            // Gate
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_MOB_ATTACH,         new EventDelegate(m_rGateHandler.OnMobAttach));
            // Mob attach, detach, agro and dynashot go to Gate, and the mob opcodes after them go
            // to Combat.
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_MOB_DETACH,         new EventDelegate(m_rGateHandler.OnMobDetach));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_MOB_AGRO,           new EventDelegate(m_rGateHandler.OnMobAgro));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_MOB_DYNASHOT,       new EventDelegate(m_rGateHandler.OnMobDynashot));

            // Combat
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_MOB_WANDER,         new EventDelegate(m_rCombatHandler.OnMobWander));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_MOB_TALK,           new EventDelegate(m_rCombatHandler.OnMobTalk));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_MOB_MANAGER,        new EventDelegate(m_rCombatHandler.OnMobManager));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_MOB_RETARGET,       new EventDelegate(m_rCombatHandler.OnMobRetarget));

            // Move opcodes, like every opcode bound to Combat, are dropped by IsSkipEvent while no
            // area exists.
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_MOVE_POINT,         new EventDelegate(m_rCombatHandler.OnMovePoint));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_MOVE_TARGET,        new EventDelegate(m_rCombatHandler.OnMoveTarget));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_MOVE_UPDATE,        new EventDelegate(m_rCombatHandler.OnMoveUpdate));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_MOVE_STOP,          new EventDelegate(m_rCombatHandler.OnMoveStop));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_MOVE_ERROR,         new EventDelegate(m_rCombatHandler.OnMoveError));

            // Combat opcodes close the zone table. Any ZTOC opcode not bound in this method gets
            // Execute's unknown-opcode warning and a result of true.
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_COMBAT_ATTACK,      new EventDelegate(m_rCombatHandler.OnCombatAttack));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_COMBAT_DEFENCE,     new EventDelegate(m_rCombatHandler.OnCombatDefence));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_COMBAT_DAMAGE,      new EventDelegate(m_rCombatHandler.OnCombatDamage));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_COMBAT_DEATH,       new EventDelegate(m_rCombatHandler.OnCombatDeath));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_COMBAT_TARGET,      new EventDelegate(m_rCombatHandler.OnCombatTarget));
            m_mapEvent.Add(OPCODE_TYPE.ZTOC_COMBAT_ERROR,       new EventDelegate(m_rCombatHandler.OnCombatError));
        }
    }
}
