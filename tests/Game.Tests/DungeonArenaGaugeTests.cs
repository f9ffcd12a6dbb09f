using System.Collections.Generic;
using System.Linq;
using ION.Simulation;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The hero's HUD in the dungeon's main dialog (View_Dungeon_HeroInfo): in an arena it swaps the experience gauge for the
    /// arena's (PVP_GaugeMgr), its team's share of the teams' points (ZTOC_PVP_INFO, half before any) and the land's CP, and
    /// the plates there are the arena's (View_NameCard_PvP, with the LP gauge and the kills).
    /// </summary>
    public class DungeonArenaGaugeTests
    {
        [Fact]
        public void TheArenasGaugeShowsTheHerosTeamsShareAndItsCpOnArenaPlates()
        {
            PatchStart.EnterTown();
            DungeonPlayer.Tap(WorldMapTests.Open(), "OnClick_Arena");
            View_WorldMap_Normal rArea = null;
            Assert.True(GameClient.RunUntil(() => (rArea = DungeonPlayer.Shown<View_WorldMap_Normal>()) != null && rArea.FieldUI.AreaIndex == 99u, 5f));
            DungeonPlayer.Tap(rArea.Btn_Single.transform, null);
            Assert.True(GameClient.RunUntil(() => NGUI_PageController_Dungeon.This != null && NGUI_PageController_Dungeon.This.IsReady, 30f));
            DungeonPlayer.Tap(DungeonArenaListTests.Open<View_MessageBox>(), "OnClick_Close");

            View_Dungeon_HeroInfo rInfo = DungeonArenaListTests.Open<View_Dungeon_HeroInfo>();
            Assert.True(GameClient.RunUntil(() => PVP_GaugeMgr.This == rInfo.pvpMgr && rInfo.pvpMgr.gameObject.activeInHierarchy
                && !rInfo.expGauge.gameObject.activeInHierarchy && PVPManager.This.TeamCount == 2, 10f));
            Assert.Equal(0.5f, rInfo.pvpMgr.pvpSlider.sliderValue);
            Assert.Equal(DungeonPlayer.Simulation.Hero.Level.ToString(), rInfo.textLevel.text);

            // The hero's team fells the target alone: all the points are its, and the win's points are the CP shown.
            Assert.True(GameClient.RunUntil(() => DungeonPlayer.Mobs().Count == 3, 10f));
            CClientActor rTarget = DungeonPlayer.Mobs().Single(m => m.KindIndex == DungeonPlayer.Simulation.Area.PvpTargetUnitIndex);
            DungeonPlayer.Kill(new List<CClientActor> { rTarget });
            Assert.True(GameClient.RunUntil(() => rInfo.pvpMgr.pvpSlider.sliderValue == 1f && DungeonPlayer.Simulation.Land.Cp.Current > 0
                && rInfo.pvpMgr.textCP.text == UIHelper.MoneyNumber(DungeonPlayer.Simulation.Land.Cp.Current), 5f));
            Assert.True(rInfo.pvpMgr.RedObject.activeInHierarchy);

            View_NameCard[] aPlate = Object.FindObjectsOfType<View_NameCard>().Where(c => c.gameObject.activeInHierarchy).ToArray();
            Assert.NotEmpty(aPlate);
            Assert.All(aPlate, c => Assert.IsType<View_NameCard_PvP>(c));
        }
    }
}
