using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Ads and analytics through their stand-ins, on a phone (the hub's login page attaches the SDK modules; the PC
    /// page doesn't), where the SDK's call is all there is to see: the install tracking the start attaches, and the exit
    /// box's more-games button (an ad for the maker's games, reported to analytics).
    /// </summary>
    public class AnalyticsTests
    {
        private const string ExitBox = "UIRoot/Dlg_MessageBox/View_MB_ExitGameSimple";

        /// <summary>A phone's start: the hub page's guest play, into the town (once; later calls return at once).</summary>
        internal static void EnterTownOnAPhone()
        {
            if (NGUI_Main.IsLive && NGUI_Main.Instance.PageController is NGUI_PageController_Town)
            {
                return;
            }
            GameClient.Start("--platform", "Android");
            Assert.True(GameClient.RunUntil(() => !PlayerScene.Find(GameClient.LoginForHub + "/Obj_HubPlay").activeInHierarchy, 10f));
            PlayerScene.Execute("tap " + GameClient.LoginForHub + " OnClick_MainPage_GuestPlay", PlayerLoop.RunFrames);
            Assert.True(GameClient.RunUntil(() => NGUI_Main.Instance.PageController is NGUI_PageController_Town && !UISavedValue.IsNewLogin, 30f));
            // The hub's friend list can't be had (the sign-in stand-in answers as a device without it): the player
            // closes the client's box about it.
            if (GameClient.RunUntil(() => Mgr_EventBox.CurrentBoxID == UI_UNIT_ID.Dlg_MessageBox, 2f))
            {
                PlayerScene.Execute("tap UIRoot/Dlg_MessageBox/View_MessageBox OnClick_Close", PlayerLoop.RunFrames);
                GameClient.RunUntil(() => !Mgr_EventBox.IsOpenedEventBox(), 2f);
            }
            GameClient.CollectDaily();
        }

        [Fact]
        public void ThePhonesStartStartsInstallTracking()
        {
            EnterTownOnAPhone();
            Assert.True(Partytrack.Started);
        }

        [Fact]
        public void MoreGamesOnTheExitBoxReportsTheClickAndTheGameGoesOn()
        {
            EnterTownOnAPhone();
            PlayerScene.Execute("key back", PlayerLoop.RunFrames);
            Assert.True(GameClient.RunUntil(() => PlayerScene.Find(ExitBox) != null && PlayerScene.Find(ExitBox).activeInHierarchy, 2f));

            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + ExitBox + " OnClick_MoreGame", PlayerLoop.RunFrames));
            Assert.Contains("Advertising Count MoreGame_Click", C2SFlurryScript.Sent);
            // The hub's games page can't be shown on this device: the box stays and the game goes on.
            PlayerLoop.RunFrames(5);
            Assert.True(PlayerScene.Find(ExitBox).activeInHierarchy);
            Assert.False(PlayerLoop.QuitRequested);
        }
    }

    /// <summary>
    /// Push on a phone (the push script is attached on Android only): going to the background registers the
    /// energy reminder when push is on, and none when the player has switched it off in the options.
    /// </summary>
    public class PushTests
    {
        [Fact]
        public void PushOnRemindsOfEnergyInTheBackgroundAndOffDoesNot()
        {
            AnalyticsTests.EnterTownOnAPhone();
            ION.Simulation.CClientSimulationComponent.Instance.SendCheatEnergy(0);
            Assert.True(GameClient.RunUntil(() => ION.Simulation.CClientSimulationComponent.Instance.Land.Ep.Current == 0, 5f));
            View_Option rView = OptionTests.OpenOption();
            if (!NGUI_Main.ClientOption.Push)
            {
                OptionTests.Flip(rView.sliderPush);
            }
            Assert.True(NGUI_Main.ClientOption.Push);

            PlayerScene.Execute("pause on", PlayerLoop.RunFrames);
            Assert.StartsWith("Town news|Your energy is full again.|", C2SPushScript.This.Registered[20003]);
            // Back in the game: the reminders are taken back.
            PlayerScene.Execute("pause off", PlayerLoop.RunFrames);
            Assert.Empty(C2SPushScript.This.Registered);

            OptionTests.Flip(rView.sliderPush);
            Assert.False(NGUI_Main.ClientOption.Push);
            PlayerScene.Execute("pause on", PlayerLoop.RunFrames);
            Assert.Empty(C2SPushScript.This.Registered);
            PlayerScene.Execute("pause off", PlayerLoop.RunFrames);
        }
    }
}
