// Stand-in for the game's servers: the zone's answers about another hero in the same area (its entry into an area another hero holds, the chain that shows it to the others, and a hero's revival, by itself or by an ally's help).
using System;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;
using ION.Simulation;

namespace Server
{
    public partial class CServerZone
    {
        /// <summary>
        /// A hero entering an area that another connection's hero holds (a friend's call) joins it:
        /// the area stays its holder's, the entrant gets the area with its own hero, and each is told
        /// of the other (ZTOC_AVATAR_ATTACH). False when no other hero holds the area (a re-entry).
        /// </summary>
        private bool JoinArea(CServerConnection rConnection, CServerArea rArea, ulong idAvatar)
        {
            List<CServerConnection> ltHolder = m_ltConnection.FindAll(c => c != rConnection && c.Tag == rArea && c.idAvatar != (uint)idAvatar);
            if (ltHolder.Count == 0) { return false; }

            rConnection.Tag = rArea;
            rConnection.idAvatar = (uint)idAvatar;

            ZTOC_AREA_ENTER sEnter = new ZTOC_AREA_ENTER();
            sEnter.idArea = rArea.idArea;
            sEnter.idxArea = rArea.idxArea;
            sEnter.idxStage = rArea.idxStage;
            sEnter.bMaster = false;
            sEnter.idAvatar = idAvatar;
            sEnter.idxKind = AvatarKind(idAvatar);
            sEnter.pt3dLocation = NextEntry(rArea, idAvatar, ltHolder.Count);
            rConnection.Send(OPCODE_TYPE.ZTOC_AREA_ENTER, sEnter);
            Meet(rConnection, ltHolder, idAvatar);
            return true;
        }

        /// <summary>Tells the heroes already in the area of the entrant's hero, and the entrant of theirs.</summary>
        private void Meet(CServerConnection rConnection, List<CServerConnection> ltHolder, ulong idAvatar)
        {
            CServerArea rArea = (CServerArea)rConnection.Tag;
            foreach (CServerConnection rHolder in ltHolder)
            {
                rHolder.Send(OPCODE_TYPE.ZTOC_AVATAR_ATTACH, Attach(idAvatar, rArea));
                rConnection.Send(OPCODE_TYPE.ZTOC_AVATAR_ATTACH, Attach(Hero(rHolder), rArea));
            }
        }

        /// <summary>The identity of the hero a connection plays (its avatar key, its account's shard).</summary>
        private ulong Hero(CServerConnection rConnection)
        {
            CServerAccount rAccount = null;
            if (LookupAvatar(rConnection.idAvatar, out rAccount) == null) { return 0; }
            return new CSimulationIdentity(SOB_TYPE.AVATAR, rConnection.idAvatar, rAccount.pkShard).Identity;
        }

        /// <summary>Whether the identity is the hero of a connection in this connection's area.</summary>
        private bool IsHeroIn(CServerConnection rConnection, ulong idAvatar)
        {
            if (new CSimulationIdentity(idAvatar).Type != SOB_TYPE.AVATAR) { return false; }
            return Neighbours(rConnection).Exists(c => Hero(c) == idAvatar);
        }

        /// <summary>How far apart the area's entry points stand.</summary>
        private const float ENTRY_SPACING = 2f;

        /// <summary>
        /// The area takes its heroes side by side (its table's capacity): an entrant's entry point is the next beside the
        /// nHeld heroes already there, kept as its point for the others' attach.
        /// </summary>
        private POINT_3D<float> NextEntry(CServerArea rArea, ulong idHero, int nHeld)
        {
            POINT_3D<float> pt3dEntry = new POINT_3D<float>();
            pt3dEntry.x = -ENTRY_SPACING * nHeld;
            rArea.mapPoint[idHero] = pt3dEntry;
            return pt3dEntry;
        }

        /// <summary>A hero as the others see it, where it last stood in the area (its entry point at first).</summary>
        private ZTOC_AVATAR_ATTACH Attach(ulong idAvatar, CServerArea rArea)
        {
            CServerAccount rAccount = null;
            CServerAvatar rAvatar = LookupAvatar(idAvatar, out rAccount);
            ZTOC_AVATAR_ATTACH sAttach = new ZTOC_AVATAR_ATTACH();
            sAttach.idAvatar = idAvatar;
            rArea.mapPoint.TryGetValue(idAvatar, out sAttach.pt3dSource);
            sAttach.strNickname = rAccount.strNickname;
            sAttach.idxKind = rAvatar.idxKind;
            sAttach.strUser = rAccount.strUser;
            sAttach.eConditionType = rAvatar.nHp > 0 ? CONDITION_TYPE.CONDITION_HEALTH : CONDITION_TYPE.CONDITION_DEATH;
            sAttach.uLevel = rAvatar.nLevel;
            sAttach.sXp = Point(rAvatar.nXpMaximum, rAvatar.nXp);
            sAttach.sHp = Point(rAvatar.nHpMaximum, rAvatar.nHp);
            sAttach.sMp = Point(rAvatar.nMpMaximum, rAvatar.nMp);
            sAttach.sLp = Point(rAvatar.nLpMaximum, rAvatar.nLp);
            sAttach.fTOS = WALK_SPEED;
            sAttach.fTDS = RUN_SPEED;
            sAttach.fTAS = ATTACK_SPEED;
            sAttach.fTAD = ATTACK_DELAY;
            sAttach.fTCC = CAST_TIME;
            return sAttach;
        }

        private bool ExecuteAlly(CServerConnection rConnection, CEventReader rInstruction)
        {
            switch (rInstruction.Opcode)
            {
                case OPCODE_TYPE.CTOZ_AVATAR_LOOK:
                    {
                        // Another hero's worn items (the client spawns it on the list's end).
                        CTOZ_AVATAR_LOOK sLook = new CTOZ_AVATAR_LOOK();
                        rInstruction.GetOperand(ref sLook);
                        CServerAccount rAccount = null;
                        CServerAvatar rAvatar = LookupAvatar(sLook.idAvatar, out rAccount);
                        List<ZTOC_AVATAR_LOOK> ltLook = new List<ZTOC_AVATAR_LOOK>();
                        if (rAvatar != null)
                        {
                            foreach (CServerItem rItem in rAccount.mapItem.Values)
                            {
                                if (rItem.pkAvatar != rAvatar.pkAvatar) { continue; }
                                ZTOC_AVATAR_LOOK sItem = new ZTOC_AVATAR_LOOK();
                                sItem.idAvatar = sLook.idAvatar;
                                sItem.idItem = Identity(SOB_TYPE.ITEM, rItem.pkItem, sLook.idAvatar);
                                sItem.idxItem = rItem.idxItem;
                                sItem.nLevel = rItem.nLevel;
                                ltLook.Add(sItem);
                            }
                        }
                        rConnection.SendList(OPCODE_TYPE.ZTOC_AVATAR_LOOK, sLook.idAvatar, ltLook);
                        return true;
                    }

                case OPCODE_TYPE.CTOZ_AVATAR_ATTACH:
                    {
                        // A hero that a look or dynashot named and the client no longer holds: its attach while it is in
                        // the area, else its detach (it has left).
                        CTOZ_AVATAR_ATTACH sAttach = new CTOZ_AVATAR_ATTACH();
                        rInstruction.GetOperand(ref sAttach);
                        CServerArea rArea = rConnection.Tag as CServerArea;
                        if (rArea != null && IsHeroIn(rConnection, sAttach.idAvatar)) { rConnection.Send(OPCODE_TYPE.ZTOC_AVATAR_ATTACH, Attach(sAttach.idAvatar, rArea)); return true; }
                        ZTOC_AVATAR_DETACH sDetach = new ZTOC_AVATAR_DETACH();
                        sDetach.idAvatar = sAttach.idAvatar;
                        rConnection.Send(OPCODE_TYPE.ZTOC_AVATAR_DETACH, sDetach);
                        return true;
                    }

                case OPCODE_TYPE.CTOZ_AVATAR_DYNASHOT:
                    {
                        // Its running effects: the stand-in keeps none (the client publishes it on the list's end).
                        CTOZ_AVATAR_DYNASHOT sDynashot = new CTOZ_AVATAR_DYNASHOT();
                        rInstruction.GetOperand(ref sDynashot);
                        rConnection.SendList(OPCODE_TYPE.ZTOC_AVATAR_DYNASHOT, sDynashot.idAvatar, new List<ZTOC_AVATAR_DYNASHOT>());
                        return true;
                    }

                case OPCODE_TYPE.CTOZ_AVATAR_IMAGE:
                    {
                        // Its face picture: the stand-in's accounts have none.
                        CTOZ_AVATAR_IMAGE sImage = new CTOZ_AVATAR_IMAGE();
                        rInstruction.GetOperand(ref sImage);
                        ZTOC_AVATAR_IMAGE sReply = new ZTOC_AVATAR_IMAGE();
                        sReply.idTarget = sImage.idTarget;
                        sReply.strImageLink = string.Empty;
                        sReply.strCountry = string.Empty;
                        rConnection.Send(OPCODE_TYPE.ZTOC_AVATAR_IMAGE, sReply);
                        return true;
                    }

                case OPCODE_TYPE.CTOZ_AVATAR_HELP:
                    {
                        // A fallen hero of the area raised by another's help: the helper pays, and
                        // everyone in the area sees the revival (its source the helper).
                        CTOZ_AVATAR_HELP sHelp = new CTOZ_AVATAR_HELP();
                        rInstruction.GetOperand(ref sHelp);
                        CServerAccount rHelper = null;
                        CServerAccount rOwner = null;
                        CServerAvatar rTarget = IsHeroIn(rConnection, sHelp.idTarget) ? LookupAvatar(sHelp.idTarget, out rOwner) : null;
                        if (sHelp.idSource != Hero(rConnection) || LookupAvatar(sHelp.idSource, out rHelper) == null || rTarget == null || rTarget.nHp > 0)
                        {
                            Message(rConnection, SYSTEM_MESSAGE_TYPE.AVATAR_INVALID, SYSTEM_PROCESS_TYPE.NOTICE);
                            return true;
                        }
                        Revive(rConnection, rHelper, sHelp.idSource, rTarget, sHelp.idTarget, sHelp.uGem, sHelp.uGold);
                        return true;
                    }
            }
            return false;
        }

        /// <summary>
        /// A hero raised (by itself or another's help): the payer's gem and gold are checked and
        /// taken, the hero gets its health back, and everyone in the area sees the revival.
        /// </summary>
        private void Revive(CServerConnection rConnection, CServerAccount rPayer, ulong idSource, CServerAvatar rTarget, ulong idTarget, int nGem, int nGold)
        {
            if (nGem < 0 || nGold < 0 || rPayer.nGem < nGem || rPayer.nGold < nGold)
            {
                Message(rConnection, rPayer.nGem < nGem ? SYSTEM_MESSAGE_TYPE.LACK_GEM : SYSTEM_MESSAGE_TYPE.LACK_GOLD, SYSTEM_PROCESS_TYPE.NOTICE);
                return;
            }
            rPayer.nGem -= nGem;
            rPayer.nGold -= nGold;
            rTarget.nHp = rTarget.nHpMaximum;
            rTarget.nMp = rTarget.nMpMaximum;
            rTarget.eConditionType = (int)CONDITION_TYPE.CONDITION_HEALTH;

            Money(rConnection, rPayer);

            ZTOC_AVATAR_REVIVAL sRevival = new ZTOC_AVATAR_REVIVAL();
            sRevival.idTarget = idTarget;
            sRevival.idSource = idSource;
            sRevival.uLevel = rTarget.nLevel;
            sRevival.sXp = Point(rTarget.nXpMaximum, rTarget.nXp);
            sRevival.sHp = Point(rTarget.nHpMaximum, rTarget.nHp);
            sRevival.sMp = Point(rTarget.nMpMaximum, rTarget.nMp);
            sRevival.sLp = Point(rTarget.nLpMaximum, rTarget.nLp);
            sRevival.fTAS = ATTACK_SPEED;
            sRevival.fTDS = RUN_SPEED;
            foreach (CServerConnection rOther in Neighbours(rConnection)) { rOther.Send(OPCODE_TYPE.ZTOC_AVATAR_REVIVAL, sRevival); }
        }
    }
}
