using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The prologue: a first login whose intro mission (13000) is not done plays Prologue_S1 over the hidden town;
    /// its skip button ends it and the town comes back.
    /// </summary>
    public class IntroTests
    {
        [Fact]
        public void FirstLoginPlaysThePrologueAndSkipBringsTheTownBack()
        {
            GameClient.Start();
            string strNickname = "P" + Guid.NewGuid().ToString("N").Substring(0, 12);
            Assert.True(GameClient.LoginWith(strNickname));
            // The account starts with the intro mission still to do.
            Server.CServerAccount rAccount = Server.Program.World.LookupNickname(strNickname);
            Server.CServerMission rMission = new Server.CServerMission();
            rMission.pkMission = Server.Program.World.NextKey();
            rMission.idxMission = 13000;
            rMission.ltGoal.Add(new Server.CServerGoal { idxGoal = 1 });
            rAccount.mapMission[rMission.pkMission] = rMission;
            GameClient.PickAccount(0);

            Assert.True(GameClient.RunUntil(() => PlayerScene.Find("Prologue_S1/Skip") != null, 30f));
            Assert.False(PlayerScene.Find("UIRoot").activeSelf);

            Assert.Equal(string.Empty, PlayerScene.Execute("tap Prologue_S1/Skip", PlayerLoop.RunFrames));
            Assert.True(GameClient.RunUntil(() => PlayerScene.Find("UIRoot").activeSelf && !UISavedValue.IsNewLogin, 10f));
            Assert.Null(PlayerScene.Find("Prologue_S1"));
            Assert.True(PrologueController.IntroEnd);
            Assert.True(NGUI_Main.Instance.PageController is NGUI_PageController_Town);
        }
    }
}
