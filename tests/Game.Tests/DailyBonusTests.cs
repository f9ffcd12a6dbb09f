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
        private const string Popup = GameClient.DailyBonus;

        private static string Label(string strPath)
        {
            GameObject rObject = PlayerScene.Find(strPath);
            return rObject == null ? null : rObject.GetComponent<UILabel>().text;
        }

        [Fact]
        public void TheFirstDaysBonusIsCollectedFromItsPopup()
        {
            GameClient.EnterTown(false);
            CClientLand rLand = CClientSimulationComponent.Instance.Land;
            int nGold = rLand.Money.Gold;

            // The town page opens this popup on the day's first login with the login's day index
            // (NGUI_PageController_Town): day 1 for a new account.
            Assert.Equal(1u, ION.CClientOption.Instance.DailyIndex);
            // The days of the week and what each gives, from the client's daily reward table.
            Assert.True(GameClient.RunUntil(() => Label(Popup + "/Day2/textItemName") == UITableHelper.instance.GetItemName(new CItemBundle(30001, 2)), 5f));
            Assert.Equal(UIHelper.STR(411000002, 1), Label(Popup + "/Day1/textDay"));

            // Closing it collects the day's bonus: 100 gold on day 1.
            string strError = PlayerScene.Execute("tap " + Popup + " OnClick_Close", PlayerLoop.RunFrames);
            Assert.True(strError == string.Empty, strError);
            Assert.True(GameClient.RunUntil(() => rLand.Money.Gold == nGold + 100, 5f));
            Assert.True(GameClient.RunUntil(() => !DlgMgr.instance.IsOpen(UI_UNIT_ID.Dlg_Popup), 5f));
        }
    }
}
