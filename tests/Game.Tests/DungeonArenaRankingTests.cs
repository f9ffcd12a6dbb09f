using System.Linq;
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
}
