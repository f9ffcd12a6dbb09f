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

        private static T Open<T>() where T : Component
        {
            T rView = null;
            Assert.True(GameClient.RunUntil(() => (rView = Object.FindObjectsOfType<T>().FirstOrDefault(r => r.gameObject.activeInHierarchy)) != null, 5f), typeof(T).Name + " is not open; box " + Mgr_EventBox.CurrentBoxID);
            PlayerLoop.RunFrames(3);
            return rView;
        }

        private static GameFacility Facility(CClientUnit rUnit)
        {
            return ION_ObjectManager.FindObject(rUnit.Snapshot).GetComponent<GameFacility>();
        }

        /// <summary>The shop's buy tap (GUIController_TownPage.OnClick_BuyUnit), the facility dragged to free
        /// tiles, the build menu's OK; then its accelerate in the status bar and the popup's tap.</summary>
        private static CClientUnit BuildArena()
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
            DungeonPlayer.Tap(rMenu, "OnClick_Ok");
            CClientUnit rUnit = null;
            Assert.True(GameClient.RunUntil(() => (rUnit = Land.UnitInventory.IterateContent().OfType<CClientUnit>().FirstOrDefault(r => r.ItemIndex == 5007)) != null, 5f));

            NGUI_Main.Instance.PageController.OnClick_Facility(Facility(rUnit));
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
            // No download option names the arena open (the start here fetches none): the client's own box.
            NGUI_Main.Instance.PageController.OnClick_Facility(Facility(rArena));
            Assert.True(GameClient.RunUntil(() => Open<View_MessageBox>().Text_Message.text == UIHelper.STR(410010036u), 5f));
            Assert.Null(Object.FindObjectsOfType<View_ArenaList>().FirstOrDefault());
            DungeonPlayer.Tap(Open<View_MessageBox>(), "OnClick_Close");
        }
    }
}
