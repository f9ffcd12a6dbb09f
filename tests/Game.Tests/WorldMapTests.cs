using System.Linq;
using ION.Rule;
using ION.Simulation;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The world map from the town's menu bar (View_TownMenuBar.OnClick_WorldMap): its areas come from the world map
    /// table (AddWorldmapObjectByTable), those of the land's exploration step open. A tap on an open area shows its
    /// scenario, or the area's own view when it has none; that view's enter button takes the hero in (Mgr_CallBack.DoGotoArea).
    /// </summary>
    public class WorldMapTests
    {
        public const string MenuBar = "UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_TownMain/TownMenuBar";

        internal static void TapWorldMap()
        {
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + MenuBar + " OnClick_WorldMap", PlayerLoop.RunFrames));
        }

        internal static View_WorldMap Open()
        {
            GameClient.EnterTown();
            TapWorldMap();
            Assert.True(GameClient.RunUntil(() => DungeonPlayer.Shown<View_WorldMap>() != null && DungeonPlayer.Shown<View_WorldMap>().IsStarted, 5f));
            return DungeonPlayer.Shown<View_WorldMap>();
        }

        private static WorldMap_Object Area(View_WorldMap rMap, uint idxArea)
        {
            return rMap.GetComponentsInChildren<WorldMap_Object>(true).Single(a => a.AreaIndex == idxArea);
        }

        /// <summary>The areas stand side by side under the map here (their places are the table's, one name for all), so the
        /// area is touched by its object, as the player's tap does; its button sends OnClick_WorldMapObject to the map.</summary>
        private static void TapArea(View_WorldMap rMap, uint idxArea)
        {
            Assert.True(UICamera.Tap(Area(rMap, idxArea).gameObject));
        }

        private static UI_UNIT_ID ViewShown(View_WorldMap rMap)
        {
            return rMap.GetView(rMap.CurrentViewIndex - 1).UnitID;
        }

        [Fact]
        public void AnOpenAreaShowsItsScenarioOrItsOwnViewWhoseEnterTakesTheHeroIn()
        {
            View_WorldMap rMap = Open();
            // The one hero goes straight to the map (no hero choice); the first step's areas are open, a field is shut to a tap.
            Assert.Equal(UI_UNIT_ID.View_WorldMap_Map, ViewShown(rMap));
            Assert.True(Area(rMap, 201).IsOpen && Area(rMap, 202).IsOpen);
            Assert.False(Area(rMap, 101).IsOpen);
            Assert.False(UICamera.Tap(Area(rMap, 101).gameObject));

            // Area 202 has a scenario: its view shows the area.
            TapArea(rMap, 202);
            Assert.Equal(UI_UNIT_ID.View_WorldMap_Scenario, ViewShown(rMap));
            View_WorldMap_Scenario rScenario = (View_WorldMap_Scenario)rMap.GetView(2);
            Assert.True(GameClient.RunUntil(() => rScenario.FieldUI.Text_FieldName.text == "Deep Cave", 2f));

            // Back to the map; area 201 has none: the area's own view (the fourth), whose enter button takes the hero in.
            DungeonPlayer.Tap(rMap, "OnClick_Back");
            Assert.Equal(UI_UNIT_ID.View_WorldMap_Map, ViewShown(rMap));
            TapArea(rMap, 201);
            Assert.Equal(4, rMap.CurrentViewIndex);
            View_WorldMap_Normal rArea = (View_WorldMap_Normal)rMap.GetView(3);
            Assert.Equal(201u, rArea.FieldUI.AreaIndex);
            // Four heroes may go in together: the party's button.
            Assert.False(rArea.Btn_Single.activeSelf);
            DungeonPlayer.Tap(rArea.Btn_Multi.transform, null);
            Assert.True(GameClient.RunUntil(() => NGUI_PageController_Dungeon.This != null && NGUI_PageController_Dungeon.This.IsReady, 30f));
            Assert.Equal(201u, DungeonPlayer.Simulation.Area.AreaIndex);
        }
    }

    /// <summary>
    /// The map's back button (View_WorldMap.OnClick_Back) on the map itself closes the world map.
    /// </summary>
    public class WorldMapBackTests
    {
        [Fact]
        public void BackOnTheMapClosesIt()
        {
            View_WorldMap rMap = WorldMapTests.Open();
            MyUIUnitBase rDlg = rMap.ParentDlg;
            DungeonPlayer.Tap(rMap, "OnClick_Back");
            Assert.False(rDlg.IsShow);
            Assert.True(GameClient.RunUntil(() => DungeonPlayer.Shown<View_WorldMap>() == null, 2f));
        }
    }

    /// <summary>
    /// Without a hero the menu bar's world map button offers the hero choice in its box instead (410010003).
    /// </summary>
    public class WorldMapNoHeroTests
    {
        [Fact]
        public void WithoutAHeroTheMenuBarShowsItsBoxInsteadOfTheMap()
        {
            GameClient.EnterTown();
            CClientLand rLand = DungeonPlayer.Simulation.Land;
            // The account's one hero dismissed (as the hero screen sends it).
            CClientAvatar rHero = rLand.AvatarInventory.IterateContent().OfType<CClientAvatar>().Single();
            Assert.True(DungeonPlayer.Simulation.SendAvatarDismiss(rHero.Self));
            Assert.True(GameClient.RunUntil(() => rLand.AvatarInventory.IsEmptyContent(), 5f));
            // The town says the hero has gone in its box; closed.
            Assert.True(GameClient.RunUntil(() => DungeonPlayer.Box() is View_MessageBox.Config, 5f));
            Assert.Equal(string.Empty, PlayerScene.Execute("tap UIRoot/Dlg_MessageBox/View_MessageBox OnClick_Close", PlayerLoop.RunFrames));
            WorldMapTests.TapWorldMap();
            Assert.True(GameClient.RunUntil(() => DungeonPlayer.Box() is View_MB_Shortcut.Config, 5f));
            Assert.Equal(UIHelper.STR(410010003), ((View_MB_Shortcut.Config)DungeonPlayer.Box()).message);
            Assert.Null(DungeonPlayer.Shown<View_WorldMap>());
        }
    }
}
