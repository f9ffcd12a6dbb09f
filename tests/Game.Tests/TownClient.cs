using System;
using System.Collections;
using System.Collections.Generic;

using ION;
using ION.Engine;
using ION.Network;
using ION.Rule;
using ION.Share;
using ION.Simulation;
using Server;

namespace Game.Tests
{
    /// <summary>
    /// The client as GameMain builds it (builder, tables, the packet manager that wires the
    /// network and simulation reactors), logged in and in its own town, against the server
    /// stand-in's domain in-process: each document the client queues is opened by the server's
    /// envelope, answered by CServerDomain and handed back sealed to the client's own handler
    /// chain, as CClientWebManager does, less the HTTP round trip.
    /// </summary>
    public sealed class TownClient
    {
        private sealed class LogWriter : System.IO.TextWriter
        {
            private readonly List<string> m_ltLine;
            private readonly System.IO.TextWriter m_rNext;
            public LogWriter(List<string> ltLine, System.IO.TextWriter rNext) { m_ltLine = ltLine; m_rNext = rNext; }
            public override System.Text.Encoding Encoding { get { return System.Text.Encoding.UTF8; } }
            public override void WriteLine(string strLine)
            {
                if (strLine != null && !strLine.Contains("[DEBUG]")) { m_ltLine.Add(strLine); }
                if (m_rNext != null) { m_rNext.WriteLine(strLine); }
            }
        }

        public const uint ACCOUNT = 7001;
        private static TownClient ms_rInstance;

        public CServerWorld World { get; private set; }
        public CServerDomain Domain { get; private set; }
        public CServerTables Tables { get; private set; }
        public CServerEnvelope Envelope { get; private set; }
        public CServerSession Session { get; private set; }
        public List<OPCODE_TYPE> Replies { get; } = new List<OPCODE_TYPE>();
        public List<SYSTEM_MESSAGE_TYPE> Messages { get; } = new List<SYSTEM_MESSAGE_TYPE>();
        public List<string> Errors { get; } = new List<string>();

        public CClientSimulationComponent Simulation { get { return CClientSimulationComponent.Instance; } }
        public CClientLand Land { get { return CClientSimulationComponent.Instance.Land; } }
        public CServerAccount Account { get { return World.LookupAccount(Session.pkAccount); } }

        public static TownClient Instance
        {
            get
            {
                if (ms_rInstance == null) { ms_rInstance = new TownClient(); ms_rInstance.Start(); }
                ms_rInstance.Enter();
                return ms_rInstance;
            }
        }

        private void Start()
        {
            // The client's log (CDebugRule through Debug) as the player loop writes it; the game
            // registers its own log callback, so the writer is where it is read.
            UnityEngine.PlayerLoop.Log = new LogWriter(Errors, UnityEngine.PlayerLoop.Log);

            // Another test may have started the game already (the same singletons); else the
            // game's roots as the first scene has them, without the login page (whose music the
            // second Load_Town can't stop in the stand-in: see the report):
            if (NGUI_Main.Instance == null)
            {
                // The table load marks its progress on the UI root (NGUI_Main); the root stays
                // asleep here (its Awake starts the login scene), so only its instance is set.
                UnityEngine.GameObject rRoot = new UnityEngine.GameObject("NGUI_Main");
                rRoot.SetActive(false);
                NGUI_Main rMain = rRoot.AddComponent<NGUI_Main>();
                NGUI_Main.IsTest = false;   // as its Awake sets it when no test page is given
                typeof(NGUI_Main).GetField("s_Instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, rMain);
            }

            if (GameMain.This == null)
            {
                // The game root wakes as NGUI_Main.CreateGame makes it: its Awake builds the
                // client, starts the components and makes its managers (sound, assets, packets).
                CClientOption.Instance.Load(CPathRule.PathOptionFile());
                NGUI_Main.CreateGame();
            }

            CClientShareComponent rShare = CClientShareComponent.Instance;
            Drain(rShare.LoadPreLanguageAsync("Table/PreLanguageTree"));
            Drain(rShare.LoadLanguageAsync("Table/LanguageTree"));
            Drain(rShare.LoadTableAsync("Table/ConfigTree"));

            Tables = new CServerTables();
            Tables.Load("Table/ConfigTree");
            World = new CServerWorld();
            Domain = new CServerDomain(World, Tables, new CServerOption());
            Envelope = new CServerEnvelope(Tables.License);
            Session = new CServerSession();
            Session.idSession = "T0000001";

        }

        /// <summary>
        /// Logs in (again) when another test left the client elsewhere, and wires the reactors.
        /// </summary>
        private void Enter()
        {
            Simulation.OnDomainMessage -= OnDomainMessage;
            Simulation.OnDomainMessage += OnDomainMessage;
            CServerAccount rAccount = World.LookupAccount(ACCOUNT);
            if (CClientOption.Instance.AccountKey != ACCOUNT || rAccount == null || Land == null || Land.Self.Object != rAccount.pkLand)
            {
                // Another test's account: NGUI_Main's way back to the login page lets go of it.
                if (CClientSimulationComponent.Instance.IsExistHome()) { NGUI_Main.Instance.GotoLoginPage(); }
                if (!Simulation.SendAccountLogin(ACCOUNT)) { throw new InvalidOperationException("login send"); }
                // The login's handler asks for the land at once (ION_GameMainPacketManager.OnAccountLogin).
                Pump();
            }
            OpenTownPage();
        }

        private bool OnDomainMessage(SYSTEM_MESSAGE_TYPE eMessageType, SYSTEM_PROCESS_TYPE eProcessType)
        {
            Messages.Add(eMessageType);
            return true;
        }

        /// <summary>
        /// The reactors the town scene's pages wire (GUIController_TownPage.OnConnect,
        /// NGUI_PageController_Town.Start) refresh the scene's views, which these tests don't
        /// load; here each records the event the edit handler reports instead.
        /// </summary>
        public void OpenTownPage()
        {
            CClientSimulationComponent r = Simulation;
            r.OnUnitBuildByShop = (rUnit, nKey, nGem, nGold) => Note("build", rUnit.Self.Object);
            r.OnUnitBuildByEdit = (rUnit, nKey) => Note("rebuild", rUnit.Self.Object);
            r.OnUnitDemolish = (rIdentity, nGold) => Note("demolish", rIdentity.Object);
            r.OnUnitRecall = (rIdentity) => Note("recall", rIdentity.Object);
            r.OnUnitUpgrade = (rUnit) => Note("upgrade", rUnit.Self.Object);
            r.OnUnitUpgradeStart = (rUnit) => Note("upgrade start", rUnit.Self.Object);
            r.OnUnitReward = (rUnit, nXp, nGem, nGold) => Note("reward", rUnit.Self.Object);
            r.OnUnitRelocate = () => Note("relocate", 0);
            r.OnUnitAccelerate = (rIdentity) => Note("accelerate", rIdentity.Object);
            r.OnUnitState = (rUnit) => Note("state", rUnit.Self.Object);
            r.OnUnitState_ForUI = (rUnit) => true;
            r.OnLandCharge = () => Note("land charge", 0);
            r.OnLandExtend = (idxBlock) => Note("land extend", idxBlock);
            r.OnLandReward = (idxDaily) => Note("land reward", idxDaily);
            r.OnWorkCost = (rIdentity) => Note("work cost", rIdentity.Object);
            r.OnWorkProduce = (rIdentity) => Note("work produce", rIdentity.Object);
            r.OnWorkHarvest = (rIdentity, nXp, nGold, nGem) => Note("work harvest", rIdentity.Object);
            r.OnWorkState = (rUnit, rWork) => true;
            r.OnWorkState_ForUI = (rUnit, rWork) => true;
            // What GUIController_TownPage.OnElpisLoadEnd does once the town scene is in.
            Land.IsUpdate = true;
        }

        public List<string> Events { get; } = new List<string>();

        private bool Note(string strEvent, uint pkObject)
        {
            Events.Add(strEvent + " " + pkObject);
            return true;
        }

        private static void Drain(IEnumerator rRoutine)
        {
            while (rRoutine.MoveNext())
            {
                if (rRoutine.Current is IEnumerator rNested) { Drain(rNested); }
            }
        }

        /// <summary>
        /// Answers every document the client has queued, and those its handlers queue in turn.
        /// </summary>
        public void Pump()
        {
            CClientWebManager rWeb = CClientNetworkComponent.Instance.WebManager;
            string strLicense = Tables.License(CServerEnvelope.REPLY_MAGIC);
            CDocumentWriter rRequest = null;
            for (int i = 0; i < 100 && rWeb.DequeueDocument(ref rRequest); ++i)
            {
                JsonDocument rOperand = JsonDocument.Parse(string.IsNullOrEmpty(rRequest.Payload) ? "{}" : rRequest.Payload);
                OPCODE_TYPE eReply = OPCODE_TYPE.UNKNOWN;
                JsonDocument rReply = null;
                Domain.Execute(Session, rRequest.Opcode, rOperand, ref eReply, ref rReply);
                if (eReply == OPCODE_TYPE.UNKNOWN) { continue; }
                Replies.Add(eReply);

                string strSealed = Envelope.SealReply(eReply, rReply, 1, Session.idSession);
                CDocumentReader rReader = new CDocumentReader();
                string strText = string.Empty;
                if (!rReader.DecryptPayload(strSealed, strLicense, ref strText) || !rReader.SetPayload(strText))
                {
                    throw new InvalidOperationException("reply does not open: " + eReply);
                }
                Errors.Clear();
                bool bDone = false;
                try { bDone = Simulation.Execute(rReader); }
                catch (CSimulationException rException) { Errors.Add(rException.Message + " " + rException.StackTrace); }
                if (!bDone)
                {
                    throw new InvalidOperationException("client handler failed: " + eReply + "\n" + string.Join("\n", Errors));
                }
            }
        }
    }
}
