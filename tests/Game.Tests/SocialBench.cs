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
    /// The client as the town runs it (its build, the game's packet manager, the town page) against
    /// the web daemon's domain in-process: each document the client queues goes to the domain, and the
    /// reply goes back through the client's own dispatch to its handlers.
    /// </summary>
    public class SocialBench
    {
        public CServerWorld World;
        public CServerDomain Domain;
        public CServerSession Session = new CServerSession();
        public NGUI_PageController_Town Page;
        public List<OPCODE_TYPE> Replies = new List<OPCODE_TYPE>();
        public List<OPCODE_TYPE> Refused = new List<OPCODE_TYPE>();

        private static SocialBench ms_rBench;

        public static SocialBench Instance
        {
            get { if (ms_rBench == null) { ms_rBench = new SocialBench(); } return ms_rBench; }
        }

        private SocialBench()
        {
            // The table loading reports its progress to the first scene's NGUI_Main; its Awake (which
            // starts the whole game) is left out: the object stays inactive.
            GameObject rMain = new GameObject("NGUI_Main");
            rMain.SetActive(false);
            NGUI_Main rNguiMain = rMain.AddComponent<NGUI_Main>();
            typeof(NGUI_Main).GetField("s_Instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, rNguiMain);

            // GameMain builds the client, starts its presentation and registers the game's reactors.
            new GameObject("GameMain").AddComponent<GameMain>();
            CClientOption.Instance.LocalizationType = LOCALIZATION_TYPE.EN;
            CClientShareComponent rShare = CClientShareComponent.Instance;
            Drain(rShare.LoadPreLanguageAsync("Table/PreLanguageTree"));
            Drain(rShare.LoadLanguageAsync("Table/LanguageTree"));
            Drain(rShare.LoadTableAsync("Table/ConfigTree"));

            CServerTables rTables = new CServerTables();
            rTables.Load("Table/ConfigTree");
            CServerOption rOption = new CServerOption();
            World = new CServerWorld();
            Domain = new CServerDomain(World, rTables, rOption);

            // The UI's table helper (the texts the pages show), then the town page, which adds its own
            // reactors.
            UITableHelper rTableHelper = new GameObject("UITableHelper").AddComponent<UITableHelper>();
            rTableHelper.Init_PreTable();
            rTableHelper.Init_MainTable();
            PlayerLoop.RunUntil(() => rTableHelper.IsAllReadyTable, 100);
            NGUI_Main.IsTest = false;
            new GameObject("UIPacketHandler").AddComponent<UIPacketHandler>();
            new GameObject("DlgMgr").AddComponent<DlgMgr>();
            GameObject rObject = new GameObject("NGUI_PageController_Town");
            Page = rObject.AddComponent<NGUI_PageController_Town>();
            PlayerLoop.RunFrames(2);
            // Each town entry reloads the town scene's page (NGUI_Main.LoadPage_Town), which these
            // tests don't load: the page stays the one made here, out of NGUI_Main's hands.
            typeof(NGUI_Main).GetField("m_pageController", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(rNguiMain, null);
        }

        /// <summary>
        /// The text of the last message box the client queued (Mgr_EventBox keeps its queue to
        /// itself).
        /// </summary>
        public string LastMessage()
        {
            System.Collections.IList ltQueue = (System.Collections.IList)typeof(Mgr_EventBox).GetField("queueEventBox", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            if (ltQueue.Count == 0) { return null; }
            Mgr_EventBox.Config rConfig = (Mgr_EventBox.Config)ltQueue[ltQueue.Count - 1];
            View_MessageBox.Config rBox = rConfig.UserData as View_MessageBox.Config;
            return rBox == null ? null : rBox.message;
        }

        /// <summary>
        /// Two accounts made friends through the client: the first asks, the second asks back.
        /// Ends logged in as the first.
        /// </summary>
        public void MakeFriends(CServerAccount rFirst, CServerAccount rSecond)
        {
            Login(rFirst.pkAccount);
            Client.SendFriendRequest(rSecond.strUser);
            Pump();
            Login(rSecond.pkAccount);
            Client.SendFriendRequest(rFirst.strUser);
            Pump();
            Login(rFirst.pkAccount);
        }

        public CClientFriend Friend(uint pkAccount)
        {
            CClientFriend rFriend = null;
            Client.Land.FriendInventory.LookupContent<CClientFriend>(new CSimulationIdentity(SOB_TYPE.FRIEND, pkAccount), ref rFriend);
            return rFriend;
        }

        private static void Drain(System.Collections.IEnumerator rRoutine)
        {
            Stack<System.Collections.IEnumerator> stRoutine = new Stack<System.Collections.IEnumerator>();
            stRoutine.Push(rRoutine);
            while (stRoutine.Count > 0)
            {
                System.Collections.IEnumerator rTop = stRoutine.Peek();
                if (!rTop.MoveNext()) { stRoutine.Pop(); continue; }
                if (rTop.Current is System.Collections.IEnumerator) { stRoutine.Push((System.Collections.IEnumerator)rTop.Current); }
            }
        }

        public CClientSimulationComponent Client
        {
            get { return CClientSimulationComponent.Instance; }
        }

        /// <summary>
        /// Sends every document the client has queued to the domain and hands each reply to the
        /// client, until nothing is left to send.
        /// </summary>
        public void Pump()
        {
            CClientWebManager rWeb = CClientNetworkComponent.Instance.WebManager;
            CDocumentWriter rWriter = null;
            for (int nGuard = 0; nGuard < 200 && rWeb.DequeueDocument(ref rWriter); ++nGuard)
            {
                OPCODE_TYPE eReply = OPCODE_TYPE.UNKNOWN;
                JsonDocument rReply = null;
                Domain.Execute(Session, rWriter.Opcode, JsonDocument.Parse(rWriter.Payload), ref eReply, ref rReply);
                if (eReply == OPCODE_TYPE.UNKNOWN) { continue; }
                Replies.Add(eReply);

                JsonDocument rHeader = new JsonDocument();
                rHeader.AddField("eOpcode", (uint)eReply);
                JsonDocument rDocument = new JsonDocument();
                rDocument.AddField("Header", rHeader);
                rDocument.AddField("Operand", rReply ?? new JsonDocument());
                CDocumentReader rReader = new CDocumentReader();
                if (!rReader.SetPayload(rDocument.ToString())) { throw new InvalidOperationException("reply " + eReply); }
                if (!CClientNetworkComponent.Instance.OnClientExecute(rReader)) { Refused.Add(eReply); }
            }
        }

        /// <summary>
        /// Logs the client in as the account with this key (made on first use) and enters its town.
        /// </summary>
        public CServerAccount Login(uint pkAccount)
        {
            // Another account on the same client: the town held now is torn down as the client
            // does before it enters a town again (CEntryHandler.OnLandReturn).
            if (Client.Land != null && Client.Land != Client.Home) { Client.DetachLand(Client.Land.Self); }
            if (Client.IsExistHome()) { Client.DetachHome(); }
            Replies.Clear();
            Refused.Clear();
            Client.SendAccountLogin(pkAccount);
            Pump();
            return World.LookupAccount(pkAccount);
        }
    }
}
