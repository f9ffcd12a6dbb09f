// Stand-in for the game's servers: the zone (area open/enter, and the events of play in a dungeon area).
using System;
using System.Collections.Generic;

using ION.Rule;

namespace Server
{
    /// <summary>
    /// Accepts each connection at once (ZTOC_CLIENT_ACCEPT) and answers pings. The area events
    /// (open/enter, the area's mobs, moves, attacks, skills) follow the ZTOC_* messages the
    /// client's gate, play and combat handlers read.
    /// </summary>
    public class CServerZone : IServerEventHandler
    {
        private CServerWorld    m_rWorld;
        private CServerTables   m_rTables;
        private CServerOption   m_rOption;

        public CServerZone(CServerWorld rWorld, CServerTables rTables, CServerOption rOption)
        {
            m_rWorld = rWorld;
            m_rTables = rTables;
            m_rOption = rOption;
        }

        public void OnOpen(CServerConnection rConnection)
        {
            rConnection.MagicIndex = 1;
            ZTOC_CLIENT_ACCEPT sAccept = new ZTOC_CLIENT_ACCEPT();
            sAccept.nVersionCode = CServerLobby.VERSION_CODE;
            sAccept.idxMagic = rConnection.MagicIndex;
            rConnection.Send(OPCODE_TYPE.ZTOC_CLIENT_ACCEPT, sAccept);
        }

        public void OnClose(CServerConnection rConnection)
        {
        }

        public void Execute(CServerConnection rConnection, CEventReader rInstruction)
        {
            Console.WriteLine("zone: " + rInstruction.Opcode);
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

                default:
                    // Not answered yet: the zone play events are still to come.
                    Console.WriteLine("zone: no answer for " + rInstruction.Opcode);
                    break;
            }
        }
    }
}
