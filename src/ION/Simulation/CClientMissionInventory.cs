/*
 * Fans game events out to every mission held in this inventory, and answers whether a mission
 * index is already covered. Each Perform method walks IterateContent in order and forwards the
 * event to each CClientMission. The first mission that reports false stops the walk, and the
 * method returns through CDebugRule.ErrorReturn with false; missions already visited keep whatever
 * they did. Overloads without an avatar identity pass TARGET_LAND. Overloads that take one call
 * MatchAvatar on each mission and then forward with TARGET_AVATAR. An empty inventory makes every
 * Perform method return true.
 */
namespace ION.Simulation {
public class CClientMissionInventory : CClientSimulationInventory {
	public				CClientMissionInventory(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent) : base(rObjectIdentity, rSimulationComponent) {
		// The base constructor has already run when the identity's object value is checked against
		// the one value this inventory kind accepts.
		ION.Rule.CDebugRule.Assert(rObjectIdentity.Object == 14u);
	}
	/// <summary>
	/// Returns the shared CClientShareComponent instance, not the simulation component given to the
	/// constructor. IsExistMission reaches the mission reward table through it.
	/// </summary>
	protected ION.Share.CClientShareComponent
				   ShareComponent{
		get {
			return ION.Share.CClientShareComponent.Instance;
		}
	}
	/// <summary>
	/// Wraps a fresh content enumeration in a CMissionIterator. MissionErase walks its MissionList
	/// instead of IterateContent while it deletes.
	/// </summary>
	public CMissionIterator		Iterator() { return new CMissionIterator(IterateContent()); }
	/// <summary>
	/// Friend and guest events carry no target type and no argument, so each mission is asked once
	/// with no avatar matching. The same holds for PerformFriendAdd, PerformFriendVisit,
	/// PerformGuestBook and PerformGuestVisit below.
	/// </summary>
	public bool			PerformFriendInvite() {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformFriendInvite()) {
				// Returning here means missions after the failing one never see the event, and the
				// ones before it are not undone.
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		// Reached only when every mission accepted the event, which includes the case of no
		// missions at all.
		return true;
	}
	public bool			PerformFriendAdd() {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformFriendAdd()) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformFriendVisit() {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformFriendVisit()) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformGuestBook() {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformGuestBook()) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformGuestVisit() {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformGuestVisit()) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	/// <summary>
	/// Unit events pass their arguments straight through with no target type and no avatar
	/// matching.
	/// </summary>
	public bool			PerformUnitSetup(uint idxItem, int nNumber) {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformUnitSetup(idxItem, nNumber)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	/// <summary>
	/// The role type and level reach every mission unchanged; no range check on uLevel happens at
	/// this level.
	/// </summary>
	public bool			PerformUnitUpgrade(ION.Rule.UNIT_ROLE_TYPE eRoleType, int uLevel) {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformUnitUpgrade(eRoleType, uLevel)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformUnitGain(ION.Rule.UNIT_SORT_TYPE eSortType, int nNumber) {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformUnitGain(eSortType, nNumber)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	/// <summary>
	/// Land form of work start: the work index is forwarded with TARGET_LAND and no avatar is
	/// matched.
	/// </summary>
	public bool			PerformWorkStart(uint idxWork) {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformWorkStart(ION.Rule.TARGET_TYPE.TARGET_LAND, idxWork)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	/// <summary>
	/// Avatar form: each mission is first given rAvatarIdentity through MatchAvatar and then asked
	/// to handle the TARGET_AVATAR event. The outcome of MatchAvatar is not checked.
	/// </summary>
	public bool			PerformWorkStart(CSimulationIdentity rAvatarIdentity, uint idxWork) {
		foreach(CClientMission rMission in IterateContent()) {
			// Must stay before the forwarded call, so that each mission receives the avatar
			// identity before it handles the event.
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformWorkStart(ION.Rule.TARGET_TYPE.TARGET_AVATAR, idxWork)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	/// <summary>
	/// Work end follows the same land and avatar split as PerformWorkStart: the land form is here
	/// and the avatar form follows.
	/// </summary>
	public bool			PerformWorkEnd(uint idxWork) {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformWorkEnd(ION.Rule.TARGET_TYPE.TARGET_LAND, idxWork)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformWorkEnd(CSimulationIdentity rAvatarIdentity, uint idxWork) {
		foreach(CClientMission rMission in IterateContent()) {
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformWorkEnd(ION.Rule.TARGET_TYPE.TARGET_AVATAR, idxWork)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	/// <summary>
	/// Harvest has only a land form, and it forwards a work sort type instead of a work index.
	/// </summary>
	public bool			PerformWorkHarvest(ION.Rule.WORK_SORT_TYPE eSortType) {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformWorkHarvest(ION.Rule.TARGET_TYPE.TARGET_LAND, eSortType)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	/// <summary>
	/// Extract, upgrade and enchant are keyed by an equipment slot type rather than a work index.
	/// Each comes as a land and avatar pair.
	/// </summary>
	public bool			PerformWorkExtract(ION.Rule.EQUIP_TYPE eSlotType) {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformWorkExtract(ION.Rule.TARGET_TYPE.TARGET_LAND, eSlotType)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformWorkExtract(CSimulationIdentity rAvatarIdentity, ION.Rule.EQUIP_TYPE eSlotType) {
		foreach(CClientMission rMission in IterateContent()) {
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformWorkExtract(ION.Rule.TARGET_TYPE.TARGET_AVATAR, eSlotType)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformWorkUpgrade(ION.Rule.EQUIP_TYPE eSlotType) {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformWorkUpgrade(ION.Rule.TARGET_TYPE.TARGET_LAND, eSlotType)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformWorkUpgrade(CSimulationIdentity rAvatarIdentity, ION.Rule.EQUIP_TYPE eSlotType) {
		foreach(CClientMission rMission in IterateContent()) {
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformWorkUpgrade(ION.Rule.TARGET_TYPE.TARGET_AVATAR, eSlotType)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	/// <summary>
	/// Accelerate uses the same index-based land and avatar pair as PerformWorkStart.
	/// </summary>
	public bool			PerformWorkAccelerate(uint idxWork) {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformWorkAccelerate(ION.Rule.TARGET_TYPE.TARGET_LAND, idxWork)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformWorkAccelerate(CSimulationIdentity rAvatarIdentity, uint idxWork) {
		foreach(CClientMission rMission in IterateContent()) {
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformWorkAccelerate(ION.Rule.TARGET_TYPE.TARGET_AVATAR, idxWork)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	/// <summary>
	/// Item gain forwards the index, level and count unchanged; nNumber is not checked for zero or
	/// negative values here.
	/// </summary>
	public bool			PerformItemGain(uint idxItem, int uLevel, int nNumber) {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformItemGain(ION.Rule.TARGET_TYPE.TARGET_LAND, idxItem, uLevel, nNumber)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformItemGain(CSimulationIdentity rAvatarIdentity, uint idxItem, int uLevel, int nNumber) {
		foreach(CClientMission rMission in IterateContent()) {
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformItemGain(ION.Rule.TARGET_TYPE.TARGET_AVATAR, idxItem, uLevel, nNumber)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	/// <summary>
	/// Buy, level and equip exist only in avatar form, so MatchAvatar always runs before them.
	/// </summary>
	public bool			PerformItemBuy(CSimulationIdentity rAvatarIdentity, uint idxItem, int nNumber) {
		foreach(CClientMission rMission in IterateContent()) {
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformItemBuy(ION.Rule.TARGET_TYPE.TARGET_AVATAR, idxItem, nNumber)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	/// <summary>
	/// Sell passes no target type and matches no avatar, unlike most other item events.
	/// </summary>
	public bool			PerformItemSell(uint idxItem, int nNumber) {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformItemSell(idxItem, nNumber)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformItemLevel(CSimulationIdentity rAvatarIdentity, uint idxItem, int uLevel) {
		foreach(CClientMission rMission in IterateContent()) {
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformItemLevel(ION.Rule.TARGET_TYPE.TARGET_AVATAR, idxItem, uLevel)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformItemEnchant(ION.Rule.EQUIP_TYPE eSlotType) {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformItemEnchant(ION.Rule.TARGET_TYPE.TARGET_LAND, eSlotType)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformItemEnchant(CSimulationIdentity rAvatarIdentity, ION.Rule.EQUIP_TYPE eSlotType) {
		foreach(CClientMission rMission in IterateContent()) {
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformItemEnchant(ION.Rule.TARGET_TYPE.TARGET_AVATAR, eSlotType)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformItemEquip(CSimulationIdentity rAvatarIdentity, uint idxItem) {
		foreach(CClientMission rMission in IterateContent()) {
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformItemEquip(ION.Rule.TARGET_TYPE.TARGET_AVATAR, idxItem)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	/// <summary>
	/// Unseal comes as a land and avatar pair keyed by the item index.
	/// </summary>
	public bool			PerformItemUnseal(uint idxItem) {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformItemUnseal(ION.Rule.TARGET_TYPE.TARGET_LAND, idxItem)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformItemUnseal(CSimulationIdentity rAvatarIdentity, uint idxItem) {
		foreach(CClientMission rMission in IterateContent()) {
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformItemUnseal(ION.Rule.TARGET_TYPE.TARGET_AVATAR, idxItem)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	/// <summary>
	/// Avatar gain is offered only as a land form by this method.
	/// </summary>
	public bool			PerformAvatarGain(uint idxKind) {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformAvatarGain(ION.Rule.TARGET_TYPE.TARGET_LAND, idxKind)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformAvatarUpgrade(CSimulationIdentity rAvatarIdentity, uint idxKind) {
		foreach(CClientMission rMission in IterateContent()) {
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformAvatarGain(ION.Rule.TARGET_TYPE.TARGET_AVATAR, idxKind)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	/// <summary>
	/// Avatar and skill growth exist only in avatar form. They forward both the kind or skill index
	/// and the level.
	/// </summary>
	public bool			PerformAvatarGrow(CSimulationIdentity rAvatarIdentity, uint idxKind, int uLevel) {
		foreach(CClientMission rMission in IterateContent()) {
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformAvatarGrow(ION.Rule.TARGET_TYPE.TARGET_AVATAR, idxKind, uLevel)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformSkillGrow(CSimulationIdentity rAvatarIdentity, uint idxSkill, int uLevel) {
		foreach(CClientMission rMission in IterateContent()) {
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformSkillGrow(ION.Rule.TARGET_TYPE.TARGET_AVATAR, idxSkill, uLevel)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	/// <summary>
	/// Travel comes as a land and avatar pair keyed by an area index.
	/// </summary>
	public bool			PerformAvatarTravel(uint idxArea) {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformAvatarTravel(ION.Rule.TARGET_TYPE.TARGET_LAND, idxArea)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformAvatarTravel(CSimulationIdentity rAvatarIdentity, uint idxArea) {
		foreach(CClientMission rMission in IterateContent()) {
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformAvatarTravel(ION.Rule.TARGET_TYPE.TARGET_AVATAR, idxArea)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	/// <summary>
	/// Dungeon clear forwards two indices, the dungeon and then the room, in both land and avatar
	/// forms.
	/// </summary>
	public bool			PerformDungeonClear(uint idxDungen, uint idxRoom) {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformDungeonClear(ION.Rule.TARGET_TYPE.TARGET_LAND, idxDungen, idxRoom)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformDungeonClear(CSimulationIdentity rAvatarIdentity, uint idxDungen, uint idxRoom) {
		foreach(CClientMission rMission in IterateContent()) {
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformDungeonClear(ION.Rule.TARGET_TYPE.TARGET_AVATAR, idxDungen, idxRoom)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	/// <summary>
	/// Mob hunting, mob hitting and area hunting each come as a land and avatar pair keyed by a
	/// kind or area index.
	/// </summary>
	public bool			PerformMobHunting(uint idxKind) {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformMobHunting(ION.Rule.TARGET_TYPE.TARGET_LAND, idxKind)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformMobHunting(CSimulationIdentity rAvatarIdentity, uint idxKind) {
		foreach(CClientMission rMission in IterateContent()) {
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformMobHunting(ION.Rule.TARGET_TYPE.TARGET_AVATAR, idxKind)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformMobHitting(uint idxKind) {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformMobHitting(ION.Rule.TARGET_TYPE.TARGET_LAND, idxKind)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformMobHitting(CSimulationIdentity rAvatarIdentity, uint idxKind) {
		foreach(CClientMission rMission in IterateContent()) {
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformMobHitting(ION.Rule.TARGET_TYPE.TARGET_AVATAR, idxKind)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformAreaHunting(uint idxArea) {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformAreaHunting(ION.Rule.TARGET_TYPE.TARGET_LAND, idxArea)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformAreaHunting(CSimulationIdentity rAvatarIdentity, uint idxArea) {
		foreach(CClientMission rMission in IterateContent()) {
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformAreaHunting(ION.Rule.TARGET_TYPE.TARGET_AVATAR, idxArea)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	/// <summary>
	/// Block check forwards only a count, with no target type and no avatar.
	/// </summary>
	public bool			PerformBlockCheck(int nNumber) {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformBlockCheck(nNumber)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	/// <summary>
	/// Status check, skill check, skill use and avatar hunting exist only in avatar form.
	/// </summary>
	public bool			PerformStatusCheck(CSimulationIdentity rAvatarIdentity, uint idxKind) {
		foreach(CClientMission rMission in IterateContent()) {
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformStatusCheck(ION.Rule.TARGET_TYPE.TARGET_AVATAR, idxKind)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformSkillCheck(CSimulationIdentity rAvatarIdentity, uint idxKind) {
		foreach(CClientMission rMission in IterateContent()) {
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformSkillCheck(ION.Rule.TARGET_TYPE.TARGET_AVATAR, idxKind)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformSkillUse(CSimulationIdentity rAvatarIdentity, uint idxSkill) {
		foreach(CClientMission rMission in IterateContent()) {
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformSkillUse(ION.Rule.TARGET_TYPE.TARGET_AVATAR, idxSkill)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	/// <summary>
	/// Talk comes as a land and avatar pair keyed by a kind index.
	/// </summary>
	public bool			PerformAvatarTalk(uint idxKind) {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformAvatarTalk(ION.Rule.TARGET_TYPE.TARGET_LAND, idxKind)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformAvatarTalk(CSimulationIdentity rAvatarIdentity, uint idxKind) {
		foreach(CClientMission rMission in IterateContent()) {
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformAvatarTalk(ION.Rule.TARGET_TYPE.TARGET_AVATAR, idxKind)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformAvatarHunting(CSimulationIdentity rAvatarIdentity, uint idxKind) {
		foreach(CClientMission rMission in IterateContent()) {
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformAvatarHunting(ION.Rule.TARGET_TYPE.TARGET_AVATAR, idxKind)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	/// <summary>
	/// Targeting comes as a land and avatar pair keyed by a kind index.
	/// </summary>
	public bool			PerformMobTargeting(uint idxKind) {
		foreach(CClientMission rMission in IterateContent()) {
			if(!rMission.PerformMobTargeting(ION.Rule.TARGET_TYPE.TARGET_LAND, idxKind)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	public bool			PerformMobTargeting(CSimulationIdentity rAvatarIdentity, uint idxKind) {
		foreach(CClientMission rMission in IterateContent()) {
			rMission.MatchAvatar(rAvatarIdentity);
			if(!rMission.PerformMobTargeting(ION.Rule.TARGET_TYPE.TARGET_AVATAR, idxKind)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	/// <summary>
	/// Deletes every mission whose AvatarIdentity IsSame as the given identity, and leaves missions
	/// of other avatars in place. Returns true when nothing matches. A failed DeleteContent stops
	/// the walk, and deletions already made stay.
	/// </summary>
	public bool			MissionErase(CSimulationIdentity rAvatarIdentity) {
		CMissionIterator rIterator = Iterator();
		// Runs over the iterator's MissionList rather than IterateContent; this is the form the
		// method uses while it removes content.
		foreach(CClientMission rMission in rIterator.MissionList) {
			if(!rMission.AvatarIdentity.IsSame(rAvatarIdentity)) {
				continue;
			}
			// Deletion goes by the mission's own identity, Self, not by the avatar identity it was
			// matched on.
			if(!DeleteContent(rMission.Self)) {
				return ION.Rule.CDebugRule.ErrorReturn(false);
			}
		}
		return true;
	}
	/// <summary>
	/// A mission index counts as present in two cases: a held mission reports a link to idxMission
	/// through IsExistLink, or a held mission's MissionIndex is among the links the reward table
	/// lists for idxMission. For example, if the table lists links 7 and 9 for mission 5 and a held
	/// mission has MissionIndex 9, IsExistMission(5) returns true.
	/// </summary>
	public bool			IsExistMission(uint idxMission) {
		ION.Share.CMissionRewardTable rTable = null;
		// The table must load even when the inventory is empty. A failed lookup returns the error
		// result before any mission is examined.
		if(!ShareComponent.LookupTable(ION.Rule.TABLE_TYPE.MISSION_REWARD, ref rTable)) {
			return ION.Rule.CDebugRule.ErrorReturn(false);
		}
		foreach(CClientMission rMission in IterateContent()) {
			if(rMission.IsExistLink(idxMission)) {
				return true;
			}
			// The link list depends only on idxMission, so every mission is compared against the
			// same list, which is built again on each pass.
			ION.Share.CMissionLinkIterator rLinkIterator = rTable.Iterator(idxMission);
			foreach(uint idxLink in rLinkIterator.LinkList) {
				if(rMission.MissionIndex == idxLink) {
					return true;
				}
			}
		}
		// Reached when no mission matched directly or through the table, including when there are
		// no missions.
		return false;
	}
}
}
