// Stand-in for the game's servers: the zone's arena match (the heroes' teams in an arena area, its target unit's state, the teams' points and the team that fells it).
using System.Collections.Generic;

using ION.Rule;
using ION.Share;

namespace Server
{
    public partial class CServerZone
    {
        /// <summary>The match of each arena area: the teams' points (the damage their heroes dealt to the target unit), the
        /// target unit's state and the team that felled it.</summary>
        private class CServerArena
        {
            public TEAM_POINT sPoint;
            public ARENA_TARGET_UNIT_STATE eState;
            public int nWinTeam;
        }

        private Dictionary<ulong, CServerArena> m_mapArena = new Dictionary<ulong, CServerArena>();

        /// <summary>The area's row of the area table when it is an arena with a target unit (a player-kill area, PROP_OPTION_PVP_TARGET_UNIT), else null.</summary>
        private CAreaData ArenaData(CServerArea rArea)
        {
            CAreaData rData = rArea == null ? null : AreaData(rArea.idxArea);
            return rData != null && rData.IsPlayerKill && rData.PvpTargetUnit != 0 ? rData : null;
        }

        /// <summary>A hero's team in an arena: the heroes in it each a team of their own, by their coming (1, 2); none (0) elsewhere.</summary>
        private uint ArenaTeam(CServerConnection rConnection)
        {
            if (ArenaData(rConnection.Tag as CServerArea) == null) { return 0; }
            return (uint)(Neighbours(rConnection).IndexOf(rConnection) + 1);
        }

        /// <summary>The winner's account gains its team's points as combat points (the land's, which the arena ranking
        /// orders by), told to the winner (ZTOC_ABILITY_CP).</summary>
        private void ArenaWin(CServerConnection rWinner, int nPoint)
        {
            CServerAccount rAccount = null;
            if (LookupAvatar(Hero(rWinner), out rAccount) == null) { return; }
            rAccount.nCp += nPoint;
            ZTOC_ABILITY_CP sCp = new ZTOC_ABILITY_CP();
            sCp.sCp = Point(rAccount.nCpMaximum, rAccount.nCp);
            sCp.idActor = Hero(rWinner);
            rWinner.Send(OPCODE_TYPE.ZTOC_ABILITY_CP, sCp);
        }

        private CServerArena Arena(CServerArea rArea)
        {
            CServerArena rArena = null;
            if (!m_mapArena.TryGetValue(rArea.idArea, out rArena)) { m_mapArena[rArea.idArea] = rArena = new CServerArena(); }
            return rArena;
        }

        /// <summary>The match as the client reads it (ZTOC_PVP_INFO): one team for each hero the area takes (its capacity).</summary>
        private ZTOC_PVP_INFO ArenaInfo(CServerArea rArea)
        {
            ZTOC_PVP_INFO sInfo = new ZTOC_PVP_INFO();
            CAreaData rData = ArenaData(rArea);
            if (rData == null) { return sInfo; }
            CServerArena rArena = Arena(rArea);
            sInfo.aTeamPoint = rArena.sPoint;
            sInfo.eState = rArena.eState;
            sInfo.nTeamCount = rData.AvatarCapcity;
            sInfo.nWinTeam = rArena.nWinTeam;
            return sInfo;
        }

        /// <summary>
        /// A hero's blow on an arena's target unit: the hero's team gains the damage as points, the unit's state follows its
        /// health (a third lost, two thirds lost, felled), and the team that fells it wins; everyone in the area is told.
        /// </summary>
        private void ArenaHit(CServerConnection rConnection, CServerMob rMob, ulong idSource, int nDamage)
        {
            CServerArea rArea = rConnection.Tag as CServerArea;
            CAreaData rData = ArenaData(rArea);
            if (rData == null || rMob.idxKind != rData.PvpTargetUnit) { return; }
            CServerConnection rHitter = Neighbours(rConnection).Find(c => Hero(c) == idSource);
            if (rHitter == null) { return; }
            CServerArena rArena = Arena(rArea);
            switch (ArenaTeam(rHitter))
            {
                case 1: rArena.sPoint.nTeam1 += nDamage; break;
                case 2: rArena.sPoint.nTeam2 += nDamage; break;
            }
            if (rMob.nHp <= 0)
            {
                rArena.eState = ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_DIE;
                rArena.nWinTeam = (int)ArenaTeam(rHitter);
                ArenaWin(rHitter, rArena.nWinTeam == 1 ? rArena.sPoint.nTeam1 : rArena.sPoint.nTeam2);
            }
            else if (rMob.nHp * 3 <= rMob.nHpMaximum) { rArena.eState = ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_HP_STATE_3; }
            else if (rMob.nHp * 3 <= rMob.nHpMaximum * 2) { rArena.eState = ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_HP_STATE_2; }
            else { rArena.eState = ARENA_TARGET_UNIT_STATE.ARENA_STATE_TARGET_HP_STATE_1; }
            ZTOC_PVP_INFO sInfo = ArenaInfo(rArea);
            foreach (CServerConnection rOther in Neighbours(rConnection)) { rOther.Send(OPCODE_TYPE.ZTOC_PVP_INFO, sInfo); }
        }
    }
}
