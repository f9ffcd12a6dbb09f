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
        private static NGUI_PageController_Town ms_rTownPage;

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

            // A scene and a client of its own, as a new process has them: the tests before may have
            // left theirs (pages whose reactors still hang on the client's component singletons,
            // documents in its web queue).
            PlayerLoop.Reset();
            foreach (Type tComponent in new Type[] { typeof(CClientShareComponent), typeof(CClientNetworkComponent), typeof(ION.Link.CClientLinkComponent),
                                                      typeof(CClientSimulationComponent), typeof(ION.Task.CClientTaskComponent), typeof(ION.Presentation.CClientPresentationComponent) })
            {
                foreach (System.Reflection.FieldInfo rField in tComponent.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
                {
                    if (rField.FieldType == tComponent) { rField.SetValue(null, null); }
                }
            }
            typeof(GameMain).GetField("ms_PacketManager", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
            PlayerLoop.LevelLoaded += OnLevelLoaded;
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
            // What NGUI_Main.InitMainTable does for the login page, less its loading page (a scene
            // object not written): the main tables, then the UI's table helper.
            GameMain.This.StartTableLoading();
            UITableHelper.instance.Init_MainTable();
            Until(() => UITableHelper.instance.IsAllReadyTable);
            // The packet manager connects the network's execute reactor to the simulation.
            ION_GameMainPacketManager rPacketManager = GameMain.This.PacketManager;
            Simulation.OnDomainMessage += (eMessageType, eProcessType) => { Messages.Add(eMessageType); return true; };
        }

        /// <summary>
        /// The town level's scripts (its scene content is not written): the town GUI controller,
        /// which takes the hero, item and work events, and the managers the page calls at once
        /// (notices, unit popup menus), under the town page.
        /// </summary>
        private static void OnLevelLoaded(string strLevel, bool bAdditive)
        {
            if (strLevel != "NGUIPage_Town" || ms_rTownPage != null) { return; }
            GameObject rController = new GameObject("GUIController_TownPage");
            rController.AddComponent<GUIController_TownPage>();
            GameObject rNotice = new GameObject("Mgr_NoticeMessage");
            rNotice.AddComponent<Mgr_NoticeMessage>();
            GameObject rPopupMenu = new GameObject("Mgr_UnitPopupMenu");
            rPopupMenu.AddComponent<Mgr_UnitPopupMenu>();
            GameObject rPage = new GameObject("NGUI_PageController_Town");
            ms_rTownPage = rPage.AddComponent<NGUI_PageController_Town>();
            rController.transform.parent = rPage.transform;
            rNotice.transform.parent = rPage.transform;
            rPopupMenu.transform.parent = rPage.transform;
        }

        /// <summary>
        /// Logs in with an account key (the PC login) and runs the entry chain the handlers start,
        /// once; later calls keep that account.
        /// </summary>
        public static void Login(uint pkAccount)
        {
            Start();
            // One login for all the hero tests: the town page is built once, as in a session.
            if (ms_rSession != null) { return; }
            Simulation.SendAccountLogin(pkAccount);
            Pump();
            // The town page connects once loaded; its controller then takes the hero events.
            if (!Until(() => ms_rTownPage != null && ms_rTownPage.IsConnect)) { throw new InvalidOperationException("town page not connected: preload " + UITableHelper.instance.IsPreLoadEnd + " loading " + NGUI_Main.Instance.IsLoading + " page " + State(ms_rTownPage)); }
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
            if (!rNetwork.OnClientExecute(rReader))
            {
                // The packet manager reports a handler's exception to the server as an account message.
                CDocumentWriter rMessage = null;
                string strWhy = rNetwork.WebManager.DequeueDocument(ref rMessage) ? rMessage.Payload : string.Empty;
                throw new InvalidOperationException("client refused " + eReply + " " + strWhy);
            }
        }

        private static string State(object rBehaviour)
        {
            if (rBehaviour == null) { return "none"; }
            System.Text.StringBuilder rText = new System.Text.StringBuilder();
            foreach (string strField in new string[] { "m_Running", "m_Started", "m_Destroyed" })
            {
                System.Reflection.FieldInfo rField = null;
                for (Type t = rBehaviour.GetType(); t != null && rField == null; t = t.BaseType) { rField = t.GetField(strField, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public); }
                rText.Append(strField + "=" + (rField != null ? rField.GetValue(rBehaviour) : "?") + " ");
            }
            return rText.ToString() + ((MonoBehaviour)rBehaviour).gameObject.activeInHierarchy;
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
