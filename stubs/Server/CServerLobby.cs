// Stand-in for the game's servers: the lobby (area verify, explore and friend lookups; it hands the client on to the zone).
using System;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;
using ION.Simulation;

namespace Server
{
    /// <summary>
    /// Accepts each connection at once (the client sends nothing before LTOC_CLIENT_ACCEPT), then
    /// answers verify, explore and friend requests. The zone it names is this server's own, given
    /// as a host-order address the way the client reads it (CClientSocketManager.ConnectEvent).
    /// </summary>
    public class CServerLobby : IServerEventHandler
    {
        public const int VERSION_CODE = 43470211;
        public const uint LOCAL_ADDRESS = 0x7F000001u;

        private CServerWorld    m_rWorld;
        private CServerOption   m_rOption;

        public CServerLobby(CServerWorld rWorld, CServerOption rOption)
        {
            m_rWorld = rWorld;
            m_rOption = rOption;
        }

        public void OnOpen(CServerConnection rConnection)
        {
            rConnection.MagicIndex = 1;
            LTOC_CLIENT_ACCEPT sAccept = new LTOC_CLIENT_ACCEPT();
            sAccept.nVersionCode = VERSION_CODE;
            sAccept.idxMagic = rConnection.MagicIndex;
            rConnection.Send(OPCODE_TYPE.LTOC_CLIENT_ACCEPT, sAccept);
        }

        public void OnClose(CServerConnection rConnection)
        {
        }

        public void Execute(CServerConnection rConnection, CEventReader rInstruction)
        {
            Console.WriteLine("lobby: " + rInstruction.Opcode);
            switch (rInstruction.Opcode)
            {
                case OPCODE_TYPE.CTOL_CLIENT_PING:
                    {
                        CTOL_CLIENT_PING sPing = new CTOL_CLIENT_PING();
                        rInstruction.GetOperand(ref sPing);
                        LTOC_CLIENT_PING sReply = new LTOC_CLIENT_PING();
                        sReply.lTick = sPing.lTick;
                        rConnection.Send(OPCODE_TYPE.LTOC_CLIENT_PING, sReply);
                    }
                    break;

                case OPCODE_TYPE.CTOL_AREA_VERIFY:
                    {
                        CTOL_AREA_VERIFY sVerify = new CTOL_AREA_VERIFY();
                        rInstruction.GetOperand(ref sVerify);
                        rConnection.pkAccount = sVerify.pkAccount;
                        // The client's OnAreaVerify reads no operand.
                        rConnection.Send(OPCODE_TYPE.LTOC_AREA_VERIFY);
                    }
                    break;

                case OPCODE_TYPE.CTOL_AREA_EXPLORE:
                    {
                        CTOL_AREA_EXPLORE sExplore = new CTOL_AREA_EXPLORE();
                        rInstruction.GetOperand(ref sExplore);
                        if (sExplore.nVersionCode > VERSION_CODE)
                        {
                            Message(rConnection, SYSTEM_MESSAGE_TYPE.VERSION_INVAILD);
                            break;
                        }

                        LTOC_AREA_READY sReady = new LTOC_AREA_READY();
                        sReady.idAvatar = sExplore.idAvatar;
                        sReady.idxArea = sExplore.idxArea;
                        sReady.idxChannel = 1;
                        sReady.dwAddress = LOCAL_ADDRESS;
                        sReady.idxPort = (ushort)m_rOption.ZonePort;
                        sReady.bSecret = sExplore.bSecret;
                        rConnection.Send(OPCODE_TYPE.LTOC_AREA_READY, sReady);
                    }
                    break;

                case OPCODE_TYPE.CTOL_AREA_FRIEND:
                    {
                        // The friends the client asks about are where the zone holds them; the
                        // stand-in's zone keeps no one between visits, so the answer lists none.
                        List<LTOC_AREA_FRIEND> ltFriend = new List<LTOC_AREA_FRIEND>();
                        rConnection.SendList(OPCODE_TYPE.LTOC_AREA_FRIEND, ltFriend);
                    }
                    break;

                default:
                    Message(rConnection, SYSTEM_MESSAGE_TYPE.OPCODE_INVALID);
                    break;
            }
        }

        private void Message(CServerConnection rConnection, SYSTEM_MESSAGE_TYPE eMessageType)
        {
            LTOC_CLIENT_MESSAGE sMessage = new LTOC_CLIENT_MESSAGE();
            sMessage.eMessageType = eMessageType;
            sMessage.eProcessType = SYSTEM_PROCESS_TYPE.NOTICE;
            rConnection.Send(OPCODE_TYPE.LTOC_CLIENT_MESSAGE, sMessage);
        }
    }
}
