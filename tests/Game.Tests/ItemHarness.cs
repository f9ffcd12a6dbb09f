using System;
using System.Collections.Generic;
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
    /// The item jobs' way in until the start-path harness reaches the town: the first scene as the
    /// player opens it (tables load through the client's own code), then the client's documents go
    /// straight from its web queue to the server stand-in's domain, and each reply to the client's
    /// own handlers, as the web manager would deliver it.
    /// </summary>
    public static class ItemHarness
    {
        private static bool ms_bStarted;
        public static CServerWorld World;
        public static CServerDomain Domain;
        public static CServerSession Session = new CServerSession();
        public static CServerAccount Account;
        public static List<OPCODE_TYPE> Replies = new List<OPCODE_TYPE>();

        /// <summary>The storage the account starts with: index, number a stack, stacks.</summary>
        private static readonly uint[][] ms_aStart = new uint[][]
        {
            new uint[] { 1001, 1, 12 }, new uint[] { 1002, 1, 3 }, new uint[] { 1003, 1, 2 },
            new uint[] { 2001, 5, 1 }, new uint[] { 2003, 4, 1 }, new uint[] { 8001, 1, 4 },
        };

        public static CClientSimulationComponent Simulation { get { return CClientSimulationComponent.Instance; } }
        public static CClientLand Land { get { return CClientSimulationComponent.Instance.Land; } }

        public static void Start()
        {
            if (ms_bStarted) { return; }
            ms_bStarted = true;
            // As the player does: a level the code loads gets its root page script.
            PlayerLoop.LevelLoaded += (strLevel, bAdditive) =>
            {
                if (strLevel != "NGUIPage_Town") { return; }
                // The town scene's GUI controller wakes before the page connects to it.
                GameObject rGui = new GameObject("GUIController_TownPage"); rGui.AddComponent<GUIController_TownPage>();
                GameObject rPage = new GameObject("NGUI_PageController_Town"); rPage.AddComponent<NGUI_PageController_Town>();
                rGui.transform.parent = rPage.transform;
            };

            GameObject rTable = new GameObject("UITableHelper"); rTable.AddComponent<UITableHelper>();
            GameObject rDlg = new GameObject("DlgMgr"); rDlg.AddComponent<DlgMgr>();
            GameObject rRoot = new GameObject("UIRoot");
            rTable.transform.parent = rRoot.transform;
            rDlg.transform.parent = rRoot.transform;
            rRoot.AddComponent<UIRoot>(); rRoot.AddComponent<NGUI_Main>(); rRoot.AddComponent<Starter>();
            Frames(30);
            // What NGUI_Main.InitMainTable does once the account is in, less its loading screen
            // (the start path's loading page is not made here): the main tables.
            GameMain.This.StartTableLoading();
            UITableHelper.instance.Init_MainTable();
            for (int i = 0; i < 600 && (CClientShareComponent.Instance == null || !CClientShareComponent.Instance.TableLoadEnd); ++i) { Frames(1); }

            CServerOption rOption = new CServerOption();
            CServerTables rTables = new CServerTables();
            rTables.Load("Table/ConfigTree");
            World = new CServerWorld();
            Domain = new CServerDomain(World, rTables, rOption);

            JsonDocument rLogin = new JsonDocument(JsonDocument.Type.OBJECT);
            rLogin.AddField("pkAccount", 7771u);
            // The client's own login handler asks for the land, its units, heroes, items, ... in turn.
            Serve(OPCODE_TYPE.CTOD_ACCOUNT_LOGIN, rLogin);
            Account = World.LookupAccount(7771);
            foreach (uint[] aGive in ms_aStart) { for (int i = 0; i < aGive[2]; ++i) { Give(aGive[0], (int)aGive[1]); } }
            // The first hero wears one weapon; the land has a potion and an equipment workshop.
            foreach (CServerAvatar rAvatar in Account.mapAvatar.Values) { Give(1001, 1).pkAvatar = rAvatar.pkAvatar; break; }
            foreach (uint idxUnit in new uint[] { 5003, 5004 })
            {
                CServerUnit rUnit = new CServerUnit();
                rUnit.pkUnit = World.NextKey();
                rUnit.idxItem = idxUnit;
                rUnit.eStateType = (int)UNIT_STATE_TYPE.UST_COMPLETE;
                Account.mapUnit[rUnit.pkUnit] = rUnit;
            }
            Pump();
        }

        /// <summary>
        /// A request as the client would send it, answered by the server, the reply handled by the client.
        /// </summary>
        public static void Serve(OPCODE_TYPE eOpcode, JsonDocument rOperand)
        {
            OPCODE_TYPE eReply = OPCODE_TYPE.UNKNOWN;
            JsonDocument rReply = null;
            Domain.Execute(Session, eOpcode, rOperand, ref eReply, ref rReply);
            if (eReply == OPCODE_TYPE.UNKNOWN) { return; }
            Replies.Add(eReply);

            CDocumentReader rReader = new CDocumentReader();
            rReader.SetPayload("{\"Header\":{\"eOpcode\":" + (int)eReply + ",\"idxMagic\":1,\"idSession\":\"items\",\"tsPing\":" + DateTime.Now.Ticks + ",\"tsExpire\":3600},\"Operand\":" + rReply.ToString() + "}");
            CClientNetworkComponent.Instance.OnClientExecute(rReader);
        }

        /// <summary>
        /// Every document the client queued goes to the server and its reply back, until none is left.
        /// </summary>
        public static void Pump()
        {
            CDocumentWriter rWriter = null;
            for (int i = 0; i < 50; ++i)
            {
                while (CClientNetworkComponent.Instance.WebManager.DequeueDocument(ref rWriter))
                {
                    Serve(rWriter.Opcode, JsonDocument.Parse(rWriter.Payload));
                }
                PlayerLoop.Step();
            }
        }

        /// <summary>
        /// The land's stored items of an index, in key order.
        /// </summary>
        public static List<CClientItem> Stored(uint idxItem)
        {
            List<CClientItem> ltItem = new List<CClientItem>();
            foreach (CClientItem rItem in Land.ItemInventory.IterateContent())
            {
                if (rItem.ItemIndex == idxItem) { ltItem.Add(rItem); }
            }
            ltItem.Sort((a, b) => a.Self.Object.CompareTo(b.Self.Object));
            return ltItem;
        }

        public static CClientUnit Unit(uint idxItem)
        {
            foreach (CClientUnit rUnit in Land.UnitInventory.IterateContent())
            {
                if (rUnit.ItemIndex == idxItem) { return rUnit; }
            }
            return null;
        }

        /// <summary>
        /// The text of the message boxes the client has open or queued to open (the event box
        /// manager of the town scene, which opens them one by one, is not made here).
        /// </summary>
        public static string MessageBoxText()
        {
            string strText = string.Empty;
            List<Mgr_EventBox.Config> ltQueued = new List<Mgr_EventBox.Config>();
            Mgr_EventBox.LookupQueueConfig(UI_UNIT_ID.Dlg_MessageBox, ref ltQueued);
            foreach (Mgr_EventBox.Config rConfig in ltQueued)
            {
                View_MessageBox.Config rBox = rConfig.UserData as View_MessageBox.Config;
                if (rBox != null) { strText += rBox.message + "\n"; }
            }
            foreach (View_MessageBox rBox in UnityEngine.Object.FindObjectsOfType<View_MessageBox>())
            {
                if (rBox.gameObject.activeInHierarchy && rBox.Text_Message != null) { strText += rBox.Text_Message.text + "\n"; }
            }
            return strText;
        }

        /// <summary>
        /// Confirms the last two-button box the client queued, as its right-hand button does.
        /// </summary>
        public static bool ConfirmBox()
        {
            List<Mgr_EventBox.Config> ltQueued = new List<Mgr_EventBox.Config>();
            Mgr_EventBox.LookupQueueConfig(UI_UNIT_ID.Dlg_MessageBox, ref ltQueued);
            for (int i = ltQueued.Count - 1; i >= 0; --i)
            {
                View_MB_TwoButton.Config rBox = ltQueued[i].UserData as View_MB_TwoButton.Config;
                if (rBox == null || rBox.Event_Target == null) { continue; }
                rBox.Event_Target.SendMessage(rBox.Event_FunctionName_Right, rBox.UserData, SendMessageOptions.DontRequireReceiver);
                return true;
            }
            return false;
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; ++i) { PlayerLoop.Step(); }
        }

        /// <summary>
        /// Gives the account an item on the server and to the client as the item load brings it.
        /// </summary>
        public static CServerItem Give(uint idxItem, int nNumber)
        {
            CServerItem rItem = new CServerItem();
            rItem.pkItem = World.NextKey();
            rItem.idxItem = idxItem;
            rItem.nNumber = nNumber;
            Account.mapItem[rItem.pkItem] = rItem;
            return rItem;
        }
    }
}
