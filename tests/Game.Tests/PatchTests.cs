using ION.Rule;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The start's version check and notice (PatchProcess's steps) against the CDN beside the
    /// server stand-in.
    /// </summary>
    public class PatchTests
    {
        private static string RootLink
        {
            get { return VersionSetting.CDN_Address + "/" + PatchProcess.PlatformName(); }
        }

        [Fact]
        public void NoticeFromTheCdnReachesTheClient()
        {
            AccountHarness.Start();
            using (NoticeProcess rProcess = NoticeProcess.StartDownLoad(RootLink, null))
            {
                Assert.True(AccountHarness.Until(() => rProcess.isDone));
            }
            Assert.NotNull(NGUI_Main.s_NoticeData);
            Assert.False(NGUI_Main.s_NoticeData.Working);
            Assert.Equal(AccountHarness.Web.Cdn.strTitle, NGUI_Main.s_NoticeData.GetNoticeTitle(LANGUAGE_FOR_GAME.ENG));
        }

        [Fact]
        public void VersionCheckLetsTheCurrentClientOnAndStopsAnOldOne()
        {
            AccountHarness.Start();
            PatchProcessUI rUI = new GameObject("PatchProcessUI").AddComponent<PatchProcessUI>();
            try
            {
                VersionChecker rChecker = VersionChecker.StartChecker(RootLink, rUI);
                Assert.True(AccountHarness.Until(() => rChecker.isDone));
                rChecker.Dispose();

                // A newer version on the CDN: the client asks for the download and goes no further.
                AccountHarness.Web.Cdn.Version = "99.0";
                rChecker = VersionChecker.StartChecker(RootLink, rUI);
                Assert.True(AccountHarness.Until(() => !string.IsNullOrEmpty(rUI.messageBox.textMessage.text)));
                AccountHarness.Frames(10);
                Assert.True(rUI.messageBox.gameObject.activeSelf);
                Assert.False(rChecker.isDone);
                rChecker.Dispose();
            }
            finally
            {
                AccountHarness.Web.Cdn.Version = VersionSetting.ClientVersion;
                Object.Destroy(rUI.gameObject);
            }
        }
    }
}
