using System.Linq;
using ION.Rule;
using ION.Simulation;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The new town's hero mission (the start path, GameClient): the mission's view (View_MissionUI), without gems the client's box,
    /// clears it with gems through the client's price box, then takes its reward; the mission-complete popup
    /// and the tutorial it starts (Dlg_Tutorial), against the server stand-in.
    /// </summary>
    public class TownMissionTests
    {
        private const string MissionView = "UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_MissionUI/View_MissionUI";
        private const string MessageBox = "UIRoot/Dlg_MessageBox/";
        private const string Tutorial = "UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_Tutorial";

        private static CClientLand Land { get { return CClientSimulationComponent.Instance.Land; } }

        private static void Tap(string strPath, string strFunction)
        {
            string strError = PlayerScene.Execute("tap " + strPath + " " + strFunction, PlayerLoop.RunFrames);
            Assert.True(strError == string.Empty, strError + PlayerScene.Screen());
        }

        private static string Label(string strPath)
        {
            GameObject rObject = PlayerScene.Find(strPath);
            return rObject == null ? null : rObject.GetComponent<UILabel>().text;
        }

        private static void Wallet(int nGold, int nGem)
        {
            Assert.True(CClientSimulationComponent.Instance.SendCheatMoney(nGem - Land.Money.Gem, nGold - Land.Money.Gold));
            Assert.True(GameClient.RunUntil(() => Land.Money.Gold == nGold && Land.Money.Gem == nGem, 5f));
        }

        private static int Stored(uint idxItem)
        {
            return Land.ItemInventory.IterateContent().OfType<CClientItem>().Where(i => i.ItemIndex == idxItem).Sum(i => i.Number);
        }

        /// <summary>Opens the mission's view: its card in the town's mission list (View_MissionList), tapped.</summary>
        private static void OpenView(CClientMission rMission)
        {
            Card_Mission rCard = null;
            Assert.True(GameClient.RunUntil(() => (rCard = Object.FindObjectsOfType<Card_Mission>().FirstOrDefault(c => c.gameObject.activeInHierarchy && CSimulationIdentity.IsSame(c.MissionID, rMission.Self))) != null, 5f));
            Assert.True(UICamera.Tap(rCard.gameObject));
            Assert.True(GameClient.RunUntil(() => PlayerScene.Find(MissionView) != null && DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_MissionUI), 5f));
            PlayerLoop.RunFrames(3);
        }

        [Fact]
        public void TheNewTownsHeroMissionClearedWithAGemGivesItsRewardThenItsTutorial()
        {
            GameClient.EnterTown();
            // The new land's first hero holds the mission table's first hero mission (2, a hunt; one gem clears it).
            CClientAvatar rHero = Land.AvatarInventory.IterateContent().OfType<CClientAvatar>().First();
            CClientMission rMission = Land.MissionInventory.IterateContent().OfType<CClientMission>().Single();
            Assert.Equal(2u, rMission.MissionIndex);
            Assert.True(CSimulationIdentity.IsSame(rMission.AvatarIdentity, rHero.Self));

            // Without gems, the client's own box: not enough gems to clear the mission, with its way to the cash shop.
            Wallet(100, 0);
            OpenView(rMission);
            Tap(MissionView, "OnClick_ClearByGem");
            Assert.True(GameClient.RunUntil(() => PlayerScene.Find(MessageBox + "View_MB_OkCancel_Price") != null, 5f));
            Tap(MessageBox + "View_MB_OkCancel_Price", "OnClick_Ok");
            MyUIUnitBase rBox = null;
            Assert.True(GameClient.RunUntil(() => DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_MessageBox, ref rBox) && rBox.UserData is View_MB_Shortcut.Config, 5f));
            Assert.Equal(UIHelper.STR(410010008u), ((View_MB_Shortcut.Config)rBox.UserData).message);
            Tap(MessageBox + "View_MB_Shortcut", "OnClick_Close");
            Assert.False(rMission.IsComplete());

            Wallet(100, 5);
            int nPotion = Stored(30001);

            OpenView(rMission);
            Tap(MissionView, "OnClick_ClearByGem");
            Assert.True(GameClient.RunUntil(() => PlayerScene.Find(MessageBox + "View_MB_OkCancel_Price") != null, 5f));
            Tap(MessageBox + "View_MB_OkCancel_Price", "OnClick_Ok");
            Assert.True(GameClient.RunUntil(() => rMission.IsComplete(), 5f));
            Assert.Equal(4, Land.Money.Gem);

            // The reward table gives 50 gold, a gem and one 30001.
            OpenView(rMission);
            Tap(MissionView, "OnClick_Reward");
            Assert.True(GameClient.RunUntil(() => !Land.MissionInventory.IterateContent().Contains(rMission), 5f));
            Assert.Equal(150, Land.Money.Gold);
            Assert.Equal(5, Land.Money.Gem);
            Assert.Equal(nPotion + 1, Stored(30001));
            // The town's info bar shows the new gold.
            Assert.True(GameClient.RunUntil(() => Label("UIRoot/NGUIMainCamera/NGUI_PageController_Town/Dlg_TownMain/View_TownInfoBar/textGold") == "150", 2f));

            // The client's mission-complete popup; closing it starts the tutorial the tutorial table
            // ties to this mission's completion, which talks until the player goes on.
            Assert.True(GameClient.RunUntil(() => Label("UIRoot/Dlg_Popup/View_Popup_MissionComplete/Text_Description") == UIHelper.STR(130, "First Hunt"), 5f));
            Tap("UIRoot/Dlg_Popup/View_Popup_MissionComplete", "OnClick_Close");
            Assert.True(GameClient.RunUntil(() => DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_Tutorial) && PlayerScene.Find(Tutorial + "/nextButton").activeInHierarchy, 5f));
            Assert.Equal(UIHelper.STR(190000007u), Label(Tutorial + "/textTalk_Left"));
            Tap(Tutorial, "OnClick_Next");
            Assert.True(GameClient.RunUntil(() => !DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_Tutorial), 5f));
            Assert.True(UIHelper.IsCompleteTutorial(3));
        }
    }
}
