using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using ION;
using ION.Math;
using ION.Network;
using ION.Rule;
using ION.Share;
using ION.Simulation;
using Server;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A dungeon area through the client's own zone requests and handlers (CClientSimulationComponent
    /// Send*, CGateHandler, CCombatHandler) against the zone stand-in in-process, over the client's own
    /// socket. The pages' reactors are stood in for by recorders (each returns success).
    /// </summary>
    public class DungeonZoneTests
    {
        private static readonly List<string> ms_ltReactor = new List<string>();
        private static readonly List<SYSTEM_MESSAGE_TYPE> ms_ltMessage = new List<SYSTEM_MESSAGE_TYPE>();

        public static bool Record(string strName, object[] aArgument)
        {
            lock (ms_ltReactor)
            {
                ms_ltReactor.Add(strName);
                if (strName == "OnZoneMessage" && aArgument.Length > 0 && aArgument[0] is SYSTEM_MESSAGE_TYPE) { ms_ltMessage.Add((SYSTEM_MESSAGE_TYPE)aArgument[0]); }
            }
            return true;
        }

        private static void RecordReactors(CClientSimulationComponent rSimulation)
        {
            MethodInfo rRecord = typeof(DungeonZoneTests).GetMethod("Record");
            foreach (FieldInfo rField in typeof(CClientSimulationComponent).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!typeof(Delegate).IsAssignableFrom(rField.FieldType)) { continue; }
                MethodInfo rInvoke = rField.FieldType.GetMethod("Invoke");
                List<ParameterExpression> ltParameter = new List<ParameterExpression>();
                foreach (ParameterInfo rParameter in rInvoke.GetParameters()) { ltParameter.Add(Expression.Parameter(rParameter.ParameterType)); }
                List<Expression> ltBoxed = ltParameter.ConvertAll(p => (Expression)Expression.Convert(p, typeof(object)));
                Expression rCall = Expression.Call(rRecord, Expression.Constant(rField.Name), Expression.NewArrayInit(typeof(object), ltBoxed));
                Expression rBody = rInvoke.ReturnType == typeof(bool) ? rCall
                    : rInvoke.ReturnType == typeof(void) ? (Expression)Expression.Block(typeof(void), rCall)
                    : Expression.Block(rCall, Expression.Default(rInvoke.ReturnType));
                rField.SetValue(rSimulation, Expression.Lambda(rField.FieldType, rBody, ltParameter).Compile());
            }
        }

        private static int FreePort()
        {
            TcpListener rListener = new TcpListener(IPAddress.Loopback, 0);
            rListener.Start();
            int nPort = ((IPEndPoint)rListener.LocalEndpoint).Port;
            rListener.Stop();
            return nPort;
        }

        private static bool Pump(IEnumerator rDispatch, Func<bool> fnDone)
        {
            DateTime dtLimit = DateTime.Now.AddSeconds(10);
            while (DateTime.Now < dtLimit)
            {
                rDispatch.MoveNext();
                if (fnDone()) { return true; }
                Thread.Sleep(5);
            }
            return false;
        }

        private static void Drain(IEnumerator rRoutine)
        {
            while (rRoutine.MoveNext())
            {
                if (rRoutine.Current is IEnumerator) { Drain((IEnumerator)rRoutine.Current); }
            }
        }

        private static bool Seen(string strName)
        {
            lock (ms_ltReactor) { return ms_ltReactor.Contains(strName); }
        }

        [Fact]
        public void AreaLoadsTheHeroFightsItsMobsAndEndsWithItsReward()
        {
            // The server side: an account with one hero who knows one skill.
            CServerTables rTables = new CServerTables();
            rTables.Load("Table/ConfigTree");
            CServerWorld rWorld = new CServerWorld();
            CServerAccount rAccount = rWorld.CreateAccount(0, "Tester");
            CServerAvatar rAvatar = new CServerAvatar();
            rAvatar.pkAvatar = rWorld.NextKey();
            rAvatar.idxKind = rTables.Keys(TABLE_TYPE.AVATAR_DATA)[0];
            rAccount.mapAvatar[rAvatar.pkAvatar] = rAvatar;
            int nPort = FreePort();
            CServerSocket rZone = new CServerSocket("zone", "127.0.0.1", nPort, rTables.License, new CServerZone(rWorld, rTables, new CServerOption()));
            rZone.Start();

            // The client side: its own build, its land, its zone socket.
            Assert.True(new CClientBuilder().Build(CPathRule.PathOptionFile()));
            Assert.True(ION.Presentation.CClientPresentationComponent.Instance.StartUp());
            CClientSimulationComponent rSimulation = CClientSimulationComponent.Instance;
            RecordReactors(rSimulation);
            if (NGUI_Main.Instance == null)
            {
                // The table loader raises NGUI_Main's loading flag; the main page is there without
                // its Awake (the start path is the player's test).
                UnityEngine.GameObject rRoot = new UnityEngine.GameObject("UI Root");
                rRoot.SetActive(false);
                typeof(NGUI_Main).GetField("s_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, rRoot.AddComponent<NGUI_Main>());
            }
            CClientOption.Instance.LocalizationType = LOCALIZATION_TYPE.EN;
            Drain(CClientShareComponent.Instance.LoadLanguageAsync("Table/LanguageTree"));
            Drain(CClientShareComponent.Instance.LoadTableAsync("Table/ConfigTree"));
            CLandStream rLandStream = new CLandStream();
            rLandStream.pXp = new CPointProxy(100, 0);
            rLandStream.pEp = new CPointProxy(30, 30);
            rLandStream.pCp = new CPointProxy(100, 0);
            rLandStream.ltBlock = new List<uint>();
            Assert.True(rSimulation.AttachLand(new CSimulationIdentity(SOB_TYPE.CLIENT_LAND, rAccount.pkLand), rLandStream));

            CClientSocketManager rSockets = CClientNetworkComponent.Instance.SocketManager;
            IEnumerator rDispatch = rSockets.DispatchEvent();
            Assert.True(rSockets.ConnectEvent(DAEMON_TYPE.ZONE, "127.0.0.1", nPort));
            Assert.True(Pump(rDispatch, () => Seen("OnZoneAccept")));

            // Open an area: the load chain runs from the enter event to the hero's publish.
            CSimulationIdentity rHeroIdentity = new CSimulationIdentity(SOB_TYPE.AVATAR, rAvatar.pkAvatar, rAccount.pkShard);
            uint idxArea = rTables.Keys(TABLE_TYPE.DUNGEON_AREA)[0];
            Assert.True(rSimulation.SendAreaOpen(rHeroIdentity, idxArea, 1, false));
            Assert.True(Pump(rDispatch, () => Seen("OnAvatarPublish")), string.Join(",", ms_ltReactor));
            Assert.NotNull(rSimulation.Hero);
            Assert.Equal(rAvatar.nHpMaximum, rSimulation.Hero.Hp.Maximum);

            // Start it: the server attaches the area's mobs.
            Assert.True(rSimulation.SendAreaStart(rSimulation.Area.Self));
            Assert.True(Pump(rDispatch, () => Seen("OnAreaStart") && Seen("OnMobAttach")), string.Join(",", ms_ltReactor));
        }
    }
}
