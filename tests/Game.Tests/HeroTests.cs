using System.Collections.Generic;
using System.Linq;
using ION.Rule;
using ION.Simulation;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The hero jobs from the town the player's start path opens (GameClient), through the client's
    /// own requests and handlers against the server stand-in. Each test works on heroes it recruits itself.
    /// </summary>
    public class HeroTests
    {
        private static CClientSimulationComponent Simulation { get { return CClientSimulationComponent.Instance; } }
        private static CClientLand Land { get { return Simulation.Land; } }

        public HeroTests()
        {
            GameClient.EnterTown();
            // A box a test before left (a land level up, ...) is closed as a player would.
            CloseBoxes();
        }

        private static List<CClientAvatar> Heroes()
        {
            return Land.AvatarInventory.IterateContent().OfType<CClientAvatar>().ToList();
        }

        private static List<CClientItem> Stored(uint idxItem)
        {
            return Land.ItemInventory.IterateContent().OfType<CClientItem>().Where(i => i.ItemIndex == idxItem).ToList();
        }

        private static List<CClientMission> MissionsOf(CClientAvatar rHero)
        {
            return Land.MissionInventory.IterateContent().OfType<CClientMission>().Where(m => m.AvatarIdentity.Object == rHero.Self.Object).ToList();
        }

        /// <summary>Sends a request and runs the client until the condition holds (the server's reply handled).</summary>
        private static void Send(bool bSent, System.Func<bool> fReplied)
        {
            Assert.True(bSent);
            Assert.True(GameClient.RunUntil(fReplied, 5f));
        }

        /// <summary>Money and energy a test starts from (the client's own cheat requests).</summary>
        private static void Wallet(int nGem, int nGold, int nEp)
        {
            Send(Simulation.SendCheatMoney(nGem - Land.Money.Gem, nGold - Land.Money.Gold), () => Land.Money.Gold == nGold && Land.Money.Gem == nGem);
            Send(Simulation.SendCheatEnergy(nEp), () => Land.Ep.Current == nEp);
        }

        /// <summary>The recruit request the town page's gauge bar sends for a kind; the client's select handler recruits it.</summary>
        private static CClientAvatar Recruit(uint idxKind)
        {
            HashSet<uint> setBefore = new HashSet<uint>(Heroes().Select(a => a.Self.Object));
            Send(Simulation.SendAvatarSelect(idxKind), () => Heroes().Any(a => !setBefore.Contains(a.Self.Object)));
            return Heroes().Single(a => !setBefore.Contains(a.Self.Object));
        }

        private static CClientItem Gain(uint idxItem)
        {
            HashSet<uint> setBefore = new HashSet<uint>(Stored(idxItem).Select(i => i.Self.Object));
            Send(Simulation.SendCheatItem(idxItem), () => Stored(idxItem).Any(i => !setBefore.Contains(i.Self.Object)));
            return Stored(idxItem).Single(i => !setBefore.Contains(i.Self.Object));
        }

        /// <summary>The text of the client's message boxes, shown or queued.</summary>
        private static string MessageBoxText()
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
            foreach (View_MB_Shortcut rBox in UnityEngine.Object.FindObjectsOfType<View_MB_Shortcut>())
            {
                if (rBox.gameObject.activeInHierarchy && rBox.Text_Message != null) { strText += rBox.Text_Message.text + "\n"; }
            }
            return strText;
        }

        /// <summary>Waits for the client's message box with its text for the server's message, then closes it as a player would.</summary>
        private static void SeeMessage(SYSTEM_MESSAGE_TYPE eMessage)
        {
            SeeText(UIHelper.STR((uint)eMessage));
        }

        /// <summary>Waits for a message box of the client with the text, then closes it as a player would.</summary>
        private static void SeeText(string strText)
        {
            Assert.False(string.IsNullOrEmpty(strText));
            Assert.True(GameClient.RunUntil(() => MessageBoxText().Contains(strText), 5f), strText + ": " + MessageBoxText());
            CloseBoxes();
        }

        /// <summary>The player's tap on a view object (as the player's "tap", on the object itself: cards of a list
        /// share their path); the function is what the prefab's button would send there.</summary>
        private static void Tap(Component rView, string strFunction)
        {
            Assert.True(UICamera.Tap(rView.gameObject), PlayerScene.PathOf(rView.gameObject) + " can't be touched");
            if (strFunction != null) { rView.gameObject.SendMessage(strFunction, rView.gameObject, SendMessageOptions.DontRequireReceiver); }
        }

        /// <summary>Waits for the client's own dialog to come up (from its event box queue or opened at once).</summary>
        private static T Opened<T>(UI_UNIT_ID idUnit) where T : MyUIUnitBase
        {
            MyUIUnitBase rUnit = null;
            Assert.True(DlgMgr.instance.LookupUnit(idUnit, ref rUnit));
            Assert.True(GameClient.RunUntil(() => rUnit.IsShow, 5f), "not open: " + idUnit);
            return (T)rUnit;
        }

        /// <summary>The view a prefab-based dialog of the client shows, once its event box queue opens it.</summary>
        private static T OpenedView<T>(UI_UNIT_ID idUnit) where T : View_PrefabBase
        {
            Dlg_PrefabBase rDlg = Opened<Dlg_PrefabBase>(idUnit);
            Assert.True(GameClient.RunUntil(() => rDlg.TargetView != null && rDlg.TargetView.IsShow, 5f));
            // A unit set to show shows on its next frame.
            PlayerLoop.RunFrames(2);
            return (T)rDlg.TargetView;
        }

        /// <summary>Closes the client's message boxes, as a player would, with the box's close (or cancel) button.</summary>
        private static void CloseBoxes()
        {
            while (GameClient.RunUntil(() => Mgr_EventBox.CurrentBoxID == UI_UNIT_ID.Dlg_MessageBox, 0.5f))
            {
                View_PrefabBase rBox = Box<View_PrefabBase>();
                Tap(rBox, rBox is View_MB_OkCancel_Price ? "OnClick_Cancel" : "OnClick_Close");
                GameClient.RunUntil(() => Mgr_EventBox.CurrentBoxID != UI_UNIT_ID.Dlg_MessageBox, 2f);
            }
        }

        /// <summary>The message box view the client shows now.</summary>
        private static T Box<T>() where T : View_PrefabBase
        {
            View_PrefabBase rBox = OpenedView<View_PrefabBase>(UI_UNIT_ID.Dlg_MessageBox);
            Assert.True(rBox is T, "box " + rBox.GetType().Name + ": " + MessageBoxText());
            return (T)rBox;
        }

        [Fact]
        public void TheHeroKindsTableReadsItsDecimalsAlikeOnACommaLocale()
        {
            // A device set to German (a comma for decimals) loads the table file the start loads.
            System.Globalization.CultureInfo rCulture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                ION.Share.CAvatarDataTable rTable = new ION.Share.CAvatarDataTable();
                Assert.True(rTable.Load(CPathRule.PathTable("Table", "AvatarDataTree")));
                ION.Share.CAvatarData rData = null;
                Assert.True(rTable.LookupData(101, ref rData));
                Assert.Equal(1.5f, rData.WeaponRange);
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = rCulture;
            }
        }

        [Fact]
        public void RecruitTakesEachKindsPriceAndGivesTheHeroItsMission()
        {
            // The request the town page's recruit gauge bar sends (GaugeBarDel_Recruit), for a gold and a gem kind.
            Wallet(20, 1000, 30);

            CClientAvatar rGoldHero = Recruit(101);
            Assert.Equal(900, Land.Money.Gold);
            CClientAvatar rGemHero = Recruit(102);
            Assert.Equal(15, Land.Money.Gem);

            Assert.Equal(102u, rGemHero.KindIndex);
            foreach (CClientAvatar rHero in new CClientAvatar[] { rGoldHero, rGemHero })
            {
                Assert.Equal(CONDITION_TYPE.CONDITION_HEALTH, rHero.ConditionType);
                Assert.Equal(1, rHero.Level);
                // Its health as the client computes it from its tables.
                Assert.Equal(rHero.CalcTH(), rHero.Hp.Maximum);
                Assert.Single(rHero.SkillInventory.IterateContent());
                Assert.Single(MissionsOf(rHero));
            }
        }

        [Fact]
        public void RecruitFromTheCardsAndTheConfirmViewPaysAfterTheTownsGaugeBar()
        {
            Wallet(20, 1000, 30);
            HashSet<uint> setBefore = new HashSet<uint>(Heroes().Select(a => a.Self.Object));

            // The tavern's menu (UIOpenHelper.OpenDlgByUnit_Force for the recruit role) lists a card a kind; the
            // first tap on a card checks it and tells its introduction, the second opens the kind's confirm.
            UIOpenHelper.OpenRecruitMenu();
            MyUIUnit_DLG rMenu = Opened<MyUIUnit_DLG>(UI_UNIT_ID.Dlg_Recruit);
            Assert.True(GameClient.RunUntil(() => rMenu.GetComponentsInChildren<Card_Recruit>().Length == 3, 5f));
            Card_Recruit rCard = rMenu.GetComponentsInChildren<Card_Recruit>().Single(c => c.KindIndex == 101);
            Assert.Equal("Knight", rCard.TextName.text);
            Tap(rCard, null);
            Tap(rCard, null);
            View_RecruitConfirm rView = OpenedView<View_RecruitConfirm>(UI_UNIT_ID.Dlg_RecruitConfirm);
            Tap(rView, "OnClick_Recruit");

            // The town page's "recruiting" gauge bar sends the request when it runs out.
            Assert.True(GameClient.RunUntil(() => Heroes().Any(a => !setBefore.Contains(a.Self.Object)), 10f));
            Assert.Equal(101u, Heroes().Single(a => !setBefore.Contains(a.Self.Object)).KindIndex);
            Assert.Equal(900, Land.Money.Gold);
            Assert.False(UISavedValue.IsSended_Recruit);
        }

        [Fact]
        public void RecruitFromTheKindsPopupTellsTheKindAndRecruitsIt()
        {
            Wallet(20, 1000, 30);
            HashSet<uint> setBefore = new HashSet<uint>(Heroes().Select(a => a.Self.Object));

            // The client's opener of a kind's recruit popup (UIOpenHelper.OpenRecruitHero; no view of the code calls it).
            UIOpenHelper.OpenRecruitHero(null, 101);
            View_Popup_Recruit rPopup = OpenedView<View_Popup_Recruit>(UI_UNIT_ID.Dlg_Popup);
            Assert.Equal("Knight", rPopup.Text_ActorName.text);
            Tap(rPopup, "OnClick_Recruit");

            Assert.True(GameClient.RunUntil(() => Heroes().Any(a => !setBefore.Contains(a.Self.Object)), 10f));
            Assert.Equal(900, Land.Money.Gold);
        }

        [Fact]
        public void RandomRecruitConfirmedFromItsViewComesWearingTheDrawnItem()
        {
            Wallet(20, 1000, 30);
            HashSet<uint> setBefore = new HashSet<uint>(Heroes().Select(a => a.Self.Object));

            // The random card (kind 0), tapped twice, asks to pay its gems; its OK starts the town page's recruit for
            // kind 0, and the server's draw opens the confirm in its random layout.
            UIOpenHelper.OpenRecruitMenu();
            MyUIUnit_DLG rMenu = Opened<MyUIUnit_DLG>(UI_UNIT_ID.Dlg_Recruit);
            Assert.True(GameClient.RunUntil(() => rMenu.GetComponentsInChildren<Card_Recruit>().Length == 3, 5f));
            Card_Recruit rCard = rMenu.GetComponentsInChildren<Card_Recruit>().Single(c => c.KindIndex == 0);
            Tap(rCard, null);
            Tap(rCard, null);
            Tap(Box<View_MB_OkCancel_Price>(), "OnClick_Ok");
            View_RecruitConfirm rView = OpenedView<View_RecruitConfirm>(UI_UNIT_ID.Dlg_RecruitConfirm);
            Assert.Equal(10, Land.Money.Gem);
            Assert.DoesNotContain(Heroes(), a => !setBefore.Contains(a.Self.Object));
            Tap(rView, "OnClick_Confirm");

            Assert.True(GameClient.RunUntil(() => Heroes().Any(a => !setBefore.Contains(a.Self.Object)), 5f));
            CClientAvatar rHero = Heroes().Single(a => !setBefore.Contains(a.Self.Object));
            // A kind of the recruit table, wearing an equipment its series lets the kind wear.
            Assert.Contains(rHero.KindIndex, new[] { 101u, 102u });
            CClientItem rDrawn = null;
            Assert.True(GameClient.RunUntil(() => (rDrawn = rHero.SlotInventory.IterateContent().OfType<CClientItem>().SingleOrDefault()) != null, 5f));
            ION.Share.CEquipmentItem rEquipment = null;
            Assert.True(UITableHelper.instance.EquipmentItemTable.LookupData(rDrawn.ItemIndex, ref rEquipment));
            Assert.True(UIHelper.IsSeries(rHero.KindIndex, rEquipment.SeriesIndex));
            Assert.Equal(1000, Land.Money.Gold);
        }

        [Fact]
        public void RecruitConfirmWithoutTheGoldShowsTheClientsShortcutToTheShop()
        {
            Wallet(20, 50, 30);
            int nHero = Heroes().Count;

            UIOpenHelper.Open_RecruitConfirm(null, 101);
            Tap(OpenedView<View_RecruitConfirm>(UI_UNIT_ID.Dlg_RecruitConfirm), "OnClick_Recruit");

            // The client's own check: 100 gold for the knight, 50 held; its box offers the shop, and nothing is sent.
            SeeText(UIHelper.STR(410010015));
            Assert.Equal(nHero, Heroes().Count);
            Assert.Equal(50, Land.Money.Gold);
        }

        [Fact]
        public void RecruitWithoutTheGoldShowsTheClientsLackOfGold()
        {
            // The server's refusal of the request as sent (the views check the money first).
            Wallet(0, 50, 30);
            int nHero = Heroes().Count;

            Assert.True(Simulation.SendAvatarSelect(101));
            SeeMessage(SYSTEM_MESSAGE_TYPE.LACK_GOLD);
            Assert.True(Simulation.SendAvatarSelect(102));
            SeeMessage(SYSTEM_MESSAGE_TYPE.LACK_GEM);

            Assert.Equal(nHero, Heroes().Count);
            Assert.Equal(50, Land.Money.Gold);
        }

        /// <summary>The hero screen opened from the hero list's first place, turned by its arrow to the hero.</summary>
        private static View_NewHeroUI OpenHeroScreen(CClientAvatar rHero)
        {
            CloseBoxes();
            DlgMgr.instance.OpenUnit(UI_UNIT_ID.Dlg_HeroSelect);
            Dlg_HeroSelect rList = Opened<Dlg_HeroSelect>(UI_UNIT_ID.Dlg_HeroSelect);
            PlayerLoop.RunFrames(2);
            Tap(rList.transform.Find("Hero1"), null);
            View_NewHeroUI rScreen = OpenedView<View_NewHeroUI>(UI_UNIT_ID.Dlg_NewHeroUI);
            for (int i = 0; HeroFaceView.Hero != rHero && i < 6; i++) { Tap(rScreen, "OnClick_Right"); }
            Assert.Same(rHero, HeroFaceView.Hero);
            return rScreen;
        }

        /// <summary>The icon of an item in a view's item list (the equip tab's land list, the wing views' lists; null when
        /// it isn't listed).</summary>
        private static ItemUnit_Simulation Listed(Component rView, CClientItem rItem)
        {
            return rView.GetComponentsInChildren<ItemUnit_Simulation>().FirstOrDefault(u => u.ItemID.Object == rItem.Self.Object);
        }

        /// <summary>The icon of an item in a view's item list, once it is listed and on screen (its start has run).</summary>
        private static ItemUnit_Simulation ListedIcon(Component rView, CClientItem rItem)
        {
            ItemUnit_Simulation rIcon = null;
            Assert.True(GameClient.RunUntil(() => (rIcon = Listed(rView, rItem)) != null, 5f));
            PlayerLoop.RunFrames(1);
            return rIcon;
        }

        /// <summary>The player's tap on an item of the equip tab's land list, then on the tab's equip button; waits
        /// until the hero wears it and the tab's list has it no more.</summary>
        private static void EquipFromTheList(CClientAvatar rHero, View_NewHeroUI_Equip rTab, CClientItem rItem)
        {
            Tap(ListedIcon(rTab, rItem), null);
            Tap(rTab, "OnClick_Equip");
            CClientItem rWorn = null;
            Assert.True(GameClient.RunUntil(() => rHero.SlotInventory.LookupContent<CClientItem>(rItem.Self, ref rWorn) && Listed(rTab, rItem) == null, 5f));
        }

        [Fact]
        public void EquipReequipAndStripFromTheHeroScreensEquipTab()
        {
            Wallet(20, 1000, 30);
            CClientAvatar rHero = Recruit(101);
            int nSword = Stored(1001).Count, nArmor = Stored(1002).Count;
            CClientItem rSword = Gain(1001), rSecond = Gain(1001), rArmor = Gain(1002);

            // The hero screen opens on its first tab; the player taps the equip tab.
            View_NewHeroUI rScreen = OpenHeroScreen(rHero);
            Tap(rScreen.transform.Find("Tab3"), null);
            View_NewHeroUI_Equip rTab = rScreen.GetComponentInChildren<View_NewHeroUI_Equip>();
            Assert.True(GameClient.RunUntil(() => rTab.IsShow, 5f));

            EquipFromTheList(rHero, rTab, rSword);
            EquipFromTheList(rHero, rTab, rArmor);
            Assert.Equal(2, rHero.SlotInventory.IterateContent().Count());
            Assert.Equal(nArmor, Stored(1002).Count);

            // The second sword into the taken slot: the tab sends a re-equip, and the first goes back to storage and the list.
            EquipFromTheList(rHero, rTab, rSecond);
            Assert.True(GameClient.RunUntil(() => Listed(rTab, rSword) != null, 5f));
            Assert.Equal(nSword + 1, Stored(1001).Count);
            Assert.Equal(2, rHero.SlotInventory.IterateContent().Count());

            // The armor tapped on the hero turns the button to strip.
            Tap(rScreen.HeroItems.transform.Find("Armor"), null);
            Tap(rTab, "OnClick_Equip");
            Assert.True(GameClient.RunUntil(() => Stored(1002).Count == nArmor + 1 && Listed(rTab, rArmor) != null, 5f));
            Assert.Single(rHero.SlotInventory.IterateContent());
        }

        /// <summary>
        /// The equip tab's item popup: with the enchant hall (the shop's function category) standing, its
        /// enchant button opens the enchant view on the item, which shows the item's price.
        /// </summary>
        [Fact]
        public void TheEquipTabsItemPopupOpensTheEnchantViewOnItsItem()
        {
            Wallet(20, 1000, 30);
            ItemJobTests.Facility(40002, 24f);
            CClientAvatar rHero = Heroes().FirstOrDefault() ?? Recruit(101);
            CClientItem rSword = Gain(1001);
            CMoneyBundle rPrice = new CMoneyBundle();
            Assert.True(rSword.PriceEnchant(ref rPrice));

            View_NewHeroUI rScreen = OpenHeroScreen(rHero);
            Tap(rScreen.transform.Find("Tab3"), null);
            View_NewHeroUI_Equip rTab = rScreen.GetComponentInChildren<View_NewHeroUI_Equip>();
            Assert.True(GameClient.RunUntil(() => rTab.IsShow, 5f));
            Tap(ListedIcon(rTab, rSword), null);
            ItemPopupDescriptionMgr rPopup = rTab.GetComponentsInChildren<ItemPopupDescriptionMgr>().First(p => p.isUseEnchantButton);
            Assert.True(GameClient.RunUntil(() => rPopup.btnEnchant.activeInHierarchy, 5f));
            Tap(rPopup.btnEnchant.transform, null);

            View_EnchantUI_Main rView = null;
            Assert.True(GameClient.RunUntil(() => (rView = Object.FindObjectsOfType<View_EnchantUI_Main>().FirstOrDefault(v => v.gameObject.activeInHierarchy)) != null
                && rView.Text_Gold.text == UIHelper.GetString_PriceGold(rPrice.Gold), 5f), MessageBoxText());
        }

        /// <summary>
        /// A wing put on a hero from the equip tab (its confirm box): the attach's answer opens the card reveal with the
        /// hero's model, and the reveal's end opens the hero screen again.
        /// </summary>
        [Fact]
        public void AWingPutOnFromTheEquipTabShowsTheRevealThenTheHeroScreen()
        {
            Wallet(20, 1000, 30);
            // The wings' series is the archer's.
            CClientAvatar rHero = Heroes().FirstOrDefault(h => h.KindIndex == 102) ?? Recruit(102);
            CClientItem rWing = Gain(1004);
            View_NewHeroUI rScreen = OpenHeroScreen(rHero);
            Tap(rScreen.transform.Find("Tab3"), null);
            View_NewHeroUI_Equip rTab = rScreen.GetComponentInChildren<View_NewHeroUI_Equip>();
            Assert.True(GameClient.RunUntil(() => rTab.IsShow, 5f));
            Tap(ListedIcon(rTab, rWing), null);
            Tap(rTab, "OnClick_Equip");
            Tap(Box<View_MB_TwoButton>(), "OnClick_Right");

            Dlg_RecruitCardEffect rReveal = Opened<Dlg_RecruitCardEffect>(UI_UNIT_ID.Dlg_RecruitCardEffect);
            Assert.True(GameClient.RunUntil(() => rReveal.GetComponentInChildren<GameActor>() != null, 5f));
            Assert.True(GameClient.RunUntil(() => !rReveal.IsShow && DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_NewHeroUI), 10f));
            Assert.Same(rHero, HeroFaceView.Hero);
            Assert.Contains(rHero.SlotInventory.IterateContent().OfType<CClientItem>(), i => i.ItemIndex == 1004u);
        }

        [Fact]
        public void EquipIntoATakenSlotIsRefused()
        {
            // The server's refusal of a plain equip into a taken slot (the equip tab sends a re-equip there).
            Wallet(20, 1000, 30);
            CClientAvatar rHero = Recruit(101);
            CClientItem rSword = Gain(1001), rSecond = Gain(1001);
            Send(Simulation.SendItemEquip(rHero.Self, rSword.Self), () => rHero.SlotInventory.IterateContent().Count() == 1);
            int nSword = Stored(1001).Count;

            Assert.True(Simulation.SendItemEquip(rHero.Self, rSecond.Self));

            SeeMessage(SYSTEM_MESSAGE_TYPE.SLOT_EXCEED);
            Assert.Equal(nSword, Stored(1001).Count);
            Assert.Single(rHero.SlotInventory.IterateContent());
        }

        [Fact]
        public void DismissTwoHeroesFromTheHeroListAfterItsTwoConfirms()
        {
            Wallet(20, 1000, 30);
            // The list has six places: the heroes of the tests before go (the client's own request); two new ones.
            foreach (CClientAvatar rOld in Heroes()) { Send(Simulation.SendAvatarDismiss(rOld.Self), () => !Heroes().Contains(rOld)); }
            Recruit(101);
            Recruit(102);

            foreach (int nSlot in new int[] { 2, 1 })
            {
                CClientAvatar rHero = Land.AvatarInventory.Iterator().AvatarList[nSlot - 1];
                // The town menu's hero button (in the town's main dialog, a prefab not written) opens the list this way.
                CloseBoxes();
                DlgMgr.instance.OpenUnit(UI_UNIT_ID.Dlg_HeroSelect);
                Dlg_HeroSelect rList = Opened<Dlg_HeroSelect>(UI_UNIT_ID.Dlg_HeroSelect);
                PlayerLoop.RunFrames(2);
                Assert.Equal(UIHelper.STR(410090005), rList.Text_Title.text);
                Tap(rList.transform.Find("Edit"), null);
                Assert.Equal(UIHelper.STR(410090006), rList.Text_Title.text);
                Assert.Equal(UIHelper.GetAvatarName(rHero), rList.transform.Find("Description" + nSlot + "/Text_KindName").GetComponent<UILabel>().text);
                Tap(rList.transform.Find("Description" + nSlot + "/objButtonDelete"), null);
                View_MB_TwoButton rFirst = Box<View_MB_TwoButton>();
                Assert.Equal(UIHelper.STR(410080001), rFirst.Text_Message.text);
                Tap(rFirst, "OnClick_Right");
                // The second box asks again, its confirm on the left.
                Assert.True(GameClient.RunUntil(() => Box<View_MB_TwoButton>().Text_Message.text == UIHelper.STR(410080002), 5f));
                Tap(Box<View_MB_TwoButton>(), "OnClick_Left");

                // The town page's dismiss gauge bar sends it; the hero's missions go with it.
                Assert.True(GameClient.RunUntil(() => !Heroes().Contains(rHero), 10f));
                Assert.Empty(MissionsOf(rHero));
            }
            Assert.Empty(Heroes());
        }

        [Fact]
        public void HeroInfoFromTheHeroListShowsOneHeroThenTheNext()
        {
            Wallet(20, 1000, 30);
            // The list has six places: the heroes of the tests before go (the client's own request); two new ones.
            foreach (CClientAvatar rOld in Heroes()) { Send(Simulation.SendAvatarDismiss(rOld.Self), () => !Heroes().Contains(rOld)); }
            List<CClientAvatar> ltHero = new List<CClientAvatar> { Recruit(101), Recruit(102) };

            // The hero list's first place, tapped, opens the hero screen on its info tab.
            CloseBoxes();
            DlgMgr.instance.OpenUnit(UI_UNIT_ID.Dlg_HeroSelect);
            Dlg_HeroSelect rList = Opened<Dlg_HeroSelect>(UI_UNIT_ID.Dlg_HeroSelect);
            PlayerLoop.RunFrames(2);
            Tap(rList.transform.Find("Hero1"), null);
            View_NewHeroUI rScreen = OpenedView<View_NewHeroUI>(UI_UNIT_ID.Dlg_NewHeroUI);
            View_NewHeroUI_Info rInfo = rScreen.GetComponentInChildren<View_NewHeroUI_Info>();

            foreach (CClientAvatar rHero in Land.AvatarInventory.Iterator().AvatarList)
            {
                Assert.True(GameClient.RunUntil(() => rInfo.Text_Name.text == UIHelper.STR(410090001, UIHelper.GetLandOwnerName(), UIHelper.GetAvatarName(rHero)), 5f), rInfo.Text_Name.text);
                Assert.Contains(UIHelper.STR(400010001, rHero.CalcTAP()), rInfo.Text_Description1.text);
                // Its arrow turns to the next hero.
                Tap(rScreen, "OnClick_Right");
            }
        }

        [Fact]
        public void DismissOfAHeroAtWorkIsRefused()
        {
            Wallet(20, 1000, 30);
            CClientAvatar rHero = Recruit(101);
            CClientUnit rUnit = Land.UnitInventory.IterateContent().OfType<CClientUnit>().First();
            Send(Simulation.SendWorkJoin(rUnit.Self, rHero.Self, 8), () => Land.WorkInventory.IterateContent().OfType<CClientWork>().Any(w => w.AvatarIdentity.Object == rHero.Self.Object));

            GUIController_TownPage.This.DoDeleteAvatar(null, rHero.Self);

            // The client's own check: a hero at work can't be dismissed (its message 124), and nothing is sent.
            SeeText(UIHelper.STR(124));
            Assert.Contains(rHero, Heroes());
        }

        [Fact]
        public void ClassUpFromItsDialogChangesTheHeroIntoTheChosenKind()
        {
            Wallet(20, 1000, 30);
            CClientAvatar rHero = Recruit(101);
            Send(Simulation.SendCheatAvatar(rHero.Self, 10), () => rHero.Level == 10);

            // The hero info view's class-up button (View_Hero_Info) opens the dialog for the hero; it lists the
            // kinds of the hero's upgrade series; the player picks one and confirms.
            UIOpenHelper.OpenClassUp(rHero.Self);
            Dlg_ClassUp rDlg = Opened<Dlg_ClassUp>(UI_UNIT_ID.Dlg_ClassUp);
            HeroModel_KindIndex rChoice = rDlg.gridHero.GetComponentsInChildren<HeroModel_KindIndex>().Single();
            Assert.Equal(102u, rChoice.KindIndex);
            // The first kind comes checked, and the dialog tells what the hero becomes.
            Assert.True(GameClient.RunUntil(() => !string.IsNullOrEmpty(rDlg.Text_Description1.text), 5f));
            Tap(rChoice, null);
            Tap(rDlg, "OnClick_ClassUp");

            Assert.True(GameClient.RunUntil(() => rHero.ConditionType == CONDITION_TYPE.CONDITION_METAMORPHOSIS, 5f));
            Assert.Equal(102u, rHero.UpgradeProxy.KindIndex);
            Assert.False(rDlg.IsShow);

            // The change's end comes from a tap on the hero's figure in town (its status bar's accelerate, the popup
            // menu's gauge bar sending the upgrade: Mgr_UnitPopupMenu.GaugeBarDel_AvatarUpgrade): those requests as sent.
            int nReward = Stored(1003).Count;
            Send(Simulation.SendAvatarAccelerate(rHero.Self, 1), () => Land.Money.Gem == 19);
            // The upgrade handler asks for the new kind's reward.
            Send(Simulation.SendAvatarUpgrade(rHero.Self), () => Stored(1003).Count == nReward + 1);
            Assert.Equal(102u, rHero.KindIndex);
            Assert.Equal(2, rHero.SkillInventory.IterateContent().Count());
        }

        [Fact]
        public void ClassUpDialogRefusesAHeroBelowTheUpgradeLevel()
        {
            Wallet(20, 1000, 30);
            CClientAvatar rHero = Recruit(101);

            UIOpenHelper.OpenClassUp(rHero.Self);
            Dlg_ClassUp rDlg = Opened<Dlg_ClassUp>(UI_UNIT_ID.Dlg_ClassUp);
            Tap(rDlg, "OnClick_ClassUp");

            // The client's own check (the upgrade row's level 10), before any request.
            SeeText(UIHelper.STR(400020002, 10));
            Assert.Equal(CONDITION_TYPE.CONDITION_HEALTH, rHero.ConditionType);
            Assert.False(rDlg.IsShow);
        }

        [Fact]
        public void TrainingFromTheTownPageForTwoHeroes()
        {
            Wallet(20, 1000, 30);
            CClientUnit rUnit = Land.UnitInventory.IterateContent().OfType<CClientUnit>().First();
            GameObject goFacility = ION_ObjectManager.FindObject(rUnit.Snapshot);

            foreach (CClientAvatar rHero in new CClientAvatar[] { Recruit(101), Recruit(102) })
            {
                // A training list entry, double checked (View_TrainingListPart.OnDoubleCheck_TrainingItem), hands its work
                // (8: 30 gold) and facility to the town page; its gauge bar sends the join, then the training.
                int nGold = Land.Money.Gold;
                GUIController_TownPage.This.DoTraining(goFacility, 8, rHero.Self);
                Assert.True(GameClient.RunUntil(() => Land.WorkInventory.IterateContent().OfType<CClientWork>().Any(w => w.AvatarIdentity.Object == rHero.Self.Object), 10f));
                Assert.Equal(nGold - 30, Land.Money.Gold);
                Assert.Equal(BEHAVIOR_TYPE.BEHAVIOR_TRAINING, rHero.BehaviorType);
            }
        }

        [Fact]
        public void TrainingWithoutTheGoldIsRefused()
        {
            Wallet(20, 110, 30);
            CClientAvatar rHero = Recruit(101);
            CClientUnit rUnit = Land.UnitInventory.IterateContent().OfType<CClientUnit>().First();

            // Training (work 8) costs 30 gold; 10 is left: when its gauge bar runs out the town page's own check
            // shows the box that offers the shop, and nothing is sent.
            GUIController_TownPage.This.DoTraining(ION_ObjectManager.FindObject(rUnit.Snapshot), 8, rHero.Self);

            SeeText(UIHelper.STR(410010015));
            Assert.Equal(10, Land.Money.Gold);
            Assert.DoesNotContain(Land.WorkInventory.IterateContent().OfType<CClientWork>(), w => w.AvatarIdentity.Object == rHero.Self.Object);
            Assert.False(GUIController_TownPage.This.IsHeroReadyTraining(rHero.Self));
        }

        [Fact]
        public void SkillFromTheHeroScreensSkillButtonIsPaidOnJoinAndRaisedAtItsEnd()
        {
            // Without the skill building the button's box offers the shop (OPEN_SHOP hides every dialog first): the shop
            // closed, the town's main dialog is back; so it is after the menu bar's shop.
            const string strShop = "UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_Shop/View_Shop";
            Tap(OpenHeroScreen(Heroes().First()), "OnClick_SkillUpgrade");
            Tap(Box<View_MB_Shortcut>(), "OnClick_ShotCut");
            foreach (string strOpen in new[] { null, "UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_TownMain/TownMenuBar OnClick_OpenShop" })
            {
                if (strOpen != null) { Assert.Equal("", PlayerScene.Execute("tap " + strOpen, PlayerLoop.RunFrames)); }
                Opened<MyUIUnitBase>(UI_UNIT_ID.Dlg_Shop);
                Assert.Equal("", PlayerScene.Execute("tap " + strShop + " OnClick_Close", PlayerLoop.RunFrames));
                Opened<MyUIUnitBase>(UI_UNIT_ID.TownMain_DLG);
            }
            // The skill building the shop's function category sells (the hero screen's skill button asks for it).
            CClientUnit rUnit = ItemJobTests.Facility(40005, 16f).SimulPlacementUnit;
            CClientUnit rTraining = ItemJobTests.Facility(40004, 12f).SimulPlacementUnit;
            Wallet(20, 1000, 30);
            CClientAvatar rHero = Recruit(101);
            CClientSkill rSkill = rHero.SkillInventory.IterateContent().OfType<CClientSkill>().Single();
            // At level 1 the skill dialog shows the level too low (its own case of the skill part).
            const string strPart = "UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_SkillUpgrade/View_SkillUpgradePart";
            string strTooLow = "/Skills/CantUpgradeCase/Text_CantDescription \"" + UIHelper.STR(400070006u) + "\"";
            Tap(OpenHeroScreen(rHero), "OnClick_SkillUpgrade");
            Assert.True(GameClient.RunUntil(() => PlayerScene.Find(strPart + "/Skills/Grid/Skill1").GetComponent<House_SkillCheckIcon>().SkillID?.IsSame(rSkill.Self) == true, 5f));
            Assert.Equal("", PlayerScene.Execute("tap " + strPart + "/Skills/Grid/Skill1", PlayerLoop.RunFrames));
            Assert.Contains(strPart + strTooLow, PlayerScene.Screen());
            Assert.Equal("", PlayerScene.Execute("tap UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_SkillUpgrade OnClick_Close", PlayerLoop.RunFrames));
            // The skill work asks for level 2: four trainings at the training ground (work 8, 30 gold, 30 experience by the
            // grow reward table) fill the hero's first bar of 100.
            for (int i = 1; i <= 4; i++)
            {
                GUIController_TownPage.This.DoTraining(ION_ObjectManager.FindObject(rTraining.Snapshot), 8, rHero.Self);
                CClientWork rTrain = null;
                Assert.True(GameClient.RunUntil(() => (rTrain = Land.WorkInventory.IterateContent().OfType<CClientWork>().FirstOrDefault(w => w.AvatarIdentity.Object == rHero.Self.Object)) != null, 10f));
                Send(Simulation.SendWorkAccelerate(rTrain.Self, rTraining.Self, 1), () => Land.Money.Gem == 20 - i);
                // Its end plays the work's sound (the work sound table's row): no error.
                Assert.DoesNotContain(GameClient.Errors(() => Send(Simulation.SendWorkResult(rTrain.Self, rTraining.Self), () => rHero.Xp.Current == i * 30 % 100)), e => e.Contains("Work Sound"));
            }
            Assert.Equal(2, rHero.Level);

            // The hero screen's skill button opens the skill building's dialog on the hero's skills; the skill's icon and the
            // upgrade button hand the work for the skill's level and the building to the town page, whose gauge bar sends the
            // join; the join's handler asks for the training, which makes the hero's work.
            Tap(OpenHeroScreen(rHero), "OnClick_SkillUpgrade");
            Assert.True(GameClient.RunUntil(() => PlayerScene.Find(strPart + "/Skills/Grid/Skill1").GetComponent<House_SkillCheckIcon>().SkillID?.IsSame(rSkill.Self) == true, 5f));
            Assert.Equal("", PlayerScene.Execute("tap " + strPart + "/Skills/Grid/Skill1", PlayerLoop.RunFrames));
            // Now it can learn: the levels show, and no "too low" label.
            Assert.Contains(strPart + "/Skills/UpgradeCase/Text_NextLv \"Lv.2\"", PlayerScene.Screen());
            Assert.DoesNotContain(UIHelper.STR(400070006u), PlayerScene.Screen());
            Assert.Equal("", PlayerScene.Execute("tap " + strPart + " OnClick_SkillUpgrade", PlayerLoop.RunFrames));
            Assert.True(GameClient.RunUntil(() => Land.WorkInventory.IterateContent().OfType<CClientWork>().Any(w => w.AvatarIdentity.Object == rHero.Self.Object), 10f));
            Assert.Equal(730, Land.Money.Gold);
            CClientWork rWork = Land.WorkInventory.IterateContent().OfType<CClientWork>().Single(w => w.AvatarIdentity.Object == rHero.Self.Object);

            Send(Simulation.SendWorkAccelerate(rWork.Self, rUnit.Self, 1), () => Land.Money.Gem == 15);
            Send(Simulation.SendWorkResult(rWork.Self, rUnit.Self), () => rSkill.Level == 2);
            Assert.Equal(2, rHero.Level);

            // The town page has the hero tell the work's end (its work text) in the hero talk view.
            View_HeroTalk rTalk = OpenedView<View_HeroTalk>(UI_UNIT_ID.Dlg_HeroTalk);
            Assert.Equal("My Slash cuts deeper now.", rTalk.Text_Talk.text);
        }

        [Fact]
        public void WingUpgradeFromTheWingScreenSpendsTheChosenMaterials()
        {
            Wallet(0, 1000, 30);
            CClientItem rWing = Gain(1004);
            CClientItem rFirst = Gain(2001), rSecond = Gain(2002);

            // The town's menu bar opens the wing screen; its first view goes to the upgrade view.
            CloseBoxes();
            Assert.Equal(string.Empty, PlayerScene.Execute("tap UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_TownMain/TownMenuBar OnClick_OpenWingUI", PlayerLoop.RunFrames));
            View_NewWingUI rScreen = OpenedView<View_NewWingUI>(UI_UNIT_ID.Dlg_NewWingUI);
            Tap(rScreen.GetComponentInChildren<View_NewWingUI_Select>(), "OnClick_Upgrade");
            View_NewWingUI_Upgrade rView = rScreen.GetComponentInChildren<View_NewWingUI_Upgrade>();
            Assert.True(GameClient.RunUntil(() => rView.IsShow, 5f));

            // The wing in the list, the main button (to its materials), both materials, the main button and the price box's OK.
            Tap(ListedIcon(rView, rWing), null);
            Tap(rView, "OnClick_MainBtn");
            // The material list shows on the next frame.
            PlayerLoop.RunFrames(2);
            Tap(ListedIcon(rView, rFirst), null);
            Tap(ListedIcon(rView, rSecond), null);
            Assert.Equal(UIHelper.UI_STR(206000092), rView.text_MainBtn.text);
            Tap(rView, "OnClick_MainBtn");
            Tap(Box<View_MB_OkCancel_Price>(), "OnClick_Ok");

            Assert.True(GameClient.RunUntil(() => rWing.ItemIndex == 1005u, 5f));
            Assert.Equal(800, Land.Money.Gold);
            Assert.DoesNotContain(Land.ItemInventory.IterateContent().OfType<CClientItem>(), i => i.Self.Object == rFirst.Self.Object || i.Self.Object == rSecond.Self.Object);
        }

        [Fact]
        public void WingExtractFromTheWingScreenSpendsTheFourChosenWings()
        {
            Wallet(0, 1000, 30);
            List<CClientItem> ltWing = new List<CClientItem> { Gain(1004), Gain(1004), Gain(1005), Gain(1004) };

            // The extract view's gold tab, the four wings in its list, the main button and the price box's OK.
            View_NewWingUI_Extract rView = OpenExtract();
            Tap(rView.transform.Find("GoldTab"), null);
            PickWings(rView, ltWing);
            Tap(rView, "OnClick_MainBtn");
            Tap(Box<View_MB_OkCancel_Price>(), "OnClick_Ok");

            Assert.True(GameClient.RunUntil(() => Land.Money.Gold == 900, 5f));
            Assert.True(GameClient.RunUntil(() => ltWing.All(w => !Land.ItemInventory.IterateContent().OfType<CClientItem>().Any(i => i.Self.Object == w.Self.Object)), 5f));
        }

        /// <summary>The town's menu bar opens the wing screen; its first view goes to the extract view.</summary>
        private static View_NewWingUI_Extract OpenExtract()
        {
            CloseBoxes();
            Assert.Equal(string.Empty, PlayerScene.Execute("tap UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_TownMain/TownMenuBar OnClick_OpenWingUI", PlayerLoop.RunFrames));
            View_NewWingUI rScreen = OpenedView<View_NewWingUI>(UI_UNIT_ID.Dlg_NewWingUI);
            Tap(rScreen.GetComponentInChildren<View_NewWingUI_Select>(), "OnClick_Extract");
            View_NewWingUI_Extract rView = rScreen.GetComponentInChildren<View_NewWingUI_Extract>();
            Assert.True(GameClient.RunUntil(() => rView.IsShow, 5f));
            PlayerLoop.RunFrames(2);
            return rView;
        }

        /// <summary>The player's taps on the wings in the extract view's list.</summary>
        private static void PickWings(View_NewWingUI_Extract rView, List<CClientItem> ltWing)
        {
            foreach (CClientItem rWing in ltWing)
            {
                Tap(ListedIcon(rView, rWing), null);
            }
        }

        [Fact]
        public void WingExtractOnTheGemTabWithoutTheGemsShowsTheClientsShortcutToTheShop()
        {
            Wallet(0, 1000, 30);
            List<CClientItem> ltWing = new List<CClientItem> { Gain(1004), Gain(1004), Gain(1005), Gain(1004) };

            View_NewWingUI_Extract rView = OpenExtract();
            Tap(rView.transform.Find("GemTab"), null);
            PickWings(rView, ltWing);
            Tap(rView, "OnClick_MainBtn");

            // The view's own check: 4 gems for a step-2 wing, none held; nothing is sent.
            SeeText(UIHelper.STR(410010014));
            Assert.All(ltWing, w => Assert.Contains(Land.ItemInventory.IterateContent().OfType<CClientItem>(), i => i.Self.Object == w.Self.Object));
            Assert.Equal(1000, Land.Money.Gold);
        }

        [Fact]
        public void WingPremiumExtractPressedAgainBeforeItsAnswerAsksOnce()
        {
            Wallet(30, 1000, 30);
            List<CClientItem> ltWing = new List<CClientItem> { Gain(1004), Gain(1004), Gain(1005), Gain(1004) };

            // The gem tab's main button again, right after the price box's OK: the request is on its way.
            View_NewWingUI_Extract rView = OpenExtract();
            Tap(rView.transform.Find("GemTab"), null);
            PickWings(rView, ltWing);
            Tap(rView, "OnClick_MainBtn");
            Tap(Box<View_MB_OkCancel_Price>(), "OnClick_Ok");
            Tap(rView, "OnClick_MainBtn");

            Assert.True(GameClient.RunUntil(() => Land.Money.Gem == 26, 5f));
            GameClient.RunUntil(() => false, 1f);
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<View_MB_OkCancel_Price>(), b => b.gameObject.activeInHierarchy);
        }

        [Fact]
        public void WingPremiumExtractWithoutTheGemsIsRefused()
        {
            // The server's refusal of the extract view's premium request as sent (the view checks the gems first).
            Wallet(0, 1000, 30);

            List<CClientItem> ltMaterial = new List<CClientItem> { Gain(1004), Gain(1004), Gain(1005), Gain(1004) };
            List<uint> ltKey = ltMaterial.Select(i => i.Self.Object).ToList();
            Assert.True(Simulation.SendWorkExtract(EXTRACT_TYPE.EXTRACT_PREMIUM, ltKey));
            SeeMessage(SYSTEM_MESSAGE_TYPE.LACK_GEM);
            Assert.All(ltMaterial, m => Assert.Contains(Land.ItemInventory.IterateContent().OfType<CClientItem>(), i => i.Self.Object == m.Self.Object));
        }
    }
}
