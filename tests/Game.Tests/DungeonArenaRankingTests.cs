using System.Linq;
using ION.Rule;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The arena ranking from the town's menu bar (View_TownMenuBar.OnClick_Arena, View_ArenaRanking): the
    /// view asks the ranking and the hero's place and shows a card for each ranked account and the hero's
    /// own card with its place.
    /// </summary>
    public class DungeonArenaRankingTests
    {
        [Fact]
        public void TheMenuBarsArenaShowsTheRankingAndTheHerosPlace()
        {
            GameClient.EnterTown();
            Assert.Equal(string.Empty, PlayerScene.Execute("tap UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_TownMain/TownMenuBar OnClick_Arena", PlayerLoop.RunFrames));
            View_ArenaRanking rView = null;
            Assert.True(GameClient.RunUntil(() => (rView = DungeonPlayer.Shown<View_ArenaRanking>()) != null, 5f));
            Assert.True(GameClient.RunUntil(() => rView.heroCard.textRank.text == "1" && rView.Grid_Ranking.GetComponentsInChildren<Unit_ArenaRank>().Length == 1, 5f));
            Unit_ArenaRank rCard = rView.Grid_Ranking.GetComponentsInChildren<Unit_ArenaRank>().Single();
            Assert.Equal("1", rCard.textRank.text);
            Assert.Equal(rView.heroCard.textName.text, rCard.textName.text);
        }
    }

    /// <summary>
    /// A visit from the ranking (Unit_ArenaRank.OnClick_GotoTown): the other player's row asks, OK sends CTOD_AVATAR_VISIT, and
    /// the client enters that player's town as a friend's visit does; its return goes home.
    /// </summary>
    public class DungeonArenaRankingVisitTests
    {
        [Fact]
        public void AnotherPlayersRankingRowVisitsItsTownAndTheReturnGoesHome()
        {
            SocialScene.EnterTown();
            COther rB = new COther();
            Assert.Equal(string.Empty, PlayerScene.Execute("tap UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_TownMain/TownMenuBar OnClick_Arena", PlayerLoop.RunFrames));
            Unit_ArenaRank rRow = null;
            Assert.True(GameClient.RunUntil(() => DungeonPlayer.Shown<View_ArenaRanking>() != null
                && (rRow = DungeonPlayer.Shown<View_ArenaRanking>().Grid_Ranking.GetComponentsInChildren<Unit_ArenaRank>().FirstOrDefault(r => r.textName.text == rB.Account.strNickname)) != null, 5f));
            Assert.Equal(string.Empty, SocialScene.Tap(rRow, "OnClick_GotoTown"));
            SocialScene.TapBox("OnClick_Right");
            Assert.True(GameClient.RunUntil(() => NGUI_Main.Instance.PageController is NGUI_PageController_AnotherTown && SocialScene.Simulation.Land.Self.Object == rB.Account.pkLand
                && Dlg_FriendTown.This != null && Dlg_FriendTown.This.IsShow, 20f), SocialScene.BoxText());
            Assert.Equal(string.Empty, SocialScene.Tap(Dlg_FriendTown.This, "OnClick_Return"));
            SocialScene.TapBox("OnClick_Right");
            Assert.True(GameClient.RunUntil(() => NGUI_Main.Instance.PageController is NGUI_PageController_Town && SocialScene.Simulation.Land == SocialScene.Simulation.Home, 20f));
        }
    }

    /// <summary>
    /// A guest's row (an account signed in with no nickname, which the server names with the client's guest mark "@"): the
    /// ranking shows it as "Guest", and its visit tap is refused by the client's own check (UIHelper.IsGuest).
    /// </summary>
    public class DungeonArenaRankingGuestTests
    {
        [Fact]
        public void AGuestsRankingRowShowsGuestAndItsTownCantBeVisited()
        {
            SocialScene.EnterTown();
            new COther().Do(OPCODE_TYPE.CTOD_ACCOUNT_HUB);
            Assert.Equal(string.Empty, PlayerScene.Execute("tap UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_TownMain/TownMenuBar OnClick_Arena", PlayerLoop.RunFrames));
            Unit_ArenaRank rRow = null;
            Assert.True(GameClient.RunUntil(() => DungeonPlayer.Shown<View_ArenaRanking>() != null
                && (rRow = DungeonPlayer.Shown<View_ArenaRanking>().Grid_Ranking.GetComponentsInChildren<Unit_ArenaRank>().FirstOrDefault(r => r.textName.text == UIHelper.STR(410100003u))) != null, 5f));
            Assert.Equal(string.Empty, SocialScene.Tap(rRow, "OnClick_GotoTown"));
            Assert.Equal(UIHelper.STR(410010042u), SocialScene.BoxText());
        }
    }

    /// <summary>
    /// With the arena open, the ranking's arena button (View_ArenaRanking.OnClick_Arena) shows the world map's view of the
    /// hero's arena area (UIHelper.GetArenaIndex: a new hero's grade D names area 99), whose enter button takes the hero in;
    /// the won match raises the hero's combat points, which the ranking shows back in town.
    /// </summary>
    public class DungeonArenaButtonTests
    {
        [Fact]
        public void TheRankingsArenaButtonTakesANewHeroIntoItsArenaAreaWhoseWinRaisesItsRanking()
        {
            PatchStart.EnterTown();
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + WorldMapTests.MenuBar + " OnClick_Arena", PlayerLoop.RunFrames));
            View_ArenaRanking rRanking = null;
            Assert.True(GameClient.RunUntil(() => (rRanking = DungeonPlayer.Shown<View_ArenaRanking>()) != null, 5f));
            DungeonPlayer.Tap(rRanking, "OnClick_Arena");
            View_WorldMap_Normal rArea = null;
            Assert.True(GameClient.RunUntil(() => (rArea = DungeonPlayer.Shown<View_WorldMap_Normal>()) != null && rArea.FieldUI.AreaIndex == 99u, 5f));
            DungeonPlayer.Tap(rArea.Btn_Single.transform, null);
            Assert.True(GameClient.RunUntil(() => NGUI_PageController_Dungeon.This != null && NGUI_PageController_Dungeon.This.IsReady, 30f));
            Assert.Equal(99u, DungeonPlayer.Simulation.Area.AreaIndex);

            // The hero fells the target unit: its team's points are its account's combat points (ZTOC_ABILITY_CP), which
            // the ranking shows back in town. The boxes (the welcome, the won match) are closed on the way.
            DungeonPlayer.Tap(DungeonArenaListTests.Open<View_MessageBox>(), "OnClick_Close");
            Assert.True(GameClient.RunUntil(() => DungeonPlayer.Mobs().Count == 3, 10f));
            ION.Simulation.CClientActor rTarget = DungeonPlayer.Mobs().Single(m => m.KindIndex == DungeonPlayer.Simulation.Area.PvpTargetUnitIndex);
            DungeonPlayer.Kill(new System.Collections.Generic.List<ION.Simulation.CClientActor> { rTarget });
            Assert.True(GameClient.RunUntil(() => DungeonPlayer.Simulation.Land.Cp.Current > 0 && DungeonPlayer.Simulation.Land.Cp.Current == PVPManager.This.TeamPoints[0], 5f));
            DungeonPlayer.Tap(DungeonArenaListTests.Open<View_MessageBox>(), "OnClick_Close");
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + DungeonPlayer.Page + "/Dlg_DungeonMain/View_Dungeon_LeftButtons OnClick_Return", PlayerLoop.RunFrames));
            Assert.True(GameClient.RunUntil(() => DungeonPlayer.Shown<View_MB_ThreeButton>() != null, 5f));
            DungeonPlayer.Tap(DungeonPlayer.Shown<View_MB_ThreeButton>(), "OnClick_Btn1");
            Assert.True(GameClient.RunUntil(() => NGUI_Main.Instance.PageController is NGUI_PageController_Town && GameClient.Shown(WorldMapTests.MenuBar), 30f));
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + WorldMapTests.MenuBar + " OnClick_Arena", PlayerLoop.RunFrames));
            // The ranking's card of the account (the web's answer) shows the raised points.
            Assert.True(GameClient.RunUntil(() => (rRanking = DungeonPlayer.Shown<View_ArenaRanking>()) != null
                && rRanking.Grid_Ranking.GetComponentsInChildren<Unit_ArenaRank>().Select(c => c.textPoint.text).SequenceEqual(new[] { DungeonPlayer.Simulation.Land.Cp.Current + " CP" }), 5f));
        }
    }
}
