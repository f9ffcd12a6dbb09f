using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The start of a phone build: the Patch scene (PatchProcess, PatchProcessUI, the logo) checks the version and reads
    /// the notice from the CDN beside the server stand-in's web daemon, then loads Main and its login page.
    /// </summary>
    internal static class PatchStart
    {
        public const string MessageBox = "PatchProcess/MessageBox";

        public static PatchProcessUI UI
        {
            get { return PlayerScene.Find("PatchProcess").GetComponent<PatchProcessUI>(); }
        }

        /// <summary>The servers (their ports are the client's own; another run may hold them a while), the CDN at the web
        /// daemon's address, and the player opening the Patch scene.</summary>
        public static void Open(string strLatestVersion, bool bWorking = false)
        {
            Server.CServerOption rOption = null;
            for (int i = 0; rOption == null; i++)
            {
                try { rOption = Server.Program.Start(new string[0]); }
                catch (Exception) when (i < 120) { try { Server.Program.Stop(); } catch (Exception) { } Thread.Sleep(1000); }
            }
            Server.Program.Web.Cdn.Version = strLatestVersion;
            Server.Program.Web.Cdn.bWorking = bWorking;
            VersionSetting.CDN_Address = "http://" + rOption.Host + ":" + rOption.WebPort;
            PlayerLoop.Reset();
            PlayerLoop.Quiet = true;
            PlayerLoop.DataFolder = Path.Combine(Path.GetTempPath(), "PatchTests-" + Environment.ProcessId + "-" + Guid.NewGuid().ToString("N"));
            PlayerScene.Start("--level", "Patch");
        }

        /// <summary>The Patch scene's start, then the PC login page into the town of a fresh account; GameClient.EnterTown
        /// then finds the client in town (and closes the notice). Only this start reads the CDN's notice and download option
        /// (the patch step, and the town's load on a new login): the Main scene alone leaves the patch root link unset.</summary>
        public static void EnterTown()
        {
            Open(VersionSetting.ClientVersion);
            Assert.True(GameClient.RunUntil(() => NGUI_Main.IsLive && NGUI_Main.Instance.PageController is NGUI_PageController_Login, 30f));
            Assert.True(GameClient.LoginWith("P" + Guid.NewGuid().ToString("N").Substring(0, 12)));
            GameClient.PickAccount(0);
            // The notice the patch step read opens in town; EnterTown closes it as the player would.
            Assert.True(GameClient.RunUntil(() => Mgr_EventBox.CurrentBoxID == UI_UNIT_ID.Dlg_Notice && !UISavedValue.IsNewLogin, 30f));
            GameClient.EnterTown();
        }
    }

    public class PatchTests
    {
        [Fact]
        public void CurrentClientReadsTheNoticeAndGoesOnToTheLoginPageAndTheTownShowsIt()
        {
            PatchStart.Open(VersionSetting.ClientVersion);
            // The patch page's UI script sizes its root at once.
            Assert.Equal(NGUI_Main.s_ScreenBaseSize, PlayerScene.Find("PatchProcess").GetComponent<UIRoot>().manualHeight);

            // The logo, the checks and the patch screen's least time, then Main and the login page.
            Assert.True(GameClient.RunUntil(() => NGUI_Main.IsLive && NGUI_Main.Instance.PageController is NGUI_PageController_Login, 30f));
            Assert.NotNull(NGUI_Main.s_NoticeData);
            Assert.Equal(Server.Program.Web.Cdn.strNotice, NGUI_Main.s_NoticeData.GetNotice(ION.Rule.LANGUAGE_FOR_GAME.ENG));

            // Into town through the login page: the notice opens there.
            Assert.True(GameClient.LoginWith("P" + Guid.NewGuid().ToString("N").Substring(0, 12)));
            GameClient.PickAccount(0);
            Assert.True(GameClient.RunUntil(() => Mgr_EventBox.CurrentBoxID == UI_UNIT_ID.Dlg_Notice, 30f));
            Dlg_Notice rNotice = PlayerScene.Find("UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_Notice").GetComponent<Dlg_Notice>();
            Assert.Equal(Server.Program.Web.Cdn.strNotice, rNotice.Text_Message.text);
        }
    }

    public class PatchOldClientTests
    {
        [Fact]
        public void OldClientIsToldToDownloadAndGoesNoFurther()
        {
            PatchStart.Open("99.0");

            Assert.True(GameClient.RunUntil(() => PlayerScene.Find(PatchStart.MessageBox).activeSelf, 20f));
            MB_Patch rBox = PlayerScene.Find(PatchStart.MessageBox).GetComponent<MB_Patch>();
            Assert.Equal("A new version is out. Please download it.", rBox.textMessage.text);
            Assert.Equal("Checking the version...", PatchStart.UI.patchLoading.text_Message.text);

            // Its button opens the download page; the box stays and the game does not start.
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + PatchStart.MessageBox + " OnClick_Close", PlayerLoop.RunFrames));
            GameClient.RunUntil(() => false, 5f);
            Assert.True(rBox.IsOpen());
            Assert.False(NGUI_Main.IsLive);
        }
    }

    public class PatchMaintenanceTests
    {
        [Fact]
        public void ServersInMaintenanceStopTheStartWithTheCdnsWord()
        {
            PatchStart.Open(VersionSetting.ClientVersion, true);

            Assert.True(GameClient.RunUntil(() => PlayerScene.Find(PatchStart.MessageBox).activeSelf, 20f));
            MB_Patch rBox = PlayerScene.Find(PatchStart.MessageBox).GetComponent<MB_Patch>();
            Assert.Equal("The servers are being looked after.", rBox.textMessage.text);
            GameClient.RunUntil(() => false, 5f);
            Assert.False(NGUI_Main.IsLive);

            // Its button leaves the game.
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + PatchStart.MessageBox + " OnClick_Close", PlayerLoop.RunFrames));
            Assert.True(PlayerLoop.QuitRequested);
        }
    }
}
