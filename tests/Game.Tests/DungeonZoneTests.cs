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
        private static readonly List<ZTOC_SKILL_STATE> ms_ltSkillState = new List<ZTOC_SKILL_STATE>();

        public static bool Record(string strName, object[] aArgument)
        {
            lock (ms_ltReactor)
            {
                ms_ltReactor.Add(strName);
                if (strName == "OnSkillState" && aArgument.Length > 1 && aArgument[1] is ZTOC_SKILL_STATE) { ms_ltSkillState.Add((ZTOC_SKILL_STATE)aArgument[1]); }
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
            return Count(strName) > 0;
        }

        private static int Count(string strName)
        {
            lock (ms_ltReactor) { return ms_ltReactor.FindAll(s => s == strName).Count; }
        }

        [Fact]
        public void AreaLoadsTheHeroFightsItsMobsAndEndsWithItsReward()
        {
            // The server side: an account with one hero who knows one skill.
            System.IO.StringWriter rLog = new System.IO.StringWriter();
            Console.SetOut(System.IO.TextWriter.Synchronized(rLog));
            CServerTables rTables = new CServerTables();
            rTables.Load("Table/ConfigTree");
            CServerWorld rWorld = new CServerWorld();
            CServerAccount rAccount = rWorld.CreateAccount(0, "Tester");
            CServerAvatar rAvatar = new CServerAvatar();
            rAvatar.pkAvatar = rWorld.NextKey();
            rAvatar.idxKind = rTables.Keys(TABLE_TYPE.AVATAR_DATA)[0];
            foreach (uint idxSkill in rTables.Keys(TABLE_TYPE.SKILL_DATA).GetRange(0, 2))
            {
                CServerSkill rKnown = new CServerSkill();
                rKnown.pkSkill = rWorld.NextKey();
                rKnown.idxSkill = idxSkill;
                rAvatar.ltSkill.Add(rKnown);
            }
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
            rLandStream.pMoney = new CMoneyProxy(rAccount.nGem, rAccount.nGold);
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
            CClientAvatar rHero = rSimulation.Hero;
            List<CClientActor> ltMob = new List<CClientActor>();
            Assert.True(Pump(rDispatch, () =>
            {
                ltMob.Clear();
                foreach (CClientActor rActor in rSimulation.ActorManager.Iterator().ActorList) { if (rActor.Self.Type == SOB_TYPE.MOB) { ltMob.Add(rActor); } }
                return ltMob.Count == rTables.Keys(TABLE_TYPE.MOB_DATA).Count;
            }));

            // A skill from the hero's skill list: the server starts it and its cooltime; asked again
            // while that runs, it refuses.
            CClientSkill rSkill = null;
            foreach (CClientSkill rEntry in rHero.SkillInventory.IterateContent()) { rSkill = rEntry; }
            Assert.NotNull(rSkill);
            POINT_3D<float> pt3dHere = new POINT_3D<float>();
            Assert.True(rSimulation.SendSkillState(rHero.Self, ltMob[0].Self, pt3dHere, pt3dHere, pt3dHere, rSkill.Self, SKILL_STATE.SS_START_REQUEST));
            Assert.True(Pump(rDispatch, () => ms_ltSkillState.Count == 1), rLog.ToString() + string.Join(",", ms_ltReactor));
            Assert.Equal(SKILL_RESULT.SRESULT_SUCESS, ms_ltSkillState[0].eSkillResult);
            Assert.Equal(SKILL_STATE.SS_START, ms_ltSkillState[0].eSkillState);
            Assert.Equal(rSkill.SkillIndex, ms_ltSkillState[0].idxSkill);

            // The hero fights each mob down; the last death clears the area and keeps its chest.
            foreach (CClientActor rMob in ltMob)
            {
                for (int nHit = 0; nHit < 1000 && rMob.ConditionType != CONDITION_TYPE.CONDITION_DEATH; ++nHit)
                {
                    int nHp = rMob.Hp.Current;
                    Assert.True(rSimulation.SendCombatAttack(rHero.Self, rMob.Self, pt3dHere, 0f, pt3dHere, 0, 1f, 1f));
                    Assert.True(Pump(rDispatch, () => rMob.Hp.Current < nHp), rLog.ToString() + string.Join(",", ms_ltReactor));
                }
                Assert.Equal(CONDITION_TYPE.CONDITION_DEATH, rMob.ConditionType);
            }
            Assert.True(Pump(rDispatch, () => Seen("OnAreaClear") && rSimulation.Area.GachaInventory.SizeContent() == 1), rLog.ToString() + string.Join(",", ms_ltReactor));

            // A mob's blows bring the hero down; revival (paid in gems) gives the hero its health back.
            CClientActor rLast = ltMob[ltMob.Count - 1];
            for (int nHit = 0; nHit < 100 && rHero.ConditionType != CONDITION_TYPE.CONDITION_DEATH; ++nHit)
            {
                int nHp = rHero.Hp.Current;
                Assert.True(rSimulation.SendCombatAttack(rLast.Self, rHero.Self, pt3dHere, 0f, pt3dHere, 0, 1f, 1f));
                Assert.True(Pump(rDispatch, () => rHero.Hp.Current < nHp));
            }
            Assert.Equal(CONDITION_TYPE.CONDITION_DEATH, rHero.ConditionType);
            int nGem = rAccount.nGem;
            Assert.True(rSimulation.SendAvatarRevival(rHero.Self, 1, 0));
            Assert.True(Pump(rDispatch, () => rHero.ConditionType == CONDITION_TYPE.CONDITION_HEALTH));
            Assert.Equal(rHero.Hp.Maximum, rHero.Hp.Current);
            Assert.Equal(nGem - 1, rAccount.nGem);

            // The area's end: its result, its reward and the chest it kept.
            Assert.True(rSimulation.SendAreaComplete(rHero.Self, rSimulation.Area.Self));
            Assert.True(Pump(rDispatch, () => Seen("OnAreaResult")), string.Join(",", ms_ltReactor));
            int nGold = rAccount.nGold;
            Assert.True(rSimulation.SendAreaReward(rHero, rSimulation.Area.Self, idxArea));
            foreach (CClientItem rItem in rSimulation.Area.GachaInventory.IterateContent()) { Assert.True(rSimulation.SendAreaChest(rHero, rSimulation.Area.Self, rItem.Self)); }
            Assert.True(Pump(rDispatch, () => Seen("OnItemCreate")), string.Join(",", ms_ltReactor));
            Assert.True(rAccount.nGold > nGold);

            // Leave it for a second area: without energy the zone refuses it with the client's own
            // message; with energy the hero is loaded again and pays one point.
            Assert.True(rSimulation.SendAreaLeave(rHero.Self, rSimulation.Area.Self));
            Assert.True(Pump(rDispatch, () => rSimulation.Area == null), rLog.ToString() + string.Join(",", ms_ltReactor));
            uint idxSecond = rTables.Keys(TABLE_TYPE.DUNGEON_AREA)[1];
            rAccount.nEp = 0;
            Assert.True(rSimulation.SendAreaOpen(rHeroIdentity, idxSecond, 1, false));
            Assert.True(Pump(rDispatch, () => ms_ltMessage.Contains(SYSTEM_MESSAGE_TYPE.LACK_EP)));
            Assert.Null(rSimulation.Area);
            rAccount.nEp = 5;
            Assert.True(rSimulation.SendAreaOpen(rHeroIdentity, idxSecond, 1, false));
            Assert.True(Pump(rDispatch, () => Count("OnAvatarPublish") == 2), rLog.ToString() + string.Join(",", ms_ltReactor));
            Assert.Equal(idxSecond, rSimulation.Area.AreaIndex);
            Assert.Equal(4, rSimulation.Land.Ep.Current);

            // The other skill: started once, refused while its cooltime runs.
            rHero = rSimulation.Hero;
            CClientSkill rOther = null;
            foreach (CClientSkill rEntry in rHero.SkillInventory.IterateContent()) { if (rEntry.SkillIndex != rSkill.SkillIndex) { rOther = rEntry; } }
            Assert.NotNull(rOther);
            ms_ltSkillState.Clear();
            Assert.True(rSimulation.SendSkillState(rHero.Self, rHero.Self, pt3dHere, pt3dHere, pt3dHere, rOther.Self, SKILL_STATE.SS_START_REQUEST));
            Assert.True(Pump(rDispatch, () => ms_ltSkillState.Count == 1 && rHero.CooltimeInventory.SizeContent() > 0));
            Assert.Equal(SKILL_RESULT.SRESULT_SUCESS, ms_ltSkillState[0].eSkillResult);
            Assert.True(rSimulation.SendSkillState(rHero.Self, rHero.Self, pt3dHere, pt3dHere, pt3dHere, rOther.Self, SKILL_STATE.SS_START_REQUEST));
            Assert.True(Pump(rDispatch, () => ms_ltSkillState.Count == 2));
            Assert.Equal(SKILL_RESULT.SRESULT_COOL_TIME, ms_ltSkillState[1].eSkillResult);
        }
    }
}
