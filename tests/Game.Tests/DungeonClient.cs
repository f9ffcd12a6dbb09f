using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Net;
using System.Reflection;
using System.Net.Sockets;
using System.Threading;

using ION;
using ION.Math;
using ION.Network;
using ION.Rule;
using ION.Simulation;
using Server;

namespace Game.Tests
{
    /// <summary>
    /// The client logged in and in its town (TownClient), connected over its own zone socket to the
    /// zone stand-in in-process (same world and tables as the domain). Events are dispatched by the
    /// client's own socket manager (DispatchEvent, which GameMain runs as a coroutine) to its
    /// handlers and the game's own reactors (ION_GameMainPacketManager).
    /// </summary>
    public sealed class DungeonClient
    {
        private static DungeonClient ms_rInstance;
        private IEnumerator m_rDispatch;

        public TownClient Town { get; private set; }
        public System.IO.StringWriter Log { get; } = new System.IO.StringWriter();
        public List<SYSTEM_MESSAGE_TYPE> Messages { get; } = new List<SYSTEM_MESSAGE_TYPE>();
        public List<string> Events { get; } = new List<string>();

        public CClientSimulationComponent Simulation { get { return CClientSimulationComponent.Instance; } }
        public CClientAvatar Hero { get { return Simulation.Hero; } }
        public CServerAccount Account { get { return Town.Account; } }
        public CSimulationIdentity HeroIdentity { get; private set; }
        public CServerAvatar ServerHero { get; private set; }

        public static DungeonClient Instance
        {
            get
            {
                if (ms_rInstance == null) { ms_rInstance = new DungeonClient(); ms_rInstance.Start(); }
                return ms_rInstance;
            }
        }

        private void Start()
        {
            Console.SetOut(System.IO.TextWriter.Synchronized(Log));
            Town = TownClient.Instance;

            // The hero the town loaded, with two skills of the skill table.
            foreach (CServerAvatar rAvatar in Account.mapAvatar.Values) { ServerHero = rAvatar; break; }
            ServerHero.ltSkill.Clear();
            foreach (uint idxSkill in Town.Tables.Keys(TABLE_TYPE.SKILL_DATA).GetRange(0, 2))
            {
                CServerSkill rSkill = new CServerSkill();
                rSkill.pkSkill = Town.World.NextKey();
                rSkill.idxSkill = idxSkill;
                ServerHero.ltSkill.Add(rSkill);
            }
            HeroIdentity = new CSimulationIdentity(SOB_TYPE.AVATAR, ServerHero.pkAvatar, Account.pkShard);

            // The dungeon scene's reactors (ION_GameMainPacketManager, the dungeon page) build the
            // scene's actors from prefabs, which the Unity stand-in does not hold; here each records
            // its event instead and reports success.
            RecordReactors();

            // The zone and the lobby that hands the client on to it, on free ports.
            CServerOption rOption = new CServerOption();
            rOption.ZonePort = FreePort();
            rOption.LobbyPort = FreePort();
            new CServerSocket("zone", "127.0.0.1", rOption.ZonePort, Town.Tables.License, new CServerZone(Town.World, Town.Tables, rOption)).Start();
            new CServerSocket("lobby", "127.0.0.1", rOption.LobbyPort, Town.Tables.License, new CServerLobby(Town.World, rOption)).Start();
            LobbyPort = rOption.LobbyPort;

            // The town page's reactors for the way into an area (GUIControllerBase.OnLobbyAccept,
            // GUIController_TownPage.OnAreaReady, OnZoneAccept), as they call the task component.
            ION.Task.CClientTaskComponent rTask = ION.Task.CClientTaskComponent.Instance;
            Simulation.OnLobbyAccept = () => rTask.JoinLobby();
            Simulation.OnAreaReady = (rAvatar, idxArea, idxChannel, nAddress, idxPort, bSecret) => rTask.DisconnectLobby(nAddress, idxPort, rAvatar, idxArea, idxChannel, bSecret) && rTask.ConnectZone();
            Simulation.OnZoneAccept = () => rTask.JoinZone();
            // Leaving an area closes the zone connection (ION_GameMainPacketManager.OnAreaLeave).
            Simulation.OnAreaLeave = () => { Record("OnAreaLeave", new object[0]); return rTask.DisconnectZone(); };

            m_rDispatch = CClientNetworkComponent.Instance.SocketManager.DispatchEvent();
        }

        public int LobbyPort { get; private set; }

        public static bool Record(string strName, object[] aArgument)
        {
            DungeonClient rClient = ms_rInstance;
            lock (rClient.Events)
            {
                rClient.Events.Add(strName);
                if (strName == "OnZoneMessage" && aArgument.Length > 0 && aArgument[0] is SYSTEM_MESSAGE_TYPE) { rClient.Messages.Add((SYSTEM_MESSAGE_TYPE)aArgument[0]); }
            }
            return true;
        }

        public int Count(string strName)
        {
            lock (Events) { return Events.FindAll(s => s == strName).Count; }
        }

        private void RecordReactors()
        {
            MethodInfo rRecord = typeof(DungeonClient).GetMethod("Record");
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
                rField.SetValue(Simulation, Expression.Lambda(rField.FieldType, rBody, ltParameter).Compile());
            }
        }

        private static int FreePort()
        {
            TcpListener rProbe = new TcpListener(IPAddress.Loopback, 0);
            rProbe.Start();
            int nPort = ((IPEndPoint)rProbe.LocalEndpoint).Port;
            rProbe.Stop();
            return nPort;
        }

        /// <summary>
        /// Runs the client's dispatch until the condition holds (or the time is up); documents the
        /// handlers queue for the domain are answered too.
        /// </summary>
        public bool Pump(Func<bool> fnDone, double fSeconds = 10)
        {
            DateTime dtLimit = DateTime.Now.AddSeconds(fSeconds);
            while (DateTime.Now < dtLimit)
            {
                m_rDispatch.MoveNext();
                Town.Pump();
                if (fnDone()) { return true; }
                Thread.Sleep(5);
            }
            return false;
        }

        /// <summary>
        /// Opens and starts an area; true once its mobs are published.
        /// </summary>
        public bool Enter(uint idxArea, List<CClientActor> ltMob)
        {
            int nMob = Town.Tables.Keys(TABLE_TYPE.MOB_DATA).Count;
            if (!ION.Task.CClientTaskComponent.Instance.ConnectLobby("127.0.0.1", LobbyPort, HeroIdentity, idxArea, false)) { return false; }
            if (!Pump(() => Simulation.Area != null && Hero != null && Hero.IsPublish)) { return false; }
            if (!Simulation.SendAreaStart(Simulation.Area.Self)) { return false; }
            return Pump(() =>
            {
                ltMob.Clear();
                foreach (CClientActor rActor in Simulation.ActorManager.Iterator().ActorList)
                {
                    if (rActor.Self.Type == SOB_TYPE.MOB && rActor.IsPublish) { ltMob.Add(rActor); }
                }
                return ltMob.Count == nMob;
            });
        }

        /// <summary>
        /// Leaves the area the hero is in, if any; true once the client holds no area.
        /// </summary>
        public bool Leave()
        {
            if (Simulation.Area == null) { return true; }
            if (!Simulation.SendAreaLeave(Hero.Self, Simulation.Area.Self)) { return false; }
            return Pump(() => Simulation.Area == null) && Pump(() => !CClientNetworkComponent.Instance.SocketManager.IsEnableHandler(DAEMON_TYPE.ZONE), 2);
        }

        /// <summary>
        /// One actor hits another with plain attacks (the client's SendCombatAttack, as its actor
        /// controllers send them) until the target dies; false if a blow is not answered.
        /// </summary>
        public bool Fight(CClientActor rSource, CClientActor rTarget)
        {
            POINT_3D<float> pt3dHere = new POINT_3D<float>();
            for (int nHit = 0; nHit < 1000 && rTarget.ConditionType != CONDITION_TYPE.CONDITION_DEATH; ++nHit)
            {
                int nHp = rTarget.Hp.Current;
                if (!Simulation.SendCombatAttack(rSource.Self, rTarget.Self, pt3dHere, 0f, pt3dHere, 0, 1f, 1f)) { return false; }
                if (!Pump(() => rTarget.Hp.Current < nHp)) { return false; }
            }
            return rTarget.ConditionType == CONDITION_TYPE.CONDITION_DEATH;
        }

        public string Trace()
        {
            return Log.ToString() + "\n" + string.Join("\n", Town.Errors);
        }
    }
}
