/*
 * Turns parsed JSON server responses into plain data structs, one struct per response kind, each
 * filled by a constructor that takes a JsonDocument. Constructors read named keys with GetField
 * and cast numeric values from the node's n to the field's int, uint or enum type. Nested objects
 * such as Xp, Hp, Money and Upgrade are reached by chaining GetField. Lists of avatars, items,
 * skills, missions, goals and ranks become fresh arrays sized from the JSON list count, and an
 * entry with no keys stands for an empty list. The structs share no state, and each is complete
 * once its constructor returns.
 */
using System;
using System.Xml.Serialization;

using ION.Engine;

namespace ION.Rule
{
	/// <summary>
	/// Holds the whole avatar roster. The document passed in is itself the JSON array of avatars,
	/// not an object with a named list inside it.
	/// </summary>
	public struct DTOC_AVATAR_LOAD
	{
		public LIST_AVATAR_DATA[] aAvatar;

		/// <summary>
		/// Builds one LIST_AVATAR_DATA per array entry, then fills that avatar's item list, with
		/// five socket slots per item, and its skill list. For example, a roster of 2 avatars with
		/// 3 items each gives aAvatar.Length 2 and aItem.Length 3 on each avatar.
		/// </summary>
		public DTOC_AVATAR_LOAD(JsonDocument rDocument)
		{
			// The array is sized from the JSON list count before any entry is read, so every slot
			// exists even if an entry later turns out to be the empty marker.
			aAvatar = new LIST_AVATAR_DATA[rDocument.list.Count];

			JsonDocument avatar = null;
			for (int i = 0; i < aAvatar.Length; i++) {
				avatar = rDocument[i];
				CDebugRule.Assert(avatar != null);

				// An avatar with no keys is taken as the empty-list marker. The whole array is
				// replaced by a zero-length one and the outer loop ends, so avatars already read
				// before it are dropped as well. For the input [{}] the result is aAvatar.Length
				// 0.
				if (avatar.keys.Count <= 0) {
					aAvatar = new LIST_AVATAR_DATA[0];
					break;
				}

				aAvatar[i].pkAvatar										= (uint)avatar.GetField("pkAvatar").n;
				aAvatar[i].idxKind										= (uint)avatar.GetField("idxKind").n;
				// Enum fields are cast through int from the numeric node, so the server's integer
				// codes must match the CONDITION_TYPE values.
				aAvatar[i].eConditionType								= (CONDITION_TYPE)(int)avatar.GetField("eConditionType").n;
				aAvatar[i].nLevel										= (int)avatar.GetField("nLevel").n;
				aAvatar[i].nCountdown									= (int)avatar.GetField("nCountdown").n;
				// The keys nMaximum and nCurrent inside the Xp, Hp, Mp and Lp objects fill the
				// uMaximum and uCurrent members, even though the prefixes differ.
				aAvatar[i].sXp.uMaximum									= (int)avatar.GetField("Xp").GetField("nMaximum").n;
				aAvatar[i].sXp.uCurrent									= (int)avatar.GetField("Xp").GetField("nCurrent").n;
				aAvatar[i].sHp.uMaximum									= (int)avatar.GetField("Hp").GetField("nMaximum").n;
				aAvatar[i].sHp.uCurrent									= (int)avatar.GetField("Hp").GetField("nCurrent").n;
				aAvatar[i].sMp.uMaximum									= (int)avatar.GetField("Mp").GetField("nMaximum").n;
				aAvatar[i].sMp.uCurrent									= (int)avatar.GetField("Mp").GetField("nCurrent").n;
				aAvatar[i].sLp.uMaximum									= (int)avatar.GetField("Lp").GetField("nMaximum").n;
				aAvatar[i].sLp.uCurrent									= (int)avatar.GetField("Lp").GetField("nCurrent").n;
				aAvatar[i].sUpgrade.idxNext								= (uint)avatar.GetField("Upgrade").GetField("idxNext").n;
				aAvatar[i].sUpgrade.nSeat								= (int)avatar.GetField("Upgrade").GetField("nSeat").n;

				// Items come from this avatar's own aItem array. An empty marker here clears only
				// this avatar's item list and leaves the rest of the roster alone.
				JsonDocument aItem = avatar.GetField("aItem");
				aAvatar[i].aItem = new LIST_ITEM_DATA[aItem.list.Count];

				JsonDocument item = null;
				for (int j = 0; j < aAvatar[i].aItem.Length; j++) {
					item = aItem[j];
					CDebugRule.Assert(item != null);

					// A keyless item entry replaces this avatar's item array with a zero-length
					// one. Breaking here exits only the item loop, so skills are still read.
					if (item.keys.Count <= 0) {
						aAvatar[i].aItem = new LIST_ITEM_DATA[0];
						break;
					}

					aAvatar[i].aItem[j].pkItem							= (uint)item.GetField("pkItem").n;
					aAvatar[i].aItem[j].idxItem							= (uint)item.GetField("idxItem").n;
					aAvatar[i].aItem[j].eCauseType						= (CAUSE_TYPE)(int)item.GetField("eCauseType").n;
					aAvatar[i].aItem[j].nLevel							= (int)item.GetField("nLevel").n;
					aAvatar[i].aItem[j].nNumber							= (int)item.GetField("nNumber").n;

					// The socket array is fetched with the string indexer rather than GetField.
					JsonDocument aSocket = item["aSocket"];
					// There are always five socket slots, whatever the JSON array's length, so the
					// item's aSocket array must hold at least five values. Each slot takes the
					// value's n cast to uint.
					aAvatar[i].aItem[j].aSocket = new uint[5];

					JsonDocument socket = null;
					for (int k = 0; k < aAvatar[i].aItem[j].aSocket.Length; k++) {
						socket = aSocket[k];
						CDebugRule.Assert(socket != null);
						aAvatar[i].aItem[j].aSocket[k]					= (uint)socket.n;
					}
				}

				// Skills are read after items for the same avatar and follow the same sizing rule
				// and empty-marker rule.
				JsonDocument aSkill = avatar.GetField("aSkill");
				aAvatar[i].aSkill = new LIST_SKILL_DATA[aSkill.list.Count];

				JsonDocument skill = null;
				for (int j = 0; j < aAvatar[i].aSkill.Length; j++) {
					skill = aSkill[j];
					CDebugRule.Assert(skill != null);

					if (skill.keys.Count <= 0) {
						aAvatar[i].aSkill = new LIST_SKILL_DATA[0];
						break;
					}

					aAvatar[i].aSkill[j].pkSkill						= (uint)skill.GetField("pkSkill").n;
					aAvatar[i].aSkill[j].idxSkill						= (uint)skill.GetField("idxSkill").n;
					aAvatar[i].aSkill[j].nLevel							= (int)skill.GetField("nLevel").n;
				}
			}
		}
	};

	/// <summary>
	/// Carries the chosen avatar kind and the resulting money figures. The Money object's nGem and
	/// nGold keys go into uGem and uGold.
	/// </summary>
	public struct DTOC_AVATAR_SELECT
	{
		public uint idxKind;
		public PRICE_MONEY sMoney;

		public DTOC_AVATAR_SELECT(JsonDocument rDocument)
		{
			idxKind = (uint)rDocument.GetField("idxKind").n;
			sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
			sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;
		}
	};

	/// <summary>
	/// Holds a randomly produced avatar offer: its kind, level, price, starting items and skills.
	/// Unlike the roster entries, its items and skills carry no read primary key.
	/// </summary>
	public struct DTOC_AVATAR_RANDOM
	{
		public uint idxKind;
		public PRICE_MONEY sMoney;
		public int nLevel;
		public LIST_ITEM_DATA[] aItem;
		public LIST_SKILL_DATA[] aSkill;

		public DTOC_AVATAR_RANDOM(JsonDocument rDocument)
		{
			idxKind = (uint)rDocument.GetField("idxKind").n;
			nLevel = (int)rDocument.GetField("nLevel").n;
			sMoney.uGem										= (int)rDocument.GetField("Money").GetField("nGem").n;
			sMoney.uGold									= (int)rDocument.GetField("Money").GetField("nGold").n;

			JsonDocument aItem								= rDocument.GetField("aItem");
			// The this qualifier is needed because the local aItem, the JSON node, shadows the
			// field of the same name. The same pattern recurs in the constructors below.
			this.aItem = new LIST_ITEM_DATA[aItem.list.Count];

			JsonDocument item = null;
			for (int i = 0; i < this.aItem.Length; i++) {
				item = aItem[i];
				CDebugRule.Assert(item != null);

				// A keyless entry turns the item list into a zero-length array and stops reading.
				// Items already filled before it are discarded.
				if (item.keys.Count <= 0) {
					this.aItem = new LIST_ITEM_DATA[0];
					break;
				}

				// pkItem is set to 0 instead of being read, so every item in this result has
				// pkItem 0 even if the JSON entry holds a key.
				this.aItem[i].pkItem							= 0;
				this.aItem[i].idxItem							= (uint)item.GetField("idxItem").n;
				this.aItem[i].eCauseType						= (CAUSE_TYPE)(int)item.GetField("eCauseType").n;
				this.aItem[i].nLevel							= (int)item.GetField("nLevel").n;
				this.aItem[i].nNumber							= (int)item.GetField("nNumber").n;

				JsonDocument aSocket = item["aSocket"];
				// Five socket slots are read by position. The JSON aSocket array needs at least
				// five entries.
				this.aItem[i].aSocket = new uint[5];

				JsonDocument socket = null;
				for (int j = 0; j < this.aItem[i].aSocket.Length; j++) {
					socket = aSocket[j];
					CDebugRule.Assert(socket != null);
					this.aItem[i].aSocket[j]					= (uint)socket.n;
				}
			}

			JsonDocument aSkill								= rDocument.GetField("aSkill");
			this.aSkill = new LIST_SKILL_DATA[aSkill.list.Count];

			JsonDocument skill = null;
			for (int i = 0; i < this.aSkill.Length; i++) {
				skill = aSkill[i];
				CDebugRule.Assert(skill != null);

				if (skill.keys.Count <= 0) {
					this.aSkill = new LIST_SKILL_DATA[0];
					break;
				}

				// pkSkill is likewise fixed at 0 rather than read from the skill entry.
				this.aSkill[i].pkSkill							= 0;
				this.aSkill[i].idxSkill							= (uint)skill.GetField("idxSkill").n;
				this.aSkill[i].nLevel							= (int)skill.GetField("nLevel").n;
			}
		}
	};

	/// <summary>
	/// Carries a newly recruited avatar. It has the same stat fields as a roster entry, minus
	/// nCountdown, read from the top-level object rather than from an array, and adds the avatar's
	/// mission list.
	/// </summary>
	public struct DTOC_AVATAR_RECRUIT
	{
		public uint pkAvatar;
		public uint idxKind;
		public CONDITION_TYPE eConditionType;
		public int nLevel;
		public LIMIT_POINT sXp;
		public LIMIT_POINT sHp;
		public LIMIT_POINT sMp;
		public LIMIT_POINT sLp;
		public AVATAR_UPGRADE sUpgrade;
		public LIST_ITEM_DATA[] aItem;
		public LIST_SKILL_DATA[] aSkill;
		public LIST_MISSION_DATA[] aMission;

		public DTOC_AVATAR_RECRUIT(JsonDocument rDocument)
		{
			pkAvatar										= (uint)rDocument.GetField("pkAvatar").n;
			idxKind											= (uint)rDocument.GetField("idxKind").n;
			eConditionType									= (CONDITION_TYPE)(int)rDocument.GetField("eConditionType").n;
			nLevel											= (int)rDocument.GetField("nLevel").n;
			sXp.uMaximum									= (int)rDocument.GetField("Xp").GetField("nMaximum").n;
			sXp.uCurrent									= (int)rDocument.GetField("Xp").GetField("nCurrent").n;
			sHp.uMaximum									= (int)rDocument.GetField("Hp").GetField("nMaximum").n;
			sHp.uCurrent									= (int)rDocument.GetField("Hp").GetField("nCurrent").n;
			sMp.uMaximum									= (int)rDocument.GetField("Mp").GetField("nMaximum").n;
			sMp.uCurrent									= (int)rDocument.GetField("Mp").GetField("nCurrent").n;
			sLp.uMaximum									= (int)rDocument.GetField("Lp").GetField("nMaximum").n;
			sLp.uCurrent									= (int)rDocument.GetField("Lp").GetField("nCurrent").n;
			sUpgrade.idxNext								= (uint)rDocument.GetField("Upgrade").GetField("idxNext").n;
			sUpgrade.nSeat									= (int)rDocument.GetField("Upgrade").GetField("nSeat").n;

			JsonDocument aItem								= rDocument.GetField("aItem");
			this.aItem = new LIST_ITEM_DATA[aItem.list.Count];

			JsonDocument item = null;
			for (int i = 0; i < this.aItem.Length; i++) {
				item = aItem[i];
				CDebugRule.Assert(item != null);

				if (item.keys.Count <= 0) {
					this.aItem = new LIST_ITEM_DATA[0];
					break;
				}

				// Unlike the random offer, recruited items carry their real pkItem from the entry.
				this.aItem[i].pkItem							= (uint)item.GetField("pkItem").n;
				this.aItem[i].idxItem							= (uint)item.GetField("idxItem").n;
				this.aItem[i].eCauseType						= (CAUSE_TYPE)(int)item.GetField("eCauseType").n;
				this.aItem[i].nLevel							= (int)item.GetField("nLevel").n;
				this.aItem[i].nNumber							= (int)item.GetField("nNumber").n;

				JsonDocument aSocket = item["aSocket"];
				this.aItem[i].aSocket = new uint[5];

				JsonDocument socket = null;
				for (int j = 0; j < this.aItem[i].aSocket.Length; j++) {
					socket = aSocket[j];
					CDebugRule.Assert(socket != null);
					this.aItem[i].aSocket[j]					= (uint)socket.n;
				}
			}

			JsonDocument aSkill								= rDocument.GetField("aSkill");
			this.aSkill = new LIST_SKILL_DATA[aSkill.list.Count];

			JsonDocument skill = null;
			for (int i = 0; i < this.aSkill.Length; i++) {
				skill = aSkill[i];
				CDebugRule.Assert(skill != null);

				if (skill.keys.Count <= 0) {
					this.aSkill = new LIST_SKILL_DATA[0];
					break;
				}

				this.aSkill[i].pkSkill							= (uint)skill.GetField("pkSkill").n;
				this.aSkill[i].idxSkill							= (uint)skill.GetField("idxSkill").n;
				this.aSkill[i].nLevel							= (int)skill.GetField("nLevel").n;
			}

			// Missions are read last. Each one holds its own key, the owning avatar's key and a
			// mission index.
			JsonDocument aMission							= rDocument.GetField("aMission");
			this.aMission = new LIST_MISSION_DATA[aMission.list.Count];

			JsonDocument mission = null;
			for (int i = 0; i < this.aMission.Length; i++) {
				mission = aMission[i];
				CDebugRule.Assert(mission != null);

				// A keyless mission entry makes the whole mission list zero-length and stops the
				// loop.
				if (mission.keys.Count <= 0) {
					this.aMission = new LIST_MISSION_DATA[0];
					break;
				}

				this.aMission[i].pkMission						= (uint)mission.GetField("pkMission").n;
				this.aMission[i].pkAvatar						= (uint)mission.GetField("pkAvatar").n;
				this.aMission[i].idxMission						= (uint)mission.GetField("idxMission").n;

				// A mission without an aGoal key is skipped past goal reading. Its aGoal stays
				// null, the default for an array field in a struct element, rather than
				// zero-length, so code reading aGoal must handle both null and empty.
				if (!mission.HasField("aGoal")) {
					continue;
				}

				JsonDocument aGoal = mission.GetField("aGoal");
				this.aMission[i].aGoal = new LIST_GOAL_DATA[aGoal.list.Count];

				JsonDocument goal = null;
				for (int j = 0; j < this.aMission[i].aGoal.Length; j++) {
					goal = aGoal[j];
					CDebugRule.Assert(goal != null);

					// A keyless goal empties only this mission's goal array, and the loop moves on
					// to the next mission.
					if (goal.keys.Count <= 0) {
						this.aMission[i].aGoal = new LIST_GOAL_DATA[0];
						break;
					}

					this.aMission[i].aGoal[j].idxGoal			= (uint)goal.GetField("idxGoal").n;
					this.aMission[i].aGoal[j].nStep				= (int)goal.GetField("nStep").n;
					// bComplete is read from the node's b flag, not from n.
					this.aMission[i].aGoal[j].bComplete			= goal.GetField("bComplete").b;
				}
			}
		}
	};

	/// <summary>
	/// Carries the dismissed avatar's key and the money figures returned with it.
	/// </summary>
	public struct DTOC_AVATAR_DISMISS
	{
		public uint pkAvatar;
		public PRICE_MONEY sMoney;

		public DTOC_AVATAR_DISMISS(JsonDocument rDocument)
		{
			pkAvatar = (uint)rDocument.GetField("pkAvatar").n;
			sMoney.uGem										= (int)rDocument.GetField("Money").GetField("nGem").n;
			sMoney.uGold									= (int)rDocument.GetField("Money").GetField("nGold").n;
		}
	};

	/// <summary>
	/// Carries an avatar's new nEp, its countdown and its next upgrade index and seat, all read
	/// from flat keys except the nested Upgrade object.
	/// </summary>
	public struct DTOC_AVATAR_CHANGE
	{
		public uint pkAvatar;
		public int nEp;
		public int nCountdown;
		public AVATAR_UPGRADE sUpgrade;

		public DTOC_AVATAR_CHANGE(JsonDocument rDocument)
		{
			pkAvatar = (uint)rDocument.GetField("pkAvatar").n;
			nEp = (int)rDocument.GetField("nEp").n;
			nCountdown = (int)rDocument.GetField("nCountdown").n;
			sUpgrade.idxNext								= (uint)rDocument.GetField("Upgrade").GetField("idxNext").n;
			sUpgrade.nSeat									= (int)rDocument.GetField("Upgrade").GetField("nSeat").n;
		}
	};

	/// <summary>
	/// Carries an upgraded avatar's key and new kind together with its replacement skill and
	/// mission lists. It reads no items.
	/// </summary>
	public struct DTOC_AVATAR_UPGRADE
	{
		public uint pkAvatar;
		public uint idxKind;
		public LIST_SKILL_DATA[] aSkill;
		public LIST_MISSION_DATA[] aMission;

		public DTOC_AVATAR_UPGRADE(JsonDocument rDocument)
		{
			pkAvatar										= (uint)rDocument.GetField("pkAvatar").n;
			idxKind											= (uint)rDocument.GetField("idxKind").n;

			JsonDocument aSkill								= rDocument.GetField("aSkill");
			this.aSkill = new LIST_SKILL_DATA[aSkill.list.Count];

			JsonDocument skill = null;
			for (int i = 0; i < this.aSkill.Length; i++) {
				skill = aSkill[i];
				CDebugRule.Assert(skill != null);

				// The same empty-marker rule applies: a keyless skill entry leaves aSkill
				// zero-length.
				if (skill.keys.Count <= 0) {
					this.aSkill = new LIST_SKILL_DATA[0];
					break;
				}

				this.aSkill[i].pkSkill							= (uint)skill.GetField("pkSkill").n;
				this.aSkill[i].idxSkill							= (uint)skill.GetField("idxSkill").n;
				this.aSkill[i].nLevel							= (int)skill.GetField("nLevel").n;
			}

			JsonDocument aMission							= rDocument.GetField("aMission");
			this.aMission = new LIST_MISSION_DATA[aMission.list.Count];

			JsonDocument mission = null;
			for (int i = 0; i < this.aMission.Length; i++) {
				mission = aMission[i];
				CDebugRule.Assert(mission != null);

				if (mission.keys.Count <= 0) {
					this.aMission = new LIST_MISSION_DATA[0];
					break;
				}

				this.aMission[i].pkMission						= (uint)mission.GetField("pkMission").n;
				this.aMission[i].pkAvatar						= (uint)mission.GetField("pkAvatar").n;
				this.aMission[i].idxMission						= (uint)mission.GetField("idxMission").n;

				// Missions with no aGoal key keep a null goal array here too.
				if (!mission.HasField("aGoal")) {
					continue;
				}

				JsonDocument aGoal = mission.GetField("aGoal");
				this.aMission[i].aGoal = new LIST_GOAL_DATA[aGoal.list.Count];

				JsonDocument goal = null;
				for (int j = 0; j < this.aMission[i].aGoal.Length; j++) {
					goal = aGoal[j];
					CDebugRule.Assert(goal != null);

					if (goal.keys.Count <= 0) {
						this.aMission[i].aGoal = new LIST_GOAL_DATA[0];
						break;
					}

					this.aMission[i].aGoal[j].idxGoal			= (uint)goal.GetField("idxGoal").n;
					this.aMission[i].aGoal[j].nStep				= (int)goal.GetField("nStep").n;
					this.aMission[i].aGoal[j].bComplete			= goal.GetField("bComplete").b;
				}
			}
		}
	};

	/// <summary>
	/// Carries the items granted to one avatar. Each item is read with its real pkItem and five
	/// socket slots.
	/// </summary>
	public struct DTOC_AVATAR_REWARD
	{
		public uint pkAvatar;
		public LIST_ITEM_DATA[] aItem;

		public DTOC_AVATAR_REWARD(JsonDocument rDocument)
		{
			pkAvatar										= (uint)rDocument.GetField("pkAvatar").n;

			JsonDocument aItem								= rDocument.GetField("aItem");
			this.aItem = new LIST_ITEM_DATA[aItem.list.Count];

			JsonDocument item = null;
			for (int i = 0; i < this.aItem.Length; i++) {
				item = aItem[i];
				CDebugRule.Assert(item != null);

				// A keyless entry yields a zero-length reward list, and any items read before it
				// are discarded.
				if (item.keys.Count <= 0) {
					this.aItem = new LIST_ITEM_DATA[0];
					break;
				}

				this.aItem[i].pkItem							= (uint)item.GetField("pkItem").n;
				this.aItem[i].idxItem							= (uint)item.GetField("idxItem").n;
				this.aItem[i].eCauseType						= (CAUSE_TYPE)(int)item.GetField("eCauseType").n;
				this.aItem[i].nLevel							= (int)item.GetField("nLevel").n;
				this.aItem[i].nNumber							= (int)item.GetField("nNumber").n;

				JsonDocument aSocket = item["aSocket"];
				this.aItem[i].aSocket = new uint[5];

				JsonDocument socket = null;
				for (int j = 0; j < this.aItem[i].aSocket.Length; j++) {
					socket = aSocket[j];
					CDebugRule.Assert(socket != null);
					this.aItem[i].aSocket[j]					= (uint)socket.n;
				}
			}
		}
	};

	/// <summary>
	/// Carries the Hp and Mp maxima and current values restored to one avatar.
	/// </summary>
	public struct DTOC_AVATAR_REVIVAL
	{
		public uint pkAvatar;
		public LIMIT_POINT sHp;
		public LIMIT_POINT sMp;

		public DTOC_AVATAR_REVIVAL(JsonDocument rDocument)
		{
			pkAvatar = (uint)rDocument.GetField("pkAvatar").n;
			sHp.uMaximum									= (int)rDocument.GetField("Hp").GetField("nMaximum").n;
			sHp.uCurrent									= (int)rDocument.GetField("Hp").GetField("nCurrent").n;
			sMp.uMaximum									= (int)rDocument.GetField("Mp").GetField("nMaximum").n;
			sMp.uCurrent									= (int)rDocument.GetField("Mp").GetField("nCurrent").n;
		}
	};

	/// <summary>
	/// Reads the same keys as DTOC_AVATAR_REVIVAL into the same field layout.
	/// </summary>
	public struct DTOC_AVATAR_UPDATE
	{
		public uint pkAvatar;
		public LIMIT_POINT sHp;
		public LIMIT_POINT sMp;

		public DTOC_AVATAR_UPDATE(JsonDocument rDocument)
		{
			pkAvatar = (uint)rDocument.GetField("pkAvatar").n;
			sHp.uMaximum									= (int)rDocument.GetField("Hp").GetField("nMaximum").n;
			sHp.uCurrent									= (int)rDocument.GetField("Hp").GetField("nCurrent").n;
			sMp.uMaximum									= (int)rDocument.GetField("Mp").GetField("nMaximum").n;
			sMp.uCurrent									= (int)rDocument.GetField("Mp").GetField("nCurrent").n;
		}
	};

	/// <summary>
	/// Carries one avatar's refreshed mission list. The avatar's key is also repeated inside each
	/// mission entry, and the two are read separately.
	/// </summary>
	public struct DTOC_AVATAR_MISSION
	{
		public uint pkAvatar;
		public LIST_MISSION_DATA[] aMission;

		public DTOC_AVATAR_MISSION(JsonDocument rDocument)
		{
			pkAvatar = (uint)rDocument.GetField("pkAvatar").n;

			JsonDocument aMission							= rDocument.GetField("aMission");
			this.aMission = new LIST_MISSION_DATA[aMission.list.Count];

			JsonDocument mission = null;
			for (int i = 0; i < this.aMission.Length; i++) {
				mission = aMission[i];
				CDebugRule.Assert(mission != null);

				if (mission.keys.Count <= 0) {
					this.aMission = new LIST_MISSION_DATA[0];
					break;
				}

				this.aMission[i].pkMission						= (uint)mission.GetField("pkMission").n;
				this.aMission[i].pkAvatar						= (uint)mission.GetField("pkAvatar").n;
				this.aMission[i].idxMission						= (uint)mission.GetField("idxMission").n;

				// A missing aGoal leaves that mission's goal array null, and reading continues
				// with the next mission.
				if (!mission.HasField("aGoal")) {
					continue;
				}

				JsonDocument aGoal = mission.GetField("aGoal");
				this.aMission[i].aGoal = new LIST_GOAL_DATA[aGoal.list.Count];

				JsonDocument goal = null;
				for (int j = 0; j < this.aMission[i].aGoal.Length; j++) {
					goal = aGoal[j];
					CDebugRule.Assert(goal != null);

					if (goal.keys.Count <= 0) {
						this.aMission[i].aGoal = new LIST_GOAL_DATA[0];
						break;
					}

					this.aMission[i].aGoal[j].idxGoal			= (uint)goal.GetField("idxGoal").n;
					this.aMission[i].aGoal[j].nStep				= (int)goal.GetField("nStep").n;
					this.aMission[i].aGoal[j].bComplete			= goal.GetField("bComplete").b;
				}
			}
		}
	};

	/// <summary>
	/// Carries the remaining countdown after a speed-up and the money figures read from the Money
	/// object.
	/// </summary>
	public struct DTOC_AVATAR_ACCELERATE
	{
		public uint pkAvatar;
		public int nCountdown;
		public PRICE_MONEY sMoney;

		public DTOC_AVATAR_ACCELERATE(JsonDocument rDocument)
		{
			pkAvatar = (uint)rDocument.GetField("pkAvatar").n;
			nCountdown = (int)rDocument.GetField("nCountdown").n;
			sMoney.uGem										= (int)rDocument.GetField("Money").GetField("nGem").n;
			sMoney.uGold									= (int)rDocument.GetField("Money").GetField("nGold").n;
		}
	};

	/// <summary>
	/// Carries the stat block of an avatar coming back: condition, level, the four point pairs and
	/// a countdown. It holds no item, skill or mission lists.
	/// </summary>
	public struct DTOC_AVATAR_RETURN
	{
		public uint pkAvatar;
		public CONDITION_TYPE eConditionType;
		public int nLevel;
		public LIMIT_POINT sXp;
		public LIMIT_POINT sHp;
		public LIMIT_POINT sMp;
		public LIMIT_POINT sLp;
		public int nCountdown;

		public DTOC_AVATAR_RETURN(JsonDocument rDocument)
		{
			pkAvatar = (uint)rDocument.GetField("pkAvatar").n;
			eConditionType = (CONDITION_TYPE)(int)rDocument.GetField("eConditionType").n;
			nLevel											= (int)rDocument.GetField("nLevel").n;
			sXp.uMaximum									= (int)rDocument.GetField("Xp").GetField("nMaximum").n;
			sXp.uCurrent									= (int)rDocument.GetField("Xp").GetField("nCurrent").n;
			sHp.uMaximum									= (int)rDocument.GetField("Hp").GetField("nMaximum").n;
			sHp.uCurrent									= (int)rDocument.GetField("Hp").GetField("nCurrent").n;
			sMp.uMaximum									= (int)rDocument.GetField("Mp").GetField("nMaximum").n;
			sMp.uCurrent									= (int)rDocument.GetField("Mp").GetField("nCurrent").n;
			sLp.uMaximum									= (int)rDocument.GetField("Lp").GetField("nMaximum").n;
			sLp.uCurrent									= (int)rDocument.GetField("Lp").GetField("nCurrent").n;
			nCountdown = (int)rDocument.GetField("nCountdown").n;
		}
	};

	/// <summary>
	/// Holds a single rank number read from the nRank key.
	/// </summary>
	public struct DTOC_AVATAR_RANK
	{
		public int nRank;

		public DTOC_AVATAR_RANK(JsonDocument rDocument)
		{
			nRank = (int)rDocument.GetField("nRank").n;
		}
	};

	/// <summary>
	/// Holds an arena ranking table. Like the roster, the document passed in is the array itself.
	/// </summary>
	public struct DTOC_AVATAR_ARENA
	{
		public LIST_RANK_DATA[] aRank;

		public DTOC_AVATAR_ARENA(JsonDocument rDocument)
		{
			aRank = new LIST_RANK_DATA[rDocument.list.Count];

			JsonDocument rank = null;
			for (int i = 0; i < aRank.Length; i++) {
				rank = rDocument[i];
				CDebugRule.Assert(rank != null);

				// A keyless rank entry is the empty marker. The table becomes zero-length and
				// reading stops.
				if (rank.keys.Count <= 0) {
					aRank = new LIST_RANK_DATA[0];
					break;
				}

				aRank[i].pkAccount								= (uint)rank.GetField("pkAccount").n;
				// The sz-prefixed JSON keys fill str-prefixed string fields, taken from the node's
				// str.
				aRank[i].strUser								= rank.GetField("szUser").str;
				aRank[i].strNickname							= rank.GetField("szNickname").str;
				// The raw nickname is read first and then passed through CConvertRule.ToUnicode,
				// overwriting the field with the converted text.
				aRank[i].strNickname							= CConvertRule.ToUnicode(aRank[i].strNickname);
				aRank[i].strImageLink							= rank.GetField("szImageLink").str;
				// JSON may escape a slash as a backslash followed by a slash. Replace turns each
				// such pair back into a plain slash, so img\/a.png becomes img/a.png.
				aRank[i].strImageLink							= aRank[i].strImageLink.Replace("\\/", "/");
				aRank[i].strCountry								= rank.GetField("szCountry").str;
				aRank[i].nLevel									= (int)rank.GetField("nLevel").n;
				aRank[i].nCp									= (int)rank.GetField("nCp").n;
				aRank[i].nRank									= (int)rank.GetField("nRank").n;
			}
		}
	};

	/// <summary>
	/// Carries a visited player's account key, nickname and image link. The nickname and link get
	/// the same conversions as an arena rank entry.
	/// </summary>
	public struct DTOC_AVATAR_VISIT
	{
		public uint pkAccount;
		public string strNickname;
		public string strImageLink;

		public DTOC_AVATAR_VISIT(JsonDocument rDocument)
		{
			pkAccount = (uint)rDocument.GetField("pkAccount").n;
			strNickname										= rDocument.GetField("szNickname").str;
			strNickname										= CConvertRule.ToUnicode(strNickname);
			strImageLink									= rDocument.GetField("szImageLink").str;
			strImageLink									= strImageLink.Replace("\\/", "/");
		}
	};

	/// <summary>
	/// Carries an account key and a friend index, both cast to uint.
	/// </summary>
	public struct DTOC_NPC_VISIT
	{
		public uint pkAccount;
		public uint idxFriend;

		public DTOC_NPC_VISIT(JsonDocument rDocument)
		{
			pkAccount = (uint)rDocument.GetField("pkAccount").n;
			idxFriend = (uint)rDocument.GetField("idxFriend").n;
		}
	};

	/// <summary>
	/// Holds the full item inventory. The document passed in is itself the array of items.
	/// </summary>
	public struct DTOC_ITEM_LOAD
	{
		public LIST_ITEM_DATA[] aItem;

		public DTOC_ITEM_LOAD(JsonDocument rDocument)
		{
			aItem = new LIST_ITEM_DATA[rDocument.list.Count];

			JsonDocument item = null;
			for (int i = 0; i < aItem.Length; i++) {
				item = rDocument[i];
				CDebugRule.Assert(item != null);

				// A keyless entry empties the whole inventory array and stops reading.
				if (item.keys.Count <= 0) {
					aItem = new LIST_ITEM_DATA[0];
					break;
				}

				aItem[i].pkItem									= (uint)item.GetField("pkItem").n;
				aItem[i].idxItem								= (uint)item.GetField("idxItem").n;
				aItem[i].eCauseType								= (CAUSE_TYPE)(int)item.GetField("eCauseType").n;
				aItem[i].nLevel									= (int)item.GetField("nLevel").n;
				aItem[i].nNumber								= (int)item.GetField("nNumber").n;

				JsonDocument aSocket							= item["aSocket"];
				// Five socket slots are read per item, so each aSocket array needs at least five
				// values.
				aItem[i].aSocket = new uint[5];

				JsonDocument socket = null;
				for (int j = 0; j < aItem[i].aSocket.Length; j++) {
					socket = aSocket[j];
					CDebugRule.Assert(socket != null);
					aItem[i].aSocket[j]							= (uint)socket.n;
				}
			}
		}
	};

	/// <summary>
	/// Carries the key of the item put on, the key of the item taken off, and the avatar's key.
	/// </summary>
	public struct DTOC_ITEM_REEQUIP
	{
		public uint pkEquipItem;
		public uint pkStripItem;
		public uint pkAvatar;

		public DTOC_ITEM_REEQUIP(JsonDocument rDocument)
		{
			pkEquipItem = (uint)rDocument.GetField("pkEquipItem").n;
			pkStripItem = (uint)rDocument.GetField("pkStripItem").n;
			pkAvatar = (uint)rDocument.GetField("pkAvatar").n;
		}
	};

	/// <summary>
	/// Carries the equipped item's key and the avatar wearing it.
	/// </summary>
	public struct DTOC_ITEM_EQUIP
	{
		public uint pkItem;
		public uint pkAvatar;

		public DTOC_ITEM_EQUIP(JsonDocument rDocument)
		{
			pkItem = (uint)rDocument.GetField("pkItem").n;
			pkAvatar = (uint)rDocument.GetField("pkAvatar").n;
		}
	};

	/// <summary>
	/// Carries the removed item's key and the avatar it came from.
	/// </summary>
	public struct DTOC_ITEM_STRIP
	{
		public uint pkItem;
		public uint pkAvatar;

		public DTOC_ITEM_STRIP(JsonDocument rDocument)
		{
			pkItem = (uint)rDocument.GetField("pkItem").n;
			pkAvatar = (uint)rDocument.GetField("pkAvatar").n;
		}
	};

	/// <summary>
	/// Carries an item key and an avatar key, read exactly as in DTOC_ITEM_EQUIP.
	/// </summary>
	public struct DTOC_ITEM_ATTACH
	{
		public uint pkItem;
			public uint pkAvatar;

		public DTOC_ITEM_ATTACH(JsonDocument rDocument)
		{
			pkItem = (uint)rDocument.GetField("pkItem").n;
			pkAvatar = (uint)rDocument.GetField("pkAvatar").n;
		}
	};
	
	/// <summary>
	/// Reads the same three keys as DTOC_ITEM_REEQUIP into the same fields.
	/// </summary>
	public struct DTOC_ITEM_SWITCH
	{
		public uint pkEquipItem;
		public uint pkStripItem;
		public uint pkAvatar;

		public DTOC_ITEM_SWITCH(JsonDocument rDocument)
		{
			pkEquipItem = (uint)rDocument.GetField("pkEquipItem").n;
			pkStripItem = (uint)rDocument.GetField("pkStripItem").n;
			pkAvatar = (uint)rDocument.GetField("pkAvatar").n;
		}
	};
	
	/// <summary>
	/// Carries the key of the opened item and the items it produced.
	/// </summary>
	public struct DTOC_ITEM_UNSEAL
	{
		public uint pkItem;
		public LIST_ITEM_DATA[] aItem;

		public DTOC_ITEM_UNSEAL(JsonDocument rDocument)
		{
			pkItem = (uint)rDocument.GetField("pkItem").n;
			
			JsonDocument aItem							= rDocument.GetField("aItem");
			this.aItem = new LIST_ITEM_DATA[aItem.list.Count];
			
			JsonDocument item = null;
			for (int i = 0; i < this.aItem.Length; i++) {
				item = aItem[i];
				CDebugRule.Assert(item != null);
				
				// A keyless entry leaves the produced item list zero-length while pkItem keeps its
				// value.
				if (item.keys.Count <= 0) {
					this.aItem = new LIST_ITEM_DATA[0];
					break;
				}
				
				this.aItem[i].pkItem							= (uint)item.GetField("pkItem").n;
				this.aItem[i].idxItem							= (uint)item.GetField("idxItem").n;
				this.aItem[i].eCauseType						= (CAUSE_TYPE)(int)item.GetField("eCauseType").n;
				this.aItem[i].nLevel							= (int)item.GetField("nLevel").n;
				this.aItem[i].nNumber							= (int)item.GetField("nNumber").n;
				
				JsonDocument aSocket = item["aSocket"];
				this.aItem[i].aSocket = new uint[5];
				
				JsonDocument socket = null;
				for (int j = 0; j < this.aItem[i].aSocket.Length; j++) {
					socket = aSocket[j];
					CDebugRule.Assert(socket != null);
					this.aItem[i].aSocket[j]					= (uint)socket.n;
				}
			}
		}
	};
	
	/// <summary>
	/// Carries an item's key and index together with the nEp value returned for it.
	/// </summary>
	public struct DTOC_ITEM_ENERGY
	{
		public uint pkItem;
		public uint idxItem;
		public int nEp;
		
		public DTOC_ITEM_ENERGY(JsonDocument rDocument)
		{
			pkItem = (uint)rDocument.GetField("pkItem").n;
			idxItem = (uint)rDocument.GetField("idxItem").n;
			nEp = (int)rDocument.GetField("nEp").n;
		}
	};
	
	/// <summary>
	/// Carries an item's key and index together with the money figures from its nested Money
	/// object.
	/// </summary>
	public struct DTOC_ITEM_MONEY
	{
		public uint pkItem;
		public uint idxItem;
		public PRICE_MONEY sMoney;
	
		public DTOC_ITEM_MONEY(JsonDocument rDocument)
		{
			pkItem = (uint)rDocument.GetField("pkItem").n;
			idxItem = (uint)rDocument.GetField("idxItem").n;
			sMoney.uGem										= (int)rDocument.GetField("Money").GetField("nGem").n;
			sMoney.uGold									= (int)rDocument.GetField("Money").GetField("nGold").n;
		}
	};
};
