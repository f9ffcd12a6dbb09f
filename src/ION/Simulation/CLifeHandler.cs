/*
 * Applies server results for avatar and item events to the client's land model, then tells
 * SimulationComponent about each change. Each handler decodes a DTOC_* packet from
 * rInstruction.Operand and takes the land from SimulationComponent.Land. It finds objects in the
 * land or avatar inventories by identities built from the packet's keys. Where an object is new,
 * it creates it through ObjectFactory, loads it from a stream object and adds it to an inventory.
 * After that it calls the matching SimulationComponent hooks and, in several handlers, mission
 * progress methods on the land's MissionInventory. A failure at a load, table or mission step
 * returns false through DEBUG.ErrorReturn; an inventory or hook step that reports failure throws
 * CSimulationException with the handler name and a FAIL code.
 */
namespace ION.Simulation
{
    using ION.Rule;
    using ION.Share;
    using ION.Engine;
    using DEBUG = ION.Rule.CDebugRule;

    /// <summary>
    /// Defines the <see cref="CLifeHandler" />
    /// </summary>
    public class CLifeHandler : CDomainHandler
    {
        #region CTOR

        /// <summary>
        /// Nothing to set up, because the class has no fields of its own.
        /// </summary>
        public CLifeHandler()
        { }

        #endregion

        #region METHODS

        /// <summary>
        /// The OnAvatarSelect
        /// </summary>
        /// <param name="rInstruction">The rInstruction<see cref="CDocumentReader"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool OnAvatarSelect(CDocumentReader rInstruction)
        {
            // Only two fields of the decoded packet are read here: the money snapshot sMoney and
            // the chosen avatar kind idxKind.
            DTOC_AVATAR_SELECT OnAvatarSelect = new DTOC_AVATAR_SELECT(rInstruction.Operand);

            CClientLand kLand = SimulationComponent.Land;

            // The land must already exist; this assert is the only check before its Money member
            // is used.
            DEBUG.Assert(kLand != null);

            // The balance is replaced before the selection hook and the recruit request run, so
            // both of them see the server's money rather than the previous value.
            kLand.Money.SetMoney(OnAvatarSelect.sMoney);

            // A rejected selection throws instead of returning false, which stops processing
            // before any recruit request is sent.
            if (!SimulationComponent.OnAvatarSelect())
                throw new CSimulationException("CLifeHandler::OnAvatarSelect");

            // Requests a recruit of the selected kind, passing ZERO.INDEX and 0 as the remaining
            // arguments. A send failure only returns false, and by then the money and the
            // selection hook have already taken effect.
            if (!SimulationComponent.SendAvatarRecruit(OnAvatarSelect.idxKind, ZERO.INDEX, 0))
                return DEBUG.ErrorReturn(false);

            return true;
        }

        /// <summary>
        /// The OnAvatarRandom
        /// </summary>
        /// <param name="rInstruction">The rInstruction<see cref="CDocumentReader"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool OnAvatarRandom(CDocumentReader rInstruction)
        {
            // The random result brings an avatar kind, a money snapshot and a list of items. From
            // these the handler computes the ability values that are shown for that kind with
            // those items.
            DTOC_AVATAR_RANDOM                  OnAvatarRandom = new DTOC_AVATAR_RANDOM(rInstruction.Operand);
            LIST_ITEM_DATA[]                    aItem = OnAvatarRandom.aItem;

            CClientLand                         kLand = SimulationComponent.Land;

            DEBUG.Assert(kLand != null);

            // The money is stored before any step that can fail, so it stays updated even when the
            // table or an item lookup below returns false.
            kLand.Money.SetMoney(OnAvatarRandom.sMoney);

            CItemDataTable                      kItemDataTable = null;

            // The item data table comes from ShareComponent. If it is missing, the handler returns
            // false before any ability value is computed or any hook is called.
            if (!ShareComponent.LookupTable<CItemDataTable>(TABLE_TYPE.ITEM_DATA, ref kItemDataTable))
                return DEBUG.ErrorReturn(false);

            CItemData                           kItemData = null;
            int                                 nLevel = ZERO.INDEX;
            uint                                idxItem = ZERO.INDEX;
            CAUSE_TYPE                          eCauseType = CAUSE_TYPE.CAUSE_UNKNOWN;

            // Running sums of the flat bonuses from equipment. They are added to the avatar's base
            // values below.
            int                                 nKAP = ZERO.INDEX;
            int                                 nKMP = ZERO.INDEX;
            int                                 nKDP = ZERO.INDEX;
            int                                 nKH = ZERO.INDEX;

            // Running sums of the multiplier bonuses from equipment. The sums are added together,
            // so two items giving 0.1 and 0.2 yield 0.3, not 1.1 × 1.2.
            float                               fAPM = ZERO.POINT;
            float                               fMPM = ZERO.POINT;
            float                               fDPM = ZERO.POINT;
            float                               fHM = ZERO.POINT;

            // Default bundle: ItemIndex ZERO.INDEX, level 0, count ONE.INDEX. It keeps these
            // values unless an equipment entry with the gacha cause is found in the loop.
            CItemBundle                         kItemBundle = new CItemBundle();
            DEBUG.Assert(kItemBundle != null);

            kItemBundle.ItemIndex = ZERO.INDEX;
            kItemBundle.Level = nLevel;
            kItemBundle.Number = ONE.INDEX;

            // Each entry is checked against the item table. An index the table doesn't know aborts
            // the whole handler with false, even if later entries are valid.
            for (int i = ZERO.INDEX; i < aItem.Length; i++)
            {
                idxItem = aItem[i].idxItem;

                if (!kItemDataTable.LookupData(idxItem, ref kItemData))
                    return DEBUG.ErrorReturn(false);

                // Only equipment adds to the stats. Any other sort is skipped before its level or
                // cause is read, so it can never become the bundle item.
                if (kItemData.SortType != ITEM_SORT_TYPE.IST_EQUIPMENT)
                    continue;

                // nLevel is overwritten for each equipment entry. Flat attack, magic and defense
                // bonuses depend on the level; the health bonus and all multipliers depend only on
                // the item index.
                nLevel = aItem[i].nLevel;

                nKAP += CItemFactor.CalcKAP(idxItem, nLevel);
                nKMP += CItemFactor.CalcKMP(idxItem, nLevel);
                nKDP += CItemFactor.CalcKDP(idxItem, nLevel);
                nKH += CItemFactor.CalcKH(idxItem);

                fAPM += CItemFactor.CalcAPM(idxItem);
                fMPM += CItemFactor.CalcMPM(idxItem);
                fDPM += CItemFactor.CalcDPM(idxItem);
                fHM += CItemFactor.CalcHM(idxItem);

                eCauseType = aItem[i].eCauseType;

                // Each gacha-cause equipment entry overwrites the bundle, so when several are
                // present, the last one in array order is the one passed on.
                if (eCauseType == CAUSE_TYPE.CAUSE_GACHA)
                {
                    kItemBundle.ItemIndex = idxItem;
                    kItemBundle.Level = nLevel;
                }
            }

            // Base values come only from the avatar kind, not from the items, and are stored
            // unchanged next to the totals.
            int                                 nCAP = CAvatarFactor.CalcCAP(OnAvatarRandom.idxKind);
            int                                 nCMP = CAvatarFactor.CalcCMP(OnAvatarRandom.idxKind);
            int                                 nCDP = CAvatarFactor.CalcCDP(OnAvatarRandom.idxKind);
            int                                 nCH = CAvatarFactor.CalcCH(OnAvatarRandom.idxKind);

            CAvatarAbilityData                  kAvatarAbilityData = new CAvatarAbilityData();

            kAvatarAbilityData.nCAP = nCAP;
            kAvatarAbilityData.nCMP = nCMP;
            kAvatarAbilityData.nCDP = nCDP;
            kAvatarAbilityData.nCH = nCH;

            // Each total is (base + flat sum) × (ONE.POINT + multiplier sum), and the int cast
            // truncates toward zero. For example, base 100 with flat sum 1 and a scale factor of
            // 1.25 gives 101 × 1.25 = 126.25, which is stored as 126.
            kAvatarAbilityData.nTAP = (int)((nCAP + nKAP) * (ONE.POINT + fAPM));
            kAvatarAbilityData.nTMP = (int)((nCMP + nKMP) * (ONE.POINT + fMPM));
            kAvatarAbilityData.nTDP = (int)((nCDP + nKDP) * (ONE.POINT + fDPM));
            kAvatarAbilityData.uTH = (int)((nCH + nKH) * (ONE.POINT + fHM));

            // The hook gets the kind, the computed abilities and the bundle. A false return from
            // it becomes a false return here; unlike OnAvatarSelect, it does not throw.
            if (!SimulationComponent.OnAvatarRandom(OnAvatarRandom.idxKind, kAvatarAbilityData, kItemBundle))
                return DEBUG.ErrorReturn(false);

            return true;
        }

        /// <summary>
        /// The OnAvatarRecruit
        /// </summary>
        /// <param name="rInstruction">The rInstruction<see cref="CDocumentReader"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool OnAvatarRecruit(CDocumentReader rInstruction)
        {
            // A recruit packet carries the new avatar plus its missions, items and skills.
            // Missions are built first, then the avatar, then its items and skills, and the avatar
            // is registered on the land last.
            DTOC_AVATAR_RECRUIT                 OnAvatarRecruit = new DTOC_AVATAR_RECRUIT(rInstruction.Operand);
            LIST_ITEM_DATA[]                    aItem = OnAvatarRecruit.aItem;
            LIST_SKILL_DATA[]                   aSkill = OnAvatarRecruit.aSkill;
            LIST_MISSION_DATA[]                 aMission = OnAvatarRecruit.aMission;

            // The shard key is added to avatar and item identities only. Mission, goal and skill
            // identities in this file are built from the key or index alone.
            ushort                              nShardKey = ClientOption.ShardKey;

            CClientLand                         kLand = SimulationComponent.Land;
            DEBUG.Assert(kLand != null);

            // Missions are created before the avatar exists. Each mission takes its avatar
            // identity from its own pkAvatar entry, not from the recruited avatar's key.
            for (int i = ZERO.INDEX; i < aMission.Length; i++)
            {
                CSimulationIdentity             kMissionIdentity = new CSimulationIdentity(SOB_TYPE.SOB_MISSION, aMission[i].pkMission);
                DEBUG.Assert(kMissionIdentity != null);

                CMissionStream                  kMissionStream = new CMissionStream();
                DEBUG.Assert(kMissionStream != null);

                kMissionStream.idxMission = aMission[i].idxMission;
                kMissionStream.kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.SOB_AVATAR, aMission[i].pkAvatar, nShardKey);

                // The factory picks the object from the identity. The cast gives null if the
                // created object is not a CClientMission, and only the assert checks for that.
                CClientMission                  kClientMission = SimulationComponent.ObjectFactory.CreateObject(kMissionIdentity) as CClientMission;
                DEBUG.Assert(kClientMission != null);

                // A load failure returns false, but missions already added in earlier passes of
                // this loop stay in the land's inventory.
                if (!kClientMission.Load(kMissionStream))
                    return DEBUG.ErrorReturn(false);

                // The mission is placed in the land inventory and announced through OnMissionAdd
                // before its goals are attached, so the hook sees the mission with an empty goal
                // inventory.
                if (!kLand.MissionInventory.AddContent(kClientMission))
                    throw new CSimulationException("CLifeHandler::OnAvatarRecruit", (ushort)FAIL.ONE);

                if (!SimulationComponent.OnMissionAdd(kClientMission))
                    throw new CSimulationException("CLifeHandler::OnAvatarRecruit", (ushort)FAIL.TWO);

                LIST_GOAL_DATA[]                aGoal = aMission[i].aGoal;

                // Goals belong to the mission's own GoalInventory, not to the land. Their identity
                // is built from the goal index idxGoal, which the packet gives for each entry.
                for (int j = ZERO.INDEX; j < aGoal.Length; j++)
                {
                    CSimulationIdentity         kGoalIdentity = new CSimulationIdentity(SOB_TYPE.SOB_GOAL, aGoal[j].idxGoal);
                    DEBUG.Assert(kGoalIdentity != null);

                    CGoalStream                 kGoalStream = new CGoalStream();
                    DEBUG.Assert(kGoalStream != null);

                    kGoalStream.nStep = aGoal[j].nStep;
                    kGoalStream.bComplete = aGoal[j].bComplete;

                    CClientGoal                 kClientGoal = SimulationComponent.ObjectFactory.CreateObject(kGoalIdentity) as CClientGoal;
                    DEBUG.Assert(kClientGoal != null);

                    if (!kClientGoal.Load(kGoalStream))
                        return DEBUG.ErrorReturn(false);

                    if (!kClientMission.GoalInventory.AddContent(kClientGoal))
                        throw new CSimulationException("CLifeHandler::OnAvatarRecruit", (ushort)FAIL.THREE);
                }
            }

            CSimulationIdentity                 kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.SOB_AVATAR, OnAvatarRecruit.pkAvatar, nShardKey);
            DEBUG.Assert(kAvatarIdentity != null);

            CAvatarStream                       kAvatarStream = new CAvatarStream();
            DEBUG.Assert(kAvatarStream != null);

            // The avatar's owner is the land's own identity, and its nickname comes from the
            // client options, not from the packet.
            kAvatarStream.kOwnerIdentity = kLand.Self;
            kAvatarStream.strNickname = ClientOption.Nickname;
            kAvatarStream.idxKind = OnAvatarRecruit.idxKind;

            CClientAvatar                       kClientAvatar = SimulationComponent.ObjectFactory.CreateObject(kAvatarIdentity) as CClientAvatar;
            DEBUG.Assert(kClientAvatar != null);

            // Load sets up the avatar from kind and owner. Condition, level and point values are
            // assigned after the load, so they overwrite whatever the load put in those
            // properties.
            if (!kClientAvatar.Load(kAvatarStream))
                return DEBUG.ErrorReturn(false);

            kClientAvatar.ConditionType = OnAvatarRecruit.eConditionType;
            kClientAvatar.Level = OnAvatarRecruit.nLevel;
            // Each point value gets a new proxy object built from the packet's value.
            // OnAvatarRevival and OnAvatarUpdate later change these same proxies through SetPoint.
            kClientAvatar.Xp = new CPointProxy(OnAvatarRecruit.sXp);
            kClientAvatar.Hp = new CPointProxy(OnAvatarRecruit.sHp);
            kClientAvatar.Mp = new CPointProxy(OnAvatarRecruit.sMp);
            kClientAvatar.Lp = new CPointProxy(OnAvatarRecruit.sLp);
            kClientAvatar.UpgradeProxy = new CUpgradeProxy(OnAvatarRecruit.sUpgrade);

            // One variable is reused for every item. LookupContent fills it through ref, and the
            // creation path assigns it anew.
            CClientItem                         kClientItem = null;

            for (int i = ZERO.INDEX; i < aItem.Length; i++)
            {
                CSimulationIdentity             kItemIdentity = new CSimulationIdentity(SOB_TYPE.SOB_ITEM, aItem[i].pkItem, nShardKey);
                DEBUG.Assert(kItemIdentity != null);

                // An item already held by the land is only updated, not created. This can happen
                // for stackable utility items.
                if (kLand.ItemInventory.LookupContent<CClientItem>(kItemIdentity, ref kClientItem))
                {
                    switch (kClientItem.SortType)
                    {
                        // For a utility item the count becomes the server's total, not an amount
                        // added on top of the old count.
                        case ITEM_SORT_TYPE.IST_UTILITY:
                            {
                                kClientItem.Number = aItem[i].nNumber;
                            }
                            break;

                        default:
                            // Any other sort that is already held ends the handler with false and
                            // the sort's name. This happens before the avatar is spawned or added
                            // to the land.
                            return DEBUG.ErrorReturn(kClientItem.SortType.ToString(), false);
                    }

                    continue;
                }

                // The packet's socket array is copied into a new list for the stream, so the item
                // does not share the packet's array.
                CItemStream                     kItemStream = new CItemStream();
                DEBUG.Assert(kItemStream != null);

                kItemStream.idxItem = aItem[i].idxItem;
                kItemStream.eCauseType = aItem[i].eCauseType;
                kItemStream.uLevel = aItem[i].nLevel;
                kItemStream.ltSocket = new System.Collections.Generic.List<uint>(aItem[i].aSocket);
                kItemStream.nNumber = aItem[i].nNumber;

                kClientItem = SimulationComponent.ObjectFactory.CreateObject(kItemIdentity) as CClientItem;
                DEBUG.Assert(kClientItem != null);

                if (!kClientItem.Load(kItemStream))
                    return DEBUG.ErrorReturn(false);

                // New equipment goes straight into the avatar's slots and never into the land
                // inventory. New utility items go to the land. Any other sort throws FAIL.SEVEN.
                switch (kClientItem.SortType)
                {
                    case ITEM_SORT_TYPE.IST_EQUIPMENT:
                        {
                            if (!kClientAvatar.SlotInventory.AddContent(kClientItem))
                                throw new CSimulationException("CLifeHandler::OnAvatarRecruit", (ushort)FAIL.FIVE);
                        }
                        break;

                    case ITEM_SORT_TYPE.IST_UTILITY:
                        {
                            if (!kLand.ItemInventory.AddContent(kClientItem))
                                throw new CSimulationException("CLifeHandler::OnAvatarRecruit", (ushort)FAIL.SIX);
                        }
                        break;

                    default:
                        throw new CSimulationException("CLifeHandler::OnAvatarRecruit", (ushort)FAIL.SEVEN);
                }
            }

            // Skills are created fresh and attached only to the avatar's SkillInventory. No
            // existing skill is looked up here, unlike in OnAvatarUpgrade.
            for (int i = ZERO.INDEX; i < aSkill.Length; i++)
            {
                CSimulationIdentity             kSkillIdentity = new CSimulationIdentity(SOB_TYPE.SOB_SKILL, aSkill[i].pkSkill);
                DEBUG.Assert(kSkillIdentity != null);

                CSkillStream                    kSkillStream = new CSkillStream();
                DEBUG.Assert(kSkillStream != null);

                kSkillStream.idxSkill = aSkill[i].idxSkill;
                kSkillStream.uLevel = aSkill[i].nLevel;

                CClientSkill                    kClientSkill = SimulationComponent.ObjectFactory.CreateObject(kSkillIdentity) as CClientSkill;
                DEBUG.Assert(kClientSkill != null);

                if (!kClientSkill.Load(kSkillStream))
                    return DEBUG.ErrorReturn(false);

                if (!kClientAvatar.SkillInventory.AddContent(kClientSkill))
                    throw new CSimulationException("CLifeHandler::OnAvatarRecruit", (ushort)FAIL.EIGHT);
            }

            // Spawn, Publish and State(true) run in this order, and each failure throws. The
            // avatar is added to the land only after all three succeed.
            if (!kClientAvatar.Spawn())
                throw new CSimulationException("CLifeHandler::OnAvatarRecruit", (ushort)FAIL.NINE);

            if (!kClientAvatar.Publish())
                throw new CSimulationException("CLifeHandler::OnAvatarRecruit", (ushort)FAIL.TEN);

            if (!kClientAvatar.State(true))
                throw new CSimulationException("CLifeHandler::OnAvatarRecruit", (ushort)FAIL.ELEVEN);

            // This throw uses the same FAIL.ONE code as the mission add failure above.
            if (!kLand.AvatarInventory.AddContent(kClientAvatar))
                throw new CSimulationException("CLifeHandler::OnAvatarRecruit", (ushort)FAIL.ONE);

            // FillAvatar runs with the packet's HP and MP after the avatar is in the land
            // inventory. If it fails, the avatar stays registered and the method returns false.
            if (!FillAvatar(kClientAvatar, OnAvatarRecruit.sHp, OnAvatarRecruit.sMp))
                return DEBUG.ErrorReturn(false);

            // The hook gets only the identity. It runs after the avatar has been added to the
            // land, so a lookup by that identity can find it.
            if (!SimulationComponent.OnAvatarRecruit(kAvatarIdentity))
                throw new CSimulationException("CLifeHandler::OnAvatarRecruit", (ushort)FAIL.ELEVEN);

            // Mission progress for gaining an avatar uses the kind index that the loaded avatar
            // reports.
            if (!kLand.MissionInventory.PerformAvatarGain(kClientAvatar.KindIndex))
                return DEBUG.ErrorReturn(false);

            return true;
        }

        public bool OnAvatarDismiss(CDocumentReader rInstruction)
        {
            // A dismissal brings the new money snapshot and the key of the avatar to remove.
            DTOC_AVATAR_DISMISS                 OnAvatarDismiss = new DTOC_AVATAR_DISMISS(rInstruction.Operand);

            ushort                              nShardKey = ClientOption.ShardKey;

            CClientLand                         kLand = SimulationComponent.Land;
            DEBUG.Assert(kLand != null);

            // The gold offset is read while the stored balance is still the old one. SetMoney
            // replaces it only after the land effect hook has run, so these two steps must keep
            // this order. The assert requires the offset to be zero or more.
            int                                 nGold = kLand.Money.OffsetGold(OnAvatarDismiss.sMoney.uGold);
            DEBUG.Assert(nGold >= ZERO.VALUE);

            // The land effect hook gets ZERO.VALUE as its first amount and the gold offset as its
            // second.
            if (!SimulationComponent.OnLandEffect(ZERO.VALUE, nGold))
                throw new CSimulationException("CLifeHandler::OnAvatarDismiss", (ushort)FAIL.ONE);

            kLand.Money.SetMoney(OnAvatarDismiss.sMoney);

            CSimulationIdentity                 kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.SOB_AVATAR, OnAvatarDismiss.pkAvatar, nShardKey);
            DEBUG.Assert(kAvatarIdentity != null);

            // The dismiss hook runs while the avatar is still in AvatarInventory and its missions
            // are still in MissionInventory. The two erasing steps come after it.
            if (!SimulationComponent.OnAvatarDismiss(kAvatarIdentity))
                throw new CSimulationException("CLifeHandler::OnAvatarDismiss", (ushort)FAIL.TWO);

            // Missions are erased by avatar identity, which removes the missions tied to this
            // avatar from the land. This runs before the avatar itself is deleted.
            if (!kLand.MissionInventory.MissionErase(kAvatarIdentity))
                throw new CSimulationException("CLifeHandler::OnAvatarDismiss", (ushort)FAIL.THREE);

            if (!kLand.AvatarInventory.DeleteContent(kAvatarIdentity))
                throw new CSimulationException("CLifeHandler::OnAvatarDismiss", (ushort)FAIL.FOUR);

            return true;
        }

        public bool OnAvatarChange(CDocumentReader rInstruction)
        {
            DTOC_AVATAR_CHANGE                  OnAvatarChange = new DTOC_AVATAR_CHANGE(rInstruction.Operand);

            ushort                              nShardKey = ClientOption.ShardKey;

            CClientLand                         kLand = SimulationComponent.Land;
            DEBUG.Assert(kLand != null);

            // The land's energy is set directly to the packet's value.
            kLand.Ep.Current = OnAvatarChange.nEp;

            CSimulationIdentity                 kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.SOB_AVATAR, OnAvatarChange.pkAvatar, nShardKey);
            DEBUG.Assert(kAvatarIdentity != null);

            CClientAvatar                       kClientAvatar = null;
            if (!kLand.AvatarInventory.LookupContent<CClientAvatar>(kAvatarIdentity, ref kClientAvatar))
                throw new CSimulationException("CLifeHandler::OnAvatarChange", (ushort)FAIL.ONE);

            // Marks the avatar as metamorphosing, applies the packet's upgrade data, and sets the
            // end time to now plus the countdown. For example, a countdown of 90 gives Timer.Now
            // plus 90 seconds.
            kClientAvatar.ConditionType = CONDITION_TYPE.CONDITION_METAMORPHOSIS;
            kClientAvatar.UpgradeProxy.SetUpgrade(OnAvatarChange.sUpgrade);
            kClientAvatar.ConditionTime = Timer.Now.AddSeconds(OnAvatarChange.nCountdown);

            // State(true) runs after all three properties are set, and the change hook gets the
            // avatar after the state update.
            if (!kClientAvatar.State(true))
                throw new CSimulationException("CLifeHandler::OnAvatarChange", (ushort)FAIL.TWO);

            if (!SimulationComponent.OnAvatarChange(kClientAvatar))
                throw new CSimulationException("CLifeHandler::OnAvatarChange", (ushort)FAIL.THREE);

            return true;
        }

        public bool OnAvatarUpgrade(CDocumentReader rInstruction)
        {
            // An upgrade packet carries the new kind plus skills and missions. Missions are added
            // first in the same way as in OnAvatarRecruit, then the existing avatar is upgraded.
            DTOC_AVATAR_UPGRADE                 OnAvatarUpgrade = new DTOC_AVATAR_UPGRADE(rInstruction.Operand);
            LIST_SKILL_DATA[]                   aSkill = OnAvatarUpgrade.aSkill;
            LIST_MISSION_DATA[]                 aMission = OnAvatarUpgrade.aMission;

            ushort                              nShardKey = ClientOption.ShardKey;

            CClientLand                         kLand = SimulationComponent.Land;
            DEBUG.Assert(kLand != null);

            for (int i = ZERO.INDEX; i < aMission.Length; i++)
            {
                CSimulationIdentity             kMissionIdentity = new CSimulationIdentity(SOB_TYPE.SOB_MISSION, aMission[i].pkMission);
                DEBUG.Assert(kMissionIdentity != null);

                CMissionStream                  kMissionStream = new CMissionStream();
                DEBUG.Assert(kMissionStream != null);

                kMissionStream.idxMission = aMission[i].idxMission;
                kMissionStream.kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.SOB_AVATAR, aMission[i].pkAvatar, nShardKey);

                CClientMission                  kClientMission = SimulationComponent.ObjectFactory.CreateObject(kMissionIdentity) as CClientMission;
                DEBUG.Assert(kClientMission != null);

                if (!kClientMission.Load(kMissionStream))
                    return DEBUG.ErrorReturn(false);

                if (!kLand.MissionInventory.AddContent(kClientMission))
                    throw new CSimulationException("CLifeHandler::OnAvatarUpgrade", (ushort)FAIL.ONE);

                if (!SimulationComponent.OnMissionAdd(kClientMission))
                    throw new CSimulationException("CLifeHandler::OnAvatarUpgrade", (ushort)FAIL.TWO);

                LIST_GOAL_DATA[]                aGoal = aMission[i].aGoal;

                for (int j = ZERO.INDEX; j < aGoal.Length; j++)
                {
                    CSimulationIdentity         kGoalIdentity = new CSimulationIdentity(SOB_TYPE.SOB_GOAL, aGoal[j].idxGoal);
                    DEBUG.Assert(kGoalIdentity != null);

                    CGoalStream                 kGoalStream = new CGoalStream();
                    DEBUG.Assert(kGoalStream != null);

                    kGoalStream.nStep = aGoal[j].nStep;
                    kGoalStream.bComplete = aGoal[j].bComplete;

                    CClientGoal                 kClientGoal = SimulationComponent.ObjectFactory.CreateObject(kGoalIdentity) as CClientGoal;
                    DEBUG.Assert(kClientGoal != null);

                    if (!kClientGoal.Load(kGoalStream))
                        return DEBUG.ErrorReturn(false);

                    if (!kClientMission.GoalInventory.AddContent(kClientGoal))
                        throw new CSimulationException("CLifeHandler::OnAvatarUpgrade", (ushort)FAIL.THREE);
                }
            }

            // Unlike in recruit, the avatar must already be on the land; if it is not found, the
            // handler throws FAIL.FOUR.
            CSimulationIdentity                 kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.SOB_AVATAR, OnAvatarUpgrade.pkAvatar, nShardKey);
            DEBUG.Assert(kAvatarIdentity != null);

            CClientAvatar                       kClientAvatar = null;
            if (!kLand.AvatarInventory.LookupContent<CClientAvatar>(kAvatarIdentity, ref kClientAvatar))
                throw new CSimulationException("CLifeHandler::OnAvatarUpgrade", (ushort)FAIL.FOUR);

            // The kind index is saved before Upgrade changes it. The hook below gets the upgraded
            // avatar together with its previous kind.
            uint                                idxAvatarKind = kClientAvatar.KindIndex;

            if (!kClientAvatar.Upgrade(OnAvatarUpgrade.idxKind))
                throw new CSimulationException("CLifeHandler::OnAvatarUpgrade", (ushort)FAIL.FIVE);

            if (!kClientAvatar.State(true))
                throw new CSimulationException("CLifeHandler::OnAvatarUpgrade", (ushort)FAIL.SIX);

            // Each listed skill either updates a skill the avatar already has or adds a new one,
            // so skills missing from the packet stay untouched.
            for (int i = ZERO.INDEX; i < aSkill.Length; i++)
            {
                CSimulationIdentity             kSkillIdentity = new CSimulationIdentity(SOB_TYPE.SOB_SKILL, aSkill[i].pkSkill);
                DEBUG.Assert(kSkillIdentity != null);

                CClientSkill                    kClientSkill = null;
                if (kClientAvatar.SkillInventory.LookupContent<CClientSkill>(kSkillIdentity, ref kClientSkill))
                {
                    // An existing skill key must still hold the same skill index. A mismatch
                    // throws instead of replacing the skill.
                    if (aSkill[i].idxSkill != kClientSkill.SkillIndex)
                        throw new CSimulationException("CLifeHandler::OnAvatarUpgrade", (ushort)FAIL.SEVEN);

                    // Only levels above ONE.INDEX are expected for a skill that already exists.
                    // Only its level is changed; the object is not rebuilt.
                    DEBUG.Assert(aSkill[i].nLevel > ONE.INDEX);

                    kClientSkill.Level = aSkill[i].nLevel;
                }
                else
                {
                    CSkillStream                kSkillStream = new CSkillStream();
                    DEBUG.Assert(kSkillStream != null);

                    kSkillStream.idxSkill = aSkill[i].idxSkill;
                    kSkillStream.uLevel = aSkill[i].nLevel;

                    kClientSkill = SimulationComponent.ObjectFactory.CreateObject(kSkillIdentity) as CClientSkill;
                    DEBUG.Assert(kClientSkill != null);

                    if (!kClientSkill.Load(kSkillStream))
                        return DEBUG.ErrorReturn(false);

                    if (!kClientAvatar.SkillInventory.AddContent(kClientSkill))
                        throw new CSimulationException("CLifeHandler::OnAvatarUpgrade", (ushort)FAIL.EIGHT);
                }
            }

            // UpgradeAvatar runs after the kind change and all skill updates, so it works on the
            // avatar's final skill set.
            if (!UpgradeAvatar(kClientAvatar))
                return DEBUG.ErrorReturn(false);

            if (!SimulationComponent.OnAvatarUpgrade(kClientAvatar, idxAvatarKind))
                throw new CSimulationException("CLifeHandler::OnAvatarUpgrade", (ushort)FAIL.NINE);

            // A reward request is sent for the avatar after the upgrade hook has run. Its failure
            // returns false, and mission progress is then skipped.
            if (!SimulationComponent.SendAvatarReward(kAvatarIdentity))
                return DEBUG.ErrorReturn(false);

            // Mission progress uses the new kind from the packet, not the saved previous kind.
            if (!kLand.MissionInventory.PerformAvatarUpgrade(kAvatarIdentity, OnAvatarUpgrade.idxKind))
                return DEBUG.ErrorReturn(false);

            return true;
        }

        public bool OnAvatarRevival(CDocumentReader rInstruction)
        {
            DTOC_AVATAR_REVIVAL                 OnAvatarRevival = new DTOC_AVATAR_REVIVAL(rInstruction.Operand);

            ushort                              nShardKey = ClientOption.ShardKey;

            CClientLand                         kLand = SimulationComponent.Land;
            DEBUG.Assert(kLand != null);

            CSimulationIdentity                 kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.SOB_AVATAR, OnAvatarRevival.pkAvatar, nShardKey);
            DEBUG.Assert(kAvatarIdentity != null);

            CClientAvatar                       kClientAvatar = null;
            if (!kLand.AvatarInventory.LookupContent<CClientAvatar>(kAvatarIdentity, ref kClientAvatar))
                throw new CSimulationException("CLifeHandler::OnAvatarRevival", (ushort)FAIL.ONE);

            // HP and MP are set on the avatar's existing point proxies. The condition returns to
            // health, and the update flag is raised before State runs.
            kClientAvatar.Hp.SetPoint(OnAvatarRevival.sHp);
            kClientAvatar.Mp.SetPoint(OnAvatarRevival.sMp);
            kClientAvatar.ConditionType = CONDITION_TYPE.CONDITION_HEALTH;
            kClientAvatar.IsUpdate = true;

            if (!kClientAvatar.State(true))
                throw new CSimulationException("CLifeHandler::OnAvatarRevival", (ushort)FAIL.TWO);

            // The revival hook gets the avatar's own identity as both of its arguments.
            if (!SimulationComponent.OnAvatarRevival(kClientAvatar.Self, kClientAvatar.Self))
                throw new CSimulationException("CLifeHandler::OnAvatarRevival", (ushort)FAIL.THREE);

            return true;
        }

        public bool OnAvatarUpdate(CDocumentReader rInstruction)
        {
            DTOC_AVATAR_UPDATE                  OnAvatarUpdate = new DTOC_AVATAR_UPDATE(rInstruction.Operand);

            ushort                              nShardKey = ClientOption.ShardKey;

            CClientLand                         kLand = SimulationComponent.Land;
            DEBUG.Assert(kLand != null);

            CSimulationIdentity                 kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.SOB_AVATAR, OnAvatarUpdate.pkAvatar, nShardKey);
            DEBUG.Assert(kAvatarIdentity != null);

            CClientAvatar                       kClientAvatar = null;
            if (!kLand.AvatarInventory.LookupContent<CClientAvatar>(kAvatarIdentity, ref kClientAvatar))
                throw new CSimulationException("CLifeHandler::OnAvatarUpdate", (ushort)FAIL.ONE);

            // Only HP and MP change. No condition is set and no hook is called, unlike in
            // OnAvatarRevival.
            kClientAvatar.Hp.SetPoint(OnAvatarUpdate.sHp);
            kClientAvatar.Mp.SetPoint(OnAvatarUpdate.sMp);

            if (!kClientAvatar.State(true))
                throw new CSimulationException("CLifeHandler::OnAvatarUpdate", (ushort)FAIL.TWO);

            return true;
        }

        public bool OnAvatarMission(CDocumentReader rInstruction)
        {
            DTOC_AVATAR_MISSION                 OnAvatarMission = new DTOC_AVATAR_MISSION(rInstruction.Operand);

            ushort                              nShardKey = ClientOption.ShardKey;
            LIST_MISSION_DATA[]                 aMission = OnAvatarMission.aMission;

            CClientLand                         kLand = SimulationComponent.Land;
            DEBUG.Assert(kLand != null);

            // The avatar lookup only confirms that the avatar is on the land. The missions below
            // take their avatar identity from each mission entry. The exception messages here use
            // the name OnAvatarGrow.
            CSimulationIdentity                 kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.SOB_AVATAR, OnAvatarMission.pkAvatar, nShardKey);
            DEBUG.Assert(kAvatarIdentity != null);

            CClientAvatar                       kClientAvatar = null;
            if (!kLand.AvatarInventory.LookupContent<CClientAvatar>(kAvatarIdentity, ref kClientAvatar))
                throw new CSimulationException("CLifeHandler::OnAvatarGrow", (ushort)FAIL.ONE);

            // Missions and their goals are built the same way as in OnAvatarRecruit and
            // OnAvatarUpgrade.
            for (int i = ZERO.INDEX; i < aMission.Length; i++)
            {
                CSimulationIdentity             kMissionIdentity = new CSimulationIdentity(SOB_TYPE.SOB_MISSION, aMission[i].pkMission);
                DEBUG.Assert(kMissionIdentity != null);

                CMissionStream                  kMissionStream = new CMissionStream();
                DEBUG.Assert(kMissionStream != null);

                kMissionStream.idxMission = aMission[i].idxMission;
                kMissionStream.kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.SOB_AVATAR, aMission[i].pkAvatar, nShardKey);

                CClientMission                  kClientMission = SimulationComponent.ObjectFactory.CreateObject(kMissionIdentity) as CClientMission;
                DEBUG.Assert(kClientMission != null);

                if (!kClientMission.Load(kMissionStream))
                    return DEBUG.ErrorReturn(false);

                if (!kLand.MissionInventory.AddContent(kClientMission))
                    throw new CSimulationException("CLifeHandler::OnAvatarGrow", (ushort)FAIL.TWO);

                if (!SimulationComponent.OnMissionAdd(kClientMission))
                    throw new CSimulationException("CLifeHandler::OnAvatarGrow", (ushort)FAIL.THREE);

                LIST_GOAL_DATA[]                aGoal = aMission[i].aGoal;

                for (int j = ZERO.INDEX; j < aGoal.Length; j++)
                {
                    CSimulationIdentity         kGoalIdentity = new CSimulationIdentity(SOB_TYPE.SOB_GOAL, aGoal[j].idxGoal);
                    DEBUG.Assert(kGoalIdentity != null);

                    CGoalStream                 kGoalStream = new CGoalStream();
                    DEBUG.Assert(kGoalStream != null);

                    kGoalStream.nStep = aGoal[j].nStep;
                    kGoalStream.bComplete = aGoal[j].bComplete;

                    CClientGoal                 kClientGoal = SimulationComponent.ObjectFactory.CreateObject(kGoalIdentity) as CClientGoal;
                    DEBUG.Assert(kClientGoal != null);

                    if (!kClientGoal.Load(kGoalStream))
                        return DEBUG.ErrorReturn(false);

                    if (!kClientMission.GoalInventory.AddContent(kClientGoal))
                        throw new CSimulationException("CLifeHandler::OnAvatarGrow", (ushort)FAIL.FOUR);
                }
            }

            return true;
        }

        public bool OnAvatarReward(CDocumentReader rInstruction)
        {
            DTOC_AVATAR_REWARD                  OnAvatarReward = new DTOC_AVATAR_REWARD(rInstruction.Operand);
            LIST_ITEM_DATA[]                    aItem = OnAvatarReward.aItem;

            ushort                              nShardKey = ClientOption.ShardKey;

            CClientLand                         kLand = SimulationComponent.Land;
            DEBUG.Assert(kLand != null);

            CSimulationIdentity                 kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.SOB_AVATAR, OnAvatarReward.pkAvatar, nShardKey);
            DEBUG.Assert(kAvatarIdentity != null);

            // The avatar only has to exist. Reward items go to the land inventory, not to this
            // avatar's slots.
            if (!kLand.AvatarInventory.IsExistContent(kAvatarIdentity))
                throw new CSimulationException("CLifeHandler::OnAvatarReward", (ushort)FAIL.ONE);

            CClientItem                         kClientItem = null;

            for (int i = ZERO.INDEX; i < aItem.Length; i++)
            {
                CSimulationIdentity             kItemIdentity = new CSimulationIdentity(SOB_TYPE.SOB_ITEM, aItem[i].pkItem, nShardKey);
                DEBUG.Assert(kItemIdentity != null);

                // Item-gain progress is reported for every entry before the item is stored. For a
                // stack already held, it gets the packet's count, which is the new total.
                if (!kLand.MissionInventory.PerformItemGain(aItem[i].idxItem, aItem[i].nLevel, aItem[i].nNumber))
                    return DEBUG.ErrorReturn(false);

                if (kLand.ItemInventory.LookupContent<CClientItem>(kItemIdentity, ref kClientItem))
                {
                    switch (kClientItem.SortType)
                    {
                        // Held material and utility items take the server's total as their count.
                        // Any other held sort returns false, leaving earlier entries already
                        // applied.
                        case ITEM_SORT_TYPE.IST_MATERIAL:
                        case ITEM_SORT_TYPE.IST_UTILITY:
                            {
                                kClientItem.Number = aItem[i].nNumber;
                            }
                            break;

                        default:
                            return DEBUG.ErrorReturn(kClientItem.SortType.ToString(), false);
                    }

                    // The tutorial hook's return value is not checked, for stacked and for new
                    // items alike.
                    SimulationComponent.OnTutorialItemGain(kClientItem);

                    continue;
                }

                CItemStream                     kItemStream = new CItemStream();
                DEBUG.Assert(kItemStream != null);

                kItemStream.idxItem = aItem[i].idxItem;
                kItemStream.eCauseType = aItem[i].eCauseType;
                kItemStream.uLevel = aItem[i].nLevel;
                kItemStream.ltSocket = new System.Collections.Generic.List<uint>(aItem[i].aSocket);
                kItemStream.nNumber = aItem[i].nNumber;

                kClientItem = SimulationComponent.ObjectFactory.CreateObject(kItemIdentity) as CClientItem;
                DEBUG.Assert(kClientItem != null);

                if (!kClientItem.Load(kItemStream))
                    return DEBUG.ErrorReturn(false);

                // A new reward item of any sort goes into the land inventory. OnAvatarRecruit, by
                // contrast, sends new equipment into the avatar's slots.
                if (!kLand.ItemInventory.AddContent(kClientItem))
                    throw new CSimulationException("CLifeHandler::OnAvatarReward", (ushort)FAIL.THREE);

                SimulationComponent.OnTutorialItemGain(kClientItem);
            }

            return true;
        }

        public bool OnAvatarAccelerate(CDocumentReader rInstruction)
        {
            DTOC_AVATAR_ACCELERATE              OnAvatarAccelerate = new DTOC_AVATAR_ACCELERATE(rInstruction.Operand);

            ushort                              nShardKey = ClientOption.ShardKey;

            CClientLand                         kLand = SimulationComponent.Land;
            DEBUG.Assert(kLand != null);

            // The money snapshot is applied before the acceleration. It stays applied even if
            // AccelerateAvatar then fails and throws.
            kLand.Money.SetMoney(OnAvatarAccelerate.sMoney);

            CSimulationIdentity                 kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.SOB_AVATAR, OnAvatarAccelerate.pkAvatar, nShardKey);
            DEBUG.Assert(kAvatarIdentity != null);

            // The land's avatar inventory applies the packet's countdown to the avatar found by
            // identity. The hook then gets only that identity.
            if (!kLand.AvatarInventory.AccelerateAvatar(kAvatarIdentity, OnAvatarAccelerate.nCountdown))
                throw new CSimulationException("CLifeHandler::OnAvatarAccelerate", (ushort)FAIL.ONE);

            if (!SimulationComponent.OnAvatarAccelerate(kAvatarIdentity))
                throw new CSimulationException("CLifeHandler::OnAvatarAccelerate", (ushort)FAIL.TWO);

            return true;
        }

        public bool OnAvatarRank(CDocumentReader rInstruction)
        {
            DTOC_AVATAR_RANK                    OnAvatarRank = new DTOC_AVATAR_RANK(rInstruction.Operand);

            // The rank hook may be null, in which case the packet is decoded and ignored. Only a
            // hook that is set and returns false makes this throw.
            if ((null != SimulationComponent.OnAvatarRank) && !SimulationComponent.OnAvatarRank(OnAvatarRank.nRank))
                throw new CSimulationException("CLifeHandler::OnAvatarRank", (ushort)FAIL.ONE);

            return true;
        }

        public bool OnAvatarArena(CDocumentReader rInstruction)
        {
            DTOC_AVATAR_ARENA                   OnAvatarArena = new DTOC_AVATAR_ARENA(rInstruction.Operand);

            // Same rule as OnAvatarRank: a null arena hook is skipped, and the whole rank array is
            // passed on unchanged.
            if ((null != SimulationComponent.OnAvatarArena) && !SimulationComponent.OnAvatarArena(OnAvatarArena.aRank))
                throw new CSimulationException("CLifeHandler::OnAvatarArena", (ushort)FAIL.ONE);

            return true;
        }

        public bool OnItemReequip(CDocumentReader rInstruction)
        {
            // A reequip is a strip of one slot item followed by an equip of a land item, in one
            // packet. Its first half matches OnItemStrip and its second half matches OnItemEquip.
            DTOC_ITEM_REEQUIP                   OnItemReequip = new DTOC_ITEM_REEQUIP(rInstruction.Operand);

            ushort                              nShardKey = ClientOption.ShardKey;

            CClientLand                         kLand = SimulationComponent.Land;
            DEBUG.Assert(kLand != null);

            CSimulationIdentity                 kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.SOB_AVATAR, OnItemReequip.pkAvatar, nShardKey);
            DEBUG.Assert(kAvatarIdentity != null);

            CClientAvatar                       kClientAvatar = null;
            if (!kLand.AvatarInventory.LookupContent<CClientAvatar>(kAvatarIdentity, ref kClientAvatar))
                throw new CSimulationException("CLifeHandler::OnItemReequip", (ushort)FAIL.ONE);

            CSimulationIdentity                 kStripItemIdentity = new CSimulationIdentity(SOB_TYPE.SOB_ITEM, OnItemReequip.pkStripItem, nShardKey);

            CClientItem                         kClientItem = null;
            if (!kClientAvatar.SlotInventory.LookupContent<CClientItem>(kStripItemIdentity, ref kClientItem))
                throw new CSimulationException("CLifeHandler::OnItemReequip", (ushort)FAIL.TWO);

            // An item whose union index differs from ZERO.INDEX leaves its union before it leaves
            // the slot. This is mirrored by UniteUnion for the new item below.
            if (kClientItem.UnionIndex != ZERO.INDEX)
            {
                if (!SeparateUnion(kClientAvatar, kClientItem))
                    throw new CSimulationException("CLifeHandler::OnItemReequip", (ushort)FAIL.THREE);
            }

            // After KeepItem, the item is looked up again in the land inventory, and kClientItem
            // is set to whatever that inventory holds. StripItem runs only once the item is found
            // in both inventories.
            if (!kLand.ItemInventory.KeepItem(kClientItem))
                throw new CSimulationException("CLifeHandler::OnItemReequip", (ushort)FAIL.FIVE);

            if (!kLand.ItemInventory.LookupContent<CClientItem>(kStripItemIdentity, ref kClientItem))
                throw new CSimulationException("CLifeHandler::OnItemReequip", (ushort)FAIL.TWO);

            if (!kClientAvatar.SlotInventory.StripItem(kStripItemIdentity))
                throw new CSimulationException("CLifeHandler::OnItemReequip", (ushort)FAIL.FOUR);

            // The strip hook gets the item as held by the land inventory, not the reference that
            // was found in the slots.
            if (!SimulationComponent.OnItemStrip(kClientAvatar, kClientItem))
                throw new CSimulationException("CLifeHandler::OnItemReequip", (ushort)FAIL.SIX);

            // The new item must come from the land inventory. It is equipped into the slots and
            // found there before PullItem removes it from the land.
            CSimulationIdentity                 kEquipItemIdentity = new CSimulationIdentity(SOB_TYPE.SOB_ITEM, OnItemReequip.pkEquipItem, nShardKey);
            CClientItem                         kEquipItem = null;
            if (!kLand.ItemInventory.LookupContent<CClientItem>(kEquipItemIdentity, ref kEquipItem))
                throw new CSimulationException("CLifeHandler::OnItemReequip", (ushort)FAIL.SEVEN);

            if (!kClientAvatar.SlotInventory.EquipItem(kEquipItem))
                throw new CSimulationException("CLifeHandler::OnItemReequip", (ushort)FAIL.NINE);

            if (!kClientAvatar.SlotInventory.LookupContent<CClientItem>(kEquipItemIdentity, ref kEquipItem))
                throw new CSimulationException("CLifeHandler::OnItemReequip", (ushort)FAIL.TWO);

            if (!kLand.ItemInventory.PullItem(kEquipItemIdentity))
                throw new CSimulationException("CLifeHandler::OnItemReequip", (ushort)FAIL.EIGHT);

            // Union membership is restored only after the item sits in the slots and has left the
            // land inventory.
            if (kEquipItem.UnionIndex != ZERO.INDEX)
            {
                if (!UniteUnion(kClientAvatar, kEquipItem))
                    throw new CSimulationException("CLifeHandler::OnItemReequip", (ushort)FAIL.TEN);
            }

            if (!SimulationComponent.OnItemEquip(kClientAvatar, kEquipItem))
                throw new CSimulationException("CLifeHandler::OnItemReequip", (ushort)FAIL.ELEVEN);

            // WearAvatar runs after both hooks, so it sees the final contents of the slots.
            // Mission progress comes last, with the index of the new item.
            if (!WearAvatar(kClientAvatar))
                return DEBUG.ErrorReturn(false);

            if (!kLand.MissionInventory.PerformItemEquip(kClientAvatar.Self, kEquipItem.ItemIndex))
                return DEBUG.ErrorReturn(false);

            return true;
        }

        public bool OnItemEquip(CDocumentReader rInstruction)
        {
            DTOC_ITEM_EQUIP                     OnItemEquip = new DTOC_ITEM_EQUIP(rInstruction.Operand);

            ushort                              nShardKey = ClientOption.ShardKey;

            CClientLand                         kLand = SimulationComponent.Land;
            DEBUG.Assert(kLand != null);

            CSimulationIdentity                 kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.SOB_AVATAR, OnItemEquip.pkAvatar, nShardKey);
            DEBUG.Assert(kAvatarIdentity != null);

            CClientAvatar                       kClientAvatar = null;
            if (!kLand.AvatarInventory.LookupContent<CClientAvatar>(kAvatarIdentity, ref kClientAvatar))
                throw new CSimulationException("CLifeHandler::OnItemEquip", (ushort)FAIL.ONE);

            CSimulationIdentity                 kItemIdentity = new CSimulationIdentity(SOB_TYPE.SOB_ITEM, OnItemEquip.pkItem, nShardKey);
            DEBUG.Assert(kItemIdentity != null);

            CClientItem                         kClientItem = null;
            // The item must be in the land inventory, not in another avatar's slots, or this
            // throws FAIL.TWO.
            if (!kLand.ItemInventory.LookupContent<CClientItem>(kItemIdentity, ref kClientItem))
                throw new CSimulationException("CLifeHandler::OnItemEquip", (ushort)FAIL.TWO);

            if (!kClientAvatar.SlotInventory.EquipItem(kClientItem))
                throw new CSimulationException("CLifeHandler::OnItemEquip", (ushort)FAIL.FOUR);

            // The equipped item is looked up again in the slots, so the union step, the hooks and
            // the mission step use the slot's reference.
            if (!kClientAvatar.SlotInventory.LookupContent<CClientItem>(kItemIdentity, ref kClientItem))
                throw new CSimulationException("CLifeHandler::OnItemEquip", (ushort)FAIL.TWO);

            if (!kLand.ItemInventory.PullItem(kItemIdentity))
                throw new CSimulationException("CLifeHandler::OnItemEquip", (ushort)FAIL.THREE);

            // Union joining comes after the pull from the land, in the same order as in
            // OnItemReequip.
            if (kClientItem.UnionIndex != ZERO.INDEX)
            {
                if (!UniteUnion(kClientAvatar, kClientItem))
                    throw new CSimulationException("CLifeHandler::OnItemEquip", (ushort)FAIL.FIVE);
            }

            if (!SimulationComponent.OnItemEquip(kClientAvatar, kClientItem))
                throw new CSimulationException("CLifeHandler::OnItemEquip", (ushort)FAIL.SIX);

            if (!WearAvatar(kClientAvatar))
                return DEBUG.ErrorReturn(false);

            if (!kLand.MissionInventory.PerformItemEquip(kClientAvatar.Self, kClientItem.ItemIndex))
                return DEBUG.ErrorReturn(false);

            return true;
        }

        public bool OnItemStrip(CDocumentReader rInstruction)
        {
            DTOC_ITEM_STRIP                     OnItemStrip = new DTOC_ITEM_STRIP(rInstruction.Operand);

            ushort                              nShardKey = ClientOption.ShardKey;

            CClientLand                         kLand = SimulationComponent.Land;
            DEBUG.Assert(kLand != null);

            CSimulationIdentity                 kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.SOB_AVATAR, OnItemStrip.pkAvatar, nShardKey);
            DEBUG.Assert(kAvatarIdentity != null);

            CClientAvatar                       kClientAvatar = null;
            if (!kLand.AvatarInventory.LookupContent<CClientAvatar>(kAvatarIdentity, ref kClientAvatar))
                throw new CSimulationException("CLifeHandler::OnItemStrip", (ushort)FAIL.ONE);

            CSimulationIdentity                 kItemIdentity = new CSimulationIdentity(SOB_TYPE.SOB_ITEM, OnItemStrip.pkItem, nShardKey);
            DEBUG.Assert(kItemIdentity != null);

            CClientItem                         kClientItem = null;
            // The item has to be in this avatar's slots. The steps that follow are the first half
            // of OnItemReequip: union split, keep, look up again, strip, hook, then WearAvatar.
            if (!kClientAvatar.SlotInventory.LookupContent<CClientItem>(kItemIdentity, ref kClientItem))
                throw new CSimulationException("CLifeHandler::OnItemStrip", (ushort)FAIL.TWO);

            if (kClientItem.UnionIndex != ZERO.INDEX)
            {
                if (!SeparateUnion(kClientAvatar, kClientItem))
                    throw new CSimulationException("CLifeHandler::OnItemStrip", (ushort)FAIL.THREE);
            }

            if (!kLand.ItemInventory.KeepItem(kClientItem))
                throw new CSimulationException("CLifeHandler::OnItemStrip", (ushort)FAIL.FIVE);

            if (!kLand.ItemInventory.LookupContent<CClientItem>(kItemIdentity, ref kClientItem))
                throw new CSimulationException("CLifeHandler::OnItemStrip", (ushort)FAIL.TWO);

            if (!kClientAvatar.SlotInventory.StripItem(kItemIdentity))
                throw new CSimulationException("CLifeHandler::OnItemStrip", (ushort)FAIL.FOUR);

            if (!SimulationComponent.OnItemStrip(kClientAvatar, kClientItem))
                throw new CSimulationException("CLifeHandler::OnItemStrip", (ushort)FAIL.SIX);

            // Unlike OnItemEquip, no mission progress is reported for a strip.
            if (!WearAvatar(kClientAvatar))
                return DEBUG.ErrorReturn(false);

            return true;
        }

        public bool OnItemAttach(CDocumentReader rInstruction)
        {
            DTOC_ITEM_ATTACH                    OnItemAttach = new DTOC_ITEM_ATTACH(rInstruction.Operand);

            ushort                              nShardKey = ClientOption.ShardKey;

            CClientLand                         kLand = SimulationComponent.Land;
            DEBUG.Assert(kLand != null);

            CSimulationIdentity                 kItemIdentity = new CSimulationIdentity(SOB_TYPE.SOB_ITEM, OnItemAttach.pkItem, nShardKey);
            DEBUG.Assert(kItemIdentity != null);

            CClientItem                         kClientItem = null;
            // The item is found in the land inventory before the avatar is looked up. A missing
            // avatar and a failed equip both throw FAIL.THREE.
            if (!kLand.ItemInventory.LookupContent<CClientItem>(kItemIdentity, ref kClientItem))
                throw new CSimulationException("CLifeHandler::OnItemAttach", (ushort)FAIL.ONE);

            CSimulationIdentity                 kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.SOB_AVATAR, OnItemAttach.pkAvatar, nShardKey);
            DEBUG.Assert(kAvatarIdentity != null);

            CClientAvatar                       kClientAvatar = null;
            if (!kLand.AvatarInventory.LookupContent<CClientAvatar>(kAvatarIdentity, ref kClientAvatar))
                throw new CSimulationException("CLifeHandler::OnItemAttach", (ushort)FAIL.THREE);

            // No union handling is done here, unlike in OnItemEquip. The item is equipped, found
            // again in the slots, then pulled from the land.
            if (!kClientAvatar.SlotInventory.EquipItem(kClientItem))
                throw new CSimulationException("CLifeHandler::OnItemAttach", (ushort)FAIL.THREE);

            // The exception raised here carries the name OnItemEquip, not OnItemAttach.
            if (!kClientAvatar.SlotInventory.LookupContent<CClientItem>(kItemIdentity, ref kClientItem))
                throw new CSimulationException("CLifeHandler::OnItemEquip", (ushort)FAIL.TWO);

            if (!kLand.ItemInventory.PullItem(kItemIdentity))
                throw new CSimulationException("CLifeHandler::OnItemAttach", (ushort)FAIL.TWO);

            // The switch hook runs before the equip hook for the attached item, the same order
            // OnItemSwitch uses.
            if (!SimulationComponent.OnItemSwitch(kClientAvatar, kClientItem))
                throw new CSimulationException("CLifeHandler::OnItemAttach", (ushort)FAIL.FOUR);

            if (!SimulationComponent.OnItemEquip(kClientAvatar, kClientItem))
                throw new CSimulationException("CLifeHandler::OnItemAttach", (ushort)FAIL.FIVE);

            if (!WearAvatar(kClientAvatar))
                return DEBUG.ErrorReturn(false);

            return true;
        }

        public bool OnItemSwitch(CDocumentReader rInstruction)
        {
            DTOC_ITEM_SWITCH                    OnItemSwitch = new DTOC_ITEM_SWITCH(rInstruction.Operand);

            ushort                              nShardKey = ClientOption.ShardKey;

            CClientLand                         kLand = SimulationComponent.Land;
            DEBUG.Assert(kLand != null);

            CSimulationIdentity                 kEquipItemIdentity = new CSimulationIdentity(SOB_TYPE.SOB_ITEM, OnItemSwitch.pkEquipItem, nShardKey);
            DEBUG.Assert(kEquipItemIdentity != null);

            CClientItem                         kEquipItem = null;
            // A new item that is not in the land inventory is not an exception. The domain message
            // hook is shown instead, and its result becomes this handler's return value.
            if (!kLand.ItemInventory.LookupContent<CClientItem>(kEquipItemIdentity, ref kEquipItem))
                return SimulationComponent.OnDomainMessage(SYSTEM_MESSAGE_TYPE.DONT_KEEP, SYSTEM_PROCESS_TYPE.RECONFIRM);

            CSimulationIdentity                 kAvatarIdentity = new CSimulationIdentity(SOB_TYPE.SOB_AVATAR, OnItemSwitch.pkAvatar, nShardKey);
            DEBUG.Assert(kAvatarIdentity != null);

            CClientAvatar                       kClientAvatar = null;
            if (!kLand.AvatarInventory.LookupContent<CClientAvatar>(kAvatarIdentity, ref kClientAvatar))
                throw new CSimulationException("CLifeHandler::OnItemSwitch", (ushort)FAIL.THREE);

            CSimulationIdentity                 kStripItemIdentity = new CSimulationIdentity(SOB_TYPE.SOB_ITEM, OnItemSwitch.pkStripItem, nShardKey);
            DEBUG.Assert(kStripItemIdentity != null);

            // The old item goes back to the land inventory before it leaves the slots, as in OnItemReequip.
            CClientItem                         kStripItem = null;
            // The || stops at the first failure, so KeepItem runs only when the old item was found
            // in the slots. Both failures throw FAIL.FOUR. There is no union split and no strip
            // hook here.
            if (!kClientAvatar.SlotInventory.LookupContent<CClientItem>(kStripItemIdentity, ref kStripItem) || !kLand.ItemInventory.KeepItem(kStripItem))
                throw new CSimulationException("CLifeHandler::OnItemSwitch", (ushort)FAIL.FOUR);

            if (!kClientAvatar.SlotInventory.StripItem(kStripItemIdentity))
                throw new CSimulationException("CLifeHandler::OnItemSwitch", (ushort)FAIL.FOUR);

            // The new item is equipped into the slots only after the old item has been stripped.
            if (!kClientAvatar.SlotInventory.EquipItem(kEquipItem))
                throw new CSimulationException("CLifeHandler::OnItemSwitch", (ushort)FAIL.FIVE);

            // If the new item can't be found in the slots, the domain message is returned. By then
            // the old item has already been stripped and the equip call has already run.
            if (!kClientAvatar.SlotInventory.LookupContent<CClientItem>(kEquipItemIdentity, ref kEquipItem))
                return SimulationComponent.OnDomainMessage(SYSTEM_MESSAGE_TYPE.DONT_KEEP, SYSTEM_PROCESS_TYPE.RECONFIRM);

            if (!kLand.ItemInventory.PullItem(kEquipItemIdentity))
                throw new CSimulationException("CLifeHandler::OnItemSwitch", (ushort)FAIL.TWO);

            // Both hooks get the new item as found in the slots, then WearAvatar updates the
            // avatar.
            if (!SimulationComponent.OnItemSwitch(kClientAvatar, kEquipItem))
                throw new CSimulationException("CLifeHandler::OnItemSwitch", (ushort)FAIL.SIX);

            if (!SimulationComponent.OnItemEquip(kClientAvatar, kEquipItem))
                throw new CSimulationException("CLifeHandler::OnItemSwitch", (ushort)FAIL.SEVEN);

            if (!WearAvatar(kClientAvatar))
                return DEBUG.ErrorReturn(false);

            return true;
        }

        public bool OnItemUnseal(CDocumentReader rInstruction)
        {
            // Opening a sealed item removes it from the land and adds the items it gives. Mission
            // progress is then reported for the land and for each avatar.
            DTOC_ITEM_UNSEAL                    OnItemUnseal = new DTOC_ITEM_UNSEAL(rInstruction.Operand);
            LIST_ITEM_DATA[]                    aItem = OnItemUnseal.aItem;

            ushort                              nShardKey = ClientOption.ShardKey;

            CClientLand                         kLand = SimulationComponent.Land;
            DEBUG.Assert(kLand != null);

            CSimulationIdentity                 kItemIdentity = new CSimulationIdentity(SOB_TYPE.SOB_ITEM, OnItemUnseal.pkItem, nShardKey);
            DEBUG.Assert(kItemIdentity != null);

            CClientItem                         kClientItem = null;
            if (!kLand.ItemInventory.LookupContent<CClientItem>(kItemIdentity, ref kClientItem))
                throw new CSimulationException("CLifeHandler::OnItemUnseal", (ushort)FAIL.ONE);

            // The item index is saved before PullItem removes the item. Every hook and mission
            // step below uses this index, not the removed object.
            uint                                idxItemSort = kClientItem.ItemIndex;

            if (!kLand.ItemInventory.PullItem(kItemIdentity))
                throw new CSimulationException("CLifeHandler::OnItemUnseal", (ushort)FAIL.TWO);

            // The variable is cleared so the loop starts with no reference left over from the
            // removed item.
            kClientItem = null;

            for (int i = ZERO.INDEX; i < aItem.Length; i++)
            {
                kItemIdentity = new CSimulationIdentity(SOB_TYPE.SOB_ITEM, aItem[i].pkItem, nShardKey);
                DEBUG.Assert(kItemIdentity != null);

                // Item-gain progress runs before the stack is changed, so it receives the packet's
                // total rather than the gain worked out below.
                if (!kLand.MissionInventory.PerformItemGain(aItem[i].idxItem, aItem[i].nLevel, aItem[i].nNumber))
                    return DEBUG.ErrorReturn(false);

                if (kLand.ItemInventory.LookupContent<CClientItem>(kItemIdentity, ref kClientItem))
                {
                    switch (kClientItem.SortType)
                    {
                        case ITEM_SORT_TYPE.IST_MATERIAL:
                        case ITEM_SORT_TYPE.IST_UTILITY:
                            {
                                // The packet entry is rewritten from a total into a gain. For
                                // example, holding 5 with a packet total of 8 leaves the item at 8
                                // and the entry at 3, which the unseal hook then receives.
                                int         nNumber = aItem[i].nNumber - kClientItem.Number;

                                kClientItem.Number = aItem[i].nNumber;
                                aItem[i].nNumber = nNumber;
                            }
                            break;

                        default:
                            return DEBUG.ErrorReturn(kClientItem.SortType.ToString(), false);
                    }

                    SimulationComponent.OnTutorialItemGain(kClientItem);

                    continue;
                }

                // New items keep the packet's count in the entry, so for them the total and the
                // gain are the same number.
                CItemStream                     kItemStream = new CItemStream();
                DEBUG.Assert(kItemStream != null);

                kItemStream.idxItem = aItem[i].idxItem;
                kItemStream.eCauseType = aItem[i].eCauseType;
                kItemStream.uLevel = aItem[i].nLevel;
                kItemStream.ltSocket = new System.Collections.Generic.List<uint>(aItem[i].aSocket);
                kItemStream.nNumber = aItem[i].nNumber;

                kClientItem = SimulationComponent.ObjectFactory.CreateObject(kItemIdentity) as CClientItem;
                DEBUG.Assert(kClientItem != null);

                if (!kClientItem.Load(kItemStream))
                    return DEBUG.ErrorReturn(false);

                if (!kLand.ItemInventory.AddContent(kClientItem))
                    throw new CSimulationException("CLifeHandler::OnItemUnseal", (ushort)FAIL.FOUR);

                SimulationComponent.OnTutorialItemGain(kClientItem);
            }

            // The hook gets the original item index and the rewritten array, in which stacked
            // entries now hold gains.
            if (!SimulationComponent.OnItemUnseal(idxItemSort, aItem))
                throw new CSimulationException("CLifeHandler::OnItemUnseal", (ushort)FAIL.FIVE);

            // Unseal progress is reported for the land first, then once for each avatar in the
            // land. The first failure returns false, and the remaining avatars are skipped.
            if (!kLand.MissionInventory.PerformItemUnseal(idxItemSort))
                return DEBUG.ErrorReturn(false);

            foreach (CClientAvatar kClientAvatar in kLand.AvatarInventory.IterateContent())
            {
                if (!kLand.MissionInventory.PerformItemUnseal(kClientAvatar.Self, idxItemSort))
                    return DEBUG.ErrorReturn(false);
            }

            return true;
        }

        public bool OnItemEnergy(CDocumentReader rInstruction)
        {
            DTOC_ITEM_ENERGY                    OnItemEnergy = new DTOC_ITEM_ENERGY(rInstruction.Operand);

            ushort                              nShardKey = ClientOption.ShardKey;

            CClientLand                         kLand = SimulationComponent.Land;
            DEBUG.Assert(kLand != null);

            CSimulationIdentity                 kItemIdentity = new CSimulationIdentity(SOB_TYPE.SOB_ITEM, OnItemEnergy.pkItem, nShardKey);
            DEBUG.Assert(kItemIdentity != null);

            CClientItem                         kClientItem = null;
            if (!kLand.ItemInventory.LookupContent<CClientItem>(kItemIdentity, ref kClientItem))
                throw new CSimulationException("CLifeHandler::OnItemEnergy", (ushort)FAIL.ONE);

            // The index is saved before PullItem, then the land's energy is set to the packet's
            // value before the hook runs.
            uint                                idxItemSort = kClientItem.ItemIndex;

            if (!kLand.ItemInventory.PullItem(kItemIdentity))
                throw new CSimulationException("CLifeHandler::OnItemEnergy", (ushort)FAIL.TWO);

            kLand.Ep.Current = OnItemEnergy.nEp;

            // The hook gets the opened item's index, the new energy and the packet's own idxItem.
            if (!SimulationComponent.OnItemUnseal_Energy(idxItemSort, OnItemEnergy.nEp, OnItemEnergy.idxItem))
                throw new CSimulationException("CLifeHandler::OnItemEnergy", (ushort)FAIL.THREE);

            return true;
        }

        public bool OnItemMoney(CDocumentReader rInstruction)
        {
            DTOC_ITEM_MONEY                     OnItemMoney = new DTOC_ITEM_MONEY(rInstruction.Operand);

            ushort                              nShardKey = ClientOption.ShardKey;

            CClientLand                         kLand = SimulationComponent.Land;
            DEBUG.Assert(kLand != null);

            CSimulationIdentity                 kItemIdentity = new CSimulationIdentity(SOB_TYPE.SOB_ITEM, OnItemMoney.pkItem, nShardKey);
            DEBUG.Assert(kItemIdentity != null);

            CClientItem                         kClientItem = null;
            if (!kLand.ItemInventory.LookupContent<CClientItem>(kItemIdentity, ref kClientItem))
                throw new CSimulationException("CLifeHandler::OnItemMoney", (ushort)FAIL.ONE);

            uint                                idxItemSort = kClientItem.ItemIndex;

            if (!kLand.ItemInventory.PullItem(kItemIdentity))
                throw new CSimulationException("CLifeHandler::OnItemMoney", (ushort)FAIL.TWO);

            // Gem and gold offsets are both read before SetMoney at the end, while the stored
            // balance is still the old one. Each is asserted to be zero or more.
            int                                 nGem = kLand.Money.OffsetGem(OnItemMoney.sMoney.uGem);
            DEBUG.Assert(nGem >= ZERO.VALUE);

            int                                 nGold = kLand.Money.OffsetGold(OnItemMoney.sMoney.uGold);
            DEBUG.Assert(nGold >= ZERO.VALUE);

            // The money hook runs before SetMoney, so at the time of the hook the land still holds
            // the previous balance.
            if (!SimulationComponent.OnItemUnseal_Money(idxItemSort, nGem, nGold, OnItemMoney.idxItem))
                throw new CSimulationException("CLifeHandler::OnItemMoney", (ushort)FAIL.THREE);

            kLand.Money.SetMoney(OnItemMoney.sMoney);

            return true;
        }

        #endregion

    }
}
