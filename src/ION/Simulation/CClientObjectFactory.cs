/*
 * Turns a simulation identity into a client-side object whose class is chosen by the identity's
 * SOB_TYPE. CreateObject is the single dispatch point. Composite types (land, area, avatar, mob,
 * note, item, mission) go to private Build methods that attach freshly made inventories, each with
 * its own INVENTORY identity built from a fixed number. Simple types are constructed inline. Many
 * constructors receive the manager's SimulationComponent, so objects made this way share that
 * component. GenerateIdentity builds new identities for only two types.
 */
namespace ION.Simulation
{
    using Rule;

    public class CClientObjectFactory : CClientSimulationManager
    {
        public CClientObjectFactory()
        {
        }

        ////////////////////////////////////////////////////////////////

        public override bool Connect(CClientSimulationComponent rSimulationComponent)
        {
            if (!base.Connect(rSimulationComponent))
            {
                return CDebugRule.ErrorReturn(false);
            }

            return true;
        }

        public override void Disconnect()
        {
            base.Disconnect();
        }

        ////////////////////////////////////////////////////////////////

        public CSimulationIdentity GenerateIdentity(SOB_TYPE eObjectType, uint pkObject, ushort pkShard)
        {
            // Only CELL and SKILL produce an identity, and both build the same three-part identity
            // from the type, object number and shard. Every other type reports its name through
            // CDebugRule.Error and returns null, so callers must handle null.
            switch (eObjectType)
            {
                case SOB_TYPE.CELL:  return new CSimulationIdentity(eObjectType, pkObject, pkShard);              
                case SOB_TYPE.SKILL: return new CSimulationIdentity(eObjectType, pkObject, pkShard);             
                default: CDebugRule.Error(eObjectType.ToString()); break;
            }

            return null;
        }

        public CSimulationObject CreateObject(CSimulationIdentity rObjectIdentity)
        {
            // The identity's own Type picks the class. The identity object is passed unchanged
            // into the new object.
            SOB_TYPE eObjectType = rObjectIdentity.Type;
            switch (eObjectType)
            {
                case SOB_TYPE.LAND:      return BuildLand(rObjectIdentity);
                case SOB_TYPE.AREA:      return BuildArea(rObjectIdentity);
                case SOB_TYPE.CELL:      return BuildCell(rObjectIdentity);
                case SOB_TYPE.UNIT:      return BuildUnit(rObjectIdentity);
                // Work, cooltime, dynashot, skill, socket, union, chest, goal and enemy carry no
                // child inventories, so they are built inline. Of these, only CClientWork also
                // receives the SimulationComponent.
                case SOB_TYPE.WORK:      { CClientWork pkWork = new CClientWork(rObjectIdentity, SimulationComponent); CDebugRule.Assert(null != pkWork); return pkWork; }
                case SOB_TYPE.NOTE:      return BuildNote(rObjectIdentity);
                case SOB_TYPE.FRIEND:    return BuildFriend(rObjectIdentity);
                case SOB_TYPE.FOLLOWER:  return BuildFollower(rObjectIdentity);
                case SOB_TYPE.AVATAR:    return BuildAvatar(rObjectIdentity);
                case SOB_TYPE.MOB:       return BuildMob(rObjectIdentity);
                case SOB_TYPE.COOLTIME:  { CClientCooltime pkCooltime = new CClientCooltime(rObjectIdentity); CDebugRule.Assert(null != pkCooltime); return pkCooltime; }
                case SOB_TYPE.DYNASHOT:  { CClientDynashot pkDynashot = new CClientDynashot(rObjectIdentity); CDebugRule.Assert(null != pkDynashot); return pkDynashot; }             
                case SOB_TYPE.ITEM:      return BuildItem(rObjectIdentity);
                case SOB_TYPE.SKILL:     { CClientSkill pkSkill = new CClientSkill(rObjectIdentity); CDebugRule.Assert(null != pkSkill); return pkSkill; }
                case SOB_TYPE.SOCKET:    { CClientSocket pkSocket = new CClientSocket(rObjectIdentity); CDebugRule.Assert(null != pkSocket); return pkSocket; }
                case SOB_TYPE.UNION:     { CClientUnion pkUnion = new CClientUnion(rObjectIdentity); CDebugRule.Assert(null != pkUnion); return pkUnion; }                
                case SOB_TYPE.CHEST:     { CClientChest pkChest = new CClientChest(rObjectIdentity); CDebugRule.Assert(null != pkChest); return pkChest; }               
                case SOB_TYPE.MISSION:   return BuildMission(rObjectIdentity);
                case SOB_TYPE.GOAL:      { CClientGoal pkGoal = new CClientGoal(rObjectIdentity); CDebugRule.Assert(null != pkGoal); return pkGoal; }
                case SOB_TYPE.ENEMY:     { CClientEnemy pkEnemy = new CClientEnemy(rObjectIdentity); CDebugRule.Assert(null != pkEnemy); return pkEnemy; }
                // Any type without a case, INVENTORY among them, is reported by name and yields
                // null instead of an object.
                default: CDebugRule.Error(eObjectType.ToString()); break;
            }

            return null;
        }
 
        /// <summary>
        /// An avatar gets six inventories: cooltime, dynashot, slot, skill, union and chest. Each
        /// is created fresh per avatar and bound to the shared SimulationComponent.
        /// </summary>
        private CSimulationObject BuildAvatar(CSimulationIdentity rObjectIdentity)
        {
            CClientAvatar pkAvatar = new CClientAvatar(rObjectIdentity, SimulationComponent);
            CDebugRule.Assert(null != pkAvatar);

            // Inventory identities use the two-argument constructor: the INVENTORY type plus a
            // fixed number. The number is fixed per inventory kind, so every avatar's cooltime
            // inventory carries 8, the same as every mob's.
            CSimulationIdentity pkCooltimeInventoryIdentity = new CSimulationIdentity(SOB_TYPE.INVENTORY, 8u);
            CDebugRule.Assert(null != pkCooltimeInventoryIdentity);
            pkAvatar.CooltimeInventory = new CClientCooltimeInventory(pkCooltimeInventoryIdentity, SimulationComponent);

            CSimulationIdentity pkDynashotInventoryIdentity = new CSimulationIdentity(SOB_TYPE.INVENTORY, 9u);
            CDebugRule.Assert(null != pkDynashotInventoryIdentity);
            pkAvatar.DynashotInventory = new CClientDynashotInventory(pkDynashotInventoryIdentity, SimulationComponent);

            CSimulationIdentity pkSlotInventoryIdentity = new CSimulationIdentity(SOB_TYPE.INVENTORY, 19u);
            CDebugRule.Assert(null != pkSlotInventoryIdentity);
            pkAvatar.SlotInventory = new CClientSlotInventory(pkSlotInventoryIdentity, SimulationComponent);

            CSimulationIdentity pkSkillInventoryIdentity = new CSimulationIdentity(SOB_TYPE.INVENTORY, 11u);
            CDebugRule.Assert(null != pkSkillInventoryIdentity);
            pkAvatar.SkillInventory = new CClientSkillInventory(pkSkillInventoryIdentity, SimulationComponent);

            CSimulationIdentity pkUnionInventoryIdentity = new CSimulationIdentity(SOB_TYPE.INVENTORY, 12u);
            CDebugRule.Assert(null != pkUnionInventoryIdentity);
            pkAvatar.UnionInventory = new CClientUnionInventory(pkUnionInventoryIdentity, SimulationComponent);

            CSimulationIdentity pkChestInventoryIdentity = new CSimulationIdentity(SOB_TYPE.INVENTORY, 13u);
            CDebugRule.Assert(null != pkChestInventoryIdentity);
            pkAvatar.ChestInventory = new CClientChestInventory(pkChestInventoryIdentity, SimulationComponent);

            return pkAvatar;
        }

        /// <summary>
        /// A mob shares the skill (11), cooltime (8) and dynashot (9) numbers with the avatar. It
        /// adds an enemy inventory (18) and has no slot, union or chest inventory.
        /// </summary>
        private CSimulationObject BuildMob(CSimulationIdentity rObjectIdentity)
        {
            CClientMob pkMob = new CClientMob(rObjectIdentity, SimulationComponent);
            CDebugRule.Assert(null != pkMob);

            CSimulationIdentity pkSkillInventoryIdentity = new CSimulationIdentity(SOB_TYPE.INVENTORY, 11u);
            CDebugRule.Assert(null != pkSkillInventoryIdentity);
            pkMob.SkillInventory = new CClientSkillInventory(pkSkillInventoryIdentity, SimulationComponent);

            CSimulationIdentity pkCooltimeInventoryIdentity = new CSimulationIdentity(SOB_TYPE.INVENTORY, 8u);
            CDebugRule.Assert(null != pkCooltimeInventoryIdentity);
            pkMob.CooltimeInventory = new CClientCooltimeInventory(pkCooltimeInventoryIdentity, SimulationComponent);

            CSimulationIdentity pkDynashotInventoryIdentity = new CSimulationIdentity(SOB_TYPE.INVENTORY, 9u);
            CDebugRule.Assert(null != pkDynashotInventoryIdentity);
            pkMob.DynashotInventory = new CClientDynashotInventory(pkDynashotInventoryIdentity, SimulationComponent);

            CSimulationIdentity pkEnemyInventoryIdentity = new CSimulationIdentity(SOB_TYPE.INVENTORY, 18u);
            CDebugRule.Assert(null != pkEnemyInventoryIdentity);
            pkMob.EnemyInventory = new CClientEnemyInventory(pkEnemyInventoryIdentity, SimulationComponent);

            return pkMob;
        }

        /// <summary>
        /// A land owns eight inventories, for units, work, avatars, friends, followers, notes,
        /// missions and items. Within one land each uses a different fixed number, from 2 to 7 plus
        /// 10 and 14.
        /// </summary>
        private CSimulationObject BuildLand(CSimulationIdentity rObjectIdentity)
        {
            // The land constructor takes the SimulationComponent, and so does each of its
            // inventories below.
            CClientLand pkLand = new CClientLand(rObjectIdentity, SimulationComponent);
            CDebugRule.Assert(null != pkLand);

            CSimulationIdentity pkUnitInventoryIdentity = new CSimulationIdentity(SOB_TYPE.INVENTORY, 2u);
            CDebugRule.Assert(null != pkUnitInventoryIdentity);
            pkLand.UnitInventory = new CClientUnitInventory(pkUnitInventoryIdentity, SimulationComponent);

            CSimulationIdentity pkWorkInventoryIdentity = new CSimulationIdentity(SOB_TYPE.INVENTORY, 3u);
            CDebugRule.Assert(null != pkWorkInventoryIdentity);
            pkLand.WorkInventory = new CClientWorkInventory(pkWorkInventoryIdentity, SimulationComponent);

            CSimulationIdentity pkAvatarInventoryIdentity = new CSimulationIdentity(SOB_TYPE.INVENTORY, 7u);
            CDebugRule.Assert(null != pkAvatarInventoryIdentity);
            pkLand.AvatarInventory = new CClientAvatarInventory(pkAvatarInventoryIdentity, SimulationComponent);

            CSimulationIdentity pkFriendInventoryIdentity = new CSimulationIdentity(SOB_TYPE.INVENTORY, 5u);
            CDebugRule.Assert(null != pkFriendInventoryIdentity);
            pkLand.FriendInventory = new CClientFriendInventory(pkFriendInventoryIdentity, SimulationComponent);

            CSimulationIdentity pkFollowerInventoryIdentity = new CSimulationIdentity(SOB_TYPE.INVENTORY, 6u);
            CDebugRule.Assert(null != pkFollowerInventoryIdentity);
            pkLand.FollowerInventory = new CClientFollowerInventory(pkFollowerInventoryIdentity, SimulationComponent);

            CSimulationIdentity pkNoteInventoryIdentity = new CSimulationIdentity(SOB_TYPE.INVENTORY, 4u);
            CDebugRule.Assert(null != pkNoteInventoryIdentity);
            pkLand.NoteInventory = new CClientNoteInventory(pkNoteInventoryIdentity, SimulationComponent);

            CSimulationIdentity pkMissionInventoryIdentity = new CSimulationIdentity(SOB_TYPE.INVENTORY, 14u);
            CDebugRule.Assert(null != pkMissionInventoryIdentity);
            pkLand.MissionInventory = new CClientMissionInventory(pkMissionInventoryIdentity, SimulationComponent);

            CSimulationIdentity pkItemInventoryIdentity = new CSimulationIdentity(SOB_TYPE.INVENTORY, 10u);
            CDebugRule.Assert(null != pkItemInventoryIdentity);
            pkLand.ItemInventory = new CClientItemInventory(pkItemInventoryIdentity, SimulationComponent);

            return pkLand;
        }

        /// <summary>
        /// The area itself is built without the SimulationComponent, but its cell (1) and gacha
        /// (20) inventories are given it.
        /// </summary>
        private CSimulationObject BuildArea(CSimulationIdentity rObjectIdentity)
        {
            CClientArea pkArea = new CClientArea(rObjectIdentity);
            CDebugRule.Assert(null != pkArea);

            CSimulationIdentity pkCellInventoryIdentity = new CSimulationIdentity(SOB_TYPE.INVENTORY, 1u);
            CDebugRule.Assert(null != pkCellInventoryIdentity);
            pkArea.CellInventory = new CClientCellInventory(pkCellInventoryIdentity, SimulationComponent);

            CSimulationIdentity pkGachaInventoryIdentity = new CSimulationIdentity(SOB_TYPE.INVENTORY, 20u);
            CDebugRule.Assert(null != pkGachaInventoryIdentity);
            pkArea.GachaInventory = new CClientGachaInventory(pkGachaInventoryIdentity, SimulationComponent);

            return pkArea;
        }

        /// <summary>
        /// A cell has no inventories, so it is returned as constructed.
        /// </summary>
        private CSimulationObject BuildCell(CSimulationIdentity rObjectIdentity)
        {
            CClientCell pkCell = new CClientCell(rObjectIdentity);
            CDebugRule.Assert(null != pkCell);

            return pkCell;
        }

        /// <summary>
        /// A unit gets the SimulationComponent but no child inventories.
        /// </summary>
        private CSimulationObject BuildUnit(CSimulationIdentity rObjectIdentity)
        {
            CClientUnit pkUnit = new CClientUnit(rObjectIdentity, SimulationComponent);
            CDebugRule.Assert(null != pkUnit);

            return pkUnit;
        }

        /// <summary>
        /// A note carries one gift inventory (16), which is how content hangs off a note in this
        /// model.
        /// </summary>
        private CSimulationObject BuildNote(CSimulationIdentity rObjectIdentity)
        {
            CClientNote pkNote = new CClientNote(rObjectIdentity);
            CDebugRule.Assert(null != pkNote);

            CSimulationIdentity pkGiftInventoryIdentity = new CSimulationIdentity(SOB_TYPE.INVENTORY, 16u);
            CDebugRule.Assert(null != pkGiftInventoryIdentity);
            pkNote.GiftInventory = new CClientGiftInventory(pkGiftInventoryIdentity, SimulationComponent);

            return pkNote;
        }

        /// <summary>
        /// Each item gets its own socket inventory (21), and socket objects themselves are built
        /// inline in CreateObject.
        /// </summary>
        private CSimulationObject BuildItem(CSimulationIdentity rObjectIdentity)
        {
            CClientItem pkItem = new CClientItem(rObjectIdentity);
            CDebugRule.Assert(null != pkItem);

            CSimulationIdentity pkSocketInventoryIdentity = new CSimulationIdentity(SOB_TYPE.INVENTORY, 21u);
            CDebugRule.Assert(null != pkSocketInventoryIdentity);
            pkItem.SocketInventory = new CClientSocketInventory(pkSocketInventoryIdentity, SimulationComponent);

            return pkItem;
        }

        /// <summary>
        /// A mission owns a goal inventory (15). Goals are likewise built inline in CreateObject,
        /// so a mission and its goals come from separate CreateObject calls.
        /// </summary>
        private CSimulationObject BuildMission(CSimulationIdentity rObjectIdentity)
        {
            CClientMission pkMission = new CClientMission(rObjectIdentity, SimulationComponent);
            CDebugRule.Assert(null != pkMission);

            CSimulationIdentity pkGoalInventoryIdentity = new CSimulationIdentity(SOB_TYPE.INVENTORY, 15u);
            CDebugRule.Assert(null != pkGoalInventoryIdentity);
            pkMission.GoalInventory = new CClientGoalInventory(pkGoalInventoryIdentity, SimulationComponent);

            return pkMission;
        }

        /// <summary>
        /// Friend and follower objects take only their identity and get no inventories.
        /// </summary>
        private CSimulationObject BuildFriend(CSimulationIdentity rObjectIdentity)
        {
            CClientFriend pkFriend = new CClientFriend(rObjectIdentity);
            CDebugRule.Assert(null != pkFriend);

            return pkFriend;
        }

        private CSimulationObject BuildFollower(CSimulationIdentity rObjectIdentity)
        {
            CClientFollower pkFollower = new CClientFollower(rObjectIdentity);
            CDebugRule.Assert(null != pkFollower);

            return pkFollower;
        }
    }
}
