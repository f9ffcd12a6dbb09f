using System;
using System.Collections.Generic;
using ION;
using ION.Engine;
using ION.Network;
using ION.Rule;
using ION.Share;
using ION.Simulation;
using Server;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// The client as GameMain starts it (components, tables, its packet manager), joined to the
    /// server stand-in's domain in-process without a socket: each document the client's Send*
    /// queues on its web manager is sealed as the web manager seals it, opened and answered by the
    /// server's envelope and domain, and the reply goes back through the client's own
    /// OnClientExecute (its handlers), as CClientWebManager.ExecuteDocument passes it.
    /// </summary>
    public static class HeroHarness
    {
        private static bool ms_bStarted;
        private static CServerEnvelope ms_rEnvelope;
        private static CServerDomain ms_rDomain;
        private static CServerSession ms_rSession;

        public static CServerWorld World;
        public static CServerTables Tables;
        public static List<SYSTEM_MESSAGE_TYPE> Messages = new List<SYSTEM_MESSAGE_TYPE>();
        public static List<OPCODE_TYPE> Replies = new List<OPCODE_TYPE>();

        public static CClientSimulationComponent Simulation { get { return CClientSimulationComponent.Instance; } }
        public static CClientLand Land { get { return CClientSimulationComponent.Instance.Land; } }

        public static void Start()
        {
            if (ms_bStarted) { return; }
            ms_bStarted = true;

            Tables = new CServerTables();
            Tables.Load("Table/ConfigTree");
            CServerOption rOption = new CServerOption();
            rOption.ApplyUrl(Tables.DomainUrl());
            World = new CServerWorld();
            ms_rDomain = new CServerDomain(World, Tables, rOption);
            ms_rEnvelope = new CServerEnvelope(Tables.License);

            // The first scene as the player opens it: the managers NGUI_Main uses, under the UI root
            // with NGUI_Main and Starter (which makes GameMain).
            GameObject rTableHelper = new GameObject("UITableHelper");
            rTableHelper.AddComponent<UITableHelper>();
            GameObject rDlgMgr = new GameObject("DlgMgr");
            rDlgMgr.AddComponent<DlgMgr>();
            GameObject rRoot = new GameObject("UIRoot");
            rRoot.AddComponent<UIRoot>();
            rRoot.AddComponent<NGUI_Main>();
            rRoot.AddComponent<Starter>();
            rTableHelper.transform.parent = rRoot.transform;
            rDlgMgr.transform.parent = rRoot.transform;
            Until(() => GameMain.This != null);
            if (!CClientShareComponent.Instance.TableLoadEnd && !NGUI_Main.Instance.IsTableLoading) { GameMain.This.StartTableLoading(); }
            Until(() => CClientShareComponent.Instance.TableLoadEnd);
            // The packet manager connects the network's execute reactor to the simulation.
            ION_GameMainPacketManager rPacketManager = GameMain.This.PacketManager;
            Simulation.OnDomainMessage += (eMessageType, eProcessType) => { Messages.Add(eMessageType); return true; };
        }

        /// <summary>
        /// Logs in with an account key (the PC login) and runs the entry chain the handlers start.
        /// </summary>
        public static void Login(uint pkAccount)
        {
            Start();
            ms_rSession = null;
            Simulation.SendAccountLogin(pkAccount);
            Pump();
        }

        public static CServerAccount Account
        {
            get { return World.LookupAccount(CClientOption.Instance.AccountKey); }
        }

        /// <summary>
        /// Answers every document the client has queued, and those its handlers queue in turn.
        /// </summary>
        public static void Pump()
        {
            CClientWebManager rWebManager = CClientNetworkComponent.Instance.WebManager;
            CDocumentWriter rWriter = null;
            int nGuard = 0;
            while (rWebManager.DequeueDocument(ref rWriter) && ++nGuard < 100)
            {
                Answer(rWriter);
            }
        }

        private static void Answer(CDocumentWriter rWriter)
        {
            CClientNetworkComponent rNetwork = CClientNetworkComponent.Instance;
            ushort idxMagic = ms_rSession != null ? (ushort)(ms_rSession.idxMagic + 1) : (ushort)1;
            string strLicense = string.Empty;
            if (!rNetwork.EncodeLicense(idxMagic, ref strLicense)) { throw new InvalidOperationException("license " + idxMagic); }

            string strLabel = rWriter.EncryptLabel(idxMagic, ms_rSession != null ? ms_rSession.idSession : null);
            string strHeader = rWriter.EncryptHeader(43470211, CClientOption.Instance.User, strLicense);
            string strBody = rWriter.EncryptBody(strLicense);

            OPCODE_TYPE eOpcode = OPCODE_TYPE.UNKNOWN;
            JsonDocument rOperand = null;
            string idSession = null;
            if (!ms_rEnvelope.OpenRequest(strLabel, strHeader, strBody, ref eOpcode, ref rOperand, ref idxMagic, ref idSession)) { throw new InvalidOperationException("request not opened"); }
            if (ms_rSession == null) { ms_rSession = new CServerSession(); ms_rSession.idSession = "S-heroes"; }
            ms_rSession.idxMagic = idxMagic;

            OPCODE_TYPE eReply = OPCODE_TYPE.UNKNOWN;
            JsonDocument rReply = null;
            ms_rDomain.Execute(ms_rSession, eOpcode, rOperand, ref eReply, ref rReply);
            if (eReply == OPCODE_TYPE.UNKNOWN) { return; }
            Replies.Add(eReply);

            string strResponse = ms_rEnvelope.SealReply(eReply, rReply, (ushort)(idxMagic + 1), ms_rSession.idSession);
            string strLicense13 = string.Empty;
            rNetwork.DecodeLicense(13, ref strLicense13);
            CDocumentReader rReader = new CDocumentReader();
            string strText = string.Empty;
            if (!rReader.DecryptPayload(strResponse, strLicense13, ref strText) || !rReader.SetPayload(strText)) { throw new InvalidOperationException("reply not read"); }
            if (!rNetwork.OnClientExecute(rReader)) { throw new InvalidOperationException("client refused " + eReply); }
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; ++i)
            {
                PlayerLoop.Step();
            }
        }

        public static bool Until(Func<bool> fCondition)
        {
            for (int i = 0; i < 500; ++i)
            {
                if (fCondition()) { return true; }
                Frames(1);
                System.Threading.Thread.Sleep(5);
            }
            return fCondition();
        }
    }
}
