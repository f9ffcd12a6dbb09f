// Stand-in for the game's servers: the zone (area open/enter, and the events of play in a dungeon area).
using System;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;
using ION.Share;

namespace Server
{
    /// <summary>
    /// Accepts each connection at once (ZTOC_CLIENT_ACCEPT) and answers pings. The area events
    /// (open/enter, the area's mobs, moves, attacks, skills) follow the ZTOC_* messages the
    /// client's gate, play and combat handlers read.
    /// </summary>
    public partial class CServerZone : IServerEventHandler
    {
        private CServerWorld    m_rWorld;
        private CServerTables   m_rTables;
        private CServerOption   m_rOption;
        private Dictionary<ulong, CServerArea> m_mapArea = new Dictionary<ulong, CServerArea>();

        private System.Threading.Timer m_rClock;
        private Random          m_rRandom = new Random();

        private const int CLOCK_MILLISECONDS = 100;

        public CServerZone(CServerWorld rWorld, CServerTables rTables, CServerOption rOption)
        {
            m_rWorld = rWorld;
            m_rTables = rTables;
            m_rOption = rOption;
            m_rClock = new System.Threading.Timer(Tick, null, CLOCK_MILLISECONDS, CLOCK_MILLISECONDS);
        }

        public void OnOpen(CServerConnection rConnection)
        {
            rConnection.MagicIndex = 1;
            lock (m_rWorld.SyncRoot) { m_ltConnection.Add(rConnection); }
            ZTOC_CLIENT_ACCEPT sAccept = new ZTOC_CLIENT_ACCEPT();
            sAccept.nVersionCode = CServerLobby.VERSION_CODE;
            sAccept.idxMagic = rConnection.MagicIndex;
            rConnection.Send(OPCODE_TYPE.ZTOC_CLIENT_ACCEPT, sAccept);
        }

        public void OnClose(CServerConnection rConnection)
        {
            lock (m_rWorld.SyncRoot) { m_ltConnection.Remove(rConnection); }
        }

        public void Execute(CServerConnection rConnection, CEventReader rInstruction)
        {
            Console.WriteLine("zone: " + rInstruction.Opcode);
            lock (m_rWorld.SyncRoot)
            {
                switch (rInstruction.Opcode)
                {
                    case OPCODE_TYPE.CTOZ_CLIENT_PING:
                        {
                            CTOZ_CLIENT_PING sPing = new CTOZ_CLIENT_PING();
                            rInstruction.GetOperand(ref sPing);
                            ZTOC_CLIENT_PING sReply = new ZTOC_CLIENT_PING();
                            sReply.lTick = sPing.lTick;
                            rConnection.Send(OPCODE_TYPE.ZTOC_CLIENT_PING, sReply);
                        }
                        break;

                    case OPCODE_TYPE.CTOZ_AREA_OPEN:
                        {
                            CTOZ_AREA_OPEN sOpen = new CTOZ_AREA_OPEN();
                            rInstruction.GetOperand(ref sOpen);
                            if (sOpen.nVersionCode > CServerLobby.VERSION_CODE) { Message(rConnection, SYSTEM_MESSAGE_TYPE.VERSION_INVAILD, SYSTEM_PROCESS_TYPE.NOTICE); break; }
                            // A dungeon or arena area costs its opener what the area's work row names: its energy and its
                            // navigate price (the area view shows them, the client checks them before it navigates), both
                            // sent back with the hero's publish.
                            CServerAccount rOwner = null;
                            CDungeonWork rWork = AreaWork(sOpen.idxArea);
                            if (LookupAvatar(sOpen.idAvatar, out rOwner) != null && rWork != null)
                            {
                                if (rOwner.nEp < rWork.Ep) { Message(rConnection, SYSTEM_MESSAGE_TYPE.LACK_EP, SYSTEM_PROCESS_TYPE.NOTICE); break; }
                                if (rOwner.nGem < rWork.NavigatePrice.Gem) { Message(rConnection, SYSTEM_MESSAGE_TYPE.LACK_GEM, SYSTEM_PROCESS_TYPE.NOTICE); break; }
                                if (rOwner.nGold < rWork.NavigatePrice.Gold) { Message(rConnection, SYSTEM_MESSAGE_TYPE.LACK_GOLD, SYSTEM_PROCESS_TYPE.NOTICE); break; }
                                rOwner.nEp -= rWork.Ep;
                                rOwner.nGem -= rWork.NavigatePrice.Gem;
                                rOwner.nGold -= rWork.NavigatePrice.Gold;
                            }
                            // A multi-player dungeon's opener joins the open area of that index that has not started
                            // and is not full (its first hero the master); a secret one is its opener's alone.
                            CServerArea rOpen = sOpen.bSecret ? null : OpenAreaOf(sOpen.idxArea);
                            if (rOpen != null && JoinArea(rConnection, rOpen, sOpen.idAvatar)) { break; }
                            CServerArea rArea = OpenArea(sOpen.idAvatar, sOpen.idxArea);
                            rArea.bSecret = sOpen.bSecret;
                            rConnection.Tag = rArea;
                            rConnection.idAvatar = (uint)rArea.idAvatar;
                            Enter(rConnection, rArea);
                        }
                        break;

                    case OPCODE_TYPE.CTOZ_AREA_ENTER:
                        {
                            CTOZ_AREA_ENTER sEnter = new CTOZ_AREA_ENTER();
                            rInstruction.GetOperand(ref sEnter);
                            CServerArea rArea = null;
                            if (!m_mapArea.TryGetValue(sEnter.idArea, out rArea)) { Message(rConnection, SYSTEM_MESSAGE_TYPE.AREA_INVALID, SYSTEM_PROCESS_TYPE.REENTRY); break; }
                            if (JoinArea(rConnection, rArea, sEnter.idAvatar)) { break; }
                            rArea.idAvatar = sEnter.idAvatar;
                            rArea.idxKind = AvatarKind(sEnter.idAvatar);
                            rArea.bMaster = false;
                            rConnection.Tag = rArea;
                            rConnection.idAvatar = (uint)rArea.idAvatar;
                            Enter(rConnection, rArea);
                        }
                        break;

                    case OPCODE_TYPE.CTOZ_AREA_START:
                        {
                            CTOZ_AREA_START sStart = new CTOZ_AREA_START();
                            rInstruction.GetOperand(ref sStart);
                            CServerArea rArea = rConnection.Tag as CServerArea;
                            if (rArea == null || rArea.idArea != sStart.idArea) { Message(rConnection, SYSTEM_MESSAGE_TYPE.AREA_INVALID, SYSTEM_PROCESS_TYPE.REENTRY); break; }
                            rArea.bStart = true;
                            ZTOC_AREA_START sReply = new ZTOC_AREA_START();
                            sReply.idAvatar = rArea.idAvatar;
                            sReply.idArea = rArea.idArea;
                            foreach (CServerConnection rOther in Neighbours(rConnection)) { rOther.Send(OPCODE_TYPE.ZTOC_AREA_START, sReply); }
                            SpawnMobs(rConnection, rArea);
                        }
                        break;

                    case OPCODE_TYPE.CTOZ_AREA_LEAVE:
                    case OPCODE_TYPE.CTOZ_AREA_CLOSE:
                        {
                            CTOZ_AREA_LEAVE sLeave = new CTOZ_AREA_LEAVE();
                            rInstruction.GetOperand(ref sLeave);
                            ZTOC_AREA_LEAVE sReply = new ZTOC_AREA_LEAVE();
                            sReply.idAvatar = sLeave.idAvatar;
                            sReply.idArea = sLeave.idArea;
                            // The others in the area see the hero go; the area closes with its last hero.
                            List<CServerConnection> ltOther = rConnection.Tag == null ? new List<CServerConnection>() : Neighbours(rConnection).FindAll(c => c != rConnection);
                            ZTOC_AVATAR_DETACH sDetach = new ZTOC_AVATAR_DETACH();
                            sDetach.idAvatar = Hero(rConnection);
                            foreach (CServerConnection rOther in ltOther) { rOther.Send(OPCODE_TYPE.ZTOC_AVATAR_DETACH, sDetach); }
                            if (ltOther.Count == 0) { m_mapArea.Remove(sLeave.idArea); }
                            rConnection.Tag = null;
                            rConnection.Send(OPCODE_TYPE.ZTOC_AREA_LEAVE, sReply);
                        }
                        break;

                    case OPCODE_TYPE.CTOZ_MOVE_POINT:
                        {
                            CTOZ_MOVE_POINT sMove = new CTOZ_MOVE_POINT();
                            rInstruction.GetOperand(ref sMove);
                            Locate(rConnection, sMove.idSource, sMove.pt3dTarget);
                            ZTOC_MOVE_POINT sReply = new ZTOC_MOVE_POINT();
                            sReply.idSource = sMove.idSource;
                            sReply.eMoveType = sMove.eMoveType;
                            sReply.pt3dSource = sMove.pt3dSource;
                            sReply.pt3dTarget = sMove.pt3dTarget;
                            sReply.fDirection = sMove.fDirection;
                            foreach (CServerConnection rOther in Neighbours(rConnection)) { rOther.Send(OPCODE_TYPE.ZTOC_MOVE_POINT, sReply); }
                        }
                        break;

                    case OPCODE_TYPE.CTOZ_MOVE_TARGET:
                        {
                            CTOZ_MOVE_TARGET sMove = new CTOZ_MOVE_TARGET();
                            rInstruction.GetOperand(ref sMove);
                            Locate(rConnection, sMove.idSource, sMove.pt3dTarget);
                            ZTOC_MOVE_TARGET sReply = new ZTOC_MOVE_TARGET();
                            sReply.idTarget = sMove.idTarget;
                            sReply.eMoveType = sMove.eMoveType;
                            sReply.idSource = sMove.idSource;
                            sReply.fDirection = sMove.fDirection;
                            foreach (CServerConnection rOther in Neighbours(rConnection)) { rOther.Send(OPCODE_TYPE.ZTOC_MOVE_TARGET, sReply); }
                        }
                        break;

                    case OPCODE_TYPE.CTOZ_MOVE_UPDATE:
                        {
                            CTOZ_MOVE_UPDATE sMove = new CTOZ_MOVE_UPDATE();
                            rInstruction.GetOperand(ref sMove);
                            Locate(rConnection, sMove.idSource, sMove.pt3dSource);
                            ZTOC_MOVE_UPDATE sReply = new ZTOC_MOVE_UPDATE();
                            sReply.idSource = sMove.idSource;
                            foreach (CServerConnection rOther in Neighbours(rConnection)) { rOther.Send(OPCODE_TYPE.ZTOC_MOVE_UPDATE, sReply); }
                        }
                        break;

                    case OPCODE_TYPE.CTOZ_MOVE_STOP:
                        {
                            CTOZ_MOVE_STOP sMove = new CTOZ_MOVE_STOP();
                            rInstruction.GetOperand(ref sMove);
                            Locate(rConnection, sMove.idSource, sMove.pt3dSource);
                            ZTOC_MOVE_STOP sReply = new ZTOC_MOVE_STOP();
                            sReply.idSource = sMove.idSource;
                            sReply.fDirection = sMove.fDirection;
                            foreach (CServerConnection rOther in Neighbours(rConnection)) { rOther.Send(OPCODE_TYPE.ZTOC_MOVE_STOP, sReply); }
                        }
                        break;

                    case OPCODE_TYPE.CTOZ_COMBAT_ATTACK:
                        {
                            CTOZ_COMBAT_ATTACK sAttack = new CTOZ_COMBAT_ATTACK();
                            rInstruction.GetOperand(ref sAttack);
                            // A blow hurts by its attacker's attack: a mob's from its table, a hero's as the client shows it.
                            CServerArea rArea = rConnection.Tag as CServerArea;
                            CServerMob rAttacker = null;
                            int nDamage = rArea != null && rArea.mapMob.TryGetValue(sAttack.idSource, out rAttacker) ? rAttacker.nAttack : HeroAttack(sAttack.idSource);
                            Strike(rConnection, sAttack.idSource, sAttack.idTarget, (int)sAttack.uAttackType, nDamage, sAttack.pt3dSource, sAttack.fDirection);
                        }
                        break;

                    case OPCODE_TYPE.CTOZ_SKILL_STATE:
                        {
                            CTOZ_SKILL_STATE sSkill = new CTOZ_SKILL_STATE();
                            rInstruction.GetOperand(ref sSkill);
                            SkillState(rConnection, sSkill);
                        }
                        break;

                    case OPCODE_TYPE.CTOZ_AREA_NEXT:
                        {
                            // The clear popup asks for the next stage. A cleared stage before the room's last (the stages
                            // the client counts, its dungeon text) brings the next one's mobs, and each hero of the area,
                            // as its own popup asks, moves there; the last one is done and its result follows.
                            CTOZ_AREA_NEXT sNext = new CTOZ_AREA_NEXT();
                            rInstruction.GetOperand(ref sNext);
                            CServerArea rArea = rConnection.Tag as CServerArea;
                            ulong idHero = Hero(rConnection);
                            bool bBehind = rArea != null && rArea.ltNext.Count > 0 && !rArea.ltNext.Contains(idHero);
                            if (rArea == null || rArea.idArea != sNext.idArea || rArea.mapMob.Count > 0 && !bBehind) { Message(rConnection, SYSTEM_MESSAGE_TYPE.AREA_INVALID, SYSTEM_PROCESS_TYPE.NOTICE); break; }
                            CDungeonRoomText rRoom = RoomText(rArea.idxArea);
                            if (bBehind || rRoom != null && rArea.idxStage < rRoom.StageMax)
                            {
                                if (!bBehind)
                                {
                                    rArea.idxStage++;
                                    rArea.ltNext.Clear();
                                    SpawnMobs(rConnection, rArea);
                                }
                                ZTOC_AREA_NEXT sStage = new ZTOC_AREA_NEXT();
                                sStage.idArea = rArea.idArea;
                                sStage.idxStage = rArea.idxStage;
                                sStage.idAvatar = idHero;
                                sStage.pt3dLocation = NextEntry(rArea, idHero, rArea.ltNext.Count);
                                rArea.ltNext.Add(idHero);
                                rConnection.Send(OPCODE_TYPE.ZTOC_AREA_NEXT, sStage);
                                break;
                            }
                            rArea.bComplete = true;
                            ZTOC_AREA_RESULT sResult = new ZTOC_AREA_RESULT();
                            sResult.idArea = rArea.idArea;
                            sResult.idMaster = rArea.idAvatar;
                            rConnection.Send(OPCODE_TYPE.ZTOC_AREA_RESULT, sResult);
                        }
                        break;

                    case OPCODE_TYPE.CTOZ_CHEST_RELOAD:
                        // The dungeon page asks once it is ready; the client has no handler for a
                        // reload's reply, and its chests stay as the enter's load gave them.
                        break;

                    case OPCODE_TYPE.CTOZ_AREA_REFLECT:
                        {
                            // The stage mark's stage info (and a resumed hero) syncs the hero's stage of its area with the zone,
                            // which holds it: the area's own hero is told so.
                            CTOZ_AREA_REFLECT sReflect = new CTOZ_AREA_REFLECT();
                            rInstruction.GetOperand(ref sReflect);
                            CServerArea rArea = rConnection.Tag as CServerArea;
                            if (rArea == null || rArea.idArea != sReflect.idArea || Hero(rConnection) != sReflect.idAvatar) { Message(rConnection, SYSTEM_MESSAGE_TYPE.AREA_INVALID, SYSTEM_PROCESS_TYPE.NOTICE); break; }
                            rConnection.Send(OPCODE_TYPE.ZTOC_AREA_REFLECT, new ZTOC_AREA_REFLECT());
                        }
                        break;

                    case OPCODE_TYPE.CTOZ_SKILL_EFFECT:
                        {
                            CTOZ_SKILL_EFFECT sEffect = new CTOZ_SKILL_EFFECT();
                            rInstruction.GetOperand(ref sEffect);
                            // A skill hurts by its caster's attack, as a blow does (the skill table gives no factor of its own).
                            Damage(rConnection, sEffect.idSource, sEffect.idTarget, HeroAttack(sEffect.idSource), DAMAGE_TYPE.DAMAGE_SKILL);
                        }
                        break;

                    case OPCODE_TYPE.CTOZ_AVATAR_ABILITY:
                        {
                            // A tap on the player's own hero asks for its abilities, which its status bar shows.
                            CTOZ_AVATAR_ABILITY sAbility = new CTOZ_AVATAR_ABILITY();
                            rInstruction.GetOperand(ref sAbility);
                            rConnection.Send(OPCODE_TYPE.ZTOC_AVATAR_ABILITY, HeroAbility(sAbility.idAvatar));
                        }
                        break;

                    default:
                        if (ExecuteHero(rConnection, rInstruction)) { break; }
                        if (ExecuteItems(rConnection, rInstruction)) { break; }
                        if (ExecuteSocial(rConnection, rInstruction)) { break; }
                        if (ExecuteAlly(rConnection, rInstruction)) { break; }
                        Console.WriteLine("zone: no answer for " + rInstruction.Opcode);
                        Message(rConnection, SYSTEM_MESSAGE_TYPE.OPCODE_INVALID, SYSTEM_PROCESS_TYPE.NOTICE);
                        break;
                }
            }
        }

        #region Area
        /// <summary>
        /// A new area: its first stage from the dungeon-area table, the hero's kind from the world.
        /// </summary>
        private CServerArea OpenArea(ulong idAvatar, uint idxArea)
        {
            CServerArea rArea = new CServerArea();
            rArea.idArea = Identity(SOB_TYPE.AREA, m_rWorld.NextKey(), idAvatar);
            rArea.idxArea = idxArea;
            rArea.idAvatar = idAvatar;
            rArea.idxKind = AvatarKind(idAvatar);
            rArea.bMaster = true;

            CDungeonAreaTable rTable = m_rTables.Lookup<CDungeonAreaTable>(TABLE_TYPE.DUNGEON_AREA);
            CDungeonArea rDungeon = null;
            if (rTable != null && rTable.LookupData(idxArea, ref rDungeon) && rDungeon.StageList.Count > 0)
            {
                rArea.idxStage = rDungeon.StageList[0].StageIndex;
            }
            m_mapArea[rArea.idArea] = rArea;
            return rArea;
        }

        /// <summary>
        /// The open area of this index that another opener may join: a multi-player dungeon's (its
        /// area table's capacity above one), not secret, not started, with a hero in it and room for another.
        /// </summary>
        private CServerArea OpenAreaOf(uint idxArea)
        {
            CAreaData rData = AreaData(idxArea);
            if (rData == null || rData.SortType != AREA_SORT_TYPE.RST_DUNGEON || rData.AvatarCapcity <= 1) { return null; }
            foreach (CServerArea rArea in m_mapArea.Values)
            {
                if (rArea.idxArea != idxArea || rArea.bSecret || rArea.bStart) { continue; }
                int nHero = m_ltConnection.FindAll(c => c.Tag == rArea).Count;
                if (nHero > 0 && nHero < rData.AvatarCapcity) { return rArea; }
            }
            return null;
        }

        /// <summary>The area table's row of an area index, or null.</summary>
        private CAreaData AreaData(uint idxArea)
        {
            CAreaDataTable rTable = m_rTables.Lookup<CAreaDataTable>(TABLE_TYPE.AREA_DATA);
            CAreaData rData = null;
            return rTable != null && rTable.LookupData(idxArea, ref rData) ? rData : null;
        }

        /// <summary>
        /// An area's work row (its energy and navigate price): the dungeon work table's, else an arena area's row of the
        /// arena work table in the dungeon row's form; null for neither.
        /// </summary>
        private CDungeonWork AreaWork(uint idxArea)
        {
            CDungeonWorkTable rDungeonTable = m_rTables.Lookup<CDungeonWorkTable>(TABLE_TYPE.DUNGEON_WORK);
            CDungeonWork rDungeonWork = null;
            if (rDungeonTable != null && rDungeonTable.LookupData(idxArea, ref rDungeonWork)) { return rDungeonWork; }
            CArenaWorkTable rTable = m_rTables.Lookup<CArenaWorkTable>(TABLE_TYPE.ARENA_WORK);
            CArenaWork rArenaWork = null;
            if (rTable == null || !rTable.LookupData(idxArea, ref rArenaWork)) { return null; }
            CDungeonWork rWork = new CDungeonWork();
            rWork.Ep = rArenaWork.Ep;
            rWork.NavigatePrice = rArenaWork.NavigatePrice;
            return rWork;
        }

        private uint AvatarKind(ulong idAvatar)
        {
            foreach (CServerAccount rAccount in m_rWorld.Accounts)
            {
                CServerAvatar rAvatar = null;
                if (rAccount.mapAvatar.TryGetValue((uint)idAvatar, out rAvatar)) { return rAvatar.idxKind; }
            }
            return 0;
        }

        private void Enter(CServerConnection rConnection, CServerArea rArea)
        {
            ZTOC_AREA_ENTER sEnter = new ZTOC_AREA_ENTER();
            sEnter.idArea = rArea.idArea;
            sEnter.idxArea = rArea.idxArea;
            sEnter.idxStage = rArea.idxStage;
            sEnter.bMaster = rArea.bMaster;
            sEnter.idAvatar = rArea.idAvatar;
            sEnter.idxKind = rArea.idxKind;
            sEnter.fDirection = 0f;
            rConnection.Send(OPCODE_TYPE.ZTOC_AREA_ENTER, sEnter);
        }

        /// <summary>The dungeon text's room of a dungeon area (its stages as the client counts them), or null.</summary>
        private CDungeonRoomText RoomText(uint idxArea)
        {
            CDungeonAreaTable rAreaTable = m_rTables.Lookup<CDungeonAreaTable>(TABLE_TYPE.DUNGEON_AREA);
            CDungeonTextTable rTextTable = m_rTables.Lookup<CDungeonTextTable>(TABLE_TYPE.DUNGEON_TEXT);
            CDungeonArea rDungeon = null;
            CDungeonRoomText rRoom = null;
            return rAreaTable != null && rAreaTable.LookupData(idxArea, ref rDungeon) && rTextTable != null
                && rTextTable.LookupData(rDungeon.DungeonIndex, rDungeon.RoomIndex, ref rRoom) ? rRoom : null;
        }

        /// <summary>
        /// The area's mobs: a stage whose text names a boss has the boss alone (its health and attack grown by the
        /// dungeon scenario's scale where the area has one for it), another stage each kind the mob table holds, once,
        /// in a row before the entry point. The tables give kind and level, and the mob's ability (the avatar ability
        /// table) its health, attack and speeds.
        /// </summary>
        private void SpawnMobs(CServerConnection rConnection, CServerArea rArea)
        {
            CMobDataTable rTable = m_rTables.Lookup<CMobDataTable>(TABLE_TYPE.MOB_DATA);
            if (rTable == null) { return; }
            CAvatarAbilityTable rAbilityTable = m_rTables.Lookup<CAvatarAbilityTable>(TABLE_TYPE.AVATAR_ABILITY);
            CDungeonRoomText rRoom = RoomText(rArea.idxArea);
            CDungeonStageText rStage = null;
            bool bBoss = rRoom != null && rRoom.LookupData(rArea.idxStage, ref rStage) && rStage.BossIndex != 0;
            CDungeonScenarioTable rScenarioTable = m_rTables.Lookup<CDungeonScenarioTable>(TABLE_TYPE.DUNGEON_SCENARIO);
            CDungeonScenario rScenario = null;
            float fScale = bBoss && rScenarioTable != null && rScenarioTable.LookupData(rArea.idxArea, ref rScenario)
                && rScenario.idxMonster == rStage.BossIndex && rScenario.fScaleMonster > 0f ? rScenario.fScaleMonster : 1f;

            float fX = 0f;
            foreach (uint idxKind in bBoss ? new List<uint> { rStage.BossIndex } : m_rTables.Keys(TABLE_TYPE.MOB_DATA))
            {
                CMobData rData = null;
                if (!rTable.LookupData(idxKind, ref rData)) { continue; }

                CServerMob rMob = new CServerMob();
                rMob.idMob = Identity(SOB_TYPE.MOB, m_rWorld.NextKey(), rArea.idAvatar);
                rMob.idxKind = idxKind;
                rMob.nLevel = System.Math.Max(1, rData.Level);
                rMob.fSearchRange = rData.SearchRange;
                CAvatarAbility rAbility = null;
                if (rAbilityTable != null && rAbilityTable.LookupData(rData.AbilityIndex, ref rAbility))
                {
                    rMob.nHpMaximum = rMob.nHp = (int)(rAbility.nCH * fScale);
                    rMob.nAttack = (int)(rAbility.nCAP * fScale);
                    rMob.fWalkSpeed = rAbility.fCOS;
                    rMob.fRunSpeed = rAbility.fCDS;
                    rMob.fAttackSpeed = rAbility.fCAS;
                }
                rArea.mapMob[rMob.idMob] = rMob;

                fX += 3f;
                rMob.pt3dPoint.x = fX;
                rMob.pt3dPoint.z = 6f;
                ZTOC_MOB_ATTACH sAttach = MobAttach(rMob, true);
                foreach (CServerConnection rOther in Neighbours(rConnection)) { rOther.Send(OPCODE_TYPE.ZTOC_MOB_ATTACH, sAttach); }
            }
        }

        /// <summary>A mob as the client attaches it (bAppear: newly come, with its appear effect).</summary>
        private ZTOC_MOB_ATTACH MobAttach(CServerMob rMob, bool bAppear)
        {
            ZTOC_MOB_ATTACH sAttach = new ZTOC_MOB_ATTACH();
            sAttach.idMob = rMob.idMob;
            sAttach.idxKind = rMob.idxKind;
            sAttach.eConditionType = CONDITION_TYPE.CONDITION_HEALTH;
            sAttach.uLevel = rMob.nLevel;
            sAttach.sHp.uMaximum = rMob.nHpMaximum;
            sAttach.sHp.uCurrent = rMob.nHp;
            sAttach.pt3dSource = rMob.pt3dPoint;
            sAttach.pt3dRespawn = sAttach.pt3dSource;
            sAttach.fDirection = 180f;
            sAttach.fTOS = rMob.fWalkSpeed;
            sAttach.fTDS = rMob.fRunSpeed;
            sAttach.fTAS = rMob.fAttackSpeed;
            sAttach.fTAD = ATTACK_DELAY;
            sAttach.fTCC = CAST_TIME;
            sAttach.bAppear = bAppear;
            return sAttach;
        }

        /// <summary>
        /// A hit on one of the area's mobs or on a hero in it: the damage and the health left, and its
        /// death at zero, told to everyone in the area. The client's damage and death handlers read
        /// idSource as the actor hit and idTarget as the one who hit it (CCombatHandler.OnCombatDamage,
        /// OnCombatDeath). A mob's death may leave a chest for the hero; the last one clears the area.
        /// </summary>
        private void Damage(CServerConnection rConnection, ulong idSource, ulong idTarget, int nDamage, DAMAGE_TYPE eDamageType)
        {
            CServerArea rArea = rConnection.Tag as CServerArea;
            if (rArea == null) { return; }

            CServerMob rMob = null;
            CServerAccount rAccount = null;
            CServerAvatar rAvatar = null;
            int nHp, nHpMaximum;
            if (rArea.mapMob.TryGetValue(idTarget, out rMob))
            {
                // A mob hit by a hero turns on it (its agro) if it was on none.
                if (rMob.idEnemy == 0 && IsHeroIn(rConnection, idSource)) { rMob.idEnemy = idSource; }
                rMob.nHp = System.Math.Max(0, rMob.nHp - nDamage);
                nHp = rMob.nHp;
                nHpMaximum = rMob.nHpMaximum;
            }
            else if (IsHeroIn(rConnection, idTarget) && (rAvatar = LookupAvatar(idTarget, out rAccount)) != null && rAvatar.nHp > 0)
            {
                rAvatar.nHp = System.Math.Max(0, rAvatar.nHp - nDamage);
                nHp = rAvatar.nHp;
                nHpMaximum = rAvatar.nHpMaximum;
                if (nHp <= 0) { Fall(rAvatar); }
            }
            else
            {
                return;
            }

            ZTOC_COMBAT_DAMAGE sDamage = new ZTOC_COMBAT_DAMAGE();
            sDamage.idSource = idTarget;
            sDamage.idTarget = idSource;
            sDamage.eDamageType = eDamageType;
            sDamage.uDamage = nDamage;
            sDamage.sHp.uMaximum = nHpMaximum;
            sDamage.sHp.uCurrent = nHp;
            foreach (CServerConnection rOther in Neighbours(rConnection)) { rOther.Send(OPCODE_TYPE.ZTOC_COMBAT_DAMAGE, sDamage); }
            if (rMob != null) { ArenaHit(rConnection, rMob, idSource, nDamage); }

            if (nHp > 0) { return; }
            ZTOC_COMBAT_DEATH sDeath = new ZTOC_COMBAT_DEATH();
            sDeath.idSource = idTarget;
            sDeath.idTarget = idSource;
            foreach (CServerConnection rOther in Neighbours(rConnection)) { rOther.Send(OPCODE_TYPE.ZTOC_COMBAT_DEATH, sDeath); }
            if (rMob == null) { return; }

            rArea.mapMob.Remove(idTarget);
            // The area is cleared for each of its heroes, each with a chest of its own.
            if (rArea.mapMob.Count == 0) foreach (CServerConnection rOther in Neighbours(rConnection))
            {
                ZTOC_AREA_CLEAR sClear = new ZTOC_AREA_CLEAR();
                sClear.idArea = rArea.idArea;
                rOther.Send(OPCODE_TYPE.ZTOC_AREA_CLEAR, sClear);

                // The area's chest: a gacha item kept in the area (its gacha inventory) until the
                // reward popup opens it (CTOZ_AREA_CHEST).
                List<uint> ltItem = m_rTables.Keys(TABLE_TYPE.GACHA_ITEM);
                if (ltItem.Count > 0)
                {
                    ZTOC_ITEM_KEEP sKeep = new ZTOC_ITEM_KEEP();
                    sKeep.idArea = rArea.idArea;
                    sKeep.idItem = Identity(SOB_TYPE.ITEM, m_rWorld.NextKey(), rArea.idAvatar);
                    sKeep.idxItem = ltItem[(int)(rArea.idxArea % (uint)ltItem.Count)];
                    sKeep.uLevel = 1;
                    sKeep.nNumber = 1;
                    sKeep.bIdentify = true;
                    rArea.ltKeep.Add(sKeep);
                    rOther.Send(OPCODE_TYPE.ZTOC_ITEM_KEEP, sKeep);
                }
            }
        }

        /// <summary>
        /// A fallen hero is down on the domain's side too (its town and its next entry see it so) until it is
        /// revived: in the area, or in town when its time is over, by the revival building's prayer or for gems.
        /// Its time is the revival work's (the revival work table's work, as View_Prayer takes it, in the work data table).
        /// </summary>
        private void Fall(CServerAvatar rAvatar)
        {
            TimeSpan tsDown = TimeSpan.Zero;
            CWorkDataTable rTable = m_rTables.Lookup<CWorkDataTable>(TABLE_TYPE.WORK_DATA);
            CWorkData rData = null;
            List<uint> ltRevival = m_rTables.Keys(TABLE_TYPE.REVIVAL_WORK);
            if (ltRevival.Count > 0 && rTable != null && rTable.LookupData(ltRevival[0], ref rData)) { tsDown = rData.InvestmentSpan; }
            rAvatar.eConditionType = (int)CONDITION_TYPE.CONDITION_SUSPENSION;
            rAvatar.dtCondition = DateTime.Now.Add(tsDown);
        }

        /// <summary>Where a hero of the area last moved to (its move requests).</summary>
        private void Locate(CServerConnection rConnection, ulong idSource, POINT_3D<float> pt3dPoint)
        {
            CServerArea rArea = rConnection.Tag as CServerArea;
            if (rArea != null && IsHeroIn(rConnection, idSource)) { rArea.mapPoint[idSource] = pt3dPoint; }
        }

        /// <summary>
        /// The zone's clock: each area's hero loses the cooltimes that ran out, and each mob turns on
        /// a hero that comes within its search range and strikes the hero it is on as often as its
        /// attack speed lets it (its attack, then the damage), until one of them falls.
        /// </summary>
        private void Tick(object rState)
        {
            lock (m_rWorld.SyncRoot)
            {
                foreach (CServerConnection rConnection in new List<CServerConnection>(m_ltConnection))
                {
                    CServerArea rArea = rConnection.Tag as CServerArea;
                    if (rArea == null) { continue; }
                    ExpireCooltimes(rConnection, rArea);

                    ulong idHero = Hero(rConnection);
                    CServerAccount rAccount = null;
                    CServerAvatar rAvatar = LookupAvatar(idHero, out rAccount);
                    if (rAvatar == null) { continue; }
                    POINT_3D<float> pt3dHero;
                    bool bLocated = rArea.mapPoint.TryGetValue(idHero, out pt3dHero);
                    foreach (CServerMob rMob in new List<CServerMob>(rArea.mapMob.Values))
                    {
                        if (rMob.idEnemy == idHero && rAvatar.nHp <= 0) { rMob.idEnemy = 0; }
                        if (rMob.idEnemy == 0 && rAvatar.nHp > 0 && bLocated && Distance(pt3dHero, rMob.pt3dPoint) <= rMob.fSearchRange) { rMob.idEnemy = idHero; }
                        if (rMob.idEnemy != idHero || DateTime.Now < rMob.dtStrike) { continue; }
                        rMob.dtStrike = DateTime.Now.AddSeconds(1f / System.Math.Max(0.1f, rMob.fAttackSpeed));
                        Strike(rConnection, rMob.idMob, idHero, 1, rMob.nAttack, rMob.pt3dPoint, 0f);
                    }
                }
            }
        }

        /// <summary>
        /// A hero's attack as the client shows it (CClientAvatar.CalcTAP): its kind's base (the avatar
        /// ability table) and what each worn item adds (its equipment ability; a weapon other than a
        /// marble or stick adds 1.8 a level, CItemFactor.CalcKAP). Sockets, set unions and mastery
        /// halls, which the client adds besides, are not counted.
        /// </summary>
        private int HeroAttack(ulong idHero)
        {
            CServerAccount rAccount = null;
            CServerAvatar rAvatar = LookupAvatar(idHero, out rAccount);
            CAvatarAbility rAbility = KindAbility(rAvatar);
            if (rAbility == null) { return 0; }

            int nAttack = rAbility.nCAP;
            CItemLinkTable rLinkTable = m_rTables.Lookup<CItemLinkTable>(TABLE_TYPE.ITEM_LINK);
            CEquipmentAbilityTable rEquipmentTable = m_rTables.Lookup<CEquipmentAbilityTable>(TABLE_TYPE.EQUIPMENT_ABILITY);
            CEquipmentItemTable rItemTable = m_rTables.Lookup<CEquipmentItemTable>(TABLE_TYPE.EQUIPMENT_ITEM);
            foreach (CServerItem rItem in rAccount.mapItem.Values)
            {
                CItemLink rLink = null;
                if (rItem.pkAvatar != rAvatar.pkAvatar || rLinkTable == null || !rLinkTable.LookupData(rItem.idxItem, ref rLink)) { continue; }
                CAbilityBundle rBundle = rLink.AbilityList.Find(b => b.SortType == ABILITY_SORT_TYPE.BST_EQUIPMENT);
                CEquipmentAbility rEquipment = null;
                if (rBundle == null || rEquipmentTable == null || !rEquipmentTable.LookupData(rBundle.AbilityIndex, ref rEquipment)) { continue; }
                nAttack += rEquipment.nKAP;
                CEquipmentItem rEquipmentItem = null;
                if (rItemTable != null && rItemTable.LookupData(rItem.idxItem, ref rEquipmentItem) && rEquipmentItem.SlotType == EQUIP_TYPE.EQUIP_WEAPON
                    && rEquipmentItem.ApplyType != APPLY_TYPE.APPLY_MARBLE && rEquipmentItem.ApplyType != APPLY_TYPE.APPLY_STICK) { nAttack += (int)(rItem.nLevel * 1.8); }
            }
            return nAttack;
        }

        /// <summary>The hero's kind's row of the avatar ability table (null for none).</summary>
        private CAvatarAbility KindAbility(CServerAvatar rAvatar)
        {
            CAvatarDataTable rDataTable = m_rTables.Lookup<CAvatarDataTable>(TABLE_TYPE.AVATAR_DATA);
            CAvatarAbilityTable rAbilityTable = m_rTables.Lookup<CAvatarAbilityTable>(TABLE_TYPE.AVATAR_ABILITY);
            CAvatarData rData = null;
            CAvatarAbility rAbility = null;
            if (rAvatar == null || rDataTable == null || !rDataTable.LookupData(rAvatar.idxKind, ref rData)
                || rAbilityTable == null || !rAbilityTable.LookupData(rData.AbilityIndex, ref rAbility)) { return null; }
            return rAbility;
        }

        /// <summary>
        /// A hero's abilities as its status bar shows them (CPlayHandler.OnAvatarAbility): its attack as its blows
        /// take it, the rest its kind's base values (the avatar ability table; what items add to them is not counted).
        /// </summary>
        private ZTOC_AVATAR_ABILITY HeroAbility(ulong idHero)
        {
            CServerAccount rAccount = null;
            CAvatarAbility rAbility = KindAbility(LookupAvatar(idHero, out rAccount)) ?? new CAvatarAbility();
            ZTOC_AVATAR_ABILITY sAbility = new ZTOC_AVATAR_ABILITY();
            sAbility.idAvatar = idHero;
            sAbility.nTAP = HeroAttack(idHero);
            sAbility.nTMP = rAbility.nCMP;
            sAbility.nTDP = rAbility.nCDP;
            sAbility.nTAR = rAbility.nCAR;
            sAbility.nTER = rAbility.nCER;
            sAbility.nTCR = rAbility.nCCR;
            sAbility.nTPR = rAbility.nCP;
            sAbility.nTPF = rAbility.nCPF;
            sAbility.nTCN = rAbility.nCCC;
            sAbility.nTCD = rAbility.nCCD;
            sAbility.fTOS = rAbility.fCOS;
            sAbility.fTDS = rAbility.fCDS;
            sAbility.fTAS = rAbility.fCAS;
            sAbility.fTAD = rAbility.fCAD;
            return sAbility;
        }

        /// <summary>A blow: its attack (the attacker's clip) to the client, then its damage.</summary>
        private void Strike(CServerConnection rConnection, ulong idSource, ulong idTarget, int uAttackType, int nDamage, POINT_3D<float> pt3dPoint, float fDirection)
        {
            ZTOC_COMBAT_ATTACK sReply = new ZTOC_COMBAT_ATTACK();
            sReply.idSource = idSource;
            sReply.idTarget = idTarget;
            sReply.uAttackType = uAttackType;
            sReply.uDamage = nDamage;
            sReply.pt3dPoint = pt3dPoint;
            sReply.fDirection = fDirection;
            foreach (CServerConnection rOther in Neighbours(rConnection)) { rOther.Send(OPCODE_TYPE.ZTOC_COMBAT_ATTACK, sReply); }
            Damage(rConnection, idSource, idTarget, nDamage, DAMAGE_TYPE.DAMAGE_COMBAT);
        }

        private static float Distance(POINT_3D<float> pt3dFrom, POINT_3D<float> pt3dTo)
        {
            float fX = pt3dTo.x - pt3dFrom.x, fZ = pt3dTo.z - pt3dFrom.z;
            return (float)System.Math.Sqrt(fX * fX + fZ * fZ);
        }

        private void Message(CServerConnection rConnection, SYSTEM_MESSAGE_TYPE eMessageType, SYSTEM_PROCESS_TYPE eProcessType)
        {
            ZTOC_CLIENT_MESSAGE sMessage = new ZTOC_CLIENT_MESSAGE();
            sMessage.eMessageType = eMessageType;
            sMessage.eProcessType = eProcessType;
            rConnection.Send(OPCODE_TYPE.ZTOC_CLIENT_MESSAGE, sMessage);
        }
        #endregion
    }

    /// <summary>
    /// An area the zone runs for its heroes (its first hero the master; others join a multi-player
    /// dungeon or come on a call), and the mobs in it.
    /// </summary>
    public class CServerArea
    {
        public ulong        idArea;
        public uint         idxArea;
        public uint         idxStage;
        public bool         bMaster;
        public bool         bSecret;
        public bool         bStart;
        public ulong        idAvatar;
        public uint         idxKind;
        public bool         bComplete;
        public List<ulong>  ltRewarded = new List<ulong>();
        public List<ulong>  ltNext = new List<ulong>();
        public Dictionary<ulong, CServerMob> mapMob = new Dictionary<ulong, CServerMob>();
        public List<ZTOC_CHEST_LOAD> ltChest = new List<ZTOC_CHEST_LOAD>();
        public List<ZTOC_ITEM_KEEP> ltKeep = new List<ZTOC_ITEM_KEEP>();
        public Dictionary<ulong, Dictionary<uint, DateTime>> mapCooltime = new Dictionary<ulong, Dictionary<uint, DateTime>>();
        public Dictionary<ulong, POINT_3D<float>> mapPoint = new Dictionary<ulong, POINT_3D<float>>();
    }

    public class CServerMob
    {
        public ulong        idMob;
        public uint         idxKind;
        public int          nLevel;
        public int          nHpMaximum;
        public int          nHp;
        public int          nAttack                 = 1;
        public float        fWalkSpeed;
        public float        fRunSpeed;
        public float        fAttackSpeed            = 1f;
        public float        fSearchRange;
        public POINT_3D<float> pt3dPoint;
        public ulong        idEnemy;
        public DateTime     dtStrike;
    }
}
