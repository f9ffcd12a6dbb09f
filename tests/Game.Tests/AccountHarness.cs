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

        public static void Start()
        {
            if (ms_bStarted) { return; }
            ms_bStarted = true;

            CServerOption rOption = new CServerOption();
            CServerTables rTables = new CServerTables();
            rTables.Load("Table/ConfigTree");
            rOption.ApplyUrl(rTables.DomainUrl());
            World = new CServerWorld();
            CServerDomain rDomain = new CServerDomain(World, rTables, rOption);
            new CServerWeb(rOption, rDomain, new CServerEnvelope(rTables.License)).Start();

            new GameObject("GameMain").AddComponent<GameMain>();
            Frames(10);
            GameMain.This.StartTableLoading();
            Until(() => ION.Share.CClientShareComponent.Instance.TableLoadEnd);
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
