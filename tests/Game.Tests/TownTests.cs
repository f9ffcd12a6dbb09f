using System.Collections.Generic;
using System.Linq;

using ION.Rule;
using ION.Simulation;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The town's jobs from the player's start (GameClient.EnterTown: a fresh guest in its own town),
    /// through the views the town's code opens (the build menu, the unit popups and their gauge bars,
    /// the extend dialog, the crop list), against the server stand-in; a facility is touched through the
    /// player's world tap (the camera's ray picks its collider).
    /// </summary>
    public class TownTests
    {
        private static CClientSimulationComponent Simulation { get { return CClientSimulationComponent.Instance; } }
        private static CClientLand Land { get { return Simulation.Land; } }

        private static void Tap(Component rView, string strFunction)
        {
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + PlayerScene.PathOf(rView.gameObject) + " " + strFunction, PlayerLoop.RunFrames));
        }

        /// <summary>The player's tap on a facility (the town's camera ray picks its model's collider).</summary>
        private static void TapFacility(CClientUnit rUnit)
        {
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + PlayerScene.PathOf(Facility(rUnit).gameObject), PlayerLoop.RunFrames));
            PlayerLoop.RunFrames(2);
        }

        /// <summary>The status bar the facility's tap opens: its accelerate button, confirmed in the price box.</summary>
        private static void Accelerate(CClientUnit rUnit)
        {
            CloseLevelUp();
            TapFacility(rUnit);
            Tap(Open<View_StatusBar_Progress>(), "OnClick_Accelerating");

            Tap(Open<View_MB_OkCancel_Price>(), "OnClick_Ok");
        }

        /// <summary>A building finished with gems and its popup tapped (its reward collected).</summary>
        private static CClientUnit Finish(CClientUnit rUnit)
        {
            Accelerate(rUnit);
            TapPopup(rUnit);
            Assert.True(GameClient.RunUntil(() => rUnit.StateType == UNIT_STATE_TYPE.UST_COMPLETE, 5f));
            return rUnit;
        }

        /// <summary>The popup the land's tick puts over a facility, tapped; its gauge bar runs out.</summary>
        private static void TapPopup(CClientUnit rUnit)
        {
            GameObject goFacility = Facility(rUnit).gameObject;
            UnitPopupMenu rPopup = null;
            Assert.True(GameClient.RunUntil(() => (rPopup = Object.FindObjectsOfType<UnitPopupMenu>().FirstOrDefault(r => r.TargetObject == goFacility)) != null, 5f), "no popup over " + goFacility.name);
            Assert.Equal(string.Empty, PlayerScene.Execute("tap " + PlayerScene.PathOf(rPopup.gameObject), PlayerLoop.RunFrames));
            Assert.True(GameClient.RunUntil(() => !Mgr_Gaugebar.instance.IsExistGaugebar(goFacility), 5f));
        }

        private static T Open<T>() where T : Component
        {
            T rView = null;
            Assert.True(GameClient.RunUntil(() => (rView = Object.FindObjectsOfType<T>().FirstOrDefault(r => r.gameObject.activeInHierarchy)) != null, 5f), typeof(T).Name + " is not open; box " + Mgr_EventBox.CurrentBoxID);
            // The view shows on the frames after it is made (MyUIUnitBase.SetShow's deferred Show).
            PlayerLoop.RunFrames(3);
            return rView;
        }

        private static List<CClientUnit> Units(uint idxItem)
        {
            return Land.UnitInventory.IterateContent().OfType<CClientUnit>().Where(r => r.ItemIndex == idxItem).ToList();
        }

        private static GameFacility Facility(CClientUnit rUnit)
        {
            return ION_ObjectManager.FindObject(rUnit.Snapshot).GetComponent<GameFacility>();
        }

        /// <summary>The player drags the facility over the land (ElpisCommandController.UpdateControl's
        /// TileMap.SetPlacement each frame) until it stands on free tiles.</summary>
        private static void DragToFreeTiles(GameFacility rFacility)
        {
            DragToFreeTiles(rFacility, new Vector3(-1f, 0f, -1f));
        }

        private static void DragToFreeTiles(GameFacility rFacility, Vector3 vExcept)
        {
            for (int z = 1; z < 30; z++)
            {
                for (int x = 1; x < 30; x++)
                {
                    List<int> ltTile = new List<int>();
                    if (GameMain.TileMap.SetPlacement(new Vector3(x, 0f, z), ref rFacility, ref ltTile, false) && rFacility.transform.position != vExcept)
                    {
                        rFacility.IsPlaceable = true;
                        return;
                    }
                }
            }
            Assert.Fail("no free tiles left for " + rFacility.name);
        }

        /// <summary>The town from the player's start, with no gauge bar of an earlier test still running (a
        /// rebuild's gauge opens the main dialog when it runs out, closing whatever is open then).</summary>
        private static void EnterTown()
        {
            GameClient.EnterTown();
            Assert.True(GameClient.RunUntil(() => !Mgr_Gaugebar.instance.IsExistGaugebar(), 5f));
            CloseLevelUp();
        }

        /// <summary>A reward that filled the land's experience shows the level-up popup (and holds the
        /// client's other boxes back until it goes): the player closes it.</summary>
        private static void CloseLevelUp()
        {
            if (Mgr_EventBox.CurrentBoxID == UI_UNIT_ID.Dlg_Popup)
            {
                Tap(Open<View_Popup_LandLevelup>(), "OnClick_Close");
                Assert.True(GameClient.RunUntil(() => Mgr_EventBox.CurrentBoxID != UI_UNIT_ID.Dlg_Popup, 5f));
            }
        }

        /// <summary>Cheat money (the client's own request) so a test starts from a known purse.</summary>
        private static void Purse(int nGold, int nGem)
        {
            // A reply of the last test (a reward) may still be on its way: then the offset is sent again.
            for (int i = 0; i < 3 && !(Land.Money.Gold == nGold && Land.Money.Gem == nGem); i++)
            {
                Assert.True(Simulation.SendCheatMoney(nGem - Land.Money.Gem, nGold - Land.Money.Gold));
                GameClient.RunUntil(() => Land.Money.Gold == nGold && Land.Money.Gem == nGem, 3f);
            }
            Assert.Equal(nGold, Land.Money.Gold);
            Assert.Equal(nGem, Land.Money.Gem);
        }

        /// <summary>The shop's buy tap on a facility (View_ShopItems.OnClick_BuyItem calls the town
        /// controller's OnClick_BuyUnit), then the build menu the controller opens over the new facility.</summary>
        private static View_BuildMenu Buy(uint idxItem)
        {
            GUIController_TownPage.This.OnClick_BuyUnit(idxItem, MONEY_TYPE.MONEY_GOLD);
            return Open<View_BuildMenu>();
        }

        private static CClientUnit Build(uint idxItem)
        {
            HashSet<uint> setBefore = new HashSet<uint>(Units(idxItem).Select(r => r.Self.Object));
            View_BuildMenu rMenu = Buy(idxItem);
            DragToFreeTiles(rMenu.TargetObject.GetComponent<GameFacility>());
            Tap(rMenu.Btn_OK, "");
            CClientUnit rUnit = null;
            Assert.True(GameClient.RunUntil(() => (rUnit = Units(idxItem).FirstOrDefault(r => !setBefore.Contains(r.Self.Object))) != null, 5f));
            return rUnit;
        }

        [Fact]
        public void BuildTwoFacilitiesFromTheBuildMenu()
        {
            EnterTown();
            Purse(1000, 10);
            View_TownInfoBar rBar = Open<View_TownInfoBar>();

            CClientUnit rProduce = Build(40003);
            CClientUnit rForge = Build(5004);

            Assert.Equal(1000 - 200 - 300, Land.Money.Gold);
            Assert.True(GameClient.RunUntil(() => rBar.textGold.text == "500", 5f), rBar.textGold.text);
            Assert.NotNull(Facility(rProduce));
            Assert.NotEqual(rProduce.Location.X * 100 + rProduce.Location.Z, rForge.Location.X * 100 + rForge.Location.Z);
        }

        [Fact]
        public void OnATakenTileTheOkIsOffTillTheBuildingIsMovedAndWithoutTheGoldItSendsNothing()
        {
            EnterTown();
            Purse(1000, 10);
            CClientUnit rHall = Land.UnitInventory.IterateContent().OfType<CClientUnit>().First();
            int nUnit = Land.UnitInventory.SizeContent();

            // Over the town hall the menu's OK is off (the screen says so), its tap is refused and the menu stays.
            View_BuildMenu rMenu = Buy(40003);
            GameFacility rNew = rMenu.TargetObject.GetComponent<GameFacility>();
            List<int> ltTile = new List<int>();
            rNew.IsPlaceable = GameMain.TileMap.SetPlacement(Facility(rHall).transform.position, ref rNew, ref ltTile, false);
            Assert.False(rNew.IsPlaceable);
            string strOk = PlayerScene.PathOf(rMenu.Btn_OK.gameObject);
            Assert.Contains(strOk + " (off)\n", PlayerScene.Screen());
            Assert.Equal(strOk + " can't be touched\n", PlayerScene.Execute("tap " + strOk, PlayerLoop.RunFrames));
            Assert.True(ION.Network.CClientNetworkComponent.Instance.WebManager.IsEmptyDocument());
            Assert.True(rMenu.gameObject.activeInHierarchy);

            // Moved onto free tiles, OK is on and builds it.
            DragToFreeTiles(rNew);
            Tap(rMenu.Btn_OK, "");
            Assert.True(GameClient.RunUntil(() => Land.UnitInventory.SizeContent() == nUnit + 1, 5f));

            // On free tiles but 50 gold short of the price: nothing is sent.
            Purse(150, 10);
            rMenu = Buy(40003);
            GameObject goSecond = rMenu.TargetObject;
            DragToFreeTiles(rMenu.TargetObject.GetComponent<GameFacility>());
            Tap(rMenu.Btn_OK, "");
            GameClient.RunUntil(() => false, 1f);
            Assert.Equal(nUnit + 1, Land.UnitInventory.SizeContent());
            Assert.Equal(150, Land.Money.Gold);
            // The refused OK took the menu away and left the building picked, in front of the town's
            // facilities (it would catch the later tests' taps): it is put away as the menu's cancel does.
            ElpisCommandController.ElpisCommandControl.UnitPlacing_CANCEL(goSecond);
        }
    
        /// <summary>A bought building dragged past the land's edge (the player's drag: the ray of its last point
        /// misses the land) stays where the land last was under the pointer.</summary>
        [Fact]
        public void ABoughtBuildingDraggedOffTheLandStaysOnIt()
        {
            EnterTown();
            Purse(1000, 10);
            View_BuildMenu rMenu = Buy(40003);
            GameObject goNew = rMenu.TargetObject;
            Assert.Equal(string.Empty, PlayerScene.Execute("drag " + PlayerScene.PathOf(goNew) + " 206 260", PlayerLoop.RunFrames));
            PlayerLoop.RunFrames(3);
            Vector3 vFrom = goNew.transform.position;
            Assert.NotEqual(Vector3.zero, vFrom);
            Assert.Equal(string.Empty, PlayerScene.Execute("drag " + PlayerScene.PathOf(goNew) + " 50000 50000", PlayerLoop.RunFrames));
            PlayerLoop.RunFrames(3);
            Assert.Equal(vFrom, goNew.transform.position);
            Tap(rMenu, "OnClick_Cancel");
        }

        /// <summary>The press on a facility in the redesign reaches ElpisCommandController.OnPickFacility
        /// through a ray the stand-in can't cast: the test calls it (it frees the tiles and opens the edit menu).</summary>
        private static View_BuildMenu Pick(GameFacility rFacility)
        {
            typeof(ElpisCommandController).GetMethod("OnPickFacility", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(ElpisCommandController.ElpisCommandControl, new object[] { rFacility });
            return Open<View_BuildMenu>();
        }

        [Fact]
        public void MoveTwoFacilitiesAndTurnOneInTheRedesign()
        {
            EnterTown();
            Purse(1000, 10);
            CClientUnit rProduce = Build(40003), rForge = Build(5004);
            UNIT_ROTATE_TYPE eProduce = rProduce.RotateType, eForge = rForge.RotateType;
            Tap(Open<View_TownMenuBar>(), "OpenRedesign");
            Assert.True(GameMain.This.PlaceEditMode);

            foreach (CClientUnit rUnit in new[] { rProduce, rForge })
            {
                GameFacility rFacility = Facility(rUnit);
                Vector3 vFrom = rFacility.transform.position;
                View_BuildMenu rMenu = Pick(rFacility);
                DragToFreeTiles(rFacility, vFrom);
                if (rUnit == rForge)
                {
                    Tap(rMenu.Btn_Rotate, "");
                }
                Tap(rMenu.Btn_OK, "");
                Vector3 vTo = rFacility.transform.position;
                Assert.True(GameClient.RunUntil(() => rUnit.Location.X == vTo.x && rUnit.Location.Z == vTo.z, 5f), rUnit.Location.X + "," + rUnit.Location.Z);
            }
            Assert.Equal(eProduce, rProduce.RotateType);
            Assert.NotEqual(eForge, rForge.RotateType);

            Tap(Open<View_Redegin>(), "OnClick_Redegin");
            Assert.False(GameMain.This.PlaceEditMode);
        }
    
        /// <summary>
        /// A finished build's reward is its build reward row: the Workshop and the Forge have none and give
        /// nothing; the Wheat Field (finished once placed) gives its 5 exp and no gold.
        /// </summary>
        [Fact]
        public void FinishTwoFacilitiesWithGemsAndCollectWhatTheyYield()
        {
            EnterTown();
            Purse(1000, 10);
            View_TownInfoBar rBar = Open<View_TownInfoBar>();
            foreach (uint idxItem in new uint[] { 40003, 5004 })
            {
                CClientUnit rUnit = Build(idxItem);
                int nGem = Land.Money.Gem;
                Accelerate(rUnit);
                Assert.True(GameClient.RunUntil(() => Land.Money.Gem == nGem - 1, 5f));

                TapPopup(rUnit);
                Assert.True(GameClient.RunUntil(() => rUnit.StateType == UNIT_STATE_TYPE.UST_COMPLETE, 5f));
            }
            int nXp = Land.Xp.Current;
            Build(5002);
            // The shop offers the next field at once (GUIController_TownPage.OnUnitBuildByShop): the player cancels it.
            Tap(Open<View_BuildMenu>(), "OnClick_Cancel");
            Assert.True(GameClient.RunUntil(() => Land.Xp.Current == nXp + 5, 5f));
            Assert.Equal(1000 - 200 - 300 - 50, Land.Money.Gold);
            Assert.True(GameClient.RunUntil(() => rBar.textGold.text == Land.Money.Gold.ToString(), 5f), rBar.textGold.text);
        }
    
        [Fact]
        public void SellOneFacilityRecallAnotherAndRebuildItFromStorage()
        {
            EnterTown();
            Purse(1000, 10);
            CClientUnit rSold = Finish(Build(40003)), rRecalled = Finish(Build(5004));
            Tap(Open<View_TownMenuBar>(), "OpenRedesign");

            // The edit menu's sell, confirmed in the box; the sale goes when its gauge runs out (the builds' rewards are in first).
            GameClient.RunUntil(() => false, 0.5f);
            int nGold = Land.Money.Gold;
            View_BuildMenu rMenu = Pick(Facility(rSold));
            Assert.True(rMenu.IsSale);
            Tap(rMenu.Btn_Sell, "");
            Tap(Open<View_MB_TwoButton>(), "OnClick_Right");
            Assert.True(GameClient.RunUntil(() => !Land.UnitInventory.IsExistContent(rSold.Self), 5f));
            Assert.Equal(nGold + 200, Land.Money.Gold);

            // The edit menu's recall: the facility goes back to storage as its item.
            Tap(Pick(Facility(rRecalled)).Btn_Recall, "");
            CClientItem rItem = null;
            Assert.True(GameClient.RunUntil(() => (rItem = Land.ItemInventory.IterateContent().OfType<CClientItem>().FirstOrDefault(r => r.ItemIndex == 5004)) != null, 5f));
            Assert.False(Land.UnitInventory.IsExistContent(rRecalled.Self));
            Tap(Open<View_Redegin>(), "OnClick_Redegin");

            // Its use from the hero screen's item tab (the menu's inventory) opens the build menu over it; placed and
            // confirmed, it stands again, finished.
            HashSet<uint> setBefore = new HashSet<uint>(Units(5004).Select(r => r.Self.Object));
            Tap(Open<View_TownMenuBar>(), "OnClick_OpenInven");
            Tap(Open<View_NewHeroUI>().transform.Find("Tab2"), "");
            View_NewHeroUI_Item rTab = Open<View_NewHeroUI_Item>();
            ItemUnit_Simulation rIcon = null;
            Assert.True(GameClient.RunUntil(() => (rIcon = rTab.GetComponentsInChildren<ItemUnit_Simulation>().FirstOrDefault(u => u.ItemID.Object == rItem.Self.Object)) != null, 5f));
            Assert.True(UICamera.Tap(rIcon.gameObject));
            Tap(rTab, "OnClick_Use");
            rMenu = Open<View_BuildMenu>();
            DragToFreeTiles(rMenu.TargetObject.GetComponent<GameFacility>());
            Tap(rMenu.Btn_OK, "");
            CClientUnit rBack = null;
            Assert.True(GameClient.RunUntil(() => (rBack = Units(5004).FirstOrDefault(r => !setBefore.Contains(r.Self.Object))) != null, 5f));
            Assert.Equal(UNIT_STATE_TYPE.UST_COMPLETE, rBack.StateType);
            Assert.False(Land.ItemInventory.IsExistContent(rItem.Self));
        }
    
        /// <summary>
        /// The shop's house or field item (View_ShopItems.OnClick_BuyItem) calls the town controller's
        /// OnClick_Upgrade: a gauge bar over each such facility (the land's one house, not the town
        /// hall), and when it runs out the upgrade starts for the next unit's gold; gems from its
        /// status bar hurry it, and its popup's gauge ends it.
        /// </summary>
        [Fact]
        public void UpgradeTheHouseAndAFieldWithGems()
        {
            EnterTown();
            Purse(1000, 10);
            CClientUnit rField = Finish(Build(5005));
            CClientUnit rHouse = Units(5001).Single();
            CClientUnit rHall = Units(5009).Single();
            foreach (CClientUnit rUnit in new[] { rHouse, rField })
            {
                int nLevel = rUnit.Level, nGem = Land.Money.Gem;
                GUIController_TownPage.This.OnClick_Upgrade(rUnit.RoleType);
                Assert.True(GameClient.RunUntil(() => rUnit.StateType == UNIT_STATE_TYPE.UST_UPGRADE, 5f));

                Accelerate(rUnit);
                Assert.True(GameClient.RunUntil(() => Land.Money.Gem == nGem - 1, 5f));
                TapPopup(rUnit);
                Assert.True(GameClient.RunUntil(() => rUnit.Level == nLevel + 1, 5f));
                Assert.Equal(UNIT_STATE_TYPE.UST_COMPLETE, rUnit.StateType);
            }
            // The hall is no house: neither upgraded (nor paid for) nor turned into one.
            Assert.Equal(5009u, rHall.ItemIndex);
            Assert.Equal(UNIT_STATE_TYPE.UST_COMPLETE, rHall.StateType);
            // The one house, counted at the start, is counted once still after its upgrade's reward.
            int nHouses = 0;
            Assert.True(Land.UnitInventory.LookupGroup(5001, ref nHouses));
            Assert.Equal(1, nHouses);
        }
    
        private static void Energy(int nEp)
        {
            Assert.True(Simulation.SendCheatEnergy(nEp));
            Assert.True(GameClient.RunUntil(() => Land.Ep.Current == nEp, 5f));
        }

        /// <summary>The farm's tap opens its crop list; its row of the work. The rows share a name, so
        /// the test touches the row itself (UICamera.Tap, what the player's tap command does).</summary>
        private static CropList_Item CropRow(CClientUnit rFarm, uint idxWork)
        {
            TapFacility(rFarm);
            Open<View_CropList>();
            CropList_Item rCrop = null;
            Assert.True(GameClient.RunUntil(() => (rCrop = Object.FindObjectsOfType<CropList_Item>().FirstOrDefault(r => r.WorkIndex == idxWork)) != null, 5f));
            return rCrop;
        }

        /// <summary>
        /// The farm's tap opens its crop list (UIOpenHelper.OpenDlgByUnit_Force); a crop's tap plants it
        /// when its gauge runs out (the cost, then the produce) for its row's energy and gold; gems from
        /// the work's status bar ripen it, and the popup's gauge harvests it for the work reward's
        /// gold and land experience.
        /// </summary>
        [Fact]
        public void PlantTwoCropsOnTheFarmAndHarvestThem()
        {
            EnterTown();
            Purse(1000, 10);
            CClientUnit rFarm = Units(5002).First();
            foreach (uint idxWork in new uint[] { 1, 4 })
            {
                ION.Share.CFarmingWork rFarming = null;
                ION.Share.CWorkReward rReward = null;
                Assert.True(UITableHelper.instance.FarmingWorkTable.LookupData(idxWork, ref rFarming) && UITableHelper.instance.WorkRewardTable.LookupData(idxWork, ref rReward));
                Energy(Land.Ep.Maximum);
                int nEp = Land.Ep.Current, nGold = Land.Money.Gold, nXp = Land.Xp.Current;
                Assert.True(UICamera.Tap(CropRow(rFarm, idxWork).gameObject));
                CClientWork rWork = null;
                Assert.True(GameClient.RunUntil(() => UIHelper.LookupWork(rFarm, ref rWork) && rWork.WorkIndex == idxWork, 5f));
                Assert.Equal(nEp - rFarming.Ep, Land.Ep.Current);
                Assert.Equal(nGold - rFarming.BuyPrice.Gold, Land.Money.Gold);

                // The growing crop's tap plays its work sound (the work sound table's row): no error.
                Assert.Empty(GameClient.Errors(() => TapFacility(rFarm)));
                Tap(Open<View_StatusBar_Progress>(), "OnClick_Accelerating");
                Tap(Open<View_MB_OkCancel_Price>(), "OnClick_Ok");
                nGold = Land.Money.Gold;
                TapPopup(rFarm);
                Assert.True(GameClient.RunUntil(() => !Land.WorkInventory.IsExistContent(rWork.Self), 5f));
                Assert.Equal(nGold + rReward.Gold, Land.Money.Gold);
                Assert.Equal(nXp + rReward.Xp, Land.Xp.Current);
            }
        }
    
        [Fact]
        public void PlantingWithoutTheEnergyShowsTheClientsMessage()
        {
            EnterTown();
            CClientUnit rFarm = Units(5002).First();
            // Empty, the land asks for its charge at once (CClientLand.Update): a point, short of the crop's two.
            Assert.True(Simulation.SendCheatEnergy(0));
            Assert.True(GameClient.RunUntil(() => Land.Ep.Current == 1, 5f));
            Assert.True(UICamera.Tap(CropRow(rFarm, 4).gameObject));
            Assert.True(GameClient.RunUntil(() => Open<View_MessageBox>().Text_Message.text == UIHelper.STR(96u), 5f));
            PlayerLoop.RunFrames(60);
            CClientWork rWork = null;
            Assert.False(UIHelper.LookupWork(rFarm, ref rWork));
            Tap(Open<View_MessageBox>(), "OnClick_Close");
        }
    
        /// <summary>
        /// The shop's block item (View_ShopItems.OnClick_BuyItem) starts the town's extend mode
        /// (GUIController_TownPage.StartExtendMode): the expand cursor on the first block that can be
        /// had, and the extend dialog; its OK runs a gauge, then the cursor asks for the block. Twice,
        /// then at the land level's limit the client sends nothing.
        /// </summary>
        [Fact]
        public void ExtendTheLandTwiceThenTheClientStopsAtItsLimit()
        {
            EnterTown();
            Purse(1000, 10);
            for (int i = 0; i < 2; i++)
            {
                int nBlock = Land.BlockList.Count, nGold = Land.Money.Gold;
                GUIController_TownPage.This.StartExtendMode(5010, MONEY_TYPE.MONEY_GOLD);
                uint idxBlock = (uint)ElpisBaseLoad.ExpandCusor.CurDontBlockIndex;
                Tap(Open<Dlg_Extent>(), "OnClick_Ok");
                Assert.True(GameClient.RunUntil(() => Land.BlockList.Count == nBlock + 1, 5f));
                Assert.Contains(idxBlock, Land.BlockList);
                Assert.Equal(nGold - 300, Land.Money.Gold);
                Assert.False(GameMain.This.ExtendMode);
            }

            GUIController_TownPage.This.StartExtendMode(5010, MONEY_TYPE.MONEY_GOLD);
            Tap(Open<Dlg_Extent>(), "OnClick_Ok");
            Assert.True(GameClient.RunUntil(() => !ElpisBaseLoad.ExpandCusor.IsSending, 5f));
            Assert.True(ION.Network.CClientNetworkComponent.Instance.WebManager.IsEmptyDocument());
            Assert.Equal(4, Land.BlockList.Count);
        }
    
        /// <summary>A neighbour who has played once: a land like the player's own on the server.</summary>
        private static Server.CServerAccount Neighbour()
        {
            Server.CServerWorld rWorld = Server.Program.World;
            Server.CServerAccount rOwn = rWorld.LookupAccount(ION.CClientOption.Instance.AccountKey);
            Server.CServerAccount rOther = rWorld.CreateAccount(0, "Neighbour");
            lock (rWorld.SyncRoot)
            {
                rOther.idxKind = rOwn.idxKind;
                rOther.nLevel = rOwn.nLevel;
                rOther.ltBlock.AddRange(rOwn.ltBlock);
                foreach (Server.CServerUnit rUnit in rOwn.mapUnit.Values.Where(r => r.idxItem == 5009 || r.idxItem == 5001))
                {
                    Server.CServerUnit rCopy = new Server.CServerUnit { pkUnit = rWorld.NextKey(), idxItem = rUnit.idxItem, nLevel = rUnit.nLevel,
                        eStateType = rUnit.eStateType, fX = rUnit.fX, fY = rUnit.fY, fZ = rUnit.fZ, eRotateType = rUnit.eRotateType };
                    rOther.mapUnit[rCopy.pkUnit] = rCopy;
                }
            }
            return rOther;
        }

        /// <summary>
        /// A neighbour's town and back. A visit starts from the friend list's or the arena rank's
        /// confirm (SendFriendVisit, SendAvatarVisit), whose reply's handler sends SendLandEnter with the
        /// neighbour's key; a fresh guest has neither friends nor the arena, so the test sends that. The
        /// way back is the visited town's return button (Dlg_FriendTown.OnClick_Return), confirmed.
        /// </summary>
        [Fact]
        public void VisitANeighboursTownAndComeBack()
        {
            EnterTown();
            Server.CServerAccount rOther = Neighbour();
            uint pkOwn = Land.Self.Object;

            Assert.True(Simulation.SendLandEnter(rOther.pkAccount, rOther.strNickname));
            Assert.True(GameClient.RunUntil(() => NGUI_Main.Instance.PageController is NGUI_PageController_AnotherTown && Simulation.Land != null && Land.Self.Object == rOther.pkLand, 30f));
            Assert.True(GameClient.RunUntil(() => Object.FindObjectsOfType<GameFacility>().Any(r => r.SimulPlacementUnit != null && r.SimulPlacementUnit.ItemIndex == 5009), 30f));

            Tap(Open<Dlg_FriendTown>(), "OnClick_Return");
            Tap(Open<View_MB_TwoButton>(), "OnClick_Right");
            Assert.True(GameClient.RunUntil(() => NGUI_Main.Instance.PageController is NGUI_PageController_Town && Simulation.Land != null && Land.Self.Object == pkOwn, 30f));
            Assert.True(GameClient.RunUntil(() => GUIController_TownPage.This != null && Mgr_BuildMenu.instance != null, 30f));
        }
    
        /// <summary>
        /// A mastery hall, built and finished, stands idle until charged: the tap on it opens its
        /// status bar with the charge button. Without the gem the charge asks, the client's own box;
        /// with it, both halls run their period.
        /// </summary>
        [Fact]
        public void ChargeTwoMasteryHallsAfterTheClientRefusesWithoutTheGem()
        {
            EnterTown();
            Purse(1000, 2);
            CClientUnit rFirst = Finish(Build(5010)), rSecond = Finish(Build(5010));
            Assert.Equal(0, Land.Money.Gem);

            Assert.Equal(UNIT_STATE_TYPE.UST_RUN, rFirst.StateType);
            TapFacility(rFirst);
            View_StatusBar_RunType rBar = Open<View_StatusBar_RunType>();
            Assert.True(rBar.obj_GemButton.activeSelf);
            Tap(rBar, "OnClick_Accelerating");
            Assert.True(GameClient.RunUntil(() => Mgr_EventBox.CurrentBoxID == UI_UNIT_ID.Dlg_MessageBox, 5f));
            MyUIUnitBase rBox = null;
            Assert.True(DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_MessageBox, ref rBox));
            Assert.Equal(View_MessageBox.MB_Type.Shotcut, ((MBConfig)rBox.UserData).GetMBType());
            Tap(Open<View_MB_Shortcut>(), "OnClick_Close");

            Purse(1000, 2);
            foreach (CClientUnit rHall in new[] { rSecond, rFirst })
            {
                int nGem = Land.Money.Gem;
                TapFacility(rHall);
                rBar = Open<View_StatusBar_RunType>();
                Assert.True(rBar.obj_GemButton.activeSelf);
                Tap(rBar, "OnClick_Accelerating");
                Assert.True(GameClient.RunUntil(() => Land.Money.Gem == nGem - 1 && rHall.StatePercent < 100, 5f));
            }
        }
    
        /// <summary>
        /// The reward that fills the land's experience (the land five short of its next level on the
        /// server, the Wheat Field's 5) raises its level: the level-up popup shows it, and the player closes it.
        /// </summary>
        [Fact]
        public void ARewardThatFillsTheExperienceRaisesTheLandsLevel()
        {
            EnterTown();
            Purse(1000, 10);
            int nLevel = Land.Level;
            Server.CServerAccount rAccount = Server.Program.World.LookupAccount(ION.CClientOption.Instance.AccountKey);
            lock (Server.Program.World.SyncRoot) { rAccount.nXp = rAccount.nXpMaximum - 5; }

            Build(5002);
            Assert.True(GameClient.RunUntil(() => Land.Level == nLevel + 1, 5f));
            View_Popup_LandLevelup rPopup = Open<View_Popup_LandLevelup>();
            Assert.Equal("+ " + (nLevel + 1), rPopup.Text_Level.text);
            Tap(rPopup, "OnClick_Close");
            Assert.True(GameClient.RunUntil(() => !Mgr_EventBox.IsOpenedEventBox(), 5f));
            Tap(Open<View_BuildMenu>(), "OnClick_Cancel");
        }
    }
}
