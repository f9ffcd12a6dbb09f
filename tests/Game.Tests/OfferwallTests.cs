using System.Collections.Generic;
using System.Linq;
using ION.Rule;
using ION.Simulation;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The offerwall from the shop (its item 90052), on the phone's start path (the hub guest; its sign-in
    /// attaches the SDK modules and hands the offerwall its uid), against the offerwall stand-in, which has no offers.
    /// </summary>
    public class OfferwallTests
    {
        private static void Tap(string strPath, string strFunction)
        {
            string strError = PlayerScene.Execute("tap " + strPath + " " + strFunction, PlayerLoop.RunFrames);
            Assert.True(strError == string.Empty, strError + PlayerScene.Screen());
        }

        private static Shop_ItemUnit Icon(uint idxItem)
        {
            return Object.FindObjectsOfType<Shop_ItemUnit>().FirstOrDefault(u => u.gameObject.activeInHierarchy && u.ShopItem != null && u.ItemIndex == idxItem);
        }

        [Fact]
        public void TheShopsOfferwallItemShowsTheWallWhichClosesWithoutOffers()
        {
            GameClient.EnterTownAsHubGuest();
            CClientLand rLand = CClientSimulationComponent.Instance.Land;
            int nGold = rLand.Money.Gold, nGem = rLand.Money.Gem;

            Tap("UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_TownMain/TownMenuBar", "OnClick_OpenShop");
            Assert.True(GameClient.RunUntil(() => Object.FindObjectsOfType<Shop_SecondTab>().Any(t => t.gameObject.activeInHierarchy && t.TabType == TAB_TYPE.TAB_EQUIPMENT_ETC), 5f));
            // The tab and the icon are touched once they are on screen (their start has run).
            PlayerLoop.RunFrames(1);
            UICamera.Tap(Object.FindObjectsOfType<Shop_SecondTab>().First(t => t.gameObject.activeInHierarchy && t.TabType == TAB_TYPE.TAB_EQUIPMENT_ETC).gameObject);
            Assert.True(GameClient.RunUntil(() => Icon(90052) != null, 5f));
            View_ShopItems rView = Object.FindObjectsOfType<View_ShopItems>().First(v => v.gameObject.activeInHierarchy);
            PlayerLoop.RunFrames(1);
            UICamera.Tap(Icon(90052).gameObject);
            Assert.Equal(90052u, rView.TargetItem);

            // The wall has nothing to show the player: the client's own callback only logs the stand-in's answer
            // (the wall closed for want of a network), so that line is what the test sees.
            List<string> rLog = new List<string>();
            Application.RegisterLogCallback((strCondition, strStack, eType) => rLog.Add(strCondition));
            try
            {
                Tap(PlayerScene.PathOf(rView.gameObject), "OnClick_BuyItem");
                Assert.True(GameClient.RunUntil(() => rLog.Contains("onOfferwallCallback result : OFFERWALL_NETWORK_DISCONNECT -13"), 5f));
            }
            finally
            {
                Application.RegisterLogCallback(null);
            }

            // Nothing bought, no box: the shop stays open as it was.
            Assert.False(Mgr_EventBox.IsOpenedEventBox());
            Assert.True(DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_Shop));
            Assert.Equal(nGold, rLand.Money.Gold);
            Assert.Equal(nGem, rLand.Money.Gem);
        }
    }
}
