using System;
using System.Collections.Generic;
using System.Linq;
using ION;
using ION.Math;
using ION.Rule;
using ION.Share;
using ION.Simulation;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The item jobs from the town the player's start path opens (GameClient), against the server
    /// stand-in. Items come from the client's own cheat request, facilities from the build
    /// menu's request; the jobs go through the views the town opens where their handlers run on
    /// placeholder prefabs, else through the client's own request the view would send.
    /// </summary>
    public class ItemJobTests
    {

        public static CClientSimulationComponent Simulation { get { return CClientSimulationComponent.Instance; } }
        public static CClientLand Land { get { return CClientSimulationComponent.Instance.Land; } }

        public ItemJobTests()
        {
            Enter();
        }

        public static NGUI_PageController_Town Enter()
        {
            return GameClient.EnterTown();
        }

        /// <summary>
        /// The storage view: the house's tap opens the house dialog (UIOpenHelper.OpenDlgByUnit_Force),
        /// whose card-style window shows its first tab, the storage.
        /// </summary>
        public static View_House_Items OpenStorage()
        {
            DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_House);
            CClientUnit rHouse = null;
            Assert.True(Land.LookupUnit(UNIT_ROLE_TYPE.URT_HOUSE, ref rHouse));
            Enter();
            TapFacility(FacilityOf(rHouse));
            OpenView<View_House_CardStyle>(UI_UNIT_ID.Dlg_House);
            return Open<View_House_Items>();
        }

        /// <summary>The item's kind tapped in the storage view's kind grid, then the item's icon: the view's item popup opens on it.</summary>
        public static ItemPopupDescriptionMgr_Inventory Pick(View_House_Items rView, CClientItem rItem)
        {
            Tap(PlayerScene.PathOf(rView.Grid_SelectPart.transform.Find(View_House_Items.GetItemKind(rItem).ToString()).gameObject), "");
            Inventory_ItemUnit rIcon = null;
            Wait(() => (rIcon = rView.GetComponentsInChildren<Inventory_ItemUnit>().FirstOrDefault(r => r.ItemID != null && r.ItemID.Object == rItem.Self.Object)) != null);
            GameClient.RunUntil(() => false, 0.2f);
            TapObject(rIcon.gameObject);
            ItemPopupDescriptionMgr_Inventory rPopup = rView.GetComponentInChildren<ItemPopupDescriptionMgr_Inventory>(true);
            Assert.True(rPopup.IsOpened);
            return rPopup;
        }

        public static void Wait(Func<bool> rCondition)
        {
            Assert.True(GameClient.RunUntil(rCondition, 5f), MessageBoxText());
        }

        public static List<CClientItem> Stored(uint idxItem)
        {
            return Land.ItemInventory.IterateContent().OfType<CClientItem>().Where(r => r.ItemIndex == idxItem).OrderBy(r => r.Self.Object).ToList();
        }

        public static int Count(uint idxItem)
        {
            return Stored(idxItem).Sum(r => r.Number);
        }

        /// <summary>The number of all stored items.</summary>
        public static int Number()
        {
            return Land.ItemInventory.IterateContent().OfType<CClientItem>().Sum(r => r.Number);
        }

        public static CClientItem Item(uint pkItem)
        {
            return Land.ItemInventory.IterateContent().OfType<CClientItem>().FirstOrDefault(r => r.Self.Object == pkItem);
        }

        /// <summary>New items of an index (the cheat request gives one a call): the ones that were not there before.</summary>
        public static List<CClientItem> Gain(uint idxItem, int nNumber)
        {
            HashSet<uint> setBefore = new HashSet<uint>(Stored(idxItem).Select(r => r.Self.Object));
            int nCount = Count(idxItem);
            for (int i = 0; i < nNumber; ++i) { Assert.True(Simulation.SendCheatItem(idxItem)); }
            Wait(() => Count(idxItem) == nCount + nNumber);
            return Stored(idxItem).Where(r => !setBefore.Contains(r.Self.Object)).ToList();
        }

        /// <summary>A finished facility of the index on the land: the build menu's request, then as the player
        /// finishes it: the status bar's accelerate confirmed in the price box, and the tap on its popup. One is
        /// built a land, later calls find it.</summary>
        public static GameFacility Facility(uint idxUnit, float fX)
        {
            CClientUnit rUnit = Land.UnitInventory.IterateContent().OfType<CClientUnit>().FirstOrDefault(r => r.ItemIndex == idxUnit);
            if (rUnit == null)
            {
                Assert.True(Simulation.SendUnitBuild(idxUnit, MONEY_TYPE.MONEY_GOLD, new CPoint3d(fX, 0f, 8f), UNIT_ROTATE_TYPE.ROTATE_NONE, 1));
                Wait(() => (rUnit = Land.UnitInventory.IterateContent().OfType<CClientUnit>().FirstOrDefault(r => r.ItemIndex == idxUnit)) != null);
                Accelerate(FacilityOf(rUnit));
                TapPopup(FacilityOf(rUnit));
                Wait(() => rUnit.StateType == UNIT_STATE_TYPE.UST_COMPLETE && ION.Network.CClientNetworkComponent.Instance.WebManager.IsEmptyDocument());
                GameClient.RunUntil(() => false, 0.3f);
            }
            return FacilityOf(rUnit);
        }

        public static GameFacility FacilityOf(CClientUnit rUnit)
        {
            GameFacility rFacility = null;
            Wait(() => (rFacility = UnityEngine.Object.FindObjectsOfType<GameFacility>().FirstOrDefault(r => r.SimulPlacementUnit == rUnit)) != null);
            return rFacility;
        }

        /// <summary>The facility's tap opens its status bar; its accelerate, confirmed in the price box.</summary>
        public static void Accelerate(GameFacility rFacility)
        {
            TapFacility(rFacility);
            Tap(PlayerScene.PathOf(Open<View_StatusBar_Progress>().gameObject), "OnClick_Accelerating");
            Tap(PlayerScene.PathOf(Open<View_MB_OkCancel_Price>().gameObject), "OnClick_Ok");
        }

        /// <summary>The popup the land's tick puts over a finished facility, tapped; its gauge bar runs out.</summary>
        public static void TapPopup(GameFacility rFacility)
        {
            UnitPopupMenu rPopup = null;
            Wait(() => (rPopup = UnityEngine.Object.FindObjectsOfType<UnitPopupMenu>().FirstOrDefault(r => r.TargetObject == rFacility.gameObject)) != null);
            Assert.Equal("", PlayerScene.Execute("tap " + PlayerScene.PathOf(rPopup.gameObject), PlayerLoop.RunFrames));
            Wait(() => !Mgr_Gaugebar.instance.IsExistGaugebar(rFacility.gameObject));
        }

        /// <summary>The player's tap on a facility (the town's camera ray picks its model's collider).</summary>
        public static void TapFacility(GameFacility rFacility)
        {
            Assert.Equal("", PlayerScene.Execute("tap " + PlayerScene.PathOf(rFacility.gameObject), PlayerLoop.RunFrames));
            PlayerLoop.RunFrames(2);
        }

        public static T Open<T>() where T : Component
        {
            T rView = null;
            Wait(() => (rView = UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(r => r.gameObject.activeInHierarchy)) != null);
            GameClient.RunUntil(() => false, 0.1f);
            return rView;
        }

        /// <summary>The touch on a list's icon (the icons are clones of one prefab and share a name, so no path tells them apart).</summary>
        public static void TapObject(GameObject rObject)
        {
            Assert.True(UICamera.Tap(rObject));
            PlayerLoop.RunFrames(1);
        }

        public static string Tap(string strPath, string strFunction)
        {
            return PlayerScene.Execute("tap " + strPath + " " + strFunction, PlayerLoop.RunFrames);
        }

        /// <summary>The text of the message boxes the client has open or queued.</summary>
        public static string MessageBoxText()
        {
            string strText = string.Empty;
            List<Mgr_EventBox.Config> ltQueued = new List<Mgr_EventBox.Config>();
            Mgr_EventBox.LookupQueueConfig(UI_UNIT_ID.Dlg_MessageBox, ref ltQueued);
            foreach (Mgr_EventBox.Config rConfig in ltQueued)
            {
                View_MessageBox.Config rBox = rConfig.UserData as View_MessageBox.Config;
                if (rBox != null) { strText += rBox.message + "\n"; }
            }
            foreach (View_MessageBox rBox in UnityEngine.Object.FindObjectsOfType<View_MessageBox>())
            {
                if (rBox.gameObject.activeInHierarchy && rBox.Text_Message != null) { strText += rBox.Text_Message.text + "\n"; }
            }
            return strText;
        }

        /// <summary>Closes the message box the client shows, as its button does.</summary>
        public static void CloseMessageBox()
        {
            if (GameClient.RunUntil(() => Mgr_EventBox.CurrentBoxID == UI_UNIT_ID.Dlg_MessageBox, 2f))
            {
                Tap("UIRoot/Dlg_MessageBox/View_MessageBox", "OnClick_Close");
                GameClient.RunUntil(() => !Mgr_EventBox.IsOpenedEventBox(), 2f);
            }
        }

        /// <summary>The view a prefab-view dialog shows, once it is up.</summary>
        public static T OpenView<T>(UI_UNIT_ID eDialog) where T : View_PrefabBase
        {
            MyUIUnitBase rDialog = null;
            Assert.True(DlgMgr.instance.LookupUnit(eDialog, ref rDialog));
            Wait(() => rDialog.IsShow && ((Dlg_PrefabBase)rDialog).TargetView is T && ((Dlg_PrefabBase)rDialog).TargetView.IsStarted);
            GameClient.RunUntil(() => false, 0.1f);
            return (T)((Dlg_PrefabBase)rDialog).TargetView;
        }

        /// <summary>
        /// The potion workshop: its tap opens the produce dialog with the potion list; its produce
        /// button starts the gauge bar, whose end asks the work's cost (the materials go) and the
        /// cost's answer starts the work. The status bar's accelerate hurries it for gems, and the
        /// tap on the finished workshop's popup collects the potion through its gauge bar.
        /// </summary>
        [Fact]
        public void ProduceTwoPotionsInTheWorkshopAndCollectThem()
        {
            NGUI_PageController_Town rTown = Enter();
            GameFacility rFacility = Facility(40003, 8f);
            CClientUnit rUnit = rFacility.SimulPlacementUnit;
            for (int i = 0; i < 2; ++i)
            {
                Gain(2003, 2);
                int nMaterial = Count(2003), nPotion = Count(30001), nEp = Land.Ep.Current;

                TapFacility(rFacility);
                View_ProduceList_Posion rView = OpenView<View_ProduceList_Posion>(UI_UNIT_ID.Dlg_ProduceList);
                Assert.Equal(2u, rView.TargetWorkIndex);
                Assert.Equal("", Tap(PlayerScene.PathOf(rView.gameObject), "OnClick_Produce"));

                CClientWork rWork = null;
                Wait(() => UIHelper.LookupWork(rUnit, ref rWork));
                Assert.Equal(nMaterial - 2, Count(2003));
                Assert.Equal(nEp - 1, Land.Ep.Current);

                int nGem = Land.Money.Gem;
                Accelerate(rFacility);
                Wait(() => Land.Money.Gem < nGem);

                TapPopup(rFacility);
                Wait(() => Count(30001) == nPotion + 1);
                Assert.False(Land.WorkInventory.IsExistContent(rWork.Self));
            }
        }

        /// <summary>
        /// A profits work (work 11; no view starts one, so the client's cost request) harvested
        /// twice: each harvest pays its gold and the client recycles it (SendWorkRecycle), which
        /// starts the same work again on its unit (the town hall, so the house's tap stays the house's).
        /// </summary>
        [Fact]
        public void HarvestingAProfitsWorkRecyclesIt()
        {
            Enter();
            CClientUnit rUnit = Land.UnitInventory.IterateContent().OfType<CClientUnit>().First(r => r.ItemIndex == 5009);
            CClientWork rWork = null;
            Assert.True(Simulation.SendWorkCost(rUnit.Self, 11));
            Wait(() => UIHelper.LookupWork(rUnit, ref rWork));
            for (int i = 0; i < 2; ++i)
            {
                CClientWork rOld = rWork;
                int nGold = Land.Money.Gold;
                Assert.True(Simulation.SendWorkAccelerate(rOld.Self, rOld.UnitIdentity, 1));
                Wait(() => rOld.IsReward);
                Assert.True(Simulation.SendWorkResult(rOld.Self, rOld.UnitIdentity));
                Wait(() => UIHelper.LookupWork(rUnit, ref rWork) && rWork.Self.Object != rOld.Self.Object);
                Assert.Equal(11u, rWork.WorkIndex);
                Assert.Equal(nGold + 10, Land.Money.Gold);
            }
        }

        /// <summary>
        /// One of the two materials a potion needs: the produce view refuses with its own message
        /// naming the material, and nothing is sent.
        /// </summary>
        [Fact]
        public void ProduceWithTooFewMaterialsShowsTheViewsMessage()
        {
            NGUI_PageController_Town rTown = Enter();
            GameFacility rFacility = Facility(40003, 8f);
            if (Count(2003) == 0) { Gain(2003, 1); }
            Assert.Equal(1, Count(2003));
            int nEp = Land.Ep.Current;

            TapFacility(rFacility);
            View_ProduceList_Posion rView = OpenView<View_ProduceList_Posion>(UI_UNIT_ID.Dlg_ProduceList);
            Tap(PlayerScene.PathOf(rView.gameObject), "OnClick_Produce");

            CItemText rText = null;
            Assert.True(UITableHelper.instance.ItemTextTable.LookupData(2003u, ref rText));
            Wait(() => MessageBoxText().Contains(UIHelper.STR(100039, rText.Name)));
            GameClient.RunUntil(() => false, 1.5f);
            Assert.True(ION.Network.CClientNetworkComponent.Instance.WebManager.IsEmptyDocument());
            Assert.Equal(1, Count(2003));
            Assert.Equal(nEp, Land.Ep.Current);
            CClientWork rWork = null;
            Assert.False(UIHelper.LookupWork(rFacility.SimulPlacementUnit, ref rWork));
            CloseMessageBox();
            DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_ProduceList);
        }

        /// <summary>
        /// The enchant dialog opened on an item (as its popup's enchant button does): the view
        /// lists it and shows the price; its gold tab, its gem tab, then its stone tab, and the
        /// enchant button raise the level for that price (the stone is the whole price).
        /// </summary>
        [Fact]
        public void TheEnchantViewRaisesTheLevelForTheMoneyOrStoneOfItsTab()
        {
            Enter();
            CClientItem rItem = Gain(1002, 1)[0];
            Gain(29000, 1);
            foreach (int nTab in new int[] { 2, 1, 3 })
            {
                int nLevel = rItem.Level, nGem = Land.Money.Gem, nGold = Land.Money.Gold, nStone = Count(29000);
                CMoneyBundle rPrice = new CMoneyBundle();
                Assert.True(rItem.PriceEnchant(ref rPrice));

                UIOpenHelper.Open_EnchantUI(rItem);
                View_EnchantUI_Main rView = Open<View_EnchantUI_Main>();
                // The view shows the item's price once it has picked it.
                Wait(() => rView.Text_Gold.text == UIHelper.GetString_PriceGold(rPrice.Gold) && rView.Text_Gem.text == UIHelper.GetString_PriceGem(rPrice.Gem));
                Tap(PlayerScene.PathOf(rView.tabs[nTab - 1].gameObject), "");
                Tap(PlayerScene.PathOf(rView.gameObject), "OnClick_Enchant");

                Wait(() => rItem.Level == nLevel + 1);
                Assert.Equal(nTab == 1 ? nGem - rPrice.Gem : nGem, Land.Money.Gem);
                Assert.Equal(nTab == 2 ? nGold - rPrice.Gold : nGold, Land.Money.Gold);
                Assert.Equal(nTab == 3 ? nStone - 1 : nStone, Count(29000));
            }
        }

        /// <summary>
        /// The stone tab without a stone: the enchant view refuses with its own message naming
        /// the stone, and nothing is sent.
        /// </summary>
        [Fact]
        public void TheEnchantViewWithoutAStoneShowsItsMessage()
        {
            Enter();
            CClientItem rItem = Gain(1001, 1)[0];
            Assert.Equal(0, Count(29000));
            UIOpenHelper.Open_EnchantUI(rItem);
            View_EnchantUI_Main rView = Open<View_EnchantUI_Main>();
            Wait(() => rView.Text_Gold.text != "");
            Tap(PlayerScene.PathOf(rView.tabs[2].gameObject), "");
            Tap(PlayerScene.PathOf(rView.gameObject), "OnClick_Enchant");

            Wait(() => MessageBoxText().Contains(UIHelper.STR(100039, UITableHelper.instance.GetItemName(29000u))));
            GameClient.RunUntil(() => false, 1f);
            Assert.True(ION.Network.CClientNetworkComponent.Instance.WebManager.IsEmptyDocument());
            Assert.Equal(1, rItem.Level);
            CloseMessageBox();
            DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_EnchantUI);
        }

        /// <summary>
        /// The forge's tap opens its dialog; the item picked in its list of items, with the list's OK,
        /// becomes the forge's target.
        /// </summary>
        private static View_Forge_Main OpenForgeOn(NGUI_PageController_Town rTown, GameFacility rForge, CClientItem rItem)
        {
            TapFacility(rForge);
            View_Forge_Main rMain = Open<View_Forge_Main>();
            Tap(PlayerScene.PathOf(rMain.gameObject), "OnClick_OpenView_Target");
            View_Forge_Target rList = Open<View_Forge_Target>();
            Item_ForgeTarget rIcon = null;
            Wait(() => (rIcon = rList.GetComponentsInChildren<Item_ForgeTarget>().FirstOrDefault(r => r.TargetItem == rItem)) != null);
            GameClient.RunUntil(() => false, 0.2f);
            TapObject(rIcon.gameObject);
            Tap(PlayerScene.PathOf(rList.gameObject), "OnClick_Ok");
            Wait(() => View_Forge_Main.TargetItemID != null && View_Forge_Main.TargetItemID.Object == rItem.Self.Object);
            return rMain;
        }

        /// <summary>
        /// The forge's effect ends in its box (success's or failure's message on the item), closed as its button does;
        /// the box's callback opens the forge again on the item, and that is closed.
        /// </summary>
        private static void CloseForgeBox(CClientItem rItem, uint idxMessage)
        {
            Wait(() => MessageBoxText().Contains(UIHelper.STR(idxMessage, UITableHelper.instance.GetItemName(rItem))));
            CloseMessageBox();
            Wait(() => DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_Forge));
            DlgMgr.instance.CloseUnit(UI_UNIT_ID.Dlg_Forge);
        }

        /// <summary>
        /// The materials picked in the forge's material list (the rate it shows after each), handed to the forge view by the list's OK.
        /// </summary>
        private static List<string> PickMaterials(View_Forge_Main rMain, List<CClientItem> ltMaterial)
        {
            Tap(PlayerScene.PathOf(rMain.gameObject), "OnClick_OpenView_Material");
            View_Forge_Material rMaterials = Open<View_Forge_Material>();
            List<string> ltRate = new List<string>();
            foreach (CClientItem rMaterial in ltMaterial)
            {
                Item_ForgeTarget rIcon = null;
                Wait(() => (rIcon = rMaterials.GetComponentsInChildren<Item_ForgeTarget>().FirstOrDefault(r => r.TargetItem == rMaterial)) != null);
                GameClient.RunUntil(() => false, 0.2f);
                TapObject(rIcon.gameObject);
                ltRate.Add(rMaterials.textSuccessRate.text);
            }
            Tap(PlayerScene.PathOf(rMaterials.gameObject), "OnClick_Ok");
            Wait(() => rMain.Materials.Count == ltMaterial.Count);
            return ltRate;
        }

        /// <summary>
        /// The forge's tap opens its dialog; the item picked in its list of items becomes the
        /// target, and the forge for gems, confirmed in the price box, opens a socket on it.
        /// </summary>
        [Fact]
        public void TheForgeOpensASocketOnTheItemPickedInItsList()
        {
            NGUI_PageController_Town rTown = Enter();
            GameFacility rForge = Facility(5004, 12f);
            CClientItem rItem = Gain(1003, 1)[0];
            UISavedValue.IsSended_ItemForge = false;

            View_Forge_Main rMain = OpenForgeOn(rTown, rForge, rItem);

            int nGem = Land.Money.Gem;
            Tap(PlayerScene.PathOf(rMain.gameObject), "OnClick_ForgeByGem");
            Tap(PlayerScene.PathOf(Open<View_MB_OkCancel_Price>().gameObject), "OnClick_Ok");
            Wait(() => rItem.SocketList[0] != 0u);
            CloseForgeBox(rItem, 400010024U);
            CForgeWorkTable rTable = null;
            CForgeWork rPrice = null;
            GRADE_TYPE eGrade = GRADE_TYPE.GRADE_UNKNOWN;
            Assert.True(UITableHelper.instance.LookupItemGrade(rItem.ItemIndex, ref eGrade));
            Assert.True(CClientShareComponent.Instance.LookupTable<CForgeWorkTable>(TABLE_TYPE.FORGE_WORK, ref rTable));
            Assert.True(rTable.LookupData(eGrade, 1u, ref rPrice));
            Assert.Equal(nGem - rPrice.ExpensePrice.Gem, Land.Money.Gem);
        }

        /// <summary>
        /// The forge for gold: the item picked in the forge's list (without a material the forge
        /// refuses with its message), materials picked in its material list: one sword's forge
        /// points make a low rate, a set of three a sure one; the forge, confirmed in the price
        /// box, opens a socket on the item and uses the materials and gold.
        /// </summary>
        [Fact]
        public void TheForgeForGoldAtTheRateOfTheMaterialsPickedInItsList()
        {
            NGUI_PageController_Town rTown = Enter();
            GameFacility rForge = Facility(5004, 12f);
            CClientItem rTarget = Gain(1003, 1)[0];
            List<CClientItem> ltMaterial = Gain(1001, 3);
            UISavedValue.IsSended_ItemForge = false;

            View_Forge_Main rMain = OpenForgeOn(rTown, rForge, rTarget);
            // Without a material the forge for gold refuses with its message.
            Tap(PlayerScene.PathOf(rMain.gameObject), "OnClick_ForgeByGold");
            Wait(() => MessageBoxText().Contains(UIHelper.STR(400010028)));
            CloseMessageBox();

            // A sword's FP (4, and a sixth more at level 1) over the grade's 10: 46%, low; three: sure (shown as 100%).
            List<string> ltRate = PickMaterials(rMain, ltMaterial);
            Assert.Equal(UIHelper.UI_STR(170000004u, 46), ltRate[0]);
            Assert.Equal(UIHelper.UI_STR(170000006u, 100), ltRate[2]);
            Assert.Equal(ltRate[2], rMain.textSuccessRate.text);

            int nGold = Land.Money.Gold;
            Tap(PlayerScene.PathOf(rMain.gameObject), "OnClick_ForgeByGold");
            Tap(PlayerScene.PathOf(Open<View_MB_OkCancel_Price>().gameObject), "OnClick_Ok");
            CloseForgeBox(rTarget, 400010024U);
            Assert.NotEqual(0u, rTarget.SocketList[0]);
            Assert.All(ltMaterial, r => Assert.Null(Item(r.Self.Object)));
            CForgeWorkTable rTable = null;
            CForgeWork rPrice = null;
            GRADE_TYPE eGrade = GRADE_TYPE.GRADE_UNKNOWN;
            Assert.True(UITableHelper.instance.LookupItemGrade(rTarget.ItemIndex, ref eGrade));
            Assert.True(CClientShareComponent.Instance.LookupTable<CForgeWorkTable>(TABLE_TYPE.FORGE_WORK, ref rTable));
            Assert.True(rTable.LookupData(eGrade, 1u, ref rPrice));
            Assert.Equal(nGold - rPrice.ExpensePrice.Gold, Land.Money.Gold);
        }

        /// <summary>
        /// A forge that fails: a material without forge points (a random box) gives a rate of 0; the forge for gold uses
        /// it and the gold, opens no socket, and its effect shows the failure.
        /// </summary>
        [Fact]
        public void AForgeAtNoRateFailsAndOpensNoSocket()
        {
            NGUI_PageController_Town rTown = Enter();
            GameFacility rForge = Facility(5004, 12f);
            CClientItem rTarget = Gain(1003, 1)[0];
            CClientItem rBox = Gain(8001, 1)[0];
            UISavedValue.IsSended_ItemForge = false;

            View_Forge_Main rMain = OpenForgeOn(rTown, rForge, rTarget);
            Assert.Equal(UIHelper.UI_STR(170000004u, 0), PickMaterials(rMain, new List<CClientItem> { rBox })[0]);
            int nGold = Land.Money.Gold;
            Tap(PlayerScene.PathOf(rMain.gameObject), "OnClick_ForgeByGold");
            Tap(PlayerScene.PathOf(Open<View_MB_OkCancel_Price>().gameObject), "OnClick_Ok");
            CloseForgeBox(rTarget, 400010029U);
            Assert.Null(Item(rBox.Self.Object));
            Assert.True(rTarget.SocketList.All(r => r == 0u));
            Assert.True(Land.Money.Gold < nGold);
        }

        [Fact]
        public void ExtractTurnsThreeAccessoriesIntoOneItem()
        {
            Enter();
            foreach (EXTRACT_TYPE eType in new EXTRACT_TYPE[] { EXTRACT_TYPE.EXTRACT_COMMON, EXTRACT_TYPE.EXTRACT_PREMIUM })
            {
                List<uint> ltKey = Gain(1001, 3).Select(r => r.Self.Object).ToList();
                int nItem = Land.ItemInventory.SizeContent();
                // The wing extract view's request (View_NewWingUI_Extract's slots are prefab content).
                Assert.True(Simulation.SendWorkExtract(eType, ltKey));
                Wait(() => ltKey.All(pk => Item(pk) == null));
                Wait(() => Land.ItemInventory.SizeContent() == nItem - 2);
                CloseItemBox();
            }
        }

        [Fact]
        public void SwitchPutsTheStoredWeaponOnTheHero()
        {
            Enter();
            CClientAvatar rHero = Land.AvatarInventory.IterateContent().OfType<CClientAvatar>().First();
            if (!rHero.SlotInventory.IterateContent().OfType<CClientItem>().Any(r => r.SlotType == EQUIP_TYPE.EQUIP_WEAPON))
            {
                CClientItem rFirst = Gain(1001, 1)[0];
                Assert.True(Simulation.SendItemEquip(rHero.Self, rFirst.Self));
                Wait(() => Item(rFirst.Self.Object) == null);
            }
            foreach (CClientItem rNew in Gain(1001, 2))
            {
                CClientItem rWorn = rHero.SlotInventory.IterateContent().OfType<CClientItem>().Single(r => r.SlotType == EQUIP_TYPE.EQUIP_WEAPON);
                // The hero equip view's request for a taken slot.
                Assert.True(Simulation.SendItemSwitch(rHero.Self, rNew.Self));
                Wait(() => Item(rNew.Self.Object) == null);
                CClientItem rNow = null;
                Assert.True(rHero.SlotInventory.LookupContent<CClientItem>(rNew.Self, out rNow));
                Assert.NotNull(Item(rWorn.Self.Object));
            }
        }

        /// <summary>The town menu's inventory opens the hero screen; its item tab, the box's icon, its use and the
        /// two-button box's OK unseal it into an item of its group.</summary>
        [Fact]
        public void UnsealFromTheHeroScreensItemTabOpensTheBoxIntoAnItemOfItsGroup()
        {
            Enter();
            CClientItem rBox = Gain(8001, 1)[0];
            int nNumber = Number();
            UISavedValue.IsSended_ItemUnseal = false;
            Tap("UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_TownMain/TownMenuBar", "OnClick_OpenInven");
            View_NewHeroUI rScreen = OpenView<View_NewHeroUI>(UI_UNIT_ID.Dlg_NewHeroUI);
            Tap(PlayerScene.PathOf(rScreen.gameObject) + "/Tab2", "");
            View_NewHeroUI_Item rTab = rScreen.GetComponentInChildren<View_NewHeroUI_Item>();
            ItemUnit_Simulation rIcon = null;
            Wait(() => (rIcon = rTab.GetComponentsInChildren<ItemUnit_Simulation>().FirstOrDefault(u => u.ItemID.Object == rBox.Self.Object)) != null);
            TapObject(rIcon.gameObject);
            Tap(PlayerScene.PathOf(rTab.gameObject), "OnClick_Use");
            Wait(() => UnityEngine.Object.FindObjectsOfType<View_MB_TwoButton>().Any(r => r.gameObject.activeInHierarchy));
            Tap("UIRoot/Dlg_MessageBox/View_MB_TwoButton", "OnClick_Right");
            Wait(() => Item(rBox.Self.Object) == null);
            // What came out is in the storage (a new item or one more in a stack).
            Wait(() => Number() == nNumber);
            // The effect's clip ends by itself: the item box shows what came out, and its close closes the effect.
            CloseItemBox();
        }

        /// <summary>The random box effect's item box (what came out, once the effect's clip has ended), closed as its button
        /// does; its close closes the effect.</summary>
        private static void CloseItemBox()
        {
            Wait(() => UnityEngine.Object.FindObjectsOfType<View_MB_ItemInfo>().Any(r => r.gameObject.activeInHierarchy));
            Tap("UIRoot/Dlg_MessageBox/View_MB_ItemInfo", "OnClick_Close");
            Wait(() => !DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_RandomBoxEffect));
        }

        /// <summary>
        /// The use in the storage popup of a random box asks first (the client's two-button box); its OK
        /// unseals the box, and the random box effect shows what came out. The unseal's reply (the first scene's packet handler) lets the
        /// next box be sent.
        /// </summary>
        [Fact]
        public void TheStorageViewOpensTwoBoxesEachAfterItsConfirmation()
        {
            Enter();
            List<CClientItem> ltBox = Gain(8001, 2);
            View_House_Items rView = OpenStorage();
            UISavedValue.IsSended_ItemUnseal = false;
            foreach (CClientItem rBox in ltBox)
            {
                // The previous box's item box is closed first.
                if (rBox != ltBox[0])
                {
                    CloseItemBox();
                    GameClient.RunUntil(() => false, 0.5f);
                }
                Tap(PlayerScene.PathOf(Pick(rView, rBox).gameObject), "OnClick_Use");
                Wait(() => Mgr_EventBox.CurrentBoxID == UI_UNIT_ID.Dlg_MessageBox && UnityEngine.Object.FindObjectsOfType<View_MB_TwoButton>().Any(r => r.gameObject.activeInHierarchy));
                View_MB_TwoButton rConfirm = UnityEngine.Object.FindObjectsOfType<View_MB_TwoButton>().First(r => r.gameObject.activeInHierarchy);
                Tap(PlayerScene.PathOf(rConfirm.gameObject), "OnClick_Right");
                GameClient.RunUntil(() => false, 0.5f);
            }
            // The box's effect shows the box (its roulette's end is an animation event).
            MyUIUnitBase rEffect = null;
            Assert.True(DlgMgr.instance.LookupUnit(UI_UNIT_ID.Dlg_RandomBoxEffect, ref rEffect));
            Assert.True(rEffect.IsShow);
            Unit_RandomBoxEffect_Roulette rRoulette = rEffect.GetComponentInChildren<Unit_RandomBoxEffect_Roulette>();
            Assert.Equal(UITableHelper.instance.GetItemName(8001u), rRoulette.SourceItemIcon.Text_Name.text);
            // Its clip's end moves what came out to the item box.
            View_MB_ItemInfo rInfo = null;
            Wait(() => (rInfo = UnityEngine.Object.FindObjectsOfType<View_MB_ItemInfo>().FirstOrDefault(r => r.gameObject.activeInHierarchy)) != null);
            Assert.Contains(Land.ItemInventory.IterateContent().OfType<CClientItem>(), r => UITableHelper.instance.GetItemName(r) == rInfo.itemMgr.Text_ItemName.text);
            Assert.Null(Item(ltBox[0].Self.Object));
            Assert.Null(Item(ltBox[1].Self.Object));
        }

        /// <summary>
        /// A forged item in the storage view's equipment tab: its icon's tap opens the item popup
        /// with its name and its socket's text.
        /// </summary>
        [Fact]
        public void TheStorageViewsPopupShowsAForgedItemAndItsSocket()
        {
            Enter();
            CClientItem rItem = Gain(1003, 1)[0];
            Assert.True(Simulation.SendWorkForge(rItem.Self));
            Wait(() => rItem.SocketList[0] != 0u);
            CloseForgeBox(rItem, 400010024U);
            View_House_Items rView = OpenStorage();

            ItemPopupDescriptionMgr_Inventory rPopup = Pick(rView, rItem);
            Assert.Same(rItem, rPopup.TargetItem);
            Assert.Equal(UITableHelper.instance.GetItemName(rItem), rPopup.Text_ItemName.text);
            CSocketText rSocket = null;
            Assert.True(UITableHelper.instance.SocketTextTable.LookupData(rItem.SocketList[0], ref rSocket));
            Assert.Contains(rSocket.Description, rPopup.socketMgr.Text_ItemDescription.text);
        }

        /// <summary>
        /// The sell in the storage popup: a stack asks its count in the count gauge box (its "+" adds one), then the
        /// two-button box confirms; a single item goes straight to the two-button box. The land's
        /// gold grows by the sell price the client shows.
        /// </summary>
        [Fact]
        public void TheStorageViewSellsPartOfAStackThenAWholeItemForGold()
        {
            Enter();
            Gain(2001, 3);
            View_House_Items rView = OpenStorage();
            CClientItem rStack = Stored(2001)[0];
            int nStack = rStack.Number, nGold = Land.Money.Gold;
            Assert.True(nStack >= 3);
            Tap(PlayerScene.PathOf(Pick(rView, rStack).gameObject), "OnClick_Sell");
            View_MB_CountGauge rCount = Open<View_MB_CountGauge>();
            Assert.Equal("1/" + nStack, rCount.Text_Count.text);
            // Its "+" moves the gauge, which tells the view: the count shows two, and two are sold.
            Tap(PlayerScene.PathOf(rCount.gameObject), "OnClick_Right");
            Assert.Equal("2/" + nStack, rCount.Text_Count.text);
            Tap(PlayerScene.PathOf(rCount.gameObject), "OnClick_OK");
            Confirm();
            Wait(() => rStack.Number == nStack - 2);
            int nPrice = UITableHelper.instance.GetItemPrice(rStack.ItemIndex, 2);
            Assert.Equal(nGold + nPrice, Land.Money.Gold);

            CClientItem rWhole = Gain(1002, 1)[0];
            nGold = Land.Money.Gold;
            Tap(PlayerScene.PathOf(Pick(rView, rWhole).gameObject), "OnClick_Sell");
            Confirm();
            Wait(() => Item(rWhole.Self.Object) == null);
            Assert.Equal(nGold + UITableHelper.instance.GetItemPrice(rWhole.ItemIndex, 1), Land.Money.Gold);
            // The town's info bar shows the new gold.
            View_TownInfoBar rBar = PlayerScene.Find("UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_TownMain/View_TownInfoBar").GetComponent<View_TownInfoBar>();
            Wait(() => rBar.textGold.text == Land.Money.Gold.ToString());
        }

        /// <summary>The count gauge's "+" up to the stack's size: its last step shows the whole stack, as OK sends it.</summary>
        [Fact]
        public void TheCountGaugesPlusUpToTheStackShowsTheWholeStack()
        {
            Enter();
            Gain(2001, 2);
            View_House_Items rView = OpenStorage();
            CClientItem rStack = Stored(2001)[0];
            Tap(PlayerScene.PathOf(Pick(rView, rStack).gameObject), "OnClick_Sell");
            View_MB_CountGauge rCount = Open<View_MB_CountGauge>();
            for (int i = 1; i < rStack.Number; i++) { Tap(PlayerScene.PathOf(rCount.gameObject), "OnClick_Right"); }
            Assert.Equal(rStack.Number + "/" + rStack.Number, rCount.Text_Count.text);
            Tap(PlayerScene.PathOf(rCount.gameObject), "OnClick_Close");
        }

        /// <summary>The two-button box the client shows, confirmed by its right (OK) button.</summary>
        static void Confirm()
        {
            Wait(() => Mgr_EventBox.CurrentBoxID == UI_UNIT_ID.Dlg_MessageBox && UnityEngine.Object.FindObjectsOfType<View_MB_TwoButton>().Any(r => r.gameObject.activeInHierarchy));
            View_MB_TwoButton rConfirm = UnityEngine.Object.FindObjectsOfType<View_MB_TwoButton>().First(r => r.gameObject.activeInHierarchy);
            Tap(PlayerScene.PathOf(rConfirm.gameObject), "OnClick_Right");
        }
    }
}
