using System.Linq;
using ION.Rule;
using ION.Simulation;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The shop from the town the start path opens (GameClient): the shop dialog and its item view,
    /// the client's confirm and lack boxes, the cash shop the lack box leads to (its purchase through the
    /// billing stand-in), against the server stand-in.
    /// </summary>
    public class ShopTests
    {
        private const string MessageBox = "UIRoot/Dlg_MessageBox/";

        private static CClientLand Land { get { return CClientSimulationComponent.Instance.Land; } }

        private static void Tap(string strPath, string strFunction)
        {
            string strError = PlayerScene.Execute("tap " + strPath + " " + strFunction, PlayerLoop.RunFrames);
            Assert.True(strError == string.Empty, strError + PlayerScene.Screen());
        }

        /// <summary>Money a test starts from (the client's cheat button request).</summary>
        private static void Wallet(int nGold, int nGem)
        {
            Assert.True(CClientSimulationComponent.Instance.SendCheatMoney(nGem - Land.Money.Gem, nGold - Land.Money.Gold));
            Assert.True(GameClient.RunUntil(() => Land.Money.Gold == nGold && Land.Money.Gem == nGem, 5f));
        }

        private static int Stored(uint idxItem)
        {
            return Land.ItemInventory.IterateContent().OfType<CClientItem>().Where(i => i.ItemIndex == idxItem).Sum(i => i.Number);
        }

        /// <summary>The shop dialog's icon of the item (the cash shop's energy page lists shop items too).</summary>
        private static Shop_ItemUnit Icon(uint idxItem)
        {
            return Object.FindObjectsOfType<Shop_ItemUnit>().FirstOrDefault(u => u.gameObject.activeInHierarchy && u.ShopItem != null && u.ItemIndex == idxItem && PlayerScene.PathOf(u.gameObject).Contains("/Dlg_Shop/"));
        }

        /// <summary>Opens the shop from the town menu bar's shop button, picks its recommended category
        /// and the tab of etc. items.</summary>
        private static View_ShopItems OpenShopEtcTab()
        {
            Tap("UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_TownMain/TownMenuBar", "OnClick_OpenShop");
            // The shop opens on the category chosen last: the recommended one's tab.
            Assert.True(GameClient.RunUntil(() => Object.FindObjectsOfType<Shop_SecondTab>().Any(t => t.gameObject.activeInHierarchy), 5f));
            Tap("UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_Shop/View_Shop/Tabs/Tab1", "");
            Assert.True(GameClient.RunUntil(() => Object.FindObjectsOfType<Shop_SecondTab>().Any(t => t.gameObject.activeInHierarchy && t.TabType == TAB_TYPE.TAB_EQUIPMENT_ETC), 5f));
            Shop_SecondTab rTab = Object.FindObjectsOfType<Shop_SecondTab>().First(t => t.gameObject.activeInHierarchy && t.TabType == TAB_TYPE.TAB_EQUIPMENT_ETC);
            // The tab is touched once it is on screen (its start has run, in the frame after it was made).
            PlayerLoop.RunFrames(1);
            Tap(PlayerScene.PathOf(rTab.gameObject), string.Empty);
            Assert.True(GameClient.RunUntil(() => Icon(30001) != null && Icon(8001) != null, 5f));
            return Object.FindObjectsOfType<View_ShopItems>().First(v => v.gameObject.activeInHierarchy && v.CategoryType == CATEGORY_TYPE.CATEGORY_RECOMMAND);
        }

        private static void CloseShop()
        {
            Tap("UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_Shop/View_Shop", "OnClick_Close");
            Assert.True(GameClient.RunUntil(() => !DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_Shop), 5f));
        }

        /// <summary>Picks an item's icon and presses buy; returns the box the client opens.</summary>
        private static MyUIUnitBase Buy(View_ShopItems rView, uint idxItem)
        {
            // The icon is touched once it is on screen (its start has run).
            PlayerLoop.RunFrames(1);
            Tap(PlayerScene.PathOf(Icon(idxItem).gameObject), string.Empty);
            Assert.Equal(idxItem, rView.TargetItem);
            Tap(PlayerScene.PathOf(rView.gameObject), "OnClick_BuyItem");
            MyUIUnitBase rBox = null;
            Assert.True(GameClient.RunUntil(() => DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_MessageBox, ref rBox), 5f));
            return rBox;
        }

        [Fact]
        public void BuyingForGoldAndForGemsThroughTheShopView()
        {
            GameClient.EnterTown();
            Wallet(1000, 10);
            int nPotion = Stored(30001), nBox = Stored(8001);
            View_ShopItems rView = OpenShopEtcTab();

            // 30001 comes five at a time for 40 gold each; the client asks to confirm first.
            Buy(rView, 30001);
            Tap(MessageBox + "View_MB_TwoButton", "OnClick_Right");
            Assert.True(GameClient.RunUntil(() => Stored(30001) == nPotion + 5, 5f));
            Assert.Equal(800, Land.Money.Gold);

            // 8001 costs 3 gems. The view takes a new order once it has refreshed after the purchase (a few frames).
            PlayerLoop.RunFrames(5);
            Buy(rView, 8001);
            Tap(MessageBox + "View_MB_TwoButton", "OnClick_Right");
            Assert.True(GameClient.RunUntil(() => Stored(8001) == nBox + 1, 5f));
            Assert.Equal(7, Land.Money.Gem);
            Assert.Equal(800, Land.Money.Gold);
            // The function category opens on its first sub-tab, the common facilities (the magic tower).
            Tap(PlayerScene.PathOf(rView.transform.parent.gameObject) + "/Tabs/Tab5", "");
            Assert.True(GameClient.RunUntil(() => Icon(40005) != null, 5f));
            Assert.Null(Icon(5004));
            // The town, house and field categories (tabs 2-4) list theirs: the land block, the house, the field gate.
            uint[] aFacility = { 4001, 5001, 5005 };
            for (int i = 0; i < aFacility.Length; i++)
            {
                Tap(PlayerScene.PathOf(rView.transform.parent.gameObject) + "/Tabs/Tab" + (i + 2), "");
                Assert.True(GameClient.RunUntil(() => Icon(aFacility[i]) != null, 5f));
            }
            CloseShop();
        }

        [Fact]
        public void ALandBlockFromTheTownTabExtendsTheLand()
        {
            GameClient.EnterTown();
            Wallet(1500, 0);
            int nBlock = Land.BlockList.Count;
            Tap("UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_TownMain/TownMenuBar", "OnClick_OpenShop");
            Assert.True(GameClient.RunUntil(() => Object.FindObjectsOfType<Shop_SecondTab>().Any(t => t.gameObject.activeInHierarchy), 5f));
            Tap("UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_Shop/View_Shop/Tabs/Tab2", "");
            Assert.True(GameClient.RunUntil(() => Icon(4001) != null && Icon(4002) != null, 5f));
            // The town table gives the block for the land's count (two) for sale, the next one only after it.
            Assert.False(Icon(4001).IsLock);
            Assert.True(Icon(4002).LevelLock);
            PlayerLoop.RunFrames(1);
            Tap(PlayerScene.PathOf(Icon(4001).gameObject), string.Empty);
            Tap(PlayerScene.PathOf(Object.FindObjectsOfType<View_ShopItems>().First(v => v.gameObject.activeInHierarchy).gameObject), "OnClick_BuyItem");

            // The shop closes into extend mode: the cursor on a closed block beside the land, the extend dialog's OK.
            Assert.True(GameClient.RunUntil(() => DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_Extent), 5f));
            Assert.True(GameMain.This.ExtendMode);
            uint idxBlock = (uint)ElpisBaseLoad.ExpandCusor.CurDontBlockIndex;
            Assert.False(GameMain.TileMap.IsPlaceableBlock(idxBlock));
            Tap("UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_Extent", "OnClick_Ok");
            Assert.True(GameClient.RunUntil(() => Land.BlockList.Count == nBlock + 1 && Land.BlockList.Contains(idxBlock), 10f));
            Assert.Equal(500, Land.Money.Gold);
            // The block's tiles take buildings now.
            Assert.True(GameMain.TileMap.IsPlaceableTile(TileMap.GetTileIndex((int)(idxBlock % TileMap.MAXROW) * TileMap.BLOCK_ROW_LINE, (int)(idxBlock / TileMap.MAXROW) * TileMap.BLOCK_ROW_LINE)));
            Assert.True(GameClient.RunUntil(() => !GameMain.This.ExtendMode, 5f));
        }

        [Fact]
        public void AnItemsTagShowsAsItsTagMarkNotItsSaleMark()
        {
            GameClient.EnterTown();
            OpenShopEtcTab();
            // 8001's row has TAG="8001" and no MARK: its tag mark shows, its sale mark (index 0) hides.
            PlayerLoop.RunFrames(2);
            Assert.Equal(1f, Icon(8001).icon_TagMark.IconSprite.alpha);
            Assert.Equal(0f, Icon(8001).icon_SaleMark.IconSprite.alpha);
            CloseShop();
        }

        [Fact]
        public void TooLittleGoldLocksTheItemAndTheClientSaysSo()
        {
            GameClient.EnterTown();
            Wallet(100, 0);
            int nPotion = Stored(30001);
            View_ShopItems rView = OpenShopEtcTab();
            Assert.True(Icon(30001).IsGoldLock);

            // Five for 200 gold: the client's own lack-of-gold box, with its way to the cash shop.
            MyUIUnitBase rBox = Buy(rView, 30001);
            View_MB_Shortcut.Config rConfig = rBox.UserData as View_MB_Shortcut.Config;
            Assert.NotNull(rConfig);
            Assert.Equal(UIHelper.STR(410010015u), rConfig.message);
            Tap(MessageBox + "View_MB_Shortcut", "OnClick_Close");
            Assert.True(GameClient.RunUntil(() => !Mgr_EventBox.IsOpenedEventBox(), 5f));

            Assert.Equal(nPotion, Stored(30001));
            Assert.Equal(100, Land.Money.Gold);
            CloseShop();
        }

        [Fact]
        public void TheCashShopFromTheLackOfGemsBoxStaysUnpaid()
        {
            // The phone's sign-in page attaches the SDK modules (billing among them); the PC page does not.
            GameClient.EnterTownAsHubGuest();
            Wallet(1000, 0);
            View_ShopItems rView = OpenShopEtcTab();

            // 8001 costs gems: the client's lack box offers the cash shop, on its gem page.
            MyUIUnitBase rBox = Buy(rView, 8001);
            Assert.Equal(UIHelper.STR(410010014u), ((View_MB_Shortcut.Config)rBox.UserData).message);
            Tap(MessageBox + "View_MB_Shortcut", "OnClick_ShotCut");
            Assert.True(GameClient.RunUntil(() => DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_CashShop), 5f));
            Unit_CashProduct rProduct = null;
            Assert.True(GameClient.RunUntil(() => (rProduct = Object.FindObjectsOfType<Unit_CashProduct>().FirstOrDefault(u => u.gameObject.activeInHierarchy)) != null, 5f));
            Assert.Equal("0.99", rProduct.Text_CashCount.text);

            // The product (an event package: its popup's buy button): the client waits (its loading image)
            // while the store is asked; the billing stand-in answers unpaid and the client's failure callback
            // takes the wait away.
            InAppUnityScript rInApp = GameMain.This.GetComponent<InAppUnityScript>();
            UICamera.Tap(rProduct.gameObject);
            Assert.True(GameClient.RunUntil(() => PlayerScene.Find("UIRoot/Dlg_Popup/View_Popup_Cash_Event") != null, 5f));
            PlayerLoop.RunFrames(3);
            Tap("UIRoot/Dlg_Popup/View_Popup_Cash_Event", "OnClick_Buy");
            Assert.True(LoadingPageMgr.instance.IsShow(LoadingPageMgr.LOADING_TYPE.Simple));
            Assert.True(GameClient.RunUntil(() => !LoadingPageMgr.instance.IsShow(LoadingPageMgr.LOADING_TYPE.Simple), 5f));
            Assert.True(rInApp.CanBuyItem());
            PlayerLoop.RunFrames(10);
            Assert.Equal(0, Land.Money.Gem);
            Assert.Equal(0, Stored(6002));
            // The shop shows alone: its close takes the cash shop down too and brings back the main dialog.
            CloseShop();
        }

        [Fact]
        public void AHubGuestsGemPageListsTheProductsOfItsMarket()
        {
            // The phone signs in with its build's market (the global Google one): the login names it back, and the
            // gem page lists that market's gem rows of the product table (gem_10, gem_50), not the unknown market's one,
            // each with its own item's pack (10 and 50 gems).
            GameClient.EnterTownAsHubGuest();
            Tap("UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_TownMain/View_TownInfoBar", "OnClick_Plus_Gem");
            Transform rGem = PlayerScene.Find("UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_CashShop/View/Gem").transform;
            Assert.True(GameClient.RunUntil(() => rGem.GetComponentsInChildren<Unit_CashProduct>().Length == 2, 5f));
            Assert.Equal(new[] { "10", "50" }, rGem.GetComponentsInChildren<Unit_CashProduct>().Select(u => u.Text_ProductCount_Fix.text));
        }

        [Fact]
        public void EachPlusOfTheInfoBarOpensItsOwnPageOfTheCashShop()
        {
            GameClient.EnterTown();
            const string Town = "UIRoot/NGUIMainCamera/NGUI_PageController_Town/";
            View_MultiViewBase rCashShop = PlayerScene.Find(Town + "Dlg_CashShop/View").GetComponent<View_MultiViewBase>();
            // Gold, gems (the store's products), energy (the shop's energy category): Dlg_CashShop.Type's pages 1-3.
            string[] aPlus = { "OnClick_Plus_Gold", "OnClick_Plus_Gem", "OnClick_Plus_Energy" };
            string[] aFirst = { "Gold Pouch", "Gem", "Energy Drink" };
            for (int i = 0; i < aPlus.Length; i++)
            {
                Tap(Town + "Dlg_TownMain/View_TownInfoBar", aPlus[i]);
                Assert.True(GameClient.RunUntil(() => DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_CashShop), 5f));
                Assert.Equal(i + 1, rCashShop.CurrentViewIndex);
                Transform rPage = rCashShop.GetView(i).transform;
                Assert.Equal(0f, rPage.localPosition.x);
                Assert.True(GameClient.RunUntil(() => rPage.GetComponentsInChildren<UILabel>().Any(l => l.text.StartsWith(aFirst[i])), 5f));
                Tap(Town + "Dlg_CashShop/View", "OnClick_Close");
                Assert.True(GameClient.RunUntil(() => !DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_CashShop), 5f));
            }
        }

        [Fact]
        public void TheEnergyPageChargesEnergyWithGems()
        {
            GameClient.EnterTown();
            Wallet(0, 10);
            int nEp = Land.Ep.Current;
            const string Energy = "UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_CashShop/View/Energy";
            Tap("UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_TownMain/View_TownInfoBar", "OnClick_Plus_Energy");
            // The page refreshes its icons (their money locks) in the frame after it opens.
            Assert.True(GameClient.RunUntil(() => Object.FindObjectsOfType<Shop_ItemUnit>().Any(u => u.gameObject.activeInHierarchy && u.ItemIndex == 90020 && !u.IsLock), 5f));
            Tap(Energy + "/Grid_Item/Shop_ItemUnit", string.Empty);
            Tap(Energy, "OnClick_BuyItem");
            Assert.True(GameClient.RunUntil(() => DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_MessageBox), 5f));
            Tap(MessageBox + "View_MB_TwoButton", "OnClick_Right");
            // The energy drink (1 gem) is no stored item: the server charges its 5 EP (DTOC_SHOP_CHARGE), past the maximum too.
            Assert.True(GameClient.RunUntil(() => Land.Ep.Current == nEp + 5, 5f));
            Assert.Equal(9, Land.Money.Gem);
            Assert.Equal(0, Stored(90020));
        }

        [Fact]
        public void SellingAStoredItemGivesItsSellPrice()
        {
            GameClient.EnterTown();
            Wallet(1000, 0);
            Assert.True(CClientSimulationComponent.Instance.SendCheatItem(3002));
            Assert.True(GameClient.RunUntil(() => Stored(3002) > 0, 5f));
            CClientItem rItem = Land.ItemInventory.IterateContent().OfType<CClientItem>().First(i => i.ItemIndex == 3002);
            int nNumber = rItem.Number;

            // The inventory view's sell (View_NewHeroUI_Item.DoSellItem after its confirm box) sends this; the
            // inventory dialog is prefab content, not written.
            Assert.True(CClientSimulationComponent.Instance.SendShopSell(rItem.Self, rItem.Level, 1));
            Assert.True(GameClient.RunUntil(() => Stored(3002) == nNumber - 1, 5f));
            // The item table sells 3002 for 30 gold.
            Assert.Equal(1030, Land.Money.Gold);
        }
    }
}
