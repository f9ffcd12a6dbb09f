using System;
using ION;
using ION.Network;
using ION.Simulation;
using ION.Task;
using Server;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// The client as GameMain starts it (its Awake builds the components, its Start loads the
    /// tables and runs the web queue), and the server stand-in in-process, once for all tests.
    /// </summary>
    public static class AccountHarness
    {
        private static bool ms_bStarted;
        public static CServerWorld World;
        public static CServerWeb Web;

        public static void Start()
        {
            if (ms_bStarted) { return; }
            ms_bStarted = true;

            CServerOption rOption = new CServerOption();
            CServerTables rTables = new CServerTables();
            rTables.Load("Table/ConfigTree");
            rOption.ApplyUrl(rTables.DomainUrl());
            // Other programs on this machine may hold the usual ports: take free ones.
            rOption.WebPort = FreePort();
            World = new CServerWorld();
            CServerDomain rDomain = new CServerDomain(World, rTables, rOption);
            Web = new CServerWeb(rOption, rDomain, new CServerEnvelope(rTables.License));
            Web.Start();
            // The CDN (version, notice) sits beside the web daemon.
            VersionSetting.CDN_Address = "http://" + rOption.Host + ":" + rOption.WebPort;

            PlayerLoop.DataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "AccountTests" + Environment.ProcessId);
            // The first scene as the player opens it: the UI root with NGUI_Main and Starter
            // (which creates Game_Main), and the managers NGUI_Main uses at once.
            GameObject rRoot = new GameObject("UIRoot");
            rRoot.AddComponent<UIRoot>();
            new GameObject("UITableHelper").AddComponent<UITableHelper>().transform.parent = rRoot.transform;
            new GameObject("DlgMgr").AddComponent<DlgMgr>().transform.parent = rRoot.transform;
            rRoot.AddComponent<NGUI_Main>();
            rRoot.AddComponent<Starter>();
            Frames(10);
            GameMain.This.StartTableLoading();
            Until(() => ION.Share.CClientShareComponent.Instance.TableLoadEnd);

            // The client finds the web daemon through its domain table: point it at this server.
            ION.Share.CDomainServerTable rServerTable = null;
            ION.Share.CDomainServer rServer = null;
            ION.Share.CClientShareComponent.Instance.LookupTable<ION.Share.CDomainServerTable>(ION.Rule.TABLE_TYPE.DOMAIN_SERVER, ref rServerTable);
            rServerTable.LookupData(ION.Rule.CClientRule.ServiceType, ref rServer);
            rServer.Url = "http://" + rOption.Host + ":" + rOption.WebPort + rOption.WebPath;

            // The login page attaches the outside modules (sign-in, ads, offerwall, push,
            // analytics, billing) when it connects.
            GameMain.This.AttachModules();
            Frames(10);
        }

        /// <summary>
        /// Signs in with the account key (the PC login request) and waits until the land entry
        /// and its loads have reached the client (GameMain's packet manager asks for the land on
        /// login).
        /// </summary>
        public static void Login(uint pkAccount)
        {
            Start();
            LogoutIfIn();
            CClientTaskComponent.Instance.ConnectDomain();
            CClientTaskComponent.Instance.Login(pkAccount);
            Until(() => CClientOption.Instance.AccountKey == pkAccount
                && CClientSimulationComponent.Instance.Land != null
                && CClientSimulationComponent.Instance.Land.Self.Object == World.LookupAccount(pkAccount).pkLand
                && CClientSimulationComponent.Instance.Land.MissionInventory != null);
            Frames(20);
        }

        /// <summary>
        /// The client's own logout: the request, then NGUI_Main's way back to the login page
        /// (which clears the account and lets go of the home land).
        /// </summary>
        public static void LogoutIfIn()
        {
            if (!CClientSimulationComponent.Instance.IsExistHome()) { return; }
            CClientTaskComponent.Instance.Logout();
            NGUI_Main.Instance.GotoLoginPage();
            Frames(10);
        }

        private static int FreePort()
        {
            System.Net.Sockets.TcpListener rListener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            rListener.Start();
            int nPort = ((System.Net.IPEndPoint)rListener.LocalEndpoint).Port;
            rListener.Stop();
            return nPort;
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; ++i)
            {
                PlayerLoop.Step();
                System.Threading.Thread.Sleep(5);
            }
        }

        /// <summary>Runs frames until the condition holds or about five seconds pass.</summary>
        public static bool Until(Func<bool> fCondition)
        {
            for (int i = 0; i < 500; ++i)
            {
                if (fCondition()) { return true; }
                Frames(1);
            }
            return fCondition();
        }
    }
}
