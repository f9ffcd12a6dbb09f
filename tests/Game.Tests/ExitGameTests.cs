using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Leaving the game from the town: the device's back key with only the main menu open asks with the
    /// exit box (View_MB_ExitGameSimple); cancel keeps the game, exit quits the player.
    /// </summary>
    public class ExitGameTests
    {
        private const string ExitBox = "UIRoot/Dlg_MessageBox/View_MB_ExitGameSimple";

        private static GameObject BackKey()
        {
            PlayerScene.Execute("key escape", PlayerLoop.RunFrames);
            Assert.True(GameClient.RunUntil(() => PlayerScene.Find(ExitBox) != null && PlayerScene.Find(ExitBox).activeInHierarchy, 2f));
            return PlayerScene.Find(ExitBox);
        }

        [Fact]
        public void BackKeyAsksThenCancelStaysAndExitQuits()
        {
            GameClient.EnterTown();

            BackKey();
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + ExitBox + " OnClick_Cancel", PlayerLoop.RunFrames));
            Assert.True(GameClient.RunUntil(() => !Mgr_EventBox.IsOpenedEventBox(), 2f));
            Assert.False(PlayerLoop.QuitRequested);
            Assert.True(NGUI_Main.Instance.PageController is NGUI_PageController_Town);

            BackKey();
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + ExitBox + " OnClick_ExitGame", PlayerLoop.RunFrames));
            Assert.True(PlayerLoop.QuitRequested);
        }
    }
}
