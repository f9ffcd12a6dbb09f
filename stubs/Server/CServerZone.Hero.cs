// Stand-in for the game's servers: the zone's answers about the hero in an area (its load chain, skills and cooltimes, revival, potions, the area's end and reward, the arena match's state).
using System;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;
using ION.Share;
using ION.Simulation;

namespace Server
{
    public partial class CServerZone
    {
        private const float WALK_SPEED = 2.5f;
        private const float RUN_SPEED = 5f;
        private const float ATTACK_SPEED = 1f;
        private const float ATTACK_DELAY = 0.3f;
        private const float CAST_TIME = 0.5f;
        private const float SKILL_RANGE = 6f;

        /// <summary>
        /// A composite identity as the client reads it (CSimulationIdentity): the avatar's shard, the
        /// object's type and key.
        /// </summary>
        private static ulong Identity(SOB_TYPE eType, uint pkObject, ulong idAvatar)
        {
            return new CSimulationIdentity(eType, pkObject, (ushort)(idAvatar >> 48)).Identity;
        }

        private CServerAvatar LookupAvatar(ulong idAvatar, out CServerAccount rOwner)
        {
            rOwner = null;
            foreach (CServerAccount rAccount in m_rWorld.Accounts)
            {
                CServerAvatar rAvatar = null;
                if (rAccount.mapAvatar.TryGetValue((uint)idAvatar, out rAvatar)) { rOwner = rAccount; return rAvatar; }
            }
            return null;
        }

        /// <summary>
        /// The requests of the hero's load chain (CGateHandler: look, chest, skill, cooltime, dynashot,
        /// unit, spawn, friend, mission, item, publish) and of play. The client names several load
        /// requests with the answer's code (CClientSimulationComponent.ZoneAvatar.cs); both codes are taken.
        /// </summary>
        private bool ExecuteHero(CServerConnection rConnection, CEventReader rInstruction)
        {
            CServerArea rArea = rConnection.Tag as CServerArea;
            CServerAccount rAccount = null;
            CServerAvatar rAvatar = rArea == null ? null : LookupAvatar(Hero(rConnection), out rAccount);

            switch (rInstruction.Opcode)
            {
                case OPCODE_TYPE.CTOZ_MOB_AGRO:
                    {
                        // A mob's enemies: the hero it is on, if any.
                        CTOZ_MOB_AGRO sAgro = new CTOZ_MOB_AGRO();
                        rInstruction.GetOperand(ref sAgro);
                        List<ZTOC_MOB_AGRO> ltAgro = new List<ZTOC_MOB_AGRO>();
                        CServerMob rMob = null;
                        if (rArea != null && rArea.mapMob.TryGetValue(sAgro.idMob, out rMob) && rMob.idEnemy != 0)
                        {
                            ZTOC_MOB_AGRO sEnemy = new ZTOC_MOB_AGRO();
                            sEnemy.idMob = rMob.idMob;
                            sEnemy.idEnemy = rMob.idEnemy;
                            sEnemy.idTarget = rMob.idEnemy;
                            sEnemy.uAgro = 1;
                            ltAgro.Add(sEnemy);
                        }
                        rConnection.SendList(OPCODE_TYPE.ZTOC_MOB_AGRO, sAgro.idMob, ltAgro);
                    }
                    return true;

                case OPCODE_TYPE.CTOZ_MOB_ATTACH:
                    {
                        // A mob that an agro or dynashot named and the client no longer holds: its attach while it is in the
                        // area, else its detach (it has died).
                        CTOZ_MOB_ATTACH sAttach = new CTOZ_MOB_ATTACH();
                        rInstruction.GetOperand(ref sAttach);
                        CServerMob rMob = null;
                        if (rArea != null && rArea.mapMob.TryGetValue(sAttach.idMob, out rMob)) { rConnection.Send(OPCODE_TYPE.ZTOC_MOB_ATTACH, MobAttach(rMob, false)); return true; }
                        ZTOC_MOB_DETACH sDetach = new ZTOC_MOB_DETACH();
                        sDetach.idMob = sAttach.idMob;
                        rConnection.Send(OPCODE_TYPE.ZTOC_MOB_DETACH, sDetach);
                    }
                    return true;

                case OPCODE_TYPE.CTOZ_MOB_DYNASHOT:
                    {
                        CTOZ_MOB_DYNASHOT sDynashot = new CTOZ_MOB_DYNASHOT();
                        rInstruction.GetOperand(ref sDynashot);
                        rConnection.SendList(OPCODE_TYPE.ZTOC_MOB_DYNASHOT, sDynashot.idMob, new List<ZTOC_MOB_DYNASHOT>());
                    }
                    return true;

                case OPCODE_TYPE.CTOZ_PVP_INFO_REQ:
                case OPCODE_TYPE.ZTOC_PVP_INFO:
                    {
                        rConnection.Send(OPCODE_TYPE.ZTOC_PVP_INFO, ArenaInfo(rArea));
                    }
                    return true;
            }

            if (rAvatar == null)
            {
                switch (rInstruction.Opcode)
                {
                    case OPCODE_TYPE.CTOZ_ITEM_LOOK: case OPCODE_TYPE.CTOZ_AVATAR_PUBLISH: case OPCODE_TYPE.CTOZ_AREA_COMPLETE:
                    case OPCODE_TYPE.CTOZ_AVATAR_REVIVAL: case OPCODE_TYPE.CTOZ_AREA_REWARD: case OPCODE_TYPE.CTOZ_AREA_CHEST:
                    case OPCODE_TYPE.CTOZ_ITEM_USE: case OPCODE_TYPE.ZTOC_AVATAR_SPAWN: case OPCODE_TYPE.CTOZ_AVATAR_SPAWN:
                        Message(rConnection, SYSTEM_MESSAGE_TYPE.AVATAR_INVALID, SYSTEM_PROCESS_TYPE.REENTRY);
                        return true;
                }
                return false;
            }

            switch (rInstruction.Opcode)
            {
                case OPCODE_TYPE.CTOZ_ITEM_LOOK:
                    {
                        List<ZTOC_ITEM_LOOK> ltLook = new List<ZTOC_ITEM_LOOK>();
                        foreach (CServerItem rItem in rAccount.mapItem.Values)
                        {
                            if (rItem.pkAvatar != rAvatar.pkAvatar) { continue; }
                            ZTOC_ITEM_LOOK sLook = new ZTOC_ITEM_LOOK();
                            sLook.idItem = Identity(SOB_TYPE.ITEM, rItem.pkItem, rArea.idAvatar);
                            sLook.idxItem = rItem.idxItem;
                            sLook.eCauseType = (CAUSE_TYPE)rItem.eCauseType;
                            sLook.nLevel = rItem.nLevel;
                            sLook.aSocket = new uint[4];
                            Array.Copy(rItem.aSocket, sLook.aSocket, System.Math.Min(4, rItem.aSocket.Length));
                            ltLook.Add(sLook);
                        }
                        rConnection.SendList(OPCODE_TYPE.ZTOC_ITEM_LOOK, ltLook);
                    }
                    return true;

                case OPCODE_TYPE.CTOZ_CHEST_LOAD:
                case OPCODE_TYPE.ZTOC_CHEST_LOAD:
                    rConnection.SendList(OPCODE_TYPE.ZTOC_CHEST_LOAD, rArea.ltChest);
                    return true;

                case OPCODE_TYPE.CTOZ_SKILL_LOAD:
                case OPCODE_TYPE.ZTOC_SKILL_LOAD:
                    {
                        List<ZTOC_SKILL_LOAD> ltSkill = new List<ZTOC_SKILL_LOAD>();
                        foreach (CServerSkill rSkill in rAvatar.ltSkill)
                        {
                            ZTOC_SKILL_LOAD sSkill = new ZTOC_SKILL_LOAD();
                            sSkill.idSkill = Identity(SOB_TYPE.SKILL, rSkill.pkSkill, 0);
                            sSkill.idxSkill = rSkill.idxSkill;
                            sSkill.uLevel = rSkill.nLevel;
                            ltSkill.Add(sSkill);
                        }
                        rConnection.SendList(OPCODE_TYPE.ZTOC_SKILL_LOAD, ltSkill);
                    }
                    return true;

                case OPCODE_TYPE.CTOZ_COOLTIME_LOAD:
                case OPCODE_TYPE.ZTOC_COOLTIME_LOAD:
                    rConnection.SendList(OPCODE_TYPE.ZTOC_COOLTIME_LOAD, Cooltimes(rArea, Hero(rConnection)));
                    return true;

                case OPCODE_TYPE.CTOZ_COOLTIME_RELOAD:
                case OPCODE_TYPE.ZTOC_COOLTIME_RELOAD:
                    rConnection.SendList(OPCODE_TYPE.ZTOC_COOLTIME_RELOAD, Cooltimes(rArea, Hero(rConnection)));
                    return true;

                case OPCODE_TYPE.CTOZ_DYNASHOT_LOAD:
                case OPCODE_TYPE.ZTOC_DYNASHOT_LOAD:
                    rConnection.SendList(OPCODE_TYPE.ZTOC_DYNASHOT_LOAD, new List<ZTOC_DYNASHOT_LOAD>());
                    return true;

                case OPCODE_TYPE.CTOZ_DYNASHOT_RELOAD:
                case OPCODE_TYPE.ZTOC_DYNASHOT_RELOAD:
                    rConnection.SendList(OPCODE_TYPE.ZTOC_DYNASHOT_RELOAD, new List<ZTOC_DYNASHOT_LOAD>());
                    return true;

                case OPCODE_TYPE.CTOZ_UNIT_LOAD:
                case OPCODE_TYPE.ZTOC_UNIT_LOAD:
                    rConnection.SendList(OPCODE_TYPE.ZTOC_UNIT_LOAD, new List<ZTOC_UNIT_LOAD>());
                    return true;

                case OPCODE_TYPE.CTOZ_AVATAR_SPAWN:
                case OPCODE_TYPE.ZTOC_AVATAR_SPAWN:
                    {
                        ZTOC_AVATAR_SPAWN sSpawn = new ZTOC_AVATAR_SPAWN();
                        sSpawn.sCp.uMaximum = rAccount.nCpMaximum;
                        sSpawn.sCp.uCurrent = rAccount.nCp;
                        sSpawn.idAvatar = Hero(rConnection);
                        sSpawn.eConditionType = rAvatar.nHp > 0 ? CONDITION_TYPE.CONDITION_HEALTH : CONDITION_TYPE.CONDITION_DEATH;
                        sSpawn.uLevel = rAvatar.nLevel;
                        sSpawn.sXp = Point(rAvatar.nXpMaximum, rAvatar.nXp);
                        sSpawn.sHp = Point(rAvatar.nHpMaximum, rAvatar.nHp);
                        sSpawn.sMp = Point(rAvatar.nMpMaximum, rAvatar.nMp);
                        sSpawn.sLp = Point(rAvatar.nLpMaximum, rAvatar.nLp);
                        sSpawn.fTOS = WALK_SPEED;
                        sSpawn.fTDS = RUN_SPEED;
                        sSpawn.fTAS = ATTACK_SPEED;
                        sSpawn.fTAD = ATTACK_DELAY;
                        sSpawn.fTCC = CAST_TIME;
                        sSpawn.idxTeam = ArenaTeam(rConnection);
                        rConnection.Send(OPCODE_TYPE.ZTOC_AVATAR_SPAWN, sSpawn);
                    }
                    return true;

                case OPCODE_TYPE.CTOZ_FRIEND_LOAD:
                case OPCODE_TYPE.ZTOC_FRIEND_LOAD:
                    // The stand-in's zone keeps no friend in a party (as the lobby's answer).
                    rConnection.SendList(OPCODE_TYPE.ZTOC_FRIEND_LOAD, new List<ZTOC_FRIEND_LOAD>());
                    return true;

                case OPCODE_TYPE.CTOZ_MISSION_LOAD:
                case OPCODE_TYPE.ZTOC_MISSION_LOAD:
                    // The land's missions came from the web daemon; the zone holds none apart from them.
                    rConnection.SendList(OPCODE_TYPE.ZTOC_MISSION_LOAD, new List<ZTOC_MISSION_LOAD>());
                    return true;

                case OPCODE_TYPE.CTOZ_ITEM_LOAD:
                    // The land's items came from the web daemon with their sockets; nothing to mend.
                    rConnection.SendList(OPCODE_TYPE.ZTOC_ITEM_LOAD, new List<ZTOC_ITEM_LOAD>());
                    return true;

                case OPCODE_TYPE.CTOZ_AVATAR_PUBLISH:
                    {
                        ZTOC_AVATAR_PUBLISH sPublish = new ZTOC_AVATAR_PUBLISH();
                        sPublish.sEp = Point(rAccount.nEpMaximum, rAccount.nEp);
                        sPublish.idAvatar = Hero(rConnection);
                        rConnection.Send(OPCODE_TYPE.ZTOC_AVATAR_PUBLISH, sPublish);
                        Money(rConnection, rAccount);
                        // An arena has no start (the client shows no start button there): its mobs are there when the hero is.
                        CArenaWorkTable rArenaTable = m_rTables.Lookup<CArenaWorkTable>(TABLE_TYPE.ARENA_WORK);
                        CArenaWork rArenaWork = null;
                        if (rArea.mapMob.Count == 0 && rArenaTable != null && rArenaTable.LookupData(rArea.idxArea, ref rArenaWork))
                        {
                            SpawnMobs(rConnection, rArea);
                        }
                    }
                    return true;

                case OPCODE_TYPE.CTOZ_AVATAR_REVIVAL:
                    {
                        CTOZ_AVATAR_REVIVAL sRevival = new CTOZ_AVATAR_REVIVAL();
                        rInstruction.GetOperand(ref sRevival);
                        Revive(rConnection, rAccount, Hero(rConnection), rAvatar, Hero(rConnection), sRevival.uGem, sRevival.uGold);
                    }
                    return true;

                case OPCODE_TYPE.CTOZ_ITEM_USE:
                    {
                        CTOZ_ITEM_USE sUse = new CTOZ_ITEM_USE();
                        rInstruction.GetOperand(ref sUse);
                        CServerItem rItem = null;
                        if (!rAccount.mapItem.TryGetValue((uint)sUse.idItem, out rItem) || rItem.nNumber <= 0)
                        {
                            Message(rConnection, SYSTEM_MESSAGE_TYPE.ITEM_INVALID, SYSTEM_PROCESS_TYPE.NOTICE);
                            return true;
                        }
                        rItem.nNumber--;
                        rAvatar.nHp = rAvatar.nHpMaximum;

                        // A stack used up is deleted, as a sold one.
                        ItemNumber(rConnection, rAccount, rItem, sUse.idItem);

                        ZTOC_ABILITY_HP sHp = new ZTOC_ABILITY_HP();
                        sHp.idActor = Hero(rConnection);
                        sHp.sHp = Point(rAvatar.nHpMaximum, rAvatar.nHp);
                        rConnection.Send(OPCODE_TYPE.ZTOC_ABILITY_HP, sHp);
                    }
                    return true;

                case OPCODE_TYPE.CTOZ_AREA_COMPLETE:
                    {
                        CTOZ_AREA_COMPLETE sComplete = new CTOZ_AREA_COMPLETE();
                        rInstruction.GetOperand(ref sComplete);
                        if (sComplete.idArea != rArea.idArea || rArea.mapMob.Count > 0)
                        {
                            Message(rConnection, SYSTEM_MESSAGE_TYPE.AREA_INVALID, SYSTEM_PROCESS_TYPE.NOTICE);
                            return true;
                        }
                        rArea.bComplete = true;
                        ZTOC_AREA_RESULT sResult = new ZTOC_AREA_RESULT();
                        sResult.idArea = rArea.idArea;
                        sResult.idMaster = rArea.idAvatar;
                        rConnection.Send(OPCODE_TYPE.ZTOC_AREA_RESULT, sResult);
                    }
                    return true;

                case OPCODE_TYPE.CTOZ_AREA_REWARD:
                    {
                        CTOZ_AREA_REWARD sReward = new CTOZ_AREA_REWARD();
                        rInstruction.GetOperand(ref sReward);
                        if (sReward.idArea != rArea.idArea || !rArea.bComplete || rArea.ltRewarded.Contains(Hero(rConnection)))
                        {
                            Message(rConnection, SYSTEM_MESSAGE_TYPE.AREA_INVALID, SYSTEM_PROCESS_TYPE.NOTICE);
                            return true;
                        }
                        // Each hero of the area takes the reward once.
                        rArea.ltRewarded.Add(Hero(rConnection));
                        // The area's reward (the dungeon reward table): gold, gems, experience and its item.
                        CDungeonRewardTable rRewardTable = m_rTables.Lookup<CDungeonRewardTable>(TABLE_TYPE.DUNGEON_REWARD);
                        CDungeonReward rReward = null;
                        if (rRewardTable == null || !rRewardTable.LookupData(rArea.idxArea, ref rReward)) { rReward = new CDungeonReward(); }
                        rAccount.nGold += rReward.Gold;
                        rAccount.nGem += rReward.Gem;
                        // Experience past the hero's maximum grows it by the town training's level rule.
                        bool bGrow = CServerDomain.GainAvatarXp(rAvatar, rReward.Xp);
                        // The land gains the area's experience too; its level and experience are told (ZTOC_AVATAR_LAND).
                        CServerDomain.GainLandXp(rAccount, rReward.Xp);
                        ZTOC_AVATAR_LAND sLand = new ZTOC_AVATAR_LAND();
                        sLand.uLevel = rAccount.nLevel;
                        sLand.sXp = Point(rAccount.nXpMaximum, rAccount.nXp);
                        sLand.sEp = Point(rAccount.nEpMaximum, rAccount.nEp);
                        rConnection.Send(OPCODE_TYPE.ZTOC_AVATAR_LAND, sLand);
                        if (rReward.ItemBundle != null && rReward.ItemBundle.ItemIndex != 0)
                        {
                            GainItem(rConnection, rAccount, rArea, rReward.ItemBundle.ItemIndex, rReward.ItemBundle.Level, rReward.ItemBundle.Number);
                        }

                        Money(rConnection, rAccount);

                        if (bGrow)
                        {
                            // A grown hero (its level, the new bar, full points) as the area's heroes see it; its own
                            // client then asks for the level's missions (CTOD_AVATAR_MISSION).
                            ZTOC_AVATAR_GROW sGrow = new ZTOC_AVATAR_GROW();
                            sGrow.idAvatar = Hero(rConnection);
                            sGrow.uLevel = rAvatar.nLevel;
                            sGrow.sXp = Point(rAvatar.nXpMaximum, rAvatar.nXp);
                            sGrow.sHp = Point(rAvatar.nHpMaximum, rAvatar.nHp);
                            sGrow.sMp = Point(rAvatar.nMpMaximum, rAvatar.nMp);
                            foreach (CServerConnection rOther in Neighbours(rConnection)) { rOther.Send(OPCODE_TYPE.ZTOC_AVATAR_GROW, sGrow); }
                            return true;
                        }
                        ZTOC_AVATAR_GAIN sGain = new ZTOC_AVATAR_GAIN();
                        sGain.sXp = Point(rAvatar.nXpMaximum, rAvatar.nXp);
                        rConnection.Send(OPCODE_TYPE.ZTOC_AVATAR_GAIN, sGain);
                    }
                    return true;

                case OPCODE_TYPE.CTOZ_AREA_CHEST:
                    {
                        CTOZ_AREA_CHEST sChest = new CTOZ_AREA_CHEST();
                        rInstruction.GetOperand(ref sChest);
                        int nIndex = rArea.ltKeep.FindIndex(k => k.idItem == sChest.idItem);
                        if (sChest.idArea != rArea.idArea || !rArea.bComplete || nIndex < 0)
                        {
                            Message(rConnection, SYSTEM_MESSAGE_TYPE.ITEM_INVALID, SYSTEM_PROCESS_TYPE.NOTICE);
                            return true;
                        }
                        ZTOC_ITEM_KEEP sOpened = rArea.ltKeep[nIndex];
                        rArea.ltKeep.RemoveAt(nIndex);

                        // The chest is a gacha item: it opens into one item of its group's random list.
                        CGachaItemTable rGachaTable = m_rTables.Lookup<CGachaItemTable>(TABLE_TYPE.GACHA_ITEM);
                        CGachaItem rGacha = null;
                        CItemRandomTable rRandomTable = m_rTables.Lookup<CItemRandomTable>(TABLE_TYPE.ITEM_RANDOM);
                        CItemRandom rRandom = null;
                        if (rGachaTable == null || !rGachaTable.LookupData(sOpened.idxItem, ref rGacha)
                            || rRandomTable == null || !rRandomTable.LookupData(rGacha.GroupIndex, ref rRandom) || rRandom.ItemList.Count == 0)
                        {
                            Message(rConnection, SYSTEM_MESSAGE_TYPE.ITEM_INVALID, SYSTEM_PROCESS_TYPE.NOTICE);
                            return true;
                        }
                        uint idxDrawn = rRandom.ItemList[m_rRandom.Next(rRandom.ItemList.Count)];

                        // The chest leaves the area (the client's OnItemPull shows what it held).
                        ZTOC_ITEM_PULL sPull = new ZTOC_ITEM_PULL();
                        sPull.idArea = rArea.idArea;
                        sPull.idItem = sOpened.idItem;
                        sPull.idxItem = idxDrawn;
                        sPull.uLevel = 1;
                        sPull.nNumber = 1;
                        sPull.aSocket = new uint[4];
                        rConnection.Send(OPCODE_TYPE.ZTOC_ITEM_PULL, sPull);
                        GainItem(rConnection, rAccount, rArea, idxDrawn, 1, 1);
                    }
                    return true;
            }
            return false;
        }

        /// <summary>An item the hero's account gains in the area (ZTOC_ITEM_CREATE).</summary>
        private void GainItem(CServerConnection rConnection, CServerAccount rAccount, CServerArea rArea, uint idxItem, int nLevel, int nNumber)
        {
            CServerItem rItem = new CServerItem();
            rItem.pkItem = m_rWorld.NextKey();
            rItem.idxItem = idxItem;
            rItem.nLevel = System.Math.Max(1, nLevel);
            rItem.nNumber = System.Math.Max(1, nNumber);
            rAccount.mapItem[rItem.pkItem] = rItem;

            ZTOC_ITEM_CREATE sCreate = new ZTOC_ITEM_CREATE();
            sCreate.idItem = Identity(SOB_TYPE.ITEM, rItem.pkItem, rArea.idAvatar);
            sCreate.idxItem = rItem.idxItem;
            sCreate.eCauseType = (CAUSE_TYPE)rItem.eCauseType;
            sCreate.uLevel = rItem.nLevel;
            sCreate.aSocket = new uint[4];
            sCreate.nNumber = rItem.nNumber;
            sCreate.bIdentify = true;
            rConnection.Send(OPCODE_TYPE.ZTOC_ITEM_CREATE, sCreate);
        }

        private static LIMIT_POINT Point(int nMaximum, int nCurrent)
        {
            LIMIT_POINT sPoint = new LIMIT_POINT();
            sPoint.uMaximum = nMaximum;
            sPoint.uCurrent = nCurrent;
            return sPoint;
        }

        /// <summary>
        /// The hero's cooltimes still running, with the seconds left.
        /// </summary>
        private List<ZTOC_COOLTIME_LOAD> Cooltimes(CServerArea rArea, ulong idHero)
        {
            List<ZTOC_COOLTIME_LOAD> ltCooltime = new List<ZTOC_COOLTIME_LOAD>();
            Dictionary<uint, DateTime> mapCooltime = HeroCooltimes(rArea, idHero);
            foreach (KeyValuePair<uint, DateTime> rPair in new List<KeyValuePair<uint, DateTime>>(mapCooltime))
            {
                int nLeft = (int)System.Math.Ceiling((rPair.Value - DateTime.Now).TotalSeconds);
                if (nLeft <= 0) { mapCooltime.Remove(rPair.Key); continue; }
                ZTOC_COOLTIME_LOAD sCooltime = new ZTOC_COOLTIME_LOAD();
                sCooltime.idCooltime = Identity(SOB_TYPE.COOLTIME, rPair.Key, idHero);
                sCooltime.idxCooltime = rPair.Key;
                sCooltime.uCountdown = nLeft;
                ltCooltime.Add(sCooltime);
            }
            return ltCooltime;
        }

        /// <summary>The cooltimes a hero holds in an area, by cooltime index, with their end.</summary>
        private static Dictionary<uint, DateTime> HeroCooltimes(CServerArea rArea, ulong idHero)
        {
            Dictionary<uint, DateTime> mapCooltime = null;
            if (!rArea.mapCooltime.TryGetValue(idHero, out mapCooltime)) { rArea.mapCooltime[idHero] = mapCooltime = new Dictionary<uint, DateTime>(); }
            return mapCooltime;
        }

        /// <summary>
        /// Ends each cooltime of the connection's hero that has run out (ZTOC_COOLTIME_INACTIVE takes it
        /// from the client's cooltime inventory).
        /// </summary>
        private void ExpireCooltimes(CServerConnection rConnection, CServerArea rArea)
        {
            ulong idHero = Hero(rConnection);
            Dictionary<uint, DateTime> mapCooltime = HeroCooltimes(rArea, idHero);
            foreach (uint idxCooltime in new List<uint>(mapCooltime.Keys))
            {
                if (mapCooltime[idxCooltime] > DateTime.Now) { continue; }
                mapCooltime.Remove(idxCooltime);
                ZTOC_COOLTIME_INACTIVE sInactive = new ZTOC_COOLTIME_INACTIVE();
                sInactive.idCooltime = Identity(SOB_TYPE.COOLTIME, idxCooltime, idHero);
                rConnection.Send(OPCODE_TYPE.ZTOC_COOLTIME_INACTIVE, sInactive);
            }
        }

        /// <summary>
        /// A skill request of the hero: refused while its cooltime runs, else answered with the
        /// state that follows the requested one, the skill's index and level; its start begins
        /// the skill's cooltime (ZTOC_COOLTIME_ACTIVE, or ZTOC_COOLTIME_REACTIVE for one the client holds).
        /// </summary>
        private void SkillState(CServerConnection rConnection, CTOZ_SKILL_STATE sSkill)
        {
            CServerArea rArea = rConnection.Tag as CServerArea;
            ZTOC_SKILL_STATE sReply = new ZTOC_SKILL_STATE();
            sReply.eSkillResult = SKILL_RESULT.SRESULT_SUCESS;
            sReply.idSkill = sSkill.idSkill;
            sReply.idTarget = sSkill.idTarget;
            sReply.idSource = sSkill.idSource;
            sReply.pt3dSource = sSkill.pt3dSource;
            sReply.fQueryMaxRange = SKILL_RANGE;
            sReply.fQueryMinRange = 0f;
            switch (sSkill.eSkillState)
            {
                case SKILL_STATE.SS_START_REQUEST: sReply.eSkillState = SKILL_STATE.SS_START; break;
                case SKILL_STATE.SS_INVOKE_REQUEST: sReply.eSkillState = SKILL_STATE.SS_INVOKE; break;
                case SKILL_STATE.SS_COMPLETE_REQUEST: sReply.eSkillState = SKILL_STATE.SS_COMPLETE; break;
                default: sReply.eSkillState = sSkill.eSkillState; break;
            }

            CServerAccount rAccount = null;
            CServerAvatar rAvatar = rArea == null ? null : LookupAvatar(Hero(rConnection), out rAccount);
            CServerSkill rSkill = rAvatar == null ? null : rAvatar.ltSkill.Find(s => Identity(SOB_TYPE.SKILL, s.pkSkill, 0) == sSkill.idSkill);
            CSkillData rData = null;
            if (rSkill != null)
            {
                sReply.idxSkill = rSkill.idxSkill;
                sReply.uLevel = rSkill.nLevel;
                CSkillDataTable rTable = m_rTables.Lookup<CSkillDataTable>(TABLE_TYPE.SKILL_DATA);
                if (rTable != null) { rTable.LookupData(rSkill.idxSkill, ref rData); }
            }

            if (rData != null && rData.CooltimeIndex != 0 && sReply.eSkillState == SKILL_STATE.SS_START)
            {
                Dictionary<uint, DateTime> mapCooltime = HeroCooltimes(rArea, Hero(rConnection));
                DateTime dtTarget;
                bool bHeld = mapCooltime.TryGetValue(rData.CooltimeIndex, out dtTarget);
                if (bHeld && dtTarget > DateTime.Now)
                {
                    sReply.eSkillResult = SKILL_RESULT.SRESULT_COOL_TIME;
                    rConnection.Send(OPCODE_TYPE.ZTOC_SKILL_STATE, sReply);
                    return;
                }
                int nPeriod = System.Math.Max(1, (int)System.Math.Ceiling(rData.CoolTime));
                CCooltimeDataTable rCooltimeTable = m_rTables.Lookup<CCooltimeDataTable>(TABLE_TYPE.COOLTIME_DATA);
                CCooltimeData rCooltime = null;
                if (rCooltimeTable != null && rCooltimeTable.LookupData(rData.CooltimeIndex, ref rCooltime))
                {
                    nPeriod = System.Math.Max(1, (int)System.Math.Ceiling(rCooltime.PeriodSpan.TotalSeconds));
                }
                mapCooltime[rData.CooltimeIndex] = DateTime.Now.AddSeconds(nPeriod);

                // A cooltime the client still holds (run out, not yet ended) starts again (reactive).
                rConnection.Send(OPCODE_TYPE.ZTOC_SKILL_STATE, sReply);
                ZTOC_COOLTIME_ACTIVE sActive = new ZTOC_COOLTIME_ACTIVE();
                sActive.idCooltime = Identity(SOB_TYPE.COOLTIME, rData.CooltimeIndex, Hero(rConnection));
                sActive.idxCooltime = rData.CooltimeIndex;
                sActive.uCountdown = nPeriod;
                if (!bHeld) { rConnection.Send(OPCODE_TYPE.ZTOC_COOLTIME_ACTIVE, sActive); return; }
                ZTOC_COOLTIME_REACTIVE sReactive = new ZTOC_COOLTIME_REACTIVE();
                sReactive.idCooltime = sActive.idCooltime;
                sReactive.idxCooltime = sActive.idxCooltime;
                sReactive.uCountdown = sActive.uCountdown;
                rConnection.Send(OPCODE_TYPE.ZTOC_COOLTIME_REACTIVE, sReactive);
                return;
            }
            rConnection.Send(OPCODE_TYPE.ZTOC_SKILL_STATE, sReply);
        }
    }
}
