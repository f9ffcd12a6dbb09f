using System.Collections.Generic;
using System.Linq;
using ION.Rule;
using ION.Simulation;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The arena building (5007) bought from the shop's tap and set on free tiles through the build menu,
    /// finished with gems, then tapped: while the download option (DownLoadOptionTable.IsPvPActive) keeps the arena
    /// shut, the client's own box instead of the list of its areas (View_ArenaList).
    /// </summary>
    public class DungeonArenaListTests
    {
        private static CClientSimulationComponent Simulation { get { return CClientSimulationComponent.Instance; } }
        private static CClientLand Land { get { return Simulation.Land; } }

        public static T Open<T>() where T : Component
        {
            T rView = null;
            Assert.True(GameClient.RunUntil(() => (rView = Object.FindObjectsOfType<T>().FirstOrDefault(r => r.gameObject.activeInHierarchy)) != null, 5f), typeof(T).Name + " is not open; box " + Mgr_EventBox.CurrentBoxID);
            PlayerLoop.RunFrames(3);
            return rView;
        }

        public static GameFacility Facility(CClientUnit rUnit)
        {
            return ION_ObjectManager.FindObject(rUnit.Snapshot).GetComponent<GameFacility>();
        }

        /// <summary>The shop's buy tap (GUIController_TownPage.OnClick_BuyUnit), the facility dragged to free
        /// tiles, the build menu's OK; then its accelerate in the status bar and the popup's tap.</summary>
        public static CClientUnit BuildArena()
        {
            GameClient.EnterTown();
            Assert.True(GameClient.RunUntil(() => !Mgr_Gaugebar.instance.IsExistGaugebar(), 5f));
            Assert.True(Simulation.SendCheatMoney(10 - Land.Money.Gem, 1000 - Land.Money.Gold));
            Assert.True(GameClient.RunUntil(() => Land.Money.Gold == 1000 && Land.Money.Gem == 10, 5f));
            GUIController_TownPage.This.OnClick_BuyUnit(5007, MONEY_TYPE.MONEY_GOLD);
            View_BuildMenu rMenu = Open<View_BuildMenu>();
            GameFacility rFacility = rMenu.TargetObject.GetComponent<GameFacility>();
            bool bPlaced = false;
            for (int z = 1; z < 30 && !bPlaced; z++)
            {
                for (int x = 1; x < 30 && !bPlaced; x++)
                {
                    List<int> ltTile = new List<int>();
                    bPlaced = GameMain.TileMap.SetPlacement(new Vector3(x, 0f, z), ref rFacility, ref ltTile, false);
                }
            }
            Assert.True(bPlaced);
            rFacility.IsPlaceable = true;
            DungeonPlayer.Tap(rMenu.Btn_OK, "");
            CClientUnit rUnit = null;
            Assert.True(GameClient.RunUntil(() => (rUnit = Land.UnitInventory.IterateContent().OfType<CClientUnit>().FirstOrDefault(r => r.ItemIndex == 5007)) != null, 5f));

            ItemJobTests.TapFacility(Facility(rUnit));
            DungeonPlayer.Tap(Open<View_StatusBar_Progress>(), "OnClick_Accelerating");
            DungeonPlayer.Tap(Open<View_MB_OkCancel_Price>(), "OnClick_Ok");
            GameObject goFacility = Facility(rUnit).gameObject;
            UnitPopupMenu rPopup = null;
            Assert.True(GameClient.RunUntil(() => (rPopup = Object.FindObjectsOfType<UnitPopupMenu>().FirstOrDefault(r => r.TargetObject == goFacility)) != null, 5f));
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + PlayerScene.PathOf(rPopup.gameObject), PlayerLoop.RunFrames));
            Assert.True(GameClient.RunUntil(() => rUnit.StateType == UNIT_STATE_TYPE.UST_COMPLETE && !Mgr_Gaugebar.instance.IsExistGaugebar(goFacility), 5f));
            return rUnit;
        }

        [Fact]
        public void TheArenaBuildingsTapWhileTheArenaIsShutShowsTheClientsBox()
        {
            CClientUnit rArena = BuildArena();
            // No download option names the arena open (the start from Main fetches none; the CDN's names it shut unless a test
            // sets it open): the client's own box.
            ItemJobTests.TapFacility(Facility(rArena));
            Assert.True(GameClient.RunUntil(() => Open<View_MessageBox>().Text_Message.text == UIHelper.STR(410010036u), 5f));
            Assert.Null(Object.FindObjectsOfType<View_ArenaList>().FirstOrDefault());
            DungeonPlayer.Tap(Open<View_MessageBox>(), "OnClick_Close");
        }

        public static void Touch(Component rTarget)
        {
            Assert.True(UICamera.Tap(rTarget.gameObject));
            PlayerLoop.RunFrames(1);
        }

        /// <summary>The list's area of that index (its item, which the list made from its prefab under its grid).</summary>
        public static ArenaListItem Item(View_ArenaList rView, uint idxArea)
        {
            return rView.m_ArenaListMgr.Grid_Arena.GetComponentsInChildren<ArenaListItem>().FirstOrDefault(r => r.AreaIndex == idxArea);
        }
    }

    /// <summary>
    /// With the arena open the arena building's tap opens the list of its areas (each arena series' areas, the arena
    /// work table's) beside the heroes' faces; the area tapped twice asks to go in, and the answer takes the chosen hero
    /// through the lobby and zone onto the dungeon page of the arena area, where the match is played to its result.
    /// </summary>
    public class DungeonArenaEnterTests
    {
        [Fact]
        public void TheArenaListShowsTheBuildingsAreasAndTheChosenOneTakesTheHeroIn()
        {
            PatchStart.EnterTown();
            Assert.True(DownLoadOptionTable.This.IsPvPActive);
            CClientUnit rArena = DungeonArenaListTests.BuildArena();
            CClientAvatar rHero = Simulation.Land.AvatarInventory.IterateContent().OfType<CClientAvatar>().First();
            ItemJobTests.TapFacility(DungeonArenaListTests.Facility(rArena));
            View_ArenaList rView = DungeonArenaListTests.Open<View_ArenaList>();
            ArenaListItem rItem = DungeonArenaListTests.Item(rView, 99);
            Assert.Equal("Arena", rItem.Text_ArenaName.text);
            Assert.Equal("Hill Arena", DungeonArenaListTests.Item(rView, 97).Text_ArenaName.text);

            // The first tap picks the area, the second asks to go in (the items stand side by side under the grid here, their
            // places are prefab content: one path names them all, so the item is touched by its object); the box's right button goes.
            DungeonArenaListTests.Touch(rItem);
            DungeonArenaListTests.Touch(rItem);
            int nEp = Simulation.Land.Ep.Current, nGem = Simulation.Land.Money.Gem;
            DungeonPlayer.Tap(DungeonArenaListTests.Open<View_MB_TwoButton>(), "OnClick_Right");
            Assert.True(GameClient.RunUntil(() => NGUI_PageController_Dungeon.This != null && NGUI_PageController_Dungeon.This.IsReady, 30f));
            // The entry takes the area's row of the arena work table (area 99: 1 energy, 1 gem).
            Assert.True(GameClient.RunUntil(() => Simulation.Land.Ep.Current == nEp - 1 && Simulation.Land.Money.Gem == nGem - 1, 5f));
            Assert.Equal(99u, Simulation.Area.AreaIndex);
            Assert.Equal(AREA_SORT_TYPE.RST_ARENA, Simulation.Area.SortType);
            Assert.True(Simulation.Hero.Self.IsSame(rHero.Self));
            // The page welcomes the hero to the arena's room by its name.
            Assert.True(GameClient.RunUntil(() => DungeonArenaListTests.Open<View_MessageBox>().Text_Message.text == UIHelper.STR(410040012u, "Arena", Simulation.Area.Self.Object), 5f));
            DungeonPlayer.Tap(DungeonArenaListTests.Open<View_MessageBox>(), "OnClick_Close");

            // The arena's mobs are there with the hero (it has no start); its target among them asks the zone for the match
            // (PvpInfoRequest), whose answer gives the arena manager its teams.
            Assert.True(GameClient.RunUntil(() => DungeonPlayer.Mobs().Count == 3, 10f));
            Assert.True(GameClient.RunUntil(() => PVPManager.This.TeamCount == 2, 10f));

            // The hero's blows fell the area's target unit: the hero's team wins, and the client's box says so.
            CClientActor rTarget = DungeonPlayer.Mobs().Single(m => m.KindIndex == Simulation.Area.PvpTargetUnitIndex);
            DungeonPlayer.Kill(new List<CClientActor> { rTarget });
            Assert.True(GameClient.RunUntil(() => DungeonArenaListTests.Open<View_MessageBox>().Text_Message.text == UIHelper.STR(417000002u), 5f));
        }

        private static CClientSimulationComponent Simulation { get { return CClientSimulationComponent.Instance; } }
    }

    /// <summary>
    /// An arena area takes only heroes of its series (the arena unit table's): the second area's series is of another kind
    /// than the fresh account's hero, so its double tap shows the client's box (View_ArenaList.CanEnterArena) and no
    /// hero leaves.
    /// </summary>
    public class DungeonArenaSeriesTests
    {
        [Fact]
        public void AnAreaOfAnotherSeriesShowsTheClientsBoxAndTheHeroStays()
        {
            PatchStart.EnterTown();
            Assert.True(DownLoadOptionTable.This.IsPvPActive);
            CClientUnit rArena = DungeonArenaListTests.BuildArena();
            ItemJobTests.TapFacility(DungeonArenaListTests.Facility(rArena));
            ArenaListItem rItem = DungeonArenaListTests.Item(DungeonArenaListTests.Open<View_ArenaList>(), 97);
            DungeonArenaListTests.Touch(rItem);
            DungeonArenaListTests.Touch(rItem);
            Assert.True(GameClient.RunUntil(() => DungeonArenaListTests.Open<View_MessageBox>().Text_Message.text == UIHelper.STR(410010035u), 5f));
            Assert.Null(DungeonPlayer.Shown<View_MB_TwoButton>());
            Assert.True(NGUI_Main.Instance.PageController is NGUI_PageController_Town);
            Assert.Null(CClientSimulationComponent.Instance.Area);
        }
    }
}
