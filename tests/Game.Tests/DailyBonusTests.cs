using ION.Rule;
using ION.Simulation;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The daily bonus popup (View_Popup_DailyBonus) in the town the start path opens (GameClient), against
    /// the server stand-in.
    /// </summary>
    public class DailyBonusTests
    {
        private const string Popup = "UIRoot/Dlg_Popup/View_Popup_DailyBonus";

        private static string Label(string strPath)
        {
            GameObject rObject = PlayerScene.Find(strPath);
            return rObject == null ? null : rObject.GetComponent<UILabel>().text;
        }

        [Fact]
        public void TheFirstDaysBonusIsCollectedFromItsPopup()
        {
            GameClient.EnterTown();
            CClientLand rLand = CClientSimulationComponent.Instance.Land;
            int nGold = rLand.Money.Gold;

            // The town page opens this popup on a day's first entry with the login's day index
            // (NGUI_PageController_Town); the server stand-in's new account has none, so every test's town
            // starts without it: this opens it as the page does on day 1.
            UIOpenHelper.OpenPopup_DailyBonus(1u);
            // The days of the week and what each gives, from the client's daily reward table.
            Assert.True(GameClient.RunUntil(() => Label(Popup + "/Day2/textItemName") == UITableHelper.instance.GetItemName(new CItemBundle(3001, 2)), 5f));
            Assert.Equal(UIHelper.STR(411000002, 1), Label(Popup + "/Day1/textDay"));

            // Closing it collects the day's bonus: 100 gold on day 1.
            string strError = PlayerScene.Execute("tap " + Popup + " OnClick_Close", PlayerLoop.RunFrames);
            Assert.True(strError == string.Empty, strError);
            Assert.True(GameClient.RunUntil(() => rLand.Money.Gold == nGold + 100, 5f));
            Assert.True(GameClient.RunUntil(() => !DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_Popup), 5f));
        }
    }
}
